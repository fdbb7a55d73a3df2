using System;
using UnityEngine;

namespace S1.S4
{
    /// <summary>
    /// Klawisz klawiatury wartości własnych: wpisuje swoją literę albo jest klawiszem specjalnym
    /// (APPLY, BACKSPACE, CLEAR).
    /// </summary>
    public class S1_4_Keyboard_Key : MonoBehaviour
    {
        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(string letter)
            {
                Letter = letter;
            }

            public string Letter { get; private set; }
        }

        [Tooltip("Wpisywany tekst albo nazwa klawisza specjalnego: APPLY, BACKSPACE, CLEAR.")]
        [SerializeField] private string m_Letter;

        public event EventHandler<KeyEventArgs> Pressed;

        /// <summary>
        /// Wywoływana przez Interactable klawisza.
        /// </summary>
        public void InvokePressed()
        {
            if (Pressed != null)
            {
                Pressed(this, new KeyEventArgs(m_Letter));
            }
        }
    }
}
