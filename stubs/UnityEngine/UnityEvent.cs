// Stand-in for UnityEngine.Events.UnityEvent and UnityAction: listeners added at run time, called in order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private readonly List<Delegate> listeners = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                listeners.Add(call);
            }
        }

        protected void RemoveCall(Delegate call)
        {
            listeners.RemoveAll(d => d.Equals(call));
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        protected Delegate[] Calls()
        {
            return listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
