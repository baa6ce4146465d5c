/*
 * Stand-in for the phone's page navigation (Microsoft.Phone.Controls, System.Windows.Navigation,
 * Microsoft.Phone.Shell): the frame with its journal of page instances, the pages, and the back key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    public enum NavigationMode { New, Back }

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

    public class JournalEntry
    {
        internal JournalEntry(Uri source, Page page) { Source = source; Page = page; }

        public Uri Source { get; }

        internal Page Page { get; }
    }

    public sealed class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }

        public bool CanGoBack => frame.CanGoBack;

        public bool Navigate(Uri source) => frame.Navigate(source);

        public void GoBack() => frame.GoBack();
    }
}

namespace System.Windows.Controls
{
    public class Page : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; } = new NavigationContext();

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e) { }

        internal void NavigatedTo(NavigationEventArgs e) => OnNavigatedTo(e);

        internal void NavigatedFrom(NavigationEventArgs e) => OnNavigatedFrom(e);
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public event EventHandler<CancelEventArgs> BackKeyPress;

        internal void PressBack(CancelEventArgs e) => BackKeyPress?.Invoke(this, e);
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<JournalEntry> backStack = new Stack<JournalEntry>();
        JournalEntry current;

        public event EventHandler<NavigatingCancelEventArgs> Navigating;

        public Uri CurrentSource => current?.Source;

        public IEnumerable<JournalEntry> BackStack => backStack;

        public bool CanGoBack => backStack.Count > 0;

        public JournalEntry RemoveBackEntry() => backStack.Pop();

        /// <summary>
        /// The phone's frame navigates asynchronously, and Navigate returns once navigation has
        /// started; this stub builds the page, shows it and calls OnNavigatedTo before returning,
        /// so code after a Navigate call already sees the new page.
        /// </summary>
        public bool Navigate(Uri source)
        {
            var e = new NavigatingCancelEventArgs(source, NavigationMode.New);
            Navigating?.Invoke(this, e);
            if (e.Cancel)
                return false;
            // A page of an assembly that this app does not hold is one of the other test pages.
            var type = Application.XamlClass(source);
            var page = type == null ? new TestPage(source) : (Page)Activator.CreateInstance(type);
            if (current != null)
                backStack.Push(current);
            Show(new JournalEntry(source, page), NavigationMode.New);
            return true;
        }

        /// <summary>
        /// Unlike the phone's frame, which raises Navigating for back navigations too, with
        /// NavigationMode.Back, this GoBack raises no Navigating event, so its handlers never see a
        /// back step and cannot cancel it.
        /// </summary>
        public void GoBack() => Show(backStack.Pop(), NavigationMode.Back);

        // The hardware back key.
        internal void PressBack()
        {
            var page = (PhoneApplicationPage)Content;
            var e = new CancelEventArgs();
            page.PressBack(e);
            if (e.Cancel || Content != page)
                return;
            if (CanGoBack)
                GoBack();
            else
                Application.Current.Close();
        }

        // The frame's state is set before the pages are told, so that a page may navigate again
        // from inside OnNavigatedTo.
        void Show(JournalEntry entry, NavigationMode mode)
        {
            var old = current;
            current = entry;
            Content = entry.Page;
            var page = entry.Page;
            page.NavigationService = new NavigationService(this);
            page.NavigationContext.QueryString.Clear();
            foreach (var pair in (entry.Source.OriginalString.Split('?', 2).ElementAtOrDefault(1) ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries))
                page.NavigationContext.QueryString[Uri.UnescapeDataString(pair.Split('=', 2)[0])] = Uri.UnescapeDataString(pair.Split('=', 2).ElementAtOrDefault(1) ?? "");
            var e = new NavigationEventArgs(entry.Source, mode);
            old?.Page.NavigatedFrom(e);
            page.NavigatedTo(e);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public static class SystemTray
    {
        public static bool IsVisible { get; set; } = true;
    }
}
