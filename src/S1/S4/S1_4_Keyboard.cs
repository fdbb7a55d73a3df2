/*
 * Gathers the keys in its serialized list and re-raises each key press as its own KeyPressed
 * event, with itself as sender and the key's letter in the arguments, so listeners subscribe in
 * one place through the static Instance. It hides itself at the end of Awake, and SetActive shows
 * or hides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace S1.S4
{
    /// <summary>
    /// Klawiatura do wpisywania wartości własnych; przekazuje naciśnięcia swoich klawiszy jako
    /// KeyPressed.
    /// </summary>
    public class S1_4_Keyboard : MonoBehaviour
    {
        [Serializable]
        private class CachedComponents
        {
            [SerializeField] internal List<S1_4_Keyboard_Key> m_Keys;
        }

        public static S1_4_Keyboard Instance { get; private set; }
        public event EventHandler<S1_4_Keyboard_Key.KeyEventArgs> KeyPressed;

        [SerializeField] private CachedComponents m_Components;

        private void Awake()
        {
            Instance = this;

            // Subscription happens once here, so m_Keys must be filled before Awake, and keys
            // added to the list later are never forwarded.
            foreach (S1_4_Keyboard_Key key in m_Components.m_Keys)
            {
                key.Pressed += OnKeyPressed;
            }

            // Ukryta do naciśnięcia "dodaj własną wartość"
            SetActive(false);
        }

        private void OnKeyPressed(object sender, S1_4_Keyboard_Key.KeyEventArgs e)
        {
            if (KeyPressed != null)
            {
                KeyPressed(this, e);
            }
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
