// Stand-in for CefSharp.OffScreen's ChromiumWebBrowser, CefSettings, OnPaintEventArgs and
// PopupBlending. No Chromium renderer stands behind it: every load fails as with no network (the
// load events still run, with HTTP status 0), scripts give failed responses, no screenshot or PDF
// is made.
using System;
using System.Drawing;
using System.Threading.Tasks;
using CefSharp.Internals;

namespace CefSharp.OffScreen
{
    public class CefSettings : CefSettingsBase
    {
    }

    public enum PopupBlending
    {
        Main,
        Popup,
        Blend
    }

    public class OnPaintEventArgs : EventArgs
    {
        public OnPaintEventArgs(bool isPopup, Rectangle dirtyRect, IntPtr bufferHandle, int width, int height)
        {
            IsPopup = isPopup;
            DirtyRect = dirtyRect;
            BufferHandle = bufferHandle;
            Width = width;
            Height = height;
        }

        public bool IsPopup { get; }
        public Rectangle DirtyRect { get; }
        public IntPtr BufferHandle { get; }
        public int Width { get; }
        public int Height { get; }
    }

    public class ChromiumWebBrowser : IWebBrowser, IWebBrowserInternal
    {
        private readonly Browser _browser;
        private Size _size = new Size(1366, 768);

        public ChromiumWebBrowser(string address, BrowserSettings browserSettings = null)
        {
            if (!Cef.IsInitialized)
            {
                throw new InvalidOperationException("Cef.Initialize must be called before a browser is created.");
            }
            _browser = new Browser(this, browserSettings?.WindowlessFrameRate ?? 30);
            Load(address);
        }

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<OnPaintEventArgs> Paint;

        public string Address { get; private set; }
        public bool IsBrowserInitialized => true;
        public bool CanExecuteJavascriptInMainFrame => false;
        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();
        public IRequestHandler RequestHandler { get; set; }
        public IRenderProcessMessageHandler RenderProcessMessageHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }

        /// <summary>Setting a new size repaints the view, as the browser does.</summary>
        public Size Size
        {
            get { return _size; }
            set
            {
                _size = value;
                Task.Run(() => RaisePaint());
            }
        }

        public IBrowser GetBrowser()
        {
            return _browser;
        }

        /// <summary>
        /// Starts loading url on another thread, as the browser does; the load fails, so the main
        /// frame ends with HTTP status 0 and the view paints empty.
        /// </summary>
        public void Load(string url)
        {
            Address = url;
            Task.Run(() =>
            {
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(_browser, false, false, true));
                FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs(_browser, _browser));
                FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(_browser, _browser, 0));
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(_browser, false, false, false));
                RaisePaint();
            });
        }

        private void RaisePaint()
        {
            Paint?.Invoke(this, new OnPaintEventArgs(false, new Rectangle(Point.Empty, _size), IntPtr.Zero, _size.Width, _size.Height));
        }

        /// <summary>No renderer draws the page, so there is no image to capture.</summary>
        public Task<Bitmap> ScreenshotAsync(bool ignoreExistingScreenshot = false, PopupBlending blend = PopupBlending.Main)
        {
            var result = new TaskCompletionSource<Bitmap>();
            result.SetException(new InvalidOperationException("No renderer: the page was not drawn."));
            return result.Task;
        }

        public void Dispose()
        {
            JavascriptObjectRepository.UnRegisterAll();
        }

        /// <summary>The browser, its host and its one (main) frame.</summary>
        private class Browser : IBrowser, IBrowserHost, IFrame
        {
            private readonly ChromiumWebBrowser _owner;

            public Browser(ChromiumWebBrowser owner, int windowlessFrameRate)
            {
                _owner = owner;
                WindowlessFrameRate = windowlessFrameRate;
            }

            public int WindowlessFrameRate { get; set; }
            public IFrame MainFrame => this;
            public bool IsMain => true;
            public bool IsValid => true;
            public string Url => _owner.Address;

            public IBrowserHost GetHost()
            {
                return this;
            }

            public void Reload(bool ignoreCache = false)
            {
                _owner.Load(_owner.Address);
            }

            /// <summary>No JavaScript engine runs here, so every evaluation fails.</summary>
            public Task<JavascriptResponse> EvaluateScriptAsync(string script, TimeSpan? timeout = null)
            {
                return Task.FromResult(new JavascriptResponse { Success = false, Message = "No JavaScript engine: the script was not run." });
            }

            /// <summary>No page was rendered, so no PDF is written.</summary>
            public Task<bool> PrintToPdfAsync(string path, PdfPrintSettings settings)
            {
                return Task.FromResult(false);
            }

            public void Dispose()
            {
            }
        }
    }
}
