/*
 * Declares one read returning the module associations of a data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IModuleAssociationDataAccess
    {
        ICoreObjectList<IModuleAssociation> GetModuleAssociation(string dataSourceName);
    }

}
