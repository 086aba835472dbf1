// Stand-in for CefSharp's load event arguments, JavaScript results and exceptions, PDF settings,
// cookies and the IWebBrowser extension methods parts 031/053 call.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CefSharp
{
    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(IBrowser browser, bool canGoBack, bool canGoForward, bool isLoading)
        {
            Browser = browser;
            CanGoBack = canGoBack;
            CanGoForward = canGoForward;
            IsLoading = isLoading;
            CanReload = !isLoading;
        }

        public IBrowser Browser { get; }
        public bool CanGoBack { get; }
        public bool CanGoForward { get; }
        public bool CanReload { get; }
        public bool IsLoading { get; }
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(IBrowser browser, IFrame frame)
        {
            Browser = browser;
            Frame = frame;
            Url = frame.Url;
        }

        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public string Url { get; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode)
        {
            Browser = browser;
            Frame = frame;
            Url = frame.Url;
            HttpStatusCode = httpStatusCode;
        }

        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public string Url { get; }
        public int HttpStatusCode { get; }
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }

    public class JavascriptStackFrame
    {
        public string FunctionName { get; set; }
        public int LineNumber { get; set; }
        public int ColumnNumber { get; set; }
        public string SourceName { get; set; }
    }

    public class JavascriptException
    {
        public string Message { get; set; }
        public JavascriptStackFrame[] StackTrace { get; set; }
    }

    public interface IJavascriptCallback : IDisposable
    {
        Task<JavascriptResponse> ExecuteAsync(params object[] parms);
    }

    public class PdfPrintSettings
    {
        public bool HeaderFooterEnabled { get; set; }
        public bool Landscape { get; set; }
        public bool BackgroundsEnabled { get; set; }
        public CefPdfPrintMarginType MarginType { get; set; }
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public bool Secure { get; set; }
        public bool HttpOnly { get; set; }
        public DateTime? Expires { get; set; }
        public DateTime Creation { get; set; }
        public DateTime LastAccess { get; set; }
        public Enums.CookieSameSite SameSite { get; set; }
    }

    public interface ICookieManager
    {
        bool SetCookie(string url, Cookie cookie);
        bool DeleteCookies(string url, string name);
        Task<List<Cookie>> VisitUrlCookiesAsync(string url, bool includeHttpOnly);
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    public interface IJavascriptObjectRepository
    {
        object NameConverter { get; set; }
        void Register(string name, object objectToBind, bool isAsync, BindingOptions options);
        bool UnRegister(string name);
        void UnRegisterAll();
        bool IsBound(string name);
    }

    public static class WebBrowserExtensions
    {
        /// <summary>The browser's host; throws while no browser was created, as CefSharp does.</summary>
        public static IBrowserHost GetBrowserHost(this IWebBrowser browser)
        {
            return GetCreatedBrowser(browser).GetHost();
        }

        public static void Reload(this IWebBrowser browser, bool ignoreCache = false)
        {
            GetCreatedBrowser(browser).Reload(ignoreCache);
        }

        public static Task<JavascriptResponse> EvaluateScriptAsync(this IWebBrowser browser, string script, TimeSpan? timeout = null)
        {
            return GetCreatedBrowser(browser).MainFrame.EvaluateScriptAsync(script, timeout);
        }

        /// <summary>Calls methodName with the arguments written as JSON-like script literals.</summary>
        public static Task<JavascriptResponse> EvaluateScriptAsync(this IWebBrowser browser, string methodName, params object[] args)
        {
            var literals = new List<string>();
            foreach (var arg in args ?? new object[0])
            {
                // Strings are quoted and escaped only for backslashes and double quotes, and every
                // other non-null, non-bool value, DateTime included, goes through Convert.ToString
                // with the invariant culture; CefSharp's own helper writes a DateTime as a
                // JavaScript Date, so the script this stub builds can differ from CefSharp's for
                // such arguments.
                literals.Add(arg == null ? "null" : arg is string s ? "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""
                    : arg is bool b ? (b ? "true" : "false") : Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture));
            }
            return browser.EvaluateScriptAsync(methodName + "(" + string.Join(", ", literals) + ");", (TimeSpan?)null);
        }

        public static Task<bool> PrintToPdfAsync(this IWebBrowser browser, string path, PdfPrintSettings settings = null)
        {
            return GetCreatedBrowser(browser).GetHost().PrintToPdfAsync(path, settings);
        }

        private static IBrowser GetCreatedBrowser(IWebBrowser browser)
        {
            return browser.GetBrowser() ?? throw new Exception("The browser has not been initialized.");
        }
    }
}

namespace CefSharp.Internals
{
    public interface IWebBrowserInternal
    {
        bool IsBrowserInitialized { get; }
    }

    /// <summary>Keeps the objects registered for binding by name.</summary>
    public class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public object NameConverter { get; set; }

        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options)
        {
            if (_objects.ContainsKey(name))
            {
                throw new ArgumentException("Object already bound with name: " + name, nameof(name));
            }
            _objects[name] = objectToBind;
        }

        public bool UnRegister(string name)
        {
            return _objects.Remove(name);
        }

        public void UnRegisterAll()
        {
            _objects.Clear();
        }

        public bool IsBound(string name)
        {
            return _objects.ContainsKey(name);
        }
    }
}
