/*
 * Event data for a web browser's loading state: the browser concerned, whether it is loading, and
 * whether back, forward and reload are available at that moment.
 */
using System;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// A loading-state change of a web browser.
    /// </summary>
    public class LoadStateChangedEventArgs : EventArgs
    {
        public LoadStateChangedEventArgs(IWebBrowser browser, bool isLoading, bool canGoBack, bool canGoForward, bool canReload)
        {
            Browser = browser;
            IsLoading = isLoading;
            CanGoBack = canGoBack;
            CanGoForward = canGoForward;
            CanReload = canReload;
        }

        public IWebBrowser Browser { get; }

        public bool IsLoading { get; }

        public bool CanGoBack { get; }

        public bool CanGoForward { get; }

        public bool CanReload { get; }
    }
}
