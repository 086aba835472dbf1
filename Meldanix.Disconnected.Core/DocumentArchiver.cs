/*
 * Builds new document records stamped with the current user, then saves documents and their pages
 * through the shared OnBaseDataContext. CreateDocument only fills a DocumentDataObject and
 * persists nothing. StoreNewDocument and UpdateExistingDocument both call StoreDocument and differ
 * only in the RecordStatus written to update events. StoreDocument can delete the old pages, then
 * persists the document, saves keyword changes, links each supplied page to the document and
 * submits.
 */
using System;
using System.Collections.Generic;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Storage;

namespace Meldanix.Disconnected.Core
{
	internal sealed class DocumentArchiver
	{
		public Document CreateDocument(DocumentType documentType, FileTypeDataObject fileType)
		{
			// Empty defaults keep the created-by fields non-null when there is no current user or
			// one of its properties is null.
			string userName = string.Empty;
			string emailAddress = string.Empty;
			string realName = string.Empty;

			if (OnBaseDataContext.Current.CurrentUser != null)
			{
				if (OnBaseDataContext.Current.CurrentUser.Name != null)
				{
					userName = OnBaseDataContext.Current.CurrentUser.Name;
				}
				if (OnBaseDataContext.Current.CurrentUser.EmailAddress != null)
				{
					emailAddress = OnBaseDataContext.Current.CurrentUser.EmailAddress;
				}

				if (OnBaseDataContext.Current.CurrentUser.RealName != null)
				{
					realName = OnBaseDataContext.Current.CurrentUser.RealName;
				}
			}

			// The revision starts at 0 and the rendition comes from the file type's LocalID.
			// DateTime.Now is read twice, so the two dates can differ slightly.
			return new Document(new DocumentDataObject()
			{
				DocumentDate = DateTime.Now,
				DateStored = DateTime.Now,
				DocumentTypeID = documentType.ID,
				DisplayType = fileType.DisplayTypeStringForUnityDisplay,
				CurrentRenditionID = fileType.LocalID,
				CurrentRevisionID = 0,
				CreatedByUserName = userName,
				CreatedByUserEmailAddress = emailAddress,
				CreatedByUserRealName = realName
			});
		}


		public void StoreNewDocument(Document document, IEnumerable<DocumentPageDataObject> documentPages, DocumentArchiverProperties archiverProperties)
		{
			StoreDocument(document, documentPages, archiverProperties, RecordStatus.New);
		}

		public void UpdateExistingDocument(Document document, IEnumerable<DocumentPageDataObject> documentPages, DocumentArchiverProperties archiverProperties)
		{
			StoreDocument(document, documentPages, archiverProperties, RecordStatus.Modified);
		}

		private void StoreDocument(Document document, IEnumerable<DocumentPageDataObject> documentPages, DocumentArchiverProperties archiverProperties, RecordStatus recordStatus)
		{
			// The old pages' files and rows are removed and committed in their own submit, before
			// the document itself is saved.
			if (archiverProperties.ShouldDeleteExistingPages)
			{
				foreach (DocumentPageDataObject page in document.Pages)
				{
					StorageProvider.Delete(OnBaseDataContext.Current.CurrentUser, page.FileID);
					OnBaseDataContext.Current.DeleteUnchanged(page);
				}

				OnBaseDataContext.Current.SubmitChanges();
			}

			//STORE DOCUMENT PROPERTIES
			document.AutoName();
			string docname = document.Name;
			OnBaseDataContext.Current.PersistUnchanged(document.DataObject);
			// This commit happens before the page loop, which then copies document.ID and the
			// current revision, rendition and version IDs onto each page.
			OnBaseDataContext.Current.SubmitChanges();

			if (!archiverProperties.PreventUpdateEventCreation)
			{
				// The status is New for StoreNewDocument and Modified for UpdateExistingDocument.
				// The page loop below also skips its events when this flag is set.
				UpdateEvent updateEvent = document.DataObject.CreateUpdateEvent(recordStatus);
				OnBaseDataContext.Current.PersistUnchanged(updateEvent);
			}

			var keywordValidationProperties = new Keywords.KeywordValidationProperties();
			keywordValidationProperties.KeywordStorageValidationOptions = Keywords.KeywordStorageValidationOptions.DontAutoFillDateAndTimes
			| Keywords.KeywordStorageValidationOptions.TrimStorageStrings
			| Keywords.KeywordStorageValidationOptions.UpdateDateCreated
			| Keywords.KeywordStorageValidationOptions.UpdateLastModified;
			document.SaveKeywordPackageChanges(keywordValidationProperties);

			// STORE DOCUMENT PAGES
			foreach (DocumentPageDataObject page in documentPages)
			{
				page.DocumentID = document.ID;
				page.RevisionID = document.DataObject.CurrentRevisionID;
				page.RenditionID = document.DataObject.CurrentRenditionID;
				page.Version = document.DataObject.CurrentVersionID;
				OnBaseDataContext.Current.PersistUnchanged(page);

				if (!archiverProperties.PreventUpdateEventCreation)
				{
					UpdateEvent updateEvent = page.CreateUpdateEvent(recordStatus);
					OnBaseDataContext.Current.PersistUnchanged(updateEvent);
				}
			}

			// All pages and their update events are committed together in this single submit.
			OnBaseDataContext.Current.SubmitChanges();

			if (archiverProperties.RefreshKeywords)
			{
				// Runs only after the final submit, so the next read of the keyword package is
				// rebuilt from stored data.
				document.InvalidatePackage();
			}

		}



	}
}
