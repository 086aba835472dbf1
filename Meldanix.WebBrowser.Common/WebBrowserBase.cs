/*
 * Core of the partial wrapper around a CefSharp control of type TChromiumWebBrowser. It turns the
 * control's load events into its own FrameLoadBegin, FrameLoadEnd and LoadingStateChanged
 * delegates. When a main frame starts loading, it unloads JavaScript proxies and clears
 * script-object registrations; when the main frame ends, it loads proxies again. A
 * TaskCompletionSource is completed at main-frame load end and replaced at the next main-frame
 * load start, giving callers an awaitable for the current load. Handler properties wrap interfaces
 * for CefSharp and dispose the handlers they replace, and Dispose unhooks handlers before
 * disposing the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.WebBrowser.HtmlObjects;
using CefSharp;
using CefSharp.Enums;
using CefSharp.Internals;

namespace Meldanix.WebBrowser.Common
{
    public abstract partial class WebBrowserBase<TChromiumWebBrowser> : ScriptableWebBrowserBase,
        IWebBrowser
        where TChromiumWebBrowser : IWebBrowserInternal, CefSharp.IWebBrowser, IDisposable
    {
        #region events

        /// <summary>DEPRECIATED: Use FrameLoadEnd unless a specific use case dictates for not.
        /// This was created because the HandleLoadEnd method is not called on unsuccessful loads.</summary>
        public Action<object, LoadStateChangedEventArgs> LoadingStateChanged { get; set; }

        /// <summary>Triggered when a frame within the web browser begins to load.</summary>
        public Action<object, FrameLoadBeginEventArgs> FrameLoadBegin { get; set; }

        /// <summary>Triggered when a frame within the web browser finishes to load.</summary>
        public Action<object, FrameLoadEndEventArgs> FrameLoadEnd { get; set; }

        /// <summary>Triggered when an exception is thrown within the web browser's JavaScript execution.</summary>
        public Action<MessageHandler.IWebBrowserJavascriptException> JavaScriptException { get; set; }

        /// <summary>Task that completes when the 'LoadingStateChanged' event fires for the browsers main frame with the
        /// 'isLoading' value set to 'false'. IE: It completes when the browser has finished loading the main frame.</summary>
        /// <remarks>Note: The framework calls the LoadingStateChanged event when individual operations finish (ie. image
        /// rendering, css applying, etc). So if you have multiple tasks waiting on this completion source, each one could
        /// become signaled and thus execute in an indeterminate order. The possible execution ordering you might
        /// encounter would be some tasks executing, and then some of these operations may still be in progress. That way,
        /// the LoadingStateChangedCompletionTask indicates that the main frame has finished loading, but others might not
        /// be complete.</remarks>
        public Task<bool> LoadingStateChangedCompletionTask { get { return _loadingStateChangedCompletionSource.Task; } }
        /// <summary>
        /// Completed at main-frame load end and swapped for a new instance at the next main-frame
        /// load start if it has already completed, so a task read before a new navigation starts is
        /// already completed.
        /// </summary>
        private TaskCompletionSource<bool> _loadingStateChangedCompletionSource =
            new TaskCompletionSource<bool>();

        /// <summary>The chromium web browser control.</summary>
        protected TChromiumWebBrowser ChromiumWebBrowserInstance;

        /// <summary>
        /// Forwards the control's loading-state change as LoadStateChangedEventArgs with this
        /// wrapper as the source; the args are only built when a delegate is assigned.
        /// </summary>
        private void ChromiumWebBrowserInstance_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            if (LoadingStateChanged != null)
            {
                var loadStateChangedEventArgs = new LoadStateChangedEventArgs(
                    this, e.IsLoading, e.CanGoBack, e.CanGoForward, e.CanReload);
                LoadingStateChanged(this, loadStateChangedEventArgs);
            }
        }

        /// <summary>
        /// async void: the proxy load finishes after the control's event call has returned, and
        /// because of ConfigureAwait(false) the FrameLoadEnd delegate and task completion below may
        /// run on a thread-pool thread rather than the one that raised the event.
        /// </summary>
        private async void ChromiumWebBrowserInstance_FrameLoadEnd(object sender, CefSharp.FrameLoadEndEventArgs e)
        {
            var isMainFrame = e.Frame.IsMain;
            if (isMainFrame)
            {
                // A derived class can veto main-frame processing, and an invalid frame is skipped
                // too; either way this returns before FrameLoadEnd is raised and before the
                // completion task is set, so awaiters keep waiting.
                if (IsMainFrameLoadEndCancelled() || !e.Frame.IsValid)
                {
                    return;
                }

                // Clearing _isDocumentUnloading ends the window opened by the Address setter, so
                // AreHtmlProxiesLoaded can report true again once the base does.
                _isDocumentLoaded = true;
                _isDocumentUnloading = false;
                // FrameLoadEnd subscribers for the main frame are notified only after this proxy
                // load has finished.
                await LoadJavaScriptProxiesAsync(e.Url).ConfigureAwait(false);
            }

            // Raised for every frame; child frames skip the proxy work above and come straight
            // here.
            if (FrameLoadEnd != null)
            {
                var frameLoadEndEventArgs = new FrameLoadEndEventArgs(
                    this, isMainFrame, e.Url, e.HttpStatusCode);
                FrameLoadEnd(this, frameLoadEndEventArgs);
            }

            // Only the main frame completes the task, and the IsCompleted check stops a second
            // main-frame load end for the same task from calling SetResult twice, which would
            // throw InvalidOperationException.
            if (isMainFrame && !LoadingStateChangedCompletionTask.IsCompleted)
            {
                _loadingStateChangedCompletionSource.SetResult(true);
            }
        }

        /// <summary>
        /// Hook for derived classes; returning true drops the main-frame load end as handled above.
        /// </summary>
        protected virtual bool IsMainFrameLoadEndCancelled()
        {
            return false;
        }

        /// <summary>
        /// Like the load-end handler this is async void, so FrameLoadBegin is raised only after the
        /// proxy unload completes and possibly off the raising thread.
        /// </summary>
        private async void ChromiumWebBrowserInstance_FrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {
            var isMainFrame = e.Frame.IsMain;
            if (isMainFrame)
            {
                _isDocumentLoaded = false;
                // Only a completed source is replaced: if a main frame starts again before the
                // previous load ended, the pending task is kept. Example: start A, start B, end B
                // completes the one task.
                if (_loadingStateChangedCompletionSource == null || _loadingStateChangedCompletionSource.Task.IsCompleted)
                {
                    _loadingStateChangedCompletionSource = new TaskCompletionSource<bool>();
                }

                await UnloadJavaScriptProxiesAsync(e.Url).ConfigureAwait(false);
                // Every registered script object is dropped at each main-frame navigation, so
                // objects must be registered and bound again for the new document.
                UnregisterAllScriptObjects();
            }

            if (FrameLoadBegin != null)
            {
                var frameLoadBeginEventArgs = new FrameLoadBeginEventArgs(
                    this, isMainFrame, e.Url);
                FrameLoadBegin(this, frameLoadBeginEventArgs);
            }
        }

        #endregion

        #region Interactive Callbacks

        private IWebBrowserKeyboardHandler _keyboardHandler;
        public IWebBrowserKeyboardHandler KeyboardHandler
        {
            get { return _keyboardHandler; }
            // Assigning the same instance does nothing. A different one disposes the previous
            // handler if it implements IDisposable, stores the new one and gives the control a
            // fresh CefSharp wrapper around it. The other handler properties below follow this
            // pattern, so a handler assigned here is disposed by this class once it is replaced.
            set
            {
                if (_keyboardHandler != value)
                {
                    if (_keyboardHandler is IDisposable)
                    {
                        ((IDisposable)_keyboardHandler).Dispose();
                    }

                    _keyboardHandler = value;
                    ChromiumWebBrowserInstance.KeyboardHandler = new CefKeyboardHandlerWrapper(_keyboardHandler);
                }
            }
        }

        private IWebBrowserMenuHandler _menuHandler;
        public IWebBrowserMenuHandler MenuHandler
        {
            get { return _menuHandler; }
            set
            {
                if (_menuHandler != value)
                {
                    if (_menuHandler is IDisposable)
                    {
                        ((IDisposable)_menuHandler).Dispose();
                    }

                    _menuHandler = value;
                    ChromiumWebBrowserInstance.MenuHandler = new CefMenuHandlerWrapper(_menuHandler);
                }
            }
        }

        private IWebBrowserDownloadHandler _downloadHandler;
        public IWebBrowserDownloadHandler DownloadHandler
        {
            get { return _downloadHandler; }
            set
            {
                if (_downloadHandler != value)
                {
                    if (_downloadHandler is IDisposable)
                    {
                        ((IDisposable)_downloadHandler).Dispose();
                    }

                    _downloadHandler = value;
                    ChromiumWebBrowserInstance.DownloadHandler = new CefDownloadHandlerWrapper(_downloadHandler);
                }
            }
        }

        private IWebBrowserLifeSpanHandler _lifeSpanHandler;
        public IWebBrowserLifeSpanHandler LifeSpanHandler
        {
            get { return _lifeSpanHandler; }
            set
            {
                if (_lifeSpanHandler != value)
                {
                    if (_lifeSpanHandler is IDisposable)
                    {
                        ((IDisposable)_lifeSpanHandler).Dispose();
                    }

                    _lifeSpanHandler = value;
                    ChromiumWebBrowserInstance.LifeSpanHandler = new CefLifeSpanHandlerWrapper(_lifeSpanHandler);
                }
            }
        }

        private IJavaScriptDialogHandler _javaScriptDialogHandler;
        public IJavaScriptDialogHandler JavaScriptDialogHandler
        {
            get { return _javaScriptDialogHandler; }
            set
            {
                if (_javaScriptDialogHandler != value)
                {
                    if (_javaScriptDialogHandler is IDisposable)
                    {
                        ((IDisposable)_javaScriptDialogHandler).Dispose();
                    }

                    _javaScriptDialogHandler = value;
                    ChromiumWebBrowserInstance.JsDialogHandler = new CefJavaScriptDialogHandlerWrapper(_javaScriptDialogHandler);
                }
            }
        }

        #endregion

        #region Private calbacks

        public event WebBrowserDelegates.FormSubmitDelegate FormSubmit;
        /// <summary>
        /// Raised from the resource request handler wired in AttachHandlers when a form post with a
        /// body is about to load; setting cancel to true makes that request return Cancel.
        /// </summary>
        protected internal void OnFormSubmit(string postDataStr, ref bool cancel)
        {
            FormSubmit?.Invoke(postDataStr, ref cancel);
        }

        public event WebBrowserDelegates.BeforeNavigateDelegate BeforeNavigate;
        /// <summary>
        /// Forwarded from the request handler's OnBeforeBrowse, which returns cancel; true there
        /// cancels the navigation in CEF.
        /// </summary>
        private void OnBeforeNavigate(Uri uri, ref bool cancel)
        {
            BeforeNavigate?.Invoke(uri, ref cancel);
        }

        public event Action RenderProcessTerminated;
        /// <summary>
        /// Forwarded when CefSharp reports the render process terminated; the termination status is
        /// not passed on.
        /// </summary>
        private void OnRenderProcessTerminated()
        {
            RenderProcessTerminated?.Invoke();
        }

        #endregion

        #region Properties
        /// <summary> The size to set the browser. </summary>
        public abstract Size Size { get; set; }

        /// <summary> The address to navigate to . </summary>
        public string Address { get { return ChromiumWebBrowserInstance.Address; } set { _isDocumentUnloading = true; SetAddress(value);  } }
        /// <summary>
        /// The Address setter sets _isDocumentUnloading before calling this, so
        /// AreHtmlProxiesLoaded is false from here until the next main-frame load end.
        /// </summary>
        protected abstract void SetAddress(string value);

        /// <summary>Determines if the HTML proxies are currently loaded in the web browser.</summary>
        public override bool AreHtmlProxiesLoaded
        {
            // Example: the base reports true and a navigation starts via Address, so this returns
            // false until the main-frame load end clears the flag. If that load end is cancelled
            // or its frame is invalid, the flag stays set.
            get { return base.AreHtmlProxiesLoaded && !_isDocumentUnloading; }
        }

        private bool _isDocumentLoaded;
        private bool _isDocumentUnloading;

        /// <summary>
        /// Read once in AttachHandlers when the resource request handler is built; true there adds
        /// DisableCache to script, stylesheet, font and image requests.
        /// </summary>
        protected virtual bool DisableCache
        {
            get { return false; }
        }

        /// <summary>
        /// Reads the windowless frame rate from the control's browser host on each access.
        /// </summary>
        public int FPS
        {
            get { return ChromiumWebBrowserInstance.GetBrowserHost().WindowlessFrameRate; }
        }

        #endregion

        #region Functions

        public abstract Task<Bitmap> ScreenshotAsync();

        /// <summary>
        /// Called from RenderProcessMessageHandler when the focused DOM node changes.
        /// </summary>
        protected virtual void OnFocusedDOMNodeChanged(IBrowser browser, IDomNode node)
        {
            // Override on child class
        }

        // Scripts and Bindings
        public override async Task<object> RunScriptAsync(string script, TimeSpan? timeout = default(TimeSpan?))
        {
            // The timeout goes straight to CefSharp, and GetJavascriptResponseResult reduces the
            // response to its Result, so callers see only the value, not the response's success
            // flag or message.
            var javaScriptResponse = 
                await ChromiumWebBrowserInstance.EvaluateScriptAsync(script, timeout).ConfigureAwait(false);
            
            return GetJavascriptResponseResult(javaScriptResponse);
        }

        /// <summary>
        /// Uses CefSharp's overload that builds a call to methodName from the given parameters and
        /// evaluates it in the main frame.
        /// </summary>
        public override async Task<object> ExecuteMethodAsync(string methodName, params object[] methodParams)
        {
            var javaScriptResponse = 
                await ChromiumWebBrowserInstance.EvaluateScriptAsync(methodName, methodParams).ConfigureAwait(false);
            
            return GetJavascriptResponseResult(javaScriptResponse);
        }
        
        /// <summary>
        /// Maps each bound object to the JavaScript name it was registered under; unregistering
        /// needs it to find the name again, and IsScriptObjectBound checks it before asking the
        /// repository.
        /// </summary>
        private Dictionary<object, string> _scriptObject2Name = new Dictionary<object, string>();
        /// <summary>
        /// Initial count 1, so only one registration checks and registers at a time.
        /// </summary>
        private SemaphoreSlim _scriptObjectSemaphore = new SemaphoreSlim(initialCount: 1);

        public override async Task<string> RegisterAndBindScriptObjectAsync(object objectToBind, bool isAsync = true)
        {
            // Computed before the lock and returned even when the object was already registered.
            var objectName = ObjectToJavaScriptConverter.FormatObjectNameForJavaScript(objectToBind);

            try
            {
                await _scriptObjectSemaphore.WaitAsync().ConfigureAwait(false);
                // Registers when the object is unknown, or known but its name is no longer bound
                // in the repository; an object that is tracked and bound is left alone.
                if (!_scriptObject2Name.ContainsKey(objectToBind) || !IsScriptObjectBound(objectToBind, out string _))
                {
                    // register here
                    ChromiumWebBrowserInstance.JavascriptObjectRepository.Register(objectName, objectToBind, isAsync, BindingOptions.DefaultBinder);
                    _scriptObject2Name[objectToBind] = objectName;
                }
            }
            finally
            {
                _scriptObjectSemaphore.Release();
            }

            return objectName;
        }

        public override void UnregisterScriptObject(object scriptObject)
        {
            // The object must have been registered through this wrapper: the dictionary indexer
            // throws KeyNotFoundException for an unknown object before the repository is touched.
            var objectName = _scriptObject2Name[scriptObject];
            _scriptObject2Name.Remove(scriptObject);
            ChromiumWebBrowserInstance.JavascriptObjectRepository.UnRegister(objectName);
        }

        /// <summary>
        /// Clears the local map and the repository together; also called at each main-frame load
        /// start.
        /// </summary>
        public override void UnregisterAllScriptObjects()
        {
            _scriptObject2Name.Clear();
            ChromiumWebBrowserInstance.JavascriptObjectRepository.UnRegisterAll();
        }

        /// <summary>
        /// True only when this wrapper registered the object and the repository still reports that
        /// name bound. When the map lookup succeeds but the repository check fails,
        /// scriptObjectName still holds the name.
        /// </summary>
        public override bool IsScriptObjectBound(object scriptObject, out string scriptObjectName)
        {
            return _scriptObject2Name.TryGetValue(scriptObject, out scriptObjectName) &&
                ChromiumWebBrowserInstance.JavascriptObjectRepository.IsBound(scriptObjectName);
        }

        /// <summary>
        /// Print the current browser contents as a PDF.
        /// </summary>
        /// <param name="pdfWritePath">The output path to write the PDF file to.</param>
        /// <param name="isHeaderFooterEnabled">True to add a header and footer.</param>
        /// <param name="isLandscape">True to generate a PDF in portrait or landscape mode.</param>
        /// <param name="backgroundsEnabled">True to add backgrounds, otherwise it will be printed with a white background.</param>
        /// <param name="marginType">The type of margins to apply.</param>
        public Task<bool> PrintToPDFAsync(string pdfWritePath, bool isHeaderFooterEnabled, bool isLandscape,
            bool backgroundsEnabled, MarginType marginType)
        {
            // Copies the four options into CefSharp PdfPrintSettings, with the margin enum
            // translated by GetCefMarginTypeFromWrapper; the bool result is whatever CefSharp's
            // PrintToPdfAsync reports.
            var pdfSettings = new PdfPrintSettings();
            pdfSettings.HeaderFooterEnabled = isHeaderFooterEnabled;
            pdfSettings.Landscape = isLandscape;
            pdfSettings.BackgroundsEnabled = backgroundsEnabled;
            pdfSettings.MarginType = ExtensionMethods.GetCefMarginTypeFromWrapper(marginType);

            return ChromiumWebBrowserInstance.PrintToPdfAsync(pdfWritePath, pdfSettings);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Makes Dispose(bool) run its body once; later calls do nothing.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>Disposes chromium.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Handlers are removed first, so the control no longer holds this wrapper's
                    // request and render-process handlers or load-event subscriptions while the
                    // rest is torn down.
                    RemoveHandlers();

                    if (ChromiumWebBrowserInstance.JavascriptObjectRepository is IDisposable)
                    {
                        ((IDisposable)ChromiumWebBrowserInstance.JavascriptObjectRepository)?.Dispose();
                    }

                    if (_keyboardHandler is IDisposable)
                    {
                        ((IDisposable)_keyboardHandler)?.Dispose();
                    }
                    // For the keyboard, menu and download handlers, the handler is disposed first
                    // and then the control's wrapper reference is cleared.
                    ChromiumWebBrowserInstance.KeyboardHandler = null;
                    if (_menuHandler is IDisposable)
                    {
                        ((IDisposable)_menuHandler)?.Dispose();
                    }
                    ChromiumWebBrowserInstance.MenuHandler = null;
                    if (_downloadHandler is IDisposable)
                    {
                        ((IDisposable)_downloadHandler)?.Dispose();
                    }
                    ChromiumWebBrowserInstance.DownloadHandler = null;

                    // The control is disposed after its handlers and script repository.
                    ChromiumWebBrowserInstance.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>Disposes chromium.</summary>
        public void Dispose()
        {
            // Same as Dispose(true); the flag lets derived overrides tell explicit disposal apart.
            Dispose(true);
        }

        #endregion
    }
}
