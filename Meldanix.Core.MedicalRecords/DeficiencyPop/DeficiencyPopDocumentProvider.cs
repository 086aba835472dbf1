/*
 * Builds the analysis-tab list for one chart in a fixed order. Documents are loaded once and all
 * their deficiencies are fetched grouped by document; then, per document, the assigned physicians
 * are looked up, the deficiencies are converted with them, and the document is wrapped with the
 * result. The finished list is sorted by the injected comparer after its type order is set from
 * the requested type IDs, so the same IDs both filter and order the documents. Data access, both
 * adapters and the comparer are injected, and the facility method only delegates.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// Builds the sorted document-with-deficiency list for one chart.
    /// </summary>
    internal sealed class DeficiencyPopDocumentProvider : IDeficiencyPopDocumentProvider
    {
        private readonly ISession _session;
        /// <summary>
        /// The only source of data; every query the build makes goes through it.
        /// </summary>
        private readonly IDeficiencyPopAnalysisDataAccess _analysisDataAccess;
        private readonly IDocumentDataModelToDeficiencyPopDocumentAdapter _coreMedicalDocumentToDeficiencyPopDocumentAdapter;
        private readonly ICoreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter _coreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter;
        private readonly IDeficiencyPopDocumentComparer _deficiencyPopDocumentComparer;

        /// <summary>
        /// Every dependency is required; a null one throws before any field is set.
        /// </summary>
        public DeficiencyPopDocumentProvider(
            ISession session,
            IDeficiencyPopAnalysisDataAccess analysisDataAccess,
            IDocumentDataModelToDeficiencyPopDocumentAdapter coreMedicalDocumentToDeficiencyPopDocumentAdapter,
            ICoreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter coreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter,
            IDeficiencyPopDocumentComparer deficiencyPopDocumentComparer)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(analysisDataAccess, nameof(analysisDataAccess));
            Guard.VerifyArgumentNotNull(coreMedicalDocumentToDeficiencyPopDocumentAdapter, nameof(coreMedicalDocumentToDeficiencyPopDocumentAdapter));
            Guard.VerifyArgumentNotNull(coreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter, nameof(coreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter));
            Guard.VerifyArgumentNotNull(deficiencyPopDocumentComparer, nameof(deficiencyPopDocumentComparer));

            _session = session;
            _analysisDataAccess = analysisDataAccess;
            _coreMedicalDocumentToDeficiencyPopDocumentAdapter = coreMedicalDocumentToDeficiencyPopDocumentAdapter;
            _coreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter = coreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter;
            _deficiencyPopDocumentComparer = deficiencyPopDocumentComparer;
        }

        public IEnumerable<DeficiencyPopDocument> GetDocumentsWithDeficienciesByDocTypeIDsAndChartID(IEnumerable<long> docTypeIDs, long chartID)
        {
            var documentsWithDeficiencies = new List<DeficiencyPopDocument>();
            // Documents are fetched once and reused for the deficiency query and the loop.
            var documents = _analysisDataAccess.GetDocumentsByDocTypeIDsAndChartID(docTypeIDs, chartID);
            // The deficiencies of all documents come from one call, so the loop below only indexes
            // the lookup.
            var deficienciesByDocument = _analysisDataAccess.GetDeficienciesByDocuments(documents);

            foreach (var document in documents)
            {
                // Lookup indexing returns an empty sequence for documents without deficiencies.
                var deficiencies = deficienciesByDocument[document.ID];
                // Keyed by physician ID, not note ID; queried per document.
                var physiciansByNoteID = _analysisDataAccess.GetPhysiciansByPhysicianIDFromDeficiencies(deficiencies);
                // Deficiencies whose assigned physician did not resolve are dropped here, so a
                // document may keep fewer deficiencies, or none, yet it is still listed.
                var analystDeficiencyList = _coreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter.ToDeficiencyPopAnalystDeficiencies(deficiencies,
                                                                                                                                       physiciansByNoteID);
                var documentWithDeficiency = _coreMedicalDocumentToDeficiencyPopDocumentAdapter.ToDeficiencyPopDocument(document, analystDeficiencyList);
                // Every loaded document is added, with or without deficiencies.
                documentsWithDeficiencies.Add(documentWithDeficiency);
            }

            // The requested type IDs also set the sort order, so an empty filter sorts by name,
            // date and ID only.
            _deficiencyPopDocumentComparer.SetDocumentTypeOrder(docTypeIDs.ToList());
            // The comparer is shared, so its type order is replaced just before sorting. Example:
            // docTypeIDs [7, 3] put type-7 documents before type-3 ones, and ties fall through to
            // name, day and ID.
            documentsWithDeficiencies.Sort(_deficiencyPopDocumentComparer);

            return documentsWithDeficiencies;
        }

        /// <summary>
        /// Passes straight through to data access, with no use of the document pipeline.
        /// </summary>
        public IEnumerable<long> GetDocumentTypeIDsForAnalysisByFacility(long facilityID)
        {
            return _analysisDataAccess.GetDocumentTypeIDsForAnalysisByFacility(facilityID);
        }
    }
}
