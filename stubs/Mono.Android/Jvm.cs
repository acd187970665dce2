// Stand-in for the Java VM under Xamarin.Android's runtime: Java objects are C# objects held in a
// table of handles, and Java classes are the C# classes marked [JavaClass] in this assembly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Android.Runtime;
using Java.Interop;

namespace Android.Runtime
{
    /// <summary>
    /// Marks a C# class that stands for a Java class, by its JNI name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Gives the JNI signature of a static method or field of a stand-in Java class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Field)]
    public sealed class JavaMemberAttribute : Attribute
    {
        public JavaMemberAttribute(string signature)
        {
            Signature = signature;
        }

        public string Signature { get; }
    }

    static class Jvm
    {
        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, object> refs = new Dictionary<IntPtr, object>();
        static readonly Dictionary<object, IJavaObject> wrappers = new Dictionary<object, IJavaObject>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, Type> classes = typeof(Jvm).Assembly.GetTypes()
            .Where(t => t.GetCustomAttribute<JavaClassAttribute>() != null)
            .ToDictionary(t => t.GetCustomAttribute<JavaClassAttribute>().Name);
        static long next;

        public static IntPtr NewRef(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            lock (gate) {
                var handle = new IntPtr(++next);
                refs[handle] = value;
                return handle;
            }
        }

        public static object Deref(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (gate) {
                if (!refs.TryGetValue(handle, out var value))
                    throw new ArgumentException("JNI DETECTED ERROR: use of deleted or invalid reference 0x" + handle.ToString("x"));
                return value;
            }
        }

        public static void Release(IntPtr handle, JniHandleOwnership transfer)
        {
            if (transfer == JniHandleOwnership.DoNotTransfer || handle == IntPtr.Zero)
                return;
            lock (gate)
                refs.Remove(handle);
        }

        public static Type FindClass(string name)
        {
            if (!classes.TryGetValue(name, out var type))
                throw new Java.Lang.Throwable("java.lang.NoClassDefFoundError: " + name);
            return type;
        }

        /// <summary>
        /// Finds a static method or field by its name and exact JNI signature, as Java does.
        /// </summary>
        public static MemberInfo Member(IntPtr jclass, string name, string sig, bool field)
        {
            var type = (Type)Deref(jclass);
            var member = type.GetMembers(BindingFlags.Public | BindingFlags.Static)
                .Where(m => m.Name == name && (m is FieldInfo) == field && m.GetCustomAttribute<JavaMemberAttribute>()?.Signature == sig)
                .FirstOrDefault();
            if (member == null)
                throw new Java.Lang.Throwable((field ? "java.lang.NoSuchFieldError: " : "java.lang.NoSuchMethodError: ") + type.GetCustomAttribute<JavaClassAttribute>().Name + "." + name + sig);
            return member;
        }

        public static FieldInfo Field(IntPtr jfieldID)
        {
            return (FieldInfo)Deref(jfieldID);
        }

        /// <summary>
        /// Calls a stand-in Java method; each argument must be of the kind its signature names.
        /// </summary>
        public static object Call(IntPtr jmethod, JValue[] args)
        {
            var method = (MethodInfo)Deref(jmethod);
            var kinds = ParameterKinds(method.GetCustomAttribute<JavaMemberAttribute>().Signature);
            if (kinds.Count != args.Length)
                throw new Java.Lang.Throwable("JNI DETECTED ERROR: " + method.Name + " takes " + kinds.Count + " arguments, not " + args.Length);
            var values = new object[args.Length];
            for (int i = 0; i < args.Length; i++) {
                var expected = kinds[i] == 'L' ? typeof(IntPtr) : Primitives[kinds[i]];
                if (args[i].Value?.GetType() != expected)
                    throw new Java.Lang.Throwable("JNI DETECTED ERROR: argument " + i + " of " + method.Name + " is not a " + expected.Name);
                values[i] = kinds[i] == 'L' ? Deref((IntPtr)args[i].Value) : args[i].Value;
            }
            try {
                return method.Invoke(null, values);
            }
            catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static readonly Dictionary<char, Type> Primitives = new Dictionary<char, Type> {
            { 'Z', typeof(bool) }, { 'B', typeof(sbyte) }, { 'I', typeof(int) }, { 'J', typeof(long) }, { 'F', typeof(float) }
        };

        static List<char> ParameterKinds(string sig)
        {
            var kinds = new List<char>();
            for (int i = 1; sig[i] != ')'; i++) {
                while (sig[i] == '[')
                    i++;
                if (sig[i] == 'L')
                    i = sig.IndexOf(';', i);
                kinds.Add(sig[i] == ';' || sig[i - 1] == '[' ? 'L' : sig[i]);
            }
            return kinds;
        }

        /// <summary>
        /// Gives the managed wrapper of a Java object: the one it already has, else a new one of the
        /// type that the binding's registrations map its class to.
        /// </summary>
        public static IJavaObject Wrap(object peer, Type target)
        {
            if (peer == null)
                return null;
            if (peer is IJavaObject own)
                return own;
            lock (gate) {
                if (wrappers.TryGetValue(peer, out var wrapper))
                    return wrapper;
            }
            var mapped = TypeManager.GetJavaToManagedType(peer.GetType().GetCustomAttribute<JavaClassAttribute>()?.Name);
            var type = mapped != null && target.IsAssignableFrom(mapped) ? mapped : target;
            return (IJavaObject)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { NewRef(peer), JniHandleOwnership.TransferLocalRef }, null);
        }

        public static void Bind(object peer, IJavaObject wrapper)
        {
            lock (gate)
                wrappers[peer] = wrapper;
        }
    }
}
