// Stands in for DOTween (Demigiant): the Tween and Tweener types, the eases the game names and the
// getter/setter delegates. Tweens run with the frames (see DOTween.cs). Not here: sequences, loops,
// pausing, paths, recycling, the other eases and callbacks, and DOTween's global settings.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>Reads the tweened value.</summary>
    public delegate T DOGetter<out T>();

    /// <summary>Writes the tweened value.</summary>
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    /// <summary>
    /// The eases the game names, plus OutQuad, DOTween's default ease for a tween given none.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutCirc,
        InOutQuint,
        InOutElastic
    }

    /// <summary>How DOLocalRotate reaches its end angles (Fast: the shortest way on each axis).</summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public delegate void TweenCallback();

    /// <summary>
    /// One animation: waits its delay, reads its start value, then eases towards its end over its
    /// duration. Once finished or killed it is no longer active and the runner drops it.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal bool hasUnityTarget;
        internal float duration;
        internal float delay;
        internal float elapsedDelay;
        internal float position;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal bool isFrom;
        internal bool started;
        internal bool active = true;
        internal TweenCallback onComplete;

        /// <summary>Reads the start value, when the delay is over.</summary>
        internal abstract void Startup();

        /// <summary>Sets the target at the given eased fraction (0 start, 1 end).</summary>
        internal abstract void Apply(float eased);

        /// <summary>True when the target was a Unity object that has since been destroyed.</summary>
        internal bool TargetDestroyed
        {
            get { return hasUnityTarget && (target as UnityEngine.Object) == null; }
        }

        /// <summary>Advances by one frame's time.</summary>
        internal void Step(float dt)
        {
            if (!active)
            {
                return;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            position += dt;
            if (position >= duration)
            {
                Finish(true);
            }
            else
            {
                Apply(EaseFormulas.Evaluate(ease, position / duration));
            }
        }

        /// <summary>Jumps to the end value and deactivates; runs OnComplete if asked.</summary>
        internal void Finish(bool withCallbacks)
        {
            if (!active)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            position = duration;
            Apply(1f);
            active = false;
            if (withCallbacks && onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>A tween of one value from its start to its end.</summary>
    public abstract class Tweener : Tween
    {
    }

    /// <summary>Tweens a value of type T through a getter, a setter and an unclamped lerp.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Core.DOGetter<T> getter;
        private readonly Core.DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly T endValue;
        private T startAt;
        private T endAt;

        /// <summary>Optional: turns (start, end) into the end actually reached (rotation's shortest way).</summary>
        internal Func<T, T, T> adjustEnd;

        internal ValueTweener(object target, Core.DOGetter<T> getter, Core.DOSetter<T> setter, T endValue,
            float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.hasUnityTarget = target is UnityEngine.Object;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            T current = getter();
            startAt = isFrom ? endValue : current;
            endAt = isFrom ? current : endValue;
            if (adjustEnd != null)
            {
                endAt = adjustEnd(startAt, endAt);
            }
        }

        internal override void Apply(float eased)
        {
            setter(lerp(startAt, endAt, eased));
        }
    }

    /// <summary>Robert Penner's formulas for the eases the game names.</summary>
    internal static class EaseFormulas
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutQuint:
                    return t < 0.5f ? 16 * t * t * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 5) / 2;
                case Ease.InOutElastic:
                    return InOutElastic(t);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>Amplitude 1, period 0.45, as Penner's InOutElastic.</summary>
        private static float InOutElastic(float t)
        {
            if (t <= 0)
            {
                return 0;
            }
            if (t >= 1)
            {
                return 1;
            }
            const double period = 0.45;
            const double s = period / 4;
            double u = t * 2 - 1;
            double wave = Math.Sin((u - s) * (2 * Math.PI) / period);
            if (u < 0)
            {
                return (float)(-0.5 * Math.Pow(2, 10 * u) * wave);
            }
            return (float)(0.5 * Math.Pow(2, -10 * u) * wave + 1);
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }
    }
}
