// Stands in for DOTween's DOTween class: To for float and int, and the runner that advances every
// live tween each frame. Not here: DOTween's settings, Init, capacity, safe-mode options and the
// global Kill/Pause/Play calls.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Creates generic tweens and keeps the list of live ones.</summary>
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenRunner runner;

        /// <summary>Tweens a float from its getter's value (read at start) to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(null, getter, setter, endValue, duration, EaseFormulas.Lerp));
        }

        /// <summary>Tweens an int, rounding each step, from its getter's value to endValue.</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new ValueTweener<int>(null, getter, setter, endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t)));
        }

        /// <summary>Registers a new tween, creating the runner on the first one.</summary>
        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
            return tween;
        }
    }

    /// <summary>
    /// The hidden component that advances the tweens: by Time.deltaTime, or unscaled time after
    /// SetUpdate(true). A tween whose Unity target was destroyed, or that throws, is killed, as
    /// DOTween's safe mode does.
    /// </summary>
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            foreach (Tween tween in DOTween.tweens.ToArray())
            {
                if (!tween.active)
                {
                    continue;
                }
                if (tween.TargetDestroyed)
                {
                    tween.active = false;
                    continue;
                }
                try
                {
                    tween.Step(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    tween.active = false;
                    Debug.LogWarning("DOTween: a tween or its callback failed and was killed: " + e);
                }
            }
            DOTween.tweens.RemoveAll(t => !t.active);
        }
    }
}
