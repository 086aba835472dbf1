using System;
using System.Globalization;
using System.Reflection;
using System.Drawing;
using System.IO;
using Meldanix.WebBrowser.HtmlObjects;
using Meldanix.WebBrowser.Common;
using Meldanix.WebBrowser.Common.MessageHandler;
using Meldanix.WebBrowser.OffScreen.DomainProxy;

namespace Meldanix.WebBrowser.OffScreen
{
    /// <summary>
    /// Class used to get a web browser
    /// </summary>
    public sealed class WebBrowser : IWebBrowser, IScriptableWebBrowser, IDisposable
    {
        /// <summary>
        /// Either a WebBrowserInternal in this domain or a RemoteWebBrowserInternal relaying to the
        /// default domain; every member below forwards to it.
        /// </summary>
        IWebBrowser _webBrowserInternal;

        /// <summary>
        /// Constructor for a web browser
        /// </summary>
        /// <param name="address">URL to be used</param>
        /// <param name="framesPerSecond">Number of frames per second to be used</param>
        /// <param name="browserTempFolder">Folder path to be used for web browser temporary files</param>
        /// <param name="webBrowserCultureInfo">Culture info used to display web content</param>
        /// <param name="handleHtmlObjectProxyOnLoad">Optional value to let the script framework load it objects automatically</param>
        public WebBrowser(string address, int framesPerSecond, string browserTempFolder, CultureInfo webBrowserCultureInfo, bool handleHtmlObjectProxyOnLoad)
        {
            // The utilities are prepared before either path runs and disposed once the browser
            // exists, whichever domain it ends up in.
            using (var webBrowserUtils = WebBrowserUtils.PrepareToUseMeldanixWebBrowser())
            {
                // Only the default application domain hosts the browser itself; any other domain
                // gets a relay to it.
                if (AppDomain.CurrentDomain.IsDefaultAppDomain())
                {
                    // Called through reflection by name, so renaming
                    // CreateBrowserCurrentDomainIsDefault or changing its parameter list breaks
                    // this call at run time, not at compile time.
                    typeof(WebBrowser).GetMethod("CreateBrowserCurrentDomainIsDefault", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, new object[] { address, framesPerSecond, browserTempFolder, webBrowserCultureInfo, handleHtmlObjectProxyOnLoad });
                }
                else
                {
                    CreateBrowserCurrentDomainIsNotDefault(address, framesPerSecond, browserTempFolder, webBrowserCultureInfo, handleHtmlObjectProxyOnLoad);
                }
            }
        }

        /// <summary>
        /// Builds the browser in this domain, with its temporary files in a "CefSharp" folder under
        /// browserTempFolder.
        /// </summary>
        private void CreateBrowserCurrentDomainIsDefault(string address, int framesPerSecond, string browserTempFolder, CultureInfo webBrowserCultureInfo, bool handleHtmlObjectProxyOnLoad)
        {
            _webBrowserInternal = new WebBrowserInternal(Path.Combine(browserTempFolder, "CefSharp"), WebBrowserUtils.ChromiumDLLPath, address, framesPerSecond, webBrowserCultureInfo, handleHtmlObjectProxyOnLoad);
        }

        /// <summary>
        /// Builds a relay whose browser lives in the default domain; calls on it cross the domain
        /// boundary.
        /// </summary>
        private void CreateBrowserCurrentDomainIsNotDefault(string address, int framesPerSecond, string browserTempFolder, CultureInfo webBrowserCultureInfo, bool handleHtmlObjectProxyOnLoad)
        {
            _webBrowserInternal = RemoteWebBrowserInternal.CreateRemoteWebBrowserInternalCrossDomain(address, framesPerSecond, browserTempFolder, webBrowserCultureInfo, handleHtmlObjectProxyOnLoad);
        }

        /// <summary>
        /// The initial URL given at construction
        /// </summary>
        public string Address { get => _webBrowserInternal.Address; set => _webBrowserInternal.Address = value; }

        /// <summary>
        /// If a web browser is capable of running JavaScript in its main frame
        /// </summary>
        public bool CanExecuteJavascriptInMainFrame => _webBrowserInternal.CanExecuteJavascriptInMainFrame;

