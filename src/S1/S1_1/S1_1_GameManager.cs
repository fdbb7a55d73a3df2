/*
 * Runs the shuffled task list in order against a countdown. Init shuffles the tasks, resets the
 * index to -1 and subscribes to the timer's TimeUp, and OnGameBegin starts the countdown. Each
 * OnTaskStarted advances the index before the base handler runs. OnTaskFinished then either
 * finishes the game after the last task or starts the next one. Both time running out and the last
 * task finishing lead to InvokeGameFinished, which records the whole minutes left and counts stats
 * before the base handler runs.
 */
using System;

namespace S1.S1_1
{
    public class S1_1_GameManager : S1_GameManager
    {
        public static S1_1_GameManager Instance { get; private set; }

        protected override void Awake()
        {
            Instance = this;
            base.Awake();
        }

        protected override void Init()
        {
            base.Init();
            ShuffleTasksInfo();
            // Starting at -1 lets the first OnTaskStarted increment land on index 0.
            m_CurrentTaskIndex = -1;
            m_CurrentQuestionObjects = new System.Collections.Generic.List<S1_Object>();
            S1_Timer.Instance.TimeUp += OnTimeUp;
        }

        protected override void OnGameFinished(object sender, EventArgs e)
        {
            // Stops the countdown and keeps only the Minutes component of the remaining TimeSpan,
            // so 2:45 left records 2.
            m_Summary_MinutesLeft = S1_Timer.Instance.StopTimeMeasurement().Minutes;
            CountStats();
            base.OnGameFinished(sender, e);
        }

        protected override void OnGameBegin(object sender, EventArgs e)
        {
            base.OnGameBegin(sender, e);
            // Integer division drops any remainder: an m_Time of 150 starts a 2-minute countdown.
            S1_Timer.Instance.StartTimeMeasurement(m_Time / 60);
        }

        private void OnTimeUp(object sender, EventArgs e)
        {
            UnityEngine.Debug.Log("TimeUp");
            InvokeGameFinished();
        }

        protected override void OnTaskStarted(object sender, EventArgs e)
        {
            // The index is advanced before it is read, so m_CurrentTaskInfo is the task about to
            // run and not the one just finished.
            m_CurrentTaskIndex++;
            m_CurrentTaskInfo = m_TasksInfo[m_CurrentTaskIndex];

            base.OnTaskStarted(sender, e);
        }

        protected override void OnTaskFinished(object sender, TaskInfoEventArgs e)
        {
            base.OnTaskFinished(sender, e);
            UnityEngine.Debug.Log(m_CurrentTaskIndex + " / " + m_TasksInfo.Count);

            // The index is zero-based, so with 5 tasks the game ends when the finished task is at
            // index 4.
            if (m_CurrentTaskIndex + 1 == m_TasksInfo.Count)
            {
                UnityEngine.Debug.Log("Koniec");
                InvokeGameFinished();
            }
            else
            {
                InvokeTaskStarted();
            }
        }

        protected override void OnApplyButtonPressed(object sender, EventArgs e)
        {
            base.OnApplyButtonPressed(sender, e);

            // Hides the dummy in the layout's last place before the task is cleaned up. LastPlace
            // needs the layout to have at least one place.
            m_CurrentObjectPlaceLayout.LastPlace.SetDummyActive(false);
            InvokeTaskCleaning(null);
        }
    }
}
