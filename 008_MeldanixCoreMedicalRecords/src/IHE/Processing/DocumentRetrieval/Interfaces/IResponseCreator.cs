using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces
{
    /// <summary>
    /// Builds retrieval responses for success and failure.
    /// </summary>
    public interface IResponseCreator
    {
        /// <summary>
        /// Success needs the streamed file ID and mime type of the retrieved content.
        /// </summary>
        IIHEDocumentResponse CreateSuccessResponse(IDocumentUIDRetrievalProperties properties,
            string streamedFileId, string mimeType);

        /// <summary>
        /// Turns a repository exception into an error response.
        /// </summary>
        IIHEDocumentResponse CreateErrorResponse(
            TransactionRoot root,
            RepositoryException exception);
    }
}
