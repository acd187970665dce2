/*
 * Exposes the Java enum com/talvivik/android/TalvivikEventRecordStatus, the status type LogEvent
 * returns, to managed code. Each constant is a static property: it looks up its JNI field ID on
 * first use and caches it, then on every read fetches the Java static field and wraps the
 * reference it gets. Each setter writes a reference back into that same field. ValueOf and Values
 * call the Java enum's own static methods in the same lookup-then-call way. The internal
 * constructor lets the runtime wrap references that come back from Java.
 */
using System;
using Android.Runtime;

namespace Talvivik.Analytics {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikEventRecordStatus']"
	[global::Android.Runtime.Register ("com/talvivik/android/TalvivikEventRecordStatus", DoNotGenerateAcw=true)]
	public sealed class TalvivikEventStatus : global::Java.Lang.Enum {

		/// <summary>
		/// new hides the java_class_handle inherited through Java.Lang.Enum, so this class keeps
		/// its own handle for TalvivikEventRecordStatus rather than sharing the base's.
		/// </summary>
		new internal static IntPtr java_class_handle;
		/// <summary>
		/// All field and method lookups below resolve against this handle. FindClass fills
		/// java_class_handle on the first read, and later reads reuse it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/talvivik/android/TalvivikEventRecordStatus", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the runtime which Java class and managed type this
		/// wrapper stands for, so calls resolve against TalvivikEventRecordStatus and not a base
		/// class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Managed counterpart of ThresholdClass, naming TalvivikEventStatus on the managed side.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (TalvivikEventStatus); }
		}

		/// <summary>
		/// Method IDs for valueOf and values. Each starts at zero and is filled on the first call
		/// to ValueOf or Values.
		/// </summary>
		static IntPtr id_valueOf_Ljava_lang_String_;
		static IntPtr id_values;

