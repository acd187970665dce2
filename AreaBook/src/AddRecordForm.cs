/*
 * Form page that takes a permission level from the picker and a note, then asks RecordsBL to
 * create a record for the given household and pops back to the previous page on success.
 */
using System;

using Talvivik.Analytics.Portable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AreaBook
{
	public class AddRecordForm : BaseForm
	{
		ABPicker picker;
		ABEditor noteEditor;

		public AddRecordForm(Household household)
		{
			InitializeComponent();
			_household = household;
			// The picker index is later cast straight to PermissionLevel, so index 0 is the
			// default level and the picker's item order must match the enum's values.
			picker.SelectedIndex = 0;
		}

		Household _household { get; set; }

		async void OnSaveButtonTapped(object sender, EventArgs args)
		{
			if (String.IsNullOrWhiteSpace(noteEditor.Text))
			{
				await DisplayAlert(Strings.InvalidRecord, Strings.MustAddText, Strings.Ok);
			}
			else
			{
				Device.Hud.Show(Strings.SavingRecord);

				// Only BLException is kept for the alert. The progress display is dismissed in
				// finally before any alert is shown.
				BLException error = null;
				try
				{
					await RecordsBL.CreateAndSave((PermissionLevel)picker.SelectedIndex, noteEditor.Text, _household);
					await Navigation.PopAsync();
				}
				catch (BLException e)
				{
					error = e;
				}
				finally
				{
					Device.Hud.Dismiss();

					if (error != null)
					{
						await DisplayAlert(Strings.AnErrorOccurred, error.Message, Strings.Ok);
						Device.BugSnag.Notify(error);
						AnalyticsApi.LogError(error);
					}
				}
			}
		}

		void InitializeComponent()
		{
			this.LoadFromXaml(typeof(AddRecordForm));

			// Find Elements
			picker = this.FindByName<ABPicker>("picker");
			noteEditor = this.FindByName<ABEditor>("noteEditor");
		}
	}
}
