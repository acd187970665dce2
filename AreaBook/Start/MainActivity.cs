using System;
using Android.Content;
using Bugsnag;
using Talvivik.Analytics;

namespace AreaBook.Start
{
    /// <summary>
    /// Does what the phone's main activity does, on the phone stand-in (stubs/Forms).
    /// </summary>
    public static class MainActivity
    {
        /// <summary>
        /// The service address is a setting: the argument, else AREABOOK_SERVICE_URL, else this
        /// machine's port 5080, where the replacement server listens by default.
        /// </summary>
        public static App Launch(string serviceUrl = null)
        {
            Phone.Forms.Init();
            Device.BugSnag = new BugsnagClient(Config.BugSnagAPIKey);
            TalvivikAgent.OnStartSession(new Context(), Config.TalvivikAPIKey);
            Config.ServiceUrl = serviceUrl ?? Environment.GetEnvironmentVariable("AREABOOK_SERVICE_URL") ?? "http://localhost:5080/";

            var app = new App();
            Phone.Forms.Show(app);
            return app;
        }

        static void Main(string[] args)
        {
            Launch(args.Length > 0 ? args[0] : null);
            Console.WriteLine(Phone.Forms.Screen());
            Phone.Forms.Sleep();
        }
    }
}
