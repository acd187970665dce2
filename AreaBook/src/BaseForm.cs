/*
 * Base page that, whenever it appears, sets Device.BugSnag.Context to the page title and logs a
 * page view and a title-based event.
 */
using System;
using Talvivik.Analytics.Portable;
using Xamarin.Forms;

namespace AreaBook {
    public class BaseForm : ContentPage {
        public BaseForm() {
        }

        protected override void OnAppearing() {
            base.OnAppearing();

            Device.BugSnag.Context = Title;

            AnalyticsApi.LogPageView();
            // For example, a title of "My Area" logs "_MY_AREA_PAGE_LOADED".
            AnalyticsApi.LogEvent("_" + Title.ToUpper().Replace(" ", "_" ) + "_PAGE_LOADED");
        }
    }
}
