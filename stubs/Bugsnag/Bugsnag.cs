// Stand-in for the Bugsnag error-report client (a service that can't be reached here): it keeps each
// notice, with the context and severity it was sent with, and prints it.
using System;
using System.Collections.Generic;
using Bugsnag.Data;

namespace Bugsnag
{
    public interface IBugsnagClient
    {
        string Context { get; set; }
        void Notify(Exception e);
        void Notify(Exception e, ErrorSeverity severity);
    }

    public class Notice
    {
        public Exception Exception { get; set; }
        public string Context { get; set; }
        public ErrorSeverity Severity { get; set; }
    }

    public class BugsnagClient : IBugsnagClient
    {
        public BugsnagClient(string apiKey)
        {
            ApiKey = apiKey;
        }

        public string ApiKey { get; }
        public string Context { get; set; }
        public List<Notice> Notices { get; } = new List<Notice>();

        public void Notify(Exception e)
        {
            Notify(e, ErrorSeverity.Error);
        }

        public void Notify(Exception e, ErrorSeverity severity)
        {
            lock (Notices)
                Notices.Add(new Notice { Exception = e, Context = Context, Severity = severity });
            Console.WriteLine("[Bugsnag] " + severity + " in " + Context + ": " + e.GetType().Name + ": " + e.Message);
        }
    }
}

namespace Bugsnag.Data
{
    public enum ErrorSeverity
    {
        Error,
        Warning,
        Info
    }
}
