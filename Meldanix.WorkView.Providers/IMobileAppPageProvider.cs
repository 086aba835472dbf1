/*
 * Declares mobile app page lookups by ID, either through an ISession or a data source name. It
 * also declares page lists, whole or per mobile app ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IMobileAppPageProvider
    {
        IMobileAppPage FromID(ISession session, long mobileAppPageId);
        IMobileAppPage FromID(string dataSourceName, long pageId);
        /// <summary>
        /// Returns landing components as pages, keyed by app ID.
        /// </summary>
        ICoreObjectList<IMobileAppPage> GetMobileAppLandingComponentsByAppIdNonCache(string dataSourceName, long appId);
        ICoreObjectList<IMobileAppPage> GetMobileAppPages(string dataSourceName);
        /// <summary>
        /// Scopes the per-app list by data source name plus an explicit IUser; the next overload
        /// omits the user.
        /// </summary>
        ICoreObjectList<IMobileAppPage> GetMobileAppPagesForApp(string dataSourceName, IUser user, long mobileAppId);
        ICoreObjectList<IMobileAppPage> GetMobileAppPagesForApp(string dataSourceName, long mobileAppId);
    }
}
