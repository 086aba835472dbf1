/*
 * Context-menu handler that forwards all four menu events to the browser object in the original
 * domain. Only OnBeforeContextMenu carries an object across: the menu model is wrapped in a model
 * object created in the original domain and disposed when the forwarded call returns. The other
 * three events pass no arguments.
 */
using CefSharp;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal class ProxyMenuHandler<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy> : IWebBrowserMenuHandler where TRemoteWebBrowserInternal : RemoteWebBrowserInternalBase<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy> where TRemoteWebBrowserInternalProxy : RemoteWebBrowserInternalProxyBase<TRemoteWebBrowserInternalProxy, TRemoteWebBrowserInternal>
    {
        private int _originalDomainId;
        private TRemoteWebBrowserInternal _originalDomainProxy;

        public ProxyMenuHandler(int originalDomainId, TRemoteWebBrowserInternal originalDomainProxy)
        {
            _originalDomainId = originalDomainId;
            _originalDomainProxy = originalDomainProxy;
        }

        public void OnBeforeContextMenu(IWebBrowserMenuModel model)
        {
            // _originalDomainId picks the domain the wrapper is created in. The using block limits
            // the wrapper to the duration of the forwarded call.
            using (RemoteWebBrowserMenuModel remoteWebBrowserMenuModel = RemoteWebBrowserMenuModelProxy.CreateRemoteWebBrowserMenuModelInOriginalDomain(_originalDomainId, model))
            {
                _originalDomainProxy.OnBeforeContextMenu(remoteWebBrowserMenuModel);
            }
        }

        public bool OnContextMenuCommand()
        {
            return _originalDomainProxy.OnContextMenuCommand();
        }

        public void OnContextMenuDismissed()
        {
            _originalDomainProxy.OnContextMenuDismissed();
        }

        public bool RunContextMenu()
        {
            return _originalDomainProxy.RunContextMenu();
        }
    }
}
