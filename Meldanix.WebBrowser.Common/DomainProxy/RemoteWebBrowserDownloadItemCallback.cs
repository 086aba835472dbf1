/*
 * Carries a download item callback across AppDomains using the same two-object pairing as the
 * download callback. The object in the original domain forwards Cancel, Pause and Resume through
 * _proxyToDefaultDomain to the proxy in the handler's domain, which calls the real CefSharp-side
 * callback. The proxy's static factory builds the pair and stores the real callback.
 */
namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal class RemoteWebBrowserDownloadItemCallback : RemoteObjectBase<RemoteWebBrowserDownloadItemCallbackProxy>, IWebBrowserDownloadItemCallback
    {
        public void Cancel()
        {
            _proxyToDefaultDomain.Cancel();
        }

        public void Pause()
        {
            _proxyToDefaultDomain.Pause();
        }

        public void Resume()
        {
            _proxyToDefaultDomain.Resume();
        }
    }

    internal class RemoteWebBrowserDownloadItemCallbackProxy : RemoteObjectProxyBase<RemoteWebBrowserDownloadItemCallback>
    {
        private IWebBrowserDownloadItemCallback _downloadItemCallback;

        /// <summary>
        /// Stores the item callback on the local proxy, so calls arriving from the returned object
        /// reach it.
        /// </summary>
        public static RemoteWebBrowserDownloadItemCallback CreateRemoteDownloadCallbackObjectInOriginalDomain(int orignalDomainId, IWebBrowserDownloadItemCallback downloadCallback)
        {
            var remoteWebBrowserDownloadItemCallbackProxy = (RemoteWebBrowserDownloadItemCallbackProxy)CreateRemoteObjects(orignalDomainId, typeof(RemoteWebBrowserDownloadItemCallbackProxy), typeof(RemoteWebBrowserDownloadItemCallback));
            remoteWebBrowserDownloadItemCallbackProxy._downloadItemCallback = downloadCallback;
            return remoteWebBrowserDownloadItemCallbackProxy._remoteObject;
        }

        /// <summary>
        /// Each of these three methods runs in the handler's domain and acts on the real callback
        /// directly.
        /// </summary>
        public void Cancel()
        {
            _downloadItemCallback.Cancel();
        }

        public void Pause()
        {
            _downloadItemCallback.Pause();
        }

        public void Resume()
        {
            _downloadItemCallback.Resume();
        }
    }
}
