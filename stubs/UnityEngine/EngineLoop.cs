// Stand-in only (no such class in Unity): the frame loop that Unity's player runs natively. The
// player program calls RunFrame once per frame and registers the scene builders; tests call
// Reset. One frame: time, input, scene loads and async loads, Start, FixedUpdate and the physics
// step, Update, Animator clip events, Invoke and coroutines, LateUpdate, end-of-frame yields,
// destroys, then quit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: runs the frames and holds the scene. Not part of Unity's API; only the
    /// player and tests call it.
    /// </summary>
    public static class EngineLoop
    {
        private struct PendingDestroy
        {
            public Object target;
            public double due;
        }

        private sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();
        private static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();

        /// <summary>Above zero while Resources builds an asset: new GameObjects are then outside the scene.</summary>
        internal static int buildingAssets;

        private static bool quitRequested;

        /// <summary>Stand-in only: the live scene roots (DontDestroyOnLoad ones too), in creation order.</summary>
        public static List<GameObject> Roots
        {
            get { return roots; }
        }

        /// <summary>Stand-in only: true once Application.Quit has taken effect (after OnApplicationQuit).</summary>
        public static bool QuitRequested
        {
            get { return quitRequested; }
        }

        /// <summary>Stand-in only: names the code that builds a scene's root objects for LoadSceneAsync.</summary>
        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        internal static bool HasScene(string name)
        {
            return sceneBuilders.ContainsKey(name);
        }

        /// <summary>Stand-in only: runs one frame of the game.</summary>
        public static void RunFrame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            RunOperations();
            behaviours.RemoveAll(b => b.isDestroyed);
            RunStarts();
            if (Time.timeScale > 0f)
            {
                RunMessage(2);
                Physics.Step();
                CoroutineRunner.RunWaiting(Coroutine.Wait.FixedUpdate);
            }
            RunMessage(0);
            animators.RemoveAll(a => a.isDestroyed);
            foreach (Animator animator in animators.ToArray())
            {
                animator.Tick();
            }
            RunInvokes();
            CoroutineRunner.RunFramePhase();
            RunStarts();
            RunMessage(1);
            CoroutineRunner.RunWaiting(Coroutine.Wait.EndOfFrame);
            RunDestroys();
            if (Application.quitPending && !quitRequested)
            {
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.isDestroyed && !mb.gameObjectRef.isAsset)
                    {
                        Messages.Call(mb, "OnApplicationQuit");
                    }
                }
                quitRequested = true;
            }
        }

        /// <summary>
        /// Stand-in only: destroys every object (OnDisable and OnDestroy run, as when the player
        /// closes) and drops every scene builder, pending call, time and input state, for
        /// in-process tests.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                Lifecycle.DestroyNow(go);
            }
            roots.Clear();
            behaviours.Clear();
            colliders.Clear();
            rigidbodies.Clear();
            cameras.Clear();
            animators.Clear();
            pendingStarts.Clear();
            pendingOperations.Clear();
            pendingDestroys.Clear();
            invokes.Clear();
            sceneBuilders.Clear();
            CoroutineRunner.active.Clear();
            buildingAssets = 0;
            quitRequested = false;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Screen.Reset();
            Application.ResetHooks();
            Resources.Reset();
            PlayerPrefs.Reset();
            Physics.Reset();
            LayerMask.Reset();
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour)
            {
                behaviours.Add((MonoBehaviour)c);
            }
            else if (c is Collider)
            {
                colliders.Add((Collider)c);
            }
            else if (c is Rigidbody)
            {
                rigidbodies.Add((Rigidbody)c);
            }
            else if (c is Camera)
            {
                cameras.Add((Camera)c);
            }
            else if (c is Animator)
            {
                animators.Add((Animator)c);
            }
        }

        /// <summary>Scene loads and async resource loads asked for before this frame are done now.</summary>
        private static void RunOperations()
        {
            foreach (AsyncOperation op in pendingOperations.ToArray())
            {
                if (op.sceneName == null)
                {
                    op.Complete();
                    pendingOperations.Remove(op);
                }
                else if (op.allowSceneActivation)
                {
                    pendingOperations.Remove(op);
                    LoadScene(op.sceneName);
                    op.Complete();
                }
                else
                {
                    op.progressValue = 0.9f;
                }
            }
        }

        private static void LoadScene(string name)
        {
            foreach (GameObject go in Roots.ToArray())
            {
                if (!go.dontDestroyOnLoad && !go.isDestroyed)
                {
                    Lifecycle.DestroyNow(go);
                }
            }
            pendingDestroys.RemoveAll(p => p.target.isDestroyed);
            try
            {
                sceneBuilders[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                MonoBehaviour[] batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    EnsureStarted(mb);
                }
            }
        }

        private static void EnsureStarted(MonoBehaviour mb)
        {
            if (!mb.started && mb.isActiveAndEnabled)
            {
                mb.started = true;
                Messages.Call(mb, "Start");
            }
        }

        /// <summary>Calls Update (0), LateUpdate (1) or FixedUpdate (2) on active, enabled behaviours.</summary>
        private static void RunMessage(int which)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.isActiveAndEnabled)
                {
                    continue;
                }
                mb.BindActions();
                Action action = which == 0 ? mb.updateAction : which == 1 ? mb.lateUpdateAction : mb.fixedUpdateAction;
                if (action == null)
                {
                    continue;
                }
                EnsureStarted(mb);
                if (mb.isActiveAndEnabled)
                {
                    Messages.Run(action);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new PendingInvoke { owner = owner, methodName = methodName, due = Time.timeD + time });
        }

        /// <summary>Cancels the owner's invokes of that name, or all of them when name is null.</summary>
        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (methodName == null || i.methodName == methodName));
        }

        private static void RunInvokes()
        {
            List<PendingInvoke> due = new List<PendingInvoke>();
            foreach (PendingInvoke i in invokes)
            {
                if (Time.timeD >= i.due - 1e-6)
                {
                    due.Add(i);
                }
            }
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (PendingInvoke i in due)
            {
                if (!invokes.Remove(i) || i.owner.isDestroyed)
                {
                    continue;
                }
                Messages.Call(i.owner, i.methodName);
            }
        }

        internal static void QueueDestroy(Object obj, double due)
        {
            pendingDestroys.Add(new PendingDestroy { target = obj, due = due });
        }

        private static void RunDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                List<PendingDestroy> now = pendingDestroys.FindAll(p => Time.timeD >= p.due - 1e-6);
                if (now.Count == 0)
                {
                    return;
                }
                pendingDestroys.RemoveAll(p => now.Contains(p));
                foreach (PendingDestroy p in now)
                {
                    Lifecycle.DestroyNow(p.target);
                }
            }
        }
    }
}
