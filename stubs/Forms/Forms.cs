// Stand-in for the phone platform under Xamarin.Forms (what Forms.Init and the renderers do on a
// phone): platform services as Android, page lifecycle, alerts and action sheets answered from
// queued taps, the HUD, and Application.Properties kept in a file between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public static class Forms
    {
        static Navigation _navigation;

        /// <summary>
        /// A person's taps: each alert with a choice, and each action sheet, takes the next one; with
        /// none queued, the cancel choice is taken.
        /// </summary>
        public static readonly Queue<string> Answers = new Queue<string>();
        public static readonly List<string> Alerts = new List<string>();
        public static readonly List<Uri> OpenedUris = new List<Uri>();
        public static readonly List<string> HudLog = new List<string>();

        public static string PropertiesFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ApplicationProperties.json");

        /// <summary>
        /// In the role of Forms.Init on a phone.
        /// </summary>
        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertiesStore>();
            DependencyService.Register<AreaBook.IHud, Hud>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(typeof(Forms), Page.ActionSheetSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, alert) => {
                var answer = alert.Accept != null && Answers.Count > 0 ? Answers.Dequeue() : alert.Cancel;
                Keep(Alerts, "Alert", alert.Title + ": " + alert.Message + " [" + alert.Accept + "/" + alert.Cancel + "] -> " + answer);
                alert.SetResult(answer == alert.Accept);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Forms), Page.ActionSheetSignalName, (page, sheet) => {
                var answer = Answers.Count > 0 ? Answers.Dequeue() : sheet.Cancel;
                Keep(Alerts, "Action sheet", sheet.Title + " [" + string.Join("/", new[] { sheet.Destruction, sheet.Cancel }.Concat(sheet.Buttons ?? new string[0]).Where(b => b != null)) + "] -> " + answer);
                sheet.SetResult(answer);
            });
        }

        /// <summary>
        /// Shows the app's main page, then presents what was pushed modally before it was shown.
        /// </summary>
        public static void Show(Application app)
        {
            _navigation = new Navigation();
            Navigation.Watch(app.MainPage);
            Appear(app.MainPage);
            app.NavigationProxy.Inner = _navigation;
        }

        /// <summary>
        /// The app goes to the background: its properties are saved, as on a phone.
        /// </summary>
        public static void Sleep()
        {
            Application.Current.SendSleepAsync().Wait();
        }

        /// <summary>
        /// The page in front, inside any navigation page.
        /// </summary>
        public static Page CurrentPage => Front(_navigation.Top);

        /// <summary>
        /// A navigation page shows the last page of its stack, also when pages were pushed before it
        /// was made.
        /// </summary>
        static Page Front(Page page)
        {
            while (page is NavigationPage navigationPage)
                page = navigationPage.Navigation.NavigationStack.Last();
            return page;
        }

        /// <summary>
        /// What is on the screen, from the back to the front.
        /// </summary>
        public static string Screen()
        {
            var pages = new[] { Application.Current.MainPage }.Concat(_navigation.ModalStack);
            return string.Join(Environment.NewLine, pages.Select(Front).Select(p => "== " + p.Title + " ==" + Environment.NewLine + Describe((p as ContentPage)?.Content, "  ")));
        }

        /// <summary>
        /// A page's renderer is made when it is first shown; then it appears, and a web view on it
        /// loads its source (nothing is fetched here).
        /// </summary>
        static void Appear(Page page)
        {
            page.IsPlatformEnabled = true;
            foreach (var child in (page as NavigationPage)?.Navigation.NavigationStack ?? new Page[0])
                child.IsPlatformEnabled = true;
            page.SendAppearing();
            var p = Front(page);
            if ((p as ContentPage)?.Content is WebView web && web.Source is UrlWebViewSource source) {
                ((IWebViewController)web).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, source.Url));
                ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, source.Url, WebNavigationResult.Success));
            }
        }

        static string Describe(View view, string indent)
        {
            if (view == null || !view.IsVisible)
                return "";
            string line = null;
            switch (view) {
                case Label label: line = label.Text; break;
                case Entry entry: line = "[" + (entry.Placeholder ?? "entry") + ": " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + "]"; break;
                case Button button: line = "(" + button.Text + ")"; break;
                case Switch toggle: line = toggle.IsToggled ? "[on]" : "[off]"; break;
                case SearchBar search: line = "[" + search.Placeholder + ": " + search.Text + "]"; break;
                case Picker picker: line = "[" + picker.Title + ": " + picker.SelectedItem + "]"; break;
                case Editor editor: line = "[" + editor.Text + "]"; break;
                case ListView list:
                    var items = (list.ItemsSource ?? new object[0]).Cast<object>();
                    if (items.Any())
                        line = string.Join(Environment.NewLine + indent, items.SelectMany(i => list.IsGroupingEnabled
                        ? new[] { "# " + i.GetType().GetProperty("Title")?.GetValue(i) }.Concat(((System.Collections.IEnumerable)i).Cast<object>().Select(Text))
                        : new[] { Text(i) }));
                    break;
            }
            var children = (view as Layout)?.Children.OfType<View>().Select(c => Describe(c, indent)) ?? new string[0];
            return string.Concat(new[] { line == null ? "" : indent + line + Environment.NewLine }.Concat(children));
        }

        static object Property(object item, string name) => item?.GetType().GetProperty(name)?.GetValue(item);

        static string Text(object item)
        {
            var texts = new[] { Property(Property(item, "Household"), "CoupleName"), Property(item, "CoupleName"), Property(Property(item, "Record"), "Value"), Property(item, "Value"), Property(item, "FormattedDate") };
            return "- " + string.Join(" | ", texts.Where(t => t != null));
        }

        /// <summary>
        /// Keeps what the phone showed, and prints it.
        /// </summary>
        internal static void Keep<T>(List<T> log, string kind, T shown)
        {
            lock (log)
                log.Add(shown);
            Console.WriteLine("[" + kind + "] " + shown);
        }

        /// <summary>
        /// The modal stack on the screen, and the Appearing and Disappearing that the renderers raise.
        /// </summary>
        class Navigation : INavigation
        {
            readonly List<Page> _modals = new List<Page>();

            public Page Top => _modals.LastOrDefault() ?? Application.Current.MainPage;

            public IReadOnlyList<Page> ModalStack => _modals.ToList();

            public IReadOnlyList<Page> NavigationStack => new List<Page>();

            public static void Watch(Page page)
            {
                if (page is NavigationPage navigationPage) {
                    navigationPage.Pushed += (sender, e) => {
                        var stack = navigationPage.Navigation.NavigationStack;
                        if (stack.Count > 1)
                            stack[stack.Count - 2].SendDisappearing();
                        Appear(e.Page);
                    };
                    navigationPage.Popped += (sender, e) => {
                        e.Page.SendDisappearing();
                        Appear(navigationPage.CurrentPage);
                    };
                    navigationPage.PoppedToRoot += (sender, e) => {
                        ((PoppedToRootEventArgs)e).PoppedPages.LastOrDefault()?.SendDisappearing();
                        Appear(navigationPage.CurrentPage);
                    };
                }
            }

            public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

            public Task PushModalAsync(Page modal, bool animated)
            {
                Top.SendDisappearing();
                _modals.Add(modal);
                modal.NavigationProxy.Inner = this;
                Watch(modal);
                Appear(modal);
                return Task.CompletedTask;
            }

            public Task<Page> PopModalAsync() => PopModalAsync(true);

            public Task<Page> PopModalAsync(bool animated)
            {
                var modal = _modals.Last();
                _modals.Remove(modal);
                modal.SendDisappearing();
                Appear(Top);
                return Task.FromResult(modal);
            }

            public Task PushAsync(Page page) => PushAsync(page, true);
            public Task PushAsync(Page page, bool animated) => throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
            public Task<Page> PopAsync() => PopAsync(true);
            public Task<Page> PopAsync(bool animated) => throw new InvalidOperationException("PopAsync is not supported globally on Android, please use a NavigationPage.");
            public Task PopToRootAsync() => PopToRootAsync(true);
            public Task PopToRootAsync(bool animated) => throw new InvalidOperationException("PopToRootAsync is not supported globally on Android, please use a NavigationPage.");
            public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException("InsertPageBefore is not supported globally on Android, please use a NavigationPage.");
            public void RemovePage(Page page) => throw new InvalidOperationException("RemovePage is not supported globally on Android, please use a NavigationPage.");
        }

        class PlatformServices : IPlatformServices
        {
            /// <summary>
            /// Always false, where Android reports true off the UI thread.
            /// </summary>
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            static readonly object MainThread = new object();

            /// <summary>
            /// The main thread's work runs at once, one action at a time, as on the phone's one UI thread.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action)
            {
                lock (MainThread) {
                    action();
                }
            }

            public void OpenUriAction(Uri uri) => Keep(OpenedUris, "Open", uri);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => string.Concat(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            public string GetMD5Hash(string input) => GetHash(input);
            /// <summary>
            /// These are fixed sizes: Large gives 22, Small gives 14, and every other size gives
            /// 17.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 22 : size == NamedSize.Small ? 14 : 17;
            public Color GetNamedColor(string name) => Color.Default;
            /// <summary>
            /// Every native view measures zero by zero, unlike Android, whose renderer measures the
            /// view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
            /// <summary>
            /// The callback fires once on a thread-pool timer and its return value is ignored.
            /// Xamarin.Forms on Android runs it on the UI thread and repeats it for as long as it
            /// returns true.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback) => new Timer(_ => callback(), null, interval, Timeout.InfiniteTimeSpan);
            public void QuitApplication() => Sleep();
            /// <summary>
            /// These three throw. On Android, the platform supplies a ticker that drives
            /// animations, an isolated file store, and the HTTP fetch that URI sources use.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException("Nothing is animated here.");
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage here.");
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("Nothing is fetched here.");
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// Keeps Application.Properties in a file in the app's data folder.
        /// </summary>
        class PropertiesStore : IDeserializer
        {
            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                // Values come back as Json.NET reads them, so an int that was saved returns as a
                // long. The phone's own store keeps each value's type.
                IDictionary<string, object> properties = File.Exists(PropertiesFile)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(PropertiesFile))
                    : new Dictionary<string, object>();
                return Task.FromResult(properties);
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(PropertiesFile));
                File.WriteAllText(PropertiesFile, JsonConvert.SerializeObject(properties));
                return Task.CompletedTask;
            }
        }
    }

    /// <summary>
    /// The HUD the device draws over the page: here, printed.
    /// </summary>
    public class Hud : AreaBook.IHud
    {
        public void Show() => Show(null);

        public void Show(string message) => Forms.Keep(Forms.HudLog, "HUD", "Show " + message);

        public void Dismiss() => Forms.Keep(Forms.HudLog, "HUD", "Dismiss");
    }
}
