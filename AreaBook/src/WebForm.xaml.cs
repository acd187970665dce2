/*
 * Page that loads a URL in its web view. It rewrites the URL per platform, shows the page as busy
 * while navigating, and times the load with an analytics event named after the title.
 */
using Talvivik.Analytics.Portable;
using Xamarin.Forms;

namespace AreaBook {
    public partial class WebForm : ContentPage {
        public WebForm(string url, string title) {
            InitializeComponent();

            // A blank title leaves the page's existing title in place.
            if (!string.IsNullOrWhiteSpace(title)) {
                this.Title = title;
            }

            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order. iOS
            // gets "?raw=1" appended, Android loads the URL with "?dl=1" through the Google Docs
            // viewer, and other platforms use it unchanged.
            var browserUrl = Xamarin.Forms.Device.OnPlatform(url + "?raw=1",
                             "http://docs.google.com/gview?embedded=true&url=" + url + "?dl=1",
                             url);

            var source = new UrlWebViewSource {
                Url = browserUrl
            };

            var timedEvent = AnalyticsApi.LogTimedEvent(title);
            webView.Source = source;
            webView.Navigating += (sender, e) => {
                IsBusy = true;
            };
            webView.Navigated += (sender, e) => {
                IsBusy = false;
                // This handler runs on every completed navigation, including later links followed
                // inside the view.
                timedEvent.EndEvent();
            };
        }
    }
}