        /// <summary>
        /// The fps used when rendering
        /// </summary>
        public int FPS => _webBrowserInternal.FPS;

        /// <summary>
        /// The window size in pixels
        /// </summary>
        public Size Size { get => _webBrowserInternal.Size; set => _webBrowserInternal.Size = value; }

        /// <summary>
        /// If the script framework should handle objects loaded in the web browser
        /// </summary>
        public bool HandleHtmlObjectProxyOnLoad 
        { 
            // Both scriptable members assume the inner browser also implements
            // IScriptableWebBrowser; the "as" cast yields null otherwise.
            get { return (_webBrowserInternal as IScriptableWebBrowser).HandleHtmlObjectProxyOnLoad; }
            set { (_webBrowserInternal as IScriptableWebBrowser).HandleHtmlObjectProxyOnLoad = value; }
        }

        /// <summary>
        /// If the script framework had to preload objects
        /// </summary>
        public bool AreHtmlProxiesLoaded => (_webBrowserInternal as IScriptableWebBrowser).AreHtmlProxiesLoaded;

        /// <summary>
        /// Handler for the load state changed event
        /// </summary>
        public Action<object, LoadStateChangedEventArgs> LoadingStateChanged { get => _webBrowserInternal.LoadingStateChanged; set => _webBrowserInternal.LoadingStateChanged = value; }

        /// <summary>
        /// Handler for the frame load begin event
        /// </summary>
        public Action<object, FrameLoadBeginEventArgs> FrameLoadBegin { get => _webBrowserInternal.FrameLoadBegin; set => _webBrowserInternal.FrameLoadBegin = value; }

        /// <summary>
        /// Handler for the frame load end event
        /// </summary>
        public Action<object, FrameLoadEndEventArgs> FrameLoadEnd { get => _webBrowserInternal.FrameLoadEnd; set => _webBrowserInternal.FrameLoadEnd = value; }

        /// <summary>
        /// Handler for the JavaScript exception event
        /// </summary>
        public Action<IWebBrowserJavascriptException> JavaScriptException { get => _webBrowserInternal.JavaScriptException; set => _webBrowserInternal.JavaScriptException = value; }

        /// <summary>
        /// Task to be awaited for when web browser Address load has completed
        /// </summary>
        public System.Threading.Tasks.Task<bool> LoadingStateChangedCompletionTask => _webBrowserInternal.LoadingStateChangedCompletionTask;

        /// <summary>
        /// Keyboard handler to be used
        /// </summary>
        public IWebBrowserKeyboardHandler KeyboardHandler { get => _webBrowserInternal.KeyboardHandler; set => _webBrowserInternal.KeyboardHandler = value; }

        /// <summary>
        /// Menu handler to be used
        /// </summary>
        public IWebBrowserMenuHandler MenuHandler { get => _webBrowserInternal.MenuHandler; set => _webBrowserInternal.MenuHandler = value; }

        /// <summary>
        /// Download handler to be used
        /// </summary>
        public IWebBrowserDownloadHandler DownloadHandler { get => _webBrowserInternal.DownloadHandler; set => _webBrowserInternal.DownloadHandler = value; }

        /// <summary>
        /// LifeSpan handler to be used
        /// </summary>
        public IWebBrowserLifeSpanHandler LifeSpanHandler { get => _webBrowserInternal.LifeSpanHandler; set => _webBrowserInternal.LifeSpanHandler = value; }

        /// <summary>
        /// JavaScript dialog handler to be used
        /// </summary>
        public IJavaScriptDialogHandler JavaScriptDialogHandler { get => _webBrowserInternal.JavaScriptDialogHandler; set => _webBrowserInternal.JavaScriptDialogHandler = value; }

        /// <summary>
        /// Reloads the current page
        /// </summary>
        public void Reload()
        {
            // Forwarded unchanged; any domain crossing is handled inside the inner browser.
            _webBrowserInternal.Reload();
        }

