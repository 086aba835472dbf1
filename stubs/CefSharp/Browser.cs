// Stand-in for CefSharp's browser, frame, request and response interfaces, the handler interfaces
// that parts 031/053 implement, and their callbacks. The browsers of CefSharp.OffScreen call none of
// the handlers.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace CefSharp
{
    public interface IWebBrowser : IDisposable
    {
        event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        string Address { get; }
        bool CanExecuteJavascriptInMainFrame { get; }
        IJavascriptObjectRepository JavascriptObjectRepository { get; }
        IRequestHandler RequestHandler { get; set; }
        IRenderProcessMessageHandler RenderProcessMessageHandler { get; set; }
        IKeyboardHandler KeyboardHandler { get; set; }
        IContextMenuHandler MenuHandler { get; set; }
        IDownloadHandler DownloadHandler { get; set; }
        ILifeSpanHandler LifeSpanHandler { get; set; }
        IJsDialogHandler JsDialogHandler { get; set; }
        void Load(string url);
        /// <summary>The browser, or null while none was created.</summary>
        IBrowser GetBrowser();
    }

    public interface IBrowser : IDisposable
    {
        IBrowserHost GetHost();
        IFrame MainFrame { get; }
        void Reload(bool ignoreCache = false);
    }

    public interface IBrowserHost
    {
        int WindowlessFrameRate { get; set; }
        Task<bool> PrintToPdfAsync(string path, PdfPrintSettings settings);
    }

    public interface IFrame : IDisposable
    {
        bool IsMain { get; }
        bool IsValid { get; }
        string Url { get; }
        /// <summary>
        /// Only the script and a timeout are taken here; CefSharp's EvaluateScriptAsync also takes
        /// a script URL and a start line ahead of the timeout, so positional calls line up
        /// differently.
        /// </summary>
        Task<JavascriptResponse> EvaluateScriptAsync(string script, TimeSpan? timeout = null);
    }

    public interface IDomNode
    {
    }

    public interface IRequest
    {
        string Url { get; }
        TransitionType TransitionType { get; }
        ResourceType ResourceType { get; }
        UrlRequestFlags Flags { get; set; }
        IPostData PostData { get; }
    }

    public interface IPostData
    {
        IList<IPostDataElement> Elements { get; }
    }

    public interface IPostDataElement
    {
        byte[] Bytes { get; }
    }

    public interface IResponse
    {
    }

    public interface ISslInfo
    {
    }

    /// <summary>
    /// The callbacks here have no members, unlike CefSharp's, where IAuthCallback has Continue and
    /// Cancel and IRequestCallback has Continue(bool) and Cancel.
    /// </summary>
    public interface IAuthCallback : IDisposable
    {
    }

    public interface IRequestCallback : IDisposable
    {
    }

    public interface ISelectClientCertificateCallback : IDisposable
    {
    }

    public interface ICookieAccessFilter
    {
    }

    public interface IResourceHandler
    {
    }

    public interface IResponseFilter
    {
    }

    public interface IRequestHandler
    {
        bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback);
        IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling);
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect);
        bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback);
        bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture);
        void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status);
        void OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser);
        bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback);
        void OnDocumentAvailableInMainFrame(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    public interface IResourceRequestHandler : IDisposable
    {
        ICookieAccessFilter GetCookieAccessFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request);
        IResourceHandler GetResourceHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request);
        IResponseFilter GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response);
        CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);
        bool OnProtocolExecution(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request);
        void OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength);
        void OnResourceRedirect(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, ref string newUrl);
        bool OnResourceResponse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response);
    }

    public interface IRenderProcessMessageHandler
    {
        void OnContextCreated(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        void OnContextReleased(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        void OnFocusedNodeChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IDomNode node);
        void OnUncaughtException(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, JavascriptException exception);
    }

    public interface IKeyboardHandler
    {
        bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey);
        bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut);
    }

    public interface IMenuModel
    {
        bool Clear();
        bool Remove(CefMenuCommand commandId);
    }

    public enum CefMenuCommand
    {
        Print = 131
    }

    /// <summary>
    /// In CefSharp, OnBeforeContextMenu, OnContextMenuCommand and RunContextMenu also take the
    /// menu's IContextMenuParams, and RunContextMenu a callback too; here they do not.
    /// </summary>
    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, CefMenuCommand commandId);
        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IMenuModel model);
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback : IDisposable
    {
        void Cancel();
        void Pause();
        void Resume();
    }

    /// <summary>
    /// Both methods lack CefSharp's DownloadItem argument, which there comes just before the
    /// callback and describes the download.
    /// </summary>
    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, IDownloadItemCallback callback);
    }

    public interface ILifeSpanHandler
    {
        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
        /// <summary>
        /// OnBeforePopup takes only the target URL here; CefSharp's also passes the frame name,
        /// disposition, popup features, settings and an out new browser.
        /// </summary>
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl);
    }

    public interface IJsDialogCallback : IDisposable
    {
        void Continue(bool success, string userInput = "");
    }

    public interface IJsDialogHandler
    {
        bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage);
    }
}
