using System;
using UnityEngine;

namespace S3
{
    /// <summary>
    /// Klasa reprezentująca aktywność.
    /// </summary>
    [CreateAssetMenu(fileName = "S3_Activity", menuName = "S3/Activity")]
    public class S3_Activity : ScriptableObject
    {
        /// <summary>
        /// Enum reprezentujący typ aktywności. <see cref="S3.S3_Activity"/>
        /// </summary>
        public enum ActivityType
        {
            Work,
            Life
        }

        // Serialized fields:
        [TextArea, SerializeField] private string m_Text;
        /// <summary>
        /// Chooses which scale side, Work or Life, a brick goes to when the answer is Yes.
        /// </summary>
        [SerializeField] private ActivityType m_Type;
        
        // Public properties:
        /// <summary>
        /// Tekst, który reprezentuje aktywność.
        /// </summary>
        public string Text => m_Text;

        /// <summary>
        /// Typ aktywności.
        /// </summary>
        public ActivityType Type => m_Type;
    }
}
