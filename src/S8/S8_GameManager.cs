/*
 * Runs a timed task session on top of S1_GameManager, where picking a task on the control panel
 * grades the previously picked one, and optional distractions pause the timer. Init wires the
 * panel selection, the timer's TimeUp and the distraction screen's back button. Game start begins
 * timing and, if distractors are on, schedules a first distraction 20–35 seconds later. Each
 * distraction pauses the timer and shows the next text. Dismissing it resumes the timer and
 * schedules the following one, so the chain continues until the game ends. Time running out or the
 * apply button finishes the game: pending distractions are cancelled, the last answer is graded
 * and stats are counted.
 */
namespace S8
{
    using System;
    using System.Collections.Generic;
    using Rennotia;
    using DG.Tweening;
    using S1;
    using UnityEngine;

    public class S8_GameManager: S1_GameManager
    {
        /// <summary>
        /// Only gates the first scheduled distraction in OnGameBegin; later ones are chained from
        /// the back-button handler.
        /// </summary>
        [Tooltip("Określa czy dystraktory będą wyświetlane.")]
        [SerializeField]
        private bool m_UseDistractors = true;

        /// <summary>
        /// Task chosen on the panel; it becomes m_CurrentTaskInfo only when OnTaskStarted runs.
        /// </summary>
        private TaskInfo m_SelectedTaskInfo;

        /// <summary>
        /// Position in m_DistractingTexts of the next text to show; wrapped back to 0 after the
        /// last entry.
        /// </summary>
        private int m_CurrentDistractionTextIndex;

        /// <summary>
        /// Ten texts shown one per distraction in list order, cycling when the end is reached.
        /// </summary>
        private List<string> m_DistractingTexts = new List<string>()
        {
            "W ramach tego ćwiczenia przerabiamy tak zwany efekt piły łańcuchowej. W dalszych częściach przedstawianej teorii dowiesz się na czym on dokładnie polega.",
            "Efekt piły łańcuchowej pojawia się wówczas, gdy człowiek jest ciągle odrywany od wykonywanego zadania – tak jak Ty teraz.",
            "Człowiek nawet na krótko oderwany od wykonywanego zadania potrzebuje dodatkowego czasu na rozkręcenie się i ponowne wciągnięcie do pracy. Teraz Ty potrzebujesz czasu na zebranie myśli.",
            "Wyobraźmy sobie drwala, który w ramach ciągłej pracy przez 1 godzinę potrafi ściąć 6 dużych drzew za pomocą piły łańcuchowej.",
            "Jeśli jednak ten sam drwal będzie odrywany 5 razy od swojej pracy – na przykład przez odbieranie telefonu – to łączny czas ścinania 6 drzew (nie licząc czasu rozmowy) znacznie się przekroczy 1 godzinę.",
            "Łączny czas ścinania 6 drzew przekroczy 1 godzinę ponieważ przy każdym odebraniu telefonu i zakończeni urozmowy – drwal musi się od nowa przygotować do pracy.",
            "Każde oderwanie drwala od pracy [na przykład przez odebranie telefonu] powoduje, dodatkowe straty czasu na: wyłączenie piły łańcuchowej, zdjęcie rękawic ochronnych, zdjęcie nauszników ochronnych, zdjęcie okularów ochronnych.",
            "Każdy powrót drwala od pracy [na przykład po zakończeniu rozmowy telefonicznej] powoduje, dodatkowe straty czasu na: założenie nauszników ochronnych, nałożenie okularów ochronnych, założenie rękawic i odpalenie piły łańcuchowej, która może nie odpalić za pierwszym razem.",
            "Na powyższym przykładzie widać, że efekt piły łańcuchowej powoduje, iż suma czasów zadania podzielonego na mniejsze części przez odrywanie człowieka od pracy będzie dużo większa niż gdyby to samo zadanie było zrealizowane jednym nieprzerywanym ciągiem.",
            "Szacuje się, że efekt piły łańcuchowej marnuje do 28% czasu – czyli nawet o 28% wydłuża realizację zadania.",
        };

        public event EventHandler DistractorDisplaying;
        public event EventHandler DistractorHidden;

        /// <summary>
        /// base.Init runs first, then the panel is built from m_TasksInfo and the handlers are
        /// attached.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            m_TaskControlPanel.Initialize(m_TasksInfo);
            m_TaskControlPanel.TaskButtonSelected += OnTaskButtonSelected;

