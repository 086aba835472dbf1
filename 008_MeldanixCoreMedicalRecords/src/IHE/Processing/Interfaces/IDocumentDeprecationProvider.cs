using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Decides what to deprecate when a document is replaced and produces the deprecator for it.
    /// </summary>
    internal interface IDocumentDeprecationProvider
    {
        bool IsDocumentReplaced { get; }
        /// <summary>
        /// IDs of other entries that must be deprecated along with docEntry.
        /// </summary>
        IEnumerable<long> GetRelatedDocumentsToDeprecate(IDocumentEntry docEntry);
        IDocumentEntry GetDocumentToDeprecate();
        IDeprecator GetDeprecator(ICommunity community, IDocumentEntry docEntry, IEnumerable<long> docEntryIDs);
    }
}
