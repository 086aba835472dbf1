using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces
{
    /// <summary>
    /// Objects collected step by step during a retrieval; any may still be null if its step did not
    /// run.
    /// </summary>
    public interface IDocumentRetrievalResults
    {
        IDocumentEntry DocumentEntry { get; set; }
        IRepositoryDocument RepositoryDocument { get; set; }
        ICoreDocumentWrapper Document { get; set; }
    }
}
