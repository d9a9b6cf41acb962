// Plain stand-in for Unity's Component and Behaviour: a component belongs to one GameObject and
// forwards the lookups to it. Behaviour.enabled sends OnEnable/OnDisable to MonoBehaviours.
using System;

namespace UnityEngine
{
    /// <summary>Something attached to a GameObject; its name and tag are the GameObject's.</summary>
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject
        {
            get { return gameObjectRef; }
        }

        public Transform transform
        {
            get { return gameObjectRef == null ? null : gameObjectRef.transform; }
        }

        public string tag
        {
            get { return gameObjectRef.tag; }
            set { gameObjectRef.tag = value; }
        }

        internal override string GetName()
        {
            return gameObjectRef == null ? base.GetName() : gameObjectRef.name;
        }

        internal override void SetName(string value)
        {
            if (gameObjectRef == null)
            {
                base.SetName(value);
            }
            else
            {
                gameObjectRef.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return gameObjectRef.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObjectRef.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectRef.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectRef.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectRef.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            gameObjectRef.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            gameObjectRef.SendMessage(methodName, value);
        }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        [SerializeField]
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                Lifecycle.EnabledChanged(this);
            }
        }

        /// <summary>Enabled and on an active scene object.</summary>
        internal bool isActiveAndEnabled
        {
            // This is internal in this stub, so scripts cannot read it. In Unity,
            // Behaviour.isActiveAndEnabled is public.
            get { return enabledFlag && !isDestroyed && gameObjectRef != null && gameObjectRef.activeInHierarchy; }
        }
    }
}
