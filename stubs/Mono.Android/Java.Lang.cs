// Stand-in for Xamarin.Android's runtime (Java.Lang, Java.Interop, Android.Content, Android.Locations):
// the managed wrappers of Java objects, and the type registrations of binding assemblies.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject
    {
        /// <summary>
        /// An object made on the managed side is its own Java object.
        /// </summary>
        protected Object()
        {
            // Xamarin's constructor instead makes a new Java instance through JNI.
            Handle = Jvm.NewRef(this);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            var peer = Jvm.Deref(handle);
            Handle = Jvm.NewRef(peer);
            Jvm.Bind(peer, this);
            Jvm.Release(handle, transfer);
        }

        public IntPtr Handle { get; }

        protected virtual IntPtr ThresholdClass {
            get { return IntPtr.Zero; }
        }

        protected virtual Type ThresholdType {
            get { return typeof(Object); }
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            var wrapper = (T)Jvm.Wrap(Jvm.Deref(handle), typeof(T));
            Jvm.Release(handle, transfer);
            return wrapper;
        }

        /// <summary>
        /// Xamarin's ToString calls the Java object's toString(); here it gives the peer's
        /// ToString, or the wrapper type's full name when the wrapper is its own peer.
        /// </summary>
        public override string ToString()
        {
            var peer = Jvm.Deref(Handle);
            return peer == this ? base.ToString() : peer.ToString();
        }
    }

    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object
    {
        protected Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public class Throwable : Exception, IJavaObject
    {
        public Throwable(string message) : base(message)
        {
            Handle = Jvm.NewRef(this);
        }

        public IntPtr Handle { get; }
    }
}

namespace Java.Interop
{
    public static class TypeManager
    {
        static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>>();
        static readonly HashSet<Assembly> registered = new HashSet<Assembly>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (registered) {
                for (int i = 0; i < packages.Length; i++)
                    TypeManager.packages[packages[i]] = lookups[i];
            }
        }

        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            foreach (var mapping in mappings) {
                if (mapping.StartsWith(javaType + ":", StringComparison.Ordinal))
                    return mapping.Substring(javaType.Length + 1);
            }
            return null;
        }

        /// <summary>
        /// Calls each loaded binding assembly's __TypeRegistrations.RegisterPackages once, as the
        /// runtime does, then asks the lookup of the class's package.
        /// </summary>
        internal static Type GetJavaToManagedType(string className)
        {
            if (className == null)
                return null;
            Converter<string, Type> lookup;
            lock (registered) {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                    if (registered.Add(assembly))
                        assembly.GetType("Java.Interop.__TypeRegistrations")?.GetMethod("RegisterPackages")?.Invoke(null, null);
                }
                packages.TryGetValue(className.Substring(0, Math.Max(0, className.LastIndexOf('/'))), out lookup);
            }
            return lookup?.Invoke(className);
        }
    }
}

namespace Android.Content
{
    /// <summary>
    /// Context is abstract in Xamarin.Android; here it is a concrete class, so it can be made with
    /// new.
    /// </summary>
    [Register("android/content/Context", DoNotGenerateAcw = true)]
    public class Context : Java.Lang.Object
    {
    }
}

namespace Android.Locations
{
    [Register("android/location/Criteria", DoNotGenerateAcw = true)]
    public class Criteria : Java.Lang.Object
    {
    }
}
