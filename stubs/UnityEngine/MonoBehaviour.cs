// Plain stand-in for Unity's MonoBehaviour: the script base class with coroutines, Invoke and
// print. The engine calls its messages (Awake, Start, Update...) by name through Lifecycle and
// EngineLoop; nothing here is native.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base class of scripts; the engine finds their message methods by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnableSent;
        internal bool started;

        private bool actionsBound;
        internal Action updateAction;
        internal Action lateUpdateAction;
        internal Action fixedUpdateAction;

        /// <summary>Binds Update, LateUpdate and FixedUpdate once, on first use.</summary>
        internal void BindActions()
        {
            if (actionsBound)
            {
                return;
            }
            actionsBound = true;
            updateAction = Messages.Bind(this, "Update");
            lateUpdateAction = Messages.Bind(this, "LateUpdate");
            fixedUpdateAction = Messages.Bind(this, "FixedUpdate");
        }

        /// <summary>Runs the routine to its first yield now and then once per frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartRoutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            return StartRoutine(routine, methodName);
        }

        private Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (isDestroyed || !gameObjectRef.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return CoroutineRunner.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            CoroutineRunner.Stop(this, co => co.root == routine);
        }

        public void StopCoroutine(string methodName)
        {
            CoroutineRunner.Stop(this, co => co.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            CoroutineRunner.Stop(this, co => co == routine);
        }

        public void StopAllCoroutines()
        {
            CoroutineRunner.StopAll(this);
        }

        /// <summary>Calls the named method after time game seconds (scaled time).</summary>
        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName ?? "");
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>A data object outside the scene, created by Resources from a .asset file.</summary>
    public class ScriptableObject : Object
    {
        /// <summary>Creates an instance the way Unity's ScriptableObject.CreateInstance does.</summary>
        internal static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    /// <summary>Base of scripts attached to Animator states; the stand-in Animator never calls them.</summary>
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
