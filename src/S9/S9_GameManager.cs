/*
 * Runs a matching puzzle in which the player pairs answer balls with fluid containers. Each ball's
 * Value sets the fluid height, and Check scores the arrangement. Init subscribes to every
 * container's and every ball's Selected event. The two handlers track at most one selected ball
 * and one selected container; once both are set, they build DOTween sequences that move a ball
 * into a tube or pull one back out. InteractionManager is disabled while those sequences are built
 * and is re-enabled in their completion callbacks, which also clear the selection fields. Check
 * counts attempts, ejects wrong balls and either finishes the game or shows a retry message.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace S9
{
    public class S9_GameManager : GameManager
    {
        [SerializeField] private List<S9_FluidContainer> m_AllFluidContainers;
        [SerializeField] private List<S9_AnswerBall> m_AllAnswerBalls;

        /// <summary>
        /// Pending selections, where null means nothing is chosen. PutBallAndFillFluid reads both
        /// fields when its final callback runs and resets both to null there.
        /// </summary>
        private S9_FluidContainer m_CurrentlySelectedFluidContainer;
        private S9_AnswerBall m_CurrentlySelectedAnswerBall;

        /// <summary>
        /// Incremented on every Check call, including the final successful one, and reset to zero
        /// by Init.
        /// </summary>
        private int m_TriesCount;

        public static S9_GameManager Instance { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // Assigned after base.Awake, so any code that runs inside base.Awake still sees the
            // previous Instance.
            Instance = this;
        }

        protected override void Init()
        {
            base.Init();

            m_TriesCount = 0;

            foreach (var tube in m_AllFluidContainers)
            {
                // Handlers are added, not replaced, so each call to Init adds another subscription
                // to every ball and container.
                tube.Selected += OnFluidContainerSelected;
            }
            foreach (var ball in m_AllAnswerBalls)
            {
                ball.Selected += OnAnswerBallSelected;
            }
        }

        [ContextMenu("Check")]
        public void Check()
        {
            // Counted before evaluation, so a first-time success already gives m_TriesCount of 1.
            m_TriesCount++;
            bool isGameFinished = true;
            foreach (var fluidContainer in m_AllFluidContainers)
            {
                Debug.Log(fluidContainer.gameObject.name);
                // An empty container fails the check but is left untouched.
                if (fluidContainer.AnswerBallInside == null)
                {
                    Debug.Log("Empty");
                    isGameFinished = false;
                    continue;
                }
                
                // A wrong ball is ejected from this particular container rather than the selected
                // one, so this works with no selection. The loop continues, so several wrong balls
                // can animate at the same time.
                if (fluidContainer.CorrectValue != fluidContainer.AnswerBallInside.Value)
                {
                    Debug.Log("Has ball");
                    isGameFinished = false;
                    TakeBallOutAndDrainFluid(fluidContainer).Play();
                    continue;
                }
            }

            // Finishing needs a correct ball in every container; with an empty container list the
            // flag stays true.
            if (isGameFinished)
            {
                MessageBoard.Instance.Hide();
                Debug.Log("Koniec");
                InvokeGameFinished();
            }
            else
            {
                MessageBoard.Instance.Show("Niestety, tym razem nie udało Ci się poprawnie ustawić wszystkich poziomów zakłóceń pracy biurowej – spróbuj jeszcze raz.");
            }
        }

        protected override void OnGameFinished(object sender, EventArgs e)
        {
            // For example, 1 try gives 100 points and 3 tries give 90. With 21 tries the result is
            // 0, and with 22 it would be -5, which is clamped to 0.
            int points = 105 - m_TriesCount * 5;
            if (points < 0)
            {
                points = 0;
            }
            // Both stats are stored as strings and overwrite earlier entries before the base class
            // handles the finish.
            Session.Instance.m_CurrentlyScelectedScenarioInfo.Stats.AddOrOverwrite("Points", points.ToString());
            Session.Instance.m_CurrentlyScelectedScenarioInfo.Stats.AddOrOverwrite("Tries", m_TriesCount.ToString());
            base.OnGameFinished(sender, e);
        }

        /// <summary>
        /// With no ball selected, the clicked ball becomes selected, and if a container is already
        /// selected the drop starts at once. With a ball already selected, clicking it again
        /// deselects it, and clicking another ball moves the selection. Only the first branch
        /// starts an animation.
        /// </summary>
        private void OnAnswerBallSelected(object sender, S9_AnswerBall.AnswerBallEventArgs e)
        {
            if (m_CurrentlySelectedAnswerBall == null)
            {
                if (m_CurrentlySelectedFluidContainer != null)
                {
                    m_CurrentlySelectedAnswerBall = e.AnswerBall;
                    m_CurrentlySelectedAnswerBall.Select();
                    PutBallAndFillFluid().Play();
                }
                else
                {
                    m_CurrentlySelectedAnswerBall = e.AnswerBall;
                    m_CurrentlySelectedAnswerBall.Select();
                }

                return;
            }

            if (m_CurrentlySelectedAnswerBall == e.AnswerBall)
            {
                m_CurrentlySelectedAnswerBall.Deselect();
                m_CurrentlySelectedAnswerBall = null;
            }
            else
            {
                m_CurrentlySelectedAnswerBall.Deselect();
                m_CurrentlySelectedAnswerBall = e.AnswerBall;
                m_CurrentlySelectedAnswerBall.Select();
            }
        }

        /// <summary>
        /// Selecting a container that holds a ball takes that ball out. If a ball is also selected,
        /// the removal is chained with a drop of the selected ball. Clicking the selected container
        /// again deselects it. Switching to an empty container while a ball is selected starts no
        /// drop in this branch.
        /// </summary>
        private void OnFluidContainerSelected(object sender, S9_FluidContainer.FluidContainerEventArgs e)
        {
            if (m_CurrentlySelectedFluidContainer == null)
            {
                m_CurrentlySelectedFluidContainer = e.FluidContainer;
                m_CurrentlySelectedFluidContainer.Select();

                if (m_CurrentlySelectedFluidContainer.AnswerBallInside != null)
                {
                    if (m_CurrentlySelectedAnswerBall == null)
                    {
                        TakeBallOutAndDrainFluid().Play();
                    }
                    else
                    {
                        // The outer sequence stays paused while it is built and plays only after
                        // both steps are appended, so the drop follows the removal step.
                        var sequence = DOTween.Sequence();
                        sequence.Pause();
                        sequence.Append(TakeBallOutAndDrainFluid().Play());
                        sequence.Append(PutBallAndFillFluid().Play());
                        sequence.Play();
                    }
                }
                else if (m_CurrentlySelectedAnswerBall != null)
                {
                    PutBallAndFillFluid().Play();
                }

                return;
            }

            if (m_CurrentlySelectedFluidContainer == e.FluidContainer)
            {
                m_CurrentlySelectedFluidContainer.Deselect();
                m_CurrentlySelectedFluidContainer = null;
            }
            else
            {
                m_CurrentlySelectedFluidContainer.Deselect();
                e.FluidContainer.Select();
                m_CurrentlySelectedFluidContainer = e.FluidContainer;

                if (m_CurrentlySelectedFluidContainer.AnswerBallInside != null)
                {
                    if (m_CurrentlySelectedAnswerBall == null)
                    {
                        TakeBallOutAndDrainFluid().Play();
                    }
                    else
                    {
                        var sequence = DOTween.Sequence();
                        sequence.Pause();
                        sequence.Append(TakeBallOutAndDrainFluid().Play());
                        sequence.Append(PutBallAndFillFluid().Play());
                        sequence.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Requires both a selected ball and a selected container. The ball jumps to the tube top
        /// and moves to the bottom; then the fluid scales to Value/100 while the ball rises by
        /// twice that. For example, Value 50 gives a fluid scale of 0.5 and a 1.0-unit rise over
        /// 1.5 seconds.
        /// </summary>
        private Sequence PutBallAndFillFluid()
        {
            var sequence = DOTween.Sequence().Pause();
            sequence.SetEase(Ease.Linear);
            // Interaction is disabled when the sequence is built, not when it is played.
            InteractionManager.Instance.enabled = false;
            m_CurrentlySelectedAnswerBall.LookAtPlayer();
            sequence.Append(m_CurrentlySelectedAnswerBall.Jump(m_CurrentlySelectedFluidContainer.TubeTop.position));
            sequence.Append(m_CurrentlySelectedAnswerBall.Move(m_CurrentlySelectedFluidContainer.TubeBottom.position));
            sequence.Append(m_CurrentlySelectedFluidContainer.FluidTransform.DOScaleY(m_CurrentlySelectedAnswerBall.Value / 100.0f, 1.5f));
            // Joined with the fluid scale, so the ball rises during the same 1.5 seconds.
            sequence.Join(m_CurrentlySelectedAnswerBall.transform.DOBlendableMoveBy(new Vector3(0.0f, 2.0f * (m_CurrentlySelectedAnswerBall.Value / 100.0f), 0.0f), 1.5f));
            // The selection fields are read when this callback runs, not when the sequence is
            // built. The callback records the ball in the tube, clears both selections and
            // restores interaction.
            sequence.AppendCallback(() =>
            {
                m_CurrentlySelectedAnswerBall.StopLookingAtPlayer();
                m_CurrentlySelectedFluidContainer.AnswerBallInside = m_CurrentlySelectedAnswerBall;
                m_CurrentlySelectedAnswerBall.Deselect();
                m_CurrentlySelectedAnswerBall = null;
                m_CurrentlySelectedFluidContainer.Deselect();
                m_CurrentlySelectedFluidContainer = null;
                InteractionManager.Instance.enabled = true;
            });

            return sequence;
        }

        private Sequence TakeBallOutAndDrainFluid()
        {
            return TakeBallOutAndDrainFluid(m_CurrentlySelectedFluidContainer);
        }
        /// <summary>
        /// Requires fluidContainer.AnswerBallInside to be non-null. The returned sequence lifts the
        /// ball to the tube top while the fluid drains to zero. The jump back to OriginalPosition
        /// plays separately, so the returned sequence completes before the ball lands.
        /// </summary>
        private Sequence TakeBallOutAndDrainFluid(S9_FluidContainer fluidContainer)
        {
            S9_AnswerBall oldAnswerBall = fluidContainer.AnswerBallInside;
            var sequence = DOTween.Sequence().Pause();
            sequence.SetEase(Ease.Linear);
            InteractionManager.Instance.enabled = false;
            oldAnswerBall.LookAtPlayer();
            // Append returns the sequence itself, so this handler fires when the whole sequence,
            // including the joined drain, completes.
            sequence.Append(oldAnswerBall.Move(fluidContainer.TubeTop.position)).onComplete += () =>
            {
                oldAnswerBall.Jump(oldAnswerBall.OriginalPosition).Play().onComplete += () =>
                { 
                    // The tube is marked empty and interaction restored only once the ball is back
                    // at its original position. In a swap the selected ball is still dropping into
                    // this tube, so its drop restores interaction when it ends.
                    fluidContainer.AnswerBallInside = null;
                    oldAnswerBall.StopLookingAtPlayer();
                    // When called from Check with no selection, the first condition holds and
                    // interaction is restored here.
                    if (m_CurrentlySelectedAnswerBall == null || m_CurrentlySelectedFluidContainer != fluidContainer)
                    {
                        InteractionManager.Instance.enabled = true;
                    }
                };
            };
            sequence.Join(fluidContainer.FluidTransform.DOScaleY(0.0f, 1.5f));

            return sequence;
        }
    }
}
