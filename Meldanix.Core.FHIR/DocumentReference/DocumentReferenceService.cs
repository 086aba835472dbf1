/*
 * Carries out the DocumentReference operations: store, update, read, delete, and lookups of a
 * resource id or of a resource's single attachment. Store and update first run the injected
 * validator over the request properties. They then open a scope from the core wrapper or the
 * document update service, commit it, and write a FHIR log entry whose result becomes the return
 * value. Problems are reported as issues through the issue writer. Reads check the session's
 * DocumentsView privilege before any data access.
 */
using Meldanix.Common;
using Meldanix.Core.Audit;
using Meldanix.Core.FHIR.Binary;
using Meldanix.Core.FHIR.Binary.Data;
using Meldanix.Core.FHIR.DocumentReference.Data;
using Meldanix.Core.FHIR.DocumentReference.Validation;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Core.FHIR.Wrappers;
using Meldanix.Logging;
using Meldanix.Security;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Owin.Logging;
using static Meldanix.Core.FHIR.IssueType;

namespace Meldanix.Core.FHIR.DocumentReference
{
	internal sealed class DocumentReferenceService : IDocumentReferenceService
	{
		private readonly IIssueWriter _issueWriter;
		private readonly ICoreWrapper _coreWrapper;
		private readonly IDocumentReferenceDataAccess _dataAccess;
		private readonly IDocumentReferenceStoreValidator _validator;
		private readonly IDocumentUpdateService _binaryUpdateService;
		private readonly IMimeTypeProvider _mimeTypeProvider;
		private readonly IBinaryDataAccess _binaryDataAccess;
		private readonly ICoreSessionProvider _sessionProvider;
		private readonly IPermissionUtility _permissionUtility;
		private readonly ILogger _logger;

