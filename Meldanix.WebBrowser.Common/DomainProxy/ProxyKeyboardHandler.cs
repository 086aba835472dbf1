/*
 * Forwards key events unchanged to the browser object in the original domain and returns its bool
 * results. No domain id is kept, because none of the arguments needs wrapping.
 */
using CefSharp;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal class ProxyKeyboardHandler<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy> : IWebBrowserKeyboardHandler where TRemoteWebBrowserInternal : RemoteWebBrowserInternalBase<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy> where TRemoteWebBrowserInternalProxy : RemoteWebBrowserInternalProxyBase<TRemoteWebBrowserInternalProxy, TRemoteWebBrowserInternal>
    {
        private TRemoteWebBrowserInternal _originalDomainProxy;

        public ProxyKeyboardHandler(TRemoteWebBrowserInternal originalDomainProxy)
        {
            _originalDomainProxy = originalDomainProxy;
        }

        public bool OnKeyEvent(KeyType type, WebBrowserModifiers modifiers, int windowsKeyCode, int nativeKeyCode, bool isSystemKey)
        {
            return _originalDomainProxy.OnKeyEvent(type, modifiers, windowsKeyCode, nativeKeyCode, isSystemKey);
        }

        public bool OnPreKeyEvent(KeyType type, WebBrowserModifiers modifiers, int windowsKeyCode, int nativeKeyCode, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            // Remoting copies a ref argument back after the call, so a value the original domain
            // sets for isKeyboardShortcut reaches the caller.
            return _originalDomainProxy.OnPreKeyEvent(type, modifiers, windowsKeyCode, nativeKeyCode, isSystemKey, ref isKeyboardShortcut);
        }
    }
}
