/*
 * Passes CefSharp's JavaScript alert, confirm and prompt dialogs on to an
 * IJavaScriptDialogHandler. CefSharp's callback is wrapped in a DialogCallback, so the handler can
 * answer later through the web browser interface.
 */
using CefSharp;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Hands CefSharp's JavaScript dialogs to a web browser dialog handler (none: the default dialog).
    /// </summary>
    internal class CefJavaScriptDialogHandlerWrapper : IJsDialogHandler
    {
        private readonly IJavaScriptDialogHandler _handler;

        public CefJavaScriptDialogHandlerWrapper(IJavaScriptDialogHandler handler)
        {
            _handler = handler;
        }

        public bool OnJSDialog(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
        {
            // The CefSharp dialog type is cast by its number, so the two enums must keep matching
            // values. With no handler the result is false, which lets CefSharp show its default
            // dialog. suppressMessage is never changed.
            return _handler != null && _handler.OnJavaScriptDialogEvent((JSDialogType)dialogType, messageText, defaultPromptText, new DialogCallback(callback));
        }

        private class DialogCallback : IWebBrowserJSDialogCallback
        {
            private readonly IJsDialogCallback _callback;

            public DialogCallback(IJsDialogCallback callback)
            {
                _callback = callback;
            }

            /// <summary>
            /// The overload with userInput carries the text entered in a prompt, and Dispose
            /// releases the CefSharp callback.
            /// </summary>
            public void Continue(bool success) => _callback.Continue(success);
            public void Continue(bool success, string userInput) => _callback.Continue(success, userInput);
            public void Dispose() => _callback.Dispose();
        }
    }
}
