/*
 * Tests the TalvivikAgent binding and the portable AnalyticsApi against an SDK double, Sdk. The
 * double records each call it receives as a string in Received, and each setter's latest value in
 * Settings, keyed by the Java method name. Session state, Received and Settings are static and
 * shared between tests, so the assembly attribute turns off parallel runs and tests start or end a
 * session themselves. The last test also reaches the status class through JNIEnv lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Locations;
using Android.Runtime;
using Talvivik.Analytics;
using Talvivik.Analytics.Portable;
using Xunit;
using Sdk = Com.Talvivik.Android.TalvivikAgent;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TalvivikTests
{
	/// <summary>
	/// The newest call the SDK double received.
	/// </summary>
	static string Last => Sdk.Received.Last ();

	[Fact]
	public void SessionStartsAndEnds ()
	{
		// A session started without a key uses the key given to Init.
		TalvivikAgent.Init (new Context (), "INIT_KEY");
		TalvivikAgent.OnStartSession (new Context ());
		Assert.True (TalvivikAgent.IsSessionActive);
		Assert.Equal ("INIT_KEY", Sdk.ApiKey);
		TalvivikAgent.OnEndSession (new Context ());
		Assert.False (TalvivikAgent.IsSessionActive);
		// Logging after the session has ended gives the Failed status.
		Assert.Same (TalvivikEventStatus.Failed, TalvivikAgent.LogEvent ("AFTER_END"));
		// A key passed when the session starts replaces the Init key.
		TalvivikAgent.OnStartSession (new Context (), "SESSION_KEY");
		Assert.Equal ("SESSION_KEY", Sdk.ApiKey);
		TalvivikAgent.SetContinueSessionMillis (30000L);
		Assert.Equal (30000L, Sdk.Settings ["setContinueSessionMillis"]);
	}

	[Fact]
	public void EventsReachTheSdkWithTheirStatus ()
	{
		// Ends any session an earlier test left open, since session state is shared.
		TalvivikAgent.OnEndSession (null);
		Assert.Same (TalvivikEventStatus.Failed, TalvivikAgent.LogEvent ("EARLY"));
		TalvivikAgent.OnStartSession (null, "KEY");
		var parameters = new Dictionary<string, string> { { "b", "2" }, { "a", "1" } };
		Assert.Same (TalvivikEventStatus.Recorded, TalvivikAgent.LogEvent ("PLAIN"));
		Assert.Same (TalvivikEventStatus.Recorded, TalvivikAgent.LogEvent ("WITH_MAP", parameters));
		// Parameters are printed sorted by key, so "a" comes first although "b" was added first;
		// the status name ends the entry.
		Assert.Equal ("logEvent WITH_MAP {a=1, b=2} -> kTalvivikEventRecorded", Last);
		TalvivikAgent.LogEvent ("TIMED_FLAG", true);
		// Passing true marks the event as timed.
		Assert.Equal ("logEvent TIMED_FLAG timed -> kTalvivikEventRecorded", Last);
		TalvivikAgent.LogEvent ("TIMED_MAP", parameters, true);
		Assert.Equal ("logEvent TIMED_MAP {a=1, b=2} timed -> kTalvivikEventRecorded", Last);
		TalvivikAgent.OnEvent ("ON_EVENT", parameters);
		Assert.Equal ("onEvent ON_EVENT {a=1, b=2}", Last);
		Assert.Same (TalvivikEventStatus.Recorded, AnalyticsApi.LogEvent ("PORTABLE"));
	}

	[Fact]
	public void TimedEventsAndTheirEnds ()
	{
		TalvivikAgent.OnStartSession (null, "KEY");
		TalvivikAgent.LogEvent ("TIMED", new Dictionary<string, string> { { "id", "7" } }, true);
		TalvivikAgent.EndTimedEvent ("TIMED", new Dictionary<string, string> { { "count", "3" } });
		// TakeLast(2) checks the start and the end of the timed event, in that order.
		Assert.Equal (new [] { "logEvent TIMED {id=7} timed -> kTalvivikEventRecorded", "endTimedEvent TIMED {count=3}" }, Sdk.Received.TakeLast (2));
		// The portable timed event returns an object whose EndEvent ends the event under the same
		// name.
		var timedEvent = AnalyticsApi.LogTimedEvent ("PORTABLE_TIMED");
		Assert.Equal ("logEvent PORTABLE_TIMED timed -> kTalvivikEventRecorded", Last);
		timedEvent.EndEvent ();
		Assert.Equal ("endTimedEvent PORTABLE_TIMED", Last);
	}

	[Fact]
	public void ErrorsAndPageViews ()
	{
		AnalyticsApi.LogError (new InvalidOperationException ("broken"));
		// A managed exception is reported as "Type: message" followed by the full type name in
		// parentheses.
		Assert.Equal ("onError InvalidOperationException: broken (System.InvalidOperationException)", Last);
		TalvivikAgent.OnError ("ID", "message", new Java.Lang.Throwable ("cause"));
		// A Java throwable passed with an id and message is shown by its own message in
		// parentheses.
		Assert.Equal ("onError ID: message (cause)", Last);
		AnalyticsApi.LogPageView ();
		Assert.Equal ("onPageView", Last);
	}

	[Fact]
	public void UserDeviceAndLogSettings ()
	{
		TalvivikAgent.SetUserId ("user-1");
		TalvivikAgent.SetAge (42);
		TalvivikAgent.SetGender (Gender.Female);
		// Gender is passed as an sbyte: Female as 0, Unknown as -1.
		Assert.Equal ((sbyte) 0, Sdk.Settings ["setGender"]);
		TalvivikAgent.SetGender (Gender.Unknown);
		Assert.Equal ((sbyte) -1, Sdk.Settings ["setGender"]);
		TalvivikAgent.SetLocation (51.5f, -0.25f);
		// The location is stored as "latitude,longitude"; ClearLocation sets it to null.
		Assert.Equal ("51.5,-0.25", Sdk.Settings ["setLocation"]);
		TalvivikAgent.ClearLocation ();
		Assert.Null (Sdk.Settings ["setLocation"]);
		var criteria = new Criteria ();
		TalvivikAgent.SetLocationCriteria (criteria);
		Assert.Same (criteria, Sdk.Settings ["setLocationCriteria"]);
		TalvivikAgent.SetReportLocation (true);
		TalvivikAgent.SetVersionName ("2.1");
		TalvivikAgent.AddOrigin ("AreaBook", "1.0", new Dictionary<string, string> { { "k", "v" } });
		Assert.Equal ("addOrigin AreaBook 1.0 {k=v}", Last);
		TalvivikAgent.SetLogEnabled (true);
		TalvivikAgent.SetLogEvents (false);
		TalvivikAgent.SetLogLevel (3);
		TalvivikAgent.SetCaptureUncaughtExceptions (true);
		Assert.Equal ("user-1", Sdk.Settings ["setUserId"]);
		Assert.Equal (42, Sdk.Settings ["setAge"]);
		Assert.Equal ("2.1", Sdk.Settings ["setVersionName"]);
		Assert.Equal (3, Sdk.Settings ["setLogLevel"]);
		Assert.Equal (false, Sdk.Settings ["setLogEvents"]);
		Assert.Equal (1, TalvivikAgent.AgentVersion);
		Assert.False (string.IsNullOrEmpty (TalvivikAgent.ReleaseVersion));
	}

	[Fact]
	public void StatusValuesAndTypeRegistrations ()
	{
		var values = TalvivikEventStatus.Values ();
		// Six statuses, in a fixed order where index 2 is UniqueCountExceeded; ToString gives the
		// Java constant's name.
		Assert.Equal (6, values.Length);
		Assert.Same (TalvivikEventStatus.LoggingDelayed, TalvivikEventStatus.ValueOf ("kTalvivikEventLoggingDelayed"));
		Assert.Same (TalvivikEventStatus.UniqueCountExceeded, values [2]);
		Assert.Equal ("kTalvivikEventParamsCountExceeded", TalvivikEventStatus.ParamsCountExceeded.ToString ());
		Assert.Equal ("kTalvivikEventLogCountExceeded", TalvivikEventStatus.LogCountExceeded.ToString ());
		// An unknown constant name throws a Java throwable.
		Assert.Throws<Java.Lang.Throwable> (() => TalvivikEventStatus.ValueOf ("kNoSuchStatus"));

		// Wrapped as Java.Lang.Object, a status still comes back as the type its class is registered to.
		IntPtr statusClass = IntPtr.Zero;
		JNIEnv.FindClass ("com/talvivik/android/TalvivikEventRecordStatus", ref statusClass);
		var field = JNIEnv.GetStaticFieldID (statusClass, "kTalvivikEventFailed", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
		var wrapped = JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod (statusClass, JNIEnv.GetStaticMethodID (statusClass, "values", "()[Lcom/talvivik/android/TalvivikEventRecordStatus;")), JniHandleOwnership.TransferLocalRef, typeof (Java.Lang.Object));
		// Even when asked for as Java.Lang.Object, every element comes back as
		// TalvivikEventStatus.
		Assert.All (wrapped.Cast<object> (), w => Assert.IsType<TalvivikEventStatus> (w));

		// Reassigning the managed Failed field changes what the Java static field resolves to; it
		// is put back from values[0] afterwards.
		TalvivikEventStatus.Failed = TalvivikEventStatus.Recorded;
		Assert.Same (TalvivikEventStatus.Recorded, Java.Lang.Object.GetObject<TalvivikEventStatus> (JNIEnv.GetStaticObjectField (statusClass, field), JniHandleOwnership.TransferLocalRef));
		TalvivikEventStatus.Failed = values [0];

		// An unknown method, or a known one with another signature, fails as Java would.
		Assert.Throws<Java.Lang.Throwable> (() => JNIEnv.GetStaticMethodID (statusClass, "values", "()V"));
		IntPtr missing = IntPtr.Zero;
		Assert.Throws<Java.Lang.Throwable> (() => JNIEnv.FindClass ("com/talvivik/android/Missing", ref missing));
		var valueOf = JNIEnv.GetStaticMethodID (statusClass, "valueOf", "(Ljava/lang/String;)Lcom/talvivik/android/TalvivikEventRecordStatus;");
		// Calling valueOf with an int argument where it takes a String throws.
		Assert.Throws<Java.Lang.Throwable> (() => JNIEnv.CallStaticObjectMethod (statusClass, valueOf, new JValue (1)));
	}
}
