/*
 * Declares mobile app page reads: landing components for one app id, or all pages.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IMobileAppPageDataAccess
    {
        ICoreObjectList<IMobileAppPage> GetMobileAppLandingComponentsByAppId(string dataSourceName, long appId);
        ICoreObjectList<IMobileAppPage> GetMobileAppPages(string dataSourceName);
    }
}
