// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass). Each Java class that the
// game names is played by a small C# class marked [JavaClass("java.class.Name")] (see stubs/Android);
// static Java methods and fields are static C# members of the same name, instance methods are
// instance members. A class with no stand-in throws as a missing Java class does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public readonly string Name;
        public JavaClassAttribute(string name) { Name = name; }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        static Dictionary<string, Type> s_Classes;

        internal readonly Type m_Class;
        internal readonly object m_Instance;

        internal AndroidJavaObject(Type type, object instance)
        {
            m_Class = type;
            m_Instance = instance;
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Class = Lookup(className);
            m_Instance = Activator.CreateInstance(m_Class, args.Select(Unwrap).ToArray());
        }

        internal static Type Lookup(string className)
        {
            if (s_Classes == null)
            {
                s_Classes = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types)
                    {
                        var attr = t.GetCustomAttribute<JavaClassAttribute>();
                        if (attr != null) s_Classes[attr.Name] = t;
                    }
                }
            }
            Type type;
            if (!s_Classes.TryGetValue(className, out type))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return type;
        }

        static object Unwrap(object arg)
        {
            var o = arg as AndroidJavaObject;
            return o != null ? o.m_Instance ?? o : arg;
        }

        static object Wrap(object value, Type wanted)
        {
            if (wanted == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
                return new AndroidJavaObject(value.GetType(), value);
            if (value == null) return wanted.IsValueType ? Activator.CreateInstance(wanted) : null;
            return Convert.ChangeType(value, wanted);
        }

        object Invoke(string methodName, bool isStatic, object[] args)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var values = args.Select(Unwrap).ToArray();
            // Overloads are told apart only by parameter count, and the first match wins, unlike
            // Unity, which picks the Java method from a signature built from the argument types.
            var method = m_Class.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == values.Length);
            if (method == null)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method " + methodName + " in " + m_Class.Name);
            if (!isStatic && m_Instance == null)
                throw new AndroidJavaException("java.lang.NullPointerException: " + methodName + " called on a class");
            var ps = method.GetParameters();
            for (int i = 0; i < values.Length; i++)
                if (values[i] != null && !ps[i].ParameterType.IsInstanceOfType(values[i]))
                    values[i] = Convert.ChangeType(values[i], ps[i].ParameterType);
            try { return method.Invoke(isStatic ? null : m_Instance, values); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.ToString()); }
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, false, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Wrap(Invoke(methodName, false, args), typeof(T)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, true, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Wrap(Invoke(methodName, true, args), typeof(T)); }

        public T GetStatic<T>(string fieldName)
        {
            var member = m_Class.GetMember(fieldName, BindingFlags.Public | BindingFlags.Static).FirstOrDefault();
            if (member == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            var value = member is FieldInfo ? ((FieldInfo)member).GetValue(null) : ((PropertyInfo)member).GetValue(null);
            return (T)Wrap(value, typeof(T));
        }

        public T Get<T>(string fieldName)
        {
            var member = m_Class.GetMember(fieldName, BindingFlags.Public | BindingFlags.Instance).FirstOrDefault();
            if (member == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            var value = member is FieldInfo ? ((FieldInfo)member).GetValue(m_Instance) : ((PropertyInfo)member).GetValue(m_Instance);
            return (T)Wrap(value, typeof(T));
        }

        /// <summary>
        /// There is no JNI reference behind the object, so nothing is released, unlike Unity, where
        /// Dispose frees the object's global Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Lookup(className), null) { }
    }
}
