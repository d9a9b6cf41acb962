// Plain stand-in for Unity's UnityEngine.Object: names, instance ids, Unity's null semantics
// (a destroyed object compares equal to null), Destroy at the end of the frame, DontDestroyOnLoad,
// Instantiate (through Cloner) and FindObjectOfType. There is no native side and no editor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. A destroyed object keeps existing as a C# object but
    /// compares equal to null and is false as a bool, as in Unity.
    /// </summary>
    public class Object
    {
        private static int nextInstanceId;

        private readonly int instanceId;
        private string objectName = "";

        /// <summary>Set once the object has been destroyed (then it is "null").</summary>
        internal bool isDestroyed;

        public Object()
        {
            instanceId = ++nextInstanceId;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value ?? "";
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.isDestroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return isDestroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys the object at the end of the frame once t game seconds have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj) || !Lifecycle.CanDestroy(obj))
            {
                return;
            }
            EngineLoop.QueueDestroy(obj, Time.timeD + Math.Max(0f, t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj) || !Lifecycle.CanDestroy(obj))
            {
                return;
            }
            Lifecycle.DestroyNow(obj);
        }

        /// <summary>Keeps a root GameObject (or the root holding a component) across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (IsNull(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation);
        }

        /// <summary>The first object of type T on an active GameObject of the scene, in root order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject root in EngineLoop.Roots)
            {
                T found = FindIn<T>(root);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static T FindIn<T>(GameObject go) where T : Object
        {
            if (go.isDestroyed || !go.activeSelf)
            {
                return null;
            }
            if (go is T)
            {
                return (T)(Object)go;
            }
            foreach (Component c in go.components)
            {
                if (c is T && !c.isDestroyed)
                {
                    return (T)(Object)c;
                }
            }
            foreach (Transform child in go.transform.children)
            {
                T found = FindIn<T>(child.gameObject);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    /// <summary>Thrown where Unity throws its own engine exception.</summary>
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
