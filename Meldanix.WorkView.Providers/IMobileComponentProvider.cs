/*
 * Declares mobile component lookups by ID, and lists by parent component, app page or data source.
 * It also declares a lookup from a child component to its top-level component.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IMobileComponentProvider : IProviderBase
    {
        IMobileComponent FromID(string dataSourceName, long mobileComponentId);
        IMobileComponent FromID(ISession session, long mobileComponentId);
        /// <summary>
        /// includeSelf must always be passed; firstLevelOnly is optional and false when omitted.
        /// </summary>
        ICoreObjectList<IMobileComponent> FromMobileComponent(string dataSourceName, long parentID, bool includeSelf, bool firstLevelOnly = false);
        ICoreObjectList<IMobileComponent> FromMobileAppPage(ISession session, long mobileAppPageId, bool includeSelf);
        /// <summary>
        /// Takes a child component ID and returns one component, not a list.
        /// </summary>
        IMobileComponent TopLevelMobileComponentFromChildMobileComponent(string dataSourceName, long mobileComponentId);
        ICoreObjectList<IMobileComponent> GetMobileComponents(string dataSourceName);
        ICoreObjectList<IMobileComponent> GetMobileComponents(string datasourceName, long mobileAppPageId);
        ICoreObjectList<IMobileComponent> GetMobileComponents(string dataSourceName, IUser user, long mobileAppPageId);
    }
}
