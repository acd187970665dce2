/*
 * Drives AreaBook's screens the way a person would, through the Ui helpers. Each test either fills
 * the local store with Fill or empties it, writes the stored properties and starts the app with
 * Launch. It then taps, types and queues answers to alerts. Finally it asserts on the page in
 * front, its lists, the last alert and the lines that the analytics SDK recorded in Sdk.Received.
 * Launch keeps its default closed service address, so every network call here fails; the
 * failed-refresh test depends on that. Row taps go through TapRow, which waits while a list
 * reloads, and BackToDirectory waits for the directory's new ItemsSource.
 */
using System;
using System.Linq;
using AreaBook;
using Bugsnag;
using Phone;
using Xamarin.Forms;
using Xunit;
using Record = AreaBook.Record;
using static Ui;
using Sdk = Com.Talvivik.Android.TalvivikAgent;

/// <summary>
/// AreaBook's screens as a person uses them, on a local store filled through the DAL classes.
/// </summary>
public class PhoneTests
{
	/// <summary>
	/// Launches signed in (PIN 1234 entered) and waits for the directory.
	/// </summary>
	static void SignedInDirectory (string individualId, Func<Record []> records = null)
	{
		// The records come from a delegate that is invoked only after Fill. NewRecord asks
		// CallingsBL.GetAll for viewer ids, and RulesTests show that CallingsBL reads the callings
		// Fill stores; building the records before Fill would read whatever the store held then.
		Fill (individualId);
		RecordsDAL.InsertOrReplaceAll ((records?.Invoke () ?? new Record [0]).ToList ());
		// SignedIn() stores PIN 1234 and a sign-in one day old, so the PIN page opens. EnterPin
		// types 1234 and waits until the directory's lists stop changing.
		Launch (SignedIn ());
		EnterPin ();
	}

	static void OpenHousehold (string id)
	{
		// The directory's ItemsSource is a list of household groups, starred first. TapRow needs
		// both the group index and the row index within that group. If no group holds the id,
		// FindIndex gives -1, and indexing groups with it throws before any tap happens.
		var groups = Rows ("directoryListView").Cast<HouseholdInnerCollection> ().ToList ();
		var group = groups.FindIndex (g => g.Any (h => h.Id == id));
		TapRow ("directoryListView", group, groups [group].FindIndex (h => h.Id == id));
	}

	/// <summary>
	/// Goes back to the directory and waits for it to reload its lists.
	/// </summary>
	static void BackToDirectory ()
	{
		// The old ItemsSource is read before popping. The wait then ends once the root directory
		// has assigned a different one, which shows a reload has happened since the pop.
		var directory = Application.Current.MainPage.Navigation.NavigationStack [0];
		var before = directory.FindByName<ListView> ("directoryListView").ItemsSource;
		Shown.Navigation.PopToRootAsync ();
		Until (() => directory.FindByName<ListView> ("directoryListView").ItemsSource != before, "the directory's reload");
	}

	/// <summary>
	/// Contains on the collection matches whole lines only, so a prefix or part of a line is not
	/// found.
	/// </summary>
	static bool Received (string line) => Sdk.Received.Contains (line);

	[Fact]
	public void StartPutsTheSignInForTheStoredStateInFront ()
	{
		// With an empty store and no properties, the sign-in page is shown with no toolbar items.
		// The screen text starts with the directory section and also holds the sign-in section.
		SharedDAL.TruncateAll ();
		Launch ();
		Assert.IsType<LoginForm> (Shown);
		Assert.Empty (Shown.ToolbarItems);
		Assert.StartsWith ("== Directory ==", Forms.Screen ());
		Assert.Contains ("== Sign In ==", Forms.Screen ());

		Fill (Bishop);
		Launch (SignedIn ());
		Assert.IsType<PinForm> (Shown);
		Assert.False (Find<Entry> ("createPinEntry").IsVisible);

		// A sign-in 100 days old is past the three-month limit that SignInIsValidForThreeMonths
		// checks. The sign-in page therefore returns, with Sync as both its title and its button
		// text.
		Launch (SignedIn (daysAgo: 100));
		Assert.IsType<LoginForm> (Shown);
		Assert.Equal (Strings.Sync, Shown.Title);
		Assert.Equal (Strings.Sync, Find<Button> ("signInButton").Text);
	}

