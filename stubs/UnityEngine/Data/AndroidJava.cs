// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy). There is no Java VM:
// the host registers a handler for each Java class name, and every call, field read or write on an object of that
// class goes to it as (member name, arguments) -> result. A class with no handler throws AndroidJavaException.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, Func<string, object[], object>> _handlers = new Dictionary<string, Func<string, object[], object>>();

        /// <summary>
        /// Sets the handler for a Java class (null removes it). For a Set, args holds the new value.
        /// </summary>
        public static void Register(string className, Func<string, object[], object> handler)
        {
            lock (_handlers)
            {
                if (handler == null) _handlers.Remove(className);
                else _handlers[className] = handler;
            }
        }

        public string className { get; private set; }

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { Send(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return As<T>(Send(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Send(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Send(methodName, args)); }
        public T Get<T>(string fieldName) { return As<T>(Send(fieldName, new object[0])); }
        public void Set<T>(string fieldName, T val) { Send(fieldName, new object[] { val }); }
        public T GetStatic<T>(string fieldName) { return As<T>(Send(fieldName, new object[0])); }
        public void SetStatic<T>(string fieldName, T val) { Send(fieldName, new object[] { val }); }

        public void Dispose() { }

        object Send(string member, object[] args)
        {
            Func<string, object[], object> handler;
            lock (_handlers) _handlers.TryGetValue(className, out handler);
            if (handler == null) throw new AndroidJavaException("no Java class " + className + " (calling " + member + ")");
            return handler(member, args ?? new object[0]);
        }

        static T As<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T) return (T)value;
            return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>
    /// A C# object standing for a Java interface: the host calls Invoke to deliver the Java side's call.
    /// </summary>
    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.Name == methodName && m.GetParameters().Length == args.Length)
                    return m.Invoke(this, args) as AndroidJavaObject;
            throw new AndroidJavaException("No such proxy method: " + GetType().Name + "." + methodName);
        }
    }
}
