/*
 * Declares reads of mobile app properties, as lists or as one property chosen by
 * MobileAppProperty.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IMobileAppPropProvider
    {
        IMobileAppProp FromAppNonCache(string dataSourceName, long mobileAppId, MobileAppProperty mobileAppProperty);
        ICoreObjectList<IMobileAppProp> GetMobileAppProps(ISession session, long mobileAppId);
        ICoreObjectList<IMobileAppProp> GetMobileAppProps(string dataSourceName);
        /// <summary>
        /// Picks one property of one app by MobileAppProperty within a session.
        /// </summary>
        IMobileAppProp GetMobileAppProp(ISession session, long mobileAppId, MobileAppProperty mobileAppProperty);
    }
}
