using System;
using System.Web;

namespace Meldanix.Applications.Web.Utilities
{
    /// <summary>
    /// Provides URL utility methods used by the OnBase .Net application.
    /// </summary>
    public static class UrlServerUtility
    {
        /// <summary>
        /// Returns the absolute virtual root path using the application path
        /// and the incoming address path.
        /// </summary>
        public static string GetAbsoluteApplicationPath(this HttpRequest request)
        {
            Uri myUri = request.Url;
            return myUri.GetLeftPart(UriPartial.Authority) + request.ApplicationPath;
        }

        /// <summary>
        /// Combines a base url with a relative url.
        /// </summary>
        /// <param name="baseUrl">The base url.</param>
        /// <param name="relativeUrl">The relative url.</param>
        /// <returns>The merged Url</returns>
        public static string CombineUrl(string baseUrl, string relativeUrl)
        {
            // Strip base url trailing slash if present
            if (baseUrl.EndsWith("/"))
            {
                baseUrl = baseUrl.Substring(0, baseUrl.Length - 1);
            }

            // Strip leading slash
            if (relativeUrl.StartsWith("/"))
            {
                relativeUrl = relativeUrl.Substring(1);
            }

            return baseUrl + "/" + relativeUrl;
        }
    }
}
