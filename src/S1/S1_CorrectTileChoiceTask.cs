using UnityEngine;
using System;

namespace S1
{
    [CreateAssetMenu(fileName = "NewCorrectTileChoiceTask", menuName = "Game/Task/CorrectTileChoice")]
    public class S1_CorrectTileChoiceTask : S1_Task
    {
        #region Typy wyliczeniowe
        /// <summary>
        /// Enum values are fixed explicitly because the serialized task assets store the number,
        /// not the name; reordering members keeps data intact, renumbering does not.
        /// </summary>
        public enum Layout
        {
            // Jedne obiekt na środku
            //      Odpowiedzi układane na pulpicie na środku proscenium stołu
            One = 2,

            // Jeden rząd obiektów (o łącznej szerokości przekraczającej szerokość proscenium stołu)
            //      Odpowiedzi oraz pytania układane na pulpicie na środku proscenium stołu
            Line = 0,

            // Siatka obiektów 2x2
            //      Odpowiedzi oraz pytania układane na pulpicie na proscenium stołu
            Grid = 1
        }
        #endregion
        #region Pola prywatne - serializowane w Inspektorze
        // Zainicjowanie tablic od razu w deklaracji, aby nie trzeba byłoby przy każdej próbie wczytania
        // Taska wstawiać odpowiedniej długości tablicę do Inspektora
        [Tooltip("Elementy graficzne będące częścią pytania.")]
        [SerializeField]
        private Content[] m_QuestionElements = new Content[4];

        [Tooltip("Możliwe odpowiedzi.")]
        [SerializeField]
        private Content[] m_Answers = new Content[4];

        [Tooltip("Rozmieszczenie pól zadania.")]
        [SerializeField]
        private Layout m_TilesLayout;
        #endregion
        #region Właściwości
        public Layout TilesLayout
        {
            get { return m_TilesLayout; }
        }
        #endregion

        /// <summary>
        /// The type is set on every load, so it never depends on the serialized value.
        /// </summary>
        void OnEnable()
        {
            Type = TaskType.CorrectTileChoice;
        }

        #region Właściwości
        public Content[] QuestionElements
        {
            get { return m_QuestionElements; }
        }

        public Content[] Answers
        {
            get { return m_Answers; }
        }
        #endregion
    }
}
