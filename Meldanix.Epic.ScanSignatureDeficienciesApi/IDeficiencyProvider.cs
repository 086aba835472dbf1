using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;
using System.Collections.Generic;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
    /// <summary>
    /// Provides access to retrieving deficiencies of documents.
    /// </summary>
    public interface IDeficiencyProvider
    {
        /// <summary>
        /// Retrieves a collection of open deficiencies for a document.
        /// </summary>
        /// <param name="docId">The document ID to retrieve deficiencies for.</param>
        /// <returns>A collection of open deficiencies.</returns>
        IEnumerable<IOnBaseDeficiency> GetDocumentDeficiencies(long docId);

        /// <summary>
        /// Retrieves a collection of open deficiencies for a document 
        /// excluding identified deficiencies.
        /// </summary>
        /// <param name="docId">The document ID to retrieve deficiencies for.</param>
        /// <param name="defsToExclude">A collection of deficiency IDs to exclude.</param>
        /// <returns>A collection of open deficiencies.</returns>
        IEnumerable<IOnBaseDeficiency> GetDocumentDeficiencies(long docId, IEnumerable<long> defsToExclude);
    }
}
