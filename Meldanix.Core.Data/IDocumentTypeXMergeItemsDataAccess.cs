/*
 * Exposes a single unfiltered read returning a DocumentTypeXMergeItemList.
 */
namespace Meldanix.Core.Data {
    public interface IDocumentTypeXMergeItemsDataAccess {
        DocumentTypeXMergeItemList GetDocumentTypeXMergeItems();
    }
}
