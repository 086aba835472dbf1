/*
 * Declares mobile component reads: all components, or the top-level component found from a child
 * component id.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IMobileComponentDataAccess
    {
        ICoreObjectList<IMobileComponent> GetMobileComponents(string dataSourceName);
        IMobileComponent GetTopLevelMobileComponentFromChildMobileComponent(string dataSourceName, long mobileComponentId);
    }
}
