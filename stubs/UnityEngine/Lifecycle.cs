// Stand-in for Unity's message dispatch: Awake, OnEnable, OnDisable, OnDestroy and methods called by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // paramCount -1: any method of that name with no or one parameter, the parameterless one first
        internal static MethodInfo Find(Type type, string name, int paramCount)
        {
            string key = type.FullName + ":" + name + ":" + paramCount;
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (paramCount == n || (paramCount == -1 && n == 0))
                    {
                        found = m;
                        break;
                    }
                    if (paramCount == -1 && n == 1 && found == null)
                    {
                        found = m;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            cache[key] = found;
            return found;
        }

        internal static bool Send(Component target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, -1);
            if (m == null)
            {
                return false;
            }
            Call(target, m, m.GetParameters().Length == 1 ? new object[] { value } : new object[0]);
            return true;
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(m.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                PlayerLoop.Report(e.InnerException);
            }
            catch (ArgumentException e)
            {
                PlayerLoop.Report(e);
            }
        }

        // an animation event: the method of that name on each behaviour of the GameObject, its parameter from the event's text
        internal static void SendEvent(GameObject go, string name, string parameter)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed || !((MonoBehaviour)c).enabledValue)
                {
                    continue;
                }
                MethodInfo m = Find(c.GetType(), name, -1);
                if (m == null)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                object[] args = new object[ps.Length];
                if (ps.Length == 1)
                {
                    // The event's text is converted to the parameter type, while Unity's animation
                    // events carry separate float, int, string and object parameters and pass the
                    // one that matches the method's parameter type.
                    args[0] = parameter == null ? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) : Convert.ChangeType(parameter, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                }
                Call(c, m, args);
            }
        }

        internal static void Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m != null)
            {
                Call(target, m, new object[0]);
            }
        }
    }

    internal static class Lifecycle
    {
        private static int suspended;

        internal static void Suspend()
        {
            suspended++;
        }

        internal static void Resume(GameObject root)
        {
            suspended--;
            if (root != null)
            {
                Refresh(root);
            }
        }

        internal static Component Create(Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                throw new ArgumentException("Can't add component '" + type.Name + "' because it is abstract or not a component");
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return (Component)RuntimeHelpers.GetUninitializedObject(type);
            }
            return (Component)Activator.CreateInstance(type, true);
        }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                PlayerLoop.AddBehaviour(mb);
                Refresh(mb);
            }
        }

        internal static bool IsAsset(GameObject go)
        {
            return go.transform.root.gameObject.isAsset;
        }

        // Brings every behaviour under root to the state its activation asks for: Awake once when first
        // active, OnEnable/OnDisable when active-and-enabled changes, coroutines stopped when deactivated.
        internal static void Refresh(GameObject root)
        {
            if (suspended > 0 || IsAsset(root))
            {
                return;
            }
            foreach (GameObject go in new List<GameObject>(root.SelfAndDescendants()))
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Refresh(mb);
                    }
                }
            }
        }

        private static void Refresh(MonoBehaviour mb)
        {
            if (suspended > 0 || mb.destroyed || mb.gameObject == null || IsAsset(mb.gameObject))
            {
                return;
            }
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
                if (mb.destroyed)
                {
                    return;
                }
            }
            bool running = active && mb.enabledValue && mb.gameObject.activeInHierarchy;
            if (running && !mb.onEnabledState)
            {
                mb.onEnabledState = true;
                Messages.Call(mb, "OnEnable");
            }
            else if (!running && mb.onEnabledState)
            {
                mb.onEnabledState = false;
                Messages.Call(mb, "OnDisable");
            }
            if (!mb.gameObject.activeInHierarchy)
            {
                mb.StopAllCoroutines();
            }
        }

        internal static void Destroyed(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.onEnabledState)
                {
                    mb.onEnabledState = false;
                    Messages.Call(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
                PlayerLoop.CancelInvoke(mb, null);
                if (mb.awoken)
                {
                    Messages.Call(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
        }
    }
}
