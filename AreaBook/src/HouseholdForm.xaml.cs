/*
 * Shows one household's saved records in a list page, with toolbar buttons to favorite or
 * unfavorite the household and to add a record. The constructor binds the household and, unless it
 * contains the current user, loads records from local data through GetRecords while _isFirstLoad
 * is still true, the only time the toolbar items are added. The first OnAppearing just clears that
 * flag, and every later appearance reloads the list. The refresh button fetches from the server
 * first and then reloads through GetRecords.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;

namespace AreaBook
{
    public partial class HouseholdForm : BaseForm
    {
        ToolbarItem _addFavoriteButton;
        ToolbarItem _removeFavoriteButton;
        ToolbarItem _addButton;

        private Household _household { get; set; }

        public HouseholdForm(Household household)
        {
            InitializeComponent();

            _addButton = new ToolbarItem(String.Empty, "ic_add.png", OnAddButtonTapped);
            _addFavoriteButton = new ToolbarItem(String.Empty, "ic_star_outline_black.png", OnAddFavoriteButtonTapped);
            _removeFavoriteButton = new ToolbarItem(String.Empty, "ic_star_selected.png", OnRemoveFavoriteButtonTapped);  
            _household = household;
            BindingContext = _household;

            // A household that contains the current user gets no record load and no refresh
            // button, and the empty-state label says why.
            if (HouseholdsBL.ContainsCurrentUser(_household))
            {
                emptyStateDetailLabel.Text = Strings.CannotViewOwnRecord;
                refreshButton.IsVisible = false;
            }
            else
            {
                GetRecords();
            }
        }

        void GetRecords() 
        {
            List<Record> records = RecordsBL.GetRecordsForHousehold(_household);
            listView.ItemsSource = records;
            // Exactly one of the list and the empty-state view is visible, chosen by whether any
            // records came back.
            listView.IsVisible = records.Count > 0;
            emptyStateView.IsVisible = records.Count == 0;

            if (_isFirstLoad)
            {
                if (FavoritesBL.IsHouseholdFavorited(_household))
                {
                    ToolbarItems.Add(_removeFavoriteButton);
                }
                else
                {
                    ToolbarItems.Add(_addFavoriteButton);
                }
                ToolbarItems.Add(_addButton);
            }
        }

        bool _isFirstLoad = true;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_isFirstLoad)
            {
                GetRecords();    
            }
            else
            {
                _isFirstLoad = false;
            }
        }

        async void OnAddButtonTapped() 
        {
            await Navigation.PushAsync(new AddRecordForm(_household));
        }

        void OnAddFavoriteButtonTapped() 
        {
            FavoritesBL.Save(_household);
            // Removing and re-adding the add button keeps it after the favorite button, so the
            // toolbar order stays star, then add.
            ToolbarItems.Remove(_addFavoriteButton);                    
            ToolbarItems.Remove(_addButton);
            ToolbarItems.Add(_removeFavoriteButton);
            ToolbarItems.Add(_addButton);
        }

        void OnRemoveFavoriteButtonTapped() 
        {
            FavoritesBL.Delete(_household);
            ToolbarItems.Remove(_removeFavoriteButton);
            ToolbarItems.Remove(_addButton);
            ToolbarItems.Add(_addFavoriteButton);
            ToolbarItems.Add(_addButton);
        }

        async void OnRefreshButtonTapped(object sender, EventArgs args) 
        {
            // Pull-to-refresh already shows its own spinner, so the HUD is shown only on the
            // button path; the same check later decides which indicator to clear.
            if (!listView.IsRefreshing) {
                Device.Hud.Show(Strings.FetchingRecords);
            }

            // Exceptions are held until the indicator is cleared, so a failure does not leave the
            // HUD or spinner showing. Business-layer errors are shown and reported, and any other
            // exception is rethrown afterwards.
            BLException exception = null;
            Exception unhandledException = null;
            try {
                await RecordsBL.GetRecordsForHousehold(_household, true);
                GetRecords();
            }
            catch (BLException e) {
                exception = e;
            }
            catch (Exception e) {
                unhandledException = e;
            }

            if (!listView.IsRefreshing) {
                Device.Hud.Dismiss();
            }
            else {
                listView.IsRefreshing = false;
            }

            if (exception != null) {
                await DisplayAlert(Strings.AnErrorOccurred, exception.Message, Strings.Ok);
                Device.BugSnag.Notify(exception);
                Talvivik.Analytics.Portable.AnalyticsApi.LogError(exception);            
            }

            if (unhandledException != null) {
                throw unhandledException;
            }
        }

        async void OnListItemTapped(object sender, ItemTappedEventArgs args)
        {
            await Navigation.PushAsync(new RecordDetailForm(_household, (Record)args.Item));
        }
    }
}
