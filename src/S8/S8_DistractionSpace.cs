/*
 * A popup with one text. Show sets the text, activates the object and scales it to 1 over half a
 * second, and Hide scales it back to 0, deactivates it and then runs its callback. Pressing Back
 * only raises BackButtonPressed, and closing is left to its listeners.
 */
namespace S8
{
    using System;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Wyskakujące okno z jednym rozpraszającym tekstem; zamykane przyciskiem Back.
    /// </summary>
    public class S8_DistractionSpace : MonoBehaviour
    {
        [SerializeField]
        private CachedComponents m_Components;

        public static S8_DistractionSpace Instance { get; private set; }

        public event EventHandler BackButtonPressed;

        void Awake()
        {
            Instance = this;

            // Ukryte do pierwszego rozproszenia
            this.transform.localScale = new Vector3(0, 0, 0);
            this.gameObject.SetActive(false);
        }

        public void InvokeBackButtonPressedEvent()
        {
            if (this.BackButtonPressed != null)
            {
                this.BackButtonPressed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The popup grows from the zero scale left by Awake or by Hide. onComplete runs when the
        /// tween finishes, not right away.
        /// </summary>
        public void Show(string text, TweenCallback onComplete)
        {
            this.m_Components.m_Text.text = text;
            this.gameObject.SetActive(true);
            this.transform.DOScale(1, 0.5f).OnComplete(onComplete);
        }

        /// <summary>
        /// The object is deactivated before onComplete runs, so a callback that calls Show
        /// reactivates it. onComplete is invoked directly, so a null callback throws.
        /// </summary>
        public void Hide(TweenCallback onComplete)
        {
            this.transform.DOScale(0, 0.5f).OnComplete(() =>
            {
                this.gameObject.SetActive(false);
                onComplete();
            });
        }

        [Serializable]
        private class CachedComponents
        {
            [SerializeField]
            internal Text m_Text;
        }
    }
}
