// Stand-in for the Windows Phone platform: page navigation (System.Windows.Navigation, the phone's frame and page).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace System.Windows.Navigation
{
    public enum NavigationMode { New, Back, Forward, Refresh }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri uri, NavigationMode mode) { Uri = uri; NavigationMode = mode; }
        public Uri Uri { get; }
        public NavigationMode NavigationMode { get; }
    }

    public class NavigatingCancelEventArgs : CancelEventArgs
    {
        public NavigatingCancelEventArgs(Uri uri, NavigationMode mode) { Uri = uri; NavigationMode = mode; }
        public Uri Uri { get; }
        public NavigationMode NavigationMode { get; }
    }

    public sealed class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString) { QueryString = queryString; }
        public IDictionary<string, string> QueryString { get; }
    }

    /// <summary>
    /// Offers only CanGoBack, Navigate and GoBack over the frame. The platform's NavigationService
    /// also has BackStack, RemoveBackEntry, GoForward, Source and navigation events, which this
    /// stub lacks.
    /// </summary>
    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }
        public bool CanGoBack => frame.CanGoBack;
        public bool Navigate(Uri source) => frame.Navigate(source);
        public void GoBack() => frame.GoBack();
    }
}

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation { Portrait = 1, Landscape = 2, PortraitOrLandscape = 3 }
    public enum PageOrientation { None = 0, Portrait = 1, Landscape = 2, PortraitUp = 5, LandscapeLeft = 18, LandscapeRight = 34 }

    public class PhoneApplicationPage : Page
    {
        public IApplicationBar ApplicationBar { get; set; }
        public SupportedPageOrientation SupportedOrientations { get; set; }
        public PageOrientation Orientation { get; set; }
        protected virtual void OnBackKeyPress(CancelEventArgs e) { }
        internal void BackKeyPress(CancelEventArgs e) => OnBackKeyPress(e);
    }

    /// <summary>
    /// The phone's frame: a back stack of pages. Navigate and GoBack asked while a handler runs take effect
    /// after it returns; the page gets OnNavigatedTo, then Loaded unless it asked for another navigation.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<(PhoneApplicationPage page, Uri uri)> backStack = new Stack<(PhoneApplicationPage, Uri)>();
        readonly Queue<Action> pending = new Queue<Action>();
        readonly NavigationService service;
        int depth;

        public PhoneApplicationFrame() { service = new NavigationService(this); }

        public bool CanGoBack => backStack.Count > 0;
        public Uri CurrentSource { get; private set; }
        public event EventHandler Closed;

        public bool Navigate(Uri source)
        {
            Run(() => pending.Enqueue(() => DoNavigate(source)));
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack) throw new InvalidOperationException("no page to go back to");
            Run(() => pending.Enqueue(DoGoBack));
        }

        /// <summary>Runs one of the user's or the system's actions; navigations it asks for happen after it.</summary>
        internal void Run(Action action)
        {
            depth++;
            try { action(); }
            finally { depth--; }
            if (depth > 0) return;
            depth++;
            try { while (pending.Count > 0) pending.Dequeue()(); }
            finally { depth--; }
        }

        /// <summary>The phone's Back key: the page may cancel; on the first page the app closes.</summary>
        internal void BackKey()
        {
            Run(() =>
            {
                var args = new CancelEventArgs();
                (Content as PhoneApplicationPage)?.BackKeyPress(args);
                if (args.Cancel) return;
                if (CanGoBack) pending.Enqueue(DoGoBack);
                else Close();
            });
        }

        internal void Close()
        {
            if (Content is PhoneApplicationPage page)
            {
                page.NavigatingFrom(new NavigatingCancelEventArgs(null, NavigationMode.Back));
                page.NavigatedFrom(new NavigationEventArgs(null, NavigationMode.Back));
            }
            IsolatedStorageSettings.ApplicationSettings.Save();
            Closed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A chooser opens over the app: its page is left.</summary>
        internal void Leave()
        {
            var page = (PhoneApplicationPage)Content;
            page.NavigatedFrom(new NavigationEventArgs(new Uri("app://external/"), NavigationMode.New));
            page.Unload();
        }

        /// <summary>The app comes back from a chooser to the page that opened it.</summary>
        internal void Return() => Show((PhoneApplicationPage)Content, CurrentSource, NavigationMode.Back);

        void DoNavigate(Uri uri)
        {
            var text = uri.OriginalString;
            var query = new Dictionary<string, string>();
            var mark = text.IndexOf('?');
            if (mark >= 0)
            {
                foreach (var pair in text.Substring(mark + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    var eq = pair.IndexOf('=');
                    query[eq < 0 ? pair : pair.Substring(0, eq)] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
                text = text.Substring(0, mark);
            }
            var old = Content as PhoneApplicationPage;
            if (old != null)
            {
                var args = new NavigatingCancelEventArgs(uri, NavigationMode.New);
                old.NavigatingFrom(args);
                if (args.Cancel) return;
                old.NavigatedFrom(new NavigationEventArgs(uri, NavigationMode.New));
                old.Unload();
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(XamlLoader.ClassOf(Application.Current.GetType().Assembly, text.TrimStart('/')));
            page.NavigationService = service;
            page.NavigationContext = new NavigationContext(query);
            if (old != null) backStack.Push((old, CurrentSource));
            Show(page, uri, NavigationMode.New);
        }

        void DoGoBack()
        {
            var old = (PhoneApplicationPage)Content;
            var (page, uri) = backStack.Pop();
            old.NavigatingFrom(new NavigatingCancelEventArgs(uri, NavigationMode.Back));
            old.NavigatedFrom(new NavigationEventArgs(uri, NavigationMode.Back));
            old.Unload();
            Show(page, uri, NavigationMode.Back);
        }

        void Show(PhoneApplicationPage page, Uri uri, NavigationMode mode)
        {
            Content = page;
            CurrentSource = uri;
            page.NavigatedTo(new NavigationEventArgs(uri, mode));
            if (pending.Count == 0) page.RaiseLoaded();
        }
    }
}
