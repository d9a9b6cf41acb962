// Plain stand-in for Unity's coroutines and yield instructions. A coroutine runs to its first
// yield when started and is then resumed by EngineLoop: after Update for frame and time waits,
// after the physics step for WaitForFixedUpdate, and at the end of the frame for
// WaitForEndOfFrame. Everything runs on the main thread; there is no native scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of the engine's yield instructions.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Waits the given game seconds (scaled by Time.timeScale).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes at the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Resumes after the next physics step.</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>Waits while keepWaiting is true (checked once a frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>A running coroutine, as returned by StartCoroutine; yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Custom,
            Routine,
            Async
        }

        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal Wait wait;
        internal object waitFor;
        internal int yieldFrame;
        internal double until;

        internal Coroutine()
        {
        }
    }

    /// <summary>Starts, resumes and stops coroutines.</summary>
    internal static class CoroutineRunner
    {
        internal static readonly List<Coroutine> active = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            active.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Moves the coroutine on until it yields something that waits, or ends.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.finished)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                if (SetWait(co, top.Current))
                {
                    return;
                }
            }
        }

        /// <summary>Records what the coroutine waits for; false when it can go on at once.</summary>
        private static bool SetWait(Coroutine co, object y)
        {
            co.yieldFrame = Time.frameCount;
            co.waitFor = y;
            CustomYieldInstruction custom = y as CustomYieldInstruction;
            if (custom != null)
            {
                co.wait = Coroutine.Wait.Custom;
                return custom.keepWaiting;
            }
            IEnumerator nested = y as IEnumerator;
            if (nested != null)
            {
                co.stack.Push(nested);
                return false;
            }
            if (y is WaitForSeconds)
            {
                co.wait = Coroutine.Wait.Seconds;
                co.until = Time.timeD + ((WaitForSeconds)y).seconds;
                return true;
            }
            if (y is WaitForEndOfFrame)
            {
                co.wait = Coroutine.Wait.EndOfFrame;
                return true;
            }
            if (y is WaitForFixedUpdate)
            {
                co.wait = Coroutine.Wait.FixedUpdate;
                return true;
            }
            Coroutine other = y as Coroutine;
            if (other != null)
            {
                co.wait = Coroutine.Wait.Routine;
                return !other.finished;
            }
            AsyncOperation op = y as AsyncOperation;
            if (op != null)
            {
                co.wait = Coroutine.Wait.Async;
                return !op.isDone;
            }
            co.wait = Coroutine.Wait.Frame;
            return true;
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case Coroutine.Wait.Frame:
                    return Time.frameCount > co.yieldFrame;
                case Coroutine.Wait.Seconds:
                    return Time.frameCount > co.yieldFrame && Time.timeD >= co.until - 1e-6;
                case Coroutine.Wait.Custom:
                    return Time.frameCount > co.yieldFrame && !((CustomYieldInstruction)co.waitFor).keepWaiting;
                case Coroutine.Wait.Routine:
                    return ((Coroutine)co.waitFor).finished;
                case Coroutine.Wait.Async:
                    return ((AsyncOperation)co.waitFor).isDone;
                default:
                    return false;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.finished = true;
            co.stack.Clear();
        }

        /// <summary>Resumes the coroutines whose frame, time, custom or operation wait is over.</summary>
        internal static void RunFramePhase()
        {
            foreach (Coroutine co in active.ToArray())
            {
                if (co.finished)
                {
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(co);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    continue;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
            active.RemoveAll(co => co.finished);
        }

        /// <summary>Resumes the coroutines waiting for the given instruction kind (end of frame, fixed update).</summary>
        internal static void RunWaiting(Coroutine.Wait kind)
        {
            foreach (Coroutine co in active.ToArray())
            {
                if (!co.finished && co.wait == kind && co.yieldFrame <= Time.frameCount)
                {
                    Advance(co);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in active)
            {
                if (co.owner == (object)owner && !co.finished && match(co))
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, co => true);
        }
    }
}
