// Stand-in for the Unity engine: the Android bridge, answered by C# classes that stand in for the Java classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// Starts with the launcher's classes (Android/Launcher.cs).
        static readonly Dictionary<string, Type> s_Classes = new Dictionary<string, Type>(Android.Launcher.Classes);
        static readonly HashSet<string> s_Logged = new HashSet<string>();
        readonly string m_ClassName;
        readonly Type m_Type;
        readonly object m_Instance;

        /// Plugs in the C# class that answers for a Java class: its static members answer CallStatic/GetStatic, its
        /// instances (made by `new AndroidJavaObject(className, args)`) answer Call. Without this, a class whose full
        /// name is the Java name ('$' read as '+') is found by itself; with neither, calls answer the default value.
        public static void Register(string javaClassName, Type type) { lock (s_Classes) s_Classes[javaClassName] = type; }

        public AndroidJavaObject(string className, params object[] args) : this(className, Find(className), null)
        {
            if (m_Type != null) m_Instance = Activator.CreateInstance(m_Type, args.Select(a => a is AndroidJavaObject j ? j.m_Instance : a).ToArray());
            else Missing("<init>");
        }

        internal AndroidJavaObject(string className, Type type, object instance) { m_ClassName = className; m_Type = type; m_Instance = instance; }

        internal static Type Find(string className)
        {
            lock (s_Classes)
            {
                Type type;
                if (!s_Classes.TryGetValue(className, out type))
                    s_Classes[className] = type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className.Replace('$', '+'))).FirstOrDefault(t => t != null);
                return type;
            }
        }

        public void Call(string methodName, params object[] args) { Invoke(false, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(false, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(true, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(true, methodName, args)); }

        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            FieldInfo field = m_Type?.GetField(fieldName, flags);
            PropertyInfo property = m_Type?.GetProperty(fieldName, flags);
            if (field == null && property == null) { Missing(fieldName); return default(T); }
            return Result<T>(field != null ? field.GetValue(null) : property.GetValue(null));
        }

        /// <summary>
        /// Empty: there is no Java reference to release, unlike Unity, which frees its global
        /// reference here.
        /// </summary>
        public void Dispose() { }

        object Invoke(bool isStatic, string methodName, object[] args)
        {
            MethodInfo method = null;
            if (m_Type != null && (isStatic || m_Instance != null))
                method = m_Type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance))
                    .Where(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                    .OrderByDescending(m => m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok))
                    .FirstOrDefault();
            // A missing class or method logs once per class and member and answers null, where
            // Unity throws an AndroidJavaException.
            if (method == null) { Missing(methodName); return null; }
            object[] passed = method.GetParameters().Zip(args, (p, a) => Argument(a, p.ParameterType)).ToArray();
            return method.Invoke(isStatic ? null : m_Instance, BindingFlags.DoNotWrapExceptions, null, passed, null);
        }

        static object Argument(object a, Type type)
        {
            if (a is AndroidJavaObject j && !type.IsInstanceOfType(a)) a = j.m_Instance;
            return a == null || type.IsInstanceOfType(a) ? a : Convert.ChangeType(a, type);
        }

        static T Result<T>(object r)
        {
            if (r == null) return default(T);
            if (r is T t) return t;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(r.GetType().FullName, r.GetType(), r);
            return (T)Convert.ChangeType(r, typeof(T));
        }

        void Missing(string member)
        {
            lock (s_Logged)
                if (s_Logged.Add(m_ClassName + "." + member)) Debug.Log("[Android] no stand-in for " + m_ClassName + "." + member + "; answering the default value");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, Find(className), null) { }
    }
}
