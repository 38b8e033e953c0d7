// Stand-in for Unity's Instantiate and scene loader: copies of object trees, and the references a scene built in the editor holds.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                return CloneAsset(original);
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Lifecycle.Suspend();
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> kv in map)
                {
                    Component from = kv.Key as Component;
                    if (from != null && !(from is Transform))
                    {
                        CopyComponent(from, (Component)kv.Value, map);
                    }
                }
                copy.name = source.name + "(Clone)";
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
                if (position.HasValue)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation.Value;
                }
                foreach (Object o in map.Values)
                {
                    if (o is Component && !(o is Transform))
                    {
                        Lifecycle.Added((Component)o);
                    }
                }
            }
            finally
            {
                Lifecycle.Resume(null);
            }
            Lifecycle.Refresh(copy);
            Object result;
            map.TryGetValue(original, out result);
            return result;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyEngineFields(original, copy, new Dictionary<Object, Object>());
            Serialization.CopyFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, true);
            go.activeSelfValue = source.activeSelfValue;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            Transform st = source.transform;
            Transform dt = go.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            RectTransform srt = st as RectTransform;
            RectTransform drt = dt as RectTransform;
            if (srt != null && drt != null)
            {
                drt.sizeDelta = srt.sizeDelta;
                drt.anchorMin = srt.anchorMin;
                drt.anchorMax = srt.anchorMax;
                drt.pivot = srt.pivot;
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component nc = Lifecycle.Create(c.GetType());
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                PlayerLoop.RemoveRoot(cc);
                cc.transform.parentValue = dt;
                dt.children.Add(cc.transform);
            }
            return go;
        }

        private static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
        {
            Behaviour b = from as Behaviour;
            if (b != null)
            {
                ((Behaviour)to).enabledValue = b.enabledValue;
            }
            CopyEngineFields(from, to, map);
            Serialization.CopyFields(from, to, map);
        }

        // engine components keep their state in plain fields: values and references are copied, the rest
        // (event listeners, caches) start anew as Unity's copies do
        private static void CopyEngineFields(object from, object to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t.Assembly != engine)
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    object v = f.GetValue(from);
                    if (ft.IsValueType || ft == typeof(string))
                    {
                        f.SetValue(to, v);
                    }
                    else if (typeof(Object).IsAssignableFrom(ft))
                    {
                        Object o = v as Object;
                        Object mapped;
                        f.SetValue(to, o != null && map.TryGetValue(o, out mapped) ? mapped : v);
                    }
                    else if (v is Events.UnityEventBase && f.GetValue(to) is Events.UnityEventBase)
                    {
                        ((Events.UnityEventBase)f.GetValue(to)).CopyPersistentCalls((Events.UnityEventBase)v, map);
                    }
                }
            }
        }
    }

    // The references a scene or prefab made in the editor would hold: a null field of a game script's type gets the
    // own object of that type among the given roots, any other object field a new child carrying that type, filled the same way.
    internal static class SceneFiller
    {
        // fields a data file sets to null: left empty in the editor, so not filled
        internal static readonly ConditionalWeakTable<Component, HashSet<string>> leftEmpty = new ConditionalWeakTable<Component, HashSet<string>>();

        internal static void Fill(List<GameObject> roots)
        {
            Fill(roots, roots);
        }

        /// <summary>
        /// Unity leaves an object field that nothing assigned as null; this fills each such null
        /// field of a game script instead, skipping names in leftEmpty, with the first component of
        /// that type under the roots when the type is a game script or Camera, or else with a new
        /// child of the script's object named after the field.
        /// </summary>
        internal static void Fill(List<GameObject> fillRoots, List<GameObject> roots)
        {
            Queue<Component> todo = new Queue<Component>();
            foreach (GameObject root in fillRoots)
            {
                foreach (Component c in root.GetComponentsInChildren<Component>(true))
                {
                    todo.Enqueue(c);
                }
            }
            while (todo.Count > 0)
            {
                Component c = todo.Dequeue();
                if (c is Transform || c.GetType().Assembly == typeof(Object).Assembly)
                {
                    continue;
                }
                HashSet<string> empty;
                leftEmpty.TryGetValue(c, out empty);
                foreach (FieldInfo f in Serialization.Fields(c.GetType()))
                {
                    Type t = f.FieldType;
                    if (!typeof(Object).IsAssignableFrom(t) || f.GetValue(c) as Object != null || empty != null && empty.Contains(f.Name))
                    {
                        continue;
                    }
                    Object found = Find(t, roots);
                    if (found == null)
                    {
                        // Unity never adds objects for empty fields; this child is kept only when
                        // the field wants a GameObject, a Transform or a concrete component type,
                        // and is destroyed otherwise.
                        GameObject child = new GameObject(f.Name, !c.gameObject.isAsset);
                        child.transform.SetParent(c.transform, false);
                        if (t == typeof(GameObject))
                        {
                            found = child;
                        }
                        else if (t == typeof(Transform) || t == typeof(RectTransform))
                        {
                            found = child.transform;
                        }
                        else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                        {
                            found = child.AddComponent(t);
                            todo.Enqueue((Component)found);
                        }
                        else
                        {
                            Object.DestroyImmediate(child);
                            continue;
                        }
                    }
                    f.SetValue(c, found);
                }
            }
        }

        private static Object Find(Type t, List<GameObject> roots)
        {
            bool shared = typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Object).Assembly || t == typeof(Camera);
            if (!shared)
            {
                return null;
            }
            foreach (GameObject root in roots)
            {
                foreach (GameObject go in root.SelfAndDescendants())
                {
                    Component c = go.GetComponent(t);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }
    }
}
