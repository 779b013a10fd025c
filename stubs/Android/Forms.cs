// Stand-in for Xamarin.Forms' Android platform: Forms.Init hands Xamarin.Forms the phone's services,
// and FormsAppCompatActivity shows the app's pages and gives each WebView a web view.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Dependency(typeof(Xamarin.Forms.Platform.Android.ResourcesProvider))]

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Activity Context { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new Platform.Android.PlatformServices();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application application;
        readonly Dictionary<WebView, FormsWebView> webViews = new Dictionary<WebView, FormsWebView>();

        Page CurrentPage => application.MainPage is NavigationPage navigation ? navigation.CurrentPage : application.MainPage;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                if (!application.Descendants().Contains(page))
                    return;
                Console.WriteLine($"alert: {alert.Title}: {alert.Message}");
                // Each alert is printed and answered true at once, unlike Xamarin.Forms on
                // Android, which shows a dialog and waits for the user's choice.
                alert.SetResult(true);
            });
            application.SendStart();
            if (application.MainPage is NavigationPage navigation)
                navigation.Pushed += (sender, e) => Show(e.Page);
            Show(CurrentPage);
        }

        void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            Console.WriteLine("screen: " + page.GetType().Name);
            page.SendAppearing();
            foreach (var view in page.Descendants().OfType<WebView>())
                webViews[view] = new FormsWebView(view);
        }

        internal void Tap()
        {
            foreach (var view in CurrentPage.Descendants().OfType<View>().ToList())
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                    tap.SendTapped(view);
        }

        internal void Open(string url) => webViews[CurrentPage.Descendants().OfType<WebView>().First()].Open(url);

        public override void OnBackPressed()
        {
            if (!application.MainPage.SendBackButtonPressed())
                Finish();
        }

        protected internal override void OnPause() => application.SendSleep();

        protected internal override void OnDestroy() => MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
    }

    /// <summary>
    /// The web view behind a WebView: loads its Source, then each link followed, raising Navigating
    /// first and, unless that is cancelled, keeping the address in its history.
    /// </summary>
    sealed class FormsWebView
    {
        readonly WebView view;
        readonly List<string> history = new List<string>();
        bool loadPending;

        IWebViewController Controller => view;

        internal FormsWebView(WebView view)
        {
            this.view = view;
            void loadSource() => Open(((UrlWebViewSource)view.Source).Url);
            Controller.GoBackRequested += (sender, e) =>
            {
                history.RemoveAt(history.Count - 1);
                Loaded(WebNavigationEvent.Back, history[^1]);
            };
            // A Source set while a page loads is loaded after it; a second one before then replaces the first.
            view.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != WebView.SourceProperty.PropertyName || loadPending)
                    return;
                loadPending = true;
                Looper.Main.Post(() =>
                {
                    loadPending = false;
                    loadSource();
                });
            };
            loadSource();
        }

        internal void Open(string url)
        {
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, view.Source, url);
            Controller.SendNavigating(navigating);
            if (navigating.Cancel)
                return;
            history.Add(url);
            Loaded(WebNavigationEvent.NewPage, url);
        }

        void Loaded(WebNavigationEvent navigationEvent, string url)
        {
            Controller.CanGoBack = history.Count > 1;
            Console.WriteLine("web view: " + url);
            Controller.SendNavigated(new WebNavigatedEventArgs(navigationEvent, view.Source, url, WebNavigationResult.Success));
        }
    }

    sealed class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    sealed class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => Thread.CurrentThread != Looper.Main.Thread;

        public void BeginInvokeOnMainThread(Action action) => Looper.Main.Post(action);

        public Ticker CreateTicker() => new PhoneTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// Throws here, unlike Xamarin.Forms on Android, which returns a hash of the input.
        /// </summary>
        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        /// <summary>
        /// Every named size is 14 in this stub, unlike Xamarin.Forms on Android, which gives each
        /// NamedSize its own size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Always light here, unlike Xamarin.Forms on Android, which follows the phone's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Throws here, unlike Xamarin.Forms on Android, which downloads the stream.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// The address is only printed, whereas Xamarin.Forms on Android starts an activity to view
        /// it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("opened outside the app: " + uri.AbsoluteUri);

        public async void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            do await Task.Delay(interval);
            while (callback());
        }

        public string RuntimePlatform => Device.Android;

        public void QuitApplication() => throw new NotSupportedException();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    /// <summary>The animation ticker: signals the animations on the main thread every 16 ms.</summary>
    sealed class PhoneTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer() => timer = new Timer(_ => Looper.Main.Post(() => SendSignals()), null, 0, 16);

        protected override void DisableTimer() => timer.Dispose();
    }
}
