/*
 * A slot a tile can occupy. Object links the tile sitting there, kept in sync by the game manager.
 * An optional dummy marker can be shown or hidden, and toggling it does nothing when none is
 * assigned.
 */
using System;
using UnityEngine;

namespace S1
{
    public class S1_ObjectPlace : MonoBehaviour
    {
        [Serializable]
        private class CachedComponents
        {
            [SerializeField]
            internal GameObject m_Dummy;
        }

        [SerializeField]
        private CachedComponents m_Components;

        public S1_Object Object { get; set; }

        public void SetDummyActive(bool active)
        {
            if (m_Components.m_Dummy != null)
            {
                m_Components.m_Dummy.SetActive(active);
            }
        }
    }
}
