// Stand-in for the tweening library (DG.Tweening): the shortcuts the scripts call. A tween runs
// linearly from the value at its start to its end value over its duration in scaled time, ticked
// once a frame, ends on the exact end value and then calls its OnComplete once; punch and shake end
// where they began; a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Action<float> apply;
        TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal void Complete()
        {
            try
            {
                onComplete?.Invoke();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public static class DOTween
    {
        static List<Tweener> running = new List<Tweener>();

        internal static Tweener Run(Transform target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            running.Add(t);
            return t;
        }

        internal static void Tick(float deltaTime)
        {
            foreach (Tweener t in running.ToList())
            {
                if (t.target == null)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.apply(k);
                if (k < 1) continue;
                running.Remove(t);
                t.Complete();
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// This is plain linear interpolation. DOTween's default ease is OutQuad, so real tweens
        /// slow down towards their end.
        /// </summary>
        static float Lerp(float a, float b, float k) => a + (b - a) * k;

        static Tweener Move(Transform t, int axis, float to, float duration)
        {
            float from = t.position[axis];
            return DOTween.Run(t, duration, k =>
            {
                Vector3 p = t.position;
                p[axis] = Lerp(from, to, k);
                t.position = p;
            });
        }

        static Tweener Scale(Transform t, int axis, float to, float duration)
        {
            float from = t.localScale[axis];
            return DOTween.Run(t, duration, k => t.localScale[axis] = Lerp(from, to, k));
        }

        public static Tweener DOMoveX(this Transform t, float to, float duration) => Move(t, 0, to, duration);
        public static Tweener DOMoveY(this Transform t, float to, float duration) => Move(t, 1, to, duration);
        public static Tweener DOMoveZ(this Transform t, float to, float duration) => Move(t, 2, to, duration);
        public static Tweener DOScaleX(this Transform t, float to, float duration) => Scale(t, 0, to, duration);
        public static Tweener DOScaleY(this Transform t, float to, float duration) => Scale(t, 1, to, duration);
        public static Tweener DOScaleZ(this Transform t, float to, float duration) => Scale(t, 2, to, duration);

        public static Tweener DOScale(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.localScale;
            return DOTween.Run(t, duration, k => t.localScale = from + (to - from) * k);
        }

        /// <summary>
        /// elasticity is ignored here. In DOTween it sets how far the punch swings back past the
        /// starting scale.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 from = t.localScale;
            return DOTween.Run(t, duration, k => t.localScale = from + punch * (Mathf.Sin(k * Mathf.PI * Math.Max(1, vibrato)) * (1 - k)));
        }

        /// <summary>
        /// randomness, snapping and fadeOut are ignored, so this shake always fades and is never
        /// snapped. In DOTween they set the spread of directions, snapping to whole values and
        /// whether the shake fades.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector3 from = t.position;
            return DOTween.Run(t, duration, k => t.position = k < 1
                ? from + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * (strength * (1 - k))
                : from);
        }
    }
}
