using Rennotia;
using System;
using UnityEngine;

namespace S3
{
    /// <summary>
    /// Klasa reprezentująca przycisk odpowiedzi.
    /// </summary>
    public class S3_AnswerButton : MonoBehaviour
    {
        // Seralized fields:
        [SerializeField] private AnswerType m_Type;

        /// <summary>
        /// Holds the collider that gates pressing; it stays off until a brick is ready for an
        /// answer.
        /// </summary>
        [Serializable]
        private class CachedComponents
        {
            [SerializeField] internal BoxCollider m_Trigger;
        }

        [SerializeField] private CachedComponents m_Components;

        // Public properties:
        /// <summary>
        /// Typ odpowiedzi.
        /// </summary>
        public AnswerType Type => m_Type;

        // Enums:
        /// <summary>
        /// Dostępne typy odpowiedzi.
        /// </summary>
        public enum AnswerType
        {
            Yes,
            No
        }

        // Private methods:
        private void Awake()
        {
            // Subscription waits for the init pass because S3_GameManager.Instance may not be set
            // during this Awake.
            InitializationManager.Instance.RegisterEntry(Init, 0);
            // Starts disabled so no answer can come in before the first brick arrives.
            m_Components.m_Trigger.enabled = false;
        }

        private void Init()
        {
            S3_GameManager.Instance.ReadyToAnswer += OnReadyToAnswer;
            S3_GameManager.Instance.Answered += OnAnswered;
        }

        /// <summary>
        /// Turned off on any answer so a second press cannot count twice for one brick.
        /// </summary>
        private void OnAnswered(object sender, EventArgs e)
        {
            m_Components.m_Trigger.enabled = false;
        }

        private void OnReadyToAnswer(object sender, EventArgs e)
        {
            m_Components.m_Trigger.enabled = true;
        }

        // Public events:
        /// <summary>
        /// Event - wybranie przycisku.
        /// </summary>
        public event EventHandler<AnswerButtonEventArgs> Selected;

        /// <summary>
        /// Metoda powodująca wystąpienie eventu <see cref="Selected"/>.
        /// </summary>
        public void InvokeSelected()
        {
            // Throws if nothing subscribed; the game manager subscribes in its Init.
            Selected.Invoke(this, new AnswerButtonEventArgs(this));
        }

        // Public classes:
        /// <summary>
        /// Klasa reprezentująca argumenty zdarzeń związanych z przyciskiem odpowiedzi. <see cref="S3_AnswerButton"/>
        /// </summary>
        public class AnswerButtonEventArgs : EventArgs
        {
            /// <summary>
            /// Konstruktor klasy <see cref="AnswerButtonEventArgs"/>
            /// </summary>
            /// <param name="answerButton">Przycisk odpowiedzi</param>
            public AnswerButtonEventArgs(S3_AnswerButton answerButton)
            {
                AnswerButton = answerButton;
            }

            /// <summary>
            /// Właściwość przechowująca przycisk odpowiedzi.
            /// </summary>
            public S3_AnswerButton AnswerButton { get; private set; }
        }
    }
}
