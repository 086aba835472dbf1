/*
 * Reads and saves a DocumentImagingLayout keyed by user number and layout context number.
 */
namespace Meldanix.Core.Data {
    public interface IDocumentImagingLayoutDataAccess {
        DocumentImagingLayout GetSelectedLayoutByContext(long userNum, long layoutContextNum);

        bool SaveSelectedLayoutByContext(DocumentImagingLayout layoutByContext);
    }
}
