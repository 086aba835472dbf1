using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces
{
    /// <summary>
    /// Retrieves documents by unique ID, by numeric ID for logging, or by target UUID for a storage
    /// action.
    /// </summary>
    public interface IRetrievalProvider
    {
        IDocumentResults<IIHEDocumentResponse> RetrieveDocumentByUniqueId(IDocumentUIDRetrievalProperties properties);
        IDocumentResults<LogItem> RetrieveDocumentForLogging(long ID);
        IDocumentResults<StorageAction> RetrieveTargetDocument(string targetUUID);
    }
}
