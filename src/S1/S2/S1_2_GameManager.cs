/*
 * Mode where the player picks tasks freely from the task panel. Init fills the panel's buttons
 * from m_TasksInfo and subscribes to its selection event. Selecting a button calls ProcessAnswer
 * for the previously selected task, stores the new one and calls InvokeTaskCleaning. OnTaskStarted
 * takes the stored selection as the current task. A finished task starts a task again at once. The
 * Apply button or the timer running out ends the game: the timer stops, the current task's answer
 * is processed if one exists, and stats are counted.
 */
using System;

namespace S1.S2
{
    public class S1_2_GameManager : S1_GameManager
    {
        private TaskInfo m_SelectedTaskInfo;

        protected override void Init()
        {
            base.Init();

            m_TaskControlPanel.Initialize(m_TasksInfo);
            m_TaskControlPanel.TaskButtonSelected += OnTaskButtonSelected;

            m_CurrentQuestionObjects = new System.Collections.Generic.List<S1_Object>();
            S1_Timer.Instance.TimeUp += OnTimeUp;
        }

        private void OnTimeUp(object sender, EventArgs e)
        {
            UnityEngine.Debug.Log("TimeUp");
            InvokeGameFinished();
        }

        protected override void OnGameBegin(object sender, EventArgs e)
        {
            // Only starts the countdown. Integer division drops any remainder of m_Time / 60.
            S1_Timer.Instance.StartTimeMeasurement(m_Time / 60);
        }

        protected override void OnTaskStarted(object sender, EventArgs e)
        {
            // m_SelectedTaskInfo must already be set here, because the next line reads its Task
            // without a check.
            m_CurrentTaskInfo = m_SelectedTaskInfo;
            UnityEngine.Debug.Log("Current task: " + m_CurrentTaskInfo.Task.name);
            base.OnTaskStarted(sender, e);
        }

        protected override void OnTaskFinished(object sender, TaskInfoEventArgs e)
        {
            base.OnTaskFinished(sender, e);
            // Finishing a task immediately starts a task again, using the same stored selection.
            InvokeTaskStarted();
        }

        protected override void OnApplyButtonPressed(object sender, EventArgs e)
        {
            InvokeGameFinished();
        }

        protected override void OnGameFinished(object sender, EventArgs e)
        {
            m_Summary_MinutesLeft = S1_Timer.Instance.StopTimeMeasurement().Minutes;
            // Null when no task was ever started, so there is no answer to process.
            if (m_CurrentTaskInfo != null)
            {
                ProcessAnswer();
            }

            CountStats();
            base.OnGameFinished(sender, e);
        }

        private void OnTaskButtonSelected(object sender, S1_TaskButton.TaskButtonEventArgs e)
        {
            // Skipped on the first selection, when there is no earlier task. After that,
            // ProcessAnswer runs for the task being left each time the player switches.
            if (m_SelectedTaskInfo != null)
            {
                ProcessAnswer();
            }

            UnityEngine.Debug.Log("Selected task: " + e.TaskButton.TaskInfo.Task.name);

            m_SelectedTaskInfo = e.TaskButton.TaskInfo;
            InvokeTaskCleaning(null);
        }
    }
}
