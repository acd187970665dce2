/*
 * Runs AreaBook's sign-in, PIN, directory, history and record jobs against the service that
 * Service.Start launches, and checks what the app stores and shows. Each test fills or empties the
 * local store, launches the app with or without the service URL, then drives forms through the
 * static Ui helpers. It checks the form on screen, alerts, the local data layers and the JSON
 * records the service holds (Service.State). It also checks what reached Bugsnag and the analytics
 * SDK double. Several steps block on tasks with Wait() or Result, or poll with Until, so each
 * check runs after the app's asynchronous work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AreaBook;
using Bugsnag;
using Bugsnag.Data;
using Newtonsoft.Json.Linq;
using Phone;
using Xamarin.Forms;
using Xunit;
using static Ui;
using Record = AreaBook.Record;
using Sdk = Com.Talvivik.Android.TalvivikAgent;

/// <summary>
/// AreaBook's jobs that reach its services, against the replacement server.
/// </summary>
public class ServiceTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts its own service and points
	/// Config.ServiceUrl at it before the constructor runs. Tests that call Launch without this url
	/// meet a service the app cannot reach.
	/// </summary>
	readonly string url = Config.ServiceUrl = Service.Start ();

	public ServiceTests ()
	{
		Forms.Init ();
	}

	/// <summary>
	/// Does something that shows the HUD, and waits until the HUD is dismissed.
	/// </summary>
	static void WithHud (Action action)
	{
		// Only log entries added after this count is taken are searched, so a "Dismiss" left by an
		// earlier HUD cannot end the wait at once.
		var shown = Forms.HudLog.Count;
		action ();
		// Polls until a "Dismiss" appears among the new entries; the text names what is being
		// awaited.
		Until (() => Forms.HudLog.Skip (shown).Contains ("Dismiss"), "the HUD's work");
	}

	static void SignIn (string username, string password, bool remember = false)
	{
		Type ("usernameEntry", username);
		Type ("passwordEntry", password);
		// The switch is set on every sign-in; with the default false the app drops the saved
		// username, as the first test checks after its second sign-in.
		Find<Switch> ("saveSwitch").IsToggled = remember;
		// The click is raised through IButtonController.SendClicked, and because sign-in shows the
		// HUD the helper waits for its dismissal.
		WithHud (() => ((IButtonController) Find<Button> ("signInButton")).SendClicked ());
		Settle ();
	}

	/// <summary>
	/// A record the bishop adds for the Davis household, through the app's create call.
	/// </summary>
	static void BishopAdds (string note, PermissionLevel level = PermissionLevel.WardCouncil)
	{
		Fill (Bishop);
		// Wait() blocks until the create call has finished, so the record is on the service before
		// the test goes on; household 4001 is the Davis household.
		RecordsBL.CreateAndSave (level, note, Household ("4001")).Wait ();
	}

	void OpenDavis ()
	{
		// Starts as an already signed-in user against the service, passes the PIN form, then taps
		// directory row 0, 3, which the later steps expect to open the household form.
		Launch (SignedIn (), url);
		EnterPin ();
		TapRow ("directoryListView", 0, 3);
	}

	/// <summary>
	/// The records as the service holds them, as raw JSON objects rather than AreaBook records.
	/// </summary>
	List<JObject> Stored => Service.State.Records;

	[Fact]
	public void SigningInStoresTheUnitThenAsksForANewPin ()
	{
		// Seeds the service with one record for unit 12345, viewer "4" and member 4001, then
		// empties the local store, so the record can only come back through the sign-in's
		// download.
		RecordsSAL.CreateAndSaveAll (new List<Record> { new Record { Value = "seeded", UnitNumber = "12345", CreatedAt = DateTime.UtcNow,
			ViewerIds = new List<string> { "4" }, MemberIds = new List<string> { "4001" }, ExcludeIds = new List<string> { "0" } } }).Wait ();
		SharedDAL.TruncateAll ();
		Launch (serviceUrl: url);
		SignIn ("bishop", "bishop-pass", remember: true);
		Assert.IsType<PinForm> (Shown);
		Assert.Equal (Strings.CreatePin, Shown.Title);
		// A completed sign-in leaves the bishop's user, unit 12345, 7 households and 35 callings
		// in the local store.
		Assert.Equal ((Bishop, "12345", 7, 35), (UserDAL.Get ().Id, UnitDAL.Get ().Id, HouseholdsDAL.GetAll ().Count, CallingsDAL.GetAll ().Count));
		Assert.Equal ("seeded", Assert.Single (RecordsDAL.GetAll ().Result).Value);
		Assert.Equal ("bishop", Application.Current.Properties [Strings.UsernameKey]);
		// The last login date is kept as a string and must fall within the last minute.
		Assert.InRange (DateTime.Parse ((string) Application.Current.Properties [Strings.LastLoginDateKey]), DateTime.Now.AddMinutes (-1), DateTime.Now);

		Type ("createPinEntry", "1234");
		Type ("confirmPinEntry", "1234");
		Tap (Strings.Save);
		Forms.Sleep ();

		// Pin, on the next start: back from the PIN entry to the sign-in, then the PIN entry again; the
		// switch off forgets the name.
		AreaBook.Start.MainActivity.Launch (url);
		// Going back from the PIN entry reaches the sign-in form, where the name saved with
		// remember: true is filled in.
		Shown.Navigation.PopAsync ();
		Assert.Equal ("bishop", Find<Entry> ("usernameEntry").Text);
		SignIn ("bishop", "bishop-pass");
		Assert.Equal (Strings.SignIn, Assert.IsType<PinForm> (Shown).Title);
		// The second sign-in ran with the switch off, so the stored username is gone.
		Assert.False (Application.Current.Properties.ContainsKey (Strings.UsernameKey));

		// ForceSync: an old sign-in; the sign-in closes and the directory loads.
		Launch (SignedIn (daysAgo: 100), url);
		SignIn ("bishop", "bishop-pass");
		Assert.NotEmpty (Rows ("directoryListView"));
		Assert.IsType<DirectoryForm> (Shown);
	}

	[Fact]
	public void AWrongPasswordIsRefused ()
	{
		SharedDAL.TruncateAll ();
		Launch (serviceUrl: url);
		SignIn ("bishop", "wrong");
		WaitForReport ();
		// The alert joins the general error text and the reason with ": ".
		Assert.Contains (Strings.AnErrorOccurred + ": " + Strings.InvalidCredentials, LastAlert);
		// The same failure reaches Bugsnag exactly once and the analytics SDK as an onError of
		// type AreaBook.BLException.
		Assert.Equal (Strings.InvalidCredentials, ((BugsnagClient) AreaBook.Device.BugSnag).Notices.Single ().Exception.Message);
		Assert.Equal ("onError BLException: " + Strings.InvalidCredentials + " (AreaBook.BLException)", Sdk.Received.Last ());
		Assert.Null (UserDAL.Get ());
		Assert.IsType<LoginForm> (Shown);

		Fill (Bishop);
		// With a stored user and an old sign-in, a wrong password keeps the sign-in form in its
		// Sync mode.
		Launch (SignedIn (daysAgo: 100), url);
		SignIn ("bishop", "wrong");
		Until (() => LastAlert != null, "the alert");
		Assert.Contains (Strings.InvalidCredentials, LastAlert);
		Assert.Equal (Strings.Sync, Assert.IsType<LoginForm> (Shown).Title);
	}

	[Fact]
	public void HistoryRefreshesFromTheService ()
	{
		BishopAdds ("from the service");
		Fill (ReliefSocietyPresident);
		Launch (SignedIn (), url);
		EnterPin ();
		Tap (Strings.History);
		// The record exists only on the service, so the history starts empty until it is
		// refreshed.
		Assert.Empty (Rows ("historyListView"));
		Find<ListView> ("historyListView").BeginRefresh ();
		// Both conditions are needed: the row can appear before the list has stopped refreshing.
		Until (() => Rows ("historyListView").Count == 1 && !Find<ListView> ("historyListView").IsRefreshing, "the history");
		// Each history row is a HistoryInnerCollection group; this one holds a single entry.
		var entry = Assert.Single ((HistoryInnerCollection) Rows ("historyListView") [0]);
		Assert.Equal (("Davis, Peter & Ann", "from the service"), (entry.Household.CoupleName, entry.Record.Value));
	}

	[Fact]
	public void ResyncingTheDirectoryAsksToSignInAgain ()
	{
		Fill (Bishop);
		Launch (SignedIn (), url);
		EnterPin ();
		var list = Find<ListView> ("directoryListView");
		// The reply is set before the refresh that raises the ReadyToSync prompt; Cancel keeps the
		// directory and its 7 households and stops the refresh.
		Answer (Strings.Cancel);
		list.BeginRefresh ();
		Assert.Contains (Strings.ReadyToSync, LastAlert);
		Assert.IsType<DirectoryForm> (Shown);
		Assert.False (list.IsRefreshing);
		Assert.Equal (7, HouseholdsDAL.GetAll ().Count);

		// Ok leads instead to the sign-in form in Sync mode.
		Answer (Strings.Ok);
		list.BeginRefresh ();
		Assert.Equal (Strings.Sync, Assert.IsType<LoginForm> (Shown).Title);
		SignIn ("bishop", "bishop-pass");
		Assert.IsType<DirectoryForm> (Shown);

		// A forced sync fetches the households again, also when the store holds some.
		HouseholdsDAL.RefreshAll (new List<Household> { Household ("4001") });
		// After the store is cut down to one household, passing true fetches again, and the groups
		// sum back to 7.
		Assert.Equal (7, HouseholdsBL.GetAllAsCollection (true).Result.Sum (g => g.Count));
	}

	[Fact]
	public void AddedRecordsListForTheirViewersOnly ()
	{
		Fill (Bishop);
		OpenDavis ();
		Toolbar ("ic_add.png");
		// The picker index is taken from the enum's integer value, so the picker's order must
		// match PermissionLevel.
		Find<Picker> ("picker").SelectedIndex = (int) PermissionLevel.WardCouncil;
		Type ("noteEditor", "needs a ride to church");
		WithHud (() => Toolbar (Strings.Save));
		Assert.IsType<HouseholdForm> (Shown);
		var stored = Assert.Single (Stored);
		// The note's text does not appear anywhere in the JSON the service stored.
		Assert.DoesNotContain ("ride", stored.ToString ());
		// A ward council record is stored with level 2 and 13 viewer ids.
		Assert.Equal ((2, 13), ((int) stored ["level"], stored ["viewerIds"].Count ()));

		// The bishop excluded himself: a refresh from the service lists nothing for him.
		WithHud (() => Tap (Strings.Refresh));
		Assert.Empty (Rows ("listView"));
		// The refresh reports its count to the analytics SDK as a timed event ending with
		// RecordCount=0.
		Assert.Contains ("endTimedEvent RecordsBL-GetRecordsByHousehold {RecordCount=0}", Sdk.Received);

		// The local store now holds one cached record, for household 5001.
		Fill (ReliefSocietyPresident, NewRecord ("cached", "5001"));
		// Passing true fetches from the service; the call without it reads the local store, which
		// keeps household 5001's cached record apart from 4001's.
		var record = Assert.Single (RecordsBL.GetRecordsForHousehold (Household ("4001"), true).Result);
		Assert.Equal ("cached", Assert.Single (RecordsBL.GetRecordsForHousehold (Household ("5001"))).Value);
		Assert.Equal (("needs a ride to church", Strings.WardCouncil), (record.Value, record.FormattedViewers));
		// The fetched record was saved locally under the same Id.
		Assert.Equal (record.Id, Assert.Single (RecordsBL.GetRecordsForHousehold (Household ("4001"))).Id);
	}

	[Fact]
	public void AWardCouncilMemberDeletesARecordAfterConfirming ()
	{
		BishopAdds ("to be deleted");
		Fill (ReliefSocietyPresident);
		OpenDavis ();
		WithHud (() => Tap (Strings.Refresh));
		TapRow ("listView", 0);
		// The reply to the confirmation prompt is set before Delete is tapped.
		Answer (Strings.Delete);
		WithHud (() => Tap (Strings.Delete));
		Assert.IsType<HouseholdForm> (Shown);
		Assert.Empty (Stored);
		Assert.Empty (Rows ("listView"));
		Assert.True (Find<StackLayout> ("emptyStateView").IsVisible);

		// A record the service does not hold: the service refuses.
		RecordsDAL.InsertOrReplace (NewRecord ("only here", "4001"));
		// Going back and reopening the household lists the locally inserted record.
		Shown.Navigation.PopAsync ();
		TapRow ("directoryListView", 0, 3);
		TapRow ("listView", 0);
		Answer (Strings.Delete);
		WithHud (() => Tap (Strings.Delete));
		Until (() => ((BugsnagClient) AreaBook.Device.BugSnag).Notices.Any (n => n.Severity == ErrorSeverity.Warning), "the error's report");
		Assert.Contains (Strings.RecordNotDeleted, LastAlert);
		Assert.IsType<RecordDetailForm> (Shown);
	}

	[Fact]
	public void SignOutClearsTheStoreAndAsksForANewPinAfterSigningIn ()
	{
		Fill (Bishop);
		Launch (SignedIn (), url);
		EnterPin ();
		Toolbar (Strings.Menu);
		Tap (Strings.SignOut);
		Assert.IsType<LoginForm> (Shown);
		Assert.Null (UserDAL.Get ());
		Assert.Empty (HouseholdsDAL.GetAll ());
		Assert.False (Application.Current.Properties.ContainsKey (Strings.LastLoginDateKey));
		// After sign-out the service no longer returns a current user and the call fails with
		// SALException.
		Assert.ThrowsAsync<SALException> (() => UserSAL.GetCurrentUser ()).Wait ();

		// Another user signing in after sign-out must create a new PIN.
		SignIn ("rspresident", "relief-pass");
		Assert.Equal (Strings.CreatePin, Assert.IsType<PinForm> (Shown).Title);
		Assert.Equal (ReliefSocietyPresident, UserDAL.Get ().Id);
	}

	[Fact]
	public void BatchUploadPutAndDeleteByObjectId ()
	{
		Fill (Bishop);
		Launch (serviceUrl: url);
		var records = new [] { "first", "second", "other unit" }.Select (v => NewRecord (v, "4001", PermissionLevel.Bishopric)).ToList ();
		// The third record belongs to unit 99999, so the fetch for unit 12345 returns only the
		// first two.
		records [2].UnitNumber = "99999";
		RecordsSAL.CreateAndSaveAll (records).Wait ();
		Assert.Equal (3, Stored.Count);
		var fetched = RecordsSAL.GetAll (new List<string> { "4001" }, new List<string> { "4" }, new List<string> { Bishop }, "12345").Result;
		Assert.Equal (new [] { "first", "second" }, fetched.Select (r => r.Value).OrderBy (v => v));

		var first = fetched.Single (r => r.Value == "first");
		first.Value = "changed";
		first.ViewerIds = new List<string> { "143" };
		RecordsSAL.Put (first).Wait ();
		// The service copy is updated, yet its JSON does not show the new text; the change is read
		// back through the new viewer id 143.
		Assert.DoesNotContain ("changed", Stored.Single (r => (string) r ["objectId"] == first.ObjectId).ToString ());
		Assert.Equal ("changed", RecordsSAL.GetAll (new List<string> { "4001" }, new List<string> { "143" }, new List<string> { Bishop }, "12345").Result.Single ().Value);

		RecordsSAL.Delete (first).Wait ();
		// After the delete, the history over viewers 4 and 143 in unit 12345 holds only "second";
		// "other unit" is left out by its unit.
		Assert.Equal ("second", RecordsSAL.GetHistory (new List<string> { "4", "143" }, "12345").Result.Single ().Value);

		SharedDAL.TruncateAll ();
		// Signs in at the service layer alone, with no UI, to load the relief society president's
		// callings.
		UserSAL.SignIn ("rspresident", "relief-pass").Wait ();
		Assert.Equal (35, CallingsBL.GetAll ("12345").Result.Count);
		Assert.Equal ("Relief Society", CallingsBL.GetOrganization (new User { Id = ReliefSocietyPresident }, null));
		Assert.True (CallingsBL.IsUserMemberOfOrganization (new User { Id = Bishop }, CallingsBL.Bishopric ()));
	}

	[Fact]
	public void TheSixthWrongPinForgetsThePinAndASignInCreatesANewOne ()
	{
		Fill (Bishop);
		Launch (SignedIn (), url);
		// Each of the first five wrong PINs brings the mismatch alert and leaves the PIN form
		// shown.
		for (int i = 0; i < 5; i++) {
			EnterPin ("9999");
			Assert.Contains (Strings.PinsDontMatch, LastAlert);
			Assert.IsType<PinForm> (Shown);
		}
		EnterPin ("9999");
		Assert.Contains (Strings.LockoutDuration, LastAlert);
		Assert.IsType<LoginForm> (Shown);
		// The sixth locks out: the PIN stored under the Enc of PinKey is removed and the sign-in
		// form returns.
		Assert.False (Application.Current.Properties.ContainsKey (Enc (Strings.PinKey)));

		SignIn ("bishop", "bishop-pass");
		Assert.Equal (Strings.CreatePin, Assert.IsType<PinForm> (Shown).Title);
		Type ("createPinEntry", "2468");
		Type ("confirmPinEntry", "2468");
		Tap (Strings.Save);
		Settle ();
		Assert.IsType<DirectoryForm> (Shown);
		Assert.NotEmpty (Rows ("directoryListView"));
	}

	[Fact]
	public void SigningInWithoutTheServiceShowsTheAlert ()
	{
		SharedDAL.TruncateAll ();
		// Launch with no service URL: the sign-in fails and the alert reports invalid credentials.
		Launch ();
		SignIn ("bishop", "bishop-pass");
		WaitForReport ();
		Assert.Contains (Strings.AnErrorOccurred + ": " + Strings.InvalidCredentials, LastAlert);
		Assert.Null (UserDAL.Get ());
		Assert.IsType<LoginForm> (Shown);
	}

	[Fact]
	public void AnUnreachableServiceGivesTheBusinessLayersTexts ()
	{
		SharedDAL.TruncateAll ();
		Launch ();
		// Wait() wraps failures in AggregateException; the inner message is the business layer's
		// own text for each call.
		Assert.Equal (Strings.InternetConnectionError, Assert.Throws<AggregateException> (() => HouseholdsBL.GetAll ("12345").Wait ()).InnerException.Message);
		Fill (Bishop);
		Assert.Equal (Strings.RecordNotCreated, Assert.Throws<AggregateException> (() => RecordsBL.CreateAndSave (PermissionLevel.JustMe, "note", Household ("4001")).Wait ()).InnerException.Message);
		Assert.Equal (Strings.RecordNotDeleted, Assert.Throws<AggregateException> (() => RecordsBL.Delete (NewRecord ("note", "4001")).Wait ()).InnerException.Message);
	}
}
