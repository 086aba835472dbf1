using System;
using Meldanix.WebBrowser.HtmlObjects;
using Meldanix.WebBrowser.Common.MessageHandler;
using CefSharp;
using CefSharp.Internals;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>Base class describing what a Meldanix web browser object can do.</summary>
    public abstract partial class WebBrowserBase<TChromiumWebBrowser> where TChromiumWebBrowser : IWebBrowserInternal, CefSharp.IWebBrowser, IDisposable
    {
        /// <summary>
        /// Protected, so only subclasses can create instances. It does no set-up of its own.
        /// </summary>
        protected WebBrowserBase()
        { 
        }

        private WebBrowserResourceRequestHandler _resourceRequestHandler;
        private WebBrowserRequestHandler _requestHandler;

        public bool CanExecuteJavascriptInMainFrame => ChromiumWebBrowserInstance.CanExecuteJavascriptInMainFrame;

        public void Reload()
        {
            ChromiumWebBrowserInstance.Reload();
        }

        /// <summary>
        /// Hooks the control's load events and gives it the request and render-process handlers
        /// that raise FormSubmit, BeforeNavigate, RenderProcessTerminated and JavaScriptException.
        /// </summary>
        protected virtual void AttachHandlers()
        {
            ChromiumWebBrowserInstance.LoadingStateChanged += ChromiumWebBrowserInstance_LoadingStateChanged;
            ChromiumWebBrowserInstance.FrameLoadStart += ChromiumWebBrowserInstance_FrameLoadStart;
            ChromiumWebBrowserInstance.FrameLoadEnd += ChromiumWebBrowserInstance_FrameLoadEnd;

            _resourceRequestHandler = new WebBrowserResourceRequestHandler(DisableCache);
            _resourceRequestHandler.FormSubmit += OnFormSubmit;
            _requestHandler = new WebBrowserRequestHandler(_resourceRequestHandler);
            _requestHandler.BeforeNavigate += OnBeforeNavigate;
            _requestHandler.RenderProcessTerminated += OnRenderProcessTerminated;
            ChromiumWebBrowserInstance.RequestHandler = _requestHandler;
            ChromiumWebBrowserInstance.RenderProcessMessageHandler = new RenderProcessMessageHandler(this, OnFocusedDOMNodeChanged);
        }

        protected virtual void RemoveHandlers()
        {
            ChromiumWebBrowserInstance.LoadingStateChanged -= ChromiumWebBrowserInstance_LoadingStateChanged;
            ChromiumWebBrowserInstance.FrameLoadStart -= ChromiumWebBrowserInstance_FrameLoadStart;
            ChromiumWebBrowserInstance.FrameLoadEnd -= ChromiumWebBrowserInstance_FrameLoadEnd;

            _resourceRequestHandler.FormSubmit -= OnFormSubmit;
            _requestHandler.BeforeNavigate -= OnBeforeNavigate;
            _requestHandler.RenderProcessTerminated -= OnRenderProcessTerminated;
            ChromiumWebBrowserInstance.RequestHandler = null;
            ChromiumWebBrowserInstance.RenderProcessMessageHandler = null;
        }

        /// <summary>
        /// The script's result. A failed evaluation has none and gives null: the main-frame load
        /// end runs the proxy scripts without a catch, so a throw there would end the process.
        /// </summary>
        private static object GetJavascriptResponseResult(JavascriptResponse javaScriptResponse)
        {
            return javaScriptResponse.Result;
        }
    }
}
