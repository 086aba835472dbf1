/*
 * Attaches a document to a patient record and a chart, or files it as orphaned or chartless, based
 * on the identifier keywords it carries. Each public entry point goes through attachDocument. That
 * path clears the per-attempt state and filters on the current or previous document type and the
 * attachment settings. It then takes a per-document lock, attaches the patient first and then the
 * chart, reconciles keyword-driven confidentiality codes, and hands the outcome to the injected
 * failure or success handler. The private helpers share instance fields: hasDocumentBeenAttached
 * and loadDocumentInformation fill them, and the patient and chart steps read them, so that order
 * of calls must hold. The nested lock manager retries the lock for about a second and queues the
 * document for a later pass when locking or unlocking fails.
 */
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Diagnostics;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Audit;
using static Meldanix.Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Core.Healthcare;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    /// Handles Previously Indexed and Attaching Document within a Medical Folder Process.
    /// </summary>
    public class DocumentAttachment : IMedDocumentAttachment
    {
        /// <summary>
        /// Number of seconds, measured from the lock's recorded time to the data source clock,
        /// after which attachDocumentInternal queues the document again once it has unlocked. For
        /// example, a lock taken 12 seconds earlier gives 12 &gt;= 10, so the document is added to
        /// the processing queue unless the unlock step already queued it.
        /// </summary>
        private readonly int LOCK_TIMEOUT_SECONDS = 10;

        //MPI
        private ChartXItemData _chartXItemData;
        /// <summary>
        /// Existing link rows between the document and a patient, and (on the line above) a chart.
        /// They are loaded by hasDocumentBeenAttached or loadDocumentInformation. A null value
        /// means no row was found, and later steps use that to choose between updating the row and
        /// inserting a new one.
        /// </summary>
        private MPIXItemData _mpiXItemData;

        //Objects about to be attached to
        private MasterPatientIndex _mpi;
        /// <summary>
        /// Patient records resolved from the document's keywords in loadDocumentInformation. The
        /// medical record is looked up only when no master patient index match was found, so at
        /// most one of the two is set per attempt.
        /// </summary>
        private MedicalRecord _medrec;
        /// <summary>
        /// Set only by addDocumentToChart and passed to the success handler. It stays null when the
        /// document went to chartless or is not chart level.
        /// </summary>
        private Chart _chart;

        //Clinical Metadata
        private ClinicalMetadata _clinicalMetaData;

        //Keywords
        private MedicalSystemSettings _mss;
        /// <summary>
        /// External identifiers built from the document's keywords in loadDocumentInformation and
        /// handed to the failure handler. ResetState does not clear them; each attempt that reaches
        /// loadDocumentInformation overwrites them.
        /// </summary>
        private MasterPatientIndexExternalIdentifier _mpiExternalID;
        private MedRecExternalIdentifier _mrnExternalID;
        private ChartExternalIdentifier _chartExternalID;

        /// <summary>
        /// Chooses how strictly an attempt runs. CustomSource skips the index/commit settings check
        /// in attachDocumentInternal and makes lock-queue entries carry the force flag.
        /// ExistingDocument must pass canPerformAttachment unless the document already has a link
        /// or orphan/chartless row.
        /// </summary>
        private enum DocumentSource
        {
            Unknown = 0,
            ExistingDocument = 2,
            CustomSource = 3
        }

        //dependency injection
        private readonly IMedicalDocumentAttachmentFailure _attachmentFailHandler;
        /// <summary>
        /// Outcome handlers and the source of patient, record and chart lookups. The internal
        /// constructor lets callers replace them.
        /// </summary>
        private readonly IDocAttachSuccess _onSuccess;
        private readonly IPatientRecordProvider _patientProvider;

        /// <summary>
        /// Default wiring: failures and successes go to no-op handlers, and lookups use a
        /// PatientRecordProvider built on the same session.
        /// </summary>
        public DocumentAttachment(Session session) : this(session, new NoOpAttachmentFailure(), new NoOpSuccess(), new PatientRecordProvider(session)) { }

        /// <summary>
        /// Every dependency is checked for null here, which is why attachDocument can call
        /// _onSuccess without checking it.
        /// </summary>
        internal DocumentAttachment(Session session, IMedicalDocumentAttachmentFailure attachmentFailHandler, IDocAttachSuccess attachSuccess, IPatientRecordProvider provider)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(attachmentFailHandler, nameof(attachmentFailHandler));
            Guard.VerifyArgumentNotNull(attachSuccess, nameof(attachSuccess));
            Guard.VerifyArgumentNotNull(provider, nameof(provider));

            Session = session;

            _attachmentFailHandler = attachmentFailHandler;
            _onSuccess = attachSuccess;
            _patientProvider = provider;
        }

        /// <summary>
        /// Removes every chart and patient link for the document without checking its type and
        /// without taking the attachment lock. Passing deleteOnly true leaves its correction tasks
        /// on their current chart instead of moving them to chart 0.
        /// </summary>
        public void UnAttachDocument(Document document)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            TraceLogWriter.Write($"Unattaching document {document.ID}.");

            // The chart side runs before the patient side. Clinical metadata is removed only by
            // the patient step.
            detachChartFromDocument(document, deleteOnly: true);
            detachPatientFromDocument(document);
        }

        /// <summary>
        /// Forces attachment. CustomSource bypasses the attachment-state settings, and any queue
        /// entry made by the lock manager is flagged as forced.
        /// </summary>
        public IDocAttachResults AttachDocumentImmediately(IDocument document)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            TraceLogWriter.Write($"Immediately attaching document {document.ID}.");

            return attachDocument(document as Document, DocumentSource.CustomSource);
        }

        /// <summary>
        /// Attaches under the normal settings rules. After a reindex, properties carries the
        /// previous document type, which lets a document whose type left the medical containers be
        /// detached and lose its confidentiality codes.
        /// </summary>
        public IDocAttachResults AttachExistingDocument(IDocument document, EventManager.DocumentEventProperties properties = null)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            TraceLogWriter.Write($"Attaching Existing document {document.ID}.");

            return attachDocument(document as Document, DocumentSource.ExistingDocument, properties);
        }

        /// <summary>
        /// Tries to get a lock on a document and performs attachment behavior. If the document is already
        /// in process of being attached the document is added to the DocumentAttachmentLockItem list and
        /// will be picked up when the engine is either triggered upon the unlocking of the document or
        /// performs the regularly scheduled interval
        /// </summary>
        /// <param name="document">Document object</param>
        /// <param name="forceAttachment">true if attachment needs to happen right now.</param>
        /// <returns>true if completed attachment. false if item is in the locking queue</returns>
        public bool AttachLockedDocument(Document document, bool forceAttachment)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));

            // When the current type is not in the patient container, the document is fully
            // detached even if its type is still in a chart container. Because deleteOnly is
            // false, its correction tasks are moved to chart 0. If the type still counts as a
            // medical or patient type, all its confidentiality codes are removed. Since properties
            // is null there, the audit rows carry document type ID 0.
            if (!document.DocumentType.IsInMedicalContainer(this.Session.DataSourceName, ClinicalContainerType.Patient))
            {
                TraceLogWriter.Write($"Unattaching document {document.ID}.");

                detachChartFromDocument(document, deleteOnly: false);
                detachPatientFromDocument(document);

                if (document.DocumentType.IsMedicalOrPatientDocumentType(this.Session.DataSourceName))
                {
                    removeReindexedDocumentConfidentialityCodes(document, null, true);
                }
            }
            else
            {
                TraceLogWriter.Write($"Attaching document {document.ID}.");
                // forceAttachment true maps to CustomSource, so the settings check is skipped and
                // any queue entry keeps the force flag.
                attachDocument(document, forceAttachment ? DocumentSource.CustomSource : DocumentSource.ExistingDocument);
            }

            // Returns the negation of the flag copied from the lock manager right after unlocking
            // in attachDocumentInternal. It is false when the unlock failed and the document was
            // queued in DocumentAttachmentLockItem for a later pass.
            return !LockAddedToProcessingQueue;
        }

        private Session Session { get; }

        /// <summary>
        /// Loads the settings for the session's data source once per instance and caches them in
        /// _mss. When none are stored, a new settings object set to external-identifier attachment
        /// mode is used, so later checks such as AttachDocumentAfterIndex and
        /// AllowChartPatientMismatch read that object's values.
        /// </summary>
        private MedicalSystemSettings MedicalSystemSettings
        {
            get
            {
                if (_mss == null)
                {
                    _mss = MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName);
                    if (_mss == null)
                    {
                        _mss = new MedicalSystemSettings();
                        _mss.DocumentAttachmentMode = DocumentAttachmentMode.ExternalMedicalIdentifiers;
                    }
                }
                return _mss;
            }
        }

        /// <summary>
        /// Reset to false by ResetState and copied from the lock manager after the unlock in
        /// attachDocumentInternal.
        /// </summary>
        private bool LockAddedToProcessingQueue { get; set; }

        /// <summary>
        /// Runs one attempt and dispatches the outcome. If either the patient or the chart result
        /// is not conclusive, the failure handler receives the document, the results and the three
        /// identifiers read. Otherwise the success handler is called only when the document was
        /// actually attached, with the resolved patient, record and chart.
        /// </summary>
        private DocAttachResults attachDocument(Document document, DocumentSource source, EventManager.DocumentEventProperties properties = null)
        {
            DocAttachResults results = attachDocumentInternal(document, source, properties);

            TraceLogWriter.Write($"Finished Document attachment for document {document.ID}. WasDocumentAttached: {results.WasDocumentAttached}. PatientAttachmentConclusive: {results.PatientAttachmentConclusive}. ChartAttachmentConclusive: {results.ChartAttachmentConclusive}.");

            if (!results.ChartAttachmentConclusive || !results.PatientAttachmentConclusive)
            {
                if (_attachmentFailHandler != null)
                {
                    _attachmentFailHandler.OnAttachmentFailure(new DocumentKeywordUpdate(document), results, _mpiExternalID, _mrnExternalID, _chartExternalID);
                }
            }
            else if (results.WasDocumentAttached)
            {
                _onSuccess.OnAttachmentSuccess(new DocumentKeywordUpdate(document), _mpi, _medrec, _chart);
            }

            return results;
        }

        /// <summary>
        /// The gates run in a fixed order: relevance by current or previous type, then the
        /// attachment settings for documents with no prior link, then the per-document lock. Links
        /// and codes are changed only after the lock is held.
        /// </summary>
        private DocAttachResults attachDocumentInternal(Document document, DocumentSource source, EventManager.DocumentEventProperties properties = null)
        {
            // Clears the link rows, resolved records and clinical metadata left by a previous call
            // on this instance, so they cannot steer this attempt.
            ResetState();
            if (!doWeCareAboutThisDocument(document, properties))
            {
                TraceLogWriter.Write($"Document {document.ID} is not within a medical container.");
                return new DocAttachResults(DocAttachResults.PatientAttachmentResult.NotPatientLevelDocument, DocAttachResults.ChartAttachmentResult.NotChartLevelDocument);
            }

            // hasDocumentBeenAttached always runs first and may fill _mpiXItemData or
            // _chartXItemData, which loadDocumentInformation then reuses. For example, a
            // never-linked, uncommitted document with only AttachDocumentAfterCommit set is
            // rejected as NotInValidStateToAttemptAttachment when it comes in as ExistingDocument.
            // The same document goes ahead when it comes in as CustomSource.
            if (!hasDocumentBeenAttached(document) && source != DocumentSource.CustomSource && !canPerformAttachment(document))
            {
                TraceLogWriter.Write($"Document {document.ID} has not been previously attached and is not within a valid attachment state.");
                return new DocAttachResults(DocAttachResults.PatientAttachmentResult.NotInValidStateToAttemptAttachment, DocAttachResults.ChartAttachmentResult.NotInValidStateToAttemptAttachment);
            }

            // A medical or patient document type outside the chart and patient containers, with
            // no event properties, is reported as neither patient nor chart level.
            DocAttachResults results = new DocAttachResults(DocAttachResults.PatientAttachmentResult.NotPatientLevelDocument, DocAttachResults.ChartAttachmentResult.NotChartLevelDocument);

            // The using block ensures Dispose runs. If an exception skips the explicit UnlockItem
            // below, Dispose tries the unlock again and queues the document when that fails. The
            // CustomSource flag is passed so that queue entries remember forced attachment.
            using (AttachmentLockManager lockManager = new AttachmentLockManager(Session, source == DocumentSource.CustomSource))
            {
                // TryGetLock retries for about a second and, on failure, adds the document to the
                // processing queue before this method returns the locked result.
                if (!lockManager.TryGetLock(document))
                {
                    TraceLogWriter.Write($"Failed to obtain Medical Attachment Lock on document {document.ID}.");
                    return new DocAttachResults(DocAttachResults.PatientAttachmentResult.DocumentLockedCouldNotAttemptAttachment, DocAttachResults.ChartAttachmentResult.DocumentLockedCouldNotAttemptAttachment);
                }

                // Container membership is read again here, under the lock, rather than reusing the
                // relevance check, which also accepted medical/patient types and previous types.
                bool isInChartContainer = document.DocumentType.IsInMedicalContainer(Session.DataSourceName, ClinicalContainerType.Chart);
                bool isInPatientContainer = document.DocumentType.IsInMedicalContainer(Session.DataSourceName, ClinicalContainerType.Patient);

                // A type in either container gets the full patient-then-chart attachment. A type
                // in neither, after a reindex, has the links its previous type implied removed.
                // Otherwise the default not-patient/not-chart result stands.
                if (isInChartContainer || isInPatientContainer)
                {
                    TraceLogWriter.Write($"Attaching document {document.ID} to medical containers.");
                    results = attemptToAttachDocumentToMedicalContainers(document);
                }
                else if (properties != null)
                {
                    TraceLogWriter.Write($"Document {document.ID} is no longer within a medical container. Removing document attachment.");
                    removeReindexedDocumentFromMedicalContainers(document, properties);
                    results = new DocAttachResults(DocAttachResults.PatientAttachmentResult.NotPatientLevelDocument, DocAttachResults.ChartAttachmentResult.NotChartLevelDocument);
                }

                // Confidentiality codes are handled separately from containers. A medical or
                // patient type has its keyword codes rebuilt. Any other type, after a reindex,
                // loses all codes if its previous type was medical or patient.
                if (document.DocumentType.IsMedicalOrPatientDocumentType(Session.DataSourceName))
                {
                    TraceLogWriter.Write($"Updating confidentiality codes on document {document.ID}.");
                    updateDocumentConfidentialityCodes(document);
                }
                else if (properties != null)
                {
                    removeReindexedDocumentConfidentialityCodes(document, properties, forceConfCodeRemoval: false);
                }

                // The lock time is read before UnlockItem, because a successful unlock clears the
                // lock manager's held item and GetLockTime reads from it.
                DateTime old = lockManager.GetLockTime();
                lockManager.UnlockItem(addToProcessingQueueOnFailure: true);
                // Copied right after unlocking, so the AddToProcessingQueue call below changes
                // only the lock manager's own flag.
                LockAddedToProcessingQueue = lockManager.LockAddedToProcessingQueue;

                // If the lock had been held for at least LOCK_TIMEOUT_SECONDS when this point was
                // reached, and the unlock did not already queue the document, it is queued for
                // another pass.
                if (DataSource.GetDataSourceTime(Session.DataSourceName).Subtract(old).TotalSeconds >= LOCK_TIMEOUT_SECONDS && !LockAddedToProcessingQueue)
                {
                    lockManager.AddToProcessingQueue(document.ID);
                }
            }

            return results;
        }

        /// <summary>
        /// Only per-attempt lookups and the queue flag are cleared. The cached settings and the
        /// three external identifiers stay as they are.
        /// </summary>
        private void ResetState()
        {
            _chartXItemData = null;
            _mpiXItemData = null;
            _mpi = null;
            _medrec = null;
            _chart = null;
            _clinicalMetaData = null;
            LockAddedToProcessingQueue = false;
        }

        /// <summary>
        /// True when the type is in a chart container or is a medical or patient document type.
        /// Membership in the patient container is not itself checked here.
        /// </summary>
        private bool isInAnyMedicalContainer(DocumentType docType)
        {
            Guard.VerifyArgumentNotNull(docType, nameof(docType));
            bool isInChartContainer = docType.IsInMedicalContainer(Session.DataSourceName, ClinicalContainerType.Chart);
            bool isInPatientContainer = docType.IsMedicalOrPatientDocumentType(Session.DataSourceName);
            return isInChartContainer || isInPatientContainer;
        }
        /// <summary>
        /// A document matters if its current type qualifies or, after a reindex, its previous type
        /// did. A previous ID that is null, zero or negative, or that no longer resolves to a type,
        /// makes the document irrelevant.
        /// </summary>
        private bool doWeCareAboutThisDocument(Document document, EventManager.DocumentEventProperties properties)
        {
            if (isInAnyMedicalContainer(document.DocumentType))
            {
                return true;
            }

            if (properties != null && properties.PreviousDocumentTypeID != null && (properties.PreviousDocumentTypeID > 0))
            {
                DocumentType documentType = DocumentType.FromID(Session.DataSourceName, properties.PreviousDocumentTypeID.Value);
                if (documentType != null)
                {
                    return isInAnyMedicalContainer(documentType);
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the patient link, orphan row, chart link and chartless row in that order and
        /// stops at the first hit. When the patient link exists, _chartXItemData is not loaded here
        /// and loadDocumentInformation fetches it later.
        /// </summary>
        private bool hasDocumentBeenAttached(Document document)
        {
            _mpiXItemData = MPIXItemData.FromDocumentID(Session, document.ID);
            if (_mpiXItemData != null)
                return true;

            if (OrphanedMedicalDocument.FromDocumentID(Session, document.ID) != null)
                return true;

            _chartXItemData = ChartXItemData.GetChartXItemDataForDocument(Session, document.ID);
            if (_chartXItemData != null)
                return true;

            if (ChartlessDocument.FromId(Session, document.ID) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Either setting is enough. For example, with AttachDocumentAfterIndex on and a document
        /// status of 0, the result is true whether or not the document is committed. With both
        /// settings off this is always false, so only forced or previously linked documents get
        /// attached.
        /// </summary>
        private bool canPerformAttachment(Document document)
        {
            if (MedicalSystemSettings.AttachDocumentAfterIndex && document.Status == 0)
            {
                return true;
            }

            if (MedicalSystemSettings.AttachDocumentAfterCommit && document.IsCommitted)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Detaches according to the previous type's containers, not the current one. For example,
        /// a previous type that was only in a chart container removes the chart link and keeps the
        /// patient link.
        /// </summary>
        private void removeReindexedDocumentFromMedicalContainers(Document document, EventManager.DocumentEventProperties properties)
        {
            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            if (properties.PreviousDocumentTypeID != null && (properties.PreviousDocumentTypeID > 0))
            {
                DocumentType documentType = DocumentType.FromID(Session.DataSourceName, properties.PreviousDocumentTypeID.Value);
                if (documentType != null)
                {
                    if (documentType.IsInMedicalContainer(Session.DataSourceName, ClinicalContainerType.Chart))
                    {
                        detachChartFromDocument(document, deleteOnly: false);
                    }

                    if (documentType.IsInMedicalContainer(Session.DataSourceName, ClinicalContainerType.Patient))
                    {
                        detachPatientFromDocument(document);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds keyword-driven codes: it snapshots the current non-admin codes, removes them
        /// all, applies one code per matching keyword, and audits the difference. Admin-applied
        /// codes are left out of the removal and the comparison.
        /// </summary>
        private void updateDocumentConfidentialityCodes(Document document)
        {
            var codeXDoc = ConfidentialityCodeXDocument.GetNonAdminAppliedConfidentialityCodesByDocumentID(Session.DataSourceName, document.ID);
            // Code IDs present before removal. They are used to tell newly added codes apart from
            // re-applied ones in the audit.
            var addedCodesXDoc = new HashSet<long>(codeXDoc.Select(cc => cc.ConfidentialityCodeID));
            ConfidentialityCodeXDocument.RemoveNonAdminAppliedConfidentialityCodesFromDocument(Session.DataSourceName, document.ID);

            KeywordTypeList confCodeFieldMappedKeywordTypes = ChartMetaData.GetDocumentConfidentialityCodeFieldMappedKeywordTypes(Session.DataSourceName);
            // With no mapped keyword types, the non-admin codes stay removed. Returning here also
            // skips the removed-code audit below, so no removal rows are written.
            if (confCodeFieldMappedKeywordTypes.Count == 0)
                return;

            HashSet<Tuple<long, long>> attachedCodesRelatedToKeywords = new HashSet<Tuple<long, long>>();
            HashSet<long> appliedCodeIDs = new HashSet<long>();
            CodedEntryList confCodes = CodedEntry.GetCodedEntriesByType(Session.DataSourceName, CodedEntryType.ConfidentialityCode);

            // Each keyword value is normalized and matched case-insensitively against the
            // confidentiality code entries. The first matching entry is used, and values with no
            // match are ignored.
            foreach (Keyword confCodeFieldMappedKeyword in document.GetKeywordsOfType(confCodeFieldMappedKeywordTypes))
            {
                CodedEntry codedEntry = confCodes.FirstOrDefault(code => code.Code.Equals(confCodeFieldMappedKeyword.GetNormalizedString(), StringComparison.OrdinalIgnoreCase));
                if (codedEntry != null)
                {
                    // Applied once per matching keyword, so two keywords with the same value apply
                    // the same code twice. Only the audit sets deduplicate.
                    ConfidentialityCodeXDocument.ApplyConfidentialityCodeForKeyword(Session.DataSourceName, document.ID, codedEntry.ID);
                    appliedCodeIDs.Add(codedEntry.ID);
                    // Only codes absent before this run are audited as added, keyed by code and
                    // keyword type. For example, code 7 present before and re-applied gives no
                    // row, while a new code 9 from keyword type 3 gives the pair (9, 3).
                    if (!addedCodesXDoc.Contains(codedEntry.ID))
                        attachedCodesRelatedToKeywords.Add(new Tuple<long, long>(codedEntry.ID, confCodeFieldMappedKeyword.KeywordType.ID));
                }
            }

            if (attachedCodesRelatedToKeywords.HasItems())
            {
                List<Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem.Added.ByKeyword> auditItems = new List<Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem.Added.ByKeyword>();
                foreach (var addedCode in attachedCodesRelatedToKeywords)
                {
                    var logRow = AuditEntry.NewEntry<Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem.Added.ByKeyword>(Session);
                    logRow.DocumentID = document.ID;
                    logRow.DocumentTypeID = document.DocumentTypeID;
                    logRow.ConfidentialityCodeID = addedCode.Item1;
                    logRow.KeywordTypeID = addedCode.Item2;
                    auditItems.Add(logRow);
                }

                // All added-code rows are saved together in one list call.
                DBAuditBase<mrconfcodelog>.SaveList(auditItems, this.Session.DataSourceName);
            }

            // A previous code counts as removed only if no keyword re-applied it.
            var removedCodes = addedCodesXDoc.Except(appliedCodeIDs);
            // For example, before {7, 8} and applied {7, 9} give removed {8}, while the added set
            // above holds only code 9.
            if (removedCodes.HasItems())
            {
                List<Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem.Removed.ByKeyword> auditItems = new List<Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem.Removed.ByKeyword>();
                foreach (var removedCode in removedCodes)
                {
                    var logRow = AuditEntry.NewEntry<Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem.Removed.ByKeyword>(Session);
                    logRow.DocumentID = document.ID;
                    logRow.DocumentTypeID = document.DocumentTypeID;
                    logRow.ConfidentialityCodeID = removedCode;
                    auditItems.Add(logRow);
                }

                DBAuditBase<mrconfcodelog>.SaveList(auditItems, this.Session.DataSourceName);
            }
        }

        /// <summary>
        /// Removes all codes, admin-applied ones included, when the previous type was a medical or
        /// patient type or when removal is forced. Audit rows carry the previous type ID, or 0 when
        /// removal was forced without a qualifying previous type.
        /// </summary>
        private void removeReindexedDocumentConfidentialityCodes(Document document, EventManager.DocumentEventProperties properties, bool forceConfCodeRemoval)
        {
            long previousDocumentTypeId = 0L;
            if (properties != null)
            {
                if (properties.PreviousDocumentTypeID.HasValue)
                {
                    // The previous type is looked up in the data source's type list. A type that
                    // is missing or no longer medical leaves the ID at 0, so only
                    // forceConfCodeRemoval can trigger removal.
                    DocumentType documentType = DocumentType.GetDocumentTypes(this.Session.DataSourceName).Find(properties.PreviousDocumentTypeID.Value);
                    if (documentType != null && documentType.IsMedicalOrPatientDocumentType(this.Session.DataSourceName))
                    {
                        previousDocumentTypeId = documentType.ID;
                    }
                }
            }

            if (previousDocumentTypeId > 0L || forceConfCodeRemoval)
            {
                IEnumerable<long> confidentialityCodeXDocuments = ConfidentialityCodeXDocument.GetConfidentialityCodesByDocumentID(Session.DataSourceName, document.ID)
                    .Select(cc => cc.ConfidentialityCodeID);

                ConfidentialityCodeXDocument.RemoveAllConfidentialityCodesFromDocument(Session.DataSourceName, document.ID);

                if (confidentialityCodeXDocuments.HasItems())
                {
                    List<Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem.Removed.ByKeyword> auditItems =
                        new List<Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem.Removed.ByKeyword>();
                    foreach (var removedConfidentialityCodeId in confidentialityCodeXDocuments)
                    {
                        var logRow = AuditEntry.NewEntry<Core.MedicalRecords.Audit.ConfidentialityCodes.DocumentLogItem.Removed.ByKeyword>(this.Session);
                        logRow.DocumentID = document.ID;
                        logRow.DocumentTypeID = previousDocumentTypeId;
                        logRow.ConfidentialityCodeID = removedConfidentialityCodeId;
                        auditItems.Add(logRow);
                    }

                    DBAuditBase<mrconfcodelog>.SaveList(auditItems, Session.DataSourceName);
                }
            }
        }

        /// <summary>
        /// Patient attachment comes first. A chart is attached only after a patient match, unless
        /// AllowChartPatientMismatch permits it without one. The clinically relevant date is
        /// updated and saved on every path, using the attached chart or null.
        /// </summary>
        private DocAttachResults attemptToAttachDocumentToMedicalContainers(Document document)
        {
            DocAttachResults.PatientAttachmentResult patientAttachmentResult;
            DocAttachResults.ChartAttachmentResult chartAttachmentResult;
            Chart chart = null;

            // Must run before the steps below, because it fills the link rows, resolved records,
            // identifiers and clinical metadata they read.
            loadDocumentInformation(document);
            if (tryAttachDocumentToPatient(document))
            {
                patientAttachmentResult = DocAttachResults.PatientAttachmentResult.AttachedToPatient;
                TraceLogWriter.Write($"Document {document.ID} attached to patient.");

                (chart, chartAttachmentResult) = attachDocumentToChart(document);
            }
            else
            {
                TraceLogWriter.Write($"Document {document.ID} did not attach to a patient.");
                patientAttachmentResult = DocAttachResults.PatientAttachmentResult.OrphanedDocs;
                // A failed patient match deletes any patient link and records the document as an
                // orphan before the chart step.
                addOrphanedPatientDocument(document);

                if (MedicalSystemSettings.AllowChartPatientMismatch)
                {
                    (chart, chartAttachmentResult) = attachDocumentToChart(document);
                }
                else
                {
                    // Without a patient and without the mismatch setting, the chart identifier is
                    // never resolved to a chart. The document goes to chartless, or is reported as
                    // not chart level.
                    chartAttachmentResult = attemptSendDocumentToChartless(document);
                }
            }

            TraceLogWriter.Write($"Updating clinically relevant date on document {document.ID}.");
            // The chart is null whenever no chart was attached, including chartless and
            // chart-optional outcomes.
            _clinicalMetaData.UpdateRelevantDate(document, chart);
            _clinicalMetaData.Save();

            return new DocAttachResults(patientAttachmentResult, chartAttachmentResult);
        }

        /// <summary>
        /// The master patient index identifier is resolved first. The medical record number is
        /// looked up only when that produced no patient, and the chart identifier is built here but
        /// resolved later in attachDocumentToChart.
        /// </summary>
        private void loadDocumentInformation(Document document)
        {
            if (_mpiXItemData == null)
            {
                _mpiXItemData = MPIXItemData.FromDocumentID(Session, document.ID);
            }

            if (_chartXItemData == null)
            {
                _chartXItemData = ChartXItemData.GetChartXItemDataForDocument(Session, document.ID);
            }

            // Requests the document's keywords of the MPI, MRN and chart identifier types before
            // the three identifiers are built below.
            loadKeywordsForDocumentAttachment(document);

            ChartMetaData mpiMetaData = ChartMetaData.GetChartMetaData(Session.DataSourceName)[ChartMetaDataType.MasterPatientIndex];
            _mpiExternalID = new MasterPatientIndexExternalIdentifier(new LoadExternalIDsFromDocument(mpiMetaData, document, Session));
            if (_mpiExternalID.IsValidID())
            {
                _mpi = _patientProvider.FromMasterPatientIndexNumber(_mpiExternalID);
            }

            ChartMetaData mrnMetaData = ChartMetaData.GetChartMetaData(Session.DataSourceName)[ChartMetaDataType.MedRec];
            _mrnExternalID = new MedRecExternalIdentifier(new LoadExternalIDsFromDocument(mrnMetaData, document, Session));
            if (_mpi == null && _mrnExternalID.IsValidID())
            {
                _medrec = _patientProvider.FromMedicalRecordNumber(_mrnExternalID);
            }

            ChartMetaData chartIdMetaData = ChartMetaData.GetChartMetaData(Session.DataSourceName)[ChartMetaDataType.ChartID];
            _chartExternalID = new ChartExternalIdentifier(new LoadExternalIDsFromDocument(chartIdMetaData, document, Session));

            // Existing clinical metadata is reused. Otherwise a new unsaved object bound to this
            // document is created, and attemptToAttachDocumentToMedicalContainers saves it.
            _clinicalMetaData = ClinicalMetadata.FromDocumentID(Session, document.ID);
            if (_clinicalMetaData == null)
            {
                _clinicalMetaData = new ClinicalMetadata(Session);
                _clinicalMetaData.DocumentID = document.ID;
            }
        }

        /// <summary>
        /// Any orphan row is deleted first, so a successful match leaves none; the failure path
        /// adds it back. The MRN fallback applies only when the document has no MPI keyword value
        /// at all. A document with an MPI value that matched no patient is not attached, even if
        /// its MRN is valid.
        /// </summary>
        private bool tryAttachDocumentToPatient(Document document)
        {
            OrphanedMedicalDocument.Delete(Session, document.ID);
            bool documentAttachedToPatient = false;

            ChartMetaData mpiMetaData = ChartMetaData.GetChartMetaData(Session.DataSourceName)[ChartMetaDataType.MasterPatientIndex];
            // && binds tighter than ||, so the branch is taken when there is an MPI value, or when
            // assigning authority is used and the document has an assigning authority value.
            if (document.GetKeywordMetaDataValueCount(Session, ChartMetaDataType.MasterPatientIndex) > 0
                || mpiMetaData.UsesAssigningAuthority
                && document.GetKeywordMetaDataAssigningAuthorityValueCount(Session, ChartMetaDataType.MasterPatientIndex) > 0)
            {
                if (_mpi != null)
                {
                    if (mpiMetaData.UsesAssigningAuthority)
                    {
                        TraceLogWriter.Write($"MPI keyword '{_mpi.MasterPatientIndexNumber}' with Assigning Authority '{_mpi.MasterPatientIndexAssigningAuthority}' matched.  Attaching document {document.ID} to patient (MPI {_mpi.ID}).");
                    }
                    else
                    {
                        TraceLogWriter.Write($"MPI keyword '{_mpi.MasterPatientIndexNumber}' matched.  Attaching document {document.ID} to patient (MPI {_mpi.ID}).");
                    }
                    addDocumentToPatient(document, _mpi.ID);
                    documentAttachedToPatient = true;
                }
            }
            else if (_medrec != null)
            {
                if (ChartMetaData.GetChartMetaData(Session.DataSourceName)[ChartMetaDataType.MedRec].UsesAssigningAuthority)
                {
                    TraceLogWriter.Write($"MPI on MRN '{_medrec.MedicalRecordNumber}' with Assigning Authority '{_medrec.MedicalRecordAssigningAuthority}' matched. Attaching document {document.ID} to patient (MPI {_medrec.MasterPatientIndexID}).");
                }
                else
                {
                    TraceLogWriter.Write($"MPI on MRN '{_medrec.MedicalRecordNumber}' matched. Attaching document {document.ID} to patient (MPI {_medrec.MasterPatientIndexID}).");
                }

                addDocumentToPatient(document, _medrec.MasterPatientIndexID);
                documentAttachedToPatient = true;
            }

            if (!documentAttachedToPatient)
            {
                TraceLogWriter.Write($"No MPI or MRN on document {document.ID} was found.");
            }

            return documentAttachedToPatient;
        }

        /// <summary>
        /// An existing link is rewritten, with a new attached date, only when it points to a
        /// different patient; a matching link is left unsaved. Otherwise a new link row is
        /// inserted. Either way _mpiXItemData stays set for the chart step's patient comparison and
        /// for the chartless row.
        /// </summary>
        private void addDocumentToPatient(Document document, long mpiNum)
        {
            if (_mpiXItemData != null)
            {
                if (_mpiXItemData.MPIID != mpiNum)
                {
                    TraceLogWriter.Write($"MPI on document {document.ID} does not match previous MPI.  Updating attachment.");

                    _mpiXItemData.MPIID = mpiNum;
                    _mpiXItemData.AttachedDate = DataSource.GetDataSourceTime(Session.DataSourceName);

                    _mpiXItemData.Save();
                }
            }
            else
            {
                TraceLogWriter.Write($"Adding new MPI attachment entry for document {document.ID}.");
                _mpiXItemData = new MPIXItemData(Session);
                _mpiXItemData.AttachedDate = DataSource.GetDataSourceTime(Session.DataSourceName);
                _mpiXItemData.DocumentID = document.ID;
                _mpiXItemData.MPIID = mpiNum;
                _mpiXItemData.Save();
            }
        }

        /// <summary>
        /// Clearing the field as well as the row means a later chartless row gets no MPIID.
        /// </summary>
        private void addOrphanedPatientDocument(Document document)
        {
            MPIXItemData.Delete(Session, document.ID);
            _mpiXItemData = null;

            TraceLogWriter.Write($"Adding document {document.ID} to orphaned documents.");
            OrphanedMedicalDocument.AddNewRow(Session, ClinicalContainerType.Patient, document.ID);
        }

        /// <summary>
        /// Used when no patient matched and mismatches are not allowed. The chart is never looked
        /// up here, and the validity of the chart identifier only changes the log message.
        /// </summary>
        private DocAttachResults.ChartAttachmentResult attemptSendDocumentToChartless(Document document)
        {
            if (!document.DocumentType.IsInMedicalContainer(Session.DataSourceName, ClinicalContainerType.Chart))
            {
                //if not contained in a chart container, delete any chart attachment record
                detachChartFromDocument(document, deleteOnly: false);
                return DocAttachResults.ChartAttachmentResult.NotChartLevelDocument;
            }

            ChartlessDocument.Delete(Session, document.ID);

            if (!_chartExternalID.IsValidID())
            {
                TraceLogWriter.Write($"Could not find a valid Chart Identifer on document {document.ID}. Adding to chartless documents.");
            }
            else
            {
                TraceLogWriter.Write($"Found Chart Identifer [{_chartExternalID.GetIDForLogging()}] on document {document.ID}. Adding to chartless documents.");
            }
            return addToChartlessDocs(document, _chartExternalID);
        }

        /// <summary>
        /// Returns the attached chart with AttachedToChart, or null with the reason. A type outside
        /// the chart container detaches chart data. Otherwise the document becomes chartless when
        /// the identifier is invalid, when no chart matches, or when the chart belongs to another
        /// patient while mismatches are disallowed.
        /// </summary>
        private (Chart chart, DocAttachResults.ChartAttachmentResult chartAttachmentResult) attachDocumentToChart(Document document)
        {
            if (!document.DocumentType.IsInMedicalContainer(Session.DataSourceName, ClinicalContainerType.Chart))
            {
                //if not contained in a chart container, delete any chart attachment record
                detachChartFromDocument(document, deleteOnly: false);
                return (null, DocAttachResults.ChartAttachmentResult.NotChartLevelDocument);
            }

            ChartlessDocument.Delete(Session, document.ID);

            TraceLogWriter.Write($"Attempting to attach document {document.ID} to chart.");
            if (!_chartExternalID.IsValidID())
            {
                TraceLogWriter.Write($"Could not find valid Chart Identifier on {document.ID}.  Adding to chartless documents.");
                // This path returns addToChartlessDocs's own result, which can be
                // ChartOptionalNotAttached. The two paths below report ChartlessDocs whatever that
                // call decided.
                return (null, addToChartlessDocs(document, _chartExternalID));
            }

            Chart chart = _patientProvider.FromChartIDNumber(_chartExternalID);
            if (chart == null)
            {
                TraceLogWriter.Write($"No charts matched chart keyword.  Adding document {document.ID} to chartless documents.");
                addToChartlessDocs(document, _chartExternalID);
                return (null, DocAttachResults.ChartAttachmentResult.ChartlessDocs);
            }

            // With mismatches disallowed, this is reached only after a patient attach, so
            // _mpiXItemData was set by addDocumentToPatient. For example, a chart on patient 5 and
            // a document linked to patient 6 sends the document to chartless.
            if (!MedicalSystemSettings.AllowChartPatientMismatch && chart.MPIID != _mpiXItemData.MPIID)
            {
                string mpiVal = document.GetKeywordMetaDataValueAsString(Session, ChartMetaDataType.MasterPatientIndex);

                TraceLogWriter.Write($"MPI on chart '{chart.MasterPatientIndexNumber}' did not match MPI keyword '{mpiVal}'.  Adding document {document.ID} to chartless documents.");
                addToChartlessDocs(document, chart.GetExternalMedicalIdentifer(Session));
                return (null, DocAttachResults.ChartAttachmentResult.ChartlessDocs);
            }

            TraceLogWriter.Write($"Adding chart to document {document.ID}.");

            addDocumentToChart(document, chart);
            return (chart, DocAttachResults.ChartAttachmentResult.AttachedToChart);
        }

        /// <summary>
        /// Removes the document's chart link and related-document entries, and moves any correction
        /// tasks, messages and note deficiencies to chart 0. It then inserts a chartless row unless
        /// the document is chart-optional without chart keywords.
        /// </summary>
        private DocAttachResults.ChartAttachmentResult addToChartlessDocs(Document document, IExternalMedicalIdentifier chartID)
        {
            if (_chartXItemData != null)
            {
                // Deficiencies are deleted only when a chart link existed and a licence that uses
                // them is present.
                _chartXItemData.Delete();

                if (Privilege.IsMRMSLicensed(Session) || Privilege.IsSD4ELicensed(Session))
                {
                    deleteDeficiencies(document.ID);
                }
            }
            else
            {
                ChartlessDocument.Delete(Session, document.ID);
            }

            ChartXItemData.RemoveAsRelatedDocument(Session, document.ID);

            if (Privilege.IsMRMSLicensed(Session))
            {
                // Chart 0 here detaches correction tasks from their chart, logging the removal
                // against the old chart.
                assignCorrectionTasksToChart(document, 0);
                ChartMessage.UpdateChartForDocument(Session, document.ID, 0);
                ChartNote.UpdateDocumentDeficiencyChartID(Session, document.ID, 0);
            }

            if (isDocumentEligableForChartlessDocs(document, _clinicalMetaData))
            {
                addChartlessDocumentRow(document);
                return DocAttachResults.ChartAttachmentResult.ChartlessDocs;
            }

            TraceLogWriter.Write($"Document type is configured as Chart Optional.  Document {document.ID} not added to chartless documents.");
            return DocAttachResults.ChartAttachmentResult.ChartOptionalNotAttached;
        }

        /// <summary>
        /// Eligible when neither the chart container link nor the clinical metadata marks the type
        /// as chart optional. Otherwise eligible only when the document has a chart ID keyword
        /// value or an assigning authority value for it. For example, an optional type with neither
        /// value is not added.
        /// </summary>
        private bool isDocumentEligableForChartlessDocs(Document doc, ClinicalMetadata clinicalMetadata)
        {
            ChartMetaData chartIdMetaData = ChartMetaData.GetChartMetaData(Session.DataSourceName)[ChartMetaDataType.ChartID];

            DocumentTypeXContainer medicalContainer = doc.DocumentType.GetMedicalContainer(Session.DataSourceName, ClinicalContainerType.Chart);
            // A missing container link counts as not optional, because only an explicit true
            // passes the null-conditional check.
            if (!(medicalContainer?.IsOptionalForChart == true) && !_clinicalMetaData.IsChartOptional)
            {
                return true;
            }

            if (doc.GetKeywordMetaDataValueCount(Session, ChartMetaDataType.ChartID) >= 1L || doc.GetKeywordMetaDataAssigningAuthorityValueCount(Session, ChartMetaDataType.ChartID) >= 1L)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The chartless row is keyed by document ID, and it carries the patient ID when a patient
        /// link exists.
        /// </summary>
        private void addChartlessDocumentRow(Document document)
        {
            ChartlessDocument chartlessDoc = new ChartlessDocument(Session);
            chartlessDoc.ID = document.ID;
            if (_mpiXItemData != null)
            {
                chartlessDoc.MPIID = _mpiXItemData.MPIID;
            }
            chartlessDoc.Insert();
        }

        /// <summary>
        /// Three cases are handled by the existing link. With no link, a row is inserted. On the
        /// same chart with a new type, only the type is updated; with the same type, the method
        /// returns early. On a different chart, the old link is deleted, the removal is logged, and
        /// staged deficiencies are settled on the old chart first. Note and deficiency moves follow
        /// for control systems that use them.
        /// </summary>
        private void addDocumentToChart(Document document, Chart chart)
        {
            // Set before the early return, so the success handler still receives the chart when
            // nothing changed.
            _chart = chart;

            bool addChartXItemData = true;
            bool isMRMS = chart.MRControlSys.IsMRMS();
            if (isMRMS)
            {
                // Correction tasks are moved to this chart before the same-chart check, so even an
                // unchanged attachment re-saves them.
                assignCorrectionTasksToChart(document, chart.ID);
            }

            //refile - same chart is different doc type - do not process deficiencies or anything like that
            if (_chartXItemData != null)
            {
                long oldChartID = _chartXItemData.ChartID;

                //document is being refiled onto the same chart
                if (chart.ID == _chartXItemData.ChartID)
                {
                    //update document type
                    if (_chartXItemData.DocumentTypeID != document.DocumentTypeID)
                    {
                        _chartXItemData.DocumentTypeID = document.DocumentTypeID;
                        _chartXItemData.Save();
                        // A type-only change updates the existing row in place. The deficiency,
                        // note and message updates and the added-to-chart log below still run.
                        addChartXItemData = false;
                    }
                    else
                    {
                        //no type change, no chart change - skip out
                        return;
                    }
                }
                else
                {
                    oldChartID = _chartXItemData.ChartID;

                    //different chart
                    _chartXItemData.Delete();
                    ChartXItemData.RemoveAsRelatedDocument(this.Session, document.ID);

                    if (oldChartID > 0)
                    {
                        // The removal is logged against the chart ID held by the deleted link row.
                        new DeficiencyTransactionLog(chart.Session, DeficiencyTransactionLogAction.DocumentRemovedFromChart) { ChartID = _chartXItemData.ChartID, DocumentID = document.ID }.Save();
                        if (isMRMS)
                        {
                            // Valid staged deficiencies are created on the old chart first, then
                            // moved with the document's other deficiencies by
                            // updateChartNotesAndDeficiencies below.
                            processStagedDeficiencies(oldChartID, document.ID, document.DocumentTypeID);
                        }
                    }
                }

                // Once a chart link is kept or replaced, any chartless row for the document is
                // removed.
                ChartlessDocument.Delete(Session, document.ID);

                if (isMRMS)
                {
                    updateChartNotesAndDeficiencies(document.ID, chart);
                    HL7ExternalTranscriptionEvent.UpdateChartIDOnChartMove(Session, document.ID, chart.ID);
                    ChartMessage.UpdateChartForDocument(this.Session, document.ID, chart.ID);
                }
            }

            if (addChartXItemData)
            {
                createChartXItemDataRow(document, chart);
            }

            if (isMRMS)
            {
                // Staged deficiencies still pending are created on the new chart, then the
                // add-document correction task is auto-completed.
                processStagedDeficiencies(chart.ID, document.ID, document.DocumentTypeID);
                CorrectionTask.AutoCompleteAddDocumentTask(this.Session, document, chart);
            }

            // Automatic type-based deficiencies and deficiency auto-completion run for either of
            // the two control systems checked here.
            if (isMRMS || chart.MRControlSys.IsEpic())
            {
                addAutoCreateDocumentTypeDeficiencyToDocument(document, chart);
                ChartDeficiency.AutoCompleteDeficiencies(chart, document);
            }
            // This log is written on every path that reaches here, including a same-chart type
            // change.
            new DeficiencyTransactionLog(chart.Session, DeficiencyTransactionLogAction.DocumentAddedToChart) { ChartID = chart.ID, DocumentID = document.ID }.Save();

            // A failing system task is only logged; the attachment already saved stays in place.
            try
            {
                chart.ExecuteSystemTask(document.DocumentTypeID);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, "Could not execute system task for document. configured for document type '" + document.DocumentType.Name + "'(" + document.DocumentTypeID.ToString() + ")");
            }
        }

        /// <summary>
        /// Control systems other than the one checked get the row marked as analysed and coded. The
        /// checked one starts at NotStarted and New, so the row goes through those steps.
        /// </summary>
        private void createChartXItemDataRow(Document document, Chart chart)
        {
            ChartXItemData newChartXItemData = new ChartXItemData(Session);
            newChartXItemData.ChartID = chart.ID;
            newChartXItemData.DocumentID = document.ID;
            newChartXItemData.DocumentTypeID = document.DocumentTypeID;

            if (chart.MRControlSys.IsNotMRMS())
            {
                newChartXItemData.AnalysisStatus = ChartXItemDataAnalysisStatus.Completed;
                newChartXItemData.CodingStatus = ChartXItemDataCodingStatus.Completed;
            }
            else
            {
                newChartXItemData.AnalysisStatus = ChartXItemDataAnalysisStatus.NotStarted;
                newChartXItemData.CodingStatus = ChartXItemDataCodingStatus.New;
            }

            newChartXItemData.Insert();
        }

        /// <summary>
        /// Valid staged entries become pending deficiencies on chartID, mark analysis completion
        /// for their assigned physician and resident, and are then deleted. Invalid entries are
        /// only logged and left in place.
        /// </summary>
        private void processStagedDeficiencies(long chartID, long documentID, long documentTypeID)
        {
            foreach (StagedDocumentDeficiency sd in StagedDocumentDeficiency.GetValidatedStagedDeficiencies(Session, documentID, documentTypeID))
            {
                if (sd.DeficiencyFailureReason != DeficiencyFailureReason.Valid)
                {
                    TraceLogWriter.Write($"The staged deficiency {sd.ID} on document {documentID} is invalid because {sd.DeficiencyFailureReason} and will be orphaned.");
                }
                else
                {
                    DocumentDeficiency d = new DocumentDeficiency();
                    d.Session = Session;
                    d.ChartID = chartID;
                    d.Type = sd.DeficiencyType;
                    d.DeficiencyMessage = sd.DeficiencyMessage;
                    d.DocumentID = sd.DocumentID;
                    d.NoteID = sd.NoteNum;
                    d.PageNumber = sd.PageNum;
                    d.AnalystID = sd.AnalystID;
                    d.DateAdded = sd.DateAdded;
                    d.PhysicianAssignedID = sd.PhysicianAssignedID;
                    d.ResidentAssignedID = sd.ResidentAssignedID;
                    d.ReanalystID = sd.ReanalystID;
                    d.Stat = sd.Stat;
                    d.Status = DeficiencyStatus.Pending;
                    d.Save();

                    if (sd.PhysicianAssignedID > 0)
                    {
                        ChartAnalysis.SetCompletion(Session, chartID, sd.PhysicianAssignedID);
                    }

                    if (sd.ResidentAssignedID > 0)
                    {
                        ChartAnalysis.SetCompletion(Session, chartID, sd.ResidentAssignedID);
                    }

                    sd.Delete();
                }
            }
        }

        /// <summary>
        /// Skipped when the clinical metadata opts out. Failures are logged so the rest of the
        /// chart attachment continues.
        /// </summary>
        private void addAutoCreateDocumentTypeDeficiencyToDocument(Document document, Chart chart)
        {
            try
            {
                if (!_clinicalMetaData.DoNotAddAutoDeficiencies)
                {
                    AutomaticDocumentDeficiencyType.PlaceDeficiencyOnDocument(Session, chart, document);
                }
            }
            catch (Exception exception)
            {
                ErrorViewerWriter.Write(exception);
            }
        }

        /// <summary>
        /// If the type is no longer in a chart container, every task is deleted. Otherwise each
        /// task gets the current type and chartID, and a chart change logs removal and addition and
        /// clears holds. For example, moving from chart 4 to 0 logs the removal and deletes holds
        /// but adds no log entry for the new chart.
        /// </summary>
        private void assignCorrectionTasksToChart(Document document, long chartID)
        {
            foreach (CorrectionTask task in CorrectionTask.GetCorrectionTasksByDocID(Session, document.ID))
            {
                if (!document.DocumentType.IsInMedicalContainer(this.Session.DataSourceName, ClinicalContainerType.Chart))
                {
                    task.Delete();
                    continue;
                }

                long oldChartID = task.ChartID;
                task.DocumentTypeID = document.DocumentType.ID;
                task.ChartID = chartID;
                task.Save();

                if (oldChartID != chartID)
                {
                    if (oldChartID != 0)
                    {
                        new DeficiencyTransactionLog(Session, oldChartID, DeficiencyTransactionLogAction.CorrectionTaskRemovedFromChart) { DocumentID = document.ID, ExtraInfo1 = task.ID }.Save();
                    }

                    ChartHold.DeleteHoldsOnDeleteCorrection(Session, task.ID);

                    if (chartID != 0)
                    {
                        new DeficiencyTransactionLog(Session, chartID, DeficiencyTransactionLogAction.CorrectionTaskAddedToChart) { DocumentID = document.ID, ExtraInfo1 = task.ID }.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Each deficiency has its deletion logged, its chart reassigned and its creation logged,
        /// and its holds deleted, completed ones included. The bulk updates then rewrite the chart
        /// IDs on deficiencies and notes.
        /// </summary>
        private void updateChartNotesAndDeficiencies(long documentID, Chart chart)
        {
            //update deficiencies to new chartID
            foreach (DocumentDeficiency d in Deficiency.GetDocumentDeficiencies(this.Session, documentID))
            {
                d.LogDeleted();
                d.Chart = chart;
                d.LogCreated();

                ChartHold.DeleteHoldsOnDeleteDeficiency(Session, d.ID, deleteCompletedHolds: true);
            }

            Deficiency.UpdateDocumentDeficiencyChartID(Session, documentID, chart.ID);
            ChartNote.UpdateDocumentDeficiencyChartID(Session, documentID, chart.ID);
        }

        private void loadKeywordsForDocumentAttachment(Document doc)
        {
            // Collects the keyword types used by the MPI, MRN and chart ID metadata into one list
            // for a single keyword request.
            KeywordTypeList kwList = new KeywordTypeList();
            var allMetaData = ChartMetaData.GetChartMetaData(doc.Session.DataSourceName);

            ChartMetaData mpiMetaData = allMetaData[ChartMetaDataType.MasterPatientIndex];
            kwList.AddRange(mpiMetaData.GetKeywordsForMetaData(doc.Session.DataSourceName));

            ChartMetaData medrecMetaData = allMetaData[ChartMetaDataType.MedRec];
            kwList.AddRange(medrecMetaData.GetKeywordsForMetaData(doc.Session.DataSourceName));

            ChartMetaData chartIDMetaData = allMetaData[ChartMetaDataType.ChartID];
            kwList.AddRange(chartIDMetaData.GetKeywordsForMetaData(doc.Session.DataSourceName));

            doc.GetKeywordsOfType(kwList);
        }

        /// <summary>
        /// Deletes chart links, related-document entries and chartless rows. Depending on licence,
        /// it also deletes transcription events, messages, burn errors, notes and deficiencies.
        /// deleteOnly true keeps correction tasks where they are instead of moving them to chart 0.
        /// </summary>
        private void detachChartFromDocument(Document document, bool deleteOnly)
        {
            ChartXItemData.Delete(Session, document.ID);
            ChartXItemData.RemoveAsRelatedDocument(Session, document.ID);
            ChartlessDocument.Delete(Session, document.ID);

            if (Privilege.IsMRMSLicensed(Session))
            {
                HL7ExternalTranscriptionEvent.DeleteAllForDocumentID(Session, document.ID);
                ChartMessage.DeleteAllMessagesForDocument(Session, document.ID);

                if (!deleteOnly)
                {
                    //detach corrections
                    assignCorrectionTasksToChart(document, 0);
                }
            }

            if (Privilege.IsMRMSLicensed(Session) || Privilege.IsSD4ELicensed(Session))
            {
                BurnError.DeleteByItemNum(Session, document.ID);
                deleteChartNotesAndDeficiencies(document.ID);
            }
        }

        private void deleteChartNotesAndDeficiencies(long documentID)
        {
            // Deficiencies go first, then every note for the document is deleted.
            deleteDeficiencies(documentID);
            ChartNote.GetAllNotesForDocument(Session, documentID).Action(c => c.Delete());
        }

        /// <summary>
        /// A failure to delete one deficiency is logged and the loop continues with the rest.
        /// </summary>
        private void deleteDeficiencies(long documentID)
        {
            foreach (DocumentDeficiency d in Deficiency.GetDocumentDeficiencies(this.Session, documentID))
            {
                try
                {
                    d.DeleteSigned();
                }
                catch (Exception e)
                {
                    ErrorViewerWriter.Write(e, $"Could not delete document {documentID} deficiency {d.ID}.");
                }
            }
        }

        /// <summary>
        /// Removes the patient link, the orphan row and the clinical metadata for the document.
        /// </summary>
        private void detachPatientFromDocument(Document document)
        {
            MPIXItemData.Delete(Session, document.ID);
            OrphanedMedicalDocument.Delete(Session, document.ID);
            ClinicalMetadata.Delete(Session, document.ID);
        }

        /// <summary>
        /// Holds one document's attachment lock. It retries acquisition for a bounded time and
        /// records the document in DocumentAttachmentLockItem when locking or unlocking fails, with
        /// the force flag given at construction.
        /// </summary>
        internal class AttachmentLockManager : IDisposable
        {
            private LockableItem _lockedItem;
            private bool _isDisposed;
            private bool _forceAttachment;

            /// <summary>
            /// Total retry window in milliseconds. Each wait lasts MAX_LOCK_ATTEMPT_TIME /
            /// LOCK_ATTEMPT_SLEEP_SLICE = 1000 / 50 = 20 ms, giving roughly fifty attempts before
            /// giving up.
            /// </summary>
            private readonly int MAX_LOCK_ATTEMPT_TIME = 1000;
            private readonly int LOCK_ATTEMPT_SLEEP_SLICE = 50;

            internal AttachmentLockManager(Session session)
            {
                Session = session;
                LockManager = new LockManager(session);
            }

            internal AttachmentLockManager(Session session, bool forceAttachment) : this(session)
            {
                _forceAttachment = forceAttachment;
            }

            /// <summary>
            /// Retries the unlock for any lock still held and queues the document if that fails.
            /// After a successful explicit unlock, nothing is held and this does nothing.
            /// </summary>
            public void Dispose()
            {
                if (!_isDisposed)
                {
                    //Unlock item, if exists
                    UnlockItem(addToProcessingQueueOnFailure: true);
                    _isDisposed = true;
                }
            }

            private LockManager LockManager { get; }

            private Session Session { get; }

            public bool LockAddedToProcessingQueue { get; private set; }

            /// <summary>
            /// Both Granted and OutOfDate count as held, so UnlockItem tries to release the lock in
            /// either state.
            /// </summary>
            public bool IsLocked()
            {
                return _lockedItem != null
                    && ((_lockedItem.LockStatus == LockStatus.Granted || _lockedItem.LockStatus == LockStatus.OutOfDate));
            }

            public bool TryGetLock(Document document)
            {
                return TryGetLock(document.ID);
            }

            public bool TryGetLock(long documentID)
            {
                // Callers using this overload always have a failed attempt queued.
                return TryGetLock(documentID, addToProcessingQueueOnFailure: true);
            }

            public bool TryGetLock(long documentID, bool addToProcessingQueueOnFailure)
            {
                return tryGetLock(documentID, addToProcessingQueueOnFailure);
            }

            /// <summary>
            /// Returns true when nothing is held or the release succeeded. On failure the item is
            /// kept, so a later call or Dispose tries again and may queue the document a second
            /// time.
            /// </summary>
            public bool UnlockItem(bool addToProcessingQueueOnFailure)
            {
                if (IsLocked())
                {
                    if (!LockManager.TryUnlock(_lockedItem))
                    {
                        if (addToProcessingQueueOnFailure)
                        {
                            AddToProcessingQueue(_lockedItem.KeyID);
                        }
                        return false;
                    }
                    _lockedItem = null;
                }
                return true;
            }

            /// <summary>
            /// Sets the flag that attachDocumentInternal copies after unlocking; the queue entry
            /// records whether attachment was forced.
            /// </summary>
            public void AddToProcessingQueue(long documentID)
            {
                DocumentAttachmentLockItem.AddDocument(Session, documentID, _forceAttachment);
                LockAddedToProcessingQueue = true;
            }

            /// <summary>
            /// Requires a held lock, because a successful unlock sets _lockedItem to null.
            /// </summary>
            public DateTime GetLockTime()
            {
                return _lockedItem.LockTime;
            }

            private bool tryGetLock(long documentID, bool addToProcessingQueueOnFailure)
            {
                // Cleared on every attempt, so the flag reflects only this acquisition and
                // anything queued after it.
                LockAddedToProcessingQueue = false;

                // The lock key combines the document ID with the DocAttach lock type, so only
                // attachment work on the same document competes for it.
                _lockedItem = new LockableItem(this.Session, new GenericLockKey(documentID, LockType.DocAttach));

                LockableItem oldLock = null;
                bool lockSuccess = false;
                //try locking document up to MAX_LOCK_ATTEMPT_TIME milliseconds.  Only gives up after MAX_LOCK_ATTEMPT_TIME, or when the lock succeeds.
                Stopwatch watch = Stopwatch.StartNew();
                do
                {
                    lockSuccess = LockManager.TryLock(_lockedItem, out oldLock);
                    // No wait is added once the window has passed, so the final failed attempt
                    // ends the loop at once.
                    if (!lockSuccess && watch.ElapsedMilliseconds <= MAX_LOCK_ATTEMPT_TIME)
                    {
                        Thread.Sleep(MAX_LOCK_ATTEMPT_TIME / LOCK_ATTEMPT_SLEEP_SLICE); //sleep for N millisecond slices
                    }
                } while (!lockSuccess && watch.ElapsedMilliseconds <= MAX_LOCK_ATTEMPT_TIME);

                if (lockSuccess == false)
                {
                    if (addToProcessingQueueOnFailure)
                    {
                        AddToProcessingQueue(documentID);
                    }
                    return false;
                }
                // After success the field holds the item returned through oldLock, and IsLocked,
                // UnlockItem and GetLockTime work on that item.
                _lockedItem = oldLock;

                return true;
            }
        }
    }
}
