/*
 * Life-span handler that forwards the close, creation, pre-close and popup events directly to the
 * browser object in the original domain and returns its answers. Only plain values cross the
 * boundary, so no callback wrappers or domain id are needed.
 */
using CefSharp;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal class ProxyLifeSpanHandler<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy> : IWebBrowserLifeSpanHandler
        where TRemoteWebBrowserInternal : RemoteWebBrowserInternalBase<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy>
        where TRemoteWebBrowserInternalProxy : RemoteWebBrowserInternalProxyBase<TRemoteWebBrowserInternalProxy, TRemoteWebBrowserInternal>
    {
        private TRemoteWebBrowserInternal _originalDomainProxy;

        public ProxyLifeSpanHandler(TRemoteWebBrowserInternal originalDomainProxy)
        {
            _originalDomainProxy = originalDomainProxy;
        }

        public bool DoClose()
        {
            return _originalDomainProxy.DoClose();
        }

        public void OnAfterCreated()
        {
            _originalDomainProxy.OnAfterCreated();
        }

        public void OnBeforeClose()
        {
            _originalDomainProxy.OnBeforeClose();
        }

        /// <summary>
        /// The target URL string crosses the boundary by value, and the returned bool is whatever
        /// the original domain decides.
        /// </summary>
        public bool OnBeforePopup(string targetUrl)
        {
            return _originalDomainProxy.OnBeforePopup(targetUrl);
        }
    }
}
