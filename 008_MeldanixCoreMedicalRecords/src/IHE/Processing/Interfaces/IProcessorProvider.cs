using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Creates the document relationship processor for a pending item.
    /// </summary>
    public interface IProcessorProvider 
    {
        IDocumentRelationshipProcessor CreateDocRelationshipProcessor(TransactionRoot root, IPendingItem pendingItem,  IHashSize hashSize);
    }
}
