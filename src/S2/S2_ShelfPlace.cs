using System;
using UnityEngine;

namespace S2
{
    /// <summary>
    /// Klasa reprezentująca miejsce na półce.
    /// </summary>
    public class S2_ShelfPlace : MonoBehaviour
    {
        // Public properties:
        /// <summary>
        /// Interaktywność obiektu.
        /// </summary>
        public Interactable Interactable => m_Components.m_Interactable;

        /// <summary>
        /// Pudełko, które znajduje się na tym miejscu.
        /// </summary>
        public S2_Box Box { get; set; }

        // Serialized fields:
        [SerializeField, Tooltip("Półka, w której znajduje się to miejsce.")]
        private S2_Shelf m_Shelf;

        /// <summary>
        /// The Interactable reference is set in the inspector; Interactable returns null without
        /// it.
        /// </summary>
        [SerializeField]
        private CachedComponents m_Components;

        // Classes:
        [Serializable]
        private class CachedComponents
        {
            [SerializeField] internal Interactable m_Interactable;
        }

        /// <summary>
        /// Klasa zawierająca argumenty zdarzeń związanych z miejscem na półce.
        /// </summary>
        public class ShelfPlaceEventArgs : EventArgs
        {
            /// <summary>
            /// Konstruktor klasy <see cref="ShelfPlaceEventArgs"/>
            /// </summary>
            /// <param name="shelfPlace">Miejsce na półce.</param>
            public ShelfPlaceEventArgs(S2_ShelfPlace shelfPlace)
            {
                ShelfPlace = shelfPlace;
            }

            /// <summary>
            /// Właściwość przechowująca miejsce na półce.
            /// </summary>
            public S2_ShelfPlace ShelfPlace { get; private set; }
        }

        // Events:
        /// <summary>
        /// Event - wybranie miejsca na półce.
        /// </summary>
        public event EventHandler<ShelfPlaceEventArgs> Selected;

        /// <summary>
        /// Metoda powodująca wystąpienie eventu <see cref="Selected"/>.
        /// </summary>
        public void TriggerSelected()
        {
            // Raising the event with no subscribers does nothing, so a place that was never wired
            // is ignored.
            if (Selected != null)
            {
                Selected.Invoke(this, new ShelfPlaceEventArgs(this));
            }
        }
    }
}
