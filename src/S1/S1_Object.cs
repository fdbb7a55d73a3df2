/*
 * A task tile that shows either text through TextMeshPro or a texture on its mesh material, tinted
 * by SetColor. It moves by tweening position and rotation together over 0.5 s to a transform, a
 * place or an explicit pose. It stores its answer index, current place and home place, which the
 * game manager sets and reads, and InvokeSelected raises Selected for any subscriber.
 */
using System;
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace S1
{
    public class S1_Object : MonoBehaviour
    {
        public event EventHandler<ObjectEventArgs> Selected;

        [Serializable]
        private class CachedComponents
        {
            [SerializeField]
            internal MeshRenderer m_MeshRenderer;
            [SerializeField]
            internal TextMeshPro m_Text;
            [SerializeField]
            internal Interactable m_Interactable;
        }

        #region Pola prywatne
        [SerializeField]
        private CachedComponents m_Components;
        #endregion
        #region Właściwości
        public int AnswerIndex { get; set; }
        public S1_ObjectPlace ObjectPlace { get; set; }
        public S1_ObjectPlace ReturnPlace { get; set; }
        /// <summary>
        /// Shortcut to the cached Interactable, which the manager uses to block selection while the
        /// tile moves.
        /// </summary>
        public Interactable Interactable { get { return m_Components.m_Interactable; } }
        #endregion

        public void SetText(string text)
        {
            m_Components.m_Text.text = text;
            m_Components.m_MeshRenderer.material.mainTexture = null; // Usunięcie grafiki - nadpisanie innej
        }

        public void SetTexture(Texture texture)
        {
            m_Components.m_Text.text = string.Empty; // Usunięcie tekstu - nadpisanie innego
            m_Components.m_MeshRenderer.material.mainTexture = texture; // To jest ustawianie grafiki
        }

        public void SetColor(Color color)
        {
            // In Unity, reading Renderer.material gives this renderer its own material instance,
            // so color and texture changes affect only this tile.
            m_Components.m_MeshRenderer.material.color = color;
        }

        public string Text { get { return m_Components.m_Text.text; } set { m_Components.m_Text.text = value; } }

        public void Move(Vector3 position, Vector3 rotation, TweenCallback onComplete)
        {
            Sequence myObjectMoveSequence = DOTween.Sequence();

            myObjectMoveSequence.Append(transform.DOMove(position, 0.5f));
            // Join runs the rotation alongside the move so both end together, and onComplete fires
            // once both finish.
            myObjectMoveSequence.Join(transform.DORotate(rotation, 0.5f));
            myObjectMoveSequence.OnComplete(onComplete);

            myObjectMoveSequence.Play();
        }

        public void Move(Transform targetTransform, TweenCallback onComplete)
        {
            // The target pose is read once, at call time; if the target moves later, the tile does
            // not follow.
            Move(targetTransform.position, targetTransform.eulerAngles, onComplete);
        }

        public void Move(S1_ObjectPlace objectPlace, TweenCallback onComplete)
        {
            Move(objectPlace.transform.position, objectPlace.transform.eulerAngles, onComplete);
        }

        public void InvokeSelected()
        {
            // Does nothing without subscribers. The args carry this tile so a shared handler knows
            // which one was selected.
            if (Selected != null)
            {
                Selected(this, new ObjectEventArgs(this));
            }
        }

        public class ObjectEventArgs : EventArgs
        {
            public ObjectEventArgs(S1_Object taskObject)
            {
                TaskObject = taskObject;
            }

            public S1_Object TaskObject { get; private set; }
        }
    }
}
