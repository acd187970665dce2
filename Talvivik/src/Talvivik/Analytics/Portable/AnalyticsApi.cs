using System;

namespace Talvivik.Analytics.Portable
{
	/// <summary>
	/// The calls that shared code makes, handed on to TalvivikAgent.
	/// </summary>
	public static class AnalyticsApi
	{
		public static void LogPageView ()
		{
			TalvivikAgent.OnPageView ();
		}

		public static TalvivikEventStatus LogEvent (string eventId)
		{
			return TalvivikAgent.LogEvent (eventId);
		}

		/// <summary>
		/// Starts a timed event; EndEvent on the result ends it.
		/// </summary>
		public static TimedEvent LogTimedEvent (string eventId)
		{
			return new TimedEvent (eventId);
		}

		public static void LogError (Exception exception)
		{
			TalvivikAgent.OnError (exception.GetType ().Name, exception.Message, exception.GetType ().FullName);
		}
	}

	public class TimedEvent
	{
		public TimedEvent (string eventId)
		{
			EventId = eventId;
			Status = TalvivikAgent.LogEvent (eventId, true);
		}

		public string EventId { get; }

		public TalvivikEventStatus Status { get; }

		public void EndEvent ()
		{
			TalvivikAgent.EndTimedEvent (EventId);
		}
	}
}
