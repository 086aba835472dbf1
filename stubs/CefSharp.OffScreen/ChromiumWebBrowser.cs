// Stand-in for CefSharp.OffScreen's ChromiumWebBrowser, CefSettings, OnPaintEventArgs and
// PopupBlending. Each browser is a page (tab) of the headless Chromium that Cef.Initialize started,
// driven over Chromium's DevTools protocol: loading an address (a URL or a local file's path),
// running a script and returning its result, a PNG screenshot and printing to PDF are Chromium's own.
// A load raises LoadingStateChanged, FrameLoadStart, FrameLoadEnd (with the main document's HTTP
// status, 0 when the load failed or has none) and Paint, on a worker thread. The address given to the
// constructor is loaded once a FrameLoadEnd handler is attached (or the page is first used), so that
// handlers attached right after construction see every event of that first load. Objects registered
// in the JavascriptObjectRepository are kept by name but not bound into Chromium's pages, and the
// request, keyboard, menu, download, life span and dialog handlers are not called.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CefSharp.Internals;
using Newtonsoft.Json.Linq;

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
        private readonly Task<DevToolsPage> _page;
        private readonly object _syncLock = new object();
        private Size _size = new Size(1366, 768);
        private string _pendingAddress;
        private Task _work = Task.CompletedTask;
        private EventHandler<FrameLoadEndEventArgs> _frameLoadEnd;

        public ChromiumWebBrowser(string address, BrowserSettings browserSettings = null)
        {
            if (!Cef.IsInitialized)
            {
                throw new InvalidOperationException("Cef.Initialize must be called before a browser is created.");
            }
            _browser = new Browser(this, browserSettings?.WindowlessFrameRate ?? 30);
            _page = DevToolsPage.Open(Cef.Chromium, browserSettings?.AcceptLanguageList);
            Address = address;
            _pendingAddress = address;
        }

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<OnPaintEventArgs> Paint;

        /// <summary>Attaching the first handler starts the load of the constructor's address.</summary>
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd
        {
            add
            {
                lock (_syncLock)
                {
                    _frameLoadEnd += value;
                }
                startPendingLoad();
            }
            remove
            {
                lock (_syncLock)
                {
                    _frameLoadEnd -= value;
                }
            }
        }

        public string Address { get; private set; }
        public bool IsBrowserInitialized => _page.Status == TaskStatus.RanToCompletion;
        public bool CanExecuteJavascriptInMainFrame => IsBrowserInitialized;
        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();
        public IRequestHandler RequestHandler { get; set; }
        public IRenderProcessMessageHandler RenderProcessMessageHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }

        /// <summary>Setting a new size resizes the page's view and repaints it.</summary>
        public Size Size
        {
            get { return _size; }
            set
            {
                _size = value;
                queue(async () =>
                {
                    await (await _page.ConfigureAwait(false)).Resize(_size.Width, _size.Height).ConfigureAwait(false);
                    raisePaint();
                });
            }
        }

        public IBrowser GetBrowser()
        {
            return _browser;
        }

        /// <summary>Starts loading <paramref name="url"/> after the work already asked for; the events follow the load.</summary>
        public void Load(string url)
        {
            lock (_syncLock)
            {
                _pendingAddress = null;
                Address = url;
            }
            queue(() => load(url));
        }

        /// <summary>A PNG screenshot of the page's view.</summary>
        public async Task<Bitmap> ScreenshotAsync(bool ignoreExistingScreenshot = false, PopupBlending blend = PopupBlending.Main)
        {
            byte[] png = await (await ready().ConfigureAwait(false)).Screenshot().ConfigureAwait(false);
            return new Bitmap(new MemoryStream(png));
        }

        public void Dispose()
        {
            JavascriptObjectRepository.UnRegisterAll();
            if (_page.Status == TaskStatus.RanToCompletion && Cef.IsInitialized)
            {
                _page.Result.Close().Wait(TimeSpan.FromSeconds(5));
            }
        }

        private void startPendingLoad()
        {
            string address;
            lock (_syncLock)
            {
                address = _pendingAddress;
                _pendingAddress = null;
            }
            if (address != null)
            {
                queue(() => load(address));
            }
        }

        /// <summary>Runs <paramref name="work"/> after the work already queued; a failure stops none that follows.</summary>
        private void queue(Func<Task> work)
        {
            lock (_syncLock)
            {
                _work = _work.ContinueWith(previous => work(), TaskScheduler.Default).Unwrap();
            }
        }

        /// <summary>The page, once the loads and resizes asked for before this call are done.</summary>
        private async Task<DevToolsPage> ready()
        {
            startPendingLoad();
            Task work;
            lock (_syncLock)
            {
                work = _work;
            }
            await work.ContinueWith(previous => { }, TaskScheduler.Default).ConfigureAwait(false);
            return await _page.ConfigureAwait(false);
        }

        private async Task load(string url)
        {
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(_browser, false, false, true));
            FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs(_browser, _browser));
            int status = 0;
            try
            {
                DevToolsPage page = await _page.ConfigureAwait(false);
                await page.Resize(_size.Width, _size.Height).ConfigureAwait(false);
                status = await page.Navigate(toUrl(url)).ConfigureAwait(false);
            }
            catch (InvalidOperationException)
            {
                // Chromium refused or is gone: the load ends with status 0.
            }
            EventHandler<FrameLoadEndEventArgs> frameLoadEnd;
            lock (_syncLock)
            {
                frameLoadEnd = _frameLoadEnd;
            }
            frameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(_browser, _browser, status));
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(_browser, false, false, false));
            raisePaint();
        }

        /// <summary>A local file's path becomes its file URL; anything else is taken as a URL.</summary>
        private static string toUrl(string address)
        {
            return !string.IsNullOrEmpty(address) && Path.IsPathRooted(address) && File.Exists(address) ? new Uri(address).AbsoluteUri : address;
        }

        private void raisePaint()
        {
            Paint?.Invoke(this, new OnPaintEventArgs(false, new Rectangle(Point.Empty, _size), IntPtr.Zero, _size.Width, _size.Height));
        }

        /// <summary>Runs <paramref name="script"/> in the page: its value, as CefSharp gives it, or its error.</summary>
        private async Task<JavascriptResponse> evaluate(string script, TimeSpan? timeout)
        {
            try
            {
                Task<Tuple<bool, object>> evaluation = (await _page.ConfigureAwait(false)).Evaluate(script);
                if (timeout.HasValue && await Task.WhenAny(evaluation, Task.Delay(timeout.Value)).ConfigureAwait(false) != evaluation)
                {
                    return new JavascriptResponse { Success = false, Message = "The script did not end within " + timeout.Value + "." };
                }
                Tuple<bool, object> result = await evaluation.ConfigureAwait(false);
                return result.Item1 ? new JavascriptResponse { Success = true, Result = result.Item2 } : new JavascriptResponse { Success = false, Message = (string)result.Item2 };
            }
            catch (InvalidOperationException e)
            {
                return new JavascriptResponse { Success = false, Message = e.Message };
            }
        }

        /// <summary>Prints the page to a PDF file: true once it is written.</summary>
        private async Task<bool> print(string path, PdfPrintSettings settings)
        {
            settings = settings ?? new PdfPrintSettings();
            try
            {
                DevToolsPage page = await ready().ConfigureAwait(false);
                // None, and Custom with no sizes given, print to the edge.
                File.WriteAllBytes(path, await page.PrintToPdf(settings.Landscape, settings.HeaderFooterEnabled, settings.BackgroundsEnabled,
                    settings.MarginType == CefPdfPrintMarginType.Default ? (double?)null : 0).ConfigureAwait(false));
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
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

            public Task<JavascriptResponse> EvaluateScriptAsync(string script, TimeSpan? timeout = null)
            {
                return _owner.evaluate(script, timeout);
            }

            public Task<bool> PrintToPdfAsync(string path, PdfPrintSettings settings)
            {
                return _owner.print(path, settings);
            }

            public void Dispose()
            {
            }
        }
    }
}
