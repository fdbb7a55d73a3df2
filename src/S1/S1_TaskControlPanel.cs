/*
 * Coordinates the task buttons. Awake subscribes to every button's Selected event. The handler
 * keeps exactly one button highlighted by deselecting the previous one before selecting the new
 * one, then re-raises the event as TaskButtonSelected. Initialize binds task i to button i and
 * numbers the buttons from 1. The S1_2 and S1_3 game managers call Initialize and then subscribe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace S1
{
    public class S1_TaskControlPanel : MonoBehaviour
    {
        [Serializable]
        class CachedComponents
        {
            [SerializeField] internal List<S1_TaskButton> m_TaskButtons;
        }

        public static S1_TaskControlPanel Instance { get; private set; }
        public event EventHandler<S1_TaskButton.TaskButtonEventArgs> TaskButtonSelected;

        private S1_TaskButton m_CurrentlySelectedTaskButton;

        [SerializeField] private CachedComponents m_Components;
        public List<S1_TaskButton> TaskButtons { get => m_Components.m_TaskButtons; }

        private void Awake()
        {
            Instance = this;

            foreach(S1_TaskButton taskButton in m_Components.m_TaskButtons)
            {
                taskButton.Selected += OnTaskButtonSelected;
            }
        }

        private void OnTaskButtonSelected(object sender, S1_TaskButton.TaskButtonEventArgs e)
        {
            // Null only before the first selection, when there is nothing to un-highlight.
            if (m_CurrentlySelectedTaskButton != null)
            {
                m_CurrentlySelectedTaskButton.Deselect();
            }

            m_CurrentlySelectedTaskButton = e.TaskButton;
            m_CurrentlySelectedTaskButton.Select();

            // Raised without a null check, so a subscriber must already be attached by the time
            // any button is selected.
            TaskButtonSelected(this, new S1_TaskButton.TaskButtonEventArgs(e.TaskButton));
        }

        public void Initialize(List<TaskInfo> tasksInfo)
        {
            Debug.Log("tasksInfo.Count = " + tasksInfo.Count);

            // Needs at least as many buttons as tasks. With 3 tasks and 5 buttons, buttons 1 to 3
            // get numbers, points and TaskInfo, and the other two are left untouched.
            for (int i = 0; i < tasksInfo.Count; i++)
            {
                S1_TaskButton taskButton = m_Components.m_TaskButtons[i];
                taskButton.Number = i + 1;
                taskButton.Points = tasksInfo[i].Task.Points;
                taskButton.TaskInfo = tasksInfo[i];
            }
        }
    }
}
