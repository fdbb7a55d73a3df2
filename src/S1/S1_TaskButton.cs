/*
 * One button on the task panel. The Number and Points setters store the value and also redraw
 * their text labels. TaskInfo carries the task the button stands for. InvokeTaskButtonSelected
 * raises Selected with the button itself; S1_TaskControlPanel subscribes in its Awake, highlights
 * the button through Select and Deselect, and forwards the event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace S1
{
    public class S1_TaskButton : MonoBehaviour
    {
        public class TaskButtonEventArgs : EventArgs
        {
            public TaskButtonEventArgs(S1_TaskButton taskButton)
            {
                TaskButton = taskButton;
            }

            public S1_TaskButton TaskButton { get; private set; }
        }

        [Serializable]
        private class CachedComponents
        {
            [SerializeField] internal S1_TaskControlPanel m_TaskContolPanel;
            [SerializeField] internal Image m_Background;
            [SerializeField] internal Text m_NumberText;
            [SerializeField] internal Text m_PointsText;
            [SerializeField] internal Interactable m_Interactable;
        }

        public event EventHandler<TaskButtonEventArgs> Selected;

        private int m_Number;
        private int m_Points;
        [SerializeField] private CachedComponents m_Components;

        public Image Background { get => m_Components.m_Background; }

        public int Number
        {
            get => m_Number;
            set
            {
                m_Number = value;
                m_Components.m_NumberText.text = value.ToString();
            }
        }

        public int Points
        {
            get => m_Points;
            set
            {
                m_Points = value;
                // Points of 3 display as "3 pkt".
                m_Components.m_PointsText.text = value.ToString() + " pkt";
            }
        }

        public Interactable Interactable { get => m_Components.m_Interactable; }
        public TaskInfo TaskInfo { get; set; }
        public void Select()
        {
            // Green marks the one selected button. The panel resets the previous one to white
            // through Deselect.
            Background.color = Color.green;
        }

        public void Deselect()
        {
            Background.color = Color.white;
        }

        public void InvokeTaskButtonSelected()
        {
            // TaskInfo is read without a check, so it must be assigned, as
            // S1_TaskControlPanel.Initialize does, before the button can be selected.
            Debug.Log(TaskInfo.Task.name);

            // With no subscribers, selection only logs.
            if (Selected != null)
            {
                Selected(this, new TaskButtonEventArgs(this));
            }
        }
    }
}
