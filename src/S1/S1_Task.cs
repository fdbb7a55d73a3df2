/*
 * Abstract ScriptableObject base for task assets. It stores the task text, the correct answer
 * index, an ID and a point value set in the inspector, and exposes all of them read-only. Content
 * bundles a texture, a text and a background colour for one task element. Type has a protected
 * setter, so only subclasses choose their TaskType.
 */
using UnityEngine;

namespace S1
{
    public abstract class S1_Task : ScriptableObject
    {
        [Tooltip("Treść zadania.")]
        [TextArea(3, 50)]
        [SerializeField] private string m_Text;

        [Tooltip("Index poprawnej odpowiedzi.")]
        [SerializeField] private int m_CorrectAnswerIndex;

        /// <summary>
        /// The defaults of 1 for ID and points apply to newly created assets until they are edited.
        /// </summary>
        [Tooltip("ID, numer zadania.")]
        [SerializeField] private int m_ID = 1;

        [Tooltip("Liczba punktów otrzymywane za to pytanie.")]
        [SerializeField] private int m_Points = 1;

        public enum TaskType
        {
            CorrectCubeChoice,
            CorrectTileChoice,
            IncorrectCubeChoice,
            CorrectGridChoice,
            CorrectSolidChoice,
            ValueChoice
        }

        [System.Serializable]
        public class Content
        {
            [Tooltip("Tekstura z obrazkiem.")]
            [SerializeField] private Texture m_Texture;

            [Tooltip("Tekst dla zadań, w których elemetami zadania są napisy.")]
            [SerializeField] private string m_Text;

            /// <summary>
            /// Elements without a chosen colour get a white background.
            /// </summary>
            [Tooltip("Kolor tła.")]
            [SerializeField] private Color m_BackgroundColor = Color.white;

            public Texture Texture { get => m_Texture; }
            public Color BackgroundColor { get => m_BackgroundColor; }
            public string Text { get => m_Text; }
        }

        /// <summary>
        /// Type is an auto-property without SerializeField, so it is not saved with the asset.
        /// Until a subclass sets it, it holds the enum's zero value, CorrectCubeChoice.
        /// </summary>
        public TaskType Type { get; protected set; }
        public int ID { get => m_ID; }
        public string Text { get => m_Text; }
        public int CorrectAnswerIndex { get => m_CorrectAnswerIndex; }
        public int Points { get => m_Points; }
    }
}
