/*
 * Runs in the default AppDomain and forwards the version, the initialization state and the cookie
 * operations to CefSharpFramework.Instance, which is read once when the proxy is constructed.
 * RemoteCefSharpFramework creates this proxy there and calls it through remoting.
 */
using System.Collections.Generic;
using CefSharp.Enums;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal class RemoteCefSharpFrameworkProxy : System.MarshalByRefObject
    {
        // The master and defaults domain will share the same static for ICefSharpFramework.Instance.
        private CefSharpFramework _cefSharpFramework = CefSharpFramework.Instance;

        public string ChromiumVersion
        {
            get
            {
                return _cefSharpFramework.ChromiumVersion;
            }
        }

        public bool IsInitialized
        {
            get
            {
                return _cefSharpFramework.IsInitialized;
            }
        }

        /// <summary>
        /// Initialization is delegated to the settings object itself, not to _cefSharpFramework.
        /// </summary>
        public void InitializeFramework(ISettings settings)
        {
            settings.InitializeFramework();
        }

        public IReadOnlyList<IHttpCookie> GetCookies(string url, bool includeHttpOnly)
        {
            return _cefSharpFramework.GetCookies(url, includeHttpOnly);
        }

        public bool SetCookie(string url, IHttpCookie cookie, CookieSameSite sameSite = CookieSameSite.LaxMode)
        {
            return _cefSharpFramework.SetCookie(url, cookie, sameSite);
        }

        public bool DeleteCookie(string url, string name)
        {
            return _cefSharpFramework.DeleteCookie(url, name);
        }
    }
}
