/*
 * Extension methods on HttpRequest that classify the browser from the user agent and browser
 * capabilities and report a browser version. They also look up a per-instance configuration stored
 * in session under a key passed as "k".
 */
using System;
using System.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Logging;

namespace Meldanix.Applications.Web
{
    public static class RequestExtensions
    {
        /// <summary>
        /// Gets the Browser Type from Request.
        /// </summary>
        public static BrowserType GetBrowserType(this HttpRequest request)
        {
            // Unknown is returned when none of the tests below match.
            var browserType = BrowserType.Unknown;

            // A null user agent becomes empty, so the substring tests cannot throw.
            string value = request.UserAgent ?? String.Empty;
            
            // The first match wins, so the order matters. "EdgiOS" contains "Edg" and must be
            // tested before Edge, and Edge and iOS Chrome user agents also contain "Chrome" or
            // "Safari", so they are tested before those capability checks.
            if(value.Contains("dranerel-mobile-shell", StringComparison.InvariantCultureIgnoreCase))
                browserType = BrowserType.MeldanixMobile;
            else if (request.Browser.IsBrowser("IE") || value.Contains("Trident", StringComparison.InvariantCultureIgnoreCase))
                browserType = BrowserType.IE;
            else if (value.Contains("EdgiOS"))
                browserType = BrowserType.EdgeOniOS;
            else if (request.Browser.IsBrowser("Edge") || value.Contains("Edg", StringComparison.InvariantCultureIgnoreCase))
                browserType = BrowserType.Edge;
            else if (value.Contains("CriOS"))
                browserType = BrowserType.ChromeOniOS;
            else if (request.Browser.IsBrowser("Chrome"))
                browserType = BrowserType.Chrome;
            else if (request.Browser.IsBrowser("Firefox"))
                browserType = BrowserType.Firefox;
            else if (request.Browser.IsBrowser("Safari"))
                browserType = BrowserType.Safari;

            return browserType;
        }

        /// <summary>
        /// Gets the Browser Version from Request.
        /// </summary>
        public static double GetBrowserVersion(this HttpRequest request)
        {
            // The request is not consulted; the version comes from Utility.GetBrowserVersion.
            return Utility.GetBrowserVersion();
        }

        /// <summary>
        /// Gets ClientInstanceConfig from Request with "k" query string key.
        /// </summary>
        public static ClientInstanceConfig? GetInstanceConfig(this HttpRequest request)
        {
            ClientInstanceConfig? result = null;

            string key = request.QueryStringOrForm("k");
            // A missing or empty key returns null without touching the session.
            if (key.IsNotNullOrEmpty())
            {
                // The session is read through HttpContext.Current, not through the request
                // instance.
                result = (ClientInstanceConfig)HttpContext.Current.Session[key];
            }
            return result;
        }

    }
}
