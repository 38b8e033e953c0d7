// Stand-in for Unity's Android Java bridge: there is no Java here, a Java class name reaches the .NET class of the same full name (stubs/Plugins).
using System;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        internal readonly object target;
        internal Type type;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = AndroidJavaClass.FindClass(className);
            target = Activator.CreateInstance(type, args);
        }

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = type.GetField(fieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            object value = f != null ? f.GetValue(null) : type.GetProperty(fieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
            return Wrap<T>(value);
        }

        public T Get<T>(string fieldName)
        {
            return Wrap<T>(type.GetField(fieldName).GetValue(target));
        }

        private static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(value, value.GetType());
            }
            return (T)value;
        }

        private object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public))
            {
                // A method is picked by name and argument count alone, the first in reflection
                // order, and Call and CallStatic both accept static and instance methods; Unity
                // picks the Java method by a signature built from the argument types.
                if (m.Name == methodName && m.GetParameters().Length == args.Length)
                {
                    try
                    {
                        return m.Invoke(m.IsStatic ? null : target, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw new AndroidJavaException(e.InnerException.Message);
                    }
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " in " + type.FullName);
        }

        /// <summary>
        /// Does nothing in this stub, where Unity's Dispose releases the reference it holds to the
        /// Java object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base((object)null, FindClass(className))
        {
        }

        internal static Type FindClass(string className)
        {
            try
            {
                Assembly.Load("Plugins");
            }
            catch (Exception)
            {
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.IsDynamic ? null : asm.GetType(className, false);
                if (t != null)
                {
                    return t;
                }
            }
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }
}
