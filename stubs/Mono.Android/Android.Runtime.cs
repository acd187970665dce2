// Stand-in for Xamarin.Android's runtime (Android.Runtime): JNI is served without a JVM, against the
// stand-in Java classes written in C# (see Jvm.cs). Only what the Talvivik binding calls is here.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer,
        TransferLocalRef,
        TransferGlobalRef
    }

    /// <summary>
    /// Xamarin's IJavaObject also extends IDisposable; this one only gives the handle.
    /// </summary>
    public interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    /// <summary>
    /// One argument of a JNI call; the call checks it against the method's signature.
    /// </summary>
    public readonly struct JValue
    {
        /// <summary>
        /// The argument is kept boxed so that Jvm.Call can check its kind by its type, which
        /// Xamarin's JValue, a union of primitive and handle fields, cannot show; this stub also
        /// has no char, short or double constructors.
        /// </summary>
        internal readonly object Value;

        JValue(object value)
        {
            Value = value;
        }

        public JValue(bool value) : this((object)value) { }
        public JValue(sbyte value) : this((object)value) { }
        public JValue(int value) : this((object)value) { }
        public JValue(long value) : this((object)value) { }
        public JValue(float value) : this((object)value) { }
        public JValue(IntPtr value) : this((object)value) { }
        public JValue(IJavaObject value) : this((object)(value?.Handle ?? IntPtr.Zero)) { }
    }

    public static class JNIEnv
    {
        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
                cachedJniClassHandle = Jvm.NewRef(Jvm.FindClass(classname));
            return cachedJniClassHandle;
        }

        public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string sig)
        {
            return Jvm.NewRef(Jvm.Member(jclass, name, sig, false));
        }

        public static IntPtr GetStaticFieldID(IntPtr jclass, string name, string sig)
        {
            return Jvm.NewRef(Jvm.Member(jclass, name, sig, true));
        }

        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID)
        {
            return Jvm.NewRef(Jvm.Field(jfieldID).GetValue(null));
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, IntPtr val)
        {
            Jvm.Field(jfieldID).SetValue(null, Jvm.Deref(val));
        }

        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return Jvm.NewRef(Jvm.Call(jmethod, parms));
        }

        public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            Jvm.Call(jmethod, parms);
        }

        public static int CallStaticIntMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return (int)Jvm.Call(jmethod, parms);
        }

        public static bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return (bool)Jvm.Call(jmethod, parms);
        }

        public static IntPtr NewString(string text)
        {
            return Jvm.NewRef(text);
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            var text = (string)Jvm.Deref(value);
            Jvm.Release(value, transfer);
            return text;
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null ? IntPtr.Zero : Jvm.NewRef(Jvm.Deref(value.Handle));
        }

        public static void DeleteLocalRef(IntPtr handle)
        {
            Jvm.Release(handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Wraps each element of a Java array in its managed type.
        /// </summary>
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            var array = (Array)Jvm.Deref(array_ptr);
            Jvm.Release(array_ptr, transfer);
            if (array == null)
                return null;
            var result = Array.CreateInstance(element_type, array.Length);
            for (int i = 0; i < array.Length; i++)
                result.SetValue(Jvm.Wrap(array.GetValue(i), element_type), i);
            return result;
        }
    }

    /// <summary>
    /// This is a static class here, while Xamarin's JavaDictionary&lt;K,V&gt; is itself a
    /// dictionary over a java.util.HashMap and hands back such a dictionary's own map uncopied.
    /// </summary>
    public static class JavaDictionary<K, V>
    {
        /// <summary>
        /// Makes a java.util.Map holding a copy of the dictionary.
        /// </summary>
        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary)
        {
            return dictionary == null ? IntPtr.Zero : Jvm.NewRef(new Dictionary<K, V>(dictionary));
        }
    }
}
