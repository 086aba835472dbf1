/*
 * Download handler for the browser's domain that forwards both download events to the browser
 * object in the original domain. Each CefSharp-side callback is wrapped in a callback object
 * created in the original domain, passed along, and disposed as soon as the forwarded call
 * returns.
 */
using CefSharp;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal class ProxyDownloadHandler<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy> : IWebBrowserDownloadHandler where TRemoteWebBrowserInternal : RemoteWebBrowserInternalBase<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy> where TRemoteWebBrowserInternalProxy : RemoteWebBrowserInternalProxyBase<TRemoteWebBrowserInternalProxy, TRemoteWebBrowserInternal>
    {
        private int _originalDomainId;
        private TRemoteWebBrowserInternal _originalDomainProxy;

        public ProxyDownloadHandler(int originalDomainId, TRemoteWebBrowserInternal originalDomainProxy)
        {
            _originalDomainId = originalDomainId;
            _originalDomainProxy = originalDomainProxy;
        }

        public void OnBeforeDownload(IWebBrowserDownloadCallback callback)
        {
            // The using block ends the wrapper's life when OnBeforeDownload returns. Its Dispose
            // also disposes the paired proxy in this domain and the lease manager.
            using (RemoteWebBrowserDownloadCallback remoteWebBrowserDownloadCallback = RemoteWebBrowserDownloadCallbackProxy.CreateRemoteDownloadCallbackObjectInOriginalDomain(_originalDomainId, callback))
            {
                _originalDomainProxy.OnBeforeDownload(remoteWebBrowserDownloadCallback);
            }
        }

        public void OnDownloadUpdated(IWebBrowserDownloadItemCallback callback)
        {
            // Same wrap, forward and dispose pattern, repeated for each update event.
            using (RemoteWebBrowserDownloadItemCallback remoteWebBrowserDownloadItemCallback = RemoteWebBrowserDownloadItemCallbackProxy.CreateRemoteDownloadCallbackObjectInOriginalDomain(_originalDomainId, callback))
            {
                _originalDomainProxy.OnDownloadUpdated(remoteWebBrowserDownloadItemCallback);
            }
        }
    }
}
