/*
 * Same flow as the second mode. The player picks tasks from the panel, and each switch calls
 * ProcessAnswer for the task being left and InvokeTaskCleaning. OnTaskStarted takes the stored
 * selection as the current task, and a finished task starts a task again at once. Here TimeUp only
 * logs, so the game ends only through the Apply button. That path stops the timer, processes the
 * current task's answer if any and counts stats.
 */
using System;

namespace S1.S3
{
    public class S1_3_GameManager : S1_GameManager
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

        /// <summary>
        /// Only logs. Unlike the other modes, reaching zero time does not finish the game.
        /// </summary>
        private void OnTimeUp(object sender, EventArgs e)
        {
            UnityEngine.Debug.Log("TimeUp");
        }

        protected override void OnGameBegin(object sender, EventArgs e)
        {
            S1_Timer.Instance.StartTimeMeasurement(m_Time / 60);
        }

        protected override void OnTaskStarted(object sender, EventArgs e)
        {
            m_CurrentTaskInfo = m_SelectedTaskInfo;
            // m_SelectedTaskInfo must be set before a task starts, since its Task is read without
            // a check.
            UnityEngine.Debug.Log("Current task: " + m_CurrentTaskInfo.Task.name);
            base.OnTaskStarted(sender, e);
        }

        protected override void OnTaskFinished(object sender, TaskInfoEventArgs e)
        {
            base.OnTaskFinished(sender, e);
            InvokeTaskStarted();
        }

        protected override void OnApplyButtonPressed(object sender, EventArgs e)
        {
            InvokeGameFinished();
        }

        protected override void OnGameFinished(object sender, EventArgs e)
        {
            m_Summary_MinutesLeft = S1_Timer.Instance.StopTimeMeasurement().Minutes;
            // Records whole minutes left: 0:40 left gives 0.
            if (m_CurrentTaskInfo != null)
            {
                ProcessAnswer();
            }

            CountStats();
            base.OnGameFinished(sender, e);
        }

        private void OnTaskButtonSelected(object sender, S1_TaskButton.TaskButtonEventArgs e)
        {
            // Null until the first button is chosen, so nothing is scored for the first selection.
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
