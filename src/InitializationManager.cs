using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rennotia
{
    /// <summary>
    /// Zbiera wpisy inicjalizacji z metod Awake i wykonuje je raz, po wszystkich Awake sceny,
    /// rosnąco według priorytetu (wpisy o tym samym priorytecie w kolejności rejestracji).
    /// </summary>
    public class InitializationManager : MonoBehaviour
    {
        private static InitializationManager s_Instance;

        private List<KeyValuePair<int, Action>> m_Entries = new List<KeyValuePair<int, Action>>();

        /// <summary>
        /// Tworzony przy pierwszym użyciu, więc jest dostępny z każdego Awake, niezależnie od ich
        /// kolejności.
        /// </summary>
        public static InitializationManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new GameObject("InitializationManager").AddComponent<InitializationManager>();
                }

                return s_Instance;
            }
        }

        public void RegisterEntry(Action entry, int priority)
        {
            m_Entries.Add(new KeyValuePair<int, Action>(priority, entry));
        }

        /// <summary>
        /// Start wykonuje się przed pierwszą klatką, czyli po wszystkich Awake sceny.
        /// </summary>
        private void Start()
        {
            // OrderBy jest stabilne, więc zachowuje kolejność rejestracji w ramach priorytetu
            foreach (KeyValuePair<int, Action> entry in m_Entries.OrderBy(e => e.Key).ToList())
            {
                entry.Value();
            }

            m_Entries.Clear();
        }
    }
}
