/*
 * Forwards JavaScript dialog events to the browser object in the original domain. It passes along
 * a dialog callback wrapper created in that domain and returns the bool that domain gives back.
 */
using CefSharp;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal class ProxyJavaScriptDialogHandler<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy> : IJavaScriptDialogHandler where TRemoteWebBrowserInternal : RemoteWebBrowserInternalBase<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy> where TRemoteWebBrowserInternalProxy : RemoteWebBrowserInternalProxyBase<TRemoteWebBrowserInternalProxy, TRemoteWebBrowserInternal>
    {
        private int _originalDomainId;
        private TRemoteWebBrowserInternal _originalDomainProxy;

        public ProxyJavaScriptDialogHandler(int originalDomainId, TRemoteWebBrowserInternal originalDomainProxy)
        {
            _originalDomainId = originalDomainId;
            _originalDomainProxy = originalDomainProxy;
        }

        public bool OnJavaScriptDialogEvent(JSDialogType dialogType, string dialogMessage, string defaultPromptText, IWebBrowserJSDialogCallback callback)
        {
            // Unlike in the download and menu handlers, the wrapper is not disposed here, so it
            // stays alive after this method returns.
            RemoteWebBrowserJSDialogCallback remoteWebBrowserJSDialogCallback = RemoteWebBrowserJSDialogCallbackProxy.CreateRemoteWebBrowserJSDialogCallbackObjectInOriginalDomain(_originalDomainId, callback);
            return _originalDomainProxy.OnJavaScriptDialogEvent(dialogType, dialogMessage, defaultPromptText, remoteWebBrowserJSDialogCallback);
        }
    }
}
