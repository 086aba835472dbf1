/*
 * Wraps one stored document row (the base container's itemdata) together with its chart link,
 * sequence, analysis and coding status, and the per-user view state declared as virtual columns.
 * The constructors fill these fields from a core Document, a bare itemdata row, or a row joined
 * with chart and user-view rows. Static helpers either hand lookups to DocumentDataAccess or build
 * a DocumentQuery under scoped security overrides and turn its results into MedicalRecordsDocument
 * lists. Instance methods record coding progress through UserDocumentViewStatus, and ChangeDocType
 * checks a requested type against GetDocumentTypesToChangeTo before reindexing the document and
 * updating its chart link.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Each attribute names a private field by string, so renaming _chartID, _sequenceNum,
    /// _analysisStatus, _codingStatus, _lastPageViewed or _viewStatus without updating its
    /// attribute breaks the link. The defaults are 0 for analysis status, 1 for coding status and
    /// -1 for view status.
    /// </summary>
    [VirtualColumn("chtnum", DataType.LONG, Property = "_chartID")]
    [VirtualColumn("seqnum", DataType.LONG, Property = "_sequenceNum")]
    [VirtualColumn("analysisstatus", DataType.LONG, Property = "_analysisStatus", DefaultValue = "0")]
    [VirtualColumn("codingstatus", DataType.LONG, Property = "_codingStatus", DefaultValue = "1")]
    [VirtualColumn("lastpageviewed", DataType.LONG, Property = "_lastPageViewed")]
    [VirtualColumn("viewstatus", DataType.LONG, Property = "_viewStatus", DefaultValue = "-1")]
    public class MedicalRecordsDocument : CoreDataObjectContainerSessionBased<itemdata>, IDataIndexed, ROI.IROIDocumentValidationData
    {
        /// <summary>
        /// Statuses are held as raw longs so the virtual columns can bind to them, and the enum
        /// properties cast on each access.
        /// </summary>
        long _analysisStatus;
        long _lastPageViewed;

        /// <summary>
        /// The cast does no validation, so a stored number with no matching enum member still comes
        /// back as a ChartXItemDataAnalysisStatus value.
        /// </summary>
        public ChartXItemDataAnalysisStatus AnalysisStatus
        {
            get => (ChartXItemDataAnalysisStatus)this._analysisStatus;
            set => this._analysisStatus = (long)value;
        }

        public ChartXItemDataCodingStatus CodingStatus
        {
            get => (ChartXItemDataCodingStatus)this._codingStatus;
            set => this._codingStatus = (long)value;
        }

        /// <summary>
        /// -1 marks a document not yet tied to a chart. The non-chart constructor sets 0 instead,
        /// and the joined-row constructor copies chtnum when a chart row is present.
        /// </summary>
        private long _chartID = -1;

        public long ChartID
        {
            get => this._chartID;
            set => this._chartID = value;
        }

        long _renditionID = -1;

        public long RenditionID
        {
            get => this._renditionID;
            set => this._renditionID = value;
        }

        long _mpiID = -1;

        public long MPIID
        {
            get => this._mpiID;
            set => this._mpiID = value;
        }

        long _mrnID = -1;

        public long MedRecNumID
        {
            get => this._mrnID;
            set => this._mrnID = value;
        }

        /// <summary>
        /// This and the other row-backed properties read and write dataObject directly, so
        /// dataObject must be assigned before any of them is used.
        /// </summary>
        public DateTime DateStored
        {
            get => this.dataObject.datestored;
            private set => this.dataObject.datestored = value;
        }

        public DateTime DocumentDate
        {
            get => this.dataObject.itemdate;
            private set => this.dataObject.itemdate = value;
        }

        public long DocumentTypeID
        {
            get => this.dataObject.itemtypenum;
            set => this.dataObject.itemtypenum = value;
        }

        public string DocumentTypeName
        {
            get
            {
                // Looks up the type list for the session's data source on every read. An unknown
                // type ID gives an empty string rather than null.
                DocumentType? item = DocumentType.GetDocumentTypes(this.Session.DataSourceName).Find(DocumentTypeID);
                if (item == null) return "";
                return item.Name;
            }
        }

        public long ID
        {
            get => this.dataObject.itemnum;
            private set => this.dataObject.itemnum = value;
        }

        public long LastPageViewed
        {
            get
            {
                // A saved page is only reported while the view is in progress. For example, page
                // 12 stored with status PROCESSED reads as 0, and so does the default -1 status.
                if (this.ViewStatus != DocumentViewStatus.IN_PROGRESS)
                {
                    return 0;
                }

                return this._lastPageViewed;
            }
            set => this._lastPageViewed = value;
        }

        public string Name
        {
            get => this.dataObject.itemname;
            private set => this.dataObject.itemname = value;
        }

        public string NameLocalized
        {
            get
            {
                // The core Document is loaded, with a query on each read, only when the document
                // type has a localized auto-name. Otherwise the stored Name is returned as is.
                if (LocalizedConfigItem.GetLocalizedAutoName(this.Session.DataSourceName, ConfigurationItemType.DocumentType, DocumentTypeID) != null)
                {
                    return GetCoreDocument().NameLocalized;
                }

                return Name;
            }
        }

        public long PageID { get; set; }

        long _sequenceNum = -1;

        public long Sequence
        {
            get => this._sequenceNum;
            set => this._sequenceNum = value;
        }

        /// <summary>
        /// Starts as UNCODED, and none of the constructors here change it.
        /// </summary>
        private long _codingStatus = (long)ChartXItemDataCodingStatus.UNCODED;

        /// <summary>
        /// -1 is the same default as the viewstatus virtual column, and it stays in place unless a
        /// user-view row with a positive itemnum is supplied.
        /// </summary>
        private long _viewStatus = -1;
        public DocumentViewStatus ViewStatus
        {
            get => (DocumentViewStatus)this._viewStatus;
            set => this._viewStatus = (long)value;
        }

        public int Row { get; set; }

        public MedicalRecordsDocument() : base()
        {}

        internal MedicalRecordsDocument(Session session, long chartId, Document doc)
        {
            this.SessionObject = session;
            this.ChartID = chartId;
            // The new itemdata has to exist before the setters below run, because each of them
            // writes into dataObject.
            this.dataObject = new itemdata();
            this.DateStored = doc.DateStored;
            this.DocumentDate = doc.DocumentDate;
            this.DocumentTypeID = doc.DocumentTypeID;
            this.Name = doc.Name;
            this.ID = doc.ID;
        }

        internal MedicalRecordsDocument(Session session, long chartId, itemdata itemDataRow)
        {
            // The supplied row becomes the backing row itself, and chart ID comes from the caller
            // because itemdata holds no chart number.
            this.dataObject = itemDataRow;
            this.SessionObject = session;
            this.ChartID = chartId;
        }

        internal MedicalRecordsDocument(Session session, Document doc, long mpiID, long mrnID)
        {
            this.SessionObject = session;
            this.MPIID = mpiID;
            this.MedRecNumID = mrnID;
            // 0 rather than the -1 default identifies a patient document listed outside any chart.
            // The name is taken from NameLocalized, not Name.
            this.ChartID = 0; // default
            this.dataObject = new itemdata();
            this.DateStored = doc.DateStored;
            this.DocumentDate = doc.DocumentDate;
            this.DocumentTypeID = doc.DocumentTypeID;
            this.Name = doc.NameLocalized;
            this.ID = doc.ID;
        }

        internal MedicalRecordsDocument(Session session, itemdata itemDataRow, chartxitemdata chartXItemDataRow, mruserxitemdata mrUserXItemData)
        {
            this.SessionObject = session;
            this.dataObject = itemDataRow;
            // When the chart row is null, the chart ID and sequence keep -1 and the analysis
            // status keeps its field default.
            if (chartXItemDataRow != null)
            {
                this.AnalysisStatus = (ChartXItemDataAnalysisStatus)chartXItemDataRow.analysisstatus;
                this._chartID = chartXItemDataRow.chtnum;
                this._sequenceNum = chartXItemDataRow.seqnum;
            }

            // A user-view row with itemnum 0 or less counts as absent. In that case the view
            // status stays -1, so LastPageViewed reads 0.
            if (mrUserXItemData != null && mrUserXItemData.itemnum > 0)
            {
                this._lastPageViewed = mrUserXItemData.lastpageviewed;
                this._viewStatus = mrUserXItemData.viewstatus;
            }
        }

        internal Document GetCoreDocument()
        {
            // The override applies only inside the using block, so the fetch by ID skips document
            // query security checks and the normal checks return afterward.
            using (Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                return Document.FromID(Session, ID);
            }
        }

        internal string GetChartMetadataValueForDisplay(ChartMetaDataType chartMetadataType)
        {
            Type dataType = chartMetadataType.GetDataType();
            var keywordValue = GetChartMetadataValue(chartMetadataType);
            // Only DOC_DATE yields a DateTime. It is rendered with the current culture's short
            // date pattern "d", and every other value goes through Convert.ToString.
            if (typeof(DateTime) == dataType)
            {
                return ((DateTime)keywordValue).ToString("d");
            }
            else
            {
                return Convert.ToString(keywordValue);
            }
        }
        internal object GetChartMetadataValue(ChartMetaDataType chartMetadataType)
        {
            if (ChartMetaDataType.DOC_TYPE == chartMetadataType)
            {
                return this.DocumentTypeName;
            }
            else if (ChartMetaDataType.DOC_DATE == chartMetadataType)
            {
                return this.DocumentDate;
            }
            else if (ChartMetaDataType.DOC_DESCRIPTION == chartMetadataType)
            {
                return this.Name;
            }
            else
            {
                // Only the three document-level metadata types map to a value. Any other type
                // throws, and so does GetChartMetadataValueForDisplay for it.
                throw new InvalidOperationException(string.Format("Unrecognized ChartMetaDataType {0}", chartMetadataType));
            }
        }

        public static MedicalRecordsDocument GetDocument(Session session, long documentID)
        {
            // Each static lookup creates a new DocumentDataAccess bound to the given session and
            // returns its result unchanged.
            var docAccess = new DocumentDataAccess(session);
            return docAccess.GetDocument(documentID);
        }   

        public static MedicalRecordsDocumentList GetDocuments(Session session, long[] documentIDs)
        {
            var docAccess = new DocumentDataAccess(session);
            return docAccess.GetDocuments(documentIDs);
        }

        public static MedicalRecordsDocumentList GetDocumentsWithStatus(Session session, long[] documentIDs)
        {
            var docAccess = new DocumentDataAccess(session);
            return docAccess.GetDocumentsWithStatus(documentIDs);
        }

        public static MedicalRecordsDocumentList GetDocumentsForViewMRNDocs(Session session, string[] chartIDs, long documentTypeID)
        {
            var docAccess = new DocumentDataAccess(session);
            return docAccess.GetMultipleChartsDocumentsForDocumentType(chartIDs, documentTypeID);
        }

        public static MedicalRecordsDocumentList GetDocumentsForMedicalRecordNumber(Session session, string medicalRecordNumber)
        {
            var docAccess = new DocumentDataAccess(session);
            return docAccess.GetDocumentsForMedicalRecordNumber(medicalRecordNumber);
        }

        public static MedicalRecordsDocumentList GetChartDocumentsForDocumentType(Session session, long chartID, long docTypeID)
        {
            var docAccess = new DocumentDataAccess(session);
            return docAccess.GetChartDocumentsForDocumentType(chartID, docTypeID);
        }

        /// <summary>
        /// Retrieves non-chart patient documents for the provided list of patient IDs.
        /// </summary>
        /// <param name="session">Session context used for data access and document queries.</param>
        /// <param name="patientIds">
        /// Collection of master patient index (MPI) IDs whose non-chart documents should be retrieved.
        /// </param>
        /// <returns>
        /// A <see cref="MedicalRecordsDocumentList"/> containing documents associated with the specified
        /// patient IDs that are not assigned to a chart.
        /// </returns>
        public static MedicalRecordsDocumentList GetNonChartPatientDocuments(Session session, IEnumerable<long> patientIds)
        {
            MedicalRecordsDocumentList documents = new MedicalRecordsDocumentList();
            // All medical records for the whole ID set are loaded once up front. The loop then
            // runs one document query per patient ID, so a repeated ID is queried again and its
            // documents are added twice.
            MedicalRecordList medRecs = MedicalRecord.FromMPIIDList(session, patientIds);
            foreach (var mpiId in patientIds)
            {
                // The overrides are opened and released on each pass, so they cover only the query
                // and its result enumeration.
                using (session.Security.OverrideKeywordSecurityChecks())
                using (session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    DocumentQuery documentQuery = new DocumentQuery(session);
                    documentQuery.AddQueryElement(new NonChartPatientDocumentQueryElement(mpiId));
                    documentQuery.AddDisplayAttribute(DisplayItemAttribute.MRN_ID);
                    using (DocumentResults results = documentQuery.Execute())
                    {
                        foreach (Document doc in results)
                        {
                            long mrnID = 0;
                            // The match is by patient ID only. If a patient has one MRN, every
                            // document gets that MRN's ID. If the patient has none or two, mrnID
                            // stays 0.
                            List<MedicalRecord> mrns = medRecs.Where(m => m.MasterPatientIndexID == mpiId).ToList();
                            if (mrns.Count == 1)
                            {
                                mrnID = mrns[0].ID; // set MRN for each document if there is exactly 1 MRN
                            }

                            MedicalRecordsDocument currentDoc = new MedicalRecordsDocument(session, doc, mpiId, mrnID);
                            documents.Add(currentDoc);
                        }
                    }
                }
            }

            return documents;
        }

        public UserDocumentViewStatus GetViewStatus()
        {
            // Returns null when no view-status record exists, and both callers below rely on that
            // to decide between update and create.
            return UserDocumentViewStatus.GetDocumentViewStatus(this.Session, this.ID);
        }

        public static bool IsTranscription(Session session, long documentID)
        {
            // Loads the whole document just to read its type ID, then asks TranscriptionType
            // whether that type is a transcription type.
            MedicalRecordsDocument document = GetDocument(session, documentID);
            return TranscriptionType.IsTranscription(session, document.DocumentTypeID);
        }

        internal bool IsMedicalRecordDocumentType()
        {
            return MedicalRecordsDocumentType.GetDocumentTypes(Session).Find(DocumentTypeID) != null;
        }

        public void MarkCodingDone()
        {
            // Updates the existing record or, when there is none, creates one for the session
            // user. On an existing record, LastPageViewed is left as it was.
            UserDocumentViewStatus? docStatus = GetViewStatus();

            if (docStatus != null)
            {
                docStatus.ViewStatus = DocumentViewStatus.PROCESSED;
                docStatus.Save();
            }
            else
            {
                docStatus = new UserDocumentViewStatus(this.Session) { UserID = this.Session.User.ID, DocumentID = this.ID, ViewStatus = DocumentViewStatus.PROCESSED };
                docStatus.Save();
            }
        }

        public void UpdateCodingProgress(long pageID)
        {
            // Same update-or-create pattern as MarkCodingDone. Because status becomes IN_PROGRESS,
            // the saved page is what the LastPageViewed getter reports afterward.
            UserDocumentViewStatus? docStatus = GetViewStatus();
            if (docStatus != null)
            {
                docStatus.ViewStatus = DocumentViewStatus.IN_PROGRESS;
                docStatus.LastPageViewed = pageID;
                docStatus.Save();
            }
            else
            {
                docStatus = new UserDocumentViewStatus(this.Session) { UserID = this.Session.User.ID, DocumentID = this.ID, ViewStatus = DocumentViewStatus.IN_PROGRESS, LastPageViewed = pageID };
                docStatus.Save();
            }
        }

        public void MarkDocumentViewEntriesModified()
        {
            UserDocumentViewStatus.MarkDocumentModified(this.Session, this.ID);
        }

        public static DocumentTypeList GetDocumentTypesToChangeTo(Session session, long documentID, out bool isEForm)
        {
            DocumentTypeList candidateDocumentTypes = new DocumentTypeList();
            // The document is loaded outside normal query security so the allowed type list can be
            // worked out for any ID.
            var doc = default(Document);

            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                doc = Document.FromID(session, documentID);
            }

            long documentTypeID = doc.DocumentType.ID;

            var formList = Form.GetAllForms(session.DataSourceName);
            // The current type counts as an e-form when any form shares its ID.
            var isEform = formList.Where(a => a.ID == documentTypeID).Count() > 0;

            var nonMrmEformList = new DocumentTypeList();
            var isNonMrmEform = false;
            // The non-MRM e-form list is loaded only when the type is not already an e-form, so
            // isNonMrmEform stays false for e-forms.
            if (!isEform)
            {
                nonMrmEformList = MedicalRecordsDocumentType.GetNonMrmEFormDocumentTypes(session.DataSourceName);            
                isNonMrmEform = nonMrmEformList.Where(a => a.ID == documentTypeID).Count() > 0;
            }

            var transDocTypes = TranscriptionType.GetEditTransDocumentTypes(session);
            var isTrans = transDocTypes.Find(documentTypeID) != null;
            var dualDeficiencyDocTypes = MedicalRecordsDocumentType.GetDualDeficiencyDocumentTypes(session);
            var isDualDeficiencyType = dualDeficiencyDocTypes.Find(documentTypeID) != null;
            // The out flag is false unless one of the two form branches below sets it.
            isEForm = false;
            // Branches are checked in order, so the first match wins: e-form, then non-MRM e-form,
            // then transcription, then the general non-form list. A type that is both an e-form
            // and a transcription type gets the form list.
            if (isEform)
            {
                var documentTypeList = formList.Select(form => new DocumentType(session.DataSourceName) { ID = form.ID, Name = form.Name }).ToList();
                candidateDocumentTypes.AddRange(documentTypeList);
                isEForm = true;
            }
            else if (isNonMrmEform)
            {
                var documentTypeList = nonMrmEformList.Select(form => new DocumentType(session.DataSourceName) { ID = form.ID, Name = form.Name }).ToList();
                candidateDocumentTypes.AddRange(documentTypeList);
                isEForm = true;
            }
            else if (isTrans)
            {
                // The transcription list object itself is returned, not a new list.
                candidateDocumentTypes = transDocTypes;
            }
            else
            {
                candidateDocumentTypes = MedicalRecordsDocumentType.GetNonFormDocumentTypes(session);
            }

            // Dual-deficiency types are further limited to candidates that are also
            // dual-deficiency types. For example, a dual-deficiency e-form can only change to
            // forms that are on the dual-deficiency list. Intersect also drops repeated entries.
            if (isDualDeficiencyType)
            {
                IEnumerable<DocumentType> intersect = candidateDocumentTypes.Intersect(dualDeficiencyDocTypes);
                DocumentTypeList dualDocResults = new DocumentTypeList();
                dualDocResults.AddRange(intersect.ToList());
                return dualDocResults;
            }

            return candidateDocumentTypes;
        }

        internal static List<Physician> GetResponsiblePhysicians(Session session, Document document)
        {
            List<Physician> physicians = new List<Physician>();

            // All or nothing: if any keyword fails to resolve to a physician, the result is empty.
            // Three keywords with the second one unresolved give an empty list, not one physician.
            foreach (Keyword kw in GetResponsiblePhysicianKeywords(session, document))
            {
                Physician md = Physician.FromResponsiblePhysicianKeyword(session, kw);

                if (md != null)
                {
                    physicians.Add(md);
                }
                else
                {
                    return new List<Physician>();
                }
            }

            return physicians;
        }

        internal static KeywordList GetResponsiblePhysicianKeywords(Session session, Document document)
        {
            KeywordList docKwds = new KeywordList();

            // The keyword type ID comes from chart metadata configuration. If no keyword type is
            // found, an empty list is returned rather than an error.
            KeywordType respDocKT = KeywordType.FromID(session.DataSourceName, Meldanix.Core.MedicalRecords.ChartMetaData.GetResponsiblePhysicianKeywordTypeID(session));

            if (respDocKT != null)
            {

                docKwds.AddRange(document.GetKeywordsOfType(respDocKT));
            }
            return docKwds;
        }

        internal static GenericDataObjectList GetPatientDocumentsGeneric(Chart chart)
        {
            GenericDataObjectList docs = new GenericDataObjectList();
            // Any failure is logged and swallowed, so callers get whatever was collected before
            // the error, possibly an empty list. A null query also gives an empty list.
            try
            {
                var docQuery = getPatientDocumentsQuery(chart);
                if (docQuery != null)
                {
                    using (var results = docQuery.Execute())
                    {
                        foreach (var doc in results)
                        {
                            docs.Add(doc.AsGenericDataObject());
                        }
                    }

                    // sort by document type after its already sorted by other values...
                    // this will preserve the rest of the sorting but is purely visual
                    docs.Sort((left, right) =>
                    {
                        // Convert.ToInt64 turns a null column value into 0, so documents without a
                        // type number sort first.
                        var leftValue = Convert.ToInt64(left["itemtypenum"]);
                        var rightValue = Convert.ToInt64(right["itemtypenum"]);
                        return leftValue.CompareTo(rightValue);
                    });
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
            }
            return docs;
        }

        internal static MedicalRecordsDocumentList GetPatientDocuments(Chart chart)
        {
            MedicalRecordsDocumentList docs = new MedicalRecordsDocumentList();
            try
            {
                // Failures are logged and swallowed as in GetPatientDocumentsGeneric, and the
                // confidentiality filter below still runs on whatever was gathered.
                DocumentQuery docQuery = getPatientDocumentsQuery(chart);
                if (docQuery != null)
                {
                    using DocumentResults results = docQuery.Execute();
                    foreach (Document doc in results)
                    {
                        // This constructor copies the core document's fields into a new row and
                        // sets the chart ID, so these entries have no sequence or status data.
                        var medRecDoc = new MedicalRecordsDocument(chart.Session, chart.ID, doc);

                        docs.Add(medRecDoc);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
            }

            // Confidentiality rules are applied after the list is built and may remove entries
            // from docs.
            MRMConfidentialityHelper.FilterDocuments(chart.Session, docs);

            return docs;
        }

        internal static MedicalRecordsDocumentList GetPatientLevelDocuments(Chart chart)
        {
            // Runs the same patient query in generic form, then reloads the matching IDs through
            // DocumentDataAccess. An empty result becomes an empty ID array.
            GenericDataObjectList docs = GetPatientDocumentsGeneric(chart);

            long[] docIDs = new long[docs.Count];
            for (int i = 0; i < docs.Count; i++)
            {
                GenericDataObject doc = docs[i];
                docIDs[i] = Convert.ToInt64(doc["itemnum"]);
            }

            DocumentDataAccess docAccess = new DocumentDataAccess(chart.Session);
            return docAccess.GetDocuments(docIDs);
        }

        private static DocumentQuery? getPatientDocumentsQuery(Chart chart)
        {
            Session session = chart.Session;

            // The custom query comes from the configured master patient index query ID. When none
            // is found, docQuery stays null and no query is run.
            CustomQuery? customQuery = CustomQuery.GetCustomQueries(session, CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate).Find(getPatientDocQueryID(session.DataSourceName));
            DocumentQuery? docQuery = null;
            if (customQuery != null)
            {
                // A configured query of the wrong type is treated as a setup error and throws. A
                // query with no document types gives null.
                if (customQuery.Type != CustomQueryType.DOCUMENTQUERY)
                {
                    throw new InvalidOperationException(string.Format("Invalid Medical Records Custom Query Type ({0}).", Enum.GetName(typeof(CustomQueryType), customQuery.Type)));
                }
                else if (customQuery.GetDocumentTypes(session).Count == 0)
                {
                    return null;
                }

                docQuery = new DocumentQuery(session);
                docQuery.AddCustomQuery(customQuery);
                addChartMetaDataToDocumentQuery(chart, docQuery, customQuery);
                // If chart metadata added no keywords, the query is dropped rather than run
                // without keyword constraints.
                if (docQuery.QueryKeywords.Count <= 0)
                {
                    docQuery = null;
                }
            }

            var settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);

            if (docQuery != null)
            {
                // Results are sorted by type name first, then by the list sort order configured in
                // the medical system settings.
                docQuery.AddSortAttribute(DisplayItemAttribute.ITEM_TYPE_NAME, DisplayItemOrder.ASCENDING);            
                docQuery.AddDocumentListSortTypeSortAttribute(settings.DocumentListSortOrder);
            }

            return docQuery;
        }

        private static long getPatientDocQueryID(string datasourceName)
        {
            var mrmset = MedicalSystemSettings.GetMedicalSystemSettings(datasourceName);
            // The patient document query is whichever custom query ID is stored as the master
            // patient index query in the data source's settings.
            return mrmset.MasterPatientIndexCustomQueryID;
        }

        private static void addChartMetaDataToDocumentQuery(Chart chart, DocumentQuery docQuery, CustomQuery customQuery)
        {
            // Adds one keyword per keyword type of the custom query, with its value taken from the
            // chart's metadata.
            foreach (KeywordType kwType in customQuery.GetKeywordTypes())
            {
                Keyword kw = ChartMetaData.GetKeywordFromChartMetaData(chart.Session, kwType, chart);
                docQuery.AddKeyword(kw);
            }
        }

        public static void ChangeDocType(Session session, long docID, long docTypeID, out bool attachedToChart)
        {
            // A document that is an incomplete-form deficiency is rejected before anything is
            // loaded or changed.
            if (DocumentDeficiency.IsDocumentAMissingFormDeficiency(session, docID))
            {
                throw new MedicalRecordsIncompleteFormDocumentTypeChangeException(Strings.GetString("STR_RC_CANNOT_CHANGE_INCOMPL_FORM_DOCTYPE"));
            }

            Document document = null;
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                document = Document.FromID(session, docID);
            }

            DocumentType newDocumentType = DocumentType.FromID(session.DataSourceName, docTypeID);
            var isEForm = false;
            // The allowed target list is built from the document's current type, so a target
            // outside that list throws before any reindexing.
            DocumentTypeList possibleDocTypes = GetDocumentTypesToChangeTo(session, docID, out isEForm);
            if (possibleDocTypes.Find(docTypeID) == null)
            {
                throw new MedicalRecordsException("Cannot change document type because the proposed document type change would be incompatible with the current document type.");
            }

            DocumentStorageProperties docProps = new DocumentStorageProperties();
            docProps.DocumentProperties.Document = document;
            docProps.DocumentProperties.DocumentType = newDocumentType;

            // Only the REINDEX privilege check is overridden, and only for the reindex call.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.REINDEX))
            {
                StorageProvider provider = new StorageProvider(session);
                provider.ReindexDocument(docProps);
            }

            // Naming runs after the reindex has given the document its new type.
            document.AutoName();

            ChartXItemDataDataAccess chartXItemDataDA = new ChartXItemDataDataAccess(session);
            ChartXItemData chartXItemData = chartXItemDataDA.GetChartXItemDataForDocument(docID);
            // Documents without a chart link stop here with attachedToChart false. If an exception
            // is thrown earlier, the out value is never set.
            if (chartXItemData == null)
            {
                attachedToChart = false;
                return;
            }

            attachedToChart = true;

            // The chart link keeps its own copy of the document type, so it has to be updated to
            // match the reindexed document.
            chartXItemData.DocumentTypeID = docTypeID;
            chartXItemData.Save();
        }

        internal static bool IsLatestRevisionText(Session session, long documentID)
        {
            // The revision checks load the document under the query security override, and the
            // override ends once the check returns.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Document doc = Document.FromID(session, documentID);
                return doc.IsLatestRevisionDefaultRenditionText();
            }
        }

        internal static bool IsLatestRevisionTextOrHtml(Session session, long documentID)
        {
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Document doc = Document.FromID(session, documentID);
                return doc.IsLatestRevisionDefaultRenditionTextOrHtml();
            }
        }
    }
}
