/*
 * Declares one read returning the document type associations of a data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IDocTypeAssociationDataAccess
    {
        ICoreObjectList<IDocTypeAssociation> GetDocTypeAssocations(string dataSourceName);
    }
}
