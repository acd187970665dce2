/*
 * Runs the Talvivik binding's calls in order: an event logged before any session, then the session
 * start with an API key, a user id, an event with parameters, a timed event started and ended, an
 * error and a page view. It finally prints each call that the Android agent class recorded.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Talvivik.Analytics;
using Talvivik.Analytics.Portable;

// The Talvivik binding's calls, on the stand-in runtime and SDK (stubs/Mono.Android).
class Program
{
	static void Main ()
	{
		Console.WriteLine ("LogEvent before the session: " + TalvivikAgent.LogEvent ("EXAMPLE_TOO_EARLY"));

		TalvivikAgent.OnStartSession (new Context (), "EXAMPLE_API_KEY");
		TalvivikAgent.SetUserId ("example-user");
		Console.WriteLine ("Session active: " + TalvivikAgent.IsSessionActive);
		Console.WriteLine ("LogEvent with parameters: " + TalvivikAgent.LogEvent ("EXAMPLE_EVENT", new Dictionary<string, string> { { "source", "example" } }));

		var timedEvent = AnalyticsApi.LogTimedEvent ("EXAMPLE_TIMED_EVENT");
		Console.WriteLine ("Timed event: " + timedEvent.Status);
		timedEvent.EndEvent ();

		AnalyticsApi.LogError (new InvalidOperationException ("example error"));
		AnalyticsApi.LogPageView ();

		Console.WriteLine ("The SDK stand-in received:");
		foreach (var line in Com.Talvivik.Android.TalvivikAgent.Received)
			Console.WriteLine ("  " + line);
	}
}