	[Fact]
	public void CreatingAPinChecksItsRules ()
	{
		Fill (Bishop);
		Launch ();
		Shown.Navigation.PushAsync (new PinForm (new PinFormArgs (PinContext.Create)));
		Assert.False (Find<Button> ("enterButton").IsVisible);
		// The order of checks shows that length is tested first. Empty entries fail on length,
		// 1234 against 1243 fails on matching, and 123 twice fails on length even though the two
		// entries agree.
		Tap (Strings.Save);
		Assert.Contains (Strings.PinsMustBeOfLength, LastAlert);
		Type ("createPinEntry", "1234");
		Type ("confirmPinEntry", "1243");
		Tap (Strings.Save);
		Assert.Contains (Strings.PinsMustMatch, LastAlert);
		Type ("createPinEntry", "123");
		Type ("confirmPinEntry", "123");
		Tap (Strings.Save);
		Assert.Contains (Strings.PinsMustBeOfLength, LastAlert);

		// Setting six digits leaves 1234 in the entry, so the entry itself cuts input to four
		// characters.
		Type ("createPinEntry", "123456");
		Assert.Equal ("1234", Find<Entry> ("createPinEntry").Text);
		Type ("confirmPinEntry", "1234");
		Tap (Strings.Save);
		// Both the PIN and its property key are stored encrypted. Comparing against Enc works only
		// because the same text always encrypts to the same result.
		Assert.Equal (Enc ("1234"), Application.Current.Properties [Enc (Strings.PinKey)]);
		Assert.IsType<DirectoryForm> (Shown);
	}

	[Fact]
	public void ResetThePinFromTheMenu ()
	{
		SignedInDirectory (Bishop);
		Toolbar (Strings.Menu);
		Tap (Strings.ResetPin);
		// The wrong current PIN 0000 leaves the new PIN unsaved. Correcting just the current entry
		// and saving again stores 5678 and returns to the menu.
		Type ("enterPinEntry", "0000");
		Type ("createPinEntry", "5678");
		Type ("confirmPinEntry", "5678");
		Tap (Strings.Save);
		Assert.Equal (Strings.Incorrect + ": " + Strings.PinsDontMatch + " [/" + Strings.Ok + "] -> " + Strings.Ok, LastAlert);
		Type ("enterPinEntry", "1234");
		Tap (Strings.Save);
		Assert.Equal (Enc ("5678"), Application.Current.Properties [Enc (Strings.PinKey)]);
		Assert.IsType<MenuForm> (Shown);

		// Cancel in the toolbar leaves the reset page without touching the stored PIN.
		Tap (Strings.ResetPin);
		Toolbar (Strings.Cancel);
		Assert.IsType<MenuForm> (Shown);
		Assert.Equal (Enc ("5678"), Application.Current.Properties [Enc (Strings.PinKey)]);
	}

	[Fact]
	public void DirectoryStarsSearchesAndSwitchesTabs ()
	{
		Fill (ReliefSocietyPresident);
		// Household 5001 is starred before launch, so the directory opens with a starred group
		// ahead of the all-households group.
		FavoritesBL.Save (Household ("5001"));
		Launch (SignedIn ());
		EnterPin ();
		Assert.Equal (new [] { "Starred Households", "All Households" }, Rows ("directoryListView").Cast<HouseholdInnerCollection> ().Select (g => g.Title));

		Type ("searchBar", "bak");
		((ISearchBarController) Find<SearchBar> ("searchBar")).OnSearchButtonPressed ();
		// The search runs on the button press and its results arrive later, hence the wait.
		// Clearing the text, with no button press, is enough to bring both groups back.
		Until (() => Rows ("directoryListView").Count == 1, "the search");
		Assert.Equal ("Baker, Tom & Sarah", Assert.Single ((HouseholdInnerCollection) Rows ("directoryListView") [0]).CoupleName);
		Type ("searchBar", "");
		Until (() => Rows ("directoryListView").Count == 2, "the reload");

		// Tab buttons swap which list is visible and the title. The History button's colour marks
		// the tab: ThemePrimary while History is shown, ThemeSecondary once the directory is back.
		Tap (Strings.History);
		Assert.True (Find<ListView> ("historyListView").IsVisible);
		Assert.False (Find<ListView> ("directoryListView").IsVisible);
		Assert.Equal ((Strings.History, Colors.ThemePrimary), (Shown.Title, Find<Button> ("historyButton").TextColor));
		Tap (Strings.Directory);
		Assert.Equal ((Strings.Directory, Colors.ThemeSecondary), (Shown.Title, Find<Button> ("historyButton").TextColor));
		Assert.True (Find<ListView> ("directoryListView").IsVisible);
	}

