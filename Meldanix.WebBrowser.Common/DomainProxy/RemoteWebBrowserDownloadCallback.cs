/*
 * Carries a download callback across AppDomains. RemoteWebBrowserDownloadCallbackProxy holds the
 * real callback in the handler's domain and creates RemoteWebBrowserDownloadCallback in the
 * original domain. Continue on that object calls through _proxyToDefaultDomain to the proxy, which
 * calls the real callback.
 */
namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal class RemoteWebBrowserDownloadCallback : RemoteObjectBase<RemoteWebBrowserDownloadCallbackProxy>, IWebBrowserDownloadCallback
    {
        public void Continue(string downloadPath, bool showDialog)
        {
            _proxyToDefaultDomain.Continue(downloadPath, showDialog);
        }
    }

    internal class RemoteWebBrowserDownloadCallbackProxy : RemoteObjectProxyBase<RemoteWebBrowserDownloadCallback>
    {
        private IWebBrowserDownloadCallback _downloadCallback;

        /// <summary>
        /// Returns the original-domain object, with the real callback stored on the local proxy it
        /// calls into.
        /// </summary>
        public static RemoteWebBrowserDownloadCallback CreateRemoteDownloadCallbackObjectInOriginalDomain(int orignalDomainId, IWebBrowserDownloadCallback downloadCallback)
        {
            var remoteWebBrowserDownloadCallbackProxy = (RemoteWebBrowserDownloadCallbackProxy)CreateRemoteObjects(orignalDomainId, typeof(RemoteWebBrowserDownloadCallbackProxy), typeof(RemoteWebBrowserDownloadCallback));
            remoteWebBrowserDownloadCallbackProxy._downloadCallback = downloadCallback;
            return remoteWebBrowserDownloadCallbackProxy._remoteObject;
        }

        public void Continue(string downloadPath, bool showDialog)
        {
            _downloadCallback.Continue(downloadPath, showDialog);
        }
    }
}
