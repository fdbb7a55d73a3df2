/*
 * An answer ball with an integer value shown as a percent label that the player can select. Awake
 * records the original colour and position and defers Init, which faces the player, to
 * InitializationManager. SelectTrigger only raises Selected, while Select and Deselect switch the
 * tint between green and the recorded colour. LookAtPlayer keeps the ball facing the player every
 * frame until StopLookingAtPlayer. Jump and Move return tweens for the caller to run.
 */
namespace S9
{
    using System;
    using System.Collections;
    using Rennotia;
    using DG.Tweening;
    using TMPro;
    using UnityEngine;

    public class S9_AnswerBall: MonoBehaviour
    {
        [Tooltip("Wartość przypisana do tej kulki.")]
        [SerializeField]
        private int m_Value;

        private Coroutine m_LookingAtPlayerProcess;

        [SerializeField]
        private CachedComponents m_Components;

        public event EventHandler<AnswerBallEventArgs> Selected;

        public int Value
        {
            get
            {
                return m_Value;
            }
        }

        public Vector3 OriginalPosition
        {
            get;
            private set;
        }

        void Awake()
        {
            // Captured before any Select call so Deselect can restore the starting colour.
            this.m_Components.MeshOriginalColor = this.m_Components.MeshRenderer.material.color;
            // Recorded once at Awake, before any Jump or Move; nothing here updates it afterwards.
            this.OriginalPosition = transform.position;

            // Facing the player and filling the label are deferred to Init because they need
            // S9_Player.Instance.
            InitializationManager.Instance.RegisterEntry(this.Init, 1);
        }

        private void Init()
        {
            transform.LookAt(S9_Player.Instance.transform);
            // A value of 25 displays as "25%".
            this.m_Components.Text.text = this.m_Value + "%";
        }

        /// <summary>
        /// Only notifies listeners; the green tint comes from Select.
        /// </summary>
        public void SelectTrigger()
        {
            if (this.Selected != null)
            {
                this.Selected(this, new AnswerBallEventArgs(this));
            }
        }

        public void Select()
        {
            // Keeps the material's alpha and sets only RGB to pure green.
            Color color = this.m_Components.MeshRenderer.material.color;
            color.r = 0;
            color.g = 1;
            color.b = 0;

            this.m_Components.MeshRenderer.material.color = color;
        }

        public void Deselect()
        {
            this.m_Components.MeshRenderer.material.color = this.m_Components.MeshOriginalColor;
        }

        public void LookAtPlayer()
        {
            // Stores the handle so StopLookingAtPlayer can end the per-frame loop.
            this.m_LookingAtPlayerProcess = StartCoroutine(this.LookingAtPlayerProcess());
        }

        public void StopLookingAtPlayer()
        {
            StopCoroutine(this.m_LookingAtPlayerProcess);
            this.m_LookingAtPlayerProcess = null;
        }

        /// <summary>
        /// The distance is fixed at call time from the current position. A 2-second blendable move
        /// covers it while a joined 1 s rise and 1 s fall of 3 units add an arc. The blendable
        /// offsets sum, so the end point is start plus distance. Example: from (0,0,0) to (4,0,0)
        /// the ball is near (2,3,0) after 1 s and at (4,0,0) after 2 s.
        /// </summary>
        public Sequence Jump(Vector3 destination)
        {
            Vector3 distance = destination - this.transform.position;
            Sequence onePointJump = DOTween.Sequence();
            Sequence jump = DOTween.Sequence();

            // Both sequences start paused, so nothing moves until the caller plays the returned
            // one.
            onePointJump.Pause();
            jump.Pause();

            onePointJump.Append
            (
                this.transform.DOBlendableMoveBy(new Vector3(0, 3, 0), 1)
                .SetEase(Ease.OutSine)
            );
            onePointJump.Append
            (
                this.transform.DOBlendableMoveBy(new Vector3(0, -3, 0), 1)
                .SetEase(Ease.InSine)
            );

            jump.Append(this.transform.DOBlendableMoveBy(distance, 2));
            // Join starts the arc at the same time as the horizontal move instead of after it.
            jump.Join(onePointJump);

            return jump;
        }

        public Tweener Move(Vector3 destination)
        {
            // Absolute move to the destination over 1.5 seconds, unlike the relative moves in
            // Jump.
            return this.transform.DOMove(destination, 1.5f);
        }

        /// <summary>
        /// Never ends by itself; yields once per frame until stopped.
        /// </summary>
        private IEnumerator LookingAtPlayerProcess()
        {
            while(true)
            {
                this.transform.LookAt(S9_Player.Instance.transform);
                yield return null;
            }
        }

        /// <summary>
        /// Serialized so the label and renderer references are assigned in the inspector.
        /// </summary>
        [Serializable]
        private class CachedComponents
        {
            [SerializeField]
            private TextMeshPro m_Text;

            [SerializeField]
            private MeshRenderer m_MeshRenderer;

            public Color MeshOriginalColor
            {
                get;
                internal set;
            }

            public TextMeshPro Text
            {
                get
                {
                    return m_Text;
                }
            }

            public MeshRenderer MeshRenderer
            {
                get
                {
                    return m_MeshRenderer;
                }
            }
        }

        /// <summary>
        /// Carries the ball that raised Selected, so one handler can serve many balls.
        /// </summary>
        public class AnswerBallEventArgs : EventArgs
        {
            public AnswerBallEventArgs(S9_AnswerBall answerBall)
            {
                this.AnswerBall = answerBall;
            }

            public S9_AnswerBall AnswerBall
            {
                get;
                private set;
            }
        }
    }
}
