using System;
using System.Collections.Generic;
using UnityEngine;

namespace S2
{
    /// <summary>
    /// Klasa reprezentująca półkę.
    /// </summary>
    public class S2_Shelf : MonoBehaviour
    {
        // Serialized fields:
        [Serializable]
        private class CachedComponents
        {
            /// <summary>
            /// Places are assigned in the inspector, and the manager iterates them in list order.
            /// </summary>
            [SerializeField] internal List<S2_ShelfPlace> m_ShelfPlaces;
        }

        /// <summary>
        /// Membership here alone decides correctness in S2_GameManager.Verify.
        /// </summary>
        [SerializeField, Tooltip("Lista boxów, które są poprawne dla tej półki.")]
        private List<S2_Box> m_CorrectBoxes;

        /// <summary>
        /// Must be assigned, since ShelfPlaces reads through it without a null check.
        /// </summary>
        [SerializeField]
        private CachedComponents m_Components;
        
        // Public properties:
        /// <summary>
        /// Miejsca na półce.
        /// </summary>
        public List<S2_ShelfPlace> ShelfPlaces => m_Components.m_ShelfPlaces;

        /// <summary>
        /// Boxy, które są poprawne dla tej półki.
        /// </summary>
        public List<S2_Box> CorrectBoxes => m_CorrectBoxes;
    }
}
