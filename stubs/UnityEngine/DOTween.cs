// Stand-in for the DG.Tweening tween plug-in: each tween moves its value from where it was at the
// start to the end value over its duration in game time, driven each frame by Engine.Step, and
// ends exactly at the end value. A tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Object target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal bool killed;

        public bool IsPlaying()
        {
            return !killed;
        }

        public void Kill()
        {
            killed = true;
        }
    }

    public delegate T DOGetter<T>();

    public delegate void DOSetter<T>(T value);

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 start = getter();
            return Add(null, duration, t => setter(Vector2.Lerp(start, endValue, t)));
        }

        internal static Tweener Add(Object target, float duration, Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.killed || (!ReferenceEquals(tween.target, null) && tween.target == null))
                {
                    tween.killed = true;
                    continue;
                }
                tween.elapsed += deltaTime;
                // Progress is linear here, while DOTween eases with OutQuad by default, so values
                // differ mid-tween though the end value matches.
                float t = tween.duration <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.duration);
                tween.apply(t);
                if (t >= 1)
                    tween.killed = true;
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void KillAll()
        {
            tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here; in DOTween it rounds the values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.position;
            return DOTween.Add(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.localPosition;
            return DOTween.Add(target, duration, t => target.localPosition = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = target.localRotation, end = Quaternion.Euler(endValue);
            // DOTween's DORotate sets the world rotation; this stub tweens localRotation, which
            // differs only under a rotated parent.
            return DOTween.Add(target, duration, t => target.localRotation = Quaternion.Lerp(start, end, t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Add(target, duration, t => target.localScale = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.anchoredPosition.y;
            return DOTween.Add(target, duration, t => target.anchoredPosition = new Vector2(target.anchoredPosition.x, start + (endValue - start) * t));
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            float start = target.orthographicSize;
            return DOTween.Add(target, duration, t => target.orthographicSize = start + (endValue - start) * t);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            float start = target.value;
            return DOTween.Add(target, duration, t => target.value = start + (endValue - start) * t);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.Add(target, duration, t => target.color = new Color(target.color.r, target.color.g, target.color.b, start + (endValue - start) * t));
        }
    }
}
