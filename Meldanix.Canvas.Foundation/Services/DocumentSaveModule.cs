/*
 * Saves a viewer's pending edits to the latest revision of a document: burned image markups or
 * redaction bitmaps, signature markups, and page rotations or flips. Save finds the requested
 * rendition and checks privileges. It also checks that the rendition is the latest revision, then
 * takes a checkout lock. It applies markups, signatures and page transforms in that order, and
 * each step replaces the document and rendition that the next step works on. Markups and
 * signatures become image modifications through the shared converter and are written by the
 * storage provider, with an audit entry for redactions and signatures. The lock is released in a
 * finally block, and a request that saved nothing ends in an exception.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Canvas.Foundation.Services.Modules;
using Meldanix.Canvas.Foundation.Services.Providers;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Markup.Model;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Canvas;
using Meldanix.Core.License;
using Meldanix.Drawing;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentProperties = Meldanix.Common.Core.Model.DocumentProperties;
using ImageMarkupType = Meldanix.Common.Core.ImageMarkupType;
using SignatureMarkupsSaveStateModel = Meldanix.Common.Core.Model.Document.SignatureMarkupsSaveStateModel;
using StandardDocumentLogItem = Meldanix.Core.Audit.StandardDocumentLogItem;
using DocumentLockStatus = Meldanix.Core.DocumentLockStatus;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Canvas.Foundation.Services
{
	public class DocumentSaveModule : Core.Canvas.Module
	{
		/// <summary>
		/// Built on first use from the file types of this session's data source, it is the gate
		/// HandleMarkupsState checks before burning markups.
		/// </summary>
		private static Lazy<HashSet<FileTypes>> _markupsAllowedFileTypes;
		/// <summary>
		/// Resolved on first access, so the license lookup only runs when a save reaches a product
		/// license check.
		/// </summary>
		private readonly Lazy<LicenseManager> _lazyLicenseManager;
		private readonly ImageMarkupToModificationConverter _markupConverter;
		private readonly StorageProvider _storageProvider;

		public DocumentSaveModule( Session session )
			: base( session )
		{
			_lazyLicenseManager = new Lazy<LicenseManager>( () =>
			{
				return LicenseManager.GetLicenseManager( Session.DataSourceName );
			} );
			_markupConverter = new ImageMarkupToModificationConverter( Session );
			_markupsAllowedFileTypes = new Lazy<HashSet<FileTypes>>( GetMarkupsAllowedFileTypes );
			_storageProvider = new StorageProvider( Session );
		}

		/// <summary>
		/// Returns the identity of the document and rendition after saving, which can differ from
		/// the request because each storage step may yield a new document or revision. Throws in
		/// several cases: the user lacks both ModifyDocument and AddSignature and more than
		/// transforms are being saved, the rendition is not the latest revision, the lock can't be
		/// taken, or nothing was saved.
		/// </summary>
		public DocumentProperties Save( SaveStateModel model )
		{
			Guard.VerifyArgumentNotNull( model, nameof( model ) );
			// Only DocumentId is validated here; RevisionId and RenditionId go straight to the
			// rendition lookup.
			Guard.VerifyArgumentGreaterThanZero( model.DocumentId, "documentId" );

			var requestedRendition = DocumentHelper.GetRenditionFromIds( Session, model.DocumentId, model.RevisionId, model.RenditionId );
			var sourceDocument = requestedRendition.Document;
			var sourceDocumentType = sourceDocument.DocumentType;

			var pageTransformState = model.PageTransformState;
			// True when the client asked for transforms only or sent neither markups nor
			// signatures; this relaxes the privilege check below and skips the markup and
			// signature steps.
			var shouldSaveTransformsOnly = ShouldSaveTransformsOnly( model );

			var anyStateWasSaved = false;

			// Either privilege is enough to pass here; each step below rechecks the one it needs,
			// so a user with only AddSignature can't burn markups.
			if( !HasDocumentPrivilege( DocumentPrivilege.ModifyDocument, sourceDocumentType.ID ) && !HasDocumentPrivilege( DocumentPrivilege.AddSignature, sourceDocumentType.ID ) && !shouldSaveTransformsOnly )
			{
				throw new Exception( "User does not have privileges to modify this document and to add signature." );
			}

			if( !requestedRendition.IsMaximumRevision )
			{
				throw new InvalidOperationException( "Saving is only supported on the latest revision" );
			}

			// Starts null so the finally block can tell whether a lock status was ever obtained;
			// UnlockDocument ignores a null status.
			DocumentLockStatus lockStatus = null;
			try
			{
				LockDocument( sourceDocument, out lockStatus );

				// This one properties object is passed to both the markup and the signature step,
				// each of which adds its image modifications to it and sets UseColor on it.
				var storageProperties = new DocumentStorageProperties
				{
					DocumentProperties = {
						Comment = model.RevisionComments,
						Document = sourceDocument,
						DocumentType = sourceDocumentType,
						DocumentStatus = sourceDocument.Status,
						Rendition = requestedRendition
					},
					BatchProperties = { BatchID = sourceDocument.BatchID }
				};

				// Markups are burned only with ModifyDocument on the document type; the returned
				// document may be a new document rather than the source.
				if( model.MarkupsState.Markups.Any() && !shouldSaveTransformsOnly && HasDocumentPrivilege( DocumentPrivilege.ModifyDocument, sourceDocumentType.ID ) )
				{
					var storedDocument = HandleMarkupsState( requestedRendition, sourceDocumentType, model.MarkupsState, storageProperties );

					// A different ID means storage produced a new document; a source in a batch
					// (BatchID above zero) is also handed to the batch utility even when the ID is
					// unchanged.
					if( storedDocument.ID != sourceDocument.ID || sourceDocument.BatchID > 0 )
					{
						BatchStorageUtility.ProcessNewlyCreatedDocument( Session, sourceDocument, storedDocument );
					}

					// From here on the stored document is the one the signature step, the unlock
					// and the returned properties refer to.
					sourceDocument = storedDocument;

					anyStateWasSaved = true;

					if( requestedRendition.FileType.FileTypeID == FileTypes.BitmapMultiPage )
					{
						// Markups converts mp-TIFF files to single pages formats, update the rendition to the maximum revision
						// based on how the system truly stores the markups on the TIFF file.
						requestedRendition = sourceDocument.GetRenditionForLatestRevision( FileType.FromID( Session.DataSourceName, FileTypes.BitmapTIFF ) );
					}
					else
					{
						// Other file types keep the requested file type and move to that type's
						// rendition of the latest revision, so later steps work on what was just
						// stored.
						requestedRendition = sourceDocument.GetRenditionForLatestRevision( requestedRendition.FileType );
					}
				}

				// Signatures need the Signature product license and AddSignature on the document
				// type; thanks to short-circuiting, the license manager is only created when
				// signatures were sent and not in transforms-only mode.
				if( model.SignaturesState.SignatureMarkups.Any() && !shouldSaveTransformsOnly && _lazyLicenseManager.Value.IsProductLicenseAccessible( Session, ProductType.Signature ) && HasDocumentPrivilege( DocumentPrivilege.AddSignature, sourceDocumentType.ID ) )
				{
					var storedDocument = HandleSignatureState( requestedRendition, sourceDocumentType, model.SignaturesState, storageProperties );

					if( storedDocument.ID != sourceDocument.ID || sourceDocument.BatchID > 0 )
					{
						BatchStorageUtility.ProcessNewlyCreatedDocument( Session, sourceDocument, storedDocument );
					}

					sourceDocument = storedDocument;

					anyStateWasSaved = true;

					// Always use the same type that was passed in the request, converted signatures shouldn't redirect to a different file type, as we always
					// maintain the back ground of the original type.
					requestedRendition = sourceDocument.GetRenditionForLatestRevision( requestedRendition.FileType );
				}

				// Transforms run last, also in transforms-only mode, on the rendition earlier
				// steps produced; they replace the rendition but leave sourceDocument as it is.
				if( pageTransformState.PageTransforms.Any() )
				{
					requestedRendition = HandlePageTransformState( requestedRendition, pageTransformState );

					anyStateWasSaved = true;
				}
			}
			finally
			{
				// Runs on success and failure alike, and unlocks whichever document sourceDocument
				// refers to by then, which is the stored one if a step already replaced it.
				UnlockDocument( sourceDocument, lockStatus );
			}

			// Checked after unlocking, so the lock is released before this exception. Example:
			// markups sent by a user with AddSignature but not ModifyDocument, with no signatures
			// or transforms, passes the first check but saves nothing and lands here.
			if( !anyStateWasSaved )
			{
				throw new Exception( "No state was saved." );
			}

			// RevisionCount is read from the possibly new document, and the revision and rendition
			// IDs come from the final rendition.
			return new DocumentProperties
			{
				DocumentId = sourceDocument.ID,
				RevisionCount = sourceDocument.Revisions.Count,
				RevisionId = requestedRendition.RevisionID,
				RenditionId = requestedRendition.ID,
			};
		}

		/// <summary>
		/// Example: SaveTransformsOnly false, no markups and one signature gives false;
		/// SaveTransformsOnly true gives true even with markups present, which suppresses both the
		/// markup and signature steps.
		/// </summary>
		private static bool ShouldSaveTransformsOnly( SaveStateModel model )
		{
			if( model.PageTransformState.SaveTransformsOnly )
			{
				return true;
			}
			var hasNoMarkups = !model.MarkupsState.Markups.Any();
			var hasNoSignatures = !model.SignaturesState.SignatureMarkups.Any();

			return hasNoMarkups && hasNoSignatures;
		}

		/// <summary>
		/// Looks up a privilege scoped to one document type, keyed by the enum's full type name and
		/// the member's name.
		/// </summary>
		private bool HasDocumentPrivilege( DocumentPrivilege privilege, long documentTypeId )
		{
			return PermissionHelper.HasTypePrivilege( Session, typeof( DocumentPrivilege ).FullName, privilege.ToString(), documentTypeId );
		}

		/// <summary>
		/// Same lookup for a session-wide client privilege, with no document type involved.
		/// </summary>
		private bool HasClientPrivilege( ClientPrivilege privilege )
		{
			return PermissionHelper.HasPermission( Session, typeof( ClientPrivilege ).FullName, privilege.ToString() );
		}

		/// <summary>
		/// After a failed TryLock, any status other than Locked or LockedByUser aborts the save
		/// before anything is stored.
		/// </summary>
		private void LockDocument( Core.Document document, out DocumentLockStatus lockStatus )
		{
			if( !document.TryLock( LockTypes.Checkout, out lockStatus ) )
			{
				// No need to throw a "Locked by user" exception if a user is trying to modify a document
				// already locked by that same user. If the lock status is "Locked" or "LockedByUser" then we can
				// continue. 
				if( lockStatus.Status != DocumentLock.Locked &&
					lockStatus.Status != DocumentLock.LockedByUser )
				{
					throw new InvalidOperationException( "Failed to acquire the checkout lock for the document being modified." );
				}
			}
		}

		/// <summary>
		/// Releases only when the status reads LockedByUser; a null or any other status leaves the
		/// lock untouched. A failed release is logged rather than thrown, so it can't replace
		/// Save's result or an exception already in flight.
		/// </summary>
		private void UnlockDocument( Core.Document document, DocumentLockStatus lockStatus )
		{
			if( lockStatus != null && lockStatus.Status == DocumentLock.LockedByUser )
			{
				if( !document.TryUnlock( LockTypes.Checkout ) )
				{
					DiagnosticsLogger.WriteErrorMessage( "Failed to release the checkout lock for document {0}.", document.ID );
				}
			}
		}

		/// <summary>
		/// Chooses between burning ordinary markups and storing redaction bitmaps from the markup
		/// types in the request, and returns the document the storage provider stored. Each path
		/// makes its own license, privilege and document type option checks before anything is
		/// stored.
		/// </summary>
		private Core.Document HandleMarkupsState( Rendition sourceRendition, Core.DocumentType documentType, MarkupSaveStateModel model, DocumentStorageProperties storageProperties )
		{
			// Ensure we only allow valid file types
			if( !_markupsAllowedFileTypes.Value.Contains( sourceRendition.FileType.FileTypeID ) )
			{
				throw new InvalidOperationException( $"Burning of markups is not allowed for a rendition that is of file type {sourceRendition.FileType.FileTypeID.ToString()}." );
			}

			// Set on the shared storage properties; the signature step later sets it again from
			// its own model.
			storageProperties.PageLayoutProperties.UseColor = model.ShouldBeColor;

			var markupBurningType = GetMarkupBurningType( model );

			Core.Document updatedSourceDocument;
			if( markupBurningType == MarkupBurningType.NonRedactBitmaps )
			{
				if( !_lazyLicenseManager.Value.IsProductLicenseAccessible( Session, ProductType.EDMServices ) || !HasDocumentPrivilege( DocumentPrivilege.CreateEditMarkup, documentType.ID ) )
				{
					throw new Exception( "Either not licensed or privileged for EDM Services" );
				}

				if( HasClientPrivilege( ClientPrivilege.DisableMarkupToolbar ) )
				{
					throw new InvalidOperationException( "Burning of markups is not allowed for a Session that has ClientPrivilege.DisableMarkupToolbar enabled." );
				}

				if( !documentType.Options.AllowMarkups )
				{
					throw new InvalidOperationException( "The Document Type is not configured to allow burning of image markups." );
				}

				// Fills storageProperties with converted modifications and applies the revision
				// stamp rule; StoreMarkups gets an empty page list and works from those
				// properties.
				ProcessMarkupModifications( model.Markups, storageProperties );
				updatedSourceDocument = _storageProvider.StoreMarkups( new PageDataList(), storageProperties );
			}
			else
			{
				if( !documentType.Options.AllowRedactBitmaps )
				{
					throw new InvalidOperationException( "The Document Type is not configured to allow burning of Redaction Bitmaps." );
				}

				ProcessRedactionBitmapModifications( model.Markups, storageProperties );
				// Redactions use a separate storage call and get their own audit entry afterwards.
				updatedSourceDocument = _storageProvider.StoreRedaction( storageProperties );

				PerformRedactionBitmapLogging( updatedSourceDocument );
			}

			return updatedSourceDocument;
		}

		/// <summary>
		/// Converts signature markups into modifications on the shared properties, stores them and
		/// records an audit entry for the resulting document; Save has already checked the license
		/// and AddSignature privilege.
		/// </summary>
		private Core.Document HandleSignatureState( Rendition sourceRendition, Core.DocumentType documentType, SignatureMarkupsSaveStateModel model, DocumentStorageProperties storageProperties )
		{
			storageProperties.PageLayoutProperties.UseColor = model.ShouldBeColor;

			ProcessSignatureModifications( model.SignatureMarkups, storageProperties );

			var updatedSourceDocument = _storageProvider.StoreSignature( new PageDataList(), storageProperties );

			PerformSignatureLogging( updatedSourceDocument );

			return updatedSourceDocument;
		}

		private Rendition HandlePageTransformState( Rendition sourceRendition, PageTransformSaveStateModel pageTransformState )
		{
			// Either the session-wide AllowRotation privilege or ModifyImages on the document type
			// is enough.
			if( !HasClientPrivilege( ClientPrivilege.AllowRotation ) && !User.GetDocumentTypePrivileges( Session, DocumentPrivilege.ModifyImages, sourceRendition.Document.DocumentTypeID ) )
			{
				throw new InvalidOperationException( "User '" + Session.User.DisplayName + "' does not have privileges to save rotations or flips." );
			}

			// Hands the work to the image viewer module; the as cast gives null if its result is
			// not a Rendition.
			var viewer = new ImageViewerModule( new ImagePageDataProviderFactory(), new DocumentPageEditorProvider() );
			return viewer.SavePageTransformations( sourceRendition, pageTransformState.PageTransforms ) as Rendition;
		}

		private HashSet<FileTypes> GetMarkupsAllowedFileTypes()
		{
			// Keeps file types whose display type is Image, minus PowerPoint documents.
			return new HashSet<FileTypes>(
				FileType.GetFileTypesForSystem( Session.DataSourceName )
					.Select( fileType => new { fileType, fileTypeId = fileType.FileTypeID } )
					.Where( d => d.fileType.DisplayType == DisplayType.Image && d.fileTypeId != FileTypes.OfficePowerPointDoc )
					.Select( d => d.fileTypeId ) );
		}

		/// <summary>
		/// Each markup sets one of two flags, RedactionBitmap entries one and all other types the
		/// other. A mix throws, all redaction bitmaps gives RedactBitmaps, and anything else,
		/// including an empty list, gives NonRedactBitmaps.
		/// </summary>
		private MarkupBurningType GetMarkupBurningType( MarkupSaveStateModel model )
		{
			bool hasMarkups;
			bool hasRedactBitmaps;

			hasMarkups = false;
			hasRedactBitmaps = false;

			foreach( var markup in model.Markups )
			{
				if( markup.MarkupType == ImageMarkupType.RedactionBitmap )
				{
					hasRedactBitmaps = true;
				}
				else
				{
					hasMarkups = true;
				}
			}

			if( hasMarkups && hasRedactBitmaps )
			{
				throw new InvalidOperationException( "Cannot simultaneously save markups of RedactionBitmap markup type and markups of other non-RedactionBitmap markup types." );
			}

			if( !hasRedactBitmaps )
			{
				return MarkupBurningType.NonRedactBitmaps;
			}
			else
			{
				return MarkupBurningType.RedactBitmaps;
			}
		}

		/// <summary>
		/// Starts from the system setting AllowMarkupsWithoutRevisionStamp, so when that is true no
		/// stamp is required. Example: with the setting false, markups [Line, Text] convert and add
		/// both, then throw because no RevisionStamp was seen.
		/// </summary>
		private void ProcessMarkupModifications( ModelListBase<VirtualImageMarkupModel> markups, DocumentStorageProperties storageProperties )
		{
			var hasRevStamp = SystemProperties.GetSystemProperties( Session.DataSourceName ).AllowMarkupsWithoutRevisionStamp;

			foreach( var markup in markups )
			{
				if( markup.MarkupType == ImageMarkupType.RevisionStamp )
				{
					hasRevStamp = true;
				}

				var imageMarkup = _markupConverter.Convert( markup );

				storageProperties.DocumentProperties.ImageModifications.Add( imageMarkup );
			}

			if( !hasRevStamp )
			{
				throw new Exception( "Missing Revision Stamp markup." );
			}
		}

		/// <summary>
		/// Asks the batch utility whether the source document may take a redaction and throws with
		/// the reason it returns; conversion only starts once that passes.
		/// </summary>
		private void ProcessRedactionBitmapModifications( ModelListBase<VirtualImageMarkupModel> markups, DocumentStorageProperties storageProperties )
		{
			string reason = null;
			if( !BatchStorageUtility.CanRedactionBeStored( storageProperties.DocumentProperties.Document, out reason ) )
			{
				throw new Exception( reason );
			}

			foreach( var markup in markups )
			{
				var imageMarkup = _markupConverter.Convert( markup );

				storageProperties.DocumentProperties.ImageModifications.Add( imageMarkup );
			}
		}

		/// <summary>
		/// Writes one burn-redaction audit entry pointing at the stored document.
		/// </summary>
		private void PerformRedactionBitmapLogging( Core.Document modifiedDocument )
		{
			var transactionLogEntry = AuditEntry.NewEntry<LogTransactionItem.DocModBurnRedactionBitmaps>( Session );
			transactionLogEntry.Document = modifiedDocument;
			transactionLogEntry.Save();
		}

		private void ProcessSignatureModifications( ModelListBase<VirtualImageMarkupModel> markups, DocumentStorageProperties storageProperties )
		{
			foreach( var markup in markups )
			{
				var imageMarkup = _markupConverter.Convert( markup );

				storageProperties.DocumentProperties.ImageModifications.Add( imageMarkup );
			}
		}

		/// <summary>
		/// Builds a one-item transaction log list; the OfType pass sets Document on each entry that
		/// is a StandardDocumentLogItem before the list is saved to the session's data source.
		/// </summary>
		private void PerformSignatureLogging( Core.Document modifiedDocument )
		{
			var transactionLogEntry = new TransactionLogAuditEntryList();

			transactionLogEntry.Add( new LogTransactionItem.DocModAddedSignature { SourceDocument = modifiedDocument, Session = Session } );

			transactionLogEntry.OfType<StandardDocumentLogItem>().Action(
				tlog => { tlog.Document = modifiedDocument; } );

			transactionLogEntry.Save( Session.DataSourceName );
		}
	}
}
