/*
 * Bridges FHIR requests to the Core document store: it streams a stored rendition, stores a new
 * document from a stream, purges documents by ID, and writes FHIR read, create, update and delete
 * audit entries. Every public method gets its own session from the session provider, so that
 * session's user and security settings govern each lookup. Most failures are reported twice: an
 * issue is recorded through the issue writer, then an OperationOutcomeException with the same
 * message is thrown. Some methods return null or false instead. StoreDocument returns a nested
 * scope whose Dispose purges the new document and audits a failed create unless Commit was called
 * first, so callers must commit before disposing to keep the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.FHIR.DocumentReference.Data;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Core.FHIR.Wrappers.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.DocLock;
using FenteLor;
using Meldanix.Security;
using Microsoft.Owin.Logging;
using Guard = Meldanix.Common.Guard;
using KeywordList = Meldanix.Common.Core.Keywords.KeywordList;

namespace Meldanix.Core.FHIR.Wrappers
{
    /// <summary>
    /// Wrapper for the Core API
    /// </summary>
    public class CoreWrapper : ICoreWrapper
    {
        /// <summary>
        /// Receives every error, critical, informational and verbose issue this class produces;
        /// each call passes _logger along with the message.
        /// </summary>
        private readonly IIssueWriter _issueWriter;
        private readonly ICoreSessionProvider _sessionProvider;
        private readonly IMimeTypeProvider _mimeTypeProvider;
        private readonly IKeywordHandler _keywordHandler;
        private readonly IPurgeDataAccess _purgeDataAccess;
        private readonly IFHIRStorageProvider _fhirStorageProvider;
        private readonly IPermissionUtility _permissionUtility;
        /// <summary>
        /// Kept so each transaction scope created by StoreDocument can build its own logger.
        /// </summary>
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger _logger;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="issueWriter">Instance of IIssueWriter</param>
        /// <param name="sessionProvider">Instance of ICoreSessionProvider</param>
        /// <param name="mimeTypeProvider">Instance of IMimeTypeProvider</param>
        /// <param name="purgeDataAccess">Instance of Purge Data Access</param>
        /// <param name="keywordHandler">Instance of IKeywordHandler</param>
        /// <param name="fhirStorageProvider">Instance of IFHIRStorageProvider</param>
        /// <param name="permissionUtility">Instance of permissionUtility</param>
        /// <param name="loggerFactory">Instance of LoggerFactory</param>
        public CoreWrapper(IIssueWriter issueWriter, ICoreSessionProvider sessionProvider, IMimeTypeProvider mimeTypeProvider, IPurgeDataAccess purgeDataAccess,
            IKeywordHandler keywordHandler, IFHIRStorageProvider fhirStorageProvider, IPermissionUtility permissionUtility, ILoggerFactory loggerFactory)
        {
            Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));
            Guard.VerifyArgumentNotNull(sessionProvider, nameof(sessionProvider));
            Guard.VerifyArgumentNotNull(mimeTypeProvider, nameof(mimeTypeProvider));
            Guard.VerifyArgumentNotNull(purgeDataAccess, nameof(purgeDataAccess));
            Guard.VerifyArgumentNotNull(keywordHandler, nameof(keywordHandler));
            Guard.VerifyArgumentNotNull(fhirStorageProvider, nameof(fhirStorageProvider));
            Guard.VerifyArgumentNotNull(permissionUtility, nameof(permissionUtility));
            Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));

            _issueWriter = issueWriter;
            _sessionProvider = sessionProvider;
            _mimeTypeProvider = mimeTypeProvider;
            _purgeDataAccess = purgeDataAccess;
            _keywordHandler = keywordHandler;
            _fhirStorageProvider = fhirStorageProvider;
            _permissionUtility = permissionUtility;
            _loggerFactory = loggerFactory;


            // The factory's result is checked too, since every issue-writer call in this class
            // passes _logger.
            _logger = loggerFactory.Create(nameof(CoreWrapper));
            Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
        }

        /// <summary>
        /// Return stream for requested document based on documentId, revisionId and renditionId
        /// </summary>
        /// <param name="documentID">ID of document</param>
        /// <param name="revisionID">ID of revision</param>
        /// <param name="fileTypeID">ID of rendition</param>
        /// <returns>Document stream</returns>
        public Stream GetStreamForDocument(long documentID, long revisionID, long fileTypeID)
        {
            var session = _sessionProvider.GetSession();
            // A null session stops the request before any lookup is attempted.
            Guard.VerifyArgumentNotNull(session, nameof(session), "Could not acquire session.");

            var document = Document.FromID(session, documentID);
            // Lookups run as the session's user, so a null document covers both an unknown ID and
            // one the user cannot see; the recorded issue stays generic while the verbose log
            // names the user.
            if (document == null)
            {
                // Held as a FormattableString so the same text goes to the issue writer and,
                // through ToString, into the thrown exception.
                FormattableString errorMessage = $"An internal error occurred. Unable to find document '{documentID}'.";
                //log that the user does not have rights to this document.
                _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.NotFound);
                _issueWriter.LogVerbose(_logger, $"An internal error occurred. Unable to find document '{documentID}'. Either this document does not exist or '{session.User.Name} does not have permission to access it");
                throw new OperationOutcomeException(errorMessage.ToString());
            }

            // Revisions and renditions are looked up by ID on their parent; each null result is
            // reported as not found, the same way as a missing document.
            var revision = document.Revisions[revisionID];
            if (revision == null)
            {
                FormattableString errorMessage = $"An internal error occurred. Unable to retrieve revision '{revisionID}' for document '{documentID}'.";

                _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.NotFound);
                throw new OperationOutcomeException(errorMessage.ToString());
            }

            var rendition = revision.Renditions[fileTypeID];
            if (rendition == null)
            {
                FormattableString errorMessage = $"An internal error occurred. Unable to retrieve revision '{revisionID}' and rendition '{fileTypeID}' for document '{documentID}'.";

                _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.NotFound);
                throw new OperationOutcomeException(errorMessage.ToString());
            }

            // The rendition's content is loaded through a DocumentDataProvider bound to the same
            // session.
            var pageData = new DocumentDataProvider(session).GetDocument(rendition);
            // Unlike the earlier lookups, a missing stream records an issue but returns null
            // rather than throwing, so callers must check the result.
            if (pageData == null)
            {
                _issueWriter.AddErrorIssue(_logger, $"Could not retrieve stream for document '{documentID}', revision '{revisionID}', rendition '{fileTypeID}'.", IssueType.NotFound);
                return null;
            }

            _issueWriter.LogVerbose(_logger, $"Loaded stream for document '{documentID}', revision '{revisionID}', rendition '{fileTypeID}'.");
            // Only the stream is handed back; the PageData that carried it is not disposed here.
            return pageData.Stream;
        }

        /// <summary>
        /// Store document with FHIR specific OBX Keywords
        /// <remarks>This method and signature should only be accessible within the Core.FHIR library as this is a FHIR Specific business rule.</remarks> 
        /// </summary>
        /// <param name="stream">PageData data to be stored</param>
        /// <param name="documentType">Document type that the document should be stored under</param>
        /// <param name="mimeType">MimeType of the document</param>
        /// <param name="keywords">Additional keywords that need to be associated with the document.</param>
        /// <param name="canApplyClinicalDocLock">Flag indicating if external clinical document lock should be applied.</param>
        /// <param name="addToDefaultLifecycle">Flag indicating if document should be added to default lifecycle. </param>
        /// <returns>TransactionScope that contains a new Document where renditions are utilized</returns>
        public IDocumentTransactionScope StoreDocument(Stream stream, string documentType, string mimeType, IEnumerable<IKeywordValueMapping> keywords,
            bool canApplyClinicalDocLock, bool addToDefaultLifecycle)
        {
            // Taken outside the try so the catch can purge with the same session.
            var session = _sessionProvider.GetSession();
            // Stays null until storage succeeds; the catch uses it to choose between purging and
            // rethrowing.
            Document document = null;

            try
            {
                Guard.VerifyArgumentNotNull(stream, nameof(stream));

                // Maps the requested MIME type to an import type whose file extension and file
                // type ID drive storage; an unmapped type fails the guard while document is still
                // null, so the catch just rethrows.
                var fhirMimeType = _mimeTypeProvider.GetImportMimeType(mimeType);
                Guard.VerifyArgumentNotNull(fhirMimeType, nameof(fhirMimeType));

                // Can throw OperationOutcomeException for an unknown document type or file format;
                // nothing has been stored yet, so the catch rethrows it unchanged.
                var storageProps = buildDocumentStorageProperties(session, documentType, fhirMimeType, keywords, addToDefaultLifecycle);

                // PageData wraps the caller's stream with the import extension and is disposed
                // when the block exits, whether storage succeeded or not.
                using (var pageData = new PageData(stream, fhirMimeType.FileExtension))
                {
                    document = _fhirStorageProvider.StoreNewDocument(session, pageData, storageProps);

                    // The scope is built right after storing so the new document is tied to
                    // purge-on-dispose; its constructor also verifies that the document is not
                    // null.
                    var scope = new CoreDocumentTranscationScope(this, _issueWriter, session, document, fhirMimeType, _loggerFactory);

                    if (document != null)
                    {
                        // The lock is applied after the scope exists, so if locking throws, the
                        // catch below purges the stored document.
                        if (canApplyClinicalDocLock)
                        {
                            lockExternalClinicalDocument(document);
                            _issueWriter.LogVerbose(_logger, $"External Clinical Document Lock was applied to document '{document.ID}'.");
                        }
                        else
                        {
                            _issueWriter.LogVerbose(_logger, $"External Clinical Document Lock was not applied to document '{document.ID}'.");
                        }
                    }

                    // Returned uncommitted: unless the caller calls Commit before Dispose, the
                    // document is purged and an InternalError create audit is written.
                    return scope;
                }

            }
            catch (Exception ex)
            {
                // Once a document exists, any later failure logs an InternalError create audit,
                // records the exception, purges the document and throws a new
                // OperationOutcomeException that carries only the message.
                if (document != null)
                {
                    #region FHIR Audit
                    LogFHIRCreate(ResourceType.DocumentReference, document.ID, string.Empty, LogTransactionItem.FHIRLogItem.FHIROperationStatus.InternalError);
                    #endregion

                    FormattableString errorMessage = $"An internal error occurred. Unable to store document '{document.ID}'.";
                    _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.Exception, ex);
                    // Unlike the scope's cleanup, this purge runs without overriding the external
                    // clinical document lock.
                    Document.Purge(session, document, PurgeFlags.All);

                    _issueWriter.LogVerbose(_logger, $"Document with ID: '{document.ID}' was purged successfully.");
                    throw new OperationOutcomeException(errorMessage.ToString());
                }
                else
                {
                    // A bare throw keeps the original exception and stack trace for failures that
                    // happen before anything is stored.
                    throw;
                }
            }
        }

        /// <summary>
        /// Called to purge existing document
        /// </summary>
        /// <param name="list">Collection of ids to be purged</param>
        /// <param name="resourceId">fhir resouce id.</param>
        /// <returns>True if purged successfully, False otherwise.</returns>
        public bool Purge(IEnumerable<long> list, string resourceId)
        {
            Guard.VerifyArgumentNotNull(list, nameof(list));

            var session = _sessionProvider.GetSession();
            // getDocuments deletes FHIR metadata for each ID whose document no longer exists. It
            // throws if an existing document cannot be loaded by this session's user.
            IEnumerable<Document> documents = getDocuments(session, list);
            // An empty ID list, or one where no ID has an existing document, returns false without
            // purging anything; in the second case the leftover metadata has already been deleted.
            if (documents == null || !documents.Any())
            {

                // all DocumentReferences are unauthorized so DELETE on this resource will throw a 403 FORBIDDEN
                return false;
            }

            // Documents are processed in order, and each is purged before the next is checked, so
            // a refusal partway through leaves the earlier ones purged. For IDs [7, 8] where 8
            // fails the check, 7 is purged and false is returned.
            foreach (var document in documents)
            {
                if (_permissionUtility.IsPurgeAllowed(session, document))
                {
                    try
                    {
                        // The purge runs with external clinical document lock security overridden
                        // for all actions; the override object is disposed when the using block
                        // ends.
                        using (session.Security.OverrideExternalClinicalDocumentLockSecurity(DocumentLockActions.ALL))
                        {
                            _fhirStorageProvider.PurgeDocument(session, document);

                            // The success issue and the delete audit both use the caller's
                            // resource ID, so every document in the list logs the same resource
                            // ID.
                            _issueWriter.AddInformationalIssue(_logger, $"Successfully deleted DocumentReference '{resourceId}'.");
                            this.LogFHIRDelete(ResourceType.DocumentReference, document, resourceId);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure during the purge or its logging stops the loop, and no further
                        // documents are processed.
                        FormattableString errorMessage = $"An internal error occurred. Unable to purge document '{document.ID}'.";
                        _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.Exception, ex, resourceId);
                        throw new OperationOutcomeException(errorMessage.ToString());
                    }
                }
                else
                {
                    // A document that fails IsPurgeAllowed is reported as locked and ends the
                    // method with false.
                    FormattableString errorMessage = $"DocumentReference '{resourceId}' is locked and cannot be modified at this time.";
                    _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.Forbidden);
                    return false;
                }
            }

            // Reached only when every loaded document was purged.
            return true;
        }

        /// <summary>Logs FHIR read event</summary>
        /// <param name="resourceType">Resource type which was accesed</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="resourceId">ResourceId</param>
        /// <returns>True/False</returns>
        public bool LogFHIRRead(ResourceType resourceType, long documentId, string resourceId)
        {
            var session = _sessionProvider.GetSession();
            // The audit entry is created before validation but saved only when the document is
            // found, so nothing is written for a missing document.
            var fhirRead = AuditEntry.NewEntry<FHIRRead>(session);
            var document = Document.FromID(session, documentId);

            // validateDocument records the not-found issues; this method only adds the audit.
            bool isAccessAllowed = validateDocument(document, resourceId);

            if (isAccessAllowed)
            {
                fhirRead.Document = document;
                fhirRead.FHIRResourceId = resourceId;
                fhirRead.FHIRResourceType = resourceType.ToString();
                // The resource type is stored both as its enum name and as its numeric value.
                fhirRead.ResourceType = (long)resourceType;
                // Reads always log Success; the create and update methods take the status from the
                // caller.
                fhirRead.OperationStatus = (long)LogTransactionItem.FHIRLogItem.FHIROperationStatus.Success;

                fhirRead.Save();
            }

            return isAccessAllowed;
        }

        /// <summary>Logs FHIR read event</summary>
        /// <param name="resourceType">Resource type which was accesed</param>
        /// <param name="document">Document</param>
        /// <param name="resourceId">ResourceId</param>
        /// <returns>True/False</returns>
        public bool LogFHIRRead(ResourceType resourceType, Document document, string resourceId)
        {
            // Takes an already loaded document and skips the lookup; a null document yields the
            // same critical issue and verbose log as validateDocument.
            if (document != null)
            {
                var fhirRead = AuditEntry.NewEntry<FHIRRead>(_sessionProvider.GetSession());
                fhirRead.Document = document;
                fhirRead.FHIRResourceId = resourceId;
                fhirRead.FHIRResourceType = resourceType.ToString();
                fhirRead.ResourceType = (long)resourceType;
                fhirRead.OperationStatus = (long)LogTransactionItem.FHIRLogItem.FHIROperationStatus.Success;

                fhirRead.Save();

                return true;
            }
            else
            {
                _issueWriter.AddCriticalIssue(_logger, $"An internal error occurred. Unable to retrieve Binary '{resourceId}'.", IssueType.NotFound, resourceId);
                _issueWriter.LogVerbose(_logger, $"Unable to retrieve Binary '{resourceId}'. Document either does not exist or the user has insufficient privileges.");
                return false;
            }
        }

        /// <summary>Logs FHIR delete event</summary>
        /// <param name="resourceType">Resource type which was accesed</param>
        /// <param name="document">Document</param>
        /// <param name="resourceId">ResourceId</param>
        public void LogFHIRDelete(ResourceType resourceType, Document document, string resourceId)
        {
            // Called by Purge after each successful purge. A null document records a critical
            // issue but, having no return value, gives the caller no signal.
            if (document != null)
            {
                var fhirDelete = AuditEntry.NewEntry<FHIRDelete>(_sessionProvider.GetSession());
                fhirDelete.Document = document;
                fhirDelete.FHIRResourceId = resourceId;
                fhirDelete.FHIRResourceType = resourceType.ToString();
                fhirDelete.ResourceType = (long)resourceType;
                fhirDelete.OperationStatus = (long)LogTransactionItem.FHIRLogItem.FHIROperationStatus.Success;

                fhirDelete.Save();
            }
            else
            {
                _issueWriter.AddCriticalIssue(_logger, $"An internal error occurred. Unable to retrieve Binary '{resourceId}'.", IssueType.NotFound, resourceId);
            }
        }

        /// <summary>Logs FHIR create event</summary>
        /// <param name="resourceType">Resource type which was accessed</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="resourceId">ResourceId</param>
        /// <param name="operationStatus">Outcome of operation</param>
        /// <returns>True/False</returns>
        public bool LogFHIRCreate(ResourceType resourceType, long documentId, string resourceId, LogTransactionItem.FHIRLogItem.FHIROperationStatus operationStatus)
        {
            var session = _sessionProvider.GetSession();
            // Used by StoreDocument's catch and by the scope's cleanup with InternalError before
            // they purge, so the document must still be loadable by ID at that moment.
            var fhirCreate = AuditEntry.NewEntry<FHIRCreate>(session);
            var document = Document.FromID(session, documentId);

            // Returns false without saving when the document cannot be found for this session.
            bool isAccessAllowed = validateDocument(document, resourceId);

            if (isAccessAllowed)
            {
                fhirCreate.Document = document;
                fhirCreate.FHIRResourceId = resourceId;
                fhirCreate.FHIRResourceType = resourceType.ToString();
                fhirCreate.ResourceType = (long)resourceType;
                fhirCreate.OperationStatus = (long)operationStatus;

                fhirCreate.Save();
            }

            return isAccessAllowed;
        }

        /// <summary>Logs FHIR update event</summary>
        /// <param name="resourceType">Resource type which was accessed</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="resourceId">ResourceId</param>
        /// <param name="operationStatus">Outcome of operation</param>
        /// <returns>True/False</returns>
        public bool LogFHIRUpdate(ResourceType resourceType, long documentId, string resourceId, LogTransactionItem.FHIRLogItem.FHIROperationStatus operationStatus)
        {
            var session = _sessionProvider.GetSession();
            // Same flow as LogFHIRCreate, but writes an update entry.
            var fhirUpdate = AuditEntry.NewEntry<FHIRUpdate>(session);
            var document = Document.FromID(session, documentId);

            bool isAccessAllowed = validateDocument(document, resourceId);

            if (isAccessAllowed)
            {
                fhirUpdate.Document = document;
                fhirUpdate.FHIRResourceId = resourceId;
                fhirUpdate.FHIRResourceType = resourceType.ToString();
                fhirUpdate.ResourceType = (long)resourceType;
                fhirUpdate.OperationStatus = (long)operationStatus;

                fhirUpdate.Save();
            }

            return isAccessAllowed;
        }

        /// <summary>
        /// Shared null check for the ID-based audit methods. It records a critical not-found issue
        /// for the resource ID plus a verbose note and returns false; otherwise it returns true.
        /// </summary>
        private bool validateDocument(Document document, string resourceId)
        {
            if (document == null)
            {
                _issueWriter.AddCriticalIssue(_logger, $"An internal error occurred. Unable to retrieve Binary '{resourceId}'.", IssueType.NotFound, resourceId);
                _issueWriter.LogVerbose(_logger, $"Unable to retrieve Binary '{resourceId}'. Document either does not exist or the user has insufficient privileges.");
                return false;
            }

            return true;
        }

        private void lockExternalClinicalDocument(Document document)
        {
            // Locks the new document with the external clinical document lock type; Purge and the
            // scope's cleanup override that lock type when removing documents.
            document.LockDocLock(DocLockLockTypes.ExternalClinicalDocument);
        }

        private DocumentStorageProperties buildDocumentStorageProperties(Session session, string documentType, IMimeType mimeType,
            IEnumerable<IKeywordValueMapping> keywords, bool addToDefaultLifecycle)
        {
            // Builds storage settings from the document type, lifecycle choice, file type and
            // keywords; each failed lookup throws before anything is stored.
            var storageProperties = new DocumentStorageProperties();
            // Document types visible to the session are searched by name; no match is reported as
            // critical and stops the request.
            storageProperties.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(session).Find(documentType);
            if (storageProperties.DocumentProperties.DocumentType == null)
            {
                FormattableString errorMessage = $"An internal error occurred. Unable to retrieve Document Type '{documentType}'.";
                _issueWriter.AddCriticalIssue(_logger, errorMessage, IssueType.NotFound);
                _issueWriter.LogVerbose(_logger, $"Document Type '{documentType}' was not found. Either this document type does not exist or '{session.User.Name}' does not have permission to access it. The request was not processed.");
                throw new OperationOutcomeException(errorMessage.ToString());
            }

            // When the caller opts out of the default lifecycle, storage is limited to the
            // specified lifecycles; otherwise the options of a new DocumentStorageProperties are
            // kept.
            if (!addToDefaultLifecycle)
            {
                storageProperties.StorageOptions = StorageOptions.OnlySpecifiedLifecycle;
            }

            // First check if storage connector has the file type
            storageProperties.SystemProperties.FileType = Meldanix.Core.FileType.FromID(session.DataSourceName, mimeType.FileTypeID);
            // The file type ID from the MIME mapping must resolve in the session's data source. A
            // miss is reported as a business rule error rather than not found.
            if (storageProperties.SystemProperties.FileType == null)
            {
                FormattableString errorMessage = $"An internal error occurred. Unable to resolve File Format for MIME Type '{mimeType.Name}'. The request was not processed.";
                _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.BusinessRule);
                throw new OperationOutcomeException(errorMessage.ToString());
            }

            // Merge keywords and properties together
            storageProperties.KeywordProperties.Keywords = new KeywordList(_keywordHandler.GetKeywords(storageProperties.DocumentProperties.DocumentType, keywords).Cast<Meldanix.Common.Core.Keywords.Keyword>());

            return storageProperties;
        }

        private ICollection<Document> getDocuments(Session session, IEnumerable<long> list)
        {
            // Collects the documents to purge. IDs without a document are handled at once and are
            // not added.
            ICollection<Document> docsToPurge = new List<Document>();

            foreach (var id in list)
            {
                // Existence is checked first to tell a missing document from one the user cannot
                // load. Missing ones only have their FHIR metadata deleted. An existing but
                // unloadable one aborts the request, even if earlier IDs already had metadata
                // deleted.
                if (_permissionUtility.DoesDocumentExist(session, id))
                {
                    var document = Document.FromID(session, id);
                    if (document == null)
                    {
                        FormattableString errorMessage = $"An internal error occurred. Unable to find document '{id}'.";
                        _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.NotFound);
                        _issueWriter.LogVerbose(_logger, $"User '{session.User.Name}' has insufficient privileges to purge document '{id}'.");
                        throw new OperationOutcomeException(errorMessage.ToString());
                    }
                    docsToPurge.Add(document);
                }
                else
                {
                    purgeFHIRData(session, id);
                }
            }

            return docsToPurge;
        }

        private void purgeFHIRData(Session session, long documentId)
        {
            // Deletes only the FHIR metadata for the ID; the session argument is not used.
            _purgeDataAccess.DeleteFHIRMetadata(documentId);
        }

        /// <summary>
        /// Transaction scope class that manages cleaning up of documents if not committed.
        /// </summary>
        private sealed class CoreDocumentTranscationScope : IDocumentTransactionScope
        {
            /// <summary>
            /// Used to write the failed-create audit during cleanup.
            /// </summary>
            private readonly ICoreWrapper _coreWrapper;
            private readonly IIssueWriter _issueWriter;
            private readonly Session _session;
            /// <summary>
            /// The document stored by StoreDocument; it is purged on dispose unless committed.
            /// </summary>
            private readonly Document _document;
            private readonly ILogger _logger;
            /// <summary>
            /// Set only by Commit; once true, Dispose leaves the document in place.
            /// </summary>
            private bool _isCommitted;
            /// <summary>
            /// Prevents a second cleanup; it is set in the finally block even when cleanup fails.
            /// </summary>
            private bool _isDisposed;

            /// <summary>
            /// Exposes the stored document, with its MIME type, to the caller.
            /// </summary>
            public ICoreDocumentWrapper Document { get; }

            internal CoreDocumentTranscationScope(ICoreWrapper coreWrapper, IIssueWriter issueWriter, Session session, Document document, IMimeType mimeType,
                ILoggerFactory loggerFactory)
            {
                // Every argument is verified before any field is set; the wrapper exposed as
                // Document is built last.
                Guard.VerifyArgumentNotNull(coreWrapper, nameof(coreWrapper));
                Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));
                Guard.VerifyArgumentNotNull(session, nameof(session));
                Guard.VerifyArgumentNotNull(document, nameof(document));
                Guard.VerifyArgumentNotNull(mimeType, nameof(mimeType));
                Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));

                _coreWrapper = coreWrapper;
                _issueWriter = issueWriter;
                _session = session;
                _document = document;

                _logger = loggerFactory.Create(nameof(CoreDocumentTranscationScope));
                Guard.VerifyArgumentNotNull(_logger, nameof(_logger));

                Document = new CoreDocumentWrapper(document, mimeType);
            }

            /// <summary>
            /// Commits operation
            /// </summary>
            public void Commit()
            {
                // Only sets the flag. Calling it after Dispose has no effect because cleanup has
                // already run.
                _isCommitted = true;
            }

            private void Dispose(bool disposing)
            {
                try
                {
                    // Later calls return at once, so cleanup runs at most once.
                    if (_isDisposed)
                    {
                        return;
                    }

                    if (disposing)
                    {
                        if (!_isCommitted)
                        {
                            // Clean up document
                            try
                            {
                                // The lock override lets the purge remove a document that
                                // StoreDocument locked.
                                using (_session.Security.OverrideExternalClinicalDocumentLockSecurity(DocumentLockActions.ALL))
                                {
                                    #region FHIR Audit
                                    // The failed create is audited before the purge, while the
                                    // document can still be loaded by ID.
                                    _coreWrapper.LogFHIRCreate(ResourceType.DocumentReference, _document.ID, string.Empty, LogTransactionItem.FHIRLogItem.FHIROperationStatus.InternalError);
                                    #endregion

                                    Meldanix.Core.Document.Purge(_session, _document, PurgeFlags.All);
                                    _issueWriter.AddInformationalIssue(_logger, $"Successfully purged document '{_document.ID}'.");
                                }
                            }
                            catch (Exception ex)
                            {
                                FormattableString errorMessage = $"An internal error occurred. Unable to purge document '{_document.ID}'.";
                                _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.Exception, ex);
                                throw new OperationOutcomeException(errorMessage.ToString());
                            }
                        }
                    }

                    // There are no unmanaged resources to release, but
                    // if we add them, they need to be released here.
                }
                catch
                {
                    // Any exception from cleanup, including the OperationOutcomeException thrown
                    // above, ends here, so Dispose returns normally; the recorded error issue
                    // remains.
                    return;
                }
                finally
                {
                    // Setting the flag in finally means a failed purge is not retried by a later
                    // Dispose.
                    _isDisposed = true;
                }
            }

            /// <summary>
            /// Called to dispose
            /// </summary>
            public void Dispose()
            {
                // Dispose of the implementation of our dispose pattern
                Dispose(true);
            }
        }
    }
}
