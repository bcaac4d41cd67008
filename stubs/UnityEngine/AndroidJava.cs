// Stands in for Unity's Android bridge: AndroidJavaObject/Class/Proxy calls reach the C# stand-ins of the Java classes (stubs/Android), found by Java class name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static Dictionary<string, Type> classes;
        internal Type type;
        internal object obj;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = FindClass(className);
            obj = Invoke(type.GetConstructors(), null, className, args);
        }

        internal AndroidJavaObject(Type type, object obj)
        {
            this.type = type;
            this.obj = obj;
        }

        internal static Type FindClass(string name)
        {
            if (classes == null)
            {
                classes = typeof(AndroidJavaObject).Assembly.GetTypes()
                    .Where(t => t.GetCustomAttribute<Android.JavaAttribute>() != null)
                    .ToDictionary(t => t.GetCustomAttribute<Android.JavaAttribute>().Name);
            }
            if (!classes.TryGetValue(name, out Type t))
            {
                throw new Exception("java.lang.ClassNotFoundException: " + name);
            }
            return t;
        }

        internal static AndroidJavaObject Wrap(object o)
        {
            return o == null ? null : o as AndroidJavaObject ?? new AndroidJavaObject(o.GetType(), o);
        }

        // Java objects go to the stand-in unwrapped and come back wrapped; numbers convert as JNI does.
        internal static object Convert(object a, Type t)
        {
            if (a is AndroidJavaObject j && !t.IsInstanceOfType(a))
            {
                a = j.obj;
            }
            if (a == null || t.IsInstanceOfType(a))
            {
                return a;
            }
            if (t == typeof(AndroidJavaObject))
            {
                return Wrap(a);
            }
            return System.Convert.ChangeType(a, t);
        }

        internal static object Invoke(IEnumerable<MethodBase> methods, object target, string name, object[] args)
        {
            args = args ?? new object[0];
            // The first overload, in reflection order, that has the right number of parameters and
            // whose arguments convert is the one called. Unity picks the Java method by a
            // signature built from the argument types, so with overloads the two can differ.
            foreach (MethodBase m in methods.Where(m => m.GetParameters().Length == args.Length))
            {
                object[] converted;
                try
                {
                    converted = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                }
                catch (Exception e) when (e is InvalidCastException || e is FormatException)
                {
                    continue;
                }
                try
                {
                    return m is ConstructorInfo c ? c.Invoke(converted) : m.Invoke(target, converted);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            throw new Exception("java.lang.NoSuchMethodError: " + name + " with " + args.Length + " arguments");
        }

        object CallMethod(bool isStatic, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            return Invoke(type.GetMethods(flags).Where(m => m.Name == methodName), isStatic ? null : obj, methodName, args);
        }

        static T Result<T>(object r)
        {
            return (T)Convert(r, typeof(T));
        }

        MemberInfo Member(string fieldName, bool isStatic)
        {
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // A public C# property counts as a field here; Unity's Get, Set and GetStatic reach
            // Java fields only.
            MemberInfo m = (MemberInfo)type.GetField(fieldName, flags) ?? type.GetProperty(fieldName, flags);
            return m ?? throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
        }

        FieldType GetValue<FieldType>(string fieldName, bool isStatic)
        {
            MemberInfo m = Member(fieldName, isStatic);
            object target = isStatic ? null : obj;
            return Result<FieldType>(m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target));
        }

        void SetValue<FieldType>(string fieldName, FieldType val, bool isStatic)
        {
            MemberInfo m = Member(fieldName, isStatic);
            object target = isStatic ? null : obj;
            if (m is FieldInfo f)
            {
                f.SetValue(target, Convert(val, f.FieldType));
            }
            else
            {
                ((PropertyInfo)m).SetValue(target, Convert(val, ((PropertyInfo)m).PropertyType));
            }
        }

        public void Call(string methodName, params object[] args) { CallMethod(false, methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Result<ReturnType>(CallMethod(false, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { CallMethod(true, methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Result<ReturnType>(CallMethod(true, methodName, args)); }
        public void Set<FieldType>(string fieldName, FieldType val) { SetValue(fieldName, val, false); }
        public FieldType GetStatic<FieldType>(string fieldName) { return GetValue<FieldType>(fieldName, true); }
        /// <summary>
        /// Only the reference held here is cleared; Unity's Dispose releases the JNI global
        /// reference to the Java object.
        /// </summary>
        public void Dispose() { obj = null; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;

        public AndroidJavaProxy(string javaInterface)
        {
            javaInterfaceName = javaInterface;
        }

        /// Called by the Java side; like Unity's bridge, runs the C# method of the same name.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            IEnumerable<MethodBase> methods = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == methodName);
            if (!methods.Any())
            {
                throw new Exception("No such proxy method: " + javaInterfaceName + "." + methodName);
            }
            return AndroidJavaObject.Wrap(AndroidJavaObject.Invoke(methods, this, methodName, args));
        }
    }
}
