/*
 * Runs a page that shows either a household directory list or a history list, both filtered by the
 * search bar text. The constructor pushes a modal login form whose mode depends on whether an
 * encrypted PIN key is stored and whether the user validates. When that login form disappears, the
 * page reruns OnAppearing to load both lists. Later appearances without a local user push a
 * sign-out login instead. The tab buttons only toggle which list is visible and change the title
 * and button colours.
 */
using System;
using System.Threading.Tasks;
using Talvivik.Analytics.Portable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AreaBook {
    public partial class DirectoryForm : BaseForm {
        bool _isReturningFromLogin;
        /// <summary>
        /// Stays true until the first OnAppearing finishes, so that call does not push a second
        /// login over the one the constructor opened.
        /// </summary>
        bool _isFirstLoad = true;

        /// <summary>
        /// Filled by InitializeComponent from the named XAML elements; every handler below relies
        /// on these being set.
        /// </summary>
        SearchBar searchBar;
        ListView directoryListView;
        ListView historyListView;
        Button directoryButton;
        Button historyButton;

        public DirectoryForm() {
            _isFirstLoad = true;

            // Must run before the list visibility lines below, because it is what assigns the list
            // fields.
            InitializeComponent();

            directoryListView.IsVisible = true;
            historyListView.IsVisible = false;

            var context = LoginContext.ForceSync;
            // Chooses the mode: a stored PIN key and a valid user give Pin, no stored PIN key
            // gives Initial, and a key with a failed validation stays ForceSync.
            if (Application.Current.Properties.ContainsKey(Device.Crypto.Encrypt(Strings.PinKey, Config.EncryptionPassword)) && UserBL.Validate()) {
                context = LoginContext.Pin;
            }
            else if (!Application.Current.Properties.ContainsKey(Device.Crypto.Encrypt(Strings.PinKey, Config.EncryptionPassword))) {
                context = LoginContext.Initial;
            }
            else if (!UserBL.Validate()) {
                context = LoginContext.ForceSync;
            }

            var nav = new NavigationForm(new LoginForm(new LoginFormArgs(context)));

            // Reloading here shows data fetched during login as soon as the modal closes.
            nav.Disappearing += (sender, e) => {
                _isReturningFromLogin = true;
                OnAppearing();
            };

            Navigation.PushModalAsync(nav);
        }

        protected override async void OnAppearing() {
            base.OnAppearing();
            if (UserBL.GetLocalUser() != null) {
                // The text is read here, before Task.Run, so the background work does not touch
                // the SearchBar.
                var searchText = searchBar.Text;

                await Task.Run(async () => {
                    var directory = await HouseholdsBL.GetAllAsCollection(false, searchText);
                    var history = await HistoryBL.GetAllAsCollection(false, searchText);

                    // The lists are assigned back on the main thread because the queries ran on a
                    // thread-pool thread.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                        directoryListView.ItemsSource = directory;
                        historyListView.ItemsSource = history;
                    });
                });
            }
            else if (!_isFirstLoad) {
                // Once a user is gone after the first load, the page asks them to sign in again,
                // and closing that login reruns this check.
                var nav = new NavigationForm(new LoginForm(new LoginFormArgs(LoginContext.SignOut)));
                nav.Disappearing += (sender, e) => OnAppearing();
                await Navigation.PushModalAsync(nav);
            }
            _isFirstLoad = false;
        }

        async void DirectoryListOnItemTapped(object sender, ItemTappedEventArgs args) {
            // The cast assumes the directory list holds only Household items.
            var household = (Household)args.Item;

            await Navigation.PushAsync(new HouseholdForm(household));
        }

        async void HistoryListOnItemTapped(object sender, ItemTappedEventArgs args) {
            var history = (History)args.Item;

            // A history entry opens the page of the household it refers to.
            await Navigation.PushAsync(new HouseholdForm(history.Household));
        }

        void OnDirectoryButtonTapped(object sender, EventArgs args) {
            AnalyticsApi.LogEvent("_DIRECTORY_TAPPED");

            directoryListView.IsVisible = true;
            historyListView.IsVisible = false;

            directoryButton.TextColor = Colors.ThemePrimary;
            historyButton.TextColor = Colors.ThemeSecondary;
            Title = Strings.Directory;
        }

        void OnHistoryButtonTapped(object sender, EventArgs args) {
            AnalyticsApi.LogEvent("_HISTORY_TAPPED");

            historyListView.IsVisible = true;
            directoryListView.IsVisible = false;

            historyButton.TextColor = Colors.ThemePrimary;
            directoryButton.TextColor = Colors.ThemeSecondary;
            Title = Strings.History;
        }

        async void OnRefreshHistoryButtonTapped(object sender, EventArgs args) {
            AnalyticsApi.LogEvent("_REFRESH_ALL_TAPPED");

            await FetchData();
        }

        async void OnRefreshDirectoryButtonTapped(object sender, EventArgs args) {
            AnalyticsApi.LogEvent("_REFRESH_DIRECTORY_TAPPED");

            // Only a confirmed dialog opens the Sync login; cancelling just leaves the current
            // data shown.
            if (await DisplayAlert(Strings.ReadyToSync, Strings.ThisWillRequireResigningIn, Strings.Ok, Strings.Cancel)) {
                AnalyticsApi.LogEvent("_AGREED_TO_REFRESH_DIRECTORY");

                var loginArgs = new LoginFormArgs(LoginContext.Sync);
                var nav = new NavigationForm(new LoginForm(loginArgs));
                await Navigation.PushModalAsync(nav);
            }

            // The pull-to-refresh spinner is stopped in both cases, whether the dialog was
            // confirmed or cancelled.
            directoryListView.IsRefreshing = false;
        }

        async void OnAccountButtonTapped(object sender, EventArgs args) {
            await Navigation.PushAsync(new MenuForm());
        }

        async void OnSearchButtonTapped(object sender, EventArgs args) {
            var directory = await HouseholdsBL.GetAllAsCollection(false, searchBar.Text);
            directoryListView.ItemsSource = directory;

            // Both lists are filtered with the same text, so switching tabs keeps the filter.
            var history = await HistoryBL.GetAllAsCollection(false, searchBar.Text);
            historyListView.ItemsSource = history;
        }

        async void OnSearchBarTextChanged(object sender, EventArgs args) {
            // Typing alone does not filter. Only an empty or blank box reloads both lists, which
            // restores the unfiltered view.
            if (string.IsNullOrWhiteSpace(searchBar.Text)) {
                var directory = await HouseholdsBL.GetAllAsCollection(false, searchBar.Text);
                directoryListView.ItemsSource = directory;

                var history = await HistoryBL.GetAllAsCollection(false, searchBar.Text);
                historyListView.ItemsSource = history;
            }
        }

        /// <summary>
        /// Re-syncs the history from the service, shows it and stops the history list's spinner.
        /// </summary>
        async Task FetchData() {
            try {
                historyListView.ItemsSource = await HistoryBL.GetAllAsCollection(true, searchBar.Text);
            }
            catch (BLException e) {
                // The spinner is stopped before the alert so it does not keep spinning behind the
                // dialog. The line after the catch also stops it on success.
                historyListView.IsRefreshing = false;
                await DisplayAlert(Strings.AnErrorOccurred, e.Message, Strings.Ok);
                Device.BugSnag.Notify(e);
                AnalyticsApi.LogError(e);
            }
            historyListView.IsRefreshing = false;
        }

        void InitializeComponent() {
            this.LoadFromXaml(typeof(DirectoryForm));
            searchBar = this.FindByName<SearchBar>("searchBar");
            directoryListView = this.FindByName<ListView>("directoryListView");
            historyListView = this.FindByName<ListView>("historyListView");
            directoryButton = this.FindByName<Button>("directoryButton");
            historyButton = this.FindByName<Button>("historyButton");
        }
    }
}
