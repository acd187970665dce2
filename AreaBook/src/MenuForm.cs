/*
 * Settings menu screen whose button handlers each log an analytics event and then act. They open
 * PIN reset as a modal, clear the user database and go back, show an about document in a web page,
 * or start a mail message.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Talvivik.Analytics.Portable;

namespace AreaBook
{
    public class MenuForm : BaseForm
    {
        public MenuForm()
        {
            InitializeComponent();
        }

        async void OnResetPinButtonTapped(object sender, EventArgs args)
        {
            AnalyticsApi.LogEvent("_RESET_PIN_TAPPED");

            // The PIN form is wrapped in its own NavigationForm before being pushed modally.
            NavigationForm form = new NavigationForm(new PinForm(new PinFormArgs(PinContext.Reset)));
            await this.Navigation.PushModalAsync(form);
        }

        async void OnSignOutButtonTapped(object sender, EventArgs args)
        {
            AnalyticsApi.LogEvent("_SIGN_OUT_TAPPED");

            // The database is cleared before the page pops, so the previous page appears only
            // after the user's data is gone.
            UserBL.ClearDatabase();

            await Navigation.PopAsync();
        }

        async void OnAboutButtonTapped(object sender, EventArgs args)
        {
            AnalyticsApi.LogEvent("_ABOUT_TAPPED");

            WebForm form = new WebForm("https://files.example/about-public.pdf", Strings.About);
            await this.Navigation.PushAsync(form);
        }

        void OnContactButtonTapped(object sender, EventArgs args)
        {
            AnalyticsApi.LogEvent("_CONTACT_US_TAPPED");

            Xamarin.Forms.Device.OpenUri(new Uri("mailto:development@publisher.example"));
        }

        /// <summary>
        /// Loads the XAML markup attached to MenuForm; the constructor calls this.
        /// </summary>
        void InitializeComponent()
        {
            this.LoadFromXaml(typeof(MenuForm));
        }
    }
}
