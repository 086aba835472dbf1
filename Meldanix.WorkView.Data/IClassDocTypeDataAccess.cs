/*
 * Declares one read returning the class document type entries of a data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IClassDocTypeDataAccess
    {
        ICoreObjectList<IClassDocType> GetClassDocTypes(string dataSourceName);
    }
}
