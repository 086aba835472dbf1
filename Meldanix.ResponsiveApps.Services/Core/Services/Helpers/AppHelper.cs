/*
 * Builds the current user's list of mobile apps from the WorkView app provider and the
 * configuration file, and derives each app's URL under the WorkView files root. GetMyApps turns
 * provider apps into named models with icons, appends configured apps and sorts by name.
 * GetMyInternalApps returns only the URLs of active apps that are shown in the list. Both public
 * methods first replace the static LoggingHelper with one bound to the given session, and log a
 * trace line when the user has no apps.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.ResponsiveApps.Services.Core.Configuration;
using Meldanix.ResponsiveApps.Services.Models;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Meldanix.ResponsiveApps.Services.Core.Services.Helpers
{
    /// <summary>
    ///     This helper class is a dependency of the <scropt>WorkView Mobile</script> service within the WorkView facet.
    /// </summary>
    public static class AppHelper
    {
        /// <summary>
        /// Reassigned at the start of each public method with the session passed in; it is used
        /// only for the no-apps trace message.
        /// </summary>
        private static SessionDiagnosticsHelper LoggingHelper;

        public static IEnumerable<AppModel> GetMyApps(Session session)
        {
            LoggingHelper = new SessionDiagnosticsHelper(session, SessionLoggingType.WorkView);
            List<AppModel> apps = new();

            IMobileAppProvider mobileAppProvider = ServiceProvider.GetRequiredService<IMobileAppProvider>();

            foreach (IMobileApp mobileApp in mobileAppProvider.GetMobileApps(session, true, true))
            {
                AppModel app = getAppModelFromMobileApp(session, mobileApp);
                // Apps without a name or URL are dropped; the URL is null when the files root
                // cannot be resolved, and then no provider apps are listed.
                if ((app != null) && StringUtils.IsNotNullOrEmpty(app.Name) && StringUtils.IsNotNullOrEmpty(app.Url))
                {
                    apps.Add(app);
                }
            }

            var responsiveAppsFromConfig = getResponsiveAppsFromConfigFile();
            if (responsiveAppsFromConfig != null)
            {
                // Configured apps are appended after provider apps and mixed in by the sort below;
                // duplicates between the two sources are kept.
                apps.AddRange(responsiveAppsFromConfig);
            }

            if (apps == null || !apps.Any())
            {
                LoggingHelper.WriteToLog(
                    (long)SessionLoggingTypes.Trace,
                    () => string.Format(
                        "This user ({0}) does not does not have access to any Mobile Apps",
                        session.User.Name));
            }

            // string.Compare orders names by the current culture; List.Sort is not stable, so apps
            // with equal names may appear in either order.
            apps.Sort((AppModel x, AppModel y) => { return string.Compare(x.Name, y.Name); });
            return apps;
        }

        public static IEnumerable<string> GetMyInternalApps(Session session)
        {
            LoggingHelper = new SessionDiagnosticsHelper(session, SessionLoggingType.WorkView);
            List<string> apps = new();

            IMobileAppProvider mobileAppProvider = ServiceProvider.GetRequiredService<IMobileAppProvider>();

            foreach (IMobileApp mobileApp in mobileAppProvider.GetMobileApps(session, false, false))
            {
                // Only apps that are both active and shown in the app list are kept; if either
                // flag is false, the app is skipped.
                if ((mobileApp.IsActive && mobileApp.ShowInAppList) == false)
                {
                    continue;
                }

                // Uses the app's own name for the URL; the display name property is not consulted
                // here.
                string singleApp = getMobileAppUrl(mobileApp.Name);
                if (singleApp != null && StringUtils.IsNotNullOrEmpty(singleApp))
                {
                    apps.Add(singleApp);
                }
            }

            if (apps == null || !apps.Any())
            {
                LoggingHelper.WriteToLog(
                    (long)SessionLoggingTypes.Trace,
                    () => string.Format(
                        "This user ({0}) does not does not have access to any Mobile Apps",
                        session.User.Name));
            }

            return apps;
        }

        private static AppModel getAppModelFromMobileApp(Session session, IMobileApp mobileApp)
        {
            AppModel appModel = null;
            string propValue = null;
            string resultValue = null;

            if (mobileApp != null)
            {
                propValue = null;
                resultValue = null;
                // A DisplayName property overrides the app's name for display, but the URL is
                // always built from the app's own name.
                propValue = ServiceProvider.GetRequiredService<IMobileAppPropProvider>().GetMobileAppProp(session, mobileApp.ID, MobileAppProperty.DisplayName)?.Value;
                resultValue = mobileApp.Name;

                appModel = new AppModel()
                {
                    Name = StringUtils.IsNotNullOrEmpty(propValue) ? propValue : resultValue,
                    Url = getMobileAppUrl($"{resultValue}")
                };
                // Url ends with a slash, so the icon path joins directly: [files root]/Claims/
                // gives [files root]/Claims/images/touch/icon-128x128.png. A null Url gives a path
                // with no root, but GetMyApps drops such apps.
                appModel.Icon = $"{appModel.Url}images/touch/icon-128x128.png";
                appModel.IsInternal = true;
            }

            return appModel;
        }

        private static string getMobileAppUrl(string mobileAppName)
        {
            // Called without a request URI, so when no files URL is configured the root comes from
            // the AppServerOrigin setting.
            string root = GetWorkViewFilesUrl();
            if (StringUtils.IsNullOrEmpty(root) || StringUtils.IsNullOrEmpty(mobileAppName))
            {
                return null;
            }

            // Trimming and re-adding one slash avoids a double slash: root
            // [origin]/private/workview/files/ and name Claims give
            // [origin]/private/workview/files/Claims/.
            root = root.TrimEnd('/');
            return $"{root}/{mobileAppName}/";
        }

        public static string GetWorkViewFilesUrl(Uri requestUri = null)
        {
            // Returns null when responsive apps are disabled, which makes every app URL null.
            if (!ResponsiveAppsSettings.IsResponsiveAppsEnabled)
            {
                return null;
            }

            // A configured WorkViewFilesUrl takes precedence over the generated one; either way, a
            // non-empty result gets a trailing slash.
            string myApp = ResponsiveAppsConfigurationSection.Current.WorkViewFilesUrl?.Url;
            if (string.IsNullOrEmpty(myApp))
            {
                myApp = generateFacetUrl("workview/files/", requestUri);
            }

            if (StringUtils.IsNotNullOrEmpty(myApp) && !myApp.EndsWith("/"))
            {
                myApp += "/";
            }

            return myApp;
        }

        /// <summary>
        ///     This method generates a full URL from requestUri, excluding certain suffixes e.g.
        ///     http://localhost/haapi/private/responsive-apps/api/1.0.0/ controller/ action => http://localhost/haapi/private/
        /// </summary>
        /// <param name="facetPath"></param>
        /// <returns></returns>
        private static string generateFacetUrl(string facetPath, Uri requestUri = null)
        {
            // Uri of the current request.
            string resultUrl = string.Empty;
            string currentAbsoluteUri = requestUri?.AbsoluteUri;

            // File paths are different than other APIs so generate URL appropriately
            const string
                weAppFacetName = "responsive-apps/api/",
                weAppVersion = "1.0.0/";

            // Finds the last case-insensitive occurrence of /private/responsive-apps/api/1.0.0/ in
            // the request URL; the value is -1 when there is no request URI or no match.
            int apiControllerLength =
                currentAbsoluteUri == null
                    ? -1
                    : currentAbsoluteUri.LastIndexOf(
                        $"/private/{weAppFacetName}{weAppVersion}",
                        StringComparison.InvariantCultureIgnoreCase);

            // Format final URL as [App Server Root]/[Facet Path]/
            if (apiControllerLength >= 0)
            {
                // Keeps everything before the match:
                // [root]/haapi/private/responsive-apps/api/1.0.0/apps becomes [root]/haapi, then
                // [root]/haapi/private/workview/files/.
                resultUrl = currentAbsoluteUri.Substring(startIndex: 0, length: apiControllerLength); // e.g. http://[host]/haapi
                resultUrl = $"{resultUrl}/private/{facetPath}"; // e.g. http://[host]/haapi/private/workview/api/1.0.0/
            }
            else
            {
                // Without a matching request URI, the AppServerOrigin app setting must exist,
                // because TrimEnd is called on it directly.
                resultUrl =
                    $"{ConfigurationManager.AppSettings["AppServerOrigin"].TrimEnd('/')}/private/{facetPath}";
            }

            return resultUrl;
        }

        private static IEnumerable<AppModel> getResponsiveAppsFromConfigFile()
        {
            var responsiveAppsConfig = ResponsiveAppsConfigurationSection.Current.MyApps;

            foreach (ResponsiveAppElement app in responsiveAppsConfig)
            {
                // Entries missing a name or URL are skipped; an empty icon becomes null, and every
                // entry is marked as not internal.
                if (!string.IsNullOrEmpty(app.Name)
                    && !string.IsNullOrEmpty(app.Url))
                {
                    yield return new AppModel()
                    {
                        Name = app.Name,
                        Url = app.Url,
                        Icon = string.IsNullOrEmpty(app.Icon) ? null : app.Icon,
                        IsInternal = false,
                    };
                }
            }
        }
    }
}
