using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces
{
    /// <summary>
    /// Loads the document entry for a retrieval request.
    /// </summary>
    public interface IDocumentEntryLoader
    {
        IDocumentEntry LoadDocumentEntry();
    }
}
