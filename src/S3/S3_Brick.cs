/*
 * Holds one activity card and keeps its label in step with it. Setting Activity copies the
 * activity's text into the TextMeshPro label, and Destroy removes the whole brick object. The game
 * manager spawns, animates and reads these bricks.
 */
using System;
using TMPro;
using UnityEngine;

namespace S3
{
    /// <summary>
    /// Klasa reprezentująca cegiełkę.
    /// </summary>
    public class S3_Brick : MonoBehaviour
    {
        [Serializable]
        private class CachedComponents
        {
            [SerializeField] internal TextMeshPro m_Text;
        }

        [SerializeField] private CachedComponents m_Components;

        private S3_Activity m_Activity;

        /// <summary>
        /// Aktywność przypisana do cegiełki.
        /// </summary>
        public S3_Activity Activity
        {
            get
            {
                return m_Activity;
            }
            set
            {
                m_Activity = value;
                // Expects a non-null activity, because its text is read at once to fill the label.
                m_Components.m_Text.text = value.Text;
            }
        }

        /// <summary>
        /// Komponent tekstu cegiełki.
        /// </summary>
        public TextMeshPro Text
        {
            get
            {
                return m_Components.m_Text;
            }
        }
        
        /// <summary>
        /// Metoda niszcząca obiekt.
        /// </summary>
        public void Destroy()
        {
            // Calls the static Unity Object.Destroy overload, which takes an argument; this
            // parameterless method has a different signature.
            Destroy(gameObject);
        }
    }
}
