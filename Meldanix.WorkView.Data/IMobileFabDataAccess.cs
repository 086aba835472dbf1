/*
 * Declares mobile FAB reads: all FABs for one mobile component, or one by id.
 */
namespace Meldanix.WorkView.Data
{
    public interface IMobileFabDataAccess
    {
        ICoreObjectList<IMobileFab> GetAllMobileFabForMobileComponent(string dataSourceName, long mobileComponentId);
        IMobileFab GetMobileFabById(string dataSourceName, long mobileFabId);
    }
}
