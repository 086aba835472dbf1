/*
 * Passes CefSharp's key events on to an IWebBrowserKeyboardHandler, converting the key type and
 * the modifier flags to the web browser's enums. The browser arguments are not passed on.
 */
using CefSharp;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Hands CefSharp's key events to a web browser keyboard handler (none: the browser handles them).
    /// </summary>
    internal class CefKeyboardHandlerWrapper : IKeyboardHandler
    {
        private readonly IWebBrowserKeyboardHandler _handler;

        public CefKeyboardHandlerWrapper(IWebBrowserKeyboardHandler handler)
        {
            _handler = handler;
        }

        public bool OnKeyEvent(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, CefSharp.KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            // Both casts keep the numeric values, so KeyType and WebBrowserModifiers must match
            // CefSharp's values bit for bit. With no handler the result is false, and the browser
            // handles the key itself.
            return _handler != null && _handler.OnKeyEvent((KeyType)type, (WebBrowserModifiers)modifiers, windowsKeyCode, nativeKeyCode, isSystemKey);
        }

        public bool OnPreKeyEvent(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, CefSharp.KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            // isKeyboardShortcut is passed by reference, so the handler can set it for CefSharp.
            return _handler != null && _handler.OnPreKeyEvent((KeyType)type, (WebBrowserModifiers)modifiers, windowsKeyCode, nativeKeyCode, isSystemKey, ref isKeyboardShortcut);
        }
    }
}
