// Stand-in for Unity's UnityEngine.Events: UnityEvent with listeners added at run time (kept in a
// [NonSerialized] list, so a copied object starts with none) and the persistent ones a view wires
// (a method sent to a target object, copied with it), and the UnityAction delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A listener wired in the view: the method sent to the target's components, with its constant argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string method;
        public int argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        readonly List<Delegate> listeners = new List<Delegate>();
        [SerializeField]
        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        internal void AddPersistent(PersistentCall call)
        {
            persistentCalls.Add(call);
        }

        protected void Add(Delegate call)
        {
            if (call != null)
                listeners.Add(call);
        }

        protected void Remove(Delegate call)
        {
            listeners.Remove(call);
        }

        /// <summary>Calls the view's listeners, then each one added, in order; one that throws is reported and the rest still run.</summary>
        protected void Call(params object[] args)
        {
            foreach (PersistentCall call in persistentCalls)
                call.target.SendMessage(call.method, call.argument);
            foreach (Delegate call in listeners.ToArray())
            {
                try
                {
                    call.DynamicInvoke(args);
                }
                catch (Exception e)
                {
                    EngineLoop.Report(e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Call();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) => Call(arg0, arg1);
    }
}
