// Plain stand-in for Unity's script lifecycle: creating components, Awake/OnEnable/OnDisable on
// activation, OnDestroy on destruction, and calling messages by name through reflection on any
// public or non-public instance method, catching and logging what they throw as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Component creation, activation and destruction, with the messages they send.</summary>
    internal static class Lifecycle
    {
        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            c.gameObjectRef = go;
            go.components.Add(c);
            EngineLoop.Register(c);
            return c;
        }

        /// <summary>Awake (once) and then OnEnable when the behaviour is enabled, on an active object.</summary>
        internal static void AwakeAndEnable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.isDestroyed || !mb.gameObjectRef.activeInHierarchy)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.onEnableSent && !mb.isDestroyed && mb.gameObjectRef.activeInHierarchy)
            {
                mb.onEnableSent = true;
                EngineLoop.pendingStarts.Add(mb);
                Messages.Call(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (mb.onEnableSent)
            {
                mb.onEnableSent = false;
                Messages.Call(mb, "OnDisable");
            }
        }

        /// <summary>Sends the activation messages through the subtree after its activeInHierarchy changed.</summary>
        internal static void SetHierarchyActive(GameObject go, bool active)
        {
            if (go.isDestroyed)
            {
                return;
            }
            if (active)
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                foreach (Component c in go.components.ToArray())
                {
                    AwakeAndEnable(c);
                }
            }
            else
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.isDestroyed)
                    {
                        Disable(mb);
                        CoroutineRunner.StopAll(mb);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObjectRef.activeFlag)
                {
                    SetHierarchyActive(child.gameObjectRef, active);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.isDestroyed || mb.gameObjectRef == null || !mb.gameObjectRef.activeInHierarchy)
            {
                return;
            }
            if (mb.enabledFlag)
            {
                AwakeAndEnable(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        internal static bool CanDestroy(Object obj)
        {
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed.");
                return false;
            }
            GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
            if ((object)go != null && go.isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return false;
            }
            return true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                Transform t = go.transform;
                if (t.parentRef != null)
                {
                    t.parentRef.children.Remove(t);
                }
                else
                {
                    EngineLoop.roots.Remove(go);
                }
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                DestroyComponent(c);
                c.gameObjectRef.components.Remove(c);
                return;
            }
            obj.isDestroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyGameObject(child.gameObjectRef);
            }
            go.isDestroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.isDestroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                if (mb.awoken)
                {
                    Messages.Call(mb, "OnDestroy");
                }
                CoroutineRunner.StopAll(mb);
                EngineLoop.CancelInvokes(mb, null);
            }
            c.isDestroyed = true;
        }
    }

    /// <summary>Finds and calls message methods by name, as Unity's SendMessage and event calls do.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The most derived instance method of that name (taking one argument when asked), or null.</summary>
        internal static MethodInfo Find(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo fallback = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == (withArg ? 1 : 0))
                    {
                        found = m;
                        break;
                    }
                    if (n <= 1)
                    {
                        fallback = m;
                    }
                }
                found = found ?? fallback;
                if (found != null)
                {
                    break;
                }
            }
            cache[key] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour mb, string name)
        {
            return Call(mb, name, null, false);
        }

        /// <summary>Calls the message; an IEnumerator result is started as a coroutine; exceptions are logged.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo m = Find(mb.GetType(), name, hasArg);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { hasArg ? arg : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try
            {
                IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": " + e.Message);
            }
            return true;
        }

        /// <summary>Sends to every MonoBehaviour of the object, enabled or not.</summary>
        internal static void SendToObject(GameObject go, string name, object arg, bool hasArg)
        {
            if (go == null)
            {
                return;
            }
            // A missing receiver is silently skipped in this stub, both when a component lacks the
            // method and when none of them has it. Unity's SendMessage instead uses
            // RequireReceiver by default and logs an error when no component on the object handles
            // the message.
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.isDestroyed)
                {
                    Call(mb, name, arg, hasArg);
                }
            }
        }

        /// <summary>A cached delegate for a parameterless void message, or null when the type has none.</summary>
        internal static Action Bind(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, false);
            if (m == null)
            {
                return null;
            }
            if (m.ReturnType == typeof(void) && m.GetParameters().Length == 0)
            {
                return (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
            }
            return () => Call(mb, name);
        }

        /// <summary>Runs a bound message, logging an exception it throws and going on.</summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
