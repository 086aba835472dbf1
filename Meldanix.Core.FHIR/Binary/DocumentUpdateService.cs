/*
 * Replaces a Binary's document content and its FHIR metadata under a transaction scope that the
 * caller finishes. The stream and the target file type both come from the caller's properties and
 * MIME type, and the document ID comes from the binary data. Any failure after the scope exists
 * disposes the scope, logs the update as an internal error and surfaces an
 * OperationOutcomeException. A failed metadata update throws before any of that happens, and no
 * update log entry is written for it.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.Audit;
using Meldanix.Core.FHIR.Binary.Data;
using Meldanix.Core.FHIR.DocumentReference;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Core.FHIR.Wrappers;
using Meldanix.PlatterManagement;
using Meldanix.Security;
using Microsoft.Owin.Logging;

namespace Meldanix.Core.FHIR.Binary
{
    internal sealed class DocumentUpdateService: IDocumentUpdateService
    {
        #region members

        private readonly ICoreSessionProvider _sessionProvider;
        private readonly IBinaryDataAccess _binaryDataAccess;
        private readonly IDocumentReplacementPropertiesProvider _documentReplacementPropertyProvider;
        private readonly IFHIRStorageProvider _fhirStorageProvider;
        private readonly IIssueWriter _issueWriter;
        private readonly ICoreWrapper _coreWrapper;
        private readonly ILogger _logger;

        #endregion members

        #region constructors

        public DocumentUpdateService(IIssueWriter issueWriter, ICoreWrapper coreWrapper, ICoreSessionProvider sessionProvider, IBinaryDataAccess binaryDataAccess, IDocumentReplacementPropertiesProvider documentReplacementPropertyProvider, IFHIRStorageProvider fhirStorageProvider, Microsoft.Owin.Logging.ILoggerFactory loggerFactory)
        {
            Guard.VerifyArgumentNotNull(binaryDataAccess, nameof(binaryDataAccess));
            Guard.VerifyArgumentNotNull(sessionProvider, nameof(sessionProvider));
            Guard.VerifyArgumentNotNull(documentReplacementPropertyProvider, nameof(documentReplacementPropertyProvider));
            Guard.VerifyArgumentNotNull(fhirStorageProvider, nameof(fhirStorageProvider));
            Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));
            Guard.VerifyArgumentNotNull(coreWrapper, nameof(coreWrapper));
            Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));

            _issueWriter = issueWriter;
            _coreWrapper = coreWrapper;
            _sessionProvider = sessionProvider;
            _binaryDataAccess = binaryDataAccess;
            _documentReplacementPropertyProvider = documentReplacementPropertyProvider;
            _fhirStorageProvider = fhirStorageProvider;

            _logger = loggerFactory.Create(nameof(DocumentUpdateService));
            Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Overwrites the Binary's document with the new bytes and updates its metadata. The
        /// metadata update runs first, against the Binary's current version, so a Binary changed
        /// by another writer is refused before its file is touched. The returned scope is open:
        /// the caller commits it, and disposing it uncommitted abandons the metadata update.
        /// </summary>
        public ITransactionScope UpdateDocumentBytes(IDocumentReferenceStoreProperties props, IMimeType fhirMimeType, IFHIRBinaryData binaryData, bool addToDefaultLifecycle)
        {
            Guard.VerifyArgumentNotNull(props, nameof(props));
            Guard.VerifyArgumentNotNull(fhirMimeType, nameof(fhirMimeType));
            Guard.VerifyArgumentNotNull(binaryData, nameof(binaryData));

            // This call sits outside the try block. If updateMetaData throws, there is no scope to
            // dispose and no InternalError update is logged.
            ITransactionScope scope = updateMetaData(props, binaryData.ResourceIdentifier, binaryData.VersionId, fhirMimeType);
            try
            {
                Session session = _sessionProvider.GetSession();
                // The new file type comes from fhirMimeType, not from binaryData.
                DocumentStorageProperties storageProps = _documentReplacementPropertyProvider.BuildDocumentReplacementProperties(
                    session, fhirMimeType.FileTypeID, binaryData.DocumentID, addToDefaultLifecycle);

                // PageData pairs the caller's stream with the MIME type's file extension. It is
                // disposed as soon as the storage call returns or throws.
                using (var pageData = new PageData(props.Stream, fhirMimeType.FileExtension))
                {
                    _fhirStorageProvider.UpdateDocument(session, pageData, storageProps);
                }

                // On success this method makes no LogFHIRUpdate call. The scope leaves here still
                // open.
                return scope;
            }
            catch (Exception ex)
            {
                // The scope is disposed before logging and rethrowing, so the metadata change is
                // abandoned whenever storing the bytes fails.
                scope.Dispose();
                _coreWrapper.LogFHIRUpdate(ResourceType.Binary, binaryData.DocumentID, binaryData.ResourceIdentifier, LogTransactionItem.FHIRLogItem.FHIROperationStatus.InternalError);
                // An OperationOutcomeException, such as the one thrown by
                // BuildDocumentReplacementProperties, has its issue recorded already and is
                // rethrown unchanged. Any other exception is recorded as an Exception issue with
                // the exception attached, then replaced by a new OperationOutcomeException that
                // does not carry the original as its inner exception.
                if (ex is OperationOutcomeException)
                {
                    throw;
                }

                FormattableString issue = $"An internal error occurred. Unable to update Binary '{binaryData.ResourceIdentifier}'.";
                _issueWriter.AddErrorIssue(_logger, issue, IssueType.Exception, ex);
                throw new OperationOutcomeException(issue.ToString());
            }
        }

        /// <summary>
        /// A null scope from UpdateBinaryMetadata becomes a BusinessRule issue naming the Binary,
        /// followed by an OperationOutcomeException. A non-null scope is returned open for the
        /// caller.
        /// </summary>
        private ITransactionScope updateMetaData(IDocumentReferenceStoreProperties properties, string binaryResourceIdentifier, long versionID, IMimeType mimeType)
        {
            ITransactionScope scope = _binaryDataAccess.UpdateBinaryMetadata(properties, binaryResourceIdentifier, versionID, mimeType);

            if (scope == null)
            {
                FormattableString issue = $"An internal error occurred. Unable to update Binary '{binaryResourceIdentifier}'.";
                _issueWriter.AddErrorIssue(_logger, issue, IssueType.BusinessRule, binaryResourceIdentifier, "");
                throw new OperationOutcomeException(issue.ToString());
            }

            return scope;
        }
        #endregion methods
    }
}
