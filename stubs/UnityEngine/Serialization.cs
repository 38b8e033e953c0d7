// Stand-in for Unity's serializer: which fields it keeps, the values its loader gives them, and copies for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }

    internal static class Serialization
    {
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        private const int MaxDepth = 7;

        // the instance fields Unity serializes: public or [SerializeField], not [NonSerialized], of a type it can keep
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> result;
            if (fieldCache.TryGetValue(type, out result))
            {
                return result;
            }
            result = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                    {
                        continue;
                    }
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                    {
                        result.Add(f);
                    }
                }
            }
            fieldCache[type] = result;
            return result;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }
            return IsElement(t);
        }

        private static bool IsElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType)
            {
                return true;
            }
            return IsSerializableClass(t);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return !t.IsPrimitive && !t.IsEnum && !t.IsArray && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(t);
        }

        // what Unity's loader gives a new object: null arrays and lists empty, null strings empty,
        // null fields of serializable classes a new instance filled the same way
        internal static void FillDefaults(object target)
        {
            FillDefaults(target, 0);
        }

        private static void FillDefaults(object target, int depth)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object value = f.GetValue(target);
                Type t = f.FieldType;
                if (value == null)
                {
                    if (t == typeof(string))
                    {
                        f.SetValue(target, string.Empty);
                    }
                    else if (t.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                    }
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(target, Activator.CreateInstance(t));
                    }
                    else if (IsSerializableClass(t) && depth < MaxDepth)
                    {
                        object inner = New(t);
                        FillDefaults(inner, depth + 1);
                        f.SetValue(target, inner);
                    }
                }
                else if (IsSerializableClass(t))
                {
                    FillDefaults(value, depth + 1);
                }
                else if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Assembly != typeof(Object).Assembly)
                {
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        // as Unity's loader makes a serialized object: through its parameterless constructor, or without one when it has none
        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        // copies the serialized fields of source onto target, as Instantiate does; references to objects
        // inside the copied tree are pointed at their copies through map
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, 0));
            }
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if (o != null)
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            if (value is Object)
            {
                return null;
            }
            Type t = value.GetType();
            if (t.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    dst.SetValue(CopyValue(src.GetValue(i), t.GetElementType(), map, depth), i);
                }
                return dst;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(t);
                foreach (object item in src)
                {
                    dst.Add(CopyValue(item, t.GetGenericArguments()[0], map, depth));
                }
                return dst;
            }
            if ((IsSerializableClass(t) || (t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Assembly != typeof(Object).Assembly)) && depth < MaxDepth)
            {
                object copy = New(t);
                foreach (FieldInfo f in Fields(t))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
                }
                return copy;
            }
            return value;
        }
    }
}