		/// <summary>
		/// Field ID for the kTalvivikEventFailed constant. The getter and setter share it, so
		/// whichever runs first does the lookup.
		/// </summary>
		static IntPtr kTalvivikEventFailed_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikEventRecordStatus']/field[@name='kTalvivikEventFailed']"
		[Register ("kTalvivikEventFailed")]
		public static Talvivik.Analytics.TalvivikEventStatus Failed {
			get {
				// The descriptor names the enum's own type, because each constant is a static
				// field holding an instance of TalvivikEventRecordStatus.
				if (kTalvivikEventFailed_jfieldId == IntPtr.Zero)
					kTalvivikEventFailed_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventFailed", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, kTalvivikEventFailed_jfieldId);
				// Each read fetches the field again; TransferLocalRef gives the returned local
				// reference to the wrapper, so no delete follows.
				return global::Java.Lang.Object.GetObject<Talvivik.Analytics.TalvivikEventStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (kTalvivikEventFailed_jfieldId == IntPtr.Zero)
					kTalvivikEventFailed_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventFailed", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				// ToLocalJniHandle makes a temporary local reference to value. SetStaticField
				// stores the object itself in the field, so deleting the temporary afterwards does
				// not clear the field.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, kTalvivikEventFailed_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr kTalvivikEventLogCountExceeded_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikEventRecordStatus']/field[@name='kTalvivikEventLogCountExceeded']"
		[Register ("kTalvivikEventLogCountExceeded")]
		public static Talvivik.Analytics.TalvivikEventStatus LogCountExceeded {
			// Same read path as Failed, but for kTalvivikEventLogCountExceeded, using this
			// property's own field ID.
			get {
				if (kTalvivikEventLogCountExceeded_jfieldId == IntPtr.Zero)
					kTalvivikEventLogCountExceeded_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventLogCountExceeded", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, kTalvivikEventLogCountExceeded_jfieldId);
				return global::Java.Lang.Object.GetObject<Talvivik.Analytics.TalvivikEventStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (kTalvivikEventLogCountExceeded_jfieldId == IntPtr.Zero)
					kTalvivikEventLogCountExceeded_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventLogCountExceeded", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				// A temporary local reference is made for the write and released right after
				// SetStaticField.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, kTalvivikEventLogCountExceeded_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr kTalvivikEventLoggingDelayed_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikEventRecordStatus']/field[@name='kTalvivikEventLoggingDelayed']"
		[Register ("kTalvivikEventLoggingDelayed")]
		public static Talvivik.Analytics.TalvivikEventStatus LoggingDelayed {
			// Reads kTalvivikEventLoggingDelayed. The field ID is looked up once and shared with
			// the setter below.
			get {
				if (kTalvivikEventLoggingDelayed_jfieldId == IntPtr.Zero)
					kTalvivikEventLoggingDelayed_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventLoggingDelayed", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, kTalvivikEventLoggingDelayed_jfieldId);
				return global::Java.Lang.Object.GetObject<Talvivik.Analytics.TalvivikEventStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (kTalvivikEventLoggingDelayed_jfieldId == IntPtr.Zero)
					kTalvivikEventLoggingDelayed_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventLoggingDelayed", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				// The write follows the same pattern as the other constants: temporary local
				// reference, store, delete.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, kTalvivikEventLoggingDelayed_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr kTalvivikEventParamsCountExceeded_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikEventRecordStatus']/field[@name='kTalvivikEventParamsCountExceeded']"
		[Register ("kTalvivikEventParamsCountExceeded")]
		public static Talvivik.Analytics.TalvivikEventStatus ParamsCountExceeded {
			// Reads kTalvivikEventParamsCountExceeded and wraps the returned reference, taking
			// ownership of it.
			get {
				if (kTalvivikEventParamsCountExceeded_jfieldId == IntPtr.Zero)
					kTalvivikEventParamsCountExceeded_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventParamsCountExceeded", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, kTalvivikEventParamsCountExceeded_jfieldId);
				return global::Java.Lang.Object.GetObject<Talvivik.Analytics.TalvivikEventStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (kTalvivikEventParamsCountExceeded_jfieldId == IntPtr.Zero)
					kTalvivikEventParamsCountExceeded_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventParamsCountExceeded", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				// The setter's temporary reference is freed once the field holds the object.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, kTalvivikEventParamsCountExceeded_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr kTalvivikEventRecorded_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikEventRecordStatus']/field[@name='kTalvivikEventRecorded']"
		[Register ("kTalvivikEventRecorded")]
		public static Talvivik.Analytics.TalvivikEventStatus Recorded {
			// Reads kTalvivikEventRecorded, and each read goes to Java again. The field's Java
			// name, not the property name Recorded, is what the lookup uses.
			get {
				if (kTalvivikEventRecorded_jfieldId == IntPtr.Zero)
					kTalvivikEventRecorded_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventRecorded", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, kTalvivikEventRecorded_jfieldId);
				return global::Java.Lang.Object.GetObject<Talvivik.Analytics.TalvivikEventStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (kTalvivikEventRecorded_jfieldId == IntPtr.Zero)
					kTalvivikEventRecorded_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventRecorded", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				// Writes into kTalvivikEventRecorded, using the same temporary reference and
				// delete sequence.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, kTalvivikEventRecorded_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr kTalvivikEventUniqueCountExceeded_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikEventRecordStatus']/field[@name='kTalvivikEventUniqueCountExceeded']"
		[Register ("kTalvivikEventUniqueCountExceeded")]
		public static Talvivik.Analytics.TalvivikEventStatus UniqueCountExceeded {
			// Reads kTalvivikEventUniqueCountExceeded through its own cached field ID.
			get {
				if (kTalvivikEventUniqueCountExceeded_jfieldId == IntPtr.Zero)
					kTalvivikEventUniqueCountExceeded_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventUniqueCountExceeded", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, kTalvivikEventUniqueCountExceeded_jfieldId);
				return global::Java.Lang.Object.GetObject<Talvivik.Analytics.TalvivikEventStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (kTalvivikEventUniqueCountExceeded_jfieldId == IntPtr.Zero)
					kTalvivikEventUniqueCountExceeded_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "kTalvivikEventUniqueCountExceeded", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				// Last setter, same pattern: a local reference for value is created, stored and
				// then deleted.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, kTalvivikEventUniqueCountExceeded_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Reached when the runtime wraps a reference that came back from Java, as in LogEvent and
		/// the constant getters; the package mapping in __TypeRegistrations ties the Java name to
		/// this type.
		/// </summary>
		internal TalvivikEventStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikEventRecordStatus']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static Talvivik.Analytics.TalvivikEventStatus ValueOf (string name)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/talvivik/android/TalvivikEventRecordStatus;");
			// valueOf takes the constant's Java name, for example "kTalvivikEventRecorded" rather
			// than "Recorded". Java's Enum.valueOf throws IllegalArgumentException for a name it
			// does not know.
			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr __ret = JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_name));
			// The result is wrapped before native_name is released, so the argument stays valid for
			// the whole Java call.
			Talvivik.Analytics.TalvivikEventStatus __result = global::Java.Lang.Object.GetObject<Talvivik.Analytics.TalvivikEventStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			// Freed only after both the call and the wrapping are complete.
			JNIEnv.DeleteLocalRef (native_name);
			return __result;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikEventRecordStatus']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static Talvivik.Analytics.TalvivikEventStatus[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/talvivik/android/TalvivikEventRecordStatus;");
			// values returns a Java array as a local reference. GetArray builds a managed
			// TalvivikEventStatus array with each element wrapped, takes ownership of the array
			// reference through TransferLocalRef, and gives every call a new array.
			return (Talvivik.Analytics.TalvivikEventStatus[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (Talvivik.Analytics.TalvivikEventStatus));
		}
	}

}
