using System;
using System.Collections.Generic;
using System.Linq;
using Talvivik.Analytics;
using Talvivik.Analytics.Portable;

namespace AreaBook
{
    /// <summary>
    /// Timed events with parameters and error logs, handed on to the Talvivik binding. Parameter
    /// values are sent as text.
    /// </summary>
    public static class Analytics
    {
        /// <summary>
        /// Returns the timed event's id, which EndTimedEvent takes.
        /// </summary>
        public static string StartTimedEvent<T>(string eventId, IDictionary<string, T> parameters)
        {
            TalvivikAgent.LogEvent(eventId, ToText(parameters), true);
            return eventId;
        }

        public static void EndTimedEvent(string timedEvent)
        {
            TalvivikAgent.EndTimedEvent(timedEvent);
        }

        public static void EndTimedEvent<T>(string timedEvent, IDictionary<string, T> parameters)
        {
            TalvivikAgent.EndTimedEvent(timedEvent, ToText(parameters));
        }

        public static void LogError(Exception e)
        {
            AnalyticsApi.LogError(e);
        }

        static IDictionary<string, string> ToText<T>(IDictionary<string, T> parameters)
        {
            return parameters.ToDictionary(p => p.Key, p => Convert.ToString(p.Value));
        }
    }
}
