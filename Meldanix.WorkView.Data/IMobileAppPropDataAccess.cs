/*
 * Declares mobile app property reads: one by its own id, one by app id and MobileAppProperty
 * value, all for one app, or all for the data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IMobileAppPropDataAccess
    {
        IMobileAppProp GetMobileAppPropById(string dataSourceName, long mobileAppPropId);
        IMobileAppProp GetMobileAppPropByAppId(string dataSourceName, long mobileAppId, MobileAppProperty mobileAppProperty);
        ICoreObjectList<IMobileAppProp> GetMobileAppPropListByAppId(string dataSourceName, long mobileAppId);
        ICoreObjectList<IMobileAppProp> GetMobileAppProps(string dataSourceName);
    }
}