	[Fact]
	public void HouseholdRecordsStarsAndOwnHousehold ()
	{
		// The only record is about member 4002, yet it appears under household 4001. Records are
		// thus matched through family members; household 4001 holds 4001 to 4003 in RulesTests.
		SignedInDirectory (Bishop, () => new [] { NewRecord ("needs help moving", "4002") });
		OpenHousehold ("4001");
		Assert.Equal ("Davis, Peter & Ann", Shown.Title);
		Assert.Equal ("needs help moving", ((Record) Assert.Single (Rows ("listView"))).Value);
		Assert.False (Find<StackLayout> ("emptyStateView").IsVisible);

		Assert.Equal (new [] { "ic_star_outline_black.png", "ic_add.png" }, Shown.ToolbarItems.Select (t => ((FileImageSource) t.IconImageSource).File));
		// Each tap on the star flips the favourite and swaps the first toolbar icon between
		// outline and selected, while the add icon stays second.
		Toolbar ("ic_star_outline_black.png");
		Assert.True (FavoritesBL.IsHouseholdFavorited (Household ("4001")));
		Assert.Equal (new [] { "ic_star_selected.png", "ic_add.png" }, Shown.ToolbarItems.Select (t => ((FileImageSource) t.IconImageSource).File));
		Toolbar ("ic_star_selected.png");
		Assert.False (FavoritesBL.IsHouseholdFavorited (Household ("4001")));

		TapRow ("listView", 0);
		Assert.IsType<RecordDetailForm> (Shown);
		Assert.Equal ("Davis, Peter & Ann", Find<Label> ("householdLabel").Text);
		Assert.Contains ("needs help moving", Forms.Screen ());
		// A queued null answer declines the delete confirmation, which is logged as a decision not
		// to delete.
		Forms.Answers.Enqueue (null);
		Tap (Strings.Delete);
		Assert.True (Received ("logEvent _DECIDED_NOT_TO_DELETE_RECORD -> kTalvivikEventRecorded"));

		BackToDirectory ();
		// Household 5001 has no records the bishop may see, so the empty-state view replaces the
		// list. The bishop's own household, 1001, instead shows the cannot-view-own-record message
		// and hides the refresh button.
		OpenHousehold ("5001");
		Assert.True (Find<StackLayout> ("emptyStateView").IsVisible);
		Assert.False (Find<ListView> ("listView").IsVisible);
		BackToDirectory ();
		OpenHousehold ("1001");
		Assert.Equal (Strings.CannotViewOwnRecord, Find<Label> ("emptyStateDetailLabel").Text);
		Assert.False (Find<Button> ("refreshButton").IsVisible);
	}

	[Fact]
	public void OutsideTheWardCouncilYouAreToldWhomToContact ()
	{
		// An elders quorum counselor sees presidencies' records but may not delete them.
		SignedInDirectory ("9139", () => new [] { NewRecord ("for presidencies", "4001", PermissionLevel.AllWardCouncilPresidencies) });
		OpenHousehold ("4001");
		TapRow ("listView", 0);
		// The refusal is checked three ways: by the alert text, by the detail page still being in
		// front, and by the logged prevented event.
		Tap (Strings.Delete);
		Assert.Contains (Strings.OnlyWCMembersAllowed + ": " + Strings.ContactWCToRemoveTheRecord, LastAlert);
		Assert.IsType<RecordDetailForm> (Shown);
		Assert.True (Received ("logEvent _PREVENTED_FROM_DELETING_RECORD -> kTalvivikEventRecorded"));
	}

