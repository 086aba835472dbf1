/*
 * Passes CefSharp's download callbacks on to an IWebBrowserDownloadHandler. Each CefSharp callback
 * object is wrapped in a private DownloadCallback, so the handler sees only web browser
 * interfaces. With no handler, the events are dropped.
 */
using CefSharp;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Hands CefSharp's download events and callbacks to a web browser download handler.
    /// </summary>
    internal class CefDownloadHandlerWrapper : IDownloadHandler
    {
        private readonly IWebBrowserDownloadHandler _handler;

        public CefDownloadHandlerWrapper(IWebBrowserDownloadHandler handler)
        {
            _handler = handler;
        }

        public void OnBeforeDownload(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, IBeforeDownloadCallback callback)
        {
            // The browser arguments are dropped, and the handler gets only a wrapper whose Before
            // field is set.
            _handler?.OnBeforeDownload(new DownloadCallback { Before = callback });
        }

        public void OnDownloadUpdated(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, IDownloadItemCallback callback)
        {
            _handler?.OnDownloadUpdated(new DownloadCallback { Item = callback });
        }

        private class DownloadCallback : IWebBrowserDownloadCallback, IWebBrowserDownloadItemCallback
        {
            /// <summary>
            /// An instance fills one field: OnBeforeDownload sets Before and OnDownloadUpdated sets
            /// Item. Continue forwards to Before, while Cancel, Pause and Resume forward to Item.
            /// </summary>
            public IBeforeDownloadCallback Before;
            public IDownloadItemCallback Item;

            public void Continue(string downloadPath, bool showDialog) => Before.Continue(downloadPath, showDialog);
            public void Cancel() => Item.Cancel();
            public void Pause() => Item.Pause();
            public void Resume() => Item.Resume();
        }
    }
}
