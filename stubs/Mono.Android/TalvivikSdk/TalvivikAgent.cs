// Stand-in for the Talvivik analytics SDK's Java classes (com/talvivik/android), written in C# and
// reached only through JNI. A plain analytics service: it keeps the session, the settings it is given
// and an ordered log of what it received, and writes one line a call to standard error.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Com.Talvivik.Android
{
    [JavaClass("com/talvivik/android/TalvivikAgent")]
    public static class TalvivikAgent
    {
        const string Status = "Lcom/talvivik/android/TalvivikEventRecordStatus;";

        public static string ApiKey { get; private set; }
        public static bool SessionActive { get; private set; }

        /// <summary>
        /// The last value each setter was given, by the setter's Java name.
        /// </summary>
        public static readonly Dictionary<string, object> Settings = new Dictionary<string, object>();

        public static readonly List<string> Received = new List<string>();

        static void Receive(string line)
        {
            lock (Received)
                Received.Add(line);
            Console.Error.WriteLine("[Talvivik SDK] " + line);
        }

        static void Set(string setter, object value)
        {
            lock (Received)
                Settings[setter] = value;
            Receive(setter + " " + value);
        }

        static string Text(IDictionary parameters)
        {
            if (parameters == null)
                return "{}";
            return "{" + string.Join(", ", parameters.Keys.Cast<object>().Select(k => k + "=" + parameters[k]).OrderBy(p => p, StringComparer.Ordinal)) + "}";
        }

        static TalvivikEventRecordStatus Log(string line)
        {
            var status = SessionActive ? TalvivikEventRecordStatus.kTalvivikEventRecorded : TalvivikEventRecordStatus.kTalvivikEventFailed;
            Receive(line + " -> " + status);
            return status;
        }

        [JavaMember("()I")]
        public static int getAgentVersion() => 1;

        [JavaMember("()Ljava/lang/String;")]
        public static string getReleaseVersion() => "1.0-stand-in";

        [JavaMember("()Z")]
        public static bool isSessionActive() => SessionActive;

        [JavaMember("(Landroid/content/Context;Ljava/lang/String;)V")]
        public static void init(object context, string apiKey)
        {
            ApiKey = apiKey;
            Receive("init " + apiKey);
        }

        [JavaMember("(Landroid/content/Context;)V")]
        public static void onStartSession(object context)
        {
            SessionActive = true;
            Receive("onStartSession " + ApiKey);
        }

        [JavaMember("(Landroid/content/Context;Ljava/lang/String;)V")]
        public static void onStartSession(object context, string apiKey)
        {
            ApiKey = apiKey;
            onStartSession(context);
        }

        [JavaMember("(Landroid/content/Context;)V")]
        public static void onEndSession(object context)
        {
            SessionActive = false;
            Receive("onEndSession");
        }

        [JavaMember("(J)V")]
        public static void setContinueSessionMillis(long milliseconds) => Set("setContinueSessionMillis", milliseconds);

        [JavaMember("(Ljava/lang/String;)" + Status)]
        public static TalvivikEventRecordStatus logEvent(string eventId) => Log("logEvent " + eventId);

        [JavaMember("(Ljava/lang/String;Z)" + Status)]
        public static TalvivikEventRecordStatus logEvent(string eventId, bool timed) => Log("logEvent " + eventId + (timed ? " timed" : ""));

        [JavaMember("(Ljava/lang/String;Ljava/util/Map;)" + Status)]
        public static TalvivikEventRecordStatus logEvent(string eventId, IDictionary parameters) => Log("logEvent " + eventId + " " + Text(parameters));

        [JavaMember("(Ljava/lang/String;Ljava/util/Map;Z)" + Status)]
        public static TalvivikEventRecordStatus logEvent(string eventId, IDictionary parameters, bool timed) => Log("logEvent " + eventId + " " + Text(parameters) + (timed ? " timed" : ""));

        [JavaMember("(Ljava/lang/String;)V")]
        public static void endTimedEvent(string eventId) => Receive("endTimedEvent " + eventId);

        [JavaMember("(Ljava/lang/String;Ljava/util/Map;)V")]
        public static void endTimedEvent(string eventId, IDictionary parameters) => Receive("endTimedEvent " + eventId + " " + Text(parameters));

        [JavaMember("(Ljava/lang/String;)V")]
        public static void onEvent(string eventId) => Receive("onEvent " + eventId);

        [JavaMember("(Ljava/lang/String;Ljava/util/Map;)V")]
        public static void onEvent(string eventId, IDictionary parameters) => Receive("onEvent " + eventId + " " + Text(parameters));

        [JavaMember("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V")]
        public static void onError(string errorId, string message, string errorClass) => Receive("onError " + errorId + ": " + message + " (" + errorClass + ")");

        [JavaMember("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V")]
        public static void onError(string errorId, string message, Exception exception) => Receive("onError " + errorId + ": " + message + " (" + exception?.Message + ")");

        [JavaMember("()V")]
        public static void onPageView() => Receive("onPageView");

        [JavaMember("(Ljava/lang/String;)V")]
        public static void setUserId(string userId) => Set("setUserId", userId);

        [JavaMember("(I)V")]
        public static void setAge(int age) => Set("setAge", age);

        [JavaMember("(B)V")]
        public static void setGender(sbyte gender) => Set("setGender", gender);

        [JavaMember("(FF)V")]
        public static void setLocation(float latitude, float longitude) => Set("setLocation", FormattableString.Invariant($"{latitude},{longitude}"));

        [JavaMember("()V")]
        public static void clearLocation() => Set("setLocation", null);

        [JavaMember("(Landroid/location/Criteria;)V")]
        public static void setLocationCriteria(object locationCriteria) => Set("setLocationCriteria", locationCriteria);

        [JavaMember("(Z)V")]
        public static void setReportLocation(bool reportLocation) => Set("setReportLocation", reportLocation);

        [JavaMember("(Ljava/lang/String;)V")]
        public static void setVersionName(string versionName) => Set("setVersionName", versionName);

        [JavaMember("(Ljava/lang/String;Ljava/lang/String;)V")]
        public static void addOrigin(string name, string version) => Receive("addOrigin " + name + " " + version);

        [JavaMember("(Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)V")]
        public static void addOrigin(string name, string version, IDictionary parameters) => Receive("addOrigin " + name + " " + version + " " + Text(parameters));

        [JavaMember("(Z)V")]
        public static void setLogEnabled(bool isEnabled) => Set("setLogEnabled", isEnabled);

        [JavaMember("(Z)V")]
        public static void setLogEvents(bool logEvents) => Set("setLogEvents", logEvents);

        [JavaMember("(I)V")]
        public static void setLogLevel(int logLevel) => Set("setLogLevel", logLevel);

        [JavaMember("(Z)V")]
        public static void setCaptureUncaughtExceptions(bool isEnabled) => Set("setCaptureUncaughtExceptions", isEnabled);
    }

    [JavaClass("com/talvivik/android/TalvivikEventRecordStatus")]
    public sealed class TalvivikEventRecordStatus
    {
        const string Sig = "Lcom/talvivik/android/TalvivikEventRecordStatus;";
        static readonly TalvivikEventRecordStatus[] constants = {
            new TalvivikEventRecordStatus("kTalvivikEventFailed"),
            new TalvivikEventRecordStatus("kTalvivikEventRecorded"),
            new TalvivikEventRecordStatus("kTalvivikEventUniqueCountExceeded"),
            new TalvivikEventRecordStatus("kTalvivikEventParamsCountExceeded"),
            new TalvivikEventRecordStatus("kTalvivikEventLogCountExceeded"),
            new TalvivikEventRecordStatus("kTalvivikEventLoggingDelayed"),
        };

        [JavaMember(Sig)] public static TalvivikEventRecordStatus kTalvivikEventFailed = constants[0];
        [JavaMember(Sig)] public static TalvivikEventRecordStatus kTalvivikEventRecorded = constants[1];
        [JavaMember(Sig)] public static TalvivikEventRecordStatus kTalvivikEventUniqueCountExceeded = constants[2];
        [JavaMember(Sig)] public static TalvivikEventRecordStatus kTalvivikEventParamsCountExceeded = constants[3];
        [JavaMember(Sig)] public static TalvivikEventRecordStatus kTalvivikEventLogCountExceeded = constants[4];
        [JavaMember(Sig)] public static TalvivikEventRecordStatus kTalvivikEventLoggingDelayed = constants[5];

        TalvivikEventRecordStatus(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;

        [JavaMember("()[" + Sig)]
        public static TalvivikEventRecordStatus[] values() => (TalvivikEventRecordStatus[])constants.Clone();

        [JavaMember("(Ljava/lang/String;)" + Sig)]
        public static TalvivikEventRecordStatus valueOf(string name)
        {
            // A Java enum's valueOf throws a java.lang.IllegalArgumentException whose message also
            // names the enum's class, and a NullPointerException for a null name; here both cases
            // give a plain Throwable whose message holds only the name.
            return constants.FirstOrDefault(c => c.Name == name) ?? throw new Java.Lang.Throwable("java.lang.IllegalArgumentException: No enum constant " + name);
        }
    }
}
