using DG.Tweening;
using System;
using UnityEngine;

namespace S2
{
    /// <summary>
    /// Klasa reprezentująca pudełko, które gracz rozkłada na półki.
    /// </summary>
    public class S2_Box : MonoBehaviour
    {
        // Public properties:
        /// <summary>
        /// Interaktywność obiektu.
        /// </summary>
        public Interactable Interactable => m_Components.m_Interactable;

        /// <summary>
        /// Miejsce na półce, na którym leży pudełko (null, gdy nie leży na półce).
        /// </summary>
        public S2_ShelfPlace ShelfPlace { get; set; }

        /// <summary>
        /// Pozycja pudełka z początku rozgrywki, do której wraca zdjęte z półki.
        /// </summary>
        public Vector3 OriginalPosition { get; private set; }

        // Serialized fields:
        [SerializeField]
        private CachedComponents m_Components;

        // Private fields:
        private Color m_OriginalColor;

        // Classes:
        [Serializable]
        private class CachedComponents
        {
            [SerializeField] internal Interactable m_Interactable;
            [SerializeField] internal MeshRenderer m_MeshRenderer;
        }

        /// <summary>
        /// Klasa zawierająca argumenty zdarzeń związanych z pudełkiem.
        /// </summary>
        public class BoxEventArgs : EventArgs
        {
            /// <summary>
            /// Konstruktor klasy <see cref="BoxEventArgs"/>
            /// </summary>
            /// <param name="box">Pudełko.</param>
            public BoxEventArgs(S2_Box box)
            {
                Box = box;
            }

            /// <summary>
            /// Właściwość przechowująca pudełko.
            /// </summary>
            public S2_Box Box { get; private set; }
        }

        // Events:
        /// <summary>
        /// Event - wybranie pudełka.
        /// </summary>
        public event EventHandler<BoxEventArgs> Selected;

        // Private methods:
        private void Awake()
        {
            OriginalPosition = transform.position;
            m_OriginalColor = m_Components.m_MeshRenderer.material.color;
        }

        // Public methods:
        /// <summary>
        /// Metoda powodująca wystąpienie eventu <see cref="Selected"/>.
        /// </summary>
        public void TriggerSelected()
        {
            if (Selected != null)
            {
                Selected.Invoke(this, new BoxEventArgs(this));
            }
        }

        /// <summary>
        /// Zaznacza pudełko poprzez zmianę koloru materiału na zielony.
        /// </summary>
        public void Select()
        {
            m_Components.m_MeshRenderer.material.color = Color.green;
        }

        /// <summary>
        /// Odznacza pudełko poprzez przywrócenie oryginalnego koloru materiału.
        /// </summary>
        public void Deselect()
        {
            m_Components.m_MeshRenderer.material.color = m_OriginalColor;
        }

        /// <summary>
        /// Przesuwa pudełko w dane miejsce; zwraca wstrzymany tween, który uruchamia wywołujący.
        /// Poprzedni ruch pudełka jest przerywany bez swojej akcji końcowej.
        /// </summary>
        /// <param name="destination">Miejsce docelowe.</param>
        /// <param name="onComplete">Akcja po dotarciu na miejsce.</param>
        public Tweener Move(Vector3 destination, TweenCallback onComplete)
        {
            transform.DOKill();
            return transform.DOMove(destination, 1f).OnComplete(onComplete).Pause();
        }
    }
}