        /// <summary>
        /// Asynchronous call to Javascript method
        /// </summary>
        /// <param name="methodName">Method name to be called</param>
        /// <param name="methodParams">Params to be passed to the method being called</param>
        /// <returns>JavaScript method call result</returns>
        public System.Threading.Tasks.Task<object> ExecuteMethodAsync(string methodName, params object[] methodParams)
        {
            // The parameters are passed on as one array, not re-expanded.
            return (_webBrowserInternal as IScriptableWebBrowser).ExecuteMethodAsync(methodName, methodParams);
        }
        
        /// <summary>
        ///  Executes JavaScript on the browser
        /// </summary>
        /// <param name="script">Script to be evaluated</param>
        /// <returns>JavaScript evaluation result</returns>
        public System.Threading.Tasks.Task<object> RunScriptAsync(string script, System.TimeSpan? timeSpan = null)
        {
            // A null timeSpan is passed through as is, so any default timeout is decided by the
            // inner browser.
            return (_webBrowserInternal as IScriptableWebBrowser).RunScriptAsync(script, timeSpan);
        }

        /// <summary>
        /// Registers the web object in JavaScript
        /// </summary>
        /// <param name="objectToBind">Object to be registered</param>
        /// <param name="isAsync">If the binding is asynchronous</param>
        /// <returns>Name of object that was registered</returns>
        public System.Threading.Tasks.Task<string> RegisterAndBindScriptObjectAsync(object objectToBind, bool isAsync = true)
        {
            // Returns the name under which the object was registered in JavaScript.
            return (_webBrowserInternal as IScriptableWebBrowser).RegisterAndBindScriptObjectAsync(objectToBind, isAsync);
        }

        /// <summary>
        /// Unregisters a web object from JavaScript
        /// </summary>
        /// <param name="scriptObject">Object to be unregistered</param>
        public void UnregisterScriptObject(object scriptObject)
        {
            (_webBrowserInternal as IScriptableWebBrowser).UnregisterScriptObject(scriptObject);
        }

        /// <summary>
        /// Unregisters all web objects from JavaScript
        /// </summary>
        public void UnregisterAllScriptObjects()
        {
            (_webBrowserInternal as IScriptableWebBrowser).UnregisterAllScriptObjects();
        }

        /// <summary>
        /// Checks if a web object is bound in JavaScript
        /// </summary>
        /// <param name="scriptObject">Object to be checked</param>
        /// <param name="scriptObjectName">Name of the bound object</param>
        /// <returns>If the object is bound</returns>
        public bool IsScriptObjectBound(object scriptObject, out string scriptObjectName)
        {
            // The out name comes straight from the inner browser.
            return (_webBrowserInternal as IScriptableWebBrowser).IsScriptObjectBound(scriptObject, out scriptObjectName);
        }

        /// <summary>
        /// Takes a screenshot of the entire web browser
        /// </summary>
        /// <returns>Screenshot bitmap</returns>
        public System.Threading.Tasks.Task<Bitmap> ScreenshotAsync()
        {
            // When relayed, the bitmap is rebuilt in this domain from a file written by the
            // default domain.
            return _webBrowserInternal.ScreenshotAsync();
        }

        /// <summary>
        /// Print the current page to PDF
        /// </summary>
        /// <param name="pdfWritePath">Path with filename to be written to</param>
        /// <param name="isHeaderFooterEnabled">Write in header and footer</param>
        /// <param name="isLandscape">Is landscap mode</param>
        /// <param name="backgroundsEnabled">Wether the page is being printed with its background</param>
        /// <param name="marginType">The margin / border area surrounding content</param>
        /// <returns>Success of writing PDF to file</returns>
        public System.Threading.Tasks.Task<bool> PrintToPDFAsync(string pdfWritePath, bool isHeaderFooterEnabled, bool isLandscape, bool backgroundsEnabled, MarginType marginType)
        {
            // The result reports whether the PDF was written to pdfWritePath.
            return _webBrowserInternal.PrintToPDFAsync(pdfWritePath, isHeaderFooterEnabled, isLandscape, backgroundsEnabled, marginType);
        }

        /// <summary>
        /// Disposes the underlying web browser
        /// </summary>
        public void Dispose()
        {
            (_webBrowserInternal as IDisposable).Dispose();
        }
    }
}
