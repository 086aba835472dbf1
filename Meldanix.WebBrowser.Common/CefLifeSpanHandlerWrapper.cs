/*
 * Passes CefSharp's browser life span events (creation, closing and popups) on to an
 * IWebBrowserLifeSpanHandler, dropping the browser and frame arguments.
 */
using CefSharp;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Hands CefSharp's life span events to a web browser life span handler (none: the defaults).
    /// </summary>
    internal class CefLifeSpanHandlerWrapper : ILifeSpanHandler
    {
        private readonly IWebBrowserLifeSpanHandler _handler;

        public CefLifeSpanHandlerWrapper(IWebBrowserLifeSpanHandler handler)
        {
            _handler = handler;
        }

        public bool DoClose(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            // With no handler the result is false, which leaves closing to CefSharp's default.
            return _handler != null && _handler.DoClose();
        }

        public void OnAfterCreated(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            _handler?.OnAfterCreated();
        }

        public void OnBeforeClose(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            _handler?.OnBeforeClose();
        }

        public bool OnBeforePopup(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl)
        {
            // The handler decides from the target URL alone. With no handler, false leaves popups
            // to CefSharp's default handling.
            return _handler != null && _handler.OnBeforePopup(targetUrl);
        }
    }
}
