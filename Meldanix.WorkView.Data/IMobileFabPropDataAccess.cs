/*
 * Declares one read returning FAB props for the id passed as mobileComponentId.
 */
namespace Meldanix.WorkView.Data
{
    public interface IMobileFabPropDataAccess
    {
        ICoreObjectList<IMobileFabProp> GetAllMobileFabPropsForFab(string dataSourceName, long mobileComponentId);
    }
}
