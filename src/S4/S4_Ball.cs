using Rennotia;
using DG.Tweening;
using S9;
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace S4
{
    /// <summary>
    /// Klasa reprezentująca kulkę.
    /// </summary>
    public class S4_Ball : MonoBehaviour
    {
        // Serialized fields:
        [SerializeField, Tooltip("Wartość przypisana do tej kulki.")]
        private int m_Value;

        /// <summary>
        /// Extra balls start hidden and are shown later.
        /// </summary>
        [SerializeField, Tooltip("Czy ta kulka jest dodatkowa? (część II i III)")]
        private bool m_IsAdditional;

        /// <summary>
        /// Klasa zawierająca buforowane komponenty.
        /// </summary>
        [Serializable]
        private class CachedComponents
        {
            /// <summary>
            /// Kolor obszaru mesha tego obiektu.
            /// </summary>
            public Color MeshOriginalColor { get; internal set; }

            /// <summary>
            /// Komponent wyświetlający tekst na tej kulce.
            /// </summary>
            public TextMeshPro Text
            {
                get
                {
                    return m_Text;
                }
            }

            /// <summary>
            /// Renderer mesha tej kulki.
            /// </summary>
            public MeshRenderer MeshRenderer
            {
                get
                {
                    return m_MeshRenderer;
                }
            }

            [SerializeField] private TextMeshPro m_Text;

            [SerializeField] private MeshRenderer m_MeshRenderer;
        }

        [SerializeField] private CachedComponents m_Components;

        // Props:
        /// <summary>
        /// Wartość przypisana do tej kulki.
        /// </summary>
        public int Value
        {
            get
            {
                return m_Value;
            }
        }

        /// <summary>
        /// Oryginalna pozycja kulki.
        /// </summary>
        public Vector3 OriginalPosition { get; private set; }

        /// <summary>
        /// Kontener odpowiedzialny za ten obiekt.
        /// </summary>
        public S4_ContainerPlace Place { get; set; }

        // Private methods, events:
        private void Awake()
        {
            // Reading material creates a per-renderer copy, so color changes affect only this
            // ball.
            m_Components.MeshOriginalColor = m_Components.MeshRenderer.material.color;
            OriginalPosition = transform.position;
            // Order 1 runs after order-0 entries, since the player instance is needed here.
            InitializationManager.Instance.RegisterEntry(Init, 1);
            if (m_IsAdditional)
            {
                gameObject.SetActive(false);
            }
        }

        private void Init()
        {
            transform.LookAt(S9_Player.Instance.transform);
            m_Components.Text.text = m_Value.ToString();
        }

        // Public EventHandlers:
        /// <summary>
        /// EventHandler wystąpienia zdarzenia - wybranie kulki.
        /// </summary>
        public event EventHandler<BallEventArgs> Selected;

        // Public methods:
        /// <summary>
        /// Komunikuje o zdarzeniu wybrania kulki, aby uruchomić EventHandler <see cref="Selected"/>
        /// </summary>
        public void SelectTrigger()
        {
            Debug.Log("Trigger");
            if (Selected != null)
            {
                Selected.Invoke(this, new BallEventArgs(this));
            }
        }

        /// <summary>
        /// Zaznacza kulkę poprzez zmianę koloru materiału na zielony.
        /// </summary>
        public void Select()
        {
            var color = m_Components.MeshRenderer.material.color;
            color.r = 0;
            color.g = 1;
            color.b = 0;
            m_Components.MeshRenderer.material.color = color;
        }

        /// <summary>
        /// Odznacza kulkę poprzez przywrócenie oryginalnego koloru materiału.
        /// </summary>
        public void Deselect()
        {
            m_Components.MeshRenderer.material.color = m_Components.MeshOriginalColor;
        }

        private Coroutine m_LookingAtPlayerProcess;

        public void LookAtPlayer()
        {
            // Each call starts a new coroutine and keeps only the newest handle, so stopping ends
            // only the last one.
            m_LookingAtPlayerProcess = StartCoroutine(LookingAtPlayerProcess());
        }

        public void StopLookingAtPlayer()
        {
            StopCoroutine(m_LookingAtPlayerProcess);
            m_LookingAtPlayerProcess = null;
        }

        /// <summary>
        /// Metoda motywująca kulkę do podskoku w określone miejsce.
        /// </summary>
        /// <param name="destination">Miejsce docelowe.</param>
        public Sequence Jump(Vector3 destination)
        {
            // The offset is taken now, so the destination is reached only if nothing else moves
            // the ball during the jump.
            var distanceToTravel = destination - transform.position;
            // The arc goes up 3 units and back down over 2 s, matching the 2 s horizontal move;
            // blendable tweens add the two motions together.
            var toTop = DOTween.Sequence()
                .Pause()
                .Append(transform.DOBlendableMoveBy(new Vector3(0, 3, 0), 1)
                .SetEase(Ease.OutSine))
                .Append(transform.DOBlendableMoveBy(new Vector3(0, -3, 0), 1)
                .SetEase(Ease.InSine));
            var sequence = DOTween.Sequence()
                .Append(transform.DOBlendableMoveBy(distanceToTravel, 2))
                .Join(toTop)
                .Pause();
            // It is returned paused, so the caller decides when it plays.
            return sequence;
        }

        /// <summary>
        /// Metoda motywująca kulkę do przemieszczenia się w dane miejsce.
        /// </summary>
        /// <param name="destination">Miejsce do którego, kulka ma się przemieścić.</param>
        public Tweener Move(Vector3 destination)
        {
            return transform.DOMove(destination, 1.5f);
        }

        /// <summary>
        /// Metoda sprawiająca, że kulka zawsze będzie zwrócona w stronę gracza.
        /// </summary>
        private IEnumerator LookingAtPlayerProcess()
        {
            // Runs every frame until StopLookingAtPlayer or until the object is disabled.
            while (true)
            {
                transform.LookAt(S9_Player.Instance.transform);
                yield return null;
            }
        }

        // Public classes:
        /// <summary>
        /// Klasa reprezentująca argumenty zdarzeń związanych z kulką. <see cref="S4_Ball"/>
        /// </summary>
        public class BallEventArgs : EventArgs
        {
            /// <summary>
            /// Konstruktor klasy <see cref="BallEventArgs"/>
            /// </summary>
            /// <param name="ball">Kulka</param>
            public BallEventArgs(S4_Ball ball)
            {
                Ball = ball;
            }

            /// <summary>
            /// Właściwość przechowująca kulkę.
            /// </summary>
            public S4_Ball Ball { get; private set; }
        }
    }
}
