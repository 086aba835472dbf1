using Meldanix.PlatterManagement.Utility;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Provides data of pages for a document
    /// </summary>
    public interface IDocumentDataProvider
    {
        /// <summary>
        /// Gets all page data for the document, revision, and file type.
        /// </summary>
        /// <remarks>
        /// This method handles locking and disk group directions internally. It is expected that the caller will dispose of the returned DisposableList
        /// as soon as it's finished processing page data.
        /// </remarks>
        /// <param name="documentId"></param>
        /// <param name="revision"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        DisposableList<IPageData> GetAllPageData(long documentId, long revision, FileTypes fileType);
    }
}
