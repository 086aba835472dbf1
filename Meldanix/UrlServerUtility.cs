using System;
using System.Web;

namespace Meldanix
{
    /// <summary>
    /// Extensions available to System.Uri.
    /// </summary>
    public static class UrlServerUtility
    {
        /// <summary>
        /// Gets the absolute application path for current request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The absolute application path.</returns>
        public static string GetAbsoluteApplicationPath(this HttpRequest request)
        {
            Uri requestUrl = request.Url;

            return requestUrl.GetLeftPart(UriPartial.Authority) + request.ApplicationPath;
        }

        /// <summary>
        /// Combines two URL pieces into one URL best suited for redirection.
        /// </summary>
        /// <param name="baseUrl">The base URL.</param>
        /// <param name="relativeUrl">The relative URL.</param>
        /// <returns>The combined url.</returns>
        /// <remarks>
        /// Note that this function does not validate the URL.
        /// </remarks>
        public static string CombineUrl(string baseUrl, string relativeUrl)
        {
            // Since the relative URL portion does not begin with a
            // slash then remove any trailing slash from the base
            // URL.
            if (baseUrl.EndsWith("/"))
            {
                baseUrl = baseUrl.Substring(0, baseUrl.Length - 1);
            }

            // Since the base URL, by default, does not contain any
            // actual page then remove any leading slash from the
            // relative URL.
            if (relativeUrl.StartsWith("/"))
            {
                relativeUrl = relativeUrl.Substring(1);
            }

            return string.Concat(baseUrl, "/", relativeUrl);
        }
    }
}