	[Fact]
	public void AnEmptyNoteIsNotSaved ()
	{
		SignedInDirectory (Bishop);
		OpenHousehold ("4001");
		Toolbar ("ic_add.png");
		// The picker lists the four levels in the order whose summaries RulesTests check. Saving
		// with no text keeps the add page open and shows the must-add-text alert.
		Assert.Equal (new [] { Strings.JustMe, Strings.Bishopric, Strings.WardCouncil, Strings.AllAuxilliaryPresidencies }, Find<Picker> ("picker").Items);
		Toolbar (Strings.Save);
		Assert.Contains (Strings.InvalidRecord + ": " + Strings.MustAddText, LastAlert);
		Assert.IsType<AddRecordForm> (Shown);
	}

	[Fact]
	public void MenuOpensAboutAndContact ()
	{
		SignedInDirectory (Bishop);
		Toolbar (Strings.Menu);
		Tap (Strings.About);
		Assert.IsType<WebForm> (Shown);
		Assert.Equal (Strings.About, Shown.Title);
		// Popping the About page returns to the menu so that Contact Us can be tapped. That tap
		// opens exactly one mail URI.
		Shown.Navigation.PopAsync ();
		Tap (Strings.ContactUs);
		Assert.Equal ("mailto:development@publisher.example", Forms.OpenedUris.Single ().ToString ());
	}

	[Fact]
	public void WebPageTimesItsLoading ()
	{
		SignedInDirectory (Bishop);
		// Constructing the WebForm already starts a timed event named after its title. The event
		// ends only when the page is pushed, and after that the page is no longer busy.
		var page = new WebForm ("https://files.example/guide.pdf", "Guide");
		Assert.True (Received ("logEvent Guide timed -> kTalvivikEventRecorded"));
		Assert.False (Received ("endTimedEvent Guide"));
		Shown.Navigation.PushAsync (page);
		Assert.True (Received ("endTimedEvent Guide"));
		Assert.False (page.IsBusy);
	}

	[Fact]
	public void PageViewsAndTapsReachTheAnalyticsSdk ()
	{
		// Clearing first limits the check to this test's events. The last line shows that the
		// History tap is logged after the page-load events.
		Sdk.Received.Clear ();
		SignedInDirectory (Bishop);
		Tap (Strings.History);
		Assert.True (Received ("onPageView"));
		Assert.True (Received ("logEvent _SIGN_IN_PAGE_LOADED -> kTalvivikEventRecorded"));
		Assert.True (Received ("logEvent _DIRECTORY_PAGE_LOADED -> kTalvivikEventRecorded"));
		Assert.Equal ("logEvent _HISTORY_TAPPED -> kTalvivikEventRecorded", Sdk.Received.Last ());
	}

	[Fact]
	public void AFailedRefreshIsReportedWithThePageTitle ()
	{
		SignedInDirectory (Bishop);
		OpenHousehold ("4001");
		// The refresh fails against the closed address. The test waits until both the error
		// client's notice and the analytics onError line exist, then checks the notice's context,
		// which is the household page title, and its exception type. The last two HUD entries show
		// the fetching message being shown and then dismissed.
		Tap (Strings.Refresh);
		WaitForReport ();
		Assert.Contains (Strings.AnErrorOccurred + ": " + Strings.InternetConnectionError, LastAlert);
		var notice = ((BugsnagClient) AreaBook.Device.BugSnag).Notices.Single ();
		Assert.Equal (("Davis, Peter & Ann", typeof (BLException)), (notice.Context, notice.Exception.GetType ()));
		Assert.Contains ("onError BLException: " + Strings.InternetConnectionError + " (AreaBook.BLException)", Sdk.Received);
		Assert.Equal (new [] { "Show " + Strings.FetchingRecords, "Dismiss" }, Forms.HudLog.TakeLast (2));
	}
}
