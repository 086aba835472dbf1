/*
 * Factory returning an IDocumentTypeXMergeItemsDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IDocumentTypeXMergeItemsDataAccessFactory {
        IDocumentTypeXMergeItemsDataAccess Create(string dataSourceName);
    }
}
