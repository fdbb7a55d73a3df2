/*
 * Per-task runtime record plus event args for task events. A new TaskInfo starts Unanswered with
 * SelectedAnswerIndex -1, meaning no choice yet. ProcessAnswer later sets both values, and
 * TaskInfoEventArgs wraps one record, which may be null.
 */
using System;

namespace S1
{
    public class TaskInfo
    {
        public TaskInfo(S1_Task task)
        {
            Task = task;
            State = TaskState.Unanswered;
            SelectedAnswerIndex = -1;
        }

        public S1_Task Task { get; private set; }

        public TaskState State { get; set; }
        public int SelectedAnswerIndex { get; set; }

        public enum TaskState
        {
            Unanswered,
            AnsweredCorrectly,
            AnsweredIncorrectly
        }
    }

    // Argumenty zdarzeń obsługujących dane zadanie
    public class TaskInfoEventArgs : EventArgs
    {
        public TaskInfoEventArgs(TaskInfo taskInfo)
        {
            TaskInfo = taskInfo;
        }

        public TaskInfo TaskInfo { get; private set; }
    }
}
