/*
 * Answers CefSharp's request callbacks for one browser. Every resource request gets the single
 * resource handler passed to the constructor, and each navigation is offered to BeforeNavigate
 * subscribers, who may cancel it. A render-process termination is passed on as
 * RenderProcessTerminated. Authentication, certificate-error and client-certificate callbacks
 * dispose their callback and return false, so this class never continues them.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using CefSharp;
using CefSharp.Enums;

namespace Meldanix.WebBrowser.Common
{
    internal class WebBrowserRequestHandler : IRequestHandler
    {
        public WebBrowserRequestHandler(IResourceRequestHandler resourceRequestHandler)
        {
            ResourceRequestHandler = resourceRequestHandler;
        }

        public IResourceRequestHandler ResourceRequestHandler { get; }

        bool IRequestHandler.GetAuthCredentials(CefSharp.IWebBrowser browserControl, IBrowser browser, string originUrl,
            bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            // The callback is disposed because it is never invoked; false tells CEF that no
            // credentials will be supplied.
            callback.Dispose();
            return false;
        }

        IResourceRequestHandler IRequestHandler.GetResourceRequestHandler(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser,
            IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            // The same instance serves every request, navigation or download alike.
            return ResourceRequestHandler;
        }

        bool IRequestHandler.OnBeforeBrowse(CefSharp.IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            var cancel = false;

            // A URL that System.Uri cannot parse throws here, before any subscriber runs.
            var uri = new Uri(request.Url);
            FireBeforeNavigate(uri, ref cancel);

            // Returning true cancels the navigation in CEF; with no subscribers cancel stays false
            // and navigation proceeds.
            return cancel;
        }

        bool IRequestHandler.OnCertificateError(CefSharp.IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode,
            string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            callback.Dispose();
            return false;
        }

        bool IRequestHandler.OnOpenUrlFromTab(CefSharp.IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl,
            WindowOpenDisposition targetDisposition, bool userGesture)
        {
            // false lets CEF handle open-from-tab requests itself.
            return false;
        }

        void IRequestHandler.OnRenderProcessTerminated(CefSharp.IWebBrowser browserControl, IBrowser browser, CefTerminationStatus status)
        {
            FireRenderProcessTerminated();
        }

        void IRequestHandler.OnRenderViewReady(CefSharp.IWebBrowser browserControl, IBrowser browser)
        {
        }

        bool IRequestHandler.OnSelectClientCertificate(CefSharp.IWebBrowser browserControl, IBrowser browser, bool isProxy,
            string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
        {
            callback.Dispose();
            return false;
        }

        void IRequestHandler.OnDocumentAvailableInMainFrame(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        #region Notifications

        public event WebBrowserDelegates.BeforeNavigateDelegate BeforeNavigate;
        public event Action RenderProcessTerminated;

        private void FireBeforeNavigate(Uri uri, ref bool cancel)
        {
            BeforeNavigate?.Invoke(uri, ref cancel);
        }

        private void FireRenderProcessTerminated()
        {
            RenderProcessTerminated?.Invoke();
        }

        #endregion
    }
}
