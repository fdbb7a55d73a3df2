/*
 * Runs a session of tile-choice tasks as a chain of events. When the game begins, TaskStarted is
 * raised; its handler raises TaskPreparing, which picks a place layout, spawns question and answer
 * tiles at the spawn point, tweens them into place and then raises TaskPrepared to enable input.
 * Selecting answer tiles moves them on and off the layout's last place. The apply button locks
 * input and records the result in the current TaskInfo. The TaskCleaning handler tweens tiles
 * back, destroys them and raises TaskCleaned, which raises TaskFinished with that TaskInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace S1
{
    public class S1_GameManager : GameManager
    {
        public event EventHandler TaskStarted;
        public event EventHandler<TaskInfoEventArgs> TaskFinished;
        public event EventHandler<TaskInfoEventArgs> TaskPreparing;
        public event EventHandler<TaskInfoEventArgs> TaskPrepared;
        public event EventHandler<TaskInfoEventArgs> TaskCleaning;
        public event EventHandler<TaskInfoEventArgs> TaskCleaned;
        public event EventHandler<TaskInfoEventArgs> ApplyButtonPressed;

        #region Pola prywatne - serializowane w Inspektorze
        /// <summary>
        /// Entries must be S1_CorrectTileChoiceTask, because layout selection and tile creation
        /// cast them with as and dereference the result. Awake turns each entry into one TaskInfo,
        /// in list order.
        /// </summary>
        [Tooltip("Lista zadań.")]
        [SerializeField]
        protected List<S1_Task> m_Tasks;

        /// <summary>
        /// Tiles are instantiated here, and cleaning tweens them back here before destroying them.
        /// </summary>
        [Tooltip("Punkt, w którym spawnują się wszystkie obiekty przed umieszczeniem w odpowiednich miejscach.")]
        [SerializeField]
        protected Transform m_SpawnPoint;

        /// <summary>
        /// Each task uses one of the three layouts, chosen from its TilesLayout. Its Places hold
        /// question tiles by index, and its LastPlace is the slot for the chosen answer.
        /// </summary>
        [Tooltip("Zestaw miejsc na obiekty w ułożeniu pojedynczym.")]
        [SerializeField]
        protected S1_ObjectPlaceLayout m_ObjectPlaceLayout_One;

        [Tooltip("Zestaw miejsc na obiekty w ułożeniu linii.")]
        [SerializeField]
        protected S1_ObjectPlaceLayout m_ObjectPlaceLayout_Line;

        [Tooltip("Zestaw miejsc na obiekty w ułożeniu siatki.")]
        [SerializeField]
        protected S1_ObjectPlaceLayout m_ObjectPlaceLayout_Grid;

        /// <summary>
        /// Supplies the home slots of answer tiles. Places needs at least four entries, since four
        /// answer tiles are created.
        /// </summary>
        [Tooltip("Zestaw miejsc na obiekty odpowiedzi.")]
        [SerializeField]
        protected S1_ObjectPlaceLayout m_AnswerObjectsLayout;

        /// <summary>
        /// Must instantiate as a GameObject carrying an S1_Object, because the result is cast with
        /// as GameObject. Question tiles also read an Interactable from it.
        /// </summary>
        [Tooltip("Prefab obiektu elementów zadania.")]
        [SerializeField]
        protected UnityEngine.Object m_ObjectPrefab;

        [Tooltip("Panel zarządzania zadaniami.")]
        [SerializeField]
        protected S1_TaskControlPanel m_TaskControlPanel;
        #endregion
        #region Pola prywatne - odwołania do obiektów w scenie
        #endregion
        #region Pola prywatne - pozostałe
        /// <summary>
        /// Matches m_Tasks after Awake. ShuffleTasksInfo replaces it with a reordered list, and
        /// CountStats passes it whole.
        /// </summary>
        protected List<TaskInfo> m_TasksInfo;

        protected int m_Summary_MinutesLeft;

        /// <summary>
        /// Scoring weights forwarded to the scenario's CountStats: +1 per correct answer, −1 per
        /// wrong or skipped one, and 1 as the time-left weight.
        /// </summary>
        protected int m_CorrectAnswerPoints = 1;
        protected int m_WrongAnswerPoints = -1;
        protected int m_SkippedAnswerPoints = -1;
        protected int m_TimeLeftPoints = 1;

        protected int m_Time = 900;

        protected int m_CurrentTaskIndex = -1;

        /// <summary>
        /// The task being played. Layout selection, tile creation, movement and ProcessAnswer all
        /// dereference it, so it must be set before TaskPreparing is raised.
        /// </summary>
        protected TaskInfo m_CurrentTaskInfo;
        /// <summary>
        /// Set by SelectApproporiateObjectPlaceLayout. It keeps the previous task's layout if the
        /// switch matches no case.
        /// </summary>
        protected S1_ObjectPlaceLayout m_CurrentObjectPlaceLayout;
        /// <summary>
        /// Rebuilt per task by the Create methods, and emptied during cleaning once the tiles are
        /// destroyed.
        /// </summary>
        protected List<S1_Object> m_CurrentQuestionObjects;
        protected List<S1_Object> m_CurrentAnswerObjects;
        #endregion

        #region Metody wywołujące zdarzenia
        protected void InvokeTaskStarted()
        {
            if (TaskStarted != null)
            {
                TaskStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Like the other Invoke helpers, this does nothing without subscribers, and with no
        /// argument it sends args wrapping null. Only OnTaskCleaned passes the current info.
        /// </summary>
        protected void InvokeTaskFinished(TaskInfo taskInfo = null)
        {
            if (TaskFinished != null)
            {
                TaskFinished(this, new TaskInfoEventArgs(taskInfo));
            }
        }

        protected void InvokeTaskPreparing(TaskInfo taskInfo = null)
        {
            if (TaskPreparing != null)
            {
                TaskPreparing(this, new TaskInfoEventArgs(taskInfo));
            }
        }

        protected void InvokeTaskPrepared(TaskInfo taskInfo = null)
        {
            if (TaskPrepared != null)
            {
                TaskPrepared(this, new TaskInfoEventArgs(taskInfo));
            }
        }

        protected void InvokeTaskCleaning(TaskInfo taskInfo = null)
        {
            if (TaskCleaning != null)
            {
                TaskCleaning(this, new TaskInfoEventArgs(taskInfo));
            }
        }

        protected void InvokeTaskCleaned(TaskInfo taskInfo = null)
        {
            if (TaskCleaned != null)
            {
                TaskCleaned(this, new TaskInfoEventArgs(taskInfo));
            }
        }

        public void InvokeApplyButtonPressedEvent(TaskInfo taskInfo = null)
        {
            if (ApplyButtonPressed != null)
            {
                ApplyButtonPressed(this, new TaskInfoEventArgs(taskInfo));
            }
        }
        #endregion

        #region Overridy
        protected override void OnGameFinished(object sender, EventArgs e)
        {
            base.OnGameFinished(sender, e);
        }

        /// <summary>
        /// After the base handling, the game's start sets off the first task's event chain.
        /// </summary>
        protected override void OnGameBegin(object sender, EventArgs e)
        {
            base.OnGameBegin(sender, e);

            InvokeTaskStarted();
        }
        #endregion

        #region Metody obsługujące zdarzenia
        protected virtual void OnTaskFinished(object sender, TaskInfoEventArgs e)
        {
            Debug.Log("TaskFinished");
        }

        /// <summary>
        /// Raises TaskPreparing with no TaskInfo. The handlers read m_CurrentTaskInfo instead.
        /// </summary>
        protected virtual void OnTaskStarted(object sender, EventArgs e)
        {
            Debug.Log("TaskStarted");

            InvokeTaskPreparing();
        }

        protected virtual void OnTaskCleaned(object sender, EventArgs e)
        {
            Debug.Log("TaskCleaned");

            // A null layout means no task has been prepared, so there is no slot dummy to hide.
            if (m_CurrentObjectPlaceLayout != null)
            {
                m_CurrentObjectPlaceLayout.LastPlace.SetDummyActive(false);
            }

            // The current info goes along so listeners can read the recorded state and answer.
            InvokeTaskFinished(m_CurrentTaskInfo);
        }

        protected virtual void OnTaskCleaning(object sender, EventArgs e)
        {
            Debug.Log("TaskCleaning");

            // Input is switched off first, so tiles cannot be selected while they tween away.
            InteractionManager.Instance.enabled = false;

            MessageBoard.Instance.Hide();

            // Without a current task no tiles exist, so cleaning completes at once.
            if (m_CurrentTaskInfo != null)
            {
                // Destruction waits for the movement sequence to end, so tiles visibly leave
                // before they vanish. The lists are cleared afterwards and start empty for the
                // next task.
                MoveTaskElements(() =>
                {
                    foreach (S1_Object answerObject in m_CurrentAnswerObjects)
                    {
                        Destroy(answerObject.gameObject);
                    }

                    foreach (S1_Object questionObject in m_CurrentQuestionObjects)
                    {
                        Destroy(questionObject.gameObject);
                    }

                    m_CurrentAnswerObjects.Clear();
                    m_CurrentQuestionObjects.Clear();

                    InvokeTaskCleaned();
                }, false);
            }
            else
            {
                InvokeTaskCleaned();
            }
        }

        protected virtual void OnApplyButtonPressed(object sender, EventArgs e)
        {
            Debug.Log("ApplyButtonPressed");

            // Input is locked before the last place is read, so its tile cannot change while it is
            // scored. This handler only records the result; it neither cleans up nor moves to
            // another task.
            InteractionManager.Instance.enabled = false;
            ProcessAnswer();
        }

        protected virtual void OnTaskPrepared(object sender, EventArgs e)
        {
            Debug.Log("Prepared");

            // The dummy marks the answer slot. It appears only after the tiles arrive, and input
            // is unlocked last.
            m_CurrentObjectPlaceLayout.LastPlace.SetDummyActive(true);
            InteractionManager.Instance.enabled = true;
        }

        protected virtual void OnTaskPreparing(object sender, EventArgs e)
        {
            Debug.Log("TaskPreparing");
            InteractionManager.Instance.enabled = false;

            // Layout selection must come before tile creation, because question tiles take their
            // slots from the chosen layout's Places.
            SelectApproporiateObjectPlaceLayout();

            CreateTaskElements();

            // With true, tiles go to their slots and the task text is shown once they are in
            // place.
            MoveTaskElements(() =>
            {
                InvokeTaskPrepared();
            }, true);
        }

        /// <summary>
        /// Toggles an answer tile between its home slot and the layout's last place. A tile with no
        /// ObjectPlace is at home: any tile already on the last place is sent home, then the
        /// selected one takes the slot. A tile with a place is on the slot and is sent home. Each
        /// moving tile can't be selected until its tween completes.
        /// </summary>
        protected virtual void OnObjectSelected(object sender, S1_Object.ObjectEventArgs e)
        {
            Debug.Log("ObjectSelected");

            e.TaskObject.Interactable.DisallowToSelect();

            if (e.TaskObject.ObjectPlace == null)
            {
                if (m_CurrentObjectPlaceLayout.LastPlace.Object != null)
                {
                    S1_Object oldObject = m_CurrentObjectPlaceLayout.LastPlace.Object;
                    oldObject.Interactable.DisallowToSelect();

                    oldObject.Move(oldObject.ReturnPlace, () =>
                    {
                        oldObject.Interactable.AllowToSelect();
                    });

                    // Links are cleared at once, before the return tween ends, so the slot is free
                    // for the new tile.
                    oldObject.ObjectPlace = null;
                    m_CurrentObjectPlaceLayout.LastPlace.Object = null;
                }

                e.TaskObject.ObjectPlace = m_CurrentObjectPlaceLayout.LastPlace;
                m_CurrentObjectPlaceLayout.LastPlace.Object = e.TaskObject;

                e.TaskObject.Move(e.TaskObject.ObjectPlace, () =>
                {
                    e.TaskObject.Interactable.AllowToSelect();
                });
            }
            else
            {
                e.TaskObject.ObjectPlace.Object = null;
                e.TaskObject.ObjectPlace = null;

                e.TaskObject.Move(e.TaskObject.ReturnPlace, () =>
                {
                    e.TaskObject.Interactable.AllowToSelect();
                });
            }
        }
        #endregion

        // Losowo miesza kolejność danych zadań
        protected void ShuffleTasksInfo()
        {
            // Inserts each item at a random index. Random.Range's int overload excludes its upper
            // bound, so Count + 1 also allows the end position: with two items placed, the third
            // lands at 0, 1 or 2. Every ordering is equally likely, and the TaskInfo objects
            // themselves are kept.
            List<TaskInfo> shuffledTasksInfo = new List<TaskInfo>();

            foreach (TaskInfo taskInfo in m_TasksInfo)
            {
                shuffledTasksInfo.Insert(UnityEngine.Random.Range(0, shuffledTasksInfo.Count + 1), taskInfo);
            }

            m_TasksInfo = shuffledTasksInfo;
        }

        // Wybiera odpowiedni zestaw miejsc na obiekty w zależności od typu zadania
        protected void SelectApproporiateObjectPlaceLayout()
        {
            if (m_CurrentTaskInfo != null)
	    {
	    	Debug.Log("Task info is not null");
		if (m_CurrentTaskInfo.Task != null)
		{
			Debug.Log("Task also is not null");
		}
	    }
	    else
	    {
		    Debug.Log("Task info is null");
	    }

	    Debug.Log(m_CurrentTaskInfo.Task.name);
            
	    Debug.Log("Selecting layout");
	    Debug.Log("Selecting Layout. Type: " + m_CurrentTaskInfo.Task.Type);

	    // Maps the task's TilesLayout to the matching serialized layout. A value outside the three
	    // cases leaves the current layout unchanged.
	    switch ((m_CurrentTaskInfo.Task as S1_CorrectTileChoiceTask).TilesLayout)
            {
                case S1_CorrectTileChoiceTask.Layout.One:
                    m_CurrentObjectPlaceLayout = m_ObjectPlaceLayout_One;
                    break;
                case S1_CorrectTileChoiceTask.Layout.Line:
                    m_CurrentObjectPlaceLayout = m_ObjectPlaceLayout_Line;
                    break;
                case S1_CorrectTileChoiceTask.Layout.Grid:
                    m_CurrentObjectPlaceLayout = m_ObjectPlaceLayout_Grid;
                    break;
            }
        }

        // Przesuwa elementy zadania po scenie, zachowując kolejność
        protected void MoveTaskElements(TweenCallback onComplete, bool moveOntoScene = true)
        {
            Debug.Log("Task: " + m_CurrentTaskInfo.Task.name);
            Debug.Log("State: " + m_CurrentTaskInfo.State);
            Debug.Log("SelectedAnswerIndex: " + m_CurrentTaskInfo.SelectedAnswerIndex);

            // Each tile's move is started by a callback and followed by a 0.2 s gap, so tiles
            // travel one after another. With four question and four answer tiles, the closing
            // callbacks run 8 × 0.2 + 0.5 = 2.1 s after the start.
            Sequence taskObjectsSequence = DOTween.Sequence();

            foreach (S1_Object obj in m_CurrentQuestionObjects)
            {
                taskObjectsSequence.AppendCallback(() =>
                {
                    if (moveOntoScene)
                    {
                        obj.Move(obj.ObjectPlace, () => { });
                    }
                    else
                    {
                        obj.Move(m_SpawnPoint, () => { });
                    }
                });

                taskObjectsSequence.AppendInterval(0.2f);
            }

            foreach (S1_Object obj in m_CurrentAnswerObjects)
            {
                taskObjectsSequence.AppendCallback(() =>
                {
                    if (moveOntoScene)
                    {
                        // When the task has already been answered, the tile with the stored index
                        // goes straight to the last place and is linked to it, restoring the
                        // earlier choice. All other answer tiles go home.
                        if (m_CurrentTaskInfo.State != TaskInfo.TaskState.Unanswered
                            && m_CurrentTaskInfo.SelectedAnswerIndex == obj.AnswerIndex)
                        {
                            obj.Move(m_CurrentObjectPlaceLayout.LastPlace, () => { });
                            obj.ObjectPlace = m_CurrentObjectPlaceLayout.LastPlace;
                            m_CurrentObjectPlaceLayout.LastPlace.Object = obj;
                        }
                        else
                        {
                            obj.Move(obj.ReturnPlace, () => { });
                        }
                    }
                    else
                    {
                        obj.Move(m_SpawnPoint, () => { });
                    }
                });

                taskObjectsSequence.AppendInterval(0.2f);
            }

            // The last move starts 0.2 s before this pause, so 0.7 s passes before onComplete, and
            // the 0.5 s tween has finished by then.
            taskObjectsSequence.AppendInterval(0.5f);

            taskObjectsSequence.AppendCallback(() =>
            {
                // The task's text comes with its tiles, not when they leave the scene.
                if (moveOntoScene)
                {
                    MessageBoard.Instance.Show(m_CurrentTaskInfo.Task.Text);
                }
            });

            taskObjectsSequence.AppendCallback(onComplete);

            taskObjectsSequence.Play();
        }

        protected void MoveTaskElements(bool moveOntoScene = true)
        {
            // Overload for callers that need no completion callback.
            MoveTaskElements(() => { }, moveOntoScene);
        }

        // Ustala stan zadania na podstawie obiektu na ostatnim polu
        protected void ProcessAnswer()
        {
            // An empty last place counts as Unanswered and leaves SelectedAnswerIndex as it was.
            // Otherwise the tile's AnswerIndex is stored and compared with the task's
            // CorrectAnswerIndex.
            if (m_CurrentObjectPlaceLayout.LastPlace.Object != null)
            {
                m_CurrentTaskInfo.SelectedAnswerIndex = m_CurrentObjectPlaceLayout.LastPlace.Object.AnswerIndex;

                if (m_CurrentTaskInfo.SelectedAnswerIndex == m_CurrentTaskInfo.Task.CorrectAnswerIndex)
                {
                    m_CurrentTaskInfo.State = TaskInfo.TaskState.AnsweredCorrectly;
                }
                else
                {
                    m_CurrentTaskInfo.State = TaskInfo.TaskState.AnsweredIncorrectly;
                }
            }
            else
            {
                m_CurrentTaskInfo.State = TaskInfo.TaskState.Unanswered;
            }
        }

        // Liczy wszystkie statystyki po zakończeniu sesji
        protected void CountStats()
        {
            // Scoring happens in the selected scenario info. This call only forwards the weights,
            // all task records and the minutes left.
            Session.Instance.m_CurrentlyScelectedScenarioInfo.CountStats(
            m_CorrectAnswerPoints,
            m_WrongAnswerPoints,
            m_SkippedAnswerPoints,
            m_TimeLeftPoints,
            m_TasksInfo,
            m_Summary_MinutesLeft);
        }

        #region Metody prywatne
        // Wywołuje przypisanie odpowiednich tekstur/wiadomości elementom aktualnego zadania
        // Wywoływana przed przesuwaniem elementów w scenie
        private void CreateTaskElements()
        {
            S1_CorrectTileChoiceTask task = m_CurrentTaskInfo.Task as S1_CorrectTileChoiceTask;

            switch (task.TilesLayout)
            {
                case S1_CorrectTileChoiceTask.Layout.One:
                    {
                        // Layout One has no question tiles, so an empty list is assigned instead,
                        // which keeps the movement and cleaning loops valid. Line and Grid create
                        // both kinds of tile.
                        m_CurrentQuestionObjects = new List<S1_Object>();
                        CreateAnswerObjects();
                    }
                    break;
                case S1_CorrectTileChoiceTask.Layout.Line:
                    {
                        CreateQuestionObjects();
                        CreateAnswerObjects();
                    }
                    break;
                case S1_CorrectTileChoiceTask.Layout.Grid:
                    {
                        CreateQuestionObjects();
                        CreateAnswerObjects();
                    }
                    break;
            }
        }

        // Tworzy nowe obiekty pytania (pytanie nie zawsze ma obiekty)
        private void CreateQuestionObjects()
        {
            S1_CorrectTileChoiceTask task = m_CurrentTaskInfo.Task as S1_CorrectTileChoiceTask;

            m_CurrentQuestionObjects = new List<S1_Object>();

            // One tile is made per question element and placed at the layout slot with the same
            // index, so the layout's Places must be at least as long as QuestionElements.
            for (int i = 0; i < task.QuestionElements.Length; ++i)
            {
                S1_Object questionObject = (UnityEngine.Object.Instantiate(m_ObjectPrefab,
                                                             m_SpawnPoint.position,
                                                             Quaternion.identity) as GameObject).GetComponent<S1_Object>();

                questionObject.AnswerIndex = i;
                questionObject.SetTexture(task.QuestionElements[i].Texture);
                questionObject.SetColor(task.QuestionElements[i].BackgroundColor);

                questionObject.ObjectPlace = m_CurrentObjectPlaceLayout.Places[i];
                m_CurrentObjectPlaceLayout.Places[i].Object = questionObject;

                // Question tiles get selection disabled and no Selected handler, so only answer
                // tiles respond to players.
                questionObject.GetComponent<Interactable>().DisallowToSelect();

                m_CurrentQuestionObjects.Add(questionObject);
            }
        }

        // Tworzy nowe obiekty do wyboru
        private void CreateAnswerObjects()
        {
            S1_CorrectTileChoiceTask task = m_CurrentTaskInfo.Task as S1_CorrectTileChoiceTask;
            m_CurrentAnswerObjects = new List<S1_Object>();

            // Wartość domyślna należy do pola tekstowego, czyli dane zadanie będzie zawierać obrazki,
            // chyba, że w Inspektorze zmieni się wartość domyślną na odwrotną
            bool textAnswers = task.Answers[0].Text == string.Empty ? false : true;

            // Powtórzyć dla liczby obiektów na polu odpowiedzi
            // Nie trzeba używać pola Answers.Lenght chyba, że wróci się do tablicy o nieznanej długości
            for (int i = 0; i < 4; ++i)
            {
                S1_Object answerObject = (UnityEngine.Object.Instantiate(m_ObjectPrefab,
                                                                          m_SpawnPoint.position,
                                                                          Quaternion.identity) as GameObject).GetComponent<S1_Object>();

                answerObject.AnswerIndex = i;

                if (textAnswers)
                {
                    answerObject.SetText(task.Answers[i].Text);
                }
                else
                {
                    answerObject.SetTexture(task.Answers[i].Texture);
                }

                answerObject.SetColor(task.Answers[i].BackgroundColor);

                // Answer tiles get a ReturnPlace but no ObjectPlace, which OnObjectSelected reads
                // as being at home.
                answerObject.ReturnPlace = m_AnswerObjectsLayout.Places[i];
                // Routes each tile's selection to OnObjectSelected, the only code that moves
                // answer tiles in response to players.
                answerObject.Selected += OnObjectSelected;

                m_CurrentAnswerObjects.Add(answerObject);
            }
        }
        #endregion

        // Tworzy nowe obiekty TaskInfo dla każdego zadania w grze
        private void CreateTasksInfo()
        {
            // Each record starts Unanswered with SelectedAnswerIndex -1.
            m_TasksInfo = new List<TaskInfo>();

            foreach (S1_Task task in m_Tasks)
            {
                m_TasksInfo.Add(new TaskInfo(task));
            }
        }

        /// <summary>
        /// Public entry for a UI button. It raises ApplyButtonPressed without task info.
        /// </summary>
        public void TriggerApplyButtonPressed()
        {
            InvokeApplyButtonPressedEvent();
        }

        protected override void Awake()
        {
            base.Awake();

            // Task records are built here, after the base setup, so they exist before any task
            // event fires.
            CreateTasksInfo();
        }

        protected override void Init()
        {
            base.Init();

            // Handlers are wired here, not in Awake, so events raised before Init reach none of
            // them. Each handler raises the next event itself, so the order of these subscriptions
            // does not matter.
            TaskPreparing += OnTaskPreparing;
            TaskPrepared += OnTaskPrepared;
            ApplyButtonPressed += OnApplyButtonPressed;
            TaskCleaning += OnTaskCleaning;
            TaskCleaned += OnTaskCleaned;
            TaskStarted += OnTaskStarted;
            TaskFinished += OnTaskFinished;
        }
    }
}
