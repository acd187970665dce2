/*
 * Shows one record, bound as the page's BindingContext, under its household's couple name, and
 * handles deleting it. Deletion goes ahead only for Ward Council members or users listed in the
 * record's viewer ids, asks for confirmation, then calls RecordsBL.Delete and pops the page. A
 * BLException is shown to the user and reported to Bugsnag and analytics; any other exception is
 * rethrown once the HUD has closed.
 */
using System;
using System.Linq;

using Bugsnag.Data;
using Talvivik.Analytics.Portable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AreaBook
{
  public class RecordDetailForm : BaseForm
  {
    private Label householdLabel;

    public RecordDetailForm(Household household, Record record)
    {
      // InitializeComponent must run first: it loads the XAML and looks up householdLabel, which
      // the next lines use.
      InitializeComponent();
      BindingContext = record;
      householdLabel.Text = household.CoupleName;
    }

    private async void OnDeleteButtonTapped(object sender, EventArgs args)
    {
      AnalyticsApi.LogEvent("_TRIED_TO_DELETE_RECORD");
      var record = (Record)this.BindingContext;
      var user = UserBL.GetLocalUser();
      var isWCMember = CallingsBL.IsUserMemberOfOrganization(user, CallingsBL.WardCouncil());
      // Membership in the record's viewer list is enough to delete even without a Ward Council
      // calling.
      var isUserViewerOfRecord = record.ViewerIds.Contains(user.Id);
      if (isWCMember || isUserViewerOfRecord)
      {
        var confirmation = await DisplayActionSheet(Strings.AreYouSure, Strings.Cancel, Strings.Delete);
        if (Strings.Delete.Equals(confirmation))
        {
          Device.Hud.Show(Strings.RemovingRecord);
          // Exceptions are stored instead of handled in place so the HUD is always dismissed
          // before any alert appears or the exception is rethrown.
          BLException caughtException = null;
          Exception generalException = null;
          try
          {
            await RecordsBL.Delete(record);
            await Navigation.PopAsync();
          }
          catch (BLException e)
          {
            caughtException = e;
          }
          catch (Exception e)
          {
            generalException = e;
          }
          Device.Hud.Dismiss();
          if (caughtException != null)
          {
            await DisplayAlert(Strings.AnErrorOccurred, caughtException.Message, Strings.Ok);
            Device.BugSnag.Notify(caughtException, ErrorSeverity.Warning);
            AnalyticsApi.LogError(caughtException);
          }
          if (generalException != null)
          {
            throw generalException;
          }
        }
        else
        {
          AnalyticsApi.LogEvent("_DECIDED_NOT_TO_DELETE_RECORD");
        }
      }
      else
      {
        AnalyticsApi.LogEvent("_PREVENTED_FROM_DELETING_RECORD");
        await DisplayAlert(Strings.OnlyWCMembersAllowed, Strings.ContactWCToRemoveTheRecord, Strings.Ok);
      }
    }

    private void InitializeComponent()
    {
      this.LoadFromXaml(typeof(RecordDetailForm));
      householdLabel = this.FindByName<Label>("householdLabel");
    }
  }
}
