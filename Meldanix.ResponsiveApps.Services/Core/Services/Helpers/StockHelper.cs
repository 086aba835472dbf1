/*
 * Resolves the service URLs and identity provider address that the configuration endpoint hands to
 * clients. Each URL prefers an explicit entry in the ResponsiveApps configuration section;
 * otherwise it is generated from the request URI or the AppServerOrigin setting, then made to end
 * with a slash. The API URLs also get a version segment, and the picker and document viewer URLs
 * append fixed paths to a files URL the caller has already resolved. A feature flag gates each
 * URL, which is null when that feature is off.
 */
using Meldanix.ResponsiveApps.Services.Core.Configuration;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Services.Core.Configuration;
using System;
using System.Configuration;

namespace Meldanix.ResponsiveApps.Services.Core.Services.Helpers
{
    /// <summary>
    ///     This helper class is a dependency of the <script>Stock</script> service within the WorkViewEnmpty facet.
    /// </summary>
    internal static class StockHelper
    {
        internal static string GetIdentityProvider()
        {
            // A configured IdentityProviderUrl takes precedence; otherwise the
            // defaultIdentityProvider app setting is used, which is null when that setting is
            // absent.
            string identityProvider = ResponsiveAppsConfigurationSection.Current.IdentityProviderUrl?.Url;
            if (string.IsNullOrEmpty(identityProvider))
            {
                identityProvider = ConfigurationManager.AppSettings["defaultIdentityProvider"];
            }

            return identityProvider;
        }

        internal static string GetWorkViewApiUrl(Uri requestUri = null)
        {
            // Gated on the WorkView mobile flag, unlike the files and responsive-apps URLs, which
            // use the responsive-apps flag.
            if (!WorkViewSettings.IsWorkViewMobileEnabled)
            {
                return null;
            }

            string workViewApi = ResponsiveAppsConfigurationSection.Current.WorkViewApiUrl?.Url;
            if (string.IsNullOrEmpty(workViewApi))
            {
                workViewApi = generateFacetUrl("workview/api/", requestUri);
            }

            if (StringUtils.IsNotNullOrEmpty(workViewApi))
            {
                if (!workViewApi.EndsWith("/"))
                {
                    workViewApi += "/";
                }

                // Settings.Version is appended right after the slash, so the result is
                // [root]/private/workview/api/ followed by the version.
                workViewApi += Settings.Version;
            }

            return workViewApi;
        }

        public static string GetWorkViewFilesUrl(Uri requestUri = null)
        {
            // Gives the same result as AppHelper.GetWorkViewFilesUrl for the same inputs; the
            // picker and viewer URLs below depend on its trailing slash.
            if (!ResponsiveAppsSettings.IsResponsiveAppsEnabled)
            {
                return null;
            }

            string workViewFiles = ResponsiveAppsConfigurationSection.Current.WorkViewFilesUrl?.Url;
            if (string.IsNullOrEmpty(workViewFiles))
            {
                workViewFiles = generateFacetUrl("workview/files/", requestUri);
            }

            if (StringUtils.IsNotNullOrEmpty(workViewFiles) && !workViewFiles.EndsWith("/"))
            {
                workViewFiles += "/";
            }

            return workViewFiles;
        }

        internal static string GetWorkViewPickerUrl(string workViewFiles)
        {
            if (!WorkViewSettings.IsWorkViewMobileEnabled)
            {
                return null;
            }

            // The files URL ends with a slash, as GetWorkViewFilesUrl ensures, so the path joins
            // directly: [files]/ gives [files]/meldanix/common/apppicker/. A null or empty input
            // is returned unchanged.
            string workViewPicker = workViewFiles;
            if (!string.IsNullOrEmpty(workViewPicker))
            {
                workViewPicker += "meldanix/common/apppicker/";
            }

            return workViewPicker;
        }

        internal static string GetWorkViewDocumentViewer(string workViewFiles)
        {
            if (!WorkViewSettings.IsWorkViewMobileEnabled)
            {
                return null;
            }

            // Joins the same way as the picker URL, using the experience-viewer path; a null or
            // empty input passes through.
            string workViewDocumentViewer = workViewFiles;
            if (!string.IsNullOrEmpty(workViewDocumentViewer))
            {
                workViewDocumentViewer += "meldanix/common/experience-viewer/";
            }

            return workViewDocumentViewer;
        }

        internal static string GetResponsiveAppsApi(Uri requestUri = null)
        {
            if (!ResponsiveAppsSettings.IsResponsiveAppsEnabled)
            {
                return null;
            }

            string responsiveAppsApi = ResponsiveAppsConfigurationSection.Current.ResponsiveAppsApiUrl?.Url;
            if (string.IsNullOrEmpty(responsiveAppsApi))
            {
                responsiveAppsApi = generateFacetUrl("responsive-apps/api/", requestUri);
            }

            if (StringUtils.IsNotNullOrEmpty(responsiveAppsApi))
            {
                if (!responsiveAppsApi.EndsWith("/"))
                {
                    responsiveAppsApi += "/";
                }

                // With nothing configured and no matching request,
                // [origin]/private/responsive-apps/api/ becomes
                // [origin]/private/responsive-apps/api/1.0.0/.
                responsiveAppsApi += "1.0.0/";
            }

            return responsiveAppsApi;
        }

        /// <summary>
        ///     This method generates a full URL from requestUri, excluding certain suffixes e.g.
        ///     http://localhost/haapi/private/responsive-apps/api/1.0.0/ Stock/method => http://localhost/haapi/private/
        /// </summary>
        /// <returns></returns>
        private static string generateFacetUrl(string facetPath, Uri requestUri = null)
        {
            // Uri of the current request.
            string resultUrl = string.Empty;
            string currentAbsoluteUri = requestUri?.AbsoluteUri;

            const string
                responsiveAppsApiFacetName = "responsive-apps/api/",
                responsiveAppsVersion = "1.0.0/";

            // Matches the last case-insensitive /private/responsive-apps/api/1.0.0/ in the request
            // URL and keeps everything before it as the server root; -1 means there is no request
            // URI or no match.
            int apiControllerLength =
                currentAbsoluteUri == null
                    ? -1
                    : currentAbsoluteUri.LastIndexOf(
                        $"/private/{responsiveAppsApiFacetName}{responsiveAppsVersion}",
                        StringComparison.InvariantCultureIgnoreCase);

            // Format final URL as [App Server Root]/[Facet Path]/
            if (apiControllerLength >= 0)
            {
                resultUrl = currentAbsoluteUri.Substring(startIndex: 0, length: apiControllerLength); // e.g. http://[host]/haapi
                resultUrl = $"{resultUrl}/private/{facetPath}";
            }
            else
            {
                // This fallback needs the AppServerOrigin app setting, because TrimEnd is called
                // on it directly; a trailing slash on it is dropped before /private/ is added.
                resultUrl =
                $"{ConfigurationManager.AppSettings["AppServerOrigin"].TrimEnd('/')}/private/{facetPath}";
            }

            return resultUrl;
        }
    }
}
