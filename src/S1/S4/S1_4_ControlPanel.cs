/*
 * Singleton exposing the Apply and add-custom-value buttons as events. The public Invoke methods
 * raise ApplyButtonPressed and AddCustomValueButtonPressed, doing nothing when no one is
 * subscribed. The Set methods switch a button's interactable flag and the BoxCollider on the same
 * object together. S1_4_GameManager subscribes in its Init and drives when each button is usable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace S1.S4
{
    public class S1_4_ControlPanel : MonoBehaviour
    {
        [Serializable]
        private class CachedComponents
        {
            [SerializeField] internal Button m_ApplyButton;
            [SerializeField] internal Button m_AddCustomValueButton;
        }

        public event EventHandler ApplyButtonPressed;
        public event EventHandler AddCustomValueButtonPressed;

        public static S1_4_ControlPanel Instance { get; private set; }

        [SerializeField] private CachedComponents m_Components;

        private void Awake()
        {
            // Instance is set in Awake, so subscribers must reach it only after this object's
            // Awake has run.
            Instance = this;
        }

        public void InvokeApplyButtonPressedEvent()
        {
            if (ApplyButtonPressed != null)
            {
                ApplyButtonPressed(this, EventArgs.Empty);
            }
        }

        public void InvokeAddCustomValueButtonPressedEvent()
        {
            if (AddCustomValueButtonPressed != null)
            {
                AddCustomValueButtonPressed(this, EventArgs.Empty);
            }
        }

        public void SetApplyButtonActive(bool active)
        {
            m_Components.m_ApplyButton.interactable = active;
            // GetComponent needs a BoxCollider on the Apply button's object, or this line throws.
            m_Components.m_ApplyButton.GetComponent<BoxCollider>().enabled = active;
        }

        public void SetAddCustomValueButtonActive(bool active)
        {
            m_Components.m_AddCustomValueButton.interactable = active;
            // The add-custom-value button also needs a BoxCollider on its object.
            m_Components.m_AddCustomValueButton.GetComponent<BoxCollider>().enabled = active;
        }
    }
}
