/*
 * A selectable tube that answer balls are meant for, holding the value it should contain and
 * references to its top, bottom and fluid transforms for other code to use. Awake records the tube
 * and stand colours and registers Init, which turns the container toward the player. SelectTrigger
 * raises Selected with this container, Select tints both tube and stand green, and Deselect
 * restores both recorded colours. AnswerBallInside is a public slot for the ball placed here;
 * nothing in this class sets or reads it.
 */
namespace S9
{
    using System;
    using Rennotia;
    using UnityEngine;

    public class S9_FluidContainer: MonoBehaviour
    {
        /// <summary>
        /// Read through CorrectValue only; set in the inspector.
        /// </summary>
        [Tooltip("Wartość, która powinna znajdować się w tej tubie.")]
        [SerializeField]
        private int m_CorrectValue;

        [Tooltip("Górna krawędź tuby.")]
        [SerializeField]
        private Transform m_TubeBottom;

        [Tooltip("Dolna krawędź tuby.")]
        [SerializeField]
        private Transform m_TubeTop;

        /// <summary>
        /// Exposed as FluidTransform for other code to read; not changed in this class.
        /// </summary>
        [Tooltip("Transform wody wewnątrz tuby.")]
        [SerializeField]
        private Transform m_FluidTransform;

        [SerializeField]
        private CachedComponents m_Components;

        public event EventHandler<FluidContainerEventArgs> Selected;

        public Transform TubeTop
        {
            get
            {
                return m_TubeTop;
            }
        }

        public Transform TubeBottom
        {
            get
            {
                return m_TubeBottom;
            }
        }

        public Transform FluidTransform
        {
            get
            {
                return m_FluidTransform;
            }
        }

        public int CorrectValue
        {
            get
            {
                return m_CorrectValue;
            }
        }

        /// <summary>
        /// Publicly settable; starts as null until some other code assigns a ball.
        /// </summary>
        public S9_AnswerBall AnswerBallInside
        {
            get;
            set;
        }

        void Awake()
        {
            // Both colours are captured before any Select so Deselect can restore them.
            this.m_Components.StandOriginalColor = this.m_Components.StandMeshRenderer.material.color;
            this.m_Components.TubeOriginalColor = this.m_Components.TubeMeshRenderer.material.color;
            // Registered with 10, while answer balls use 1.
            InitializationManager.Instance.RegisterEntry(this.Init, 10);
        }

        private void Init()
        {
            transform.LookAt(S9_Player.Instance.transform);
        }

        public void SelectTrigger()
        {
            if (this.Selected != null)
            {
                this.Selected(this, new FluidContainerEventArgs(this));
            }
        }

        /// <summary>
        /// Tube and stand get the same pure green, and each keeps its own alpha.
        /// </summary>
        public void Select()
        {
            Color color = this.m_Components.TubeMeshRenderer.material.color;
            color.r = 0;
            color.g = 1;
            color.b = 0;

            this.m_Components.TubeMeshRenderer.material.color = color;

            Color color2 = this.m_Components.StandMeshRenderer.material.color;
            color2.r = 0;
            color2.g = 1;
            color2.b = 0;

            this.m_Components.StandMeshRenderer.material.color = color2;
        }

        /// <summary>
        /// Restores both renderers together, mirroring Select.
        /// </summary>
        public void Deselect()
        {
            this.m_Components.StandMeshRenderer.material.color = this.m_Components.StandOriginalColor;
            this.m_Components.TubeMeshRenderer.material.color = this.m_Components.TubeOriginalColor;
        }

        [Serializable]
        private class CachedComponents
        {
            /// <summary>
            /// Exposed for callers, but neither Select nor Deselect recolours the fluid.
            /// </summary>
            [SerializeField]
            private MeshRenderer m_FluidMeshRenderer;

            [SerializeField]
            private MeshRenderer m_StandMeshRenderer;

            [SerializeField]
            private MeshRenderer m_TubeMeshRenderer;

            /// <summary>
            /// Written in Awake and read back by Deselect.
            /// </summary>
            public Color StandOriginalColor
            {
                get;
                internal set;
            }

            public Color TubeOriginalColor
            {
                get;
                internal set;
            }

            public MeshRenderer FluidMeshRenderer
            {
                get
                {
                    return m_FluidMeshRenderer;
                }
            }

            public MeshRenderer StandMeshRenderer
            {
                get
                {
                    return m_StandMeshRenderer;
                }
            }

            public MeshRenderer TubeMeshRenderer
            {
                get
                {
                    return m_TubeMeshRenderer;
                }
            }
        }

        /// <summary>
        /// Carries the container that raised Selected, so one handler can serve every tube.
        /// </summary>
        public class FluidContainerEventArgs : EventArgs
        {
            public FluidContainerEventArgs(S9_FluidContainer fluidContainer)
            {
                this.FluidContainer = fluidContainer;
            }

            public S9_FluidContainer FluidContainer
            {
                get;
                private set;
            }
        }
    }
}
