using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords {
    /// <summary>
    /// Represents a connection between a chart and a document
    /// </summary>

    public class ChartXItemData : CoreDataObjectContainerSessionBased<chartxitemdata>, IDataState {
        /// <summary>
        /// Backs RelatedDocumentName. Nothing in this class assigns it, so the getter returns an
        /// empty string unless it is set elsewhere, and the setter dereferences it without a null
        /// check.
        /// </summary>
        private itemdata relatedDocument;
        /// <summary>
        /// Creates a new instance of <see cref="ChartXItemData"/>
        /// </summary>
        public ChartXItemData() : base() { }
        /// <summary>
        /// Creates a new instance of <see cref="ChartXItemData"/>
        /// </summary>
        public ChartXItemData(Session session) {
            this.Session = session;
        }

        /// <summary>
        /// Indicates the status of the analysis/jpeg2000 conversion process for the document
        /// </summary>
        public ChartXItemDataAnalysisStatus AnalysisStatus {
            get { return (ChartXItemDataAnalysisStatus)this.dataObject.analysisstatus; }
            set { this.dataObject.analysisstatus = (long)value; }
        }

        /// <summary>
        /// Indicates the status of the coding process for the document
        /// </summary>
        public ChartXItemDataCodingStatus CodingStatus {
            get { return (ChartXItemDataCodingStatus)this.dataObject.codingstatus; }
            set { this.dataObject.codingstatus = (long)value; }
        }

        private Chart _chart;
        /// <summary>
        /// Chart the document belongs to
        /// </summary>
        public Chart Chart {
            get {
                if (_chart == null) {
                    ChartDataAccess da = new ChartDataAccess(this.Session);
                    // Loaded lazily on first access and cached. The ChartID setter clears the
                    // cache so a changed ID is reloaded on the next read.
                    this._chart = da.GetChart(this.ChartID);
                }
                return this._chart;
            }
            set {
                this._chart = value;
                // A null chart stores ID 0, so the link no longer points at any chart.
                this.ChartID = (this._chart != null) ? this._chart.ID : 0;
            }
        }

        /// <summary>
        /// Gets/sets ID of <see cref="Chart"/> for this <see cref="ChartXItemData"/>
        /// </summary>
        public long ChartID {
            get { return this.dataObject.chtnum; }
            set {
                // The cache is cleared only when the ID actually changes, so setting the same ID
                // keeps the already loaded Chart.
                if (value != this.dataObject.chtnum) {
                    dataObject.chtnum = value;
                    //reset the Chart object
                    this._chart = null;
                }
            }
        }

        /// <summary>
        /// Indicates the current page this document is displayed at in the MyDox UI
        /// </summary>
        public long CurrentPage {
            get { return this.dataObject.currentpage; }
            set { this.dataObject.currentpage = value; }
        }

        private MedicalRecordsDocument _document;
        /// <summary>
        /// Document for the document entity
        /// </summary>
        public MedicalRecordsDocument Document {
            get {
                if (_document == null) {
                    // Cached after the first load. DocumentID clears this cache when it changes.
                    _document = MedicalRecordsDocument.GetDocument(Session, DocumentID);
                }
                return _document;
            }
            set {
                _document = value;
                if (_document != null) {
                    // Assigning through DocumentID clears _document when the ID differs. The
                    // assignment on the next line of the enclosing setter restores it, so the
                    // order of these statements matters.
                    this.DocumentID = value.ID;
                    _document = value;
                    // The type ID is copied from the document so filtering by type can work
                    // without loading the document.
                    this.DocumentTypeID = _document.DocumentTypeID;
                } else {
                    // A null document resets both IDs to 0, which leaves this link without a
                    // document.
                    this.DocumentID = 0;
                    this.DocumentTypeID = 0;
                }
            }
        }

        /// <summary>
        /// Gets/sets ID of the current document on display in the MyDox UI
        /// </summary>
        public long DocumentID {
            get { return this.dataObject.itemnum; }
            set {
                if (value != this.dataObject.itemnum) {
                    dataObject.itemnum = value;
                    //reset the Document object
                    this._document = null;
                }
            }
        }

        /// <summary>
        /// Gets/sets ID of type of the current document on display in the MyDox UI
        /// </summary>
        public long DocumentTypeID {
            get { return this.dataObject.itemtypenum; }
            set { this.dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// ID of the related document being displayed.  Will be partnered with RelatedPageID
        /// to know what part of the related document is being viewed
        /// </summary>
        public long RelatedDocumentID {
            get { return this.dataObject.relateditemnum; }
            set { this.dataObject.relateditemnum = value; }
        }

        /// <summary>
        /// ID of the page of the related document being displayed.
        /// </summary>
        public long RelatedPageID {
            get { return this.dataObject.relatedpagenum; }
            set { this.dataObject.relatedpagenum = value; }
        }

        /// <summary>
        /// Represents the name of the document ID associated with the pageID
        /// </summary>
        public string RelatedDocumentName {
            get {
                if (relatedDocument != null) {
                    return relatedDocument.itemname;
                }
                return string.Empty;
            }
            set { relatedDocument.itemname = value; }
        }

        /// <summary>
        /// Deletes this instance
        /// </summary>
        public void Delete() {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(this.Session);
            // The row is deleted before the log entry is saved. ChartID and DocumentID are still
            // read from this in-memory instance, so the log keeps the IDs of the removed link.
            da.Delete(this);
            new DeficiencyTransactionLog {
                Session = Session,
                ChartID = ChartID,
                DocumentID = DocumentID,
                Action = DeficiencyTransactionLogAction.Delete
            }.Save();
        }

        /// <summary>
        /// Deletes the ChartXDocument entity for the given document in the db.
        /// </summary>
        /// <param name="session">Session passed into this method. Cannot be null.</param>
        /// <param name="documentID">ID of the document. Cannot be zero.</param>
        public static void Delete(Session session, long documentID) {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            ChartXItemData data = da.GetChartXItemDataForDocument(documentID);
            if (data != null) {
                // Does nothing when the document has no chart link, so deleting a document that
                // was never linked is not an error.
                data.Delete();
            }
        }

        /// <summary>
        /// Removes the given docID as the related document for any cxid records for the given docID
        /// </summary>
        /// <param name="session">Session the docID was found in</param>
        /// <param name="documentID">we're removing as the related doc</param>
        public static void RemoveAsRelatedDocument(Session session, long documentID) {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            da.RemoveAsRelatedDocument(documentID);
        }

        /// <summary>
        /// Gets the ChartXDocument entity for the given document from the database
        /// </summary>
        /// <param name="session">Session passed into this method</param>
        /// <param name="documentID">ID of the document</param>
        /// <returns><see cref="ChartXItemData"/> object from database</returns>
        public static ChartXItemData GetChartXItemDataForDocument(Session session, long documentID) {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            return da.GetChartXItemDataForDocument(documentID);
        }

        /// <summary>
        /// Inserts this instance
        /// </summary>
        public new void Insert() {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(this.Session);
            da.Insert(this);
        }

        /// <summary>
        /// Saves the <see cref="ChartXItemData"/> instance
        /// </summary>
        public new void Save() {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(this.Session);
            da.Save(this);
        }

        /// <summary>
        /// Updates the overall Analysis Status for all instances of ChartXItemData with given chartID
        /// </summary>
        /// <param name="session">Session passed into this method</param>
        /// <param name="chartID">Update all instances with this ChartID</param>
        /// <param name="analysisStatus">Selected analysis status</param>
        public static void UpdateAnalysisStatusForChart(
            Session session,
            long chartID,
            ChartXItemDataAnalysisStatus analysisStatus) {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            da.UpdateAnalysisStatusForChart(chartID, analysisStatus);
        }

        /// <summary>
        /// Sets up one-time navigation to show this document within a different document in
        /// the viewer without loading a new DocumentXpress page
        /// </summary>
        /// <param name="relatedDocID">OnBase document we're viewing</param>
        /// <param name="relatedPageID">Page of that document we're viewing</param>
        public void SetRelatedDocument(long relatedDocID, long relatedPageID) {
            RelatedDocumentID = relatedDocID;
            RelatedPageID = relatedPageID;
            // Persists immediately. GetRelatedDocuments reads these values back to decide between
            // the one-time related document and the primary documents.
            Save();
        }

        /// <summary>
        /// Gets a list of IDs for all documents responsible for the creation of this document.
        /// </summary>
        /// <returns><see cref="MedicalRecordsDocumentList"/></returns>
        public MedicalRecordsDocumentList GetRelatedDocuments() {
            //Check to see if there's a one-time navigation call to show this in another document
            bool hasRelatedDocument = false;
            // Any positive RelatedDocumentID means a one-time navigation is pending. 0 or a
            // negative value falls back to the primary documents.
            if (RelatedDocumentID > 0) {
                hasRelatedDocument = true;
            }

            //Go get the data from storage
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(this.Session);
            MedicalRecordsDocumentList docs = new MedicalRecordsDocumentList();
            if (hasRelatedDocument) {
                MedicalRecordsDocument relatedDocument = MedicalRecordsDocument.GetDocument(Session, RelatedDocumentID);
                // The page to show is carried on the document itself so the viewer opens at that
                // page.
                relatedDocument.PageID = RelatedPageID;
                docs.Add(relatedDocument);
            } else {
                docs = da.GetPrimaryDocuments(DocumentID);
            }

            //Filter down to only approved doc types
            MedicalRecordsDocumentList approvedDocs = new MedicalRecordsDocumentList();
            // Preferences and the chart are loaded only when there is something to filter. An
            // empty input returns an empty list without touching the chart.
            if (docs.Count > 0) {
                // Access rules are resolved per facility, so the chart's facility decides which
                // document types are visible.
                UIPreference preference = UIPreference.GetUIPreferences(Session.DataSourceName).FindForFacilityID(Chart.FacilityNumber);
                // Only documents whose type is not inaccessible to the session user are kept.
                approvedDocs.AddRange(docs.Where(d => !UITabXDocumentType.IsDocumentTypeInaccessibleToUser(Session, preference, d.DocumentTypeID)));
            }
            return approvedDocs;
        }

        /// <summary>
        /// Gets all ChartXItemData Entities from the database for a given chart
        /// </summary>
        internal static ChartXItemDataList GetChartXItemDataForChart(Session session, long chartID) {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            return da.GetChartXItemDataForChart(chartID);
        }

        internal static ChartXItemDataList GetChartXItemDataForDocIDs(Session session, IEnumerable<long> docIDs) {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            return da.GetChartXItemDataForDocIDs(docIDs);
        }

        internal static MedicalRecordsDocumentList GetChartDocumentsForTreeView(Chart chart) {
            return GetChartDocumentsForTreeView(chart.Session, chart.ID, CodingFilterType.None);
        }

        /// <summary>
        /// Fetches Chart documents (document types that are attached to a chart) specifically for the MyDox tree view. This method abstracts away logic
        /// to perform security checks against the user.
        /// </summary>
        /// <param name="session">Valid Session to perform data retrieval</param>
        /// <param name="chartID">ID of the Chart for fetching documents related to the chart</param>
        /// <param name="codingFiltertype">OPTIONAL - Predetermined situations to filter down the set of documents returned</param>
        /// <returns>ALL documents that are associated with the given chart and the user is authorized to see</returns>
        internal static MedicalRecordsDocumentList GetChartDocumentsForTreeView(Session session, long chartID, CodingFilterType codingFiltertype) {
            Guard.VerifyArgumentNotNull(session, "session");
            // A chart ID of 0 is rejected before any data access.
            Guard.VerifyArgumentNotZero(chartID, "chartID");
            var da = new ChartXItemDataDataAccess(session);
            // Get all documents related to the chart
            var documents = da.GetChartDocumentsForTreeView(chartID, codingFiltertype);
            var chart = Meldanix.Core.MedicalRecords.Chart.FromId(session, chartID);
            // Perform security check against those documents
            var preference = UIPreference.GetUIPreferences(session.DataSourceName).FindForFacilityID(chart.FacilityNumber);
            // Returns the set of document type IDs this user may see under the facility's
            // preference, or null when the facility has no preference and no filtering applies.
            var securelyFilteredDocuments = preference != null ? UIPreference.GetAuthorizedDocumentTypes(session, preference.ID, session.User.ID) : null;
            var returnDocuments = new MedicalRecordsDocumentList();
            // Filter the documents and add the approved ones to the return set of documents
            returnDocuments.AddRange(documents.Where(a => securelyFilteredDocuments == null || securelyFilteredDocuments.Contains(a.DocumentTypeID)));
            returnDocuments.AddRange(MedicalRecordsDocument.GetPatientDocuments(chart));
            return returnDocuments;
        }
        /// <returns>Distinct set of document type that attached to one or more of the provided chart ids</returns>
        public static IEnumerable<long> GetDistinctDocumentTypeIDsForCharts(Session session, IEnumerable<long> chartIDs) {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            return da.GetDistinctDocumentTypeIDsForCharts(chartIDs);
        }

        /// <summary>
        /// Update the seq_nums for cxid records for given chart and list of document ids
        /// According to their order in the list of ids
        /// </summary>
        /// <param name="chartID">chart id used to update relationship between cxid records</param>
        /// <param name="documentIDs">list of document ids in the order we want for seq_nums</param>
        public static void UpdateSequenceNumbersForChart(Session session, long chartID, List<long> documentIDs) {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            // Have to get a new list of the ids in the order we want for seq_nums before updating
            Dictionary<long, long> dic = GetReOrderedDocSequenceNums(documentIDs);
            foreach (long docId in documentIDs) {
                long seqnum = dic[docId];
                // Each document is updated separately, in list order.
                da.UpdateSeqnumForChartDocument(seqnum, chartID, docId);
            }
        }

        /// <summary>
        /// Get all documents for chart ids specified, even if the document is not
        /// in the chartXitem table.
        /// </summary>
        /// <param name="chartIDs">chart ids used for matching documents</param>
        public static MedicalRecordsDocumentList GetAllDocumentsForCharts(Session session, IEnumerable<long> chartIDs, out List<long> patientDocumentIDs) {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            MedicalRecordsDocumentList cxdDocs = new MedicalRecordsDocumentList();
            patientDocumentIDs = new List<long>();

            //Get all of the chart docs based on the provided chart ids
            if (chartIDs.Count() > 0) {
                // With no chart IDs the method returns early, and patientDocumentIDs stays as an
                // empty list.
                cxdDocs = da.GetAllDocumentsForCharts(chartIDs);
            } else {
                //If for some strange reason someone has the ability to print the chart, but there are no charts, return here.
                //  No need to run through logic below.
                return new MedicalRecordsDocumentList();
            }

            //Instantiate a bunch of lists
            MedicalRecordsDocumentList combinedDocs = new MedicalRecordsDocumentList();
            MedicalRecordsDocumentList returnList = new MedicalRecordsDocumentList();
            HashSet<long> facilityIDs = new HashSet<long>(); // Use HashSet because it takes less overhead to check if a value already exists

            //Get all charts, get the facilities, add the patient docs, and create a group of doc/facility pairs
            ChartList charts = Chart.GetChartsNoMRControlSys(session, chartIDs);
            // Charts with facility number 0 contribute no facility; their chart documents are
            // added without filtering after the loop below.
            facilityIDs.AddRange(
                charts
                    .Where(a => a.FacilityNumber != 0)
                    .Convert(a => a.Facility.ID)
            );
            foreach (Chart chart in charts) {
                MedicalRecordsDocumentList patientDocs = MedicalRecordsDocument.GetPatientDocuments(chart);
                patientDocs.Action(d => {
                    // Patient documents are tagged with the chart's MPI and MR number so callers
                    // can tell which chart each one came from.
                    d.MPIID = chart.MPIID;
                    d.MedRecNumID = chart.MRNumber;
                });
                combinedDocs.AddRange(patientDocs);
                // The out list records which results are patient documents, as opposed to
                // chart-linked ones.
                patientDocumentIDs.AddRange(patientDocs.Convert(a => a.ID));
            }

            //Filter the cxdDocs based on doc/facility pairs.  Do this becasue we don't want to pull all
            //authorized document types just incase a facility has security rules that no one has access to
            //but they're the only ones with access to a facility (imagine we have a facility that has 0 access
            //because we use it for ATTACHED_DOCUMENT_ONLY reasons)
            IEnumerable<long> authorizedDocumentTypes = DocumentType.GetDocumentTypes(session).Convert(a => a.ID);
            foreach (long facilityID in facilityIDs) {
                // Preferences are looked up per facility, because authorization differs by
                // facility.
                UIPreference preference = UIPreference.GetUIPreferences(session.DataSourceName).FindForFacilityID(facilityID);
                IEnumerable<long> chartsForFacility = charts.Where(a => a.FacilityNumber == facilityID).Convert(a => a.ID);
                // Narrows the chart documents to those on charts belonging to this facility.
                IEnumerable<MedicalRecordsDocument> docsForFacility = cxdDocs.Where(a => chartsForFacility.Contains(a.ChartID));
                //Get authorized doc types for this facility
                if (preference != null) {
                    List<long> authorizedDocTypesForFacility = UIPreference.GetAuthorizedDocumentTypes(session, preference.ID, session.User.ID);
                    // Using Linq Concat rather than AddRange since we don't want to modify the list types
                    authorizedDocumentTypes = authorizedDocumentTypes.Concat(authorizedDocTypesForFacility).Distinct();
                    // Add the results of any authorized document types for facilities to the combined list
                    combinedDocs.AddRange(docsForFacility.Where(a => authorizedDocTypesForFacility.Contains(a.DocumentTypeID)));
                } else { //When dealing with charts with no facility, preferences wouldn't be found so we determined no filtering is needed
                    // Adds this facility's chart documents without filtering.
                    combinedDocs.AddRange(docsForFacility);
                }
            }
            IEnumerable<long> chartsWithoutFacility = charts.Where(a => a.FacilityNumber == 0).Convert(a => a.ID);
            combinedDocs.AddRange(cxdDocs.Where(a => chartsWithoutFacility.Contains(a.ChartID)));

            //Return distinct list of docs - similar process to that of bookmarks
            returnList.AddRange(
                combinedDocs.GroupBy(x => x.ID)
                    .Select(x => x.First())
            );
            return returnList;
        }

        internal static bool ChartsIncludeInaccessibleDocsForROI(Session session, IEnumerable<long> chartIDs, IEnumerable<long> docTypeIDs) {
            IList<long> docTypeIDList = docTypeIDs.ToList();
            IList<long> chartIdList = chartIDs.ToList();
            // An empty chart list means nothing is inaccessible.
            if (chartIdList.Count() == 0) {
                return false;
            }

            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            IList<MedicalRecordsDocument> docs = da.GetAllDocumentsForCharts(chartIdList);
            // Only documents of the requested types are checked.
            docs = docs.Where(d => docTypeIDList.Contains(d.DocumentTypeID)).ToList();
            return DocListIncludesInaccessibleDocsForROI(session, docs, chartIdList);
        }
        internal static bool DocListIncludesInaccessibleDocsForROI(Session session, IEnumerable<IROIDocumentValidationData> docs, IEnumerable<long> chartIDList = null) {
            if (chartIDList == null) {
                // When no chart list is given, it is taken from the documents, ignoring chart IDs
                // of 0 or below.
                chartIDList = docs.Where(d => d.ChartID > 0).Select(d => d.ChartID).Distinct();
            }

            //Filter  based on doc/facility/role pairs.  Do this becasue we don't want to pull all
            //authorized document types just incase a facility has security rules that no one has access to
            //but they're the only ones with access to a facility (imagine we have a facility that has 0 access
            //because we use it for ATTACHED_DOCUMENT_ONLY reasons)
            ChartList charts = Meldanix.Core.MedicalRecords.Chart.GetChartsNoMRControlSys(session, chartIDList);
            HashSet<long> facilityIDs = new HashSet<long>(); // Use HashSet because it takes less overhead to check if a value already exists
            facilityIDs.AddRange(
                charts
                    .Where(a => a.FacilityNumber != 0)
                    .Convert(a => a.Facility.ID)
            );
            // Starts from all document types, and types accumulate across facilities. The count
            // comparison below uses each facility's own authorized types.
            IEnumerable<long> authorizedDocumentTypes = DocumentType.GetDocumentTypes(session).Convert(a => a.ID);
            foreach (long facilityID in facilityIDs) {
                UIPreference preference = UIPreference.GetUIPreferences(session.DataSourceName).FindForFacilityID(facilityID);
                if (preference == null) {
                    continue;
                }
                IList<long> chartsForFacility = charts.Where(a => a.Facility.ID == facilityID).Select(a => a.ID).ToList();
                //Get authorized doc types for this facility
                List<long> authorizedDocTypesForFacility = UIPreference.GetAuthorizedDocumentTypes(session, preference.ID, session.User.ID);
                // Using Linq Concat rather than AddRange since we don't want to modify the list types
                authorizedDocumentTypes = authorizedDocumentTypes.Concat(authorizedDocTypesForFacility).Distinct();
                List<IROIDocumentValidationData> docsForFacilityByChart = docs.Where(a => chartsForFacility.Contains(a.ChartID)).ToList();
                int cnt = docsForFacilityByChart.Count();
                int cntFiltered = docsForFacilityByChart.Where(a => authorizedDocTypesForFacility.Contains(a.DocumentTypeID)).Count();
                // Any difference in count means at least one document of this facility has an
                // unauthorized type. The method stops at the first such facility.
                if (cnt != cntFiltered) {
                    return true;
                }
            }
            return false;
        }
        internal static bool Exists(Session session, long chartID, long documentID) {
            return new ChartXItemDataDataAccess(session).Exists(chartID, documentID);
        }

        /// <summary>
        /// Get all documents for document IDs specified, even if the document isn't in the chartXitem table.
        /// </summary>
        /// <param name="documentIDs">document ids used for matching documents</param>
        /// <param name="patientDocumentIDs">out list of document IDs of all the documents in the result list that this method determined to be patient documents</param>
        public static MedicalRecordsDocumentList GetChartXItemDataForDocIDList(Session session, IEnumerable<long> documentIDs, out List<long> patientDocumentIDs) {
            ChartXItemDataDataAccess da = new ChartXItemDataDataAccess(session);
            MedicalRecordsDocumentList cxdDocs = new MedicalRecordsDocumentList();
            //Get all of the chart docs based on the provided document ids
            if (documentIDs.Count() > 0) {
                cxdDocs = da.GetChartXItemDataForDocIDList(documentIDs);
            }
            //Try to get any patient master documents
            patientDocumentIDs = new List<long>();
            // The master patient index is configured as a custom query ID. If it is not found, no
            // patient documents are added.
            long mpiCustomQueryNum = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).MasterPatientIndexCustomQueryID;
            CustomQuery masterPatientIndexCustomQuery = CustomQuery.GetCustomQueries(session, CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate).Find(mpiCustomQueryNum);
            DocumentTypeList masterPatientIndexDocTypes = null;
            if (masterPatientIndexCustomQuery != null) {
                masterPatientIndexDocTypes = masterPatientIndexCustomQuery.GetDocumentTypes();

                // Only IDs with no chart link are checked as possible patient master documents.
                IEnumerable<long> idsMissing = documentIDs.Except(cxdDocs.Convert(a => a.ID));
                foreach (long missingID in idsMissing) {
                    Meldanix.Core.Document docCheck = Meldanix.Core.Document.FromID(session, missingID);
                    if (docCheck != null && masterPatientIndexDocTypes != null) {
                        // A missing document is included only when its type belongs to the MPI
                        // query's document types.
                        if (masterPatientIndexDocTypes.Convert(a => a.ID).Contains(docCheck.DocumentTypeID)) {
                            cxdDocs.Add(MedicalRecordsDocument.GetDocument(session, missingID));
                            patientDocumentIDs.Add(missingID);
                        }
                    }
                }
            }
            return cxdDocs;
        }
        /// <summary>
        /// Creates a dictionary of ordered seq_nums keyed on document id
        /// </summary>
        /// <param name="documentIDs">List of ids for documents</param>
        /// <returns>dictionary with ordered seq_nums and their doc id as key</returns>
        private static Dictionary<long, long> GetReOrderedDocSequenceNums(List<long> documentIDs) {
            Dictionary<long, long> changedDocSeq = new Dictionary<long, long>();
            // Sequence numbers start at 1. A duplicate document ID makes Dictionary.Add throw
            // before any update is made.
            for (int x = 1; x <= documentIDs.Count; x++) {
                changedDocSeq.Add(documentIDs[x - 1], x);
            }
            return changedDocSeq;
        }
    }
}
