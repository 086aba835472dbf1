/*
 * Gives process-wide access to CefSharp's static Cef state through one shared Instance. It covers
 * version and initialization checks, framework startup through ISettings, and reading, writing and
 * deleting cookies on the global cookie manager.
 */
using System.Collections.Generic;
using System.Linq;
using CefSharp;
using CefSharp.Enums;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// The framework in the default domain: Cef's state and its global cookie manager.
    /// </summary>
    internal class CefSharpFramework : ICefSharpFramework
    {
        public static CefSharpFramework Instance { get; } = new CefSharpFramework();

        public string ChromiumVersion => Cef.ChromiumVersion;

        public bool IsInitialized => Cef.IsInitialized;

        public void InitializeFramework(ISettings settings)
        {
            // The settings object makes the actual Cef.Initialize call with its own CefSettings.
            settings.InitializeFramework();
        }

        public bool DeleteCookie(string url, string name)
        {
            return Cef.GetGlobalCookieManager().DeleteCookies(url, name);
        }

        public bool SetCookie(string url, IHttpCookie cookie, CookieSameSite sameSite)
        {
            // IHttpCookie has no SameSite, so that value comes from the parameter. The other
            // fields are copied one by one into a new CefSharp cookie.
            return Cef.GetGlobalCookieManager().SetCookie(url, new Cookie
            {
                Name = cookie.Name,
                Value = cookie.Value,
                Domain = cookie.Domain,
                Path = cookie.Path,
                Secure = cookie.Secure,
                HttpOnly = cookie.HttpOnly,
                Expires = cookie.Expires,
                Creation = cookie.Creation,
                LastAccess = cookie.LastAccess,
                SameSite = sameSite
            });
        }

        public IReadOnlyList<IHttpCookie> GetCookies(string url, bool includeHttpOnly)
        {
            // Blocks until the cookie visit finishes, then wraps each cookie in a CefHttpCookie.
            // The returned list is a new copy.
            return Cef.GetGlobalCookieManager().VisitUrlCookiesAsync(url, includeHttpOnly).Result
                .Select(c => (IHttpCookie)new CefHttpCookie(c)).ToList();
        }
    }
}
