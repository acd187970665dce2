/*
 * Gives managed code the static methods of the Java class com/talvivik/android/TalvivikAgent
 * through JNI. Each wrapped call takes the same path: class_ref resolves the Java class handle, a
 * per-overload static field holds the method ID once it has been looked up, the arguments become
 * JValues, the Java static method runs, and any temporary local references are deleted. Strings
 * and dictionaries are turned into new local references that the wrapper owns and frees after the
 * call. Context, Criteria and Throwable arguments are passed through the handles their wrappers
 * already hold. Object results are either wrapped as TalvivikEventStatus or converted to string,
 * and the wrapper takes ownership of the returned local reference.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Locations;
using Android.Content;

namespace Talvivik.Analytics
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']"
	[global::Android.Runtime.Register ("com/talvivik/android/TalvivikAgent", DoNotGenerateAcw=true)]
	public sealed class TalvivikAgent : global::Java.Lang.Object {
		/// <summary>
		/// JNI handle for the Java class. It stays zero until the first class_ref read, when
		/// FindClass stores the resolved handle here through its ref argument; later reads reuse it
		/// instead of searching again.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Lets the runtime wrap an existing Java TalvivikAgent reference; the package mapping in
		/// __TypeRegistrations resolves that Java name to this type. transfer tells the base class
		/// whether and how the wrapper takes ownership of the reference. Because the constructor is
		/// internal, outside code cannot create an instance, and every public member of the class
		/// is static.
		/// </summary>
		internal TalvivikAgent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Public entry point for gender. Male, Female and Unknown reach Java as the bytes 1, 0 and
		/// -1, and the internal sbyte overload below makes the JNI call.
		/// </summary>
		public static void SetGender (Gender gender)
		{
			// Java's byte is signed, so the enum is converted to sbyte to match the "(B)V"
			// signature. In the default unchecked context a value outside -128..127 wraps without
			// error; 300, for example, reaches Java as 44.
			SetGender ((sbyte) gender);
		}

		/// <summary>
		/// Every method-ID lookup and every static call below passes this handle as its class
		/// argument, so all of them depend on FindClass having resolved
		/// com/talvivik/android/TalvivikAgent.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/talvivik/android/TalvivikAgent", ref java_class_handle);
			}
		}

		/// <summary>
		/// Reports the Java class for this type, so the base class resolves calls against
		/// TalvivikAgent rather than a subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Managed counterpart of ThresholdClass: both name TalvivikAgent itself, one on the Java
		/// side and one on the managed side.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (TalvivikAgent); }
		}

		/// <summary>
		/// Method ID for getAgentVersion, filled on the first AgentVersion read. Every id_ field
		/// below follows the same lazy pattern and is tied to one exact JNI signature, so overloads
		/// that share a Java name each need their own field.
		/// </summary>
		static IntPtr id_getAgentVersion;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='getAgentVersion' and count(parameter)=0]"
		public static unsafe int AgentVersion {
			// Binds the getter to the Java name getAgentVersion and the signature ()I, which means
			// no arguments and an int result.
			[global::Android.Runtime.RegisterAttribute ("getAgentVersion", "()I", "GetGetAgentVersionHandler")]
			get {
				// Zero means the ID has not been looked up yet. A JNI method ID depends only on
				// the class and the signature, so one lookup serves every later read.
				if (id_getAgentVersion == IntPtr.Zero)
					id_getAgentVersion = JNIEnv.GetStaticMethodID (class_ref, "getAgentVersion", "()I");
				// Every read calls into Java again; no value is kept on the managed side.
				return JNIEnv.CallStaticIntMethod  (class_ref, id_getAgentVersion);
			}
		}

		static IntPtr id_isSessionActive;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='isSessionActive' and count(parameter)=0]"
		public static unsafe bool IsSessionActive {
			// Z in the signature is Java boolean, and CallStaticBooleanMethod returns it as a
			// managed bool.
			[global::Android.Runtime.RegisterAttribute ("isSessionActive", "()Z", "GetIsSessionActiveHandler")]
			get {
				if (id_isSessionActive == IntPtr.Zero)
					id_isSessionActive = JNIEnv.GetStaticMethodID (class_ref, "isSessionActive", "()Z");
				return JNIEnv.CallStaticBooleanMethod  (class_ref, id_isSessionActive);
			}
		}

		static IntPtr id_getReleaseVersion;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='getReleaseVersion' and count(parameter)=0]"
		public static unsafe string ReleaseVersion {
			// The result is a java.lang.String object, so it comes back as a local reference
			// rather than as a primitive.
			[global::Android.Runtime.RegisterAttribute ("getReleaseVersion", "()Ljava/lang/String;", "GetGetReleaseVersionHandler")]
			get {
				if (id_getReleaseVersion == IntPtr.Zero)
					id_getReleaseVersion = JNIEnv.GetStaticMethodID (class_ref, "getReleaseVersion", "()Ljava/lang/String;");
				// TransferLocalRef hands the returned local reference to GetString, which converts
				// it to a managed string and releases it, so no separate DeleteLocalRef is needed.
				return JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_getReleaseVersion), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The field name spells out the JNI parameter types so this two-string addOrigin overload
		/// and the three-argument one below keep separate method IDs.
		/// </summary>
		static IntPtr id_addOrigin_Ljava_lang_String_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='addOrigin' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("addOrigin", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void AddOrigin (string name, string version)
		{
			if (id_addOrigin_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_addOrigin_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "addOrigin", "(Ljava/lang/String;Ljava/lang/String;)V");
			// NewString creates a Java string as a JNI local reference. Local references pile up
			// until control returns to Java and the table that holds them is limited, so each one
			// made here is deleted after the call.
			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr native_version = JNIEnv.NewString (version);
			// The JValues must appear in the order the signature lists the parameters: name first,
			// then version.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_addOrigin_Ljava_lang_String_Ljava_lang_String_, new JValue (native_name), new JValue (native_version));
			// The deletes come only after the call returns, because Java reads both strings during
			// the call; deleting them earlier would leave Java with dangling references.
			JNIEnv.DeleteLocalRef (native_name);
			JNIEnv.DeleteLocalRef (native_version);
		}

		static IntPtr id_addOrigin_Ljava_lang_String_Ljava_lang_String_Ljava_util_Map_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='addOrigin' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.util.Map']]"
		[Register ("addOrigin", "(Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)V", "")]
		public static unsafe void AddOrigin (string name, string version, IDictionary<string, string> parameters)
		{
			if (id_addOrigin_Ljava_lang_String_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_addOrigin_Ljava_lang_String_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetStaticMethodID (class_ref, "addOrigin", "(Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)V");
			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr native_version = JNIEnv.NewString (version);
			// ToLocalJniHandle gives a local reference to a java.util.Map that holds the
			// dictionary's string pairs. This method owns that reference and frees it after the
			// call, just like the two strings.
			IntPtr native_parameters = JavaDictionary<string, string>.ToLocalJniHandle (parameters);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_addOrigin_Ljava_lang_String_Ljava_lang_String_Ljava_util_Map_, new JValue (native_name), new JValue (native_version), new JValue (native_parameters));
			JNIEnv.DeleteLocalRef (native_name);
			JNIEnv.DeleteLocalRef (native_version);
			// All three local references are freed, the map included, so repeated calls do not
			// keep growing the local reference table.
			JNIEnv.DeleteLocalRef (native_parameters);
		}

		static IntPtr id_clearLocation;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='clearLocation' and count(parameter)=0]"
		[Register ("clearLocation", "()V", "")]
		public static unsafe void ClearLocation ()
		{
			if (id_clearLocation == IntPtr.Zero)
				id_clearLocation = JNIEnv.GetStaticMethodID (class_ref, "clearLocation", "()V");
			// No arguments and a void result, so nothing needs converting or releasing.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_clearLocation);
		}

		static IntPtr id_endTimedEvent_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='endTimedEvent' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("endTimedEvent", "(Ljava/lang/String;)V", "")]
		public static unsafe void EndTimedEvent (string eventId)
		{
			if (id_endTimedEvent_Ljava_lang_String_ == IntPtr.Zero)
				id_endTimedEvent_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "endTimedEvent", "(Ljava/lang/String;)V");
			// The event string follows the same lifetime as in AddOrigin: it is created, passed to
			// Java, and deleted only after the call returns.
			IntPtr native_eventId = JNIEnv.NewString (eventId);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_endTimedEvent_Ljava_lang_String_, new JValue (native_eventId));
			JNIEnv.DeleteLocalRef (native_eventId);
		}

		static IntPtr id_endTimedEvent_Ljava_lang_String_Ljava_util_Map_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='endTimedEvent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map']]"
		[Register ("endTimedEvent", "(Ljava/lang/String;Ljava/util/Map;)V", "")]
		public static unsafe void EndTimedEvent (string eventId, IDictionary<string, string> parameters)
		{
			if (id_endTimedEvent_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_endTimedEvent_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetStaticMethodID (class_ref, "endTimedEvent", "(Ljava/lang/String;Ljava/util/Map;)V");
			IntPtr native_eventId = JNIEnv.NewString (eventId);
			// The map reference is owned here and deleted together with the event string once Java
			// has returned.
			IntPtr native_parameters = JavaDictionary<string, string>.ToLocalJniHandle (parameters);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_endTimedEvent_Ljava_lang_String_Ljava_util_Map_, new JValue (native_eventId), new JValue (native_parameters));
			JNIEnv.DeleteLocalRef (native_eventId);
			JNIEnv.DeleteLocalRef (native_parameters);
		}

		static IntPtr id_init_Landroid_content_Context_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='init' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register ("init", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public static unsafe void Init (global::Android.Content.Context context, string apiKey)
		{
			if (id_init_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
				id_init_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "init", "(Landroid/content/Context;Ljava/lang/String;)V");
			IntPtr native_apiKey = JNIEnv.NewString (apiKey);
			// context goes through the handle its wrapper already holds, which the wrapper owns,
			// so only the apiKey string is deleted afterwards.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_init_Landroid_content_Context_Ljava_lang_String_, new JValue (context), new JValue (native_apiKey));
			JNIEnv.DeleteLocalRef (native_apiKey);
		}

		static IntPtr id_logEvent_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='logEvent' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("logEvent", "(Ljava/lang/String;)Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static unsafe TalvivikEventStatus LogEvent (string eventId)
		{
			// The return type in the signature names the Java enum TalvivikEventRecordStatus,
			// which this binding exposes as TalvivikEventStatus.
			if (id_logEvent_Ljava_lang_String_ == IntPtr.Zero)
				id_logEvent_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "logEvent", "(Ljava/lang/String;)Lcom/talvivik/android/TalvivikEventRecordStatus;");
			IntPtr native_eventId = JNIEnv.NewString (eventId);
			// With TransferLocalRef, GetObject takes ownership of the returned local reference and
			// yields the managed TalvivikEventStatus wrapper. The result therefore needs no
			// DeleteLocalRef, and only the argument string is released.
			TalvivikEventStatus __ret = global::Java.Lang.Object.GetObject<TalvivikEventStatus> (JNIEnv.CallStaticObjectMethod  (class_ref, id_logEvent_Ljava_lang_String_, new JValue (native_eventId)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_eventId);
			return __ret;
		}

		static IntPtr id_logEvent_Ljava_lang_String_Z;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='logEvent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("logEvent", "(Ljava/lang/String;Z)Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static unsafe TalvivikEventStatus LogEvent (string eventId, bool timed)
		{
			if (id_logEvent_Ljava_lang_String_Z == IntPtr.Zero)
				id_logEvent_Ljava_lang_String_Z = JNIEnv.GetStaticMethodID (class_ref, "logEvent", "(Ljava/lang/String;Z)Lcom/talvivik/android/TalvivikEventRecordStatus;");
			IntPtr native_eventId = JNIEnv.NewString (eventId);
			// timed goes through JValue(bool) as a JNI boolean, matching the trailing Z in the
			// signature.
			TalvivikEventStatus __ret = global::Java.Lang.Object.GetObject<TalvivikEventStatus> (JNIEnv.CallStaticObjectMethod  (class_ref, id_logEvent_Ljava_lang_String_Z, new JValue (native_eventId), new JValue (timed)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_eventId);
			return __ret;
		}

		static IntPtr id_logEvent_Ljava_lang_String_Ljava_util_Map_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='logEvent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map']]"
		[Register ("logEvent", "(Ljava/lang/String;Ljava/util/Map;)Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static unsafe TalvivikEventStatus LogEvent (string eventId, IDictionary<string, string> parameters)
		{
			if (id_logEvent_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_logEvent_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetStaticMethodID (class_ref, "logEvent", "(Ljava/lang/String;Ljava/util/Map;)Lcom/talvivik/android/TalvivikEventRecordStatus;");
			IntPtr native_eventId = JNIEnv.NewString (eventId);
			IntPtr native_parameters = JavaDictionary<string, string>.ToLocalJniHandle (parameters);
			// The result is wrapped first; both argument references, the event string and the map,
			// are freed only after Java has returned.
			TalvivikEventStatus __ret = global::Java.Lang.Object.GetObject<TalvivikEventStatus> (JNIEnv.CallStaticObjectMethod  (class_ref, id_logEvent_Ljava_lang_String_Ljava_util_Map_, new JValue (native_eventId), new JValue (native_parameters)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_eventId);
			JNIEnv.DeleteLocalRef (native_parameters);
			return __ret;
		}

		static IntPtr id_logEvent_Ljava_lang_String_Ljava_util_Map_Z;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='logEvent' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map'] and parameter[3][@type='boolean']]"
		[Register ("logEvent", "(Ljava/lang/String;Ljava/util/Map;Z)Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static unsafe TalvivikEventStatus LogEvent (string eventId, IDictionary<string, string> parameters, bool timed)
		{
			if (id_logEvent_Ljava_lang_String_Ljava_util_Map_Z == IntPtr.Zero)
				id_logEvent_Ljava_lang_String_Ljava_util_Map_Z = JNIEnv.GetStaticMethodID (class_ref, "logEvent", "(Ljava/lang/String;Ljava/util/Map;Z)Lcom/talvivik/android/TalvivikEventRecordStatus;");
			IntPtr native_eventId = JNIEnv.NewString (eventId);
			IntPtr native_parameters = JavaDictionary<string, string>.ToLocalJniHandle (parameters);
			// The JValues must follow the signature (Ljava/lang/String;Ljava/util/Map;Z): string,
			// then map, then boolean, because JNI matches arguments by position only.
			TalvivikEventStatus __ret = global::Java.Lang.Object.GetObject<TalvivikEventStatus> (JNIEnv.CallStaticObjectMethod  (class_ref, id_logEvent_Ljava_lang_String_Ljava_util_Map_Z, new JValue (native_eventId), new JValue (native_parameters), new JValue (timed)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_eventId);
			JNIEnv.DeleteLocalRef (native_parameters);
			return __ret;
		}

		static IntPtr id_onEndSession_Landroid_content_Context_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='onEndSession' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("onEndSession", "(Landroid/content/Context;)V", "")]
		public static unsafe void OnEndSession (global::Android.Content.Context context)
		{
			if (id_onEndSession_Landroid_content_Context_ == IntPtr.Zero)
				id_onEndSession_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "onEndSession", "(Landroid/content/Context;)V");
			// Only the Context handle is passed and nothing is allocated, so there is nothing to
			// release.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_onEndSession_Landroid_content_Context_, new JValue (context));
		}

		static IntPtr id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='onError' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("onError", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void OnError (string errorId, string message, string errorClass)
		{
			if (id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "onError", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_errorId = JNIEnv.NewString (errorId);
			IntPtr native_message = JNIEnv.NewString (message);
			IntPtr native_errorClass = JNIEnv.NewString (errorClass);
			// Three new strings mean three local references, and each one is deleted after the
			// call.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_, new JValue (native_errorId), new JValue (native_message), new JValue (native_errorClass));
			JNIEnv.DeleteLocalRef (native_errorId);
			JNIEnv.DeleteLocalRef (native_message);
			JNIEnv.DeleteLocalRef (native_errorClass);
		}

		static IntPtr id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='onError' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[Register ("onError", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public static unsafe void OnError (string errorId, string message, global::Java.Lang.Throwable exception)
		{
			if (id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_ == IntPtr.Zero)
				id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_ = JNIEnv.GetStaticMethodID (class_ref, "onError", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V");
			IntPtr native_errorId = JNIEnv.NewString (errorId);
			IntPtr native_message = JNIEnv.NewString (message);
			// exception goes through the handle its wrapper already holds, so only the two new
			// strings are deleted.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_, new JValue (native_errorId), new JValue (native_message), new JValue (exception));
			JNIEnv.DeleteLocalRef (native_errorId);
			JNIEnv.DeleteLocalRef (native_message);
		}

		static IntPtr id_onEvent_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='onEvent' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onEvent", "(Ljava/lang/String;)V", "")]
		public static unsafe void OnEvent (string eventId)
		{
			if (id_onEvent_Ljava_lang_String_ == IntPtr.Zero)
				id_onEvent_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "onEvent", "(Ljava/lang/String;)V");
			IntPtr native_eventId = JNIEnv.NewString (eventId);
			// Single-string variant of onEvent: one local reference is created, passed and then
			// freed.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_onEvent_Ljava_lang_String_, new JValue (native_eventId));
			JNIEnv.DeleteLocalRef (native_eventId);
		}

		static IntPtr id_onEvent_Ljava_lang_String_Ljava_util_Map_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='onEvent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map']]"
		[Register ("onEvent", "(Ljava/lang/String;Ljava/util/Map;)V", "")]
		public static unsafe void OnEvent (string eventId, IDictionary<string, string> parameters)
		{
			if (id_onEvent_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_onEvent_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetStaticMethodID (class_ref, "onEvent", "(Ljava/lang/String;Ljava/util/Map;)V");
			IntPtr native_eventId = JNIEnv.NewString (eventId);
			IntPtr native_parameters = JavaDictionary<string, string>.ToLocalJniHandle (parameters);
			// Map variant: both the event string and the map reference are released once the call
			// returns.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_onEvent_Ljava_lang_String_Ljava_util_Map_, new JValue (native_eventId), new JValue (native_parameters));
			JNIEnv.DeleteLocalRef (native_eventId);
			JNIEnv.DeleteLocalRef (native_parameters);
		}

		static IntPtr id_onPageView;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='onPageView' and count(parameter)=0]"
		[Register ("onPageView", "()V", "")]
		public static unsafe void OnPageView ()
		{
			if (id_onPageView == IntPtr.Zero)
				id_onPageView = JNIEnv.GetStaticMethodID (class_ref, "onPageView", "()V");
			// Takes no arguments and allocates nothing; only the cached class handle and method ID
			// are used.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_onPageView);
		}

		static IntPtr id_onStartSession_Landroid_content_Context_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='onStartSession' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("onStartSession", "(Landroid/content/Context;)V", "")]
		public static unsafe void OnStartSession (global::Android.Content.Context context)
		{
			if (id_onStartSession_Landroid_content_Context_ == IntPtr.Zero)
				id_onStartSession_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "onStartSession", "(Landroid/content/Context;)V");
			// Context-only overload. The overload below also sends an API key string, which is the
			// only reference it has to free.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_onStartSession_Landroid_content_Context_, new JValue (context));
		}

		static IntPtr id_onStartSession_Landroid_content_Context_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='onStartSession' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register ("onStartSession", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public static unsafe void OnStartSession (global::Android.Content.Context context, string apiKey)
		{
			if (id_onStartSession_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
				id_onStartSession_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "onStartSession", "(Landroid/content/Context;Ljava/lang/String;)V");
			IntPtr native_apiKey = JNIEnv.NewString (apiKey);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_onStartSession_Landroid_content_Context_Ljava_lang_String_, new JValue (context), new JValue (native_apiKey));
			JNIEnv.DeleteLocalRef (native_apiKey);
		}

		static IntPtr id_setAge_I;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setAge' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setAge", "(I)V", "")]
		public static unsafe void SetAge (int age)
		{
			if (id_setAge_I == IntPtr.Zero)
				id_setAge_I = JNIEnv.GetStaticMethodID (class_ref, "setAge", "(I)V");
			// age goes to Java as an int with no range check here, so any value, negative ones
			// included, reaches Java unchanged.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setAge_I, new JValue (age));
		}

		static IntPtr id_setCaptureUncaughtExceptions_Z;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setCaptureUncaughtExceptions' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setCaptureUncaughtExceptions", "(Z)V", "")]
		public static unsafe void SetCaptureUncaughtExceptions (bool isEnabled)
		{
			if (id_setCaptureUncaughtExceptions_Z == IntPtr.Zero)
				id_setCaptureUncaughtExceptions_Z = JNIEnv.GetStaticMethodID (class_ref, "setCaptureUncaughtExceptions", "(Z)V");
			// A managed bool maps directly onto the Z parameter.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setCaptureUncaughtExceptions_Z, new JValue (isEnabled));
		}

		static IntPtr id_setContinueSessionMillis_J;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setContinueSessionMillis' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setContinueSessionMillis", "(J)V", "")]
		public static unsafe void SetContinueSessionMillis (long milliseconds)
		{
			if (id_setContinueSessionMillis_J == IntPtr.Zero)
				id_setContinueSessionMillis_J = JNIEnv.GetStaticMethodID (class_ref, "setContinueSessionMillis", "(J)V");
			// J is Java long, and the 64-bit managed long passes through without conversion; for
			// example, 30000 reaches Java as 30000.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setContinueSessionMillis_J, new JValue (milliseconds));
		}

		/// <summary>
		/// Method ID for the byte overload of setGender, reached only through the public
		/// SetGender(Gender) above.
		/// </summary>
		static IntPtr id_setGender_B;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setGender' and count(parameter)=1 and parameter[1][@type='byte']]"
		[Register ("setGender", "(B)V", "")]
		internal static unsafe void SetGender (sbyte gender)
		{
			if (id_setGender_B == IntPtr.Zero)
				id_setGender_B = JNIEnv.GetStaticMethodID (class_ref, "setGender", "(B)V");
			// JValue(sbyte) fills the JNI byte slot and matches B in the signature. Keeping this
			// overload internal makes callers pass a Gender rather than an arbitrary byte.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setGender_B, new JValue (gender));
		}

		static IntPtr id_setLocation_FF;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setLocation' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
		[Register ("setLocation", "(FF)V", "")]
		public static unsafe void SetLocation (float latitude, float longitude)
		{
			if (id_setLocation_FF == IntPtr.Zero)
				id_setLocation_FF = JNIEnv.GetStaticMethodID (class_ref, "setLocation", "(FF)V");
			// Both coordinates travel as 32-bit floats (FF). A double coordinate needs an explicit
			// cast at the caller, and a float keeps only about seven significant digits.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setLocation_FF, new JValue (latitude), new JValue (longitude));
		}

		static IntPtr id_setLocationCriteria_Landroid_location_Criteria_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setLocationCriteria' and count(parameter)=1 and parameter[1][@type='android.location.Criteria']]"
		[Register ("setLocationCriteria", "(Landroid/location/Criteria;)V", "")]
		public static unsafe void SetLocationCriteria (global::Android.Locations.Criteria locationCriteria)
		{
			if (id_setLocationCriteria_Landroid_location_Criteria_ == IntPtr.Zero)
				id_setLocationCriteria_Landroid_location_Criteria_ = JNIEnv.GetStaticMethodID (class_ref, "setLocationCriteria", "(Landroid/location/Criteria;)V");
			// The Criteria object goes through the handle its wrapper already holds, so there is
			// no local reference to free.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setLocationCriteria_Landroid_location_Criteria_, new JValue (locationCriteria));
		}

		static IntPtr id_setLogEnabled_Z;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setLogEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setLogEnabled", "(Z)V", "")]
		public static unsafe void SetLogEnabled (bool isEnabled)
		{
			if (id_setLogEnabled_Z == IntPtr.Zero)
				id_setLogEnabled_Z = JNIEnv.GetStaticMethodID (class_ref, "setLogEnabled", "(Z)V");
			// The flag maps directly onto the Z parameter; nothing else is sent.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setLogEnabled_Z, new JValue (isEnabled));
		}

		static IntPtr id_setLogEvents_Z;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setLogEvents' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setLogEvents", "(Z)V", "")]
		public static unsafe void SetLogEvents (bool logEvents)
		{
			if (id_setLogEvents_Z == IntPtr.Zero)
				id_setLogEvents_Z = JNIEnv.GetStaticMethodID (class_ref, "setLogEvents", "(Z)V");
			// Same direct bool-to-Z mapping as SetLogEnabled, sent to a separate Java method.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setLogEvents_Z, new JValue (logEvents));
		}

		static IntPtr id_setLogLevel_I;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setLogLevel' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setLogLevel", "(I)V", "")]
		public static unsafe void SetLogLevel (int logLevel)
		{
			if (id_setLogLevel_I == IntPtr.Zero)
				id_setLogLevel_I = JNIEnv.GetStaticMethodID (class_ref, "setLogLevel", "(I)V");
			// logLevel goes through as a raw int; the values Java accepts are not checked on this
			// side.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setLogLevel_I, new JValue (logLevel));
		}

		static IntPtr id_setReportLocation_Z;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setReportLocation' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setReportLocation", "(Z)V", "")]
		public static unsafe void SetReportLocation (bool reportLocation)
		{
			if (id_setReportLocation_Z == IntPtr.Zero)
				id_setReportLocation_Z = JNIEnv.GetStaticMethodID (class_ref, "setReportLocation", "(Z)V");
			// A managed bool maps directly onto the Z parameter.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setReportLocation_Z, new JValue (reportLocation));
		}

		static IntPtr id_setUserId_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setUserId", "(Ljava/lang/String;)V", "")]
		public static unsafe void SetUserId (string userId)
		{
			if (id_setUserId_Ljava_lang_String_ == IntPtr.Zero)
				id_setUserId_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "setUserId", "(Ljava/lang/String;)V");
			IntPtr native_userId = JNIEnv.NewString (userId);
			// The user ID string is a local reference that lives only for this call.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setUserId_Ljava_lang_String_, new JValue (native_userId));
			JNIEnv.DeleteLocalRef (native_userId);
		}

		static IntPtr id_setVersionName_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talvivik.android']/class[@name='TalvivikAgent']/method[@name='setVersionName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setVersionName", "(Ljava/lang/String;)V", "")]
		public static unsafe void SetVersionName (string versionName)
		{
			if (id_setVersionName_Ljava_lang_String_ == IntPtr.Zero)
				id_setVersionName_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "setVersionName", "(Ljava/lang/String;)V");
			IntPtr native_versionName = JNIEnv.NewString (versionName);
			// Same create, call, delete sequence as SetUserId, applied to the version name.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setVersionName_Ljava_lang_String_, new JValue (native_versionName));
			JNIEnv.DeleteLocalRef (native_versionName);
		}
	}
}
