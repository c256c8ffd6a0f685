// Stand-in for Unity's Java bridge: a class name is resolved to a C# class of the stubs (see
// stubs/Android), and calls go to its members by name, as JNI would find the Java ones.
using System;
using System.Reflection;

namespace UnityEngine {
    public class AndroidJavaException : Exception {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable {
        /// <summary>Handles not yet disposed, as JNI references held until Dispose.</summary>
        public static int openReferences;
        readonly object target;
        protected readonly Type type;

        internal AndroidJavaObject(object target, Type type) { this.target = target; this.type = type; openReferences++; }
        public void Dispose() { openReferences--; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

        object Invoke(string methodName, object[] args) {
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance))
                ?? throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className)
            : base(null, Type.GetType(className) ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className)) { }

        public T GetStatic<T>(string fieldName) {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)
                ?? throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            object value = field.GetValue(null);
            return value == null || value is T ? (T)value : (T)(object)new AndroidJavaObject(value, value.GetType());
        }
    }
}
