/*
 * Exposes the most recently awakened S9_Player through the static Instance property.
 */
using UnityEngine;

namespace S9
{
    public class S9_Player : MonoBehaviour
    {
        public static S9_Player Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }
    }
}
