/*
 * Gives code outside the default AppDomain access to the CefSharp framework. It creates a
 * RemoteCefSharpFrameworkProxy in the default domain and forwards each member to it. Every member
 * except InitializeFramework wraps its remote call in the disposable scope returned by
 * WebBrowserUtils.PrepareToUseMeldanixWebBrowser.
 */
using System.Collections.Generic;
using CefSharp.Enums;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal class RemoteCefSharpFramework : ICefSharpFramework
    {
        private LeaseManagerForRemoteObjects _leaseManager;
        private RemoteCefSharpFrameworkProxy _proxy;

        public RemoteCefSharpFramework()
        {
            System.AppDomain appDomain = AppDomainUtil.GetDefaultAppDomain();
            // Loads the proxy type from its assembly's CodeBase path into the default domain.
            // Because the proxy is a MarshalByRefObject, the unwrapped value is a remoting proxy
            // to the instance living there, which the cast accepts.
            _proxy = (RemoteCefSharpFrameworkProxy)appDomain.CreateInstanceFromAndUnwrap(typeof(RemoteCefSharpFrameworkProxy).Assembly.CodeBase, typeof(RemoteCefSharpFrameworkProxy).FullName);
            // Stored in a field, so the lease manager stays referenced for the life of this
            // object.
            _leaseManager = new LeaseManagerForRemoteObjects(_proxy);
        }

        public string ChromiumVersion
        {
            get
            {
                using (WebBrowserUtils.PrepareToUseMeldanixWebBrowser())
                {
                    return _proxy.ChromiumVersion;
                }
            }
        }

        public bool IsInitialized
        {
            get
            {
                using (WebBrowserUtils.PrepareToUseMeldanixWebBrowser())
                {
                    return _proxy.IsInitialized;
                }
            }
        }

        public void InitializeFramework(ISettings settings)
        {
            // The settings object crosses to the default domain, so it must be marshallable by
            // remoting.
            _proxy.InitializeFramework(settings);
        }

        public IReadOnlyList<IHttpCookie> GetCookies(string url, bool includeHttpOnly)
        {
            using (WebBrowserUtils.PrepareToUseMeldanixWebBrowser())
            {
                // The cookie list comes back across the boundary, so its items must be
                // marshallable as well.
                return _proxy.GetCookies(url, includeHttpOnly);
            }
        }

        public bool SetCookie(string url, IHttpCookie cookie, CookieSameSite sameSite = CookieSameSite.LaxMode)
        {
            using (WebBrowserUtils.PrepareToUseMeldanixWebBrowser())
            {
                return _proxy.SetCookie(url, cookie, sameSite);
            }
        }

        public bool DeleteCookie(string url, string name)
        {
            using (WebBrowserUtils.PrepareToUseMeldanixWebBrowser())
            {
                return _proxy.DeleteCookie(url, name);
            }
        }
    }
}
