// Plain stand-in for Unity's GameObject: a name, a layer, a tag, an active flag, a Transform and a
// list of components. Adding components and activation send Awake/OnEnable/OnDisable as Unity does
// (through Lifecycle). Prefab assets loaded by Resources are GameObjects outside any scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A node of the scene (or of a prefab asset). New GameObjects become scene roots, unless
    /// created while Resources builds an asset.
    /// </summary>
    public sealed class GameObject : Object
    {
        /// <summary>Components in order of addition; the Transform is first.</summary>
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        private readonly Transform transformRef;
        private int layerValue;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = EngineLoop.buildingAssets > 0;
            transformRef = new Transform();
            transformRef.gameObjectRef = this;
            components.Add(transformRef);
            if (!isAsset)
            {
                EngineLoop.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return transformRef; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return layerValue; }
            set { layerValue = value; }
        }

        public string tag
        {
            get { return tagValue; }
            set { tagValue = value ?? "Untagged"; }
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        /// <summary>True when this object and all its parents are active and it is in the scene.</summary>
        public bool activeInHierarchy
        {
            get { return !isAsset && ActiveChain; }
        }

        /// <summary>activeSelf of this object and every parent (prefab assets included).</summary>
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = transformRef; t != null; t = t.parentRef)
                {
                    if (!t.gameObjectRef.activeFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value || isDestroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            activeFlag = value;
            bool after = activeInHierarchy;
            if (before != after)
            {
                Lifecycle.SetHierarchyActive(this, after);
            }
        }

        /// <summary>Finds an active scene object by name, or by a path "root/child/..." from a root.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.IndexOf('/') >= 0)
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in EngineLoop.Roots)
                {
                    if (root.name != parts[0] || !root.activeSelf)
                    {
                        continue;
                    }
                    Transform t = root.transform;
                    for (int i = 1; i < parts.Length && t != null; i++)
                    {
                        t = t.FindDirect(parts[i], true);
                    }
                    if (t != null)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject root in EngineLoop.Roots)
            {
                GameObject found = FindActiveByName(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindActiveByName(GameObject go, string name)
        {
            if (!go.activeFlag || go.isDestroyed)
            {
                return null;
            }
            if (go.name == name)
            {
                return go;
            }
            foreach (Transform child in go.transformRef.children)
            {
                GameObject found = FindActiveByName(child.gameObjectRef, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component (and the ones its [RequireComponent] names); Awake/OnEnable run at once when active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform))
            {
                return transformRef;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = Lifecycle.CreateComponent(this, componentType);
            if (activeInHierarchy)
            {
                Lifecycle.AwakeAndEnable(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(this, list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>Components of this object and its descendants, depth first; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            if (includeInactive || ActiveChain)
            {
                Collect(this, list, includeInactive, false);
            }
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> list, bool includeInactive, bool selfOnly)
        {
            foreach (Component c in go.components)
            {
                if (c is T && !c.isDestroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            if (selfOnly)
            {
                return;
            }
            foreach (Transform child in go.transformRef.children)
            {
                if (includeInactive || child.gameObjectRef.activeFlag)
                {
                    Collect(child.gameObjectRef, list, includeInactive, false);
                }
            }
        }

        /// <summary>The first T on this object or a parent, looking at active objects only.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                GameObject go = t.gameObjectRef;
                if (!go.ActiveChain)
                {
                    continue;
                }
                Component c = go.GetComponent(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object; a missing receiver is ignored.</summary>
        public void SendMessage(string methodName)
        {
            Messages.SendToObject(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.SendToObject(this, methodName, value, true);
        }
    }
}
