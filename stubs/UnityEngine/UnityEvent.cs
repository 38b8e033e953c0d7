// Stand-in for UnityEngine.Events.UnityEvent and UnityAction: the calls set in the editor (data), then listeners added at run time, called in order by Invoke.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Unity keeps a persistent call's fixed argument as a typed value, but this stub keeps it as a
    /// string and converts it with Convert.ChangeType in the invariant culture. That conversion
    /// runs outside the try, so a string that does not convert to the parameter type throws out of
    /// Invoke.
    /// </summary>
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // a call set in the editor: a method by name on the target object (a GameObject's first component that has it), with an optional fixed argument
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    public abstract class UnityEventBase
    {
        private readonly List<Delegate> listeners = new List<Delegate>();
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        internal void CopyPersistentCalls(UnityEventBase from, Dictionary<Object, Object> map)
        {
            persistentCalls = new List<PersistentCall>();
            foreach (PersistentCall call in from.persistentCalls)
            {
                Object target;
                if (call.target == null || !map.TryGetValue(call.target, out target))
                {
                    target = call.target;
                }
                persistentCalls.Add(new PersistentCall { target = target, methodName = call.methodName, argument = call.argument });
            }
        }

        protected void InvokePersistent(object dynamicArg, bool hasArg)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                List<object> targets = new List<object>();
                if (call.target is GameObject)
                {
                    // Unity binds a persistent call to the method on the stored target itself, so
                    // a GameObject target calls GameObject methods. This stub searches the
                    // GameObject's components instead.
                    targets.AddRange(((GameObject)call.target).GetComponents<Component>());
                }
                else
                {
                    targets.Add(call.target);
                }
                foreach (object t in targets)
                {
                    MethodInfo m = FindMethod(t.GetType(), call.methodName);
                    if (m == null)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = new object[ps.Length];
                    if (ps.Length == 1)
                    {
                        args[0] = call.argument != null ? Convert.ChangeType(call.argument, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) : (hasArg ? dynamicArg : null);
                    }
                    try
                    {
                        m.Invoke(t, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        PlayerLoop.Report(e.InnerException);
                    }
                    break;
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name == name && m.GetParameters().Length <= 1)
                {
                    return m;
                }
            }
            return null;
        }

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
            InvokePersistent(null, false);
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
            InvokePersistent(arg0, true);
            foreach (Delegate d in Calls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
