using System;
using System.Collections.Generic;
using CefSharp.Enums;
using Meldanix.WebBrowser.HtmlObjects;
using Meldanix.WebBrowser.Common.DomainProxy;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Wrapper for Meldanix web browser framework.
    /// </summary>
    public static class WebBrowserFramework
    {
        private static ICefSharpFramework _cefSharpFramework;

        /// <summary>
        /// Runs once per AppDomain on first use. Only the default AppDomain uses the shared
        /// CefSharpFramework.Instance; any other domain gets a RemoteCefSharpFramework.
        /// </summary>
        static WebBrowserFramework()
        {
            if (AppDomain.CurrentDomain.IsDefaultAppDomain())
            {
                _cefSharpFramework = CefSharpFramework.Instance;
            }
            else
            {
                _cefSharpFramework = new RemoteCefSharpFramework();
            }
        }

        /// <summary>
        /// Verison number of Chromium that the framework is running against.
        /// </summary>
        public static Version ChromiumVersion { get { return Version.Parse(_cefSharpFramework.ChromiumVersion); } }

        /// <summary>
        /// Determines whether the web browser framework has been initialized.
        /// </summary>
        public static bool IsFrameworkInitialized()
        {
            return _cefSharpFramework.IsInitialized;
        }

        /// <summary>
        /// Initializes the Meldanix web browser framework for Chromium wrapper.
        /// </summary>
        /// <param name="settings">
        /// Initialization settings. Will override any settings defined in the .exe.config file.
        /// </param>
        public static void InitializeFramework(ISettings settings)
        {
            _cefSharpFramework.InitializeFramework(settings);
        }

        /// <summary>
        /// Tests if the framework was initialized before using its capabilities.
        /// </summary>
        /// <exception cref="System.Exception">
        /// Throws exception if the framework was not initialized before trying to use it.
        /// </exception>
        public static void EnsureFrameworkWasInitialized()
        {
            if (!_cefSharpFramework.IsInitialized)
            {
                // This is a plain Exception, so callers can only catch it as System.Exception.
                throw new Exception("Must initialize the framework.");
            }
        }

        /// <summary>
        /// Sets a cookie globally on the browser instance.
        /// </summary>
        /// <param name="url">The URL that the cookie will be applied to.</param>
        /// <param name="cookie">The cookie to add.</param>
        /// <param name="sameSite">The SameSite context that the cookie applies in.</param>
        /// <returns>A value indicating whether the cookie was set successfully.</returns>
        public static bool SetCookie(string url, IHttpCookie cookie, CookieSameSite sameSite = CookieSameSite.LaxMode)
        {
            // delete cookie before setting it
            _cefSharpFramework.DeleteCookie(url, cookie.Name);

            // The result reflects only the set. Whether the earlier delete found or removed a
            // cookie does not affect it.
            return _cefSharpFramework.SetCookie(url, cookie, sameSite);
        }

        /// <summary>
        /// Gets all cookies that correspond to a specific URL.
        /// </summary>
        /// <param name="url">The URL that the cookies will be filtered against.</param>
        /// <param name="includeHttpOnly">Flag indicating if HTTP only cookies should be returned.</param>
        /// <returns>All cookies that correspond to the specified URL.</returns>
        public static IReadOnlyList<IHttpCookie> GetCookies(string url, bool includeHttpOnly)
        {
            return _cefSharpFramework.GetCookies(url, includeHttpOnly);
        }

        /// <summary>
        /// Deletes a cookie by URL.
        /// </summary>
        /// <param name="url">The origin URL of the cookie.</param>
        /// <param name="name">The identifier for the cookie.</param>
        /// <returns>A flag indicating whether the cookie was deleted.</returns>
        public static bool DeleteCookie(string url, string name)
        {
            // Returns false without calling CefSharp while the framework is not initialized.
            return IsFrameworkInitialized() && _cefSharpFramework.DeleteCookie(url, name);
        }
    }
}
