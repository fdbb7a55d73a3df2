/*
 * Runs activity 3 as a loop of bricks. Awake copies every activity into a pool, and Init
 * subscribes to both answer buttons and spawns the first brick. Each brick takes a random activity
 * from the pool and flies to the rest point, then ReadyToAnswer fires so the buttons enable their
 * triggers. An answer fires Answered, records a Yes brick by its type, and sends the brick off
 * shrinking. When the pool is empty, the recorded bricks are placed on the scales, the slope tilts
 * by the Work/Life difference, and the game finishes.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace S3
{
    /// <summary>
    /// Klasa - manager odpowiedzialny za przebieg aktywności 3.
    /// </summary>
    public class S3_GameManager : GameManager
    {
        // Fields:
        [SerializeField, Tooltip("Lista wszystkich aktywności.")]
        private List<S3_Activity> m_Activities;

        /// <summary>
        /// Both buttons report to the same OnAnswerButtonPressed handler, which tells them apart by
        /// their Type.
        /// </summary>
        [SerializeField, Tooltip("Przycisk odpowiedzi 'Tak'.")]
        private S3_AnswerButton m_AnswerButton_Yes;

        [SerializeField, Tooltip("Przycisk odpowiedzi 'Nie'.")]
        private S3_AnswerButton m_AnswerButton_No;

        [SerializeField, Tooltip("Punkt spawnu cegiełek.")]
        private Transform m_SpawnPoint;

        [SerializeField, Tooltip("Punkt, do którego dąży cegiełka po udzieleniu twierdzącej odpowiedzi.")]
        private Transform m_DissapearPoint_Yes;

        [SerializeField, Tooltip("Punkt, do którego dąży cegiełka po udzieleniu przeczącej odpowiedzi.")]
        private Transform m_DissapearPoint_No;

        [SerializeField, Tooltip("Punkt, w którym ląduje cegiełka przed graczem.")]
        private Transform m_RestPoint;

        [SerializeField, Tooltip("Animator wagi.")]
        private Animator m_ScalesAnimator;

        /// <summary>
        /// The instance is cast to GameObject and must carry an S3_Brick component.
        /// </summary>
        [SerializeField, Tooltip("Prefab cegiełki.")]
        private UnityEngine.Object m_BrickPrefab;

        /// <summary>
        /// Indexed in parallel with m_SelectedBricks_Work: the i-th Work brick answered Yes goes to
        /// the i-th place, so this list needs at least that many entries.
        /// </summary>
        [SerializeField, Tooltip("Miejsca na wadze dla cegiełek typu Work.")]
        private List<Transform> m_PlacesOnScales_Work;

        [SerializeField, Tooltip("Miejsca na wadze dla cegiełek typu Life.")]
        private List<Transform> m_PlacesOnScales_Life;

        [SerializeField, Tooltip("Pochylnia wagi.")]
        private GameObject m_ScalesSlope;

        /// <summary>
        /// The brick now in front of the player; CreateBrick replaces it and the answer handler
        /// reads it.
        /// </summary>
        private S3_Brick m_CurrentBrick;

        /// <summary>
        /// Activities not yet shown. Each CreateBrick removes one, so each activity appears at most
        /// once.
        /// </summary>
        private List<S3_Activity> m_ActivitiesLeft;

        /// <summary>
        /// Bricks answered Yes, kept after shrinking to scale 0 so they can be scaled back to 1 on
        /// the scales.
        /// </summary>
        private List<S3_Brick> m_SelectedBricks_Work;

        private List<S3_Brick> m_SelectedBricks_Life;

        // Properties:
        public static S3_GameManager Instance { get; private set; }

        // Events:
        public event EventHandler ReadyToAnswer;

        /// <summary>
        /// The buttons disable their triggers on this event, so a second answer can't arrive while
        /// the brick is moving.
        /// </summary>
        public event EventHandler Answered;

        // Methods:
        protected override void Awake()
        {
            // The answer buttons subscribe to their events through this instance in their Init.
            Instance = this;
            m_SelectedBricks_Life = new List<S3_Brick>();
            m_SelectedBricks_Work = new List<S3_Brick>();
            // A copy, so removals from the pool leave the serialized m_Activities list intact.
            m_ActivitiesLeft = new List<S3_Activity>();
            foreach (S3_Activity activity in m_Activities)
            {
                m_ActivitiesLeft.Add(activity);
            }
            base.Awake();
        }

        protected override void Init()
        {
            base.Init();
            m_AnswerButton_Yes.Selected += OnAnswerButtonPressed;
            m_AnswerButton_No.Selected += OnAnswerButtonPressed;
            // Needs at least one activity, since CreateBrick indexes the pool.
            CreateBrick();
        }

        private void OnAnswerButtonPressed(object sender, S3_AnswerButton.AnswerButtonEventArgs e)
        {
            // Raised first, so both triggers are off before any animation starts.
            Answered.Invoke(this, EventArgs.Empty);
            switch (e.AnswerButton.Type)
            {
                case S3_AnswerButton.AnswerType.Yes:
                    {
                        // Only Yes answers are recorded; a brick answered No is shrunk away and
                        // never placed on the scales.
                        switch (m_CurrentBrick.Activity.Type)
                        {
                            case S3_Activity.ActivityType.Work:
                                {
                                    m_SelectedBricks_Work.Add(m_CurrentBrick);
                                    break;
                                }
                            case S3_Activity.ActivityType.Life:
                                {
                                    m_SelectedBricks_Life.Add(m_CurrentBrick);
                                    break;
                                }
                        }
                        // The current activity was already removed in CreateBrick, so zero here
                        // means this brick was the last. With 3 activities, the third answer takes
                        // the else branch.
                        if (m_ActivitiesLeft.Count > 0)
                        {
                            MoveBrickToDissapearPoint
                                (
                                yes: true,
                                onComplete: () =>
                                {
                                    CreateBrick();
                                }
                                );
                        }
                        else
                        {
                            MoveBrickToDissapearPoint
                                (
                                yes: true,
                                onComplete: () =>
                                {
                                    // The bricks are placed a fixed 7 seconds after the scales
                                    // trigger fires.
                                    m_ScalesAnimator.SetTrigger("MoveUp");
                                    DOTween.Sequence()
                                        .AppendInterval(7)
                                        .AppendCallback(() =>
                                        {
                                            PutBricksOnScales();
                                        })
                                        .Play();
                                }
                                );
                        }
                        break;
                    }
                case S3_AnswerButton.AnswerType.No:
                    {
                        // Same end-of-pool check as the Yes branch, but nothing is recorded.
                        if (m_ActivitiesLeft.Count > 0)
                        {
                            MoveBrickToDissapearPoint
                                (
                                yes: false,
                                onComplete: () =>
                                {
                                    CreateBrick();
                                }
                                );
                        }
                        else
                        {
                            MoveBrickToDissapearPoint
                                (
                                yes: false,
                                onComplete: () =>
                                {
                                    m_ScalesAnimator.SetTrigger("MoveUp");
                                    DOTween.Sequence()
                                        .AppendInterval(7)
                                        .AppendCallback(() =>
                                        {
                                            PutBricksOnScales();
                                        })
                                        .Play();
                                }
                                );
                        }
                        break;
                    }
            }
        }

        private void CreateBrick()
        {
            m_CurrentBrick = (Instantiate(m_BrickPrefab, m_SpawnPoint.position, m_SpawnPoint.rotation) as GameObject).GetComponent<S3_Brick>();
            // The integer Range excludes its maximum, so with 4 activities left the index is 0 to
            // 3.
            var randomIndex = UnityEngine.Random.Range(0, m_ActivitiesLeft.Count);
            m_CurrentBrick.Activity = m_ActivitiesLeft[randomIndex];
            m_ActivitiesLeft.RemoveAt(randomIndex);
            // ReadyToAnswer fires only once the brick has arrived, so the buttons stay disabled
            // during the flight.
            MoveBrickToRestPoint(() =>
            {
                ReadyToAnswer.Invoke(this, EventArgs.Empty);
            });
        }

        private void MoveBrickToRestPoint(TweenCallback onComplete)
        {
            // Move, rotation and scaling up to 2 run together over the same 1.5 seconds.
            var sequence = DOTween.Sequence()
                .Append
                (m_CurrentBrick.transform.DOMove(m_RestPoint.position, 1.5f))
                .Join
                (m_CurrentBrick.transform.DORotate(m_RestPoint.eulerAngles, 1.5f))
                .Join
                (m_CurrentBrick.transform.DOScale(2, 1.5f))
                .AppendCallback(onComplete);
            sequence.Play();
        }

        private void MoveBrickToDissapearPoint(bool yes, TweenCallback onComplete)
        {
            var sequence = DOTween.Sequence();

            if (yes)
            {
                sequence
                    .Append(m_CurrentBrick.transform.DOMove(m_DissapearPoint_Yes.position, 1));
            }
            else
            {
                sequence
                    .Append(m_CurrentBrick.transform.DOMove(m_DissapearPoint_No.position, 1));

            }
            // Shrinking to 0 runs alongside the one-second move, and onComplete follows only after
            // both finish.
            sequence
                .Join
                (m_CurrentBrick.transform.DOScale(0, 1))
                .AppendCallback(() => { })
                .AppendCallback(onComplete);
            sequence.Play();
        }

        private void PutBricksOnScales()
        {
            Sequence sequence = DOTween.Sequence();
            // Each Append runs after the previous one, so bricks land one at a time, 0.3 s each.
            // With 3 Work and 2 Life bricks, placing takes 1.5 s before the 1-second pause.
            for (var i = 0; i < m_SelectedBricks_Work.Count; i++)
            {
                // The default SetParent keeps the world position, so the brick still starts from
                // where it is; once parented, it follows the place afterwards.
                m_SelectedBricks_Work[i].transform.SetParent(m_PlacesOnScales_Work[i]);
                sequence
                    .Append
                    (
                    m_SelectedBricks_Work[i].transform.DOMove(m_PlacesOnScales_Work[i].transform.position, 0.3f)
                    )
                    .Join(m_SelectedBricks_Work[i].transform.DORotate(m_PlacesOnScales_Work[i].eulerAngles, 0.3f))
                    .Join(m_SelectedBricks_Work[i].transform.DOScale(1, 0.3f));
            }
            for (var i = 0; i < m_SelectedBricks_Life.Count; i++)
            {
                m_SelectedBricks_Life[i].transform.SetParent(m_PlacesOnScales_Life[i]);
                sequence
                    .Append
                    (
                    m_SelectedBricks_Life[i].transform.DOMove(m_PlacesOnScales_Life[i].transform.position, 0.3f)
                    )
                    .Join(m_SelectedBricks_Life[i].transform.DORotate(m_PlacesOnScales_Life[i].eulerAngles, 0.3f))
                    .Join(m_SelectedBricks_Life[i].transform.DOScale(1, 0.3f));
            }
            sequence
                .AppendInterval(1)
                .AppendCallback(() =>
                {
                    TiltScales();
                });
            sequence.Play();
        }

        private void TiltScales()
        {
            // Each unit of difference gives 2 degrees about Z, and Work minus Life sets the sign.
            // For example, 5 Work and 2 Life give 6, and equal counts leave the slope level.
            float tilt = (m_SelectedBricks_Work.Count - m_SelectedBricks_Life.Count) * 2;
            // DORotate sets an absolute angle, not an added one. After the 3-second tilt and a
            // 5-second wait, the game finishes.
            Sequence sequence = DOTween.Sequence()
                .Append(
                    m_ScalesSlope.transform.DORotate(new Vector3(0, 0, tilt), 3)
                    )
                .AppendInterval(5)
                .AppendCallback(() =>
                {
                    InvokeGameFinished();
                });
            sequence.Play();
        }
    }
}
