using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using AreaBook;
using AreaBook.Start;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Phone;
using Xamarin.Forms;

/// <summary>
/// Acts as a person would on the phone stand-in, and fills the local store as the DAL classes do.
/// </summary>
static class Ui
{
	public const string Bishop = "1001", ReliefSocietyPresident = "2001", Member = "3001";
	public const string Closed = "http://127.0.0.1:9/";

	[ModuleInitializer]
	internal static void Init ()
	{
		Environment.SetEnvironmentVariable ("XDG_DATA_HOME", Path.Combine (Path.GetTempPath (), "areabook-tests-" + Environment.ProcessId));
	}

	public static JObject UnitFile => JObject.Parse (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "unit.json")));

	public static string Enc (string text) => new Crypto ().Encrypt (text, Config.EncryptionPassword);

	/// <summary>
	/// Properties of a user who set PIN 1234 and signed in daysAgo days ago.
	/// </summary>
	public static Dictionary<string, object> SignedIn (int daysAgo = 1) => new Dictionary<string, object> {
		{ Enc (Strings.PinKey), Enc ("1234") }, { Strings.LastLoginDateKey, DateTime.Now.AddDays (-daysAgo).ToString () } };

	public static App Launch (Dictionary<string, object> properties = null, string serviceUrl = Closed)
	{
		Forms.Answers.Clear ();
		Forms.Alerts.Clear ();
		Forms.OpenedUris.Clear ();
		SharedSAL.ClearCookies ();
		Directory.CreateDirectory (Path.GetDirectoryName (Forms.PropertiesFile));
		File.WriteAllText (Forms.PropertiesFile, JsonConvert.SerializeObject (properties ?? new Dictionary<string, object> ()));
		return MainActivity.Launch (serviceUrl);
	}

	/// <summary>
	/// The store as a sign-in leaves it for the given individual, with the given records.
	/// </summary>
	public static void Fill (string individualId, params Record [] records)
	{
		SharedDAL.TruncateAll ();
		UserDAL.Refresh (new User { Id = individualId });
		UnitDAL.Refresh (new Unit { Id = "12345", Good = true });
		var unit = UnitFile;
		HouseholdsDAL.RefreshAll (unit ["households"].ToObject<List<Household>> ());
		CallingsDAL.RefreshAll (unit ["callings"].ToObject<List<Calling>> ());
		RecordsDAL.InsertOrReplaceAll (records.ToList ());
	}

	public static Record NewRecord (string value, string memberId, PermissionLevel level = PermissionLevel.WardCouncil, int daysAgo = 0, string exclude = "0") => new Record {
		Value = value, UnitNumber = "12345", CreatedAt = DateTime.UtcNow.AddDays (-daysAgo), Level = level, MemberIds = new List<string> { memberId },
		ViewerIds = CallingsBL.GetAll (level).Select (c => c.Id).ToList (), ExcludeIds = new List<string> { exclude } };

	public static Household Household (string id) => HouseholdsDAL.Get (id);

	public static Page Shown => Forms.CurrentPage;

	public static T Find<T> (string name) where T : Element => Shown.FindByName<T> (name);

	static IEnumerable<View> All (View view) => new [] { view }.Concat ((view as Layout<View>)?.Children.SelectMany (All) ?? new View [0]);

	public static void Tap (string text)
	{
		var button = All (((ContentPage) Shown).Content).OfType<Button> ().First (b => b.Text == text && b.IsVisible);
		((IButtonController) button).SendClicked ();
	}

	public static void Toolbar (string textOrIcon)
	{
		var item = Shown.ToolbarItems.First (t => t.Text == textOrIcon || (t.IconImageSource as FileImageSource)?.File == textOrIcon);
		((IMenuItemController) item).Activate ();
	}

	/// <summary>
	/// Taps a row, as the list's renderer does once it has counted the rows; while the list is
	/// reloading, the tap waits for it.
	/// </summary>
	public static void TapRow (string list, int group, int index = -1)
	{
		var view = Find<ListView> (list);
		Until (() => {
			try {
				_ = view.TemplatedItems.Count;
				if (index < 0)
					view.NotifyRowTapped (group, null);
				else
					view.NotifyRowTapped (group, index, null);
				return true;
			}
			catch (ArgumentOutOfRangeException) {
				return false;
			}
		}, "the list");
	}

	public static void Type (string entry, string text) => Find<InputView> (entry).Text = text;

	public static void Answer (params string [] taps)
	{
		foreach (var tap in taps)
			Forms.Answers.Enqueue (tap);
	}

	public static string LastAlert => Forms.Alerts.LastOrDefault ();

	public static IList<object> Rows (string list) => Find<ListView> (list).ItemsSource?.Cast<object> ().ToList () ?? new List<object> ();

	/// <summary>
	/// Enters the PIN on the PIN entry.
	/// </summary>
	public static void EnterPin (string pin = "1234")
	{
		Type ("enterPinEntry", pin);
		Tap (Strings.Enter);
		Settle ();
	}

	/// <summary>
	/// Waits, when the directory is in front, until it has stopped reloading its lists.
	/// </summary>
	public static void Settle ()
	{
		if (!(Shown is DirectoryForm))
			return;
		object last = null;
		var since = DateTime.Now;
		Until (() => {
			var now = Find<ListView> ("directoryListView").ItemsSource;
			if (now != last) {
				last = now;
				since = DateTime.Now;
			}
			return now != null && DateTime.Now - since > TimeSpan.FromSeconds (1);
		}, "the directory to load");
	}

	/// <summary>
	/// Waits until the page has reported its error to the error-report client and to analytics.
	/// </summary>
	public static void WaitForReport ()
	{
		Until (() => ((Bugsnag.BugsnagClient) AreaBook.Device.BugSnag).Notices.Count > 0 && Com.Talvivik.Android.TalvivikAgent.Received.Last ().StartsWith ("onError"), "the error's report");
	}

	public static void Until (Func<bool> condition, string what = "the condition")
	{
		var end = DateTime.Now.AddSeconds (20);
		while (!condition ()) {
			if (DateTime.Now > end)
				throw new TimeoutException ("Waited for " + what + "; on screen:\n" + Forms.Screen () + "\nalerts: " + string.Join (" / ", Forms.Alerts));
			Thread.Sleep (20);
		}
	}
}

/// <summary>
/// The replacement server, started in this process on a free port of this machine.
/// </summary>
static class Service
{
	static WebApplication app;
	public static AreaBook.Server.Program State;

	public static string Start ()
	{
		if (app == null) {
			app = AreaBook.Server.Program.Create (new [] { "--urls", "http://127.0.0.1:0" }, out State);
			app.StartAsync ().Wait ();
		}
		lock (State.Records)
			State.Records.Clear ();
		return app.Services.GetRequiredService<IServer> ().Features.Get<IServerAddressesFeature> ().Addresses.First () + "/";
	}
}
