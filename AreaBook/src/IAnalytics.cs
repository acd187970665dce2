/*
 * Abstracts an analytics backend: a session starts with an API key, then errors, events, page
 * views and timed events are logged.
 */
using System;
using System.Collections.Generic;

namespace AreaBook
{
    public interface IAnalytics
    {
        void StartSession(string apiKey);
        void LogError(Exception exception);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
        void LogPageView();
        void LogTimedEvent(string eventId);
        /// <summary>
        /// Closes a timed event opened by LogTimedEvent with the same eventId; the overload also
        /// attaches parameters.
        /// </summary>
        void EndTimedEvent(string eventId);
        void EndTimedEvent(string eventId, IDictionary<string, string> parameters);
        void SetUserId(string userId);
        void SetLogEnabled(bool isEnabled);
        void SetVersionName(string versionName);
    }
}
