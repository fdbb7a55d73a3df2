/*
 * Holds an inspector-assigned, ordered list of object places and answers two lookups on it: the
 * last place, and the first place that holds no object. Both lookups use the list's order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace S1
{
    public class S1_ObjectPlaceLayout : MonoBehaviour
    {
        [Serializable]
        class CachedComponents
        {
            [SerializeField] internal List<S1_ObjectPlace> m_ObjectPlaces;
        }

        [SerializeField] private CachedComponents m_Components;
        public List<S1_ObjectPlace> Places { get => m_Components.m_ObjectPlaces; }

        /// <summary>
        /// With an empty list the index is -1, and the List indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public S1_ObjectPlace LastPlace { get => m_Components.m_ObjectPlaces[m_Components.m_ObjectPlaces.Count - 1]; }

        /// <summary>
        /// Scans in list order and returns the earliest place with no object. Returns null when
        /// every place is occupied or the list is empty.
        /// </summary>
        public S1_ObjectPlace GetFirstFreePlace()
        {
            S1_ObjectPlace tempPlace = null;

            foreach (S1_ObjectPlace place in Places)
            {
                if (place.Object == null)
                {
                    tempPlace = place;
                    break;
                }
            }

            return tempPlace;
        }

    }
}
