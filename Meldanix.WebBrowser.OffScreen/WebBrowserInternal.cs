using System;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using CefSharp.OffScreen;
using Meldanix.WebBrowser.Common;

namespace Meldanix.WebBrowser.OffScreen
{
    /// <summary>
    /// Browser that runs CefSharp directly in the current domain and tracks painting so screenshots
    /// wait until rendering settles.
    /// </summary>
    internal class WebBrowserInternal 
        : WebBrowserBase<ChromiumWebBrowser>
    {
        public WebBrowserInternal(string cefTempPath, string cefDllPath, string address, int framesPerSecond, CultureInfo webBrowserCultureInfo, bool handleHtmlObjectProxyOnLoad)
        {
            // The framework is set up once per process; later browsers reuse it and ignore the
            // paths passed here.
            if (!WebBrowserFramework.IsFrameworkInitialized())
            {
                // The settings object is only needed during initialization and is disposed right
                // after.
                using (var settings = new Settings(cefTempPath, cefDllPath, "Meldanix_CefSharp_Log"))
                {
                    WebBrowserFramework.InitializeFramework(settings);
                }

                WebBrowserFramework.EnsureFrameworkWasInitialized();
            }

            // Set before the browser is created and the handlers attached, so the first page load
            // already sees it.
            HandleHtmlObjectProxyOnLoad = handleHtmlObjectProxyOnLoad;

            using (var browserSettings = new CefSharp.BrowserSettings())
            {
                // WebGL is turned off for off-screen rendering.
                browserSettings.WebGl = CefSharp.CefState.Disabled;
                // The culture name, for example "de-DE", becomes the Accept-Language header.
                browserSettings.AcceptLanguageList = webBrowserCultureInfo.Name;
                // Also drives the paint settle delay below: at 30 fps each wait is 2 ×
                // ceil(1000/30) = 68 ms.
                browserSettings.WindowlessFrameRate = framesPerSecond;

                ChromiumWebBrowserInstance = new ChromiumWebBrowser(address, browserSettings);
                // A null converter keeps bound .NET member names unchanged in JavaScript.
                ChromiumWebBrowserInstance.JavascriptObjectRepository.NameConverter = null;
            }

            // Handlers are attached only once the browser instance exists.
            AttachHandlers();
        }

        public override Size Size 
        { 
            get { return ChromiumWebBrowserInstance.Size; }
            set
            {
                // A resize makes the next screenshot wait for new paints; the source is replaced
                // before the resize so paints triggered by it finish the new one.
                _paintCompletionSource = new TaskCompletionSource<bool>();
                ChromiumWebBrowserInstance.Size = value; 
            }
        }

        /// <summary>
        /// Setting Address starts a navigation rather than only storing the value.
        /// </summary>
        protected override void SetAddress(string value)
        {
            ChromiumWebBrowserInstance.Load(value);
        }

        /// <summary>
        /// Paint is hooked on top of the base handlers and removed in RemoveHandlers, so the two
        /// lists must stay in step.
        /// </summary>
        protected override void AttachHandlers()
        {
            base.AttachHandlers();
            ChromiumWebBrowserInstance.Paint += ChromiumWebBrowserInstance_Paint;
        }

        protected override void RemoveHandlers()
        {
            base.RemoveHandlers();
            ChromiumWebBrowserInstance.Paint -= ChromiumWebBrowserInstance_Paint;
        }

        /// <summary>
        /// Completes once painting has settled; starts incomplete, so the first screenshot waits
        /// for the first settled paint.
        /// </summary>
        TaskCompletionSource<bool> _paintCompletionSource = new TaskCompletionSource<bool>();
        /// <summary>
        /// Non-null only while the first paint of a run is waiting for repaints; later paints
        /// complete it to restart the wait.
        /// </summary>
        TaskCompletionSource<bool> _intermittentRepaintCompletionSource;

        /// <summary>
        /// The first paint loops until no new paint arrives within two frame intervals, then marks
        /// painting settled. Runs as async void, so exceptions are not returned to the caller.
        /// </summary>
        private async void ChromiumWebBrowserInstance_Paint(object sender, CefSharp.OffScreen.OnPaintEventArgs e)
        {
            // Based on an issue reported with OffScreen rendering used by CefSharp (https://github.com/cefsharp/CefSharp/issues/2103) it was advised to wait for intermittent repaints
            // to wait for an accurate screenshot since the css / other async events can still be executing. Once the accurate screenshot is completed the paint action will succeed.

            if (!_paintCompletionSource.Task.IsCompleted)
            {
                // Only the first paint enters the wait loop; later ones fall through and signal
                // it.
                var pendingRepaintCompletionSource = _intermittentRepaintCompletionSource;
                if (pendingRepaintCompletionSource == null)
                {
                    // Each round the loop waits either for a paint to signal true or for the timer
                    // to signal false.
                    bool newFramesBeingDrawn = true;

                    while (newFramesBeingDrawn)
                    {
                        var roundCompletionSource = new TaskCompletionSource<bool>();
                        _intermittentRepaintCompletionSource = roundCompletionSource;

                        // Kick off a task that will set the result if a new paint event is not invoked within the specified time
                        Task.Delay(Convert.ToInt32(Math.Ceiling(1000.00d / FPS)) * 2).ContinueWith((previous) =>
                        {
                            // Each timer only touches its own round's source, so a timer from an
                            // earlier round cannot end a later one.
                            roundCompletionSource.TrySetResult(false);
                        });

                        // Wait for the paint to stop the loop inside, or timeout for fps
                        if (!(await roundCompletionSource.Task))
                        {
                            // A timeout means the page stopped repainting; clearing the source
                            // lets the next paint start a new wait loop.
                            newFramesBeingDrawn = false;
                            _intermittentRepaintCompletionSource = null;
                        }
                    }

                    // Guarded because a resize may have swapped in a new source during the loop.
                    if (!_paintCompletionSource.Task.IsCompleted)
                    {
                        _paintCompletionSource.SetResult(true);
                    }
                }
                else if (!pendingRepaintCompletionSource.Task.IsCompleted)
                {
                    // Signals the running loop that another frame arrived so it waits again.
                    pendingRepaintCompletionSource.TrySetResult(true);
                }
            }
        }

        /// <summary>
        /// Blocks until painting has settled, then captures, blending popups into the image.
        /// </summary>
        public override async Task<Bitmap> ScreenshotAsync()
        {
            await _paintCompletionSource.Task;
            return await ChromiumWebBrowserInstance.ScreenshotAsync(false, CefSharp.OffScreen.PopupBlending.Blend);
        }
    }
}
