// Stand-in for the tweening library (DG.Tweening); it is not the library. A small working tweener
// with only the members that src/ and example/ call: values change over the frames that
// UnityEngine.Engine.Frame runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine }

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal object m_Target;
        internal Ease m_Ease = Ease.Linear;
        internal bool m_IsPlaying = true;
        internal bool m_IsComplete;
        internal float m_Position;
        private bool m_IsStarted;

        internal abstract float Duration { get; }

        /// <summary>Moves the tween to a time of its own, starting it first; onComplete fires once at the end.</summary>
        internal void GoTo(float position)
        {
            if (m_IsComplete)
            {
                return;
            }
            if (!m_IsStarted)
            {
                m_IsStarted = true;
                OnStart();
            }
            float from = m_Position;
            m_Position = Math.Min(position, Duration);
            Apply(from, m_Position);
            if (m_Position >= Duration)
            {
                m_IsComplete = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        protected virtual void OnStart() { }

        protected abstract void Apply(float from, float to);

        /// <summary>The eased share (0 to 1) of a tween at the given time.</summary>
        internal float Eased(float time)
        {
            float t = Duration <= 0 ? 1f : time / Duration;
            switch (m_Ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                default: return t;
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly float m_Duration;
        private readonly Func<Action<float, float>> m_Start;
        private Action<float, float> m_Apply;

        /// <param name="start">Reads the start value when the tween starts and gives what sets the value from the eased share before and now.</param>
        internal Tweener(object target, float duration, Func<Action<float, float>> start)
        {
            m_Target = target;
            m_Duration = duration;
            m_Start = start;
            DOTween.s_Tweens.Add(this);
        }

        internal override float Duration { get { return m_Duration; } }

        protected override void OnStart() { m_Apply = m_Start(); }

        protected override void Apply(float from, float to) { m_Apply(Eased(from), Eased(to)); }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();
        private float m_Duration;
        private float m_LastInsertion;

        internal Sequence() { DOTween.s_Tweens.Add(this); }

        internal override float Duration { get { return m_Duration; } }

        /// <summary>From now on the sequence alone runs the tween, also when Play was called on it.</summary>
        public Sequence Append(Tween tween) { return Insert(m_Duration, tween); }

        /// <summary>Starts the tween together with the item added before it.</summary>
        public Sequence Join(Tween tween) { return Insert(m_LastInsertion, tween); }

        public Sequence AppendCallback(TweenCallback callback) { return Insert(m_Duration, new Callback(callback)); }

        public Sequence AppendInterval(float interval)
        {
            m_LastInsertion = m_Duration;
            m_Duration += interval;
            return this;
        }

        private Sequence Insert(float time, Tween tween)
        {
            DOTween.s_Tweens.Remove(tween);
            m_Items.Add(new KeyValuePair<float, Tween>(time, tween));
            m_LastInsertion = time;
            m_Duration = Math.Max(m_Duration, time + tween.Duration);
            return this;
        }

        protected override void Apply(float from, float to)
        {
            float time = Eased(to) * m_Duration;
            foreach (KeyValuePair<float, Tween> item in m_Items)
            {
                if (time >= item.Key)
                {
                    item.Value.GoTo(time - item.Key);
                }
            }
        }

        private sealed class Callback : Tween
        {
            internal Callback(TweenCallback callback) { onComplete = callback; }
            internal override float Duration { get { return 0f; } }
            protected override void Apply(float from, float to) { }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        public static Sequence Sequence() { return new Sequence(); }

        public static int TotalPlayingTweens() { return s_Tweens.Count(t => t.m_IsPlaying); }

        /// <summary>One frame: every playing tween that is not in a sequence moves on; tweens made during it start on the next.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_IsPlaying && s_Tweens.Contains(tween))
                {
                    tween.GoTo(tween.m_Position + deltaTime);
                    if (tween.m_IsComplete)
                    {
                        s_Tweens.Remove(tween);
                    }
                }
            }
        }

        internal static void Clear() { s_Tweens.Clear(); }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T tween) where T : Tween
        {
            tween.m_IsPlaying = true;
            return tween;
        }

        public static T Pause<T>(this T tween) where T : Tween
        {
            tween.m_IsPlaying = false;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.m_Ease = ease;
            return tween;
        }

        /// <summary>Stops the target's tweens that are not in a sequence, without their onComplete.</summary>
        public static int DOKill(this Component target) { return DOTween.s_Tweens.RemoveAll(t => t.m_Target == target); }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.position, value => target.position = value, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.eulerAngles, value => target.eulerAngles = value, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, value => target.localScale = value, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return To(target, () => new Vector3(0f, target.localScale.y, 0f),
                      value => target.localScale = new Vector3(target.localScale.x, value.y, target.localScale.z),
                      new Vector3(0f, endValue, 0f), duration);
        }

        /// <summary>Adds its change to the position, so several such moves on one transform combine.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return new Tweener(target, duration, () => (before, now) => target.position = target.position + byValue * (now - before));
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return To(target, () => new Vector3(0f, 0f, target.color.a),
                      value => target.color = new Color(target.color.r, target.color.g, target.color.b, value.z),
                      new Vector3(0f, 0f, endValue), duration);
        }

        /// <summary>A tween from the value read when it starts to the end value.</summary>
        private static Tweener To(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = getter();
                return (before, now) => setter(start + (endValue - start) * now);
            });
        }
    }
}
