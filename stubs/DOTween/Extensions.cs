// Stands in for DOTween's ShortcutExtensions, TweenSettingsExtensions and TweenExtensions: only the
// members the game calls. DOShakePosition is a plain deterministic shake (randomness is ignored).
// Not here: every other shortcut and setting, and the Sequence, loop and pause controls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Tweens on Unity objects; each tween's target is the object it is called on.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new ValueTweener<Vector3>(target, () => target.localPosition,
                v => target.localPosition = v, endValue, duration, VectorLerp(snapping)));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new ValueTweener<float>(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration, FloatLerp(snapping)));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new ValueTweener<float>(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration, FloatLerp(snapping)));
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new ValueTweener<float>(target, () => target.localPosition.z, z =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, p.y, z);
            }, endValue, duration, FloatLerp(snapping)));
        }

        /// <summary>
        /// Moves the world position by byValue, adding each step's change to wherever the transform
        /// is, so it blends with other moves.
        /// </summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 applied = Vector3.zero;
            return DOTween.Add(new ValueTweener<Vector3>(target, () => applied, v =>
            {
                target.position = target.position + (v - applied);
                applied = v;
            }, byValue, duration, VectorLerp(snapping)));
        }

        /// <summary>Rotates the local Euler angles; Fast takes the shortest way on each axis.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            ValueTweener<Vector3> tween = new ValueTweener<Vector3>(target, () => target.localEulerAngles,
                v => target.localEulerAngles = v, endValue, duration, EaseFormulas.Lerp);
            if (mode == RotateMode.Fast)
            {
                tween.adjustEnd = (s, e) => new Vector3(s.x + DeltaAngle(s.x, e.x), s.y + DeltaAngle(s.y, e.y),
                    s.z + DeltaAngle(s.z, e.z));
            }
            return DOTween.Add(tween);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Vector3>(target, () => target.localScale,
                v => target.localScale = v, endValue, duration, EaseFormulas.Lerp));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Shakes the local position about where it is at the start: vibrato*duration half-waves
        /// along strength (x and z one way, y the other), shrinking to nothing when fadeOut, and
        /// ending exactly at the start. The same every run: randomness is ignored.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            int waves = Math.Max(1, (int)Math.Round(vibrato * duration));
            Func<Vector3, Vector3, float, Vector3> shake = (start, unused, t) =>
            {
                if (t >= 1)
                {
                    return start;
                }
                float k = (float)Math.Sin(Math.PI * waves * t) * (fadeOut ? 1 - t : 1);
                Vector3 p = new Vector3(start.x + strength.x * k, start.y - strength.y * k, start.z + strength.z * k);
                return snapping ? Round(p) : p;
            };
            ValueTweener<Vector3> tween = new ValueTweener<Vector3>(target, () => target.localPosition,
                v => target.localPosition = v, Vector3.zero, duration, shake);
            tween.ease = Ease.Linear;
            return DOTween.Add(tween);
        }

        /// <summary>
        /// Fades the material's colour alpha. A null material (nothing to fade) still runs its time
        /// and completes, so its OnComplete is called.
        /// </summary>
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(target, () => target != null ? target.color.a : 0f, a =>
            {
                if (target != null)
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, a);
                }
            }, endValue, duration, EaseFormulas.Lerp));
        }

        /// <summary>Kills the live tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int killed = 0;
            foreach (Tween tween in DOTween.tweens.ToArray())
            {
                if (tween.active && ReferenceEquals(tween.target, target))
                {
                    tween.Kill(complete);
                    killed++;
                }
            }
            return killed;
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        private static Vector3 Round(Vector3 v)
        {
            return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
        }

        private static Func<float, float, float, float> FloatLerp(bool snapping)
        {
            if (!snapping)
            {
                return EaseFormulas.Lerp;
            }
            return (a, b, t) => (float)Math.Round(EaseFormulas.Lerp(a, b, t));
        }

        private static Func<Vector3, Vector3, float, Vector3> VectorLerp(bool snapping)
        {
            if (!snapping)
            {
                return EaseFormulas.Lerp;
            }
            return (a, b, t) => Round(EaseFormulas.Lerp(a, b, t));
        }
    }

    /// <summary>Settings chained on a new tween.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
            }
            return t;
        }

        /// <summary>Waits this long before reading the start value; ignored once started.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.delay = delay;
            }
            return t;
        }

        /// <summary>True: advance on unscaled time, so the tween runs while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        /// <summary>Sets (replaces) the callback run when the tween reaches its end.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>
        /// Makes the tween run from the given end value back to the value the target has when the
        /// tween starts; ignored once started.
        /// </summary>
        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null && !t.started)
            {
                t.isFrom = true;
            }
            return t;
        }
    }

    /// <summary>Controls on a running tween; a finished or killed tween ignores them.</summary>
    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is, or completes it first (with OnComplete) when complete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete)
            {
                t.Finish(true);
            }
            t.active = false;
        }

        /// <summary>Jumps to the end value and ends the tween; OnComplete runs only withCallbacks.</summary>
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (t != null)
            {
                t.Finish(withCallbacks);
            }
        }

        /// <summary>True while the tween is live (waiting its delay or running).</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active;
        }
    }
}
