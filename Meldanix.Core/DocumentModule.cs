namespace Meldanix.Core
{
  using System.Collections.Generic;
  using Meldanix.Common.Core.Keywords;
  using Meldanix.Data.Legacy;
  using Public = Meldanix;

  /// <summary>
  /// Module class for Document operations.
  /// </summary>
  public class DocumentModule : IDocumentModule
  {
    private Session _session;
    private bool _fileTypeChanged;

    ///<summary>
    ///Default constructor.
    ///</summary>
    ///<param name="session">OnBase session.</param>
    public DocumentModule(Session session)
    {
      this._session = session;
    }

    /// <summary>
    /// Determines whether the current session has the specified document on the Document Lock Table.
    /// </summary>
    /// <param name="document">The document whose doc type privileges are to be checked.</param>
    /// <returns>A <see cref="bool"/> determining whether the document was on doc lock.</returns>
    public bool UserSessionHasDocumentLocked(Document document)
    {
      var docLockItem = new LockableItem(_session, document);
      docLockItem.LockType = Meldanix.Common.Core.LockType.Browser;

      var lockManager = new LockManager(_session);
      LockableItem outLocket = null;

      var locked = lockManager.IsLocked(docLockItem, out outLocket);
      if (locked)
      {
        // Locked counts only when the existing lock is in Browsed status; any other status returns
        // false.
        locked = outLocket.LockStatus == Meldanix.Common.Core.LockStatus.Browsed;
      }
      else
      {
        CheckOutItemPersistent lockedItem;

        // Since the doc lock table might not have the locked document if we did not override
        // document doc lock checks when we locked the document, we should check the check out table as well.
        if (CheckOutItemPersistent.TryGetCheckOutItem(_session, document, out lockedItem))
        {
          // Falls back to the check-out table, and only the current user's own check-out counts as
          // locked.
          locked = lockedItem.UserID == _session.User.ID;
        }
      }

      return locked;
    }

    /// <summary>
    ///  Throws a System.Exception if the current session does not have the specified document on the Document Lock Table.
    /// </summary>
    /// <param name="document">The document whose doc type privileges are to be checked.</param>
    public void ThrowIfUserSessionDoesNotHaveDocumentLocked(Document document)
    {
      if (!this.UserSessionHasDocumentLocked(document))
      {
        // Thrown as a plain System.Exception, so callers cannot catch it by a more specific type.
        throw new System.Exception("Keywords can't be modified because the specified document is not currecntly locked by the session.");
      }
    }

    /// <summary>
    /// Retrieves a document type from a list of document types by ID.
    /// </summary>
    /// <param name="documentTypeId">The identifier of the document type to retrieve the corresponding document type object.</param>
    /// <returns>DocumentType object retrieved by document type ID.</returns>
    /// <remarks>ITOT 61509</remarks>
    public Meldanix.Core.DocumentType GetDocumentTypeFromId(long documentTypeId)
    {
      // Uses the session's document type list, which goes through session security; Find returns
      // null for an unknown ID, which makes GetAllowedFileTypesList throw.
      return Meldanix.Core.DocumentType.GetDocumentTypes(_session).Find(documentTypeId);
    }

    /// <summary>
    /// Checks if the the user has the specified reindexing privilege.
    /// </summary>
    /// <param name="documentPrivilege">The Enum value of the reindexing privilege to check for.</param>
    /// <param name="document">The document whose doc type privileges are to be checked.</param>
    /// <remarks>ITOT 61509</remarks>
    public void ThrowIfUserDoesNotHaveReindexPrivilege(Public.DocumentPrivilege documentPrivilege, Document document)
    {
      if (!Meldanix.Core.User.GetDocumentTypePrivileges(_session, documentPrivilege, document))
      {
        throw new System.Exception("User does not have Reindex privilege for the specified document.");
      }
    }

    /// <summary>
    /// Retrieves the list of possible file types that the specified document can be converted to. Or,
    /// retrieves the list of original file types that the specified document can be converted to.
    /// </summary>
    /// <param name="documentTypeId">The identifier of the document type.</param>
    /// <param name="originalFileTypeId">The identifier of the file type of the rendition we are trying to convert to. If there was no conversion, -1.</param>
    /// <returns>List of file type IDs that can be converted to through reindexing.</returns>
    /// <remarks>ITOT 61509</remarks>
    public List<Public.FileTypes> GetAllowedFileTypesList(long documentTypeId, long originalFileTypeId)
    {
      // The list is mutated below, so its original content depends on GetFileTypes returning a
      // fresh list.
      List<Public.FileTypes> allowedFileTypes = this.GetDocumentTypeFromId(documentTypeId).GetFileTypes(_session);

      // If we have the native file rendition, add Microsoft Excel as an option because we can convert them.
      if (originalFileTypeId == (long)Public.FileTypes.OriginalExcelFile)
      {
        allowedFileTypes.Add(Public.FileTypes.OriginalExcelFile);
      }

      // If we have the native file rendition, add Microsoft Word as an option because we can convert them.
      if (originalFileTypeId == (long)Public.FileTypes.OriginalWordFile)
      {
        allowedFileTypes.Add(Public.FileTypes.OriginalWordFile);
      }

      return allowedFileTypes;
    }

    /// <summary>
    /// Gets a DocumentStorageProperties object with the document properties to use for reindexing/converting/migrating.
    /// </summary>
    /// <param name="reindexProps">The DocumentStorageProps passed into the method.</param>
    /// <param name="sourceDocument">The Document from the specified fromDocumentId parameter.</param>
    /// <param name="records">List of Keyword Records to use for reindexing the document.</param>
    /// <param name="documentTypeId">The document type the reindexed document is being migrated to. If no change, null.</param>
    /// <param name="documentDate">The new document date for the reindexed document.</param>
    /// <param name="fileTypeId">The new rendtion model type for the source document. If no change, null.</param>
    /// <param name="revisionId">The revision ID of the source document.</param>
    /// <param name="originalFileTypeId">The original file type ID.</param>
    /// <param name="addDocumentToWorkflow">True to add the document to the Workflow queues, false otherwise.</param>
    /// <returns>A Meldanix.Core.DocumentStorageProperties object with the storage properties to reindex the document with.</returns>
    /// <remarks>ITOT 61509</remarks>
    public DocumentStorageProperties GetDocumentPropertiesForReindex(DocumentStorageProperties reindexProps, Meldanix.Core.Document sourceDocument, KeywordRecordList records, long documentTypeId, long documentDate, long fileTypeId, long revisionId, long originalFileTypeId, bool addDocumentToWorkflow)
    {
      this._fileTypeChanged = false;
      reindexProps.DocumentProperties.Document = sourceDocument;
      reindexProps.DocumentProperties.DocumentType = GetDocumentTypeFromId(documentTypeId);
      reindexProps.KeywordProperties.KeywordRecords = records;
      // Set the Document Date if its being changed.
      if (documentDate != -1)
      {
        reindexProps.SystemProperties.DocumentDate = Meldanix.Public.Utility.EpochToDateTime(documentDate);
      }

      // If we can convert the file type, do so.
      if (fileTypeId != -1)
      {
        // Make the source document's renditionTouse is the original file type
        reindexProps.DocumentProperties.Rendition = sourceDocument.Revisions[revisionId].Renditions[originalFileTypeId];
        if (reindexProps.DocumentProperties.Rendition.FileTypeID != fileTypeId)
        {
          // Persists on this module instance until the next call to this method resets it, so the
          // following store call sees a changed file type.
          this._fileTypeChanged = true;
          reindexProps.DocumentProperties.ChangeFileType = true;
          reindexProps.SystemProperties.FileType = Core.FileType.GetFileTypesForSystem(_session).Find(fileTypeId);
        }
      }

      // Skip Workflow if we say so.
      if (!addDocumentToWorkflow)
      {
        // Adds the flag with OR so other storage options already set are kept.
        reindexProps.StorageOptions |= StorageOptions.SkipWorkflow;
      }

      return reindexProps;
    }

    /// <summary>
    /// Stores a reindex job given a DocumentStorageProps object.
    /// </summary>
    /// <param name="reindexProps">The DocumentStorageProps to use for reindexing.</param>
    /// <param name="sourceDocument">The document to grab information we need from, or reindex if it is the same as the saveTo document.</param>
    /// <param name="records">List of the new state of Keyword Records to use for reindexing the document.</param>
    /// <param name="parentDocId">The document to save To. If no change or saveasRendition, -1.</param>
    /// <param name="documentId">The document we are doing a document level conversion on. (ex. reindexing/converting)</param>
    /// <param name="saveMode">Are we  doing a SaveAsRendition(reindexing, keeping the source document), 
    /// ItemLevelSaveAsRendition(document conversion), AppendRevision or AppendPages.</param>
    /// <param name="comment">The new comment of the reindexed document.</param>
    /// <remarks>ITOT 61509</remarks>
    public void DecideHowToStoreDocumentPropertiesObjectAndStoreOnDocument(DocumentStorageProperties reindexProps, Meldanix.Core.Document sourceDocument, KeywordRecordList records, long parentDocId, long documentId, string saveMode, string comment)
    {
      Document saveToDocument = null;
      // Saving onto the same document clears the mode so the plain reindex branch runs instead of
      // a copy that then deletes its source.
      if (parentDocId == documentId)
      {
        saveMode = string.Empty;
      }

      // With -1 saveToDocument stays null, and every mode except the reindex branch dereferences
      // it.
      if (parentDocId != -1)
      {
        saveToDocument = Meldanix.Core.Document.FromID(_session, parentDocId);
      }

      Public.ISecurityOverride sessionSecurity = _session.Security;
      List<Public.DocumentPrivilege> privsToOverride = new List<Public.DocumentPrivilege>();
      privsToOverride.Add(Public.DocumentPrivilege.DELETE_DOCUMENT_VERSION);
      privsToOverride.Add(Public.DocumentPrivilege.OVERWRITE_AS_RENDITION);
      Core.Rendition rendition;
      // Deleting versions and overwriting renditions are overridden only while the rendition is
      // chosen; the override ends before storing.
      using (sessionSecurity.OverrideDocumentTypePrivilegeChecks(privsToOverride))
      {
        if (string.Equals(saveMode, "appendRevision", System.StringComparison.OrdinalIgnoreCase) || string.Equals(saveMode, "appendPages", System.StringComparison.OrdinalIgnoreCase))
        {
          // Append modes use the rendition with file type ID 2 of the latest revision; Find
          // returns null if absent, caught just below.
          rendition = sourceDocument.LatestRevision.Renditions.Find(2);
        }
        else
        {
          rendition = sourceDocument.DefaultRenditionOfLatestRevision;
        }
      }

      if (rendition == null)
      {
        throw new System.InvalidOperationException("no rendition found for the source document");
      }

      if (string.Equals(saveMode, "saveAsRevision", System.StringComparison.OrdinalIgnoreCase))
      {
        // The new revision is stored on the target document, whose own committed state is passed
        // on.
        Core.StorageHandler.StoreRenditionAsNewRevisionOfExistingDocument(_session, rendition, saveToDocument, records, comment, saveToDocument.IsCommitted);
      }
      else if (string.Equals(saveMode, "appendRevision", System.StringComparison.OrdinalIgnoreCase))
      {
        using (Core.PageDataList pageList = new Core.PageDataList())
        {
          Core.DocumentDataProvider docData = new Core.DocumentDataProvider(_session);
          Core.GetPageProperties getPageProps = new Core.GetPageProperties();
          // All pages are read into pageList first; the using block disposes the list after
          // storing.
          foreach (Core.DocumentPage page in rendition.Pages)
          {
            Core.PageData pData = docData.GetPage(rendition, page, getPageProps);
            pageList.Add(pData);
          }

          Core.StorageProvider sp = new Core.StorageProvider(_session);
          Core.DocumentStorageProperties storageProps = new Core.DocumentStorageProperties();
          storageProps.DocumentProperties.Document = saveToDocument;
          storageProps.DocumentProperties.CopyParentPages = true;
          storageProps.DocumentProperties.CopyNotes = true;
          storageProps.KeywordProperties.KeywordRecords = records;
          storageProps.SystemProperties.FileType = saveToDocument.DocumentType.FileType;
          if (!string.IsNullOrEmpty(comment))
          {
            storageProps.DocumentProperties.Comment = comment;
          }

          sp.StoreRevision(pageList, storageProps);
          // The source is deleted only after StoreRevision returns, so a failed store keeps the
          // source.
          sourceDocument.Delete(true);
        }
      }
      else if (string.Equals(saveMode, "saveAsRendition", System.StringComparison.OrdinalIgnoreCase))
      {
        // Reindexing applies the changed file type before the rendition is copied to the target.
        if (this._fileTypeChanged)
        {
          Core.StorageProvider sp = new Core.StorageProvider(_session);
          sp.ReindexDocument(reindexProps);
        }

        Core.StorageHandler.StoreRenditionToAnExistingDocument(_session, rendition, saveToDocument, records, comment, saveToDocument.IsCommitted, true);
        // The source document is removed after its rendition has been stored on the target.
        sourceDocument.Delete(true);
      }
      else if (string.Equals(saveMode, "appendPages", System.StringComparison.OrdinalIgnoreCase))
      {
        if (this._fileTypeChanged)
        {
          Core.StorageProvider sp = new Core.StorageProvider(_session);
          sp.ReindexDocument(reindexProps);
        }

        ////Append rendition to an exsting document.
        if (rendition.FileTypeID != (long)Public.FileTypes.Image)
        {
          throw new System.InvalidOperationException(string.Format("Source document with id {0} does not have an Image File Type for the default rendition.", sourceDocument.ID));
        }

        // Unlike the other copy modes, the source document is not deleted here.
        Core.StorageHandler.OverwriteRenditionAppendingPages(_session, rendition, saveToDocument, true);
      }
      else  ////Otherwise, do the reindex job.
      {
        Core.StorageProvider sp = new Core.StorageProvider(_session);
        // Here the comment is set even when empty, unlike the append-revision branch.
        reindexProps.DocumentProperties.Comment = comment;
        sp.ReindexDocument(reindexProps);
      }
    }
  }
}
