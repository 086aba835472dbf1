// Stand-in for CefSharp.Core's Cef: initializing starts one headless Chromium for the process
// (DevTools: Debian's /usr/bin/chromium in a fresh profile under the settings' cache path); Shutdown,
// or the end of the process, closes it and removes the profile. The global cookie store is kept
// here, not handed to Chromium.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace CefSharp
{
    public static class Cef
    {
        private static readonly CookieManager _cookieManager = new CookieManager();
        private static readonly object _syncLock = new object();

        public static bool IsInitialized { get; private set; }

        /// <summary>The running Chromium, while initialized.</summary>
        internal static DevTools Chromium { get; private set; }

        /// <summary>Chromium's version, once initialized.</summary>
        public static string ChromiumVersion => Chromium == null ? "0.0.0.0" : ((string)Chromium.Call("Browser.getVersion").GetAwaiter().GetResult()["product"]).Split('/').Last();

        public static bool Initialize(CefSettingsBase settings)
        {
            lock (_syncLock)
            {
                if (IsInitialized)
                {
                    // CefSharp refuses a second Initialize even after Shutdown, but here Shutdown
                    // clears IsInitialized, so a later Initialize starts a fresh Chromium.
                    throw new Exception("Cef can only be initialized once per process.");
                }
                Chromium = DevTools.Start(Path.Combine(settings.CachePath ?? Path.GetTempPath(), "chromium-" + Guid.NewGuid().ToString("N")));
                AppDomain.CurrentDomain.ProcessExit += (sender, e) => Shutdown();
                IsInitialized = true;
                return true;
            }
        }

        /// <summary>Closes Chromium and removes its profile.</summary>
        public static void Shutdown()
        {
            lock (_syncLock)
            {
                if (!IsInitialized)
                {
                    return;
                }
                IsInitialized = false;
                Chromium.Dispose();
                Chromium = null;
            }
        }

        public static ICookieManager GetGlobalCookieManager()
        {
            return IsInitialized ? _cookieManager : null;
        }

        /// <summary>The cookies set in this process, found by the URL's host and path.</summary>
        private class CookieManager : ICookieManager
        {
            private readonly List<Cookie> _cookies = new List<Cookie>();

            /// <summary>
            /// Cookies set here stay in this list and are never passed to Chromium, so its pages do
            /// not see them; in CefSharp this is Chromium's own cookie store.
            /// </summary>
            public bool SetCookie(string url, Cookie cookie)
            {
                var uri = new Uri(url);
                cookie.Domain = cookie.Domain ?? uri.Host;
                cookie.Path = cookie.Path ?? "/";
                lock (_cookies)
                {
                    _cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain && c.Path == cookie.Path);
                    _cookies.Add(cookie);
                }
                return true;
            }

            public bool DeleteCookies(string url, string name)
            {
                lock (_cookies)
                {
                    // Once any cookie is stored, an empty or null url throws here while building
                    // the Uri; CefSharp instead treats an empty url as all hosts.
                    return _cookies.RemoveAll(c => Matches(c, url) && (string.IsNullOrEmpty(name) || c.Name == name)) > 0;
                }
            }

            public Task<List<Cookie>> VisitUrlCookiesAsync(string url, bool includeHttpOnly)
            {
                lock (_cookies)
                {
                    return Task.FromResult(_cookies.Where(c => Matches(c, url) && (includeHttpOnly || !c.HttpOnly)
                        && (c.Expires == null || c.Expires > DateTime.Now)).ToList());
                }
            }

            private static bool Matches(Cookie cookie, string url)
            {
                var uri = new Uri(url);
                var domain = cookie.Domain.TrimStart('.');
                return (uri.Host.Equals(domain, StringComparison.OrdinalIgnoreCase) || uri.Host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase))
                    && uri.AbsolutePath.StartsWith(cookie.Path, StringComparison.Ordinal);
            }
        }
    }

    public abstract class CefSettingsBase : IDisposable
    {
        public string CachePath { get; set; }
        public string BrowserSubprocessPath { get; set; }
        public string LogFile { get; set; }

        public void Dispose()
        {
        }
    }

    public class BrowserSettings : IDisposable
    {
        public CefState WebGl { get; set; }
        public string AcceptLanguageList { get; set; }
        public int WindowlessFrameRate { get; set; } = 30;

        public void Dispose()
        {
        }
    }
}
