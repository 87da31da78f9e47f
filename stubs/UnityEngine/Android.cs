// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass) and for the Android player's
// com.unity3d.player.UnityPlayer: a Java class name is looked up as the C# class of the same full name and
// called by reflection, so the plug-ins' Java classes can be plain C# replacements. No Java runs.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly object instance;
        internal readonly Type type;

        internal AndroidJavaObject(object instance, Type type)
        {
            this.instance = instance;
            this.type = type;
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        internal object Invoke(string methodName, object[] args)
        {
            object[] values = args.Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == values.Length);
            if (method == null) throw new MissingMethodException(type.FullName, methodName);
            try
            {
                return method.Invoke(method.IsStatic ? null : instance, values);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        internal static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return value == null ? default(T) : (T)(object)new AndroidJavaObject(value, value.GetType());
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, Find(className)) { }

        static Type Find(string className)
        {
            Type found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (found == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            return found;
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            return Wrap<T>(field.GetValue(null));
        }
    }
}

namespace com.unity3d.player
{
    /// <summary>The Android player's activity holder; the activity is a plain object.</summary>
    public class UnityPlayer
    {
        public static object currentActivity = new object();
    }
}
