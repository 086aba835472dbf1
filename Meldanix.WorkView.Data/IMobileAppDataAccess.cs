/*
 * Declares mobile app reads: all apps of a data source, the latest drafts for one application id,
 * or one app by id.
 */
namespace Meldanix.WorkView.Data
{
    public interface IMobileAppDataAccess
    {
        ICoreObjectList<IMobileApp> GetAllMobileApps(string dataSourceName);
        ICoreObjectList<IMobileApp> GetLatestDraftMobileApps(string dataSourceName, long applicationId);
        IMobileApp GetMobileAppById(string dataSourceName, long mobileAppId);
    }
}
