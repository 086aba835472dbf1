/*
 * Declares mobile app lists and lookups by ID, along with a per-application list through an
 * ISession.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IMobileAppProvider
    {
        ICoreObjectList<IMobileApp> GetMobileAppsNonCache(string dataSourceName);
        /// <summary>
        /// activeOnly and showInAppListOnly are both optional and false on each of the three list
        /// overloads, so omitting them applies neither restriction.
        /// </summary>
        ICoreObjectList<IMobileApp> GetMobileApps(string dataSourceName, bool activeOnly = false, bool showInAppListOnly = false);
        ICoreObjectList<IMobileApp> GetMobileApps(ISession session, bool activeOnly = false, bool showInAppListOnly = false);
        ICoreObjectList<IMobileApp> GetMobileApps(string dataSourceName, IUser user, bool activeOnly = false, bool showInAppListOnly = false);
        IMobileApp FromID(string dataSourceName, long id);
        IMobileApp FromIDNonCache(string dataSourceName, long id);
        ICoreObjectList<IMobileApp> GetMobileAppsByApplication(ISession session, long applicationId);
    }
}
