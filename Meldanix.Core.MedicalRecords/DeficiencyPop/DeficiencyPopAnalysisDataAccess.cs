/*
 * Reads what the deficiency analysis tab needs for one chart: its documents, their non-deleted
 * deficiencies, the physicians assigned to those deficiencies, and the document types a facility
 * sends to analysis. Documents come from one joined query, and repeated rows are collapsed to one
 * per item ID. Their IDs then drive a sliced IN-clause deficiency query, whose results are
 * filtered by note-type privilege and grouped by document. The only state is the session and a
 * database context built once from its data source name.
 */
using System;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// Loads chart documents, their deficiencies, analysis document types and physicians for the
    /// analysis tab.
    /// </summary>
    internal sealed class DeficiencyPopAnalysisDataAccess : IDeficiencyPopAnalysisDataAccess
    {
        /// <summary>
        /// Used to resolve type names, build deficiencies, read note-type privileges and look up
        /// facilities and physicians.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// Built once in the constructor and reused for both the document query and the deficiency
        /// query.
        /// </summary>
        private readonly DatabaseContext _databaseContext;
        private const string ANALYSIS_TAB_DOCUMENTS_CACHE_KEY = "DP4E_ANALYSIS_TAB_DOCUMENT_TYPES";

        public DeficiencyPopAnalysisDataAccess(Session session)
        {
            // A null session throws here, before its data source name is read for the context.
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _session = session;
            _databaseContext = new DatabaseContext(session.DataSourceName);
        }

        /// <summary>
        /// An empty docTypeIDs means every document type is returned.
        /// </summary>
        public IEnumerable<DeficiencyPopDocumentDataModel> GetDocumentsByDocTypeIDsAndChartID(IEnumerable<long> docTypeIDs, long chartID)
        {
            // Keyed by item ID so the duplicate check below is a hash lookup and each document
            // appears once.
            IDictionary<long, DeficiencyPopDocumentDataModel> documentsByItemID = new Dictionary<long, DeficiencyPopDocumentDataModel>();
            // EMS post-event file types are filtered out in the query.
            const long fileTypeIDToExclude = (long)FileType.EMSPostEvent;

            // Values bind in placeholder order: first the chart ID, then the file type that the
            // doctype row must not have.
            foreach (var aggregateDataObject in _databaseContext.Execute(_getDocumentsByChartIDAndExcludeFileTypeID, chartID, fileTypeIDToExclude))
            {
                // Each joined row yields one object per table; the clinical metadata and lock
                // objects come from left joins, so the data model has to cope with them being
                // unmatched.
                var itemdataDto = aggregateDataObject.GetDataObject<itemdata>();
                var clinicalmetadataDto = aggregateDataObject.GetDataObject<clinicalmetadata>();
                var itemdatapageDto = aggregateDataObject.GetDataObject<itemdatapage>();
                var doclockDto = aggregateDataObject.GetDataObject<doclock>();

                // Resolved for every returned row, including rows that the type filter or the
                // duplicate check then drops.
                var docTypeName = DocumentType.FromID(_session, itemdataDto.itemtypenum).NameLocalized;

                var document = new DeficiencyPopDocumentDataModel(itemdataDto, clinicalmetadataDto, itemdatapageDto, doclockDto, docTypeName);

                // Example: with docTypeIDs {5, 7}, a type-9 document is dropped and a type-5 one
                // is kept; docTypeIDs is enumerated again for each row.
                var filterByDocType = !docTypeIDs.Any() || docTypeIDs.Contains(document.DocumentTypeID);
                // Joins to pages and lock rows can repeat a document; only the first row per item
                // ID is kept.
                if (filterByDocType && !documentsByItemID.ContainsKey(document.ID))
                {
                    documentsByItemID.Add(document.ID, document);
                }
            }

            // Callers should not rely on the order of dictionary values; the provider sorts the
            // documents afterwards.
            return documentsByItemID.Values;
        }

        /// <summary>
        /// Returns deficiencies grouped by document ID; documents with none yield an empty group
        /// from the lookup.
        /// </summary>
        public ILookup<long, DocumentDeficiency> GetDeficienciesByDocuments(IEnumerable<DeficiencyPopDocumentDataModel> documents)
        {
            // Privilege of Complete/Correct            
            IEnumerable<DocumentDeficiency> deficiencies = new List<DocumentDeficiency>();
            // An empty document list skips the query and yields an empty lookup. Otherwise a
            // deficiency linked to a note survives only if the session holds the
            // complete-and-correct privilege on that note's type; deficiencies without a note are
            // always kept.
            if (documents.Any())
            {
                // Deleted deficiencies are excluded in the query.
                const int deficiencyStatusToExclude = (int)DeficiencyStatus.Deleted;

                // IDs are split into slices so each IN clause stays bounded, one query per slice.
                deficiencies =
                    documents.Select(d => d.ID)
                             .Slice()
                             .AsInClauseList()
                             .SelectMany(ids => _databaseContext.Execute(_getDeficienciesByDocIDs, ids, deficiencyStatusToExclude))
                             .Select(ado => ado.GetDataObject<docdeficiency>())
                             .Select(dto => new DocumentDeficiency(_session, dto))
                             .Where(d => d.Note == null || hasRequiredNoteTypePrivileges(d.Note.Type.GetPrivileges(_session), NoteTypePrivilege.CompleteCorrect));
            }

            // Lazy query is executed here, once.
            return deficiencies.ToLookup(d => d.DocumentID);
        }

        public IEnumerable<long> GetDocumentTypeIDsForAnalysisByFacility(long facilityID)
        {
           IEnumerable<long> documentTypeIDs = new List<long>();
            // Zero or negative facility IDs return an empty list without a lookup.
            if (facilityID > 0)
            {
                    // The facility and its analysis types are fetched now, but the Select is lazy,
                    // so IDs are projected each time the caller enumerates the result.
                    documentTypeIDs = MedicalFacility.FromID(_session, facilityID)
                                                     .GetDocumentTypesForAnalysis(_session)
                                                     .Select(d => d.ID);
            }

            return documentTypeIDs;
        }

        /// <summary>
        /// One physician lookup per distinct assigned ID; IDs whose lookup returns null are left
        /// out.
        /// </summary>
        public IReadOnlyDictionary<long, Physician> GetPhysiciansByPhysicianIDFromDeficiencies(IEnumerable<DocumentDeficiency> deficiencies)
        {
            // Example: assigned IDs 4, 4, 9 give two lookups; if 9 resolves to null, the
            // dictionary holds only key 4. Grouping keeps keys unique, so ToDictionary cannot hit
            // a duplicate, and no deficiencies give an empty dictionary.
            return deficiencies.GroupBy(d => d.PhysicianAssignedID)
                               .Select(g => new { PhysicianAssignedID = g.Key, Physician = Physician.FromID(_session, g.Key, true) })
                               .Where(k => k.Physician != null)
                               .ToDictionary(d => d.PhysicianAssignedID, d => d.Physician);
        }

        /// <summary>
        /// True only when every bit of the required privilege is set.
        /// </summary>
        private bool hasRequiredNoteTypePrivileges(NoteTypePrivilege currentPrivileges, NoteTypePrivilege requiredPrivileges)
        {
            return FlagUtility.IsFlagSet(currentPrivileges, requiredPrivileges);
        }

        private static readonly IQuery _getClinicalMetadatasByDocIDs =
            Select
                .Columns(
                    clinicalmetadata.Columns.ITEMNUM,
                    clinicalmetadata.Columns.RELEVANTDATE
                )
                .From<clinicalmetadata>()
                .Where
                    .Column(clinicalmetadata.Columns.ITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Selects item rows linked to the chart through chartxitemdata, with type, page, clinical
        /// metadata and lock columns. The inner page join drops documents that have no page row and
        /// repeats a document once per page row.
        /// </summary>
        private static readonly IQuery _getDocumentsByChartIDAndExcludeFileTypeID =
            Select
                .Columns(
                    itemdata.Columns.ITEMNUM,
                    itemdata.Columns.ITEMTYPENUM,
                    itemdata.Columns.ITEMDATE,
                    clinicalmetadata.Columns.ITEMNUM,
                    clinicalmetadata.Columns.RELEVANTDATE,
                    itemdatapage.Columns.FILETYPENUM,
                    doclock.Columns.LOCKREASON
                )
                .From<itemdata>()
                .InnerJoin<chartxitemdata>().On
                        .Column(itemdata.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                .InnerJoin<doctype>().On
                        .Column(itemdata.Columns.ITEMTYPENUM).Equals.Column(doctype.Columns.ITEMTYPENUM)
                .InnerJoin<itemdatapage>().On
                        .Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdatapage.Columns.ITEMNUM)
                .LeftOuterJoin<clinicalmetadata>().On
                        .Column(itemdata.Columns.ITEMNUM).Equals.Column(clinicalmetadata.Columns.ITEMNUM)
                .LeftOuterJoin<doclock>().On
                        .Column(itemdata.Columns.ITEMNUM).Equals.Column(doclock.Columns.ITEMNUM)
                .Where
                    .Column(chartxitemdata.Columns.CHTNUM).Equals.Value
                    .And.Column(doctype.Columns.FILETYPENUM).NotEquals.Value
            .EndQuery;

        /// <summary>
        /// Parameters bind in order: the slice of document IDs for the IN list, then the status to
        /// exclude.
        /// </summary>
        private static readonly IQuery _getDeficienciesByDocIDs =
            Select
                .Columns(
                    docdeficiency.Columns.DFCYNUM,
                    docdeficiency.Columns.ITEMNUM,
                    docdeficiency.Columns.NOTENUM,
                    docdeficiency.Columns.PHYSASSIGNEDNUM,
                    docdeficiency.Columns.DFCYTYPE,
                    docdeficiency.Columns.DFCYSTATUS,
                    docdeficiency.Columns.DATEADDED,
                    docdeficiency.Columns.DFCYMESSAGE
                )
                .From<docdeficiency>()
                .Where
                    .Column(docdeficiency.Columns.ITEMNUM).In.Values
                    .And.Column(docdeficiency.Columns.DFCYSTATUS).NotEquals.Value
            .EndQuery;
    }
}