		/// <summary>
		/// Every dependency is null-checked before any field is set. The logger returned by the
		/// factory is checked as well, so a null from Create fails at construction rather than on
		/// first use.
		/// </summary>
		public DocumentReferenceService(IIssueWriter issueWriter, ICoreWrapper coreWrapper, IDocumentReferenceDataAccess fhirMetadataDataAccess,
			IDocumentReferenceStoreValidator validator, IDocumentUpdateService binaryUpdateService, IMimeTypeProvider mimeTypeProvider,
			IBinaryDataAccess binaryDataAccess, ICoreSessionProvider coreSessionProvider, IPermissionUtility permissionUtility, ILoggerFactory loggerFactory)
		{
			Guard.VerifyArgumentNotNull(coreWrapper, nameof(coreWrapper));
			Guard.VerifyArgumentNotNull(fhirMetadataDataAccess, nameof(fhirMetadataDataAccess));
			Guard.VerifyArgumentNotNull(validator, nameof(validator));
			Guard.VerifyArgumentNotNull(binaryUpdateService, nameof(binaryUpdateService));
			Guard.VerifyArgumentNotNull(mimeTypeProvider, nameof(mimeTypeProvider));
			Guard.VerifyArgumentNotNull(binaryDataAccess, nameof(binaryDataAccess));
			Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));
			Guard.VerifyArgumentNotNull(coreSessionProvider, nameof(coreSessionProvider));
			Guard.VerifyArgumentNotNull(permissionUtility, nameof(permissionUtility));
			Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));

			_issueWriter = issueWriter;
			_coreWrapper = coreWrapper;
			_dataAccess = fhirMetadataDataAccess;
			_validator = validator;
			_binaryUpdateService = binaryUpdateService;
			_mimeTypeProvider = mimeTypeProvider;
			_binaryDataAccess = binaryDataAccess;
			_sessionProvider = coreSessionProvider;
			_permissionUtility = permissionUtility;
			_logger = loggerFactory.Create(nameof(DocumentReferenceService));
			Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
		}

		/// <inheritdoc />
		public bool TryStoreDocumentReference(IDocumentReferenceStoreProperties properties, bool canApplyClinicalDocLock, bool addToDefaultLifecycle, out string resourceId)
		{
			Guard.VerifyArgumentNotNull(properties, nameof(properties));

			// DocumentReference.content.attachment does not contain an explicit type,
			// so the attachment data is considered as-is with direct file access.
			// Caution should be made when allowing any Content Type.
			if (!_validator.IsValid(properties))
			{
				// An out parameter must be assigned on every path, so a failed validation sets
				// resourceId to null before returning false.
				resourceId = null;
				return false;
			}

			return tryStoreDocumentReferenceInternal(properties, canApplyClinicalDocLock, addToDefaultLifecycle, out resourceId);
		}

		/// <inheritdoc />
		public string GetDocumentReferenceResourceIdFromUniqueIdentifier(IIdentifier identifier)
		{
			return _dataAccess.GetDocumentReferenceResourceIdFromUniqueIdentifier(identifier);
		}

		/// <inheritdoc />
		public IFHIRBinaryData ValidateBinaryExistsForDocumentReference(string documentReferenceResourceId, long? versionID)
		{
			// The result depends on how many attachments are found. With none, a Conflict error is
			// added and OperationOutcomeException is thrown. With more than one, a Conflict error
			// is added and null is returned. With exactly one, that attachment is returned.
			Guard.VerifyArgumentNotNull(documentReferenceResourceId, nameof(documentReferenceResourceId));

			var binaryData = _binaryDataAccess.FromDocumentReferenceResourceId(documentReferenceResourceId, versionID);
			if (binaryData.Count() < 1)
			{

				// The message stays a FormattableString so the issue writer receives the format
				// and its arguments, while the exception gets the rendered text. For example,
				// asking for version 3 adds "version ID '3'" to the text.
				FormattableString error = $"An internal error occurred. Unable to find Attachment for DocumentReference '{documentReferenceResourceId}'.";
				if (versionID.HasValue)
				{
					error = $"An internal error occurred. Unable to find Attachment for DocumentReference '{documentReferenceResourceId}', version ID '{versionID.Value}'.";
				}
				_issueWriter.AddErrorIssue(_logger, error, Conflict, documentReferenceResourceId);
				throw new OperationOutcomeException(error.ToString());
			}
			// Several attachments are rejected without throwing, and the DocumentReference is left
			// as it was.
			if (binaryData.Count() > 1)
			{
				//Return an error because multiple attachments are not supported
				_issueWriter.AddErrorIssue(_logger, $"DocumentReference '{documentReferenceResourceId}' currently contains multiple attachments. The DocumentReference was not modified. ", Conflict, documentReferenceResourceId);
				return null;
			}
			// Exactly one item is left at this point, so FirstOrDefault returns it.
			var binaryDataResult = binaryData.FirstOrDefault();

			return binaryDataResult;
		}

		/// <inheritdoc />
		public bool TryUpdateDocumentReference(IDocumentReferenceStoreProperties properties, string documentReferenceResourceId, IFHIRBinaryData binaryData, bool addToDefaultLifecycle)
		{
			Guard.VerifyArgumentNotNull(properties, nameof(properties));

			if (!_validator.IsValid(properties))
			{
				return false;
			}

			// The requested MIME type is resolved here so that its FileTypeID can be compared with
			// the stored attachment's. For example, if the stored file has FileTypeID 2 and the
			// new type maps to 5, an Invalid issue is added and nothing is updated. An update can
			// replace the bytes but cannot change the file format.
			var mimeType = _mimeTypeProvider.GetImportMimeType(properties.MimeType);
			if (mimeType.FileTypeID != binaryData.FileTypeID)
			{
				_issueWriter.AddErrorIssue(_logger, $"Unable to use MIME Type '{properties.MimeType}' as it would result in a change of the documents' File Format. DocumentReference was not updated.", Invalid);
				return false;
			}

			return tryUpdateBytesDocumentReferenceInternal(properties, documentReferenceResourceId, binaryData, addToDefaultLifecycle, mimeType);
		}

		/// <inheritdoc />
		public Task<IFHIRDocumentReference> FromResourceIdAsync(string resourceId)
		{
			// The work runs synchronously and the results are wrapped in completed tasks. Without
			// DocumentsView, the user's name is logged at verbose level, a critical Security issue
			// is added, and null is returned. A caller gets the same null as for a missing
			// resource and must read the issues to tell the two apart.
			var session = _sessionProvider.GetSession();
			if (!_permissionUtility.HasPrivilege(session, ClientPrivilege.DocumentsView))
			{
				_issueWriter.LogVerbose(_logger, $"User '{session.User.Name}' does not have permission to view documents.");

				// Use angle brackets in error message text to exactly match
				// the error that Meldanix.Core.FHIR.Filters.AuthorizationFilter
				// and Meldanix.Core.FHIR.Filters.RequireSessionFilter produce
				// from Meldanix.ECM.Core.WebAPI.Filters.ECMAuthorizationFilter.
				//
				// The two responses normally can't occur at the same API endpoint.
				// AuthorizationFilter and RequireSessionFilter normally block the
				// response so this code would never be executed. We need to make sure
				// that invalid sessions and bad tokens will all be blocked before the
				// beginning of the request processing in the AuthorizationFilter (OWIN),
				// and normally it will.
				//
				// However, ECMAuthorizationFilter runs after OWIN much further in
				// the request processing command line, and can't always catch cases that
				// OWIN might have. A notable example is adding DocumentTypes to an
				// AuthorizationPolicy. The end user won't experience this other error
				// response so it's important that all of these responses say the same thing.
				_issueWriter.AddCriticalIssue(_logger, $"User is not authorized to perform this action.", IssueType.Security);
				return Task.FromResult<IFHIRDocumentReference>(null);
			}

			var documentReference = _dataAccess.FromResourceId(resourceId);

			// Not finding the resource is recorded only as informational, not as an error.
			if (documentReference == null)
			{
				_issueWriter.AddInformationalIssue(_logger, $"Could not find DocumentReference \'{resourceId}\'.");
				return Task.FromResult<IFHIRDocumentReference>(null);
			}

			_issueWriter.AddInformationalIssue(_logger, $"Successfully retrieved DocumentReference \'{resourceId}\'.");

			return Task.FromResult(documentReference);
		}

		/// <inheritdoc />
		public Task<bool> DeleteAsync(string resourceId)
		{
			// An empty id list means the resource is unknown, so false is returned without calling
			// the wrapper. Otherwise all document ids found for the resource are purged in one
			// call, and the wrapper's result is returned.
			var documents = _dataAccess.GetDocumentIds(resourceId);

			if (!documents.Any())
			{
				_issueWriter.AddInformationalIssue(_logger, $"Unable to find DocumentReference '{resourceId}'.");
				return Task.FromResult(false);
			}

			return Task.FromResult(_coreWrapper.Purge(documents, resourceId));
		}

		/// <summary>
		/// The document and its FHIR metadata share one scope. The scope is committed only after
		/// the metadata insert succeeds, so an early return leaves it uncommitted when the using
		/// block disposes it.
		/// </summary>
		private bool tryStoreDocumentReferenceInternal(IDocumentReferenceStoreProperties properties, bool canApplyClinicalDocLock, bool addToDefaultLifecycle, out string resourceId)
		{
			using (var scope = _coreWrapper.StoreDocument(properties.Stream, properties.DocumentType, properties.MimeType, 
				properties.Keywords, canApplyClinicalDocLock, addToDefaultLifecycle))
			{
				FormattableString message = $"Successfully created document in Document Type '{properties.DocumentType}'.";
				_issueWriter.LogVerbose(_logger, message);

				// Store additional properties after the document has been processed for errors canceling the transaction under certain circumstances.
				var documentMetadata = new DocumentMetadata(scope.Document.MimeType, scope.Document.ID, scope.Document.RevisionID, properties.Size, properties.Hash);
				// The Size and Hash recorded above are those computed from the supplied stream,
				// not the request's expected values. Only the identifiers are taken from the
				// optional properties.
				var fhirMetadata = new FHIRMetadata(properties.Optional.UniqueIdentifier, properties.Optional.Identifiers);

				// If the insert fails, resourceId is reset to null whatever the call assigned, and
				// the scope is never committed.
				if (!_dataAccess.TryInsertFHIRMetadata(fhirMetadata, documentMetadata, out resourceId))
				{
					_issueWriter.LogVerbose(_logger, $"An internal error occurred. Unable to create metadata. The request was not processed.");
					resourceId = null;
					return false;
				}
				
				// The commit happens before the audit log is written. If logging then fails, the
				// method returns false even though the document and its metadata are already
				// committed.
				scope.Commit();

				var logResult = _coreWrapper.LogFHIRCreate(ResourceType.DocumentReference, documentMetadata.DocumentID, resourceId, LogTransactionItem.FHIRLogItem.FHIROperationStatus.Success);
				if (logResult)
				{
					_issueWriter.AddInformationalIssue(_logger, $"Successfully created DocumentReference '{resourceId}'.");
				}

				return logResult;
			}
		}

		/// <summary>
		/// The update service returns a scope around the byte replacement. A null scope inside
		/// using is allowed and is not disposed, and it means no update took place, so false is
		/// returned with no log entry.
		/// </summary>
		private bool tryUpdateBytesDocumentReferenceInternal(IDocumentReferenceStoreProperties properties, string documentReferenceResourceId, IFHIRBinaryData binaryData, bool addToDefaultLifecycle, IMimeType mimeType)

		{
			using (var scope = _binaryUpdateService.UpdateDocumentBytes(properties, mimeType, binaryData, addToDefaultLifecycle))
			{
				if (scope == null)
				{
					return false;
				}

				// As in the store path, the commit comes before the FHIR update log, so a false
				// result can follow a committed change.
				scope.Commit();

				// The log uses the document id of the existing attachment, because an update keeps
				// the same document.
				var logResult = _coreWrapper.LogFHIRUpdate(ResourceType.DocumentReference, binaryData.DocumentID, documentReferenceResourceId, LogTransactionItem.FHIRLogItem.FHIROperationStatus.Success);
				if (logResult)
				{
					_issueWriter.AddInformationalIssue(_logger, $"Successfully updated DocumentReference '{documentReferenceResourceId}'.");
				}
				return logResult;
			}
		}
	}
}
