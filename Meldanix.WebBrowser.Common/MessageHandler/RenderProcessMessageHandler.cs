/*
 * Receives CefSharp render-process notifications for one browser and passes two of them on. A
 * focus change goes to the callback given at construction. An uncaught JavaScript exception is
 * wrapped in WebBrowserJavascriptException and handed to the owning browser's JavaScriptException
 * delegate. Context creation and release are ignored.
 */
using System;
using CefSharp;

namespace Meldanix.WebBrowser.Common.MessageHandler
{
    internal class RenderProcessMessageHandler : IRenderProcessMessageHandler
    {
        private IWebBrowser _webBrowser;
        private Action<IBrowser, IDomNode> _onFocusedDomNodeChanged;

        public RenderProcessMessageHandler(IWebBrowser webBrowser,
            Action<IBrowser, IDomNode> onFocusedDomNodeChanged)
        {
            _webBrowser = webBrowser;

            _onFocusedDomNodeChanged = onFocusedDomNodeChanged;
        }

        void IRenderProcessMessageHandler.OnContextCreated(CefSharp.IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
        }

        void IRenderProcessMessageHandler.OnContextReleased(CefSharp.IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
        }

        void IRenderProcessMessageHandler.OnFocusedNodeChanged(CefSharp.IWebBrowser browserControl, IBrowser browser, IFrame
            frame, IDomNode node)
        {
            // The callback is optional; when it is null, focus changes are dropped.
            if (_onFocusedDomNodeChanged != null)
            {
                _onFocusedDomNodeChanged(browser, node);
            }
        }

        void IRenderProcessMessageHandler.OnUncaughtException(CefSharp.IWebBrowser browserControl, IBrowser browser, IFrame frame,
            JavascriptException exception)
        {
            // The delegate is read again on every exception, so one assigned after this handler
            // was built still receives them; with none assigned the exception is dropped.
            if (_webBrowser.JavaScriptException != null)
            {
                _webBrowser.JavaScriptException(new WebBrowserJavascriptException(exception));
            }
        }
    }
}