            m_CurrentQuestionObjects = new List<S1_Object>();
            S1_Timer.Instance.TimeUp += OnTimeUp;

            S8_DistractionSpace.Instance.BackButtonPressed += OnDistractionSpaceBackButtonPressed;
        }

        private void OnDistractionSpaceBackButtonPressed(object sender, EventArgs e)
        {
            // The timer resumes and the next distraction is scheduled only in the Hide completion
            // callback, so the hide animation is not counted as task time.
            S8_DistractionSpace.Instance.Hide(() =>
            {
                S1_Timer.Instance.ResumeTimeMeasurement();
                this.ShowDistractionInRandomTime();
            });
        }

        private void OnTimeUp(object sender, EventArgs e)
        {
            Debug.Log("TimeUp");
            this.InvokeGameFinished();
        }

        /// <summary>
        /// Only the first distraction is scheduled here; every later one comes from
        /// OnDistractionSpaceBackButtonPressed.
        /// </summary>
        protected override void OnGameBegin(object sender, EventArgs e)
        {
            S1_Timer.Instance.StartTimeMeasurement(m_Time / 60);

            if (this.m_UseDistractors)
            {
                this.ShowDistractionInRandomTime();
            }
        }

        protected override void OnTaskStarted(object sender, EventArgs e)
        {
            // Copy the panel selection into the current task before base handling, which works
            // with m_CurrentTaskInfo.
            this.m_CurrentTaskInfo = this.m_SelectedTaskInfo;
            Debug.Log("Current task: " + m_CurrentTaskInfo.Task.name);

            base.OnTaskStarted(sender, e);
        }

        protected override void OnTaskFinished(object sender, TaskInfoEventArgs e)
        {
            base.OnTaskFinished(sender, e);
            // After base handling, a task start is raised again straight away.
            this.InvokeTaskStarted();
        }

        protected override void OnApplyButtonPressed(object sender, EventArgs e)
        {
            this.InvokeGameFinished();
        }

        protected override void OnGameFinished(object sender, EventArgs e)
        {
            // Only the Minutes component of the stopped measurement is kept for the summary.
            this.m_Summary_MinutesLeft = S1_Timer.Instance.StopTimeMeasurement().Minutes;
            // Cancels by method name a distraction still waiting from Invoke; the string must
            // match ShowDistraction exactly or the cancel silently does nothing.
            this.CancelInvoke("ShowDistraction");

            // Skipped when no task was ever started, e.g. when time runs out before any selection.
            if (this.m_CurrentTaskInfo != null)
            {
                this.ProcessAnswer();
            }

            this.CountStats();
            base.OnGameFinished(sender, e);
        }

        private void OnTaskButtonSelected(object sender, S1_TaskButton.TaskButtonEventArgs e)
        {
            // Grade the task being left before switching; on the very first selection there is
            // nothing to grade.
            if (this.m_SelectedTaskInfo != null)
            {
                this.ProcessAnswer();
            }

            Debug.Log("Selected task: " + e.TaskButton.TaskInfo.Task.name);
            this.m_SelectedTaskInfo = e.TaskButton.TaskInfo;

            this.InvokeTaskCleaning(null);
        }

        private void ShowDistraction()
        {
            // The timer stays paused while the text is on screen and is resumed only after the
            // player dismisses it.
            S1_Timer.Instance.PauseTimeMeasurement();

            S8_DistractionSpace.Instance.Show
            (
                m_DistractingTexts[m_CurrentDistractionTextIndex],
                () =>
                {

                }
            );

            this.m_CurrentDistractionTextIndex++;

            // Wrap-around example: with 10 texts, after showing index 9 the index becomes 10,
            // equals Count, and resets to 0.
            if (this.m_CurrentDistractionTextIndex == m_DistractingTexts.Count)
            {
                this.m_CurrentDistractionTextIndex = 0;
            }
        }

        private void ShowDistractionInRandomTime()
        {
            // Invoke calls by method name after a random float delay between 20 and 35 seconds;
            // renaming ShowDistraction breaks this and the CancelInvoke in OnGameFinished without
            // any compile error.
            this.Invoke("ShowDistraction", UnityEngine.Random.Range(20f, 35f));
        }
    }
}
