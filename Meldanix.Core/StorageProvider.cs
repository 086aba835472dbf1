using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix;
using Meldanix.Core.Audit;
using Meldanix.Drawing;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch.Routing;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Rendering;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// The StorageProvider is used to modify a document.  From storing a new document, overwriting a
    /// document or adding a new revision of a document; this class allows modification of a document.
    /// </summary>
    /// <example>
    ///   <code language="C#">
    ///   // Example: This example stores a new document provided it has a unique barcode.
    ///   // If the barcode already exists on an existing document; the page given to the
    ///   // StoreDocument method will be appended to the pages of the existing document.
    ///   
    ///   // Build up the StorageActionProperties to be passed to the STOREDOCUMENT method.
    ///   StorageActionProperties storageActionProperties = new StorageActionProperties();
    ///   storageActionProperties.Action = StorageAction.CreateDocument;
    ///   storageActionProperties.DocType = _docType;
    ///   storageActionProperties.BatchIDLong = 0;
    ///   storageActionProperties.ScanQueueID = 0;
    ///   
    ///   Meldanix.Common.Core.Keywords.KeywordRecord kwRecord1 = _keywordType1.CreateKeywordRecord("123456789");
    ///   Meldanix.Common.Core.Keywords.KeywordRecordList kwList = new Meldanix.Common.Core.Keywords.KeywordRecordList();
    ///   kwList.Add(kwRecord1);
    ///   storageActionProperties.KeywordRecords = kwList;
    ///   
    ///   Meldanix.Core.StorageProvider storageProvider = new StorageProvider(_session);
    ///   Meldanix.Core.PageDataList pageDatas = new PageDataList();
    ///   Meldanix.Core.PageData pagedata = new PageDataDocument(StandardLocalFileShare1, ExtensionString.jpg);
    ///   pageDatas.Add(pagedata);
    ///   System.IO.Stream referenceStream = MeldanixCoreTestHelper.GetStreamFromAssemblyManifestResources(MeldanixCoreTestHelper.BarCode3of9PagePath);
    ///   pagedata.Stream = referenceStream;
    ///   
    ///   long pageCounter = 0;
    ///   Meldanix.Common.Core.AppendAction appendAction;
    ///   Meldanix.Common.Core.StorageAction action;
    ///   Meldanix.Core.Document document;
    ///   
    ///   // Using this information, determine which action to take with the new page originallyImportedRendition.
    ///   // If the barcode already exists on a document and thus the action is StorageAction.AddPage then
    ///   // use this page to overwrite any existing pages.
    ///   StorageProvider.StoreDocumentBasedOnStorageAction(_session, storageActionProperties, pageDatas, out appendAction, out action, out pageCounter, out document);
    ///   </code>
    /// </example>
    /// <example>
    ///   <code language="VB">
    ///   storageActionProperties.Action = StorageActionProperties.ActionCreate
    ///   storageActionProperties.DocType = _docType
    ///   storageActionProperties.BatchIDLong = 0
    ///   storageActionProperties.ScanQueueID = 0
    ///   
    ///   Dim kwRecordList = new KeywordRecordList 
    ///   kwRecordList.Add(_keywordType1.CreateKeywordRecord("123456789"))
    ///   storageActionProperties.KeywordRecords = kwRecordList
    ///   
    ///   Dim storageProvider = new StorageProvider(_session)
    ///   Dim pageDatas = new PageDataList
    ///   Dim pagedata = new PageDataDocument(testFilePath)
    ///   pageDatas.Add(pagedata)
    ///   Dim referenceStream = MeldanixCoreTestHelper.GetStreamFromAssemblyManifestResources(MeldanixCoreTestHelper.BarCode3of9PagePath)
    ///   pagedata.Stream = referenceStream
    ///   
    ///   Dim pageCounter As Long = 0
    ///   Dim appendAction As AppendAction
    ///   Dim action As StorageAction
    ///   Dim document As Document
    ///   
    ///   StorageProvider.StoreDocumentBasedOnStorageAction(_session, storageActionProperties, pageDatas, appendAction, action, pageCounter, document)
    ///   </code>
    /// </example>
    public class StorageProvider
    {
        private enum SaveType : long
        {
            Revision,
            Rendition,
            Redaction,
            New,
            Overwrite,
            SignWithSignaturePad,
        }

        Session _session;

        /// <summary>
        /// Create a new StorageProvider for the given Session
        /// </summary>
        /// <param name="session">The <see cref="Meldanix.ISession">ISession</see> object originally obtained from connecting to the database.</param>
        public StorageProvider(Meldanix.Core.Session session)
        {
            this._session = session;
        }

        /// <summary>
        /// Copies the source document.  IF the source document is a redaction, this method will create a non-redaction document.
        /// </summary>
        /// <param name="sourceDocument">The source document revision to copy</param>
        /// <param name="properties">The properties to use for the new document</param>
        /// <returns>A The new Core.Document</returns>
        public Document CopyDocument(Document sourceDocument, DocumentStorageProperties properties)
        {
            // The copy is delegated to StorageHandler with this provider's session.
            return StorageHandler.CopyDocument(_session, sourceDocument, properties);
        }


        /// <summary>
        /// Creates a document page using the provided page data and properties.
        /// </summary>
        /// <param name="pageData">The page Data</param>
        /// <param name="props">The document properties</param>
        /// <remarks>This API is only intended to be used when replacing an existing document. IE, for Overwrite or Revision.
        /// This API will not apply keywords or move the document into Unity.
        /// </remarks>
        /// <returns>The new document page</returns>
        public DocumentPage CreatePage(PageData pageData, DocumentStorageProperties props)
        {
            // A single page data yields a list of one, so the first element is the page.
            return CreatePages(new PageDataList(pageData), props)[0];
        }

        /// <summary>
        /// Creates a collection of document pages using the provided PageData and properties
        /// </summary>
        /// <param name="pageData">The page data</param>
        /// <param name="props">the document properties</param>
        /// <remarks>This API is only intended to be used when replacing an existing document. IE, for Overwrite or Revision.  
        /// This API will not apply keywords or move the document into Unity.
        /// </remarks>
        /// <returns>Collection of document pages that were created</returns>
        public DocumentPageList CreatePages(PageData pageData, DocumentStorageProperties props)
        {
            // The argument name is passed as null to Guard, so a failure does not name the
            // argument.
            Guard.VerifyArgumentNotNull(props, null, null);
            Guard.VerifyArgumentNotNull(props.DocumentProperties.DocumentType, null, null);
            Guard.VerifyArgumentNotNull(props.SystemProperties.FileType, null, null);

            return CreatePages(new PageDataList(pageData), props);
        }

        /// <summary>
        /// Creates a collection of document pages using the provided PageDataList and properties
        /// </summary>
        /// <param name="pageDataList">The page data collection</param>
        /// <param name="props">The document properties</param>
        /// <remarks>This API is only intended to be used when replacing an existing document. IE, for Overwrite or Revision.  
        /// This API will not apply keywords or move the document into Unity.
        /// </remarks>
        /// <returns>Collection of document pages that were created</returns>
        public DocumentPageList CreatePages(PageDataList pageDataList, DocumentStorageProperties props)
        {
            return StorageHandler.GetStorageHandler(_session, props.SystemProperties.FileType).CreatePages(pageDataList, props);
        }

        /// <summary>
        /// Deletes the specified Document
        /// </summary>
        /// <param name="document">Document to delete</param>
        public void DeleteDocument(Document document)
        {
            Guard.VerifyArgumentNotNull(document, "document");
            document.Delete();
        }

        /// <summary>
        /// Deletes the specified Document optionally checking privileges. This method should primarily be used by internal
        /// applications for low-level processing. Applications should use the Document.Delete() method implicitly delete the document.
        /// </summary>
        /// <param name="document">Document to delete</param>
        /// <param name="checkPrivileges">Whether or not the provider should check if the current user has delete privileges for the document.</param>
        public void DeleteDocument(Document document, bool checkPrivileges)
        {
            Guard.VerifyArgumentNotNull(document, "document");
            if (checkPrivileges)
            {
                document.Delete();
            }
            else
            {
                // Deletion is done with the delete privilege check overridden for the duration of
                // the using block only.
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.DOCUMENT_DELETE))
                {
                    document.Delete();
                }
            }
        }

        /// <summary>
        /// Purges the given document using the provided Session
        /// </summary>
        /// <param name="document">The Document to purge</param>
        /// <param name="flags">The PurgeFlags describing what to purge from this document</param>
        public void PurgeDocument(Document document, PurgeFlags flags)
        {
            Document.Purge(this._session, document, flags);
        }

        /// <summary>
        /// Reindex a document using the given arguments.  The current user must have reindex document privileges.
        /// </summary>
        /// <param name="properties">The storage properties to use in reindexing the document.  The storage properties should
        /// specify the Document, Rendition to reindex and the new file type for the rendition.  Additionally, the specified rendition should be
        /// of an OnBase-native file type. All other properties are ignored by this method.</param>
        /// <returns>The reindexed Document</returns>
        public Document ReindexDocument(DocumentStorageProperties properties)
        {
            // The reindex privilege is checked on the target document type in the properties, not
            // on the document's current type.
            if (!Meldanix.Core.User.GetDocumentTypePrivileges(this._session, Meldanix.DocumentPrivilege.DOCUMENT_REINDEX, properties.DocumentProperties.DocumentType.ID))
            {
                throw new InvalidOperationException("User " + this._session.User.DisplayName + " does not have permission to reindex documents.");
            }

            // With no file type given, the document's default file type is used.
            var fileTypeToApply = properties.SystemProperties.FileType ?? properties.DocumentProperties.Document.DefaultFileType;
            return StorageHandler.GetStorageHandler(_session, fileTypeToApply).ReindexDocument(properties);
        }

        /// <summary>
        /// Splits a document into several page-based documents
        /// </summary>
        /// <param name="sourceRendition">The rendition to split into documents</param>
        /// <param name="properties">The properties for the various documents</param>
        /// <returns>A collection of documents created from the source rendition</returns>
        public DocumentList SplitDocument(Rendition sourceRendition, DocumentStorageProperties properties)
        {
            Guard.VerifyArgumentNotNull(sourceRendition, "sourceDocument");
            Guard.VerifyArgumentNotNull(properties, "properties");

            // Set any unset properties based on the specified rendition
            setBasicPropertiesIfNotSet(sourceRendition, properties);

            DocumentList documentList = new DocumentList();

            // Only maximum revision renditions will have been extracted at this point
            // set the rendition's document properties to true
            var docProperties = DocumentProperties.GetDocumentProperties(_session, sourceRendition, DocumentProperties.QueryFlags.Rendering, new DocumentProperties.QueryParameters
            {
                GetPageCountForOLE = true,
                GetPageCountForText = true
            });

            // Depending on whether there is a page range, either split apart every page
            // of the document, or create one new document with the pages in the range
            if (properties.PageLayoutProperties.PageRange == null ||
                !properties.PageLayoutProperties.PageRange.HasItems())
            {
                // Loop through each page of the source rendition
                for (int i = 0; i < docProperties.RenderingInfo.PageCount; i++)
                {
                    // Each iteration opens a new-document editor, so the split makes one new
                    // document per source page.
                    using (var de = sourceRendition.GetDocumentEditor(DocumentEditor.Action.NewDocument, false) as PageBasedDocumentEditor)
                    {
                        if (de == null)
                        {
                            throw new System.InvalidOperationException(string.Format("Cannot split document rendition. Rendition {0} of document ({1}) is not page-based",
                                sourceRendition.ID, sourceRendition.DocumentID));
                        }
                        
                        // Set properties of document editor
                        this.setDocumentEditorProperties(de, properties);

                        // Now copy the source page range to the new document
                        de.AddPage(sourceRendition, i,0, properties.DocumentProperties.CopyNotes);

                        // Complete the split
                        var newRend = de.Execute();

                        // add it to the collection
                        documentList.Add(newRend.Document);
                    }
                }
            }
            else
            {
                var doc = createDocumentFromSelectedPagesOfRendition(sourceRendition, docProperties.RenderingInfo.PageCount, properties);
                if (doc != null)
                {
                    documentList.Add(doc);
                }
            }

            return documentList;
        }

        /// <summary>
        /// Overwrites the specified file type pages of a document
        /// </summary>
        /// <param name="pageData">The page data to utilize for the overwrite</param>
        /// <param name="props">The document properties to specify what pages should be overwritten</param>
        /// <returns>A new revision that has been stored</returns>
        /// <remarks>
        /// The pages that differ from the pages in the given PageDataList will be replaced.
        /// </remarks>
        public Rendition StoreDocumentOverwrite(PageData pageData, DocumentStorageProperties props)
        {
            PageDataList pdl = new PageDataList();
            pdl.Add(pageData);
            return StoreDocumentOverwrite(pdl, props);

        }

        /// <summary>
        /// Deletes the rendition.  This will remove the rendition from the database and image server
        /// </summary>
        /// <param name="props">The storage properties to use in deleting the rendition.  
        /// The Rendition, File Type and DocID are required for this method.</param>
        public void DeleteRendition(DocumentStorageProperties props)
        {
            // The rendition is deleted when the user holds the delete-rendition privilege on the
            // document type, or when that privilege is overridden for this document.
            if (Meldanix.Core.User.GetDocumentTypePrivileges(this._session, DocumentPrivilege.DOCUMENT_DELETERENDITION, props.DocumentProperties.Rendition.Document.DocumentType.ID)
                || this._session.Security.IsDocumentPrivilegeOverridden(props.DocumentProperties.Rendition.DocumentID, DocumentPrivilege.DOCUMENT_DELETERENDITION))
            {
                StorageHandler.GetStorageHandler(_session, props.SystemProperties.FileType).DeleteRendition(props);
            }
            else
            {
                throw new InvalidOperationException("User '" + this._session.User.DisplayName + "' does not have permissions to delete renditions.");
            }
        }

        /// <summary>
        /// Overwrites the specified file type pages of a document
        /// </summary>
        /// <param name="pageDataList">The page data to utilize for the overwrite</param>
        /// <param name="props">The document properties to specify what pages should be overwritten</param>
        /// <returns>A new revision that has been stored</returns>
        /// <remarks>
        /// The pages that differ from the pages in the given PageDataList will be replaced.
        /// </remarks>
        public Rendition StoreDocumentOverwrite(PageDataList pageDataList, DocumentStorageProperties props)
        {
            // Vefiy that the user has the correct privileges to store the document.
            if (verifyUserRights(
                        props.DocumentProperties.Document,
                        props.DocumentProperties.DocumentType,
                        SaveType.Overwrite) == false)
            {
                throw new InvalidOperationException("Do not have permissions.");
            }

            return StorageHandler.GetStorageHandler(_session, props.SystemProperties.FileType).StoreDocumentOverwrite(pageDataList, props);
        }

        /// <summary>
        /// Stores the page data as markup on a Document.  If the page data is the proper format, then the markup
        /// will be "burned" into the image server.  If the format is not supported, then the markup will be stored
        /// on the default renditionable file type for the document.
        /// </summary>
        /// <param name="pageData">The page data to store as a markup</param>
        /// <param name="props">The storage properties for the new document.  At a minimum, the document, file type and default rendition must be specified</param>
        /// <returns>The document the markup was stored on</returns>
        /// <remarks>
        /// If the video file contains frame rates != 1 fps, the pageData should be supplied by calling
        /// <see cref="Meldanix.Core.DocumentDataProvider.GetDocument">GetDocument</see> with PageDataProperty.ForceToBackingFileStream = true.
        /// Otherwise, the markup will be incorrect when re-rendered.
        /// </remarks>
        public Document StoreMarkups(PageDataList pageData, DocumentStorageProperties props)
        {
            Document doc = props.DocumentProperties.Document;
            DocumentType docType = props.DocumentProperties.DocumentType;

            // First, check if the user has the rights to save markup.
            if (verifyUserRights(
                    doc,
                    docType,
                    SaveType.Revision) == false)
            {
                throw new InvalidOperationException("Do not have permissions.");
            }

            // We have the right to save a revision; now make sure the user has doc modify rights.
            // Utilize the doc type this way just in case it is a new document type we are going to create.
            if (Meldanix.Core.User.GetDocumentTypePrivileges(
                    this._session,
                    DocumentPrivilege.DOCUMENT_MODIFY,
                    docType.ID) == false)
            {
                throw new InvalidOperationException("User does not have privileges to modify this document.");
            }

            // Make sure that the client is not disabled from using the markup toolbar
            if( User.AccessPermissions(_session, ClientPrivilege.DisableMarkupToolbar) == true)
            {
                throw new InvalidOperationException("Burning of markups is not allowed for a Session that has ClientPrivilege.DisableMarkupToolbar enabled.");
            }

            if (docType.Options.AllowMarkups == false)
            {
                throw new InvalidOperationException("The Document Type is not configured to allow burning of image markups.");
            }

            // There are a couple possibilities of what will happen here.  If we don't have a LinkedPageDataList, then
            // we need to grab the image modifications
            if (pageData.Count == 0)
            {
                pageData = getModifiedPageDataCollectionForDocument(doc,
                                                                   props.DocumentProperties.Rendition,
                                                                   props.DocumentProperties.ImageModifications,
                                                                   props.PageLayoutProperties.UseColor,
                                                                   !props.PageLayoutProperties.UseColor,
                                                                   props.SystemProperties.AdjustBlackAndWhite);
            }

            // always push markup TIFs to Image on Base Default
            FileType imageFileType = Meldanix.Core.FileType.FromID(this._session.DataSourceName, FileTypes.ImageOnBaseDefault);
            var storageHandler = StorageHandler.GetStorageHandler(_session, imageFileType);

            // Set the properties to save the revision
            DocumentStorageProperties newProperties = new DocumentStorageProperties();
            // Markup is always saved as a new revision in the default image file type. Notes are
            // copied so they survive onto the new revision.
            newProperties.DocumentProperties.Document = doc;
            newProperties.SystemProperties.FileType = imageFileType;
            newProperties.DocumentProperties.Comment = props.DocumentProperties.Comment;
            newProperties.DocumentProperties.CopyNotes = true;

            // The page data list is disposed after storage, including lists passed in by the
            // caller.
            using (pageData)
            {
                storageHandler.StoreRevision(pageData, newProperties);
            }
            return doc;
        }

        /// <summary>
        /// Stores a new document using the given page data and storage properties
        /// </summary>
        /// <param name="pageData">The data to store</param>
        /// <param name="props">the storage properties to use in creating the document</param>
        /// <returns>The Document created in storing the newly created document</returns>
        public virtual Document StoreNewDocument(PageData pageData, DocumentStorageProperties props)
        {
            PageDataList pdl = new PageDataList();
            pdl.Add(pageData);
            return StoreNewDocument(pdl, props);
        }

        /// <summary>
        /// Stores a new document using the given page data and storage properties
        /// </summary>
        /// <param name="pageData">The data to store</param>
        /// <param name="props">the storage properties to use in creating the document</param>
        /// <returns>The Document created in storing the newly created document</returns>
        public virtual Document StoreNewDocument(PageDataList pageData, DocumentStorageProperties props)
        {
            //Vefiy that the user has the correct privileges to store the document.
            if (verifyUserRights(
                            props.DocumentProperties.Document,
                            props.DocumentProperties.DocumentType,
                            SaveType.New) == false)
            {
                throw new InvalidOperationException("Do not have permissions.");
            }

            var storageHandler = StorageHandler.GetStorageHandler(_session, props.SystemProperties.FileType);

            // Create the batch
            BatchScan batch = null;

            bool lockBatch = false;

            // A newly created batch is locked for the save while it is set up. lockBatch ends up
            // true when the caller did not ask to keep the lock, meaning the lock must be released
            // here.
            if (props.BatchProperties.CreateBatch)
            {
                ScanQueue sq = props.BatchProperties.ScanQueue;
                if (sq == null)
                {
                    throw new ArgumentNullException("BatchProperties must contain a ScanQueue in order to create a new batch");
                }

                batch = BatchScan.CreateBatch(_session, props.BatchProperties.ScanQueue, props.BatchProperties.CustomBatchFlags);

                // Always lock the batch until required operations are complete.
                batch.Lock(LockType.SAVE_OBJECT);

                // See if we need to unlock before completing or if we need to retain the lock.
                lockBatch = props.BatchProperties.LockBatch == false;

                bool status;
                status = Meldanix.Core.Batch.Routing.ScanProcessManager.ForceBatchToStatus(
                        // the session to report against
                        _session,
                        // the batch to change status
                        batch,
                        // the desired status
                        props.BatchProperties.BatchStatus);

                // Disconnected scanning follows from the status the batch was forced into.
                batch.DisconnectedScanning = batch.Status == Meldanix.Common.Core.BatchStatus.DisconnectedScanningInProgress;

                if (string.IsNullOrEmpty(props.BatchProperties.BatchName))
                {
                    batch.AutoName();
                }
                else
                {
                    batch.Name = props.BatchProperties.BatchName;
                }
                batch.Save();
                // The new batch ID is written back so the document is stored into this batch, and
                // so the check after storage can recognise it.
                props.BatchProperties.BatchID = batch.ID;
            }
            else if (props.BatchProperties.BatchID != 0)
            {
                // An existing batch is loaded with batch query security overridden.
                using (_session.Security.OverrideBatchQuerySecurityChecks())
                {
                    batch = BatchScan.FromID(_session, props.BatchProperties.BatchID);
                }
            }

            // set the store keyset data
            if (batch != null && batch.ScanQueue != null)
            {
                props.KeywordProperties.StoreKeysetData = batch.ScanQueue.StoreKeywordSetData;
            }

            var retVal = storageHandler.StoreNewDocument(pageData, props);

            // Batch bookkeeping only runs when the handler stored the document in the expected
            // batch. Without a batch object, the document is saved directly.
            if (retVal.BatchID == props.BatchProperties.BatchID)
            {
                if (batch != null)
                {
                    batch.AddDocument(retVal, props.DocumentProperties.DocumentStatus);

                    // if it's custom process, do not commit now, but do unlock if appropriate.
                    if (batch.ScanQueue.CustomScanProcess)
                    {
                        if (lockBatch || props.BatchProperties.CloseBatch)
                        {
                            batch.TryUnlock(LockType.SAVE_OBJECT);
                        }
                        if (props.BatchProperties.CloseBatch)
                        {
                            batch.Close(props.BatchProperties.TransitionBatch, false);
                        }
                    }
                    else
                    {
                        if (props.BatchProperties.CloseBatch)
                        {
                            batch.Close(props.BatchProperties.TransitionBatch, false);
                        }
                        if (lockBatch)
                        {
                            batch.TryUnlock(LockType.SAVE_OBJECT);
                        }
                    }
                }
                else
                {
                    retVal.Save();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Stores new document(s) by copying pages from an existing document rendition.
        /// </summary>
        /// <param name="originalRendition">The rendition to create the documents from.</param>
        /// <param name="props">Document storage properties for each new document that will be created.</param>
        /// <returns>The newly created document.</returns>
        /// <remarks>
        /// <para>If there is more than 1 page flagged to add, there will be a new document created for each page flagged to add.</para>
        /// <para>This method will check for AddPageToSelfAppendMatching.  If a document is found that has all appendToDocument keywords that match
        /// as well as one document matching one or more appendToExisting, then a new page will be added to that document. If multiple
        /// documents are found, then the behavior varies slightly depending on whether any configured duplicate argument is set.</para>
        /// </remarks>
        public virtual Document StoreNewDocumentFromPages(Rendition originalRendition, DocumentStorageProperties props)
        {
            if (!User.AccessPermissionsWithOverrides(_session, ClientPrivilege.CAN_IMPORT_DOC))
            {
                throw new InvalidOperationException("User #" + _session.User.ID + " does not have rights to create documents");
            }

            // Filter out any inaccessible keyword records.
            props.KeywordProperties.KeywordRecords = DocumentUtility.CopyRestrictedSecurityMaskedKeywordsFromSource(_session, originalRendition.Document, props.KeywordProperties.KeywordRecords);

            // Determine whether to delete pages from the source rendition. If specifying a revisable document type,
            // also need AllowDocumentRevisions.
            bool _deletePagesFromOriginalRendition = false;
            // Pages are only removed from the source for a partial range on an editable file type.
            // Revisable types need the import-revision right, and others need the delete-page
            // right.
            if (props.PageLayoutProperties.DeletePagesFromSourceRendition
                && props.PageLayoutProperties.PageRange != null
                && !props.PageLayoutProperties.PageRange.IsExplicitAllPages
                && originalRendition.FileType.CanEditPages)
            {
                if (originalRendition.Document.DocumentType.IsRevisable == true)
                {
                    if (!User.AccessPermissionsWithOverrides(_session, ClientPrivilege.CAN_IMPORT_REVISION))
                    {
                        throw new InvalidOperationException("User #" + _session.User.ID + " does not have rights to create revisions");
                    }
                }
                else if (!originalRendition.Document.DocumentType.GetDocumentTypePrivilege(_session, DocumentPrivilege.DOCUMENT_DELETEPAGE))
                {
                    throw new InvalidOperationException("User #" + _session.User.ID + " does not have rights to delete pages");
                }
                _deletePagesFromOriginalRendition = true;
            }

            // Logging is turned off for the copy itself; one page-copied audit entry is written at
            // the end instead.
            props.SystemProperties.AllowLogging = false;
            setBasicPropertiesIfNotSet(originalRendition, props);

            // Get page datas from the original document
            using (PageDataList pageDatas = getPageDatasForStorage(_session, originalRendition, props, true))
            {
                // If Batch processing doesn't have a side effect of distributing the document
                // into batches we will support a simple configuration that will store the
                // new document in the same batch and with the same status as the original document.
                if (String.Equals(SystemSettings.GetSystemSettings(_session.DataSourceName)[Meldanix.SystemSetting.ENABLE_DISABLE_DISTRIBUTION]
                                    , "1"
                                    , StringComparison.OrdinalIgnoreCase))
                {
                    props.BatchProperties.BatchID = originalRendition.Document.BatchID;
                    props.DocumentProperties.DocumentStatus = originalRendition.Document.Status;
                }

                Document retVal;

                // Creating a document is permitted here under the import right checked above.
                using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.CAN_CREATE_DOC))
                {
                    retVal = this.StoreNewDocument(pageDatas, props);
                }

                // The source pages are removed only after the new document exists. Revisable
                // sources get a new revision, and others have their rendition edited.
                if (_deletePagesFromOriginalRendition)
                {
                    if (originalRendition.Document.DocumentType.IsRevisable)
                    {
                        //Create new revision
                        StorageHandler.DeletePagesFromRevision(_session, originalRendition, props.PageLayoutProperties.PageRange, props.DocumentProperties.Comment);
                    }
                    else
                    {
                        //Rendition document, update rendition
                        StorageHandler.DeletePagesFromRendition(_session, originalRendition, props.PageLayoutProperties.PageRange, null);
                    }
                }

                // Log the operation.
                LogTransactionItem.DocumentPageCopied entry = AuditEntry.NewEntry<LogTransactionItem.DocumentPageCopied>(_session);
                entry.Document = retVal;
                entry.OriginalDocumentID = originalRendition.Document.ID;
                entry.OriginalDocumentBatchID = originalRendition.Document.BatchID;
                entry.Save();
                return retVal;
            }
        }

        /// <summary>
        /// Stores a new document as a redaction without a new page.  
        /// </summary>
        /// <param name="props">the storage properties to use in creating the redaction
        /// The document, revision and default rendition should be specified in the properties</param>
        /// <returns>The document the redaction was saved on.</returns>
        public Document StoreRedaction(DocumentStorageProperties props)
        {
            var pdl=new PageDataList();
            return StoreRedaction(pdl,props);
        }

        /// <summary>
        /// Stores the redaction information as configured in props and the given page data.
        /// </summary>
        /// <param name="pageData">The new page data</param>
        /// <param name="props">the storage properties to use in creating the redaction.
        /// The document, revision and default rendition should be specified in the properties</param>
        /// <returns>The document the redaction was saved on</returns>
        public Document StoreRedaction(PageData pageData, DocumentStorageProperties props)
        {
            var pdl = new PageDataList();
            pdl.Add(pageData);
            return StoreRedaction(pdl, props);
        }

        /// <summary>
        /// Stores the redaction information as configured in props and the given page data.
        /// </summary>
        /// <param name="pdList">The collection of new page datas</param>
        /// <param name="props">the storage properties to use in creating the redaction
        /// The document, revision and default rendition should be specified in the properties</param>
        /// <returns>The document the redaction will be saved on</returns>
        public Document StoreRedaction(PageDataList pdList, DocumentStorageProperties props)
        {
            //Vefiy that the user has the correct privileges to store the document.
            if (verifyUserRights(
                            props.DocumentProperties.Document,
                            props.DocumentProperties.Document.DocumentType,
                            SaveType.Redaction) == false)
            {
                throw new InvalidOperationException("Do not have permissions.");
            }

            return applyRedaction(pdList, props);
        }

        /// <summary>
        /// Stores the redaction and signature from a signature pad in the redact signature flavor.
        /// </summary>
        /// <param name="pdList">Page Data for the signature image.</param>.
        /// <param name="props">The Document Storage Properties.</param>
        /// <returns>The inserted document.</returns>
        public Document StoreSignatureRedaction(PageDataList pdList, DocumentStorageProperties props)
        {
            if (verifyUserRights(
                props.DocumentProperties.Document,
                props.DocumentProperties.Document.DocumentType,
                SaveType.SignWithSignaturePad) == false)
            {
                throw new InvalidOperationException("Do not have permissions.");
            }

            return this.applyRedaction(pdList, props);
        }

        /// <summary>
        /// Stores the signature information as configured in props and the given page data.
        /// </summary>
        /// <param name="pdList">The collection of new page datas</param>
        /// <param name="props">the storage properties to use in creating the redaction
        /// The document, revision and default rendition should be specified in the properties</param>
        /// <returns>The document the signature will be saved on</returns>
        public Document StoreSignature(PageDataList pdList, DocumentStorageProperties props)
        {
            Document doc = props.DocumentProperties.Document;
            bool isRevisable = doc.DocumentType.IsRevisable;
            bool createNewDocument = doc.DocumentType.Options.CreateNewDocument;

            // Revisable types get a revision, types set to create a new document get a new one,
            // and all others are overwritten in place.
            SaveType saveType = SaveType.Overwrite;
            if (isRevisable)
            {
                saveType = SaveType.Revision;
            }
            else if (createNewDocument)
            {
                saveType = SaveType.New;
            }
            else
            {
                saveType = SaveType.Overwrite;
            }

            //Verify that the user has the correct privileges to store the document.
            if (verifyUserRights(
                            props.DocumentProperties.Document,
                            props.DocumentProperties.Document.DocumentType,
                            saveType) == false)
            {
                throw new InvalidOperationException("Do not have permissions.");
            }

            if (pdList.Count == 0)
            {
                pdList.AddRange(getModifiedPageDataCollectionForDocument(doc,
                                                                    props.DocumentProperties.Rendition,
                                                                    props.DocumentProperties.ImageModifications,
                                                                    props.PageLayoutProperties.UseColor,
                                                                    !props.PageLayoutProperties.UseColor,
                                                                    props.SystemProperties.AdjustBlackAndWhite));
            }

            // Always push optimized TIF to Image on Base Default
            FileType imageFileType = FileType.FromID(_session.DataSourceName, FileTypes.ImageOnBaseDefault);
            var storageHandler = StorageHandler.GetStorageHandler(_session, imageFileType);
            Document retVal;

            using (pdList)
            {
                if (saveType == SaveType.Overwrite)
                {
                    Rendition imageRendition;
                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOCUMENT_VIEW, DocumentPrivilege.DOCUMENT_VIEWNATIVE))
                    {
                        imageRendition = props.DocumentProperties.Rendition ?? props.DocumentProperties.Document.DefaultRenditionOfLatestRevision;
                    }

                    // Overwriting with a signature is limited to image renditions.
                    if(imageRendition.FileType.DisplayType != DisplayType.Image )
                    {
                        throw new InvalidOperationException(string.Format("Can only overwrite document with a signature if it is Image File Format. Document ID {0}", doc.ID));
                    }

                    var newProperties = new DocumentStorageProperties();
                    newProperties.DocumentProperties.Document = doc;
                    newProperties.SystemProperties.FileType = imageRendition.FileType;
                    newProperties.DocumentProperties.Rendition = imageRendition;
                    newProperties.DocumentProperties.DocumentType = doc.DocumentType;
                    newProperties.DocumentProperties.CopyNotes = true;
                    storageHandler.StoreDocumentOverwrite(pdList, newProperties);
                    retVal = doc;

                }
                else if (saveType == SaveType.Revision)
                {
                    // Set the properties to save the revision
                    DocumentStorageProperties newProperties = new DocumentStorageProperties();
                    newProperties.DocumentProperties.Document = doc;
                    newProperties.SystemProperties.FileType = imageFileType;
                    newProperties.DocumentProperties.Comment = props.DocumentProperties.Comment;
                    newProperties.DocumentProperties.CopyNotes = true;
                    storageHandler.StoreRevision(pdList, newProperties);
                    retVal = doc;
                }
                else //(saveType == SaveType.New)
                {
                    var newProperties = new DocumentStorageProperties();
                    newProperties.DocumentProperties.DocumentType = doc.DocumentType;
                    newProperties.SystemProperties.FileType = imageFileType;
                    newProperties.SystemProperties.DocumentDate = doc.DocumentDate;

                    bool canUseNull = true;
                    bool restricted = false;
                    // Keywords are transferred into the same document type for the new signed
                    // document.
                    var kwRecords = KeywordRecordUtility.TransferKeywordRecords(_session, doc.DocumentType, doc.KeywordRecords, ref canUseNull, ref restricted);
                    newProperties.KeywordProperties.KeywordRecords = kwRecords;
                    newProperties.DocumentProperties.Rendition = doc.DefaultRenditionOfLatestRevision;
                    newProperties.DocumentProperties.Comment = props.DocumentProperties.Comment;
                    newProperties.DocumentProperties.CopyNotes = true;
                    newProperties.DocumentProperties.DocumentStatus = props.DocumentProperties.DocumentStatus;
                    newProperties.BatchProperties.BatchID = props.BatchProperties.BatchID;
                    retVal = StoreNewDocument(pdList, newProperties);
                }

            }
            return retVal;
        }

        /// <summary>
        /// Stores a new rendition on a document using the given page data
        /// </summary>
        /// <param name="pageData">the page data to utilize for the new rendition</param>
        /// <param name="props">the storage properties to use for the new rendition.  The document and revision must be specified.</param>
        /// <returns>The new rendition</returns>
        public Rendition StoreRendition(PageData pageData, DocumentStorageProperties props)
        {
            PageDataList pdl = new PageDataList();
            pdl.Add(pageData);
            return StoreRendition(pdl, props);
        }

        /// <summary>
        /// Stores a new rendition on a document using the given page data
        /// </summary>
        /// <param name="pageData">the page data to utilize for the new rendition</param>
        /// <param name="props">the storage properties to use for the new rendition.  The document and revision must be specified.</param>
        /// <returns>The new rendition</returns>
        public Rendition StoreRendition(PageDataList pageData, DocumentStorageProperties props)
        {
            if (verifyUserRights(
                            props.DocumentProperties.Document,
                            props.DocumentProperties.Document.DocumentType,
                            SaveType.Rendition) == false)
            {
                throw new InvalidOperationException("User '" + this._session.User.DisplayName + "' does not have permissions to create renditions.");
            }

            Rendition rend;
            using (this._session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOCUMENT_VIEW))
            {
                // Only one rendition per file type is allowed on the latest revision. Looking it
                // up needs view rights, which are overridden here.
                rend = props.DocumentProperties.Document.LatestRevision.Renditions[props.SystemProperties.FileType.ID];
            }

            if (rend != null)
            {
                throw new System.InvalidOperationException(
                    "Specified Revision already contains a Rendition for File Type: (" +
                    props.SystemProperties.FileType.ID.ToString() + ")");
            }

            return StorageHandler.GetStorageHandler(_session, props.SystemProperties.FileType).StoreRendition(pageData, props);
        }

        /// <summary>
        /// Stores a new revision on a document using the given page data
        /// </summary>
        /// <param name="pageData">the page data to utilize for the new revision</param>
        /// <param name="props">the storage properties to use for the new revision.  The document and revision must be specified.</param>
        /// <returns>The new revision</returns>
        public Revision StoreRevision(PageData pageData, DocumentStorageProperties props)
        {
            PageDataList pdList = new PageDataList();
            pdList.Add(pageData);

            return StoreRevision(pdList, props);
        }

        /// <summary>
        /// Stores a new revision on a document using the given page data
        /// </summary>
        /// <param name="pageData">the page data to utilize for the new revision</param>
        /// <param name="props">the storage properties to use for the new revision.  The document and revision must be specified.</param>
        /// <returns>The new revision</returns>
        public Revision StoreRevision(PageDataList pageData, DocumentStorageProperties props)
        {
            if (verifyUserRights(
                            props.DocumentProperties.Document,
                            props.DocumentProperties.Document.DocumentType,
                            SaveType.Revision) == false)
            {
                throw new InvalidOperationException("User '" + this._session.User.DisplayName + "' does not have permissions to create revisions.");
            }


            return StorageHandler.GetStorageHandler(_session, props.SystemProperties.FileType).StoreRevision(pageData, props);
        }

        /// <summary>
        /// Stores new revision(s) of the given document by copying pages from an existing document rendition.
        /// </summary>
        /// <param name="originalRendition">The document rendition to copy pages from to produce a new document.</param>
        /// <param name="props">The document storage properties to use in creating the new document.
        /// The page range is required in document storage properties as it provides a list of the pages
        /// to be copied to the new document.</param>
        /// <returns>The new document revision</returns>
        public Revision StoreRevisionFromPages(Rendition originalRendition, DocumentStorageProperties props)
        {
            if (!User.AccessPermissionsWithOverrides(_session, ClientPrivilege.CAN_IMPORT_REVISION))
            {
                throw new InvalidOperationException("User #" + _session.User.ID + " does not have rights to create revisions");
            }

            setBasicPropertiesIfNotSet(originalRendition, props);

            // Get page datas for the original document
            using (PageDataList pageDatas = getPageDatasForStorage(_session, originalRendition, props))
            {
                // Revision pages are stored in the source document's batch.
                props.BatchProperties.BatchID = originalRendition.Document.BatchID;
                Revision retVal = this.StoreRevision(pageDatas, props);
                return retVal;
            }
        }

        #region SERVER ONLY STORAGE APIs
        /// <summary>
        /// Handles a bulk of logic of how to store an imported document using the given storage action properties
        /// </summary>
        /// <param name="session">The session used to obtain the source file type of the document to store</param>
        /// <param name="storageActionProperties">properties that specify what, where and how to import the document</param>
        /// <param name="pdl">The collection of page data to import</param>
        /// <param name="appendAction">An APPEND result to specify if the document should be appended to the top or bottom of an existing document</param>
        /// <param name="action">The action taken for storing this document</param>
        /// <param name="pageCounter">A count of the next page number to store on the document.  This will not be filled in if the page counter already greater than
        /// zero or if the AppendAction is AppendToBeginning.  Note that the pageCounter is zero based</param>
        /// <param name="document">Out value of the document inserted document, may be null depending on the value of action</param>
        public static void StoreDocumentBasedOnStorageAction(
                        Session session,
                        StorageActionProperties storageActionProperties,
                        PageDataList pdl,
                        out AppendAction appendAction,
                        out StorageAction action,
                        out long pageCounter,
                        out Document document)
        {
            // Action is read from storageActionProperties before the null check below, so a null
            // argument throws NullReferenceException rather than ArgumentNullException.
            action = storageActionProperties.Action;
            appendAction = AppendAction.DoNotAppend;
            pageCounter = 0;
            document = null;
            string comment = null;

            if (storageActionProperties == null)
            {
                throw new ArgumentNullException("storageActionProperties", "'storageActionProperties' can not be null for the StoreDocument request");
            }

            if (storageActionProperties.FileType == null)
            {
                throw new ArgumentNullException("fileType", "fileType not provided");
            }

            // Indicates if the document should be retrieved again to verify existence
            bool appendedOnUniqueBarCode = false;

            ScanQueue sq = ScanQueue.FromID(session.DataSourceName, storageActionProperties.ScanQueueID);
            BatchDocumentStep basedOnStatusStep = null;
            if (storageActionProperties.StatusStepID != 0)
            {
                basedOnStatusStep = BatchDocumentStep.FromID(session, storageActionProperties.StatusStepID);
            }
            ProcessStepSettings settings = new ProcessStepSettings(sq, basedOnStatusStep);

            // Set the rescan flag
            bool isRescanOperation = false;
            long parentDocID = storageActionProperties.DocID;
            long relativePage = storageActionProperties.RelativePage;
            // check to see if the page should be retaken
            if (storageActionProperties.RescanPage)
            {
                Document doc = Document.FromID(session, parentDocID);
                if (doc != null)
                {
                    LogTransactionItem.DocModRescannedPage rescanEntry = AuditEntry.NewEntry<LogTransactionItem.DocModRescannedPage>(session);
                    rescanEntry.Document = doc;
                    rescanEntry.ScanQueueID = BatchScan.FromID(session, doc.BatchID)?.ScanQueue?.ID ?? sq?.ID ?? 0;
                    rescanEntry.PageID = relativePage + 1;
                    rescanEntry.Save();
                }
            }

            // Attempt to resolve StorageAction at the lowest levels
            if (action == StorageAction.Unknown
                || (action == StorageAction.AddPage && storageActionProperties.BarCodeUnique != string.Empty))
            {
                // Added AddPage here because if IGNORE is unique, it will never find the parent doc and thus not apply any appending logic
                StorageAction originalAction = action;

                // Determine a storage action based on existing settings
                action = determineStorageActionAndGetDocument(session,
                                                              settings,
                                                              storageActionProperties.DocType,
                                                              storageActionProperties.FileType,
                                                              storageActionProperties.KeywordRecords,
                                                              storageActionProperties,
                                                              out document,
                                                              out appendedOnUniqueBarCode,
                                                              out comment);

                // When AddPage finds no barcode parent, the original action is kept and the rescan
                // path reloads the parent from DocID. If DocID is 0 that reload yields null, and
                // the action then becomes CreateDocument.
                if (document == null && originalAction == StorageAction.AddPage)
                {
                    // restore the original action since the parent document was not be found
                    action = originalAction;
                    isRescanOperation = true;
                }
                else if (appendedOnUniqueBarCode)
                {
                    //storage action is updated in getParentDocumentAndSetStorageAction call

                    // Determine an append action based on existing settings, storage action and page info
                    if (settings.AreSet && settings.BarcodeAppendToBeginning &&
                        (!settings.BarcodeAppendEntireDocument || (document.ID != parentDocID || relativePage != -1)) &&
                        storageActionProperties.BatchIDString == string.Empty)
                    {
                        if (relativePage == -1)
                        {
                            // Inserting at the start maps "no selected page" to index 0.
                            relativePage = 0;
                            storageActionProperties.InsertionPos = ListInsertionPosition.InsertedAtBeginning;
                        }
                        else
                        {
                            storageActionProperties.InsertionPos = ListInsertionPosition.InsertedBeforeSpecifiedItem;
                        }
                        appendAction = AppendAction.AppendInsert;
                    }
                    else if (document.ID == parentDocID && relativePage > 0 && storageActionProperties.BatchIDString == string.Empty)
                    {
                        appendAction = AppendAction.AppendAfterSelected;
                    }
                    else
                    {
                        // Make sure we always use the 'append top/bottom' logic when we append to a document that has > 1 match
                        if (document.ID != parentDocID && relativePage == -1 &&
                            (action == StorageAction.AddPage || action == StorageAction.AppendRevision) &&
                            (settings.AreSet && settings.BarcodeAppendMatches || settings.BarcodeAppendEntireDocument))
                        {
                            if (settings.BarcodeAppendToBeginning)
                            {
                                relativePage = 0;
                                storageActionProperties.InsertionPos = ListInsertionPosition.InsertedAtBeginning;
                                appendAction = AppendAction.AppendInsert;
                            }
                            else
                            {
                                appendAction = AppendAction.AppendAfterSelected;
                            }
                        }
                    }
                }
                else if (document == null)
                {
                    appendAction = AppendAction.DoNotAppend;
                    isRescanOperation = true; //if there's no matches in batching, know if we're rescanning and it should insert...
                }
                else if (document != null && action == StorageAction.AddPage && Meldanix.StringUtils.IsNullOrEmpty(storageActionProperties.BarCodeUnique))
                {
                    if (settings.AreSet && settings.AppendToBeginning)
                    {
                        if (relativePage == -1)
                        {
                            relativePage = 0;
                            storageActionProperties.InsertionPos = ListInsertionPosition.InsertedAtBeginning;
                        }
                        else
                        {
                            storageActionProperties.InsertionPos = ListInsertionPosition.InsertedBeforeSpecifiedItem;
                        }
                        appendAction = AppendAction.AppendInsert;
                    }
                    else
                    {
                        appendAction = AppendAction.AppendAfterSelected;
                    }
                    BatchScan batch = BatchScan.FromID(session, document.BatchID);
                    if (batch != null)
                    {
                        ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.ScanDocument, null, null, null, document.ID);
                    }
                }
            }
            else
            {
                // From Imports or Retake
                isRescanOperation = true;
            }

            // From here we know who we are going to append to or if we are making a new doc
            // Here we modify the storageActionProperties object's keys by pulling the barcode keys off if we're appending
            if (isRescanOperation)
            {
                if (storageActionProperties.OverrideSecurity)
                {
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        document = parentDocID == 0 ? null : Document.FromID(session, parentDocID);
                    }
                }
                else
                {
                    document = parentDocID == 0 ? null : Document.FromID(session, parentDocID);
                }

                if (document == null)
                {
                    action = StorageAction.CreateDocument;
                }
                else if (Meldanix.StringUtils.IsNotNullOrEmpty(storageActionProperties.BarCodeUnique))
                {
                    // We need to reset the page counter to 0 since we are inserting at 0 and have a bar code to appened on (which just routed here)
                    relativePage = 0;
                }
            }

            using (pdl)
            {
                // Store document
                DocumentStorageProperties docStorageProperties = new DocumentStorageProperties();
                docStorageProperties.BatchProperties.BatchName = storageActionProperties.BatchName;
                docStorageProperties.BatchProperties.BatchStatus = storageActionProperties.BatchStatus;
                docStorageProperties.BatchProperties.CloseBatch = storageActionProperties.CloseBatch;
                docStorageProperties.BatchProperties.CreateBatch = storageActionProperties.CreateBatch;
                docStorageProperties.BatchProperties.LockBatch = storageActionProperties.LockBatch;
                docStorageProperties.BatchProperties.TransitionBatch = storageActionProperties.TransitionBatch;
                docStorageProperties.KeywordProperties.ApplyDefaultKeywords = storageActionProperties.ApplyDefaultKeywords;
                docStorageProperties.KeywordProperties.ExpandKeywordSets = storageActionProperties.ExpandKeysets;
                docStorageProperties.SystemProperties.DocumentDate = storageActionProperties.DocumentDate;
                docStorageProperties.SystemProperties.FilePaths = storageActionProperties.FilePaths;
                docStorageProperties.BatchProperties.BatchID = storageActionProperties.BatchIDLong;
                docStorageProperties.DocumentProperties.DocumentStatus = storageActionProperties.DocumentStatus;
                docStorageProperties.PageLayoutProperties.PageFlips = storageActionProperties.Flips;
                docStorageProperties.PageLayoutProperties.PageRotations = storageActionProperties.Rotations;
                docStorageProperties.PageLayoutProperties.PageSuppressions = storageActionProperties.BlankPages;
                docStorageProperties.BatchProperties.ScanQueue = sq;
                // A comment produced by the barcode matching, if there is one, replaces the
                // caller's comment.
                docStorageProperties.DocumentProperties.Comment = comment == null ? storageActionProperties.Comment : comment;
                docStorageProperties.KeywordProperties.KeywordRecords = storageActionProperties.KeywordRecords;
                docStorageProperties.StorageOptions = storageActionProperties.StorageOptions;
                docStorageProperties.SystemProperties.DiskgroupID = storageActionProperties.DiskGroupID;
                docStorageProperties.SystemProperties.FileType = storageActionProperties.FileType;
                docStorageProperties.DocumentProperties.Document = document;
                docStorageProperties.DocumentProperties.Rendition = document?.DefaultRenditionOfLatestRevision;
                // Documents imported without a scan queue are committed straight away. Queue
                // imports are left for the batch process.
                docStorageProperties.DocumentProperties.CommitDocument = sq == null;
                docStorageProperties.DocumentProperties.DocumentType = storageActionProperties.DocType;

                storageActionProperties.Settings = settings;
                // The adjusted relative page and settings are written back so the AddPage handler
                // sees the values resolved here.
                storageActionProperties.RelativePage = relativePage;
                storageActionProperties.AppendedOnUniqueBarCode = appendedOnUniqueBarCode;

                // Pass a reference to the selected document, whether or not one was found
                // If one is found it may be the same as the one this PageData is being imported for
                pageCounter = storeDocumentBasedOnStorageAction(session, docStorageProperties, storageActionProperties, pdl, action, out document);
            }
        }

        /// <summary>
        /// Applies Log entry Appended via bar code 
        /// </summary>
        /// <param name="session">The security session that provides document level authentication.</param>
        /// <param name="document"> The Document like the name says.</param>
        /// <param name="storageActionProperties">The storage actions that were assigned by the user to control what happens to the page when it's imported</param>
        private static void applyBarCodeAppendLogEntry(
            Session session,
            Document document,
            StorageActionProperties storageActionProperties)
        {
            //Apply the correct log transaction based on the barcode setting
            if (storageActionProperties.AppendedOnUniqueBarCode)
            {
                if (storageActionProperties.UniqueBarCodeAppendType == BarCodeUniqueAppendType.Page)
                {
                    var batch = BatchScan.FromID(session, document.BatchID);
                    if (batch != null)
                    {
                        ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.BarcodeAppendPage, null, null, null, document.ID);
                    }

                    LogTransactionItem.DocModBarCodePageAppended pageEntry =
                        AuditEntry.NewEntry<LogTransactionItem.DocModBarCodePageAppended>(session);
                    pageEntry.Document = document;
                    pageEntry.Save();
                }
                else if (storageActionProperties.UniqueBarCodeAppendType == BarCodeUniqueAppendType.Document)
                {
                    var batch = BatchScan.FromID(session, document.BatchID);
                    if (batch != null)
                    {
                        ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.BarcodeAppendDocument, null, null, null, document.ID);
                    }

                    LogTransactionItem.DocModBarCodeDocumentAppended documentEntry =
                        AuditEntry.NewEntry<LogTransactionItem.DocModBarCodeDocumentAppended>(session);
                    documentEntry.Document = document;
                    documentEntry.Save();
                }
            }
        }

        /// <summary>
        /// Gets a collection of page datas for the provided rendition
        /// </summary>
        /// <param name="session">The session used to querry document data</param>
        /// <param name="sourceRendition">The source rendition to extract the page datas from</param>
        /// <param name="props">The storage properties to use when creating the page datas</param>
        /// <param name="attemptToUseRawImageData">If true, when the document being retrieved is an image, the image
        /// returned will be raw data from the file system.  If the image is not native, this will still return
        /// image data from the rendition</param>
        /// <returns>A collection of page datas contained on the given rendition</returns>
        private static PageDataList getPageDatasForStorage(Meldanix.Core.Session session, Rendition sourceRendition, DocumentStorageProperties props, bool attemptToUseRawImageData = false)
        {
            DisplayType displayType = sourceRendition.FileType.DisplayType;

            // Get page datas for the original document
            GetPageProperties pageProps = new GetPageProperties();
            DocumentDataProvider provider = new DocumentDataProvider(session);

            // Image display types take their list from GetPages. Every other type starts with an
            // empty list that is filled in below.
            PageDataList pageDatas = displayType == DisplayType.Image ? null : new PageDataList();
            switch (displayType)
            {
                case DisplayType.Text:
                    var docProps = new GetDocumentProperties();
                    docProps.PreserveFormFeeds = true;
                    pageDatas.Add(provider.GetDocument(sourceRendition, ContentType.PlainText, docProps));
                    break;
                case DisplayType.Image:
                    // Get the subcomponent
                    pageProps.ImageProperties.ReturnRawImageIfPossible = attemptToUseRawImageData;//just to be safe

                    pageProps.GeneralProperties.ForceToBackingFileStream = true;
                    pageProps.GeneralProperties.PageSectionExtent = props.PageLayoutProperties.PageSectionExtent;
                    // A null or explicit all-pages range is replaced with the actual index range.
                    // For example, 4 pages gives 0–3.
                    if (props.PageLayoutProperties.PageRange == null || props.PageLayoutProperties.PageRange.IsExplicitAllPages)
                    {
                        //remove the all pages flag, used client-side and will screw things up in our math below
                        props.PageLayoutProperties.PageRange = new PageRangeSet();
                        props.PageLayoutProperties.PageRange.AddRange(0, sourceRendition.Pages.Count - 1);
                    }
                    else//we need to trim down the range that we return so rendering does not fail  (right now rendering only supports actual existing pages)
                    {
                        List<long> toRemove = props.PageLayoutProperties.PageRange.ToPageList();
                        // Out-of-range indexes are dropped. For example, a range of {1,5,9} on 6
                        // pages becomes {1,5}.
                        toRemove.RemoveAll(pi => pi > sourceRendition.Pages.Count - 1);//Remove the ones GREATER than the final true page

                        //Fix up the PageRange
                        props.PageLayoutProperties.PageRange.Clear();//clear out the old ones, copy over the remaining ones.
                        foreach (long pi in toRemove)
                        {
                            props.PageLayoutProperties.PageRange.AddRange(pi, pi);
                        }
                    }

                    pageDatas = provider.GetPages(sourceRendition, props.PageLayoutProperties.PageRange, pageProps);

                    break;
                case DisplayType.Video:
                case DisplayType.OLE:
                    // Make sure ContentType is not image
                    pageProps.GeneralProperties.ContentType = ContentType.NativeFormat;

                    // Get the page and properties from the rendition
                    var singlePage = sourceRendition.Pages[0];

                    if (displayType == DisplayType.OLE)
                    {
                        // OLE content is stored as a one-byte placeholder page, with the range set
                        // to the single page 0.
                        pageDatas.Add(new PageData(new MemoryStream(new byte[] { 0x20 }), ExtensionString.htm));
                    }
                    else
                    {
                        //DocumentPage does not contain held stream.  Need to get from the DocumentManager.
                        pageDatas.Add(provider.GetPage(sourceRendition, singlePage, pageProps));
                    }

                    props.KeywordProperties.ProcessPostDataKeywords = false;
                    props.PageLayoutProperties.PageRange = new PageRangeSet();
                    props.PageLayoutProperties.PageRange.AddRange(0, 0);
                    break;
                case DisplayType.Annotation:
                    // we store this data type slightly differently than the other types in this switch/case
                    // so we need to allow the storage of the data without the read-only nature of the filetype causing havoc
                    pageDatas.Add(provider.GetDocument(sourceRendition, ContentType.NativeFormat));
                    break;
                default:
                    // Make sure ContentType is not image
                    pageProps.GeneralProperties.ContentType = ContentType.NativeFormat;

                    // Get the page and properties from the rendition
                    var singlePageDefault = sourceRendition.Pages[0];

                    // The properties page datas created for one-page native formats contain the page properties,
                    // but a new DocumentPage object will have been created on the server without those properties.
                    // Save them off and reapply to the restored page later so they are not lost.
                    props.PageLayoutProperties.Offset = singlePageDefault.Offset;
                    // Offset, size and page count are kept so they can be restored on the
                    // re-created page.
                    props.PageLayoutProperties.Size = singlePageDefault.Size;
                    props.PageLayoutProperties.PageCount = singlePageDefault.PageCount;

                    using (session.Security.OverrideNativeFormatSecurity())
                    {
                        //DocumentPage does not contain held stream.  Need to get from the DocumentManager.
                        pageDatas.Add(provider.GetPage(sourceRendition, singlePageDefault, pageProps));
                    }
                    break;
            }

            return pageDatas;
        }

        /// <summary>
        /// Sets the rendition, document, document type and file type on the document storage
        /// properties if they are not set.
        /// </summary>
        /// <param name="originalRendition">The current rendition.</param>
        /// <param name="props">The props to fill in</param>
        private static void setBasicPropertiesIfNotSet(Rendition originalRendition, DocumentStorageProperties props)
        {
            // Values the caller has already set are kept. Only missing ones come from the
            // rendition.
            props.DocumentProperties.Rendition = props.DocumentProperties.Rendition ?? originalRendition;
            props.DocumentProperties.Document = props.DocumentProperties.Document ?? originalRendition.Document;
            props.DocumentProperties.DocumentType = props.DocumentProperties.DocumentType ?? originalRendition.Document.DocumentType;
            props.SystemProperties.FileType = props.SystemProperties.FileType ?? originalRendition.FileType;
        }
        #endregion

        #region Private Storage APIs

        /// <summary>
        /// Verifies the users privilegs for the save type of the document,
        /// as compared to its document type.
        /// </summary>
        /// <param name="document">The document to work with.</param>
        /// <param name="docType">The document's doc type.</param>
        /// <param name="saveType">The type of save.</param>
        /// <returns>True if the user has permissions, otherwise false.</returns>
        private bool verifyUserRights(Document document, DocumentType docType, SaveType saveType)
        {
            // A document type whose ID is 0 passes every save type without any privilege lookup.
            // This check reads docType.ID before the null checks in the Redaction and
            // SignWithSignaturePad branches, so a null docType fails here and those else branches
            // can never be reached.
            if(docType.ID == 0)
            {
                return true;
            }

            switch (saveType)
            {
                case SaveType.Overwrite:
                    if (Meldanix.Core.User.GetDocumentTypePrivileges(this._session, Meldanix.DocumentPrivilege.DOCUMENT_MODIFY, docType.ID) == false)
                    {
                        return false;
                    }
                    break;
                case SaveType.Redaction:
                    if (docType != null)
                    {
                        if (Meldanix.Core.User.GetDocumentTypePrivileges(this._session, Meldanix.DocumentPrivilege.DOCUMENT_MODIFY, docType.ID) == false)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (Meldanix.Core.User.AccessPermissions(this._session, ClientPrivilege.CAN_CACHE_DOC) == false)
                        {
                            return false;
                        }
                    }
                    break;
                case SaveType.Revision:
                    // A revision is allowed when the user holds modify/delete rights on the
                    // document type, or when that privilege has been overridden for this specific
                    // document. A null document can only pass through the type-level right.
                    if (Meldanix.Core.User.GetDocumentTypePrivileges(this._session, Meldanix.DocumentPrivilege.DOCUMENT_MODIFY_DELETE, docType.ID) == false &&
                        (document == null || _session.Security.IsDocumentPrivilegeOverridden(document.ID, Meldanix.DocumentPrivilege.DOCUMENT_MODIFY_DELETE) == false))
                    {
                        return false;
                    }
                    break;
                case SaveType.SignWithSignaturePad:
                    if (docType != null)
                    {
                        if (Meldanix.Core.User.GetDocumentTypePrivileges(this._session, Meldanix.DocumentPrivilege.DOCUMENT_SAVEANYREVISION, docType.ID) == false)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (Meldanix.Core.User.AccessPermissions(this._session, ClientPrivilege.CAN_SIGN_WITH_PAD) == false)
                        {
                            return false;
                        }
                    }
                    break;
                // Any SaveType without its own case, including Rendition, falls through to the
                // create-document privilege check.
                case SaveType.New:
                default:
                    if (Meldanix.Core.User.GetDocumentTypePrivileges(this._session, Meldanix.DocumentPrivilege.DOCUMENT_CREATE, docType.ID) == false)
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Handles the logic of determining how to store an imported bit of data given the provided StorageActionProperties
        /// </summary>
        /// <param name="session">The session used to obtain the document's source rendition's file type</param>
        /// <param name="documentStorageProperties">properties that will be utilized for the storage of the document, these will be updated depending on the logic hit</param>
        /// <param name="storageActionProperties">the properties indicating how to store the particular document</param>
        /// <param name="pageDatas">The collection of page data to store</param>
        /// <param name="action">The specific storage action determined for this particular document</param>
        /// <param name="document">The Document inserted for this operation.  Will be getting auto-populated with the inserted document.  May be a document that is the same as the document
        /// passed in to this method.  This value may be null if no document is inserted for this operation.</param>
        /// <returns>The next index in line that can be used as a page key during storage of this document</returns>
        private static long storeDocumentBasedOnStorageAction(Session session,
                                                             DocumentStorageProperties documentStorageProperties,
                                                             StorageActionProperties storageActionProperties,
                                                             PageDataList pageDatas,
                                                             StorageAction action,
                                                             out Document document)
        {
            document = documentStorageProperties.DocumentProperties.Document;
            StorageProvider scanningStorageProvider = new StorageProvider(session);

            // we have the action and we're just going to call the storeMethod
            long lastPageCounter = 0;
            DocumentLockStatus lockStatus = null;

            // The finally block releases the document lock even when storing throws. It only does
            // so when a checkout lock was actually taken.
            try
            {
                switch (action)
                {
                    case StorageAction.CreateDocument:

                        document = storeDocumentFromStorageActionNew(session, documentStorageProperties,
                                                                     storageActionProperties, pageDatas,
                                                                     scanningStorageProvider);

                        break;

                    case StorageAction.AddPage:

                        lastPageCounter = storeDocumentFromStorageActionAddPage(session, documentStorageProperties,
                                                                                storageActionProperties, pageDatas,
                                                                                document,
                                                                                out lockStatus);

                        break;

                    case StorageAction.AddRendition:

                        lockStatus = storeDocumentFromStorageActionRendition(documentStorageProperties,
                                                                             pageDatas, storageActionProperties,
                                                                             document, scanningStorageProvider,
                                                                             lockStatus);

                        break;

                    case StorageAction.AddRevision:

                        lockStatus = storeDocumentFromStorageActionRevision(session,
                                                                            documentStorageProperties, storageActionProperties,
                                                                            pageDatas, document,
                                                                            scanningStorageProvider, lockStatus);

                        break;

                    case StorageAction.AppendRevision:

                        lockStatus = storeDocumentFromStorageActionAppendRevision(session,
                                                                                 documentStorageProperties,
                                                                                 pageDatas,
                                                                                 storageActionProperties, document,
                                                                                 scanningStorageProvider,
                                                                                 lockStatus);

                        break;

                    case StorageAction.DefaultRenditionOverwrite:

                        storeDocumentFromStorageActionOverwrite(session, documentStorageProperties, pageDatas,
                                                                document, scanningStorageProvider);

                        break;

                    default:
                        throw new InvalidOperationException(action + " is not recognized for StoreDocument.");
                }
            }
            finally
            {
                // We locked the document exclusively, we need to unlock now
                if (lockStatus != null)
                {
                    if (lockStatus.DocCheckoutLock != null)
                    {
                        // On the CreateDocument path this uses the locally returned document,
                        // which is the newly stored one.
                        document.Unlock(LockTypes.DOCUMENT_LOCKED_BY_OTHERS);
                    }
                }
            }

            // we have to append this to a folder and return the page count
            if (document != null && storageActionProperties.ParentFolderId > 0)
            {
                Folder fd = null;
                using (session.Security.OverrideFolderQuerySecurityChecks())
                {
                    fd = Folder.FromID(session, storageActionProperties.ParentFolderId);
                }
                fd.AddDocument(document, true);
            }

            return lastPageCounter;
        }

        /// <summary>
        /// Stores a new document given its import properties
        /// </summary>
        /// <param name="session">The session to get security overrides from</param>
        /// <param name="documentStorageProperties">The core properties of the new document</param>
        /// <param name="storageActionProperties">Additional properties of the new document</param>
        /// <param name="pageDatas">The image or page data to store for the document</param>
        /// <param name="storageProvider">The storage provider to use for new storage</param>
        /// <returns>The new document</returns>
        private static Document storeDocumentFromStorageActionNew(Session session,
                                                                  DocumentStorageProperties documentStorageProperties,
                                                                  StorageActionProperties storageActionProperties,
                                                                  PageDataList pageDatas,
                                                                  StorageProvider storageProvider)
        {
            //if we're doing a full-service import, set properties to indicate XML creation, content checking
            if (storageActionProperties.ImportType == 2)
            {
                documentStorageProperties.BatchProperties.CustomBatchFlags = CustomBatchFlags.BatchContainsXML;
            }
            else if (storageActionProperties.ImportType == 1)
            {
                documentStorageProperties.BatchProperties.CustomBatchFlags = CustomBatchFlags.BatchContainsNativeFiles;
            }
            else if (storageActionProperties.ImportType == 64)
            {
                documentStorageProperties.BatchProperties.CustomBatchFlags = CustomBatchFlags.BatchContainsPostscripts;
            }
            else
            {
                documentStorageProperties.BatchProperties.CustomBatchFlags = CustomBatchFlags.None;
            }

            Document newDocument;

            // Passing null to a using statement is allowed, so security is only overridden when
            // OverrideSecurity is set.
            using (storageActionProperties.OverrideSecurity
                       ? session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOCUMENT_CREATE)
                       : null)
            {
                newDocument = storageProvider.StoreNewDocument(pageDatas, documentStorageProperties);
            }

            // this is a hack fix to make sure revisable, non-committed documents get committed upon creation.
            if (newDocument.Status == DocumentStatus.Inactive)
            {
                IDisposable document = session.Security.OverrideDocumentPrivilegeChecks(newDocument.ID, DocumentPrivilege.DOCUMENT_COMMIT);
                session.Security.AddKeyToSecurityMapList(document);
            }

            return newDocument;
        }

        /// <summary>
        /// Stores a new document as a page to an existing document using the given storage properties and page import information
        /// </summary>
        /// <param name="session">The session to use in acquiring document and document type information</param>
        /// <param name="documentStorageProperties">The core properties of the new document and page being stored</param>
        /// <param name="storageActionProperties">Additional configuration options for the import of the new page</param>
        /// <param name="pageDatas">The image or data of the page being imported</param>
        /// <param name="document">The existing document to add the new page to</param>
        /// <param name="lockStatus">Document locking properties</param>
        /// <returns>The page number of the newly added page (important for insertion and ordering</returns>
        private static long storeDocumentFromStorageActionAddPage(Session session,
                                                                  DocumentStorageProperties documentStorageProperties,
                                                                  StorageActionProperties storageActionProperties,
                                                                  PageDataList pageDatas,
                                                                  Document document,
                                                                  out DocumentLockStatus lockStatus)
        {
            StorageProvider storageProvider = new StorageProvider(session);

            // Pages are created first and then attached to the target rendition, which is edited
            // with view, view-native and modify checks overridden.
            DocumentPageList documentPages = storageProvider.CreatePages(pageDatas, documentStorageProperties);

            lockStatus = null;
            long page;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(
                                                                        DocumentPrivilege.DOCUMENT_VIEW,
                                                                        DocumentPrivilege.DOCUMENT_VIEWNATIVE,
                                                                        DocumentPrivilege.DOCUMENT_MODIFY))
            {
                Rendition imageRendition = document.GetRenditionForLatestRevision(documentStorageProperties.SystemProperties.FileType);
                page = storageActionProperties.RelativePage;

                int currentPageNum = 0; // if storing multiple pages, then keep track of what each page's processing index should be

                long pageIndex = 0;
                using (PageBasedDocumentEditor pde = imageRendition.GetDocumentEditor(DocumentEditor.Action.OverwriteRendition, true) as PageBasedDocumentEditor)
                {
                    if (pde == null)
                    {
                        throw new InvalidOperationException(string.Format("Cannot add a page to document rendition. Rendition {0} of document ({1}) is not page-based",
                            imageRendition.ID, imageRendition.DocumentID));
                    }
                    pde.SystemProperties.DiskgroupID = documentStorageProperties.SystemProperties.DiskgroupID;
                    pde.BatchProperties.BatchID = document.BatchID;
                    pde.BatchProperties.ScanQueue = documentStorageProperties.BatchProperties.ScanQueue;
                    pde.PageLayoutProperties.PageRotations = documentStorageProperties.PageLayoutProperties.PageRotations;
                    pde.PageLayoutProperties.PageFlips = documentStorageProperties.PageLayoutProperties.PageFlips;
                    pde.PageLayoutProperties.PageSuppressions = documentStorageProperties.PageLayoutProperties.PageSuppressions;

                    // The parent's status is only replaced when process settings are present,
                    // matching-document append is off, and the statuses differ.
                    if (storageActionProperties.Settings.AreSet == true
                        && storageActionProperties.Settings.AppendMatchingDocuments == false
                        && document.Status != documentStorageProperties.DocumentProperties.DocumentStatus)
                    {
                        pde.DocumentProperties.DocumentStatus = documentStorageProperties.DocumentProperties.DocumentStatus;
                    }


                    foreach (DocumentPage newDocPage in documentPages)
                    {
                        newDocPage.Rendition = imageRendition;

                        // A negative RelativePage means append to the end, or to the beginning
                        // when AppendToBeginning is set and the target is not the document already
                        // carried in the properties. currentPageNum keeps several pages in their
                        // original order: for example, 2 pages appended to a 5-page rendition go
                        // to indexes 5 and 6.
                        if (storageActionProperties.RelativePage < 0)      // append to end
                        {
                            if (storageActionProperties.Settings.AreSet == true
                                && storageActionProperties.Settings.AppendToBeginning
                                && documentStorageProperties.DocumentProperties.Document.ID != document.ID)
                            {
                                pageIndex = 0;
                                pde.AddNewPage(currentPageNum, newDocPage);
                            }
                            else
                            {
                                pageIndex = imageRendition.Pages.Count;
                                pde.AddNewPage(imageRendition.Pages.Count + currentPageNum, newDocPage);
                            }
                        }
                        else
                        {
                            switch (storageActionProperties.InsertionPos)
                            {
                                case ListInsertionPosition.InsertedAtEnd:
                                default:
                                    pageIndex = imageRendition.Pages.Count;
                                    pde.AddNewPage(imageRendition.Pages.Count + currentPageNum, newDocPage);
                                    break;
                                case ListInsertionPosition.InsertedAtBeginning:
                                    pageIndex = 0;
                                    pde.AddNewPage(currentPageNum, newDocPage);
                                    break;
                                case ListInsertionPosition.InsertedBeforeSpecifiedItem:
                                    pageIndex = page;
                                    // Before-selected insertion uses page, which is incremented on
                                    // every pass, so consecutive pages land in order after one
                                    // another.
                                    pde.AddNewPage((int)page, newDocPage);
                                    break;
                                case ListInsertionPosition.InsertedAfterSpecifiedItem:
                                    pageIndex = page + 1;
                                    pde.AddNewPage((int)page + 1, newDocPage);
                                    break;
                            }
                            //fix for 565757, if we have a page ID set, then we're doing an insert before first
                            //which means the AddNewPage() above actually put the page at the end of the doc
                            if (storageActionProperties.InsertionPos == ListInsertionPosition.InsertedAtBeginning)
                            {
                                storageActionProperties.InsertionPos = ListInsertionPosition.InsertedBeforeSpecifiedItem;
                            }
                        }//end if rel page

                        //Lock status
                        if (storageActionProperties.LockDocument)
                        {
                            document.TryLock(LockTypes.DOCUMENT_LOCKED_BY_OTHERS, out lockStatus);
                        }
                        // The returned counter is the relative page plus the number of pages
                        // added. For example, a start of 3 with 2 pages returns 5.
                        page++;
                        currentPageNum++;
                    }

                    pde.Execute();

                    if (storageActionProperties.AddingPageToExistingDoc && storageActionProperties.RescanPage == false)
                    {
                        LogTransactionItem.DocModAppendImportedImageScan appendEntry =
                            AuditEntry.NewEntry<LogTransactionItem.DocModAppendImportedImageScan>(session);
                        appendEntry.Document = document;
                        // The audit page number is 1-based, while pageIndex is 0-based.
                        appendEntry.PageNumber = pageIndex + 1;
                        appendEntry.Save();
                    }
                }
            }

            // Log barcode keyword append on this document, if applicable
            applyBarCodeAppendLogEntry(session, document, storageActionProperties);

            return page;
        }

        /// <summary>
        /// Stores a new rendition on an existing document using the given storage properties
        /// </summary>
        /// <param name="documentStorageProperties">The core document storage props, including the file type of the new rendition</param>
        /// <param name="pageDatas">The page data of the rendition</param>
        /// <param name="storageActionProperties">Additional document import options</param>
        /// <param name="document">The document to create the new rendition on</param>
        /// <param name="storageProvider">The storage provider to utilize</param>
        /// <param name="lockStatus">Document locking properties</param>
        /// <returns>Updated locking properties</returns>
        private static DocumentLockStatus storeDocumentFromStorageActionRendition(DocumentStorageProperties documentStorageProperties,
                                                                                  PageDataList pageDatas,
                                                                                  StorageActionProperties storageActionProperties,
                                                                                  Document document,
                                                                                  StorageProvider storageProvider,
                                                                                  DocumentLockStatus lockStatus)
        {
            if (storageActionProperties.LockDocument)
            {
                document.TryLock(LockTypes.DOCUMENT_LOCKED_BY_OTHERS, out lockStatus);
            }

            storageProvider.StoreRendition(pageDatas, documentStorageProperties);

            return lockStatus;
        }

        /// <summary>
        /// Stores a new revision on a document given the provided storage properties
        /// </summary>
        /// <param name="session">the session through which privilege overrides can be obtained</param>
        /// <param name="documentStorageProperties">The core document storage properties of the new revision</param>
        /// <param name="storageActionProperties">Additional options for the import of the document</param>
        /// <param name="pageDatas">The image data representing the revision</param>
        /// <param name="document">The document to add a revision to</param>
        /// <param name="storageProvider">The storage provider to use in storing the document</param>
        /// <param name="lockStatus">Document locking options</param>
        /// <returns>updated locking options</returns>
        private static DocumentLockStatus storeDocumentFromStorageActionRevision(Session session,
                                                                                 DocumentStorageProperties documentStorageProperties,
                                                                                 StorageActionProperties storageActionProperties,
                                                                                 PageDataList pageDatas,
                                                                                 Document document,
                                                                                 StorageProvider storageProvider,
                                                                                 DocumentLockStatus lockStatus)
        {
            lockStatus = null;
            if (storageActionProperties.LockDocument)
            {
                document.TryLock(LockTypes.DOCUMENT_LOCKED_BY_OTHERS, out lockStatus);
            }

            // A single-page rescan first creates a new revision copied from the current pages.
            // That new latest rendition is then reloaded and the page is inserted after
            // RelativePage, so the rescanned page sits beside the one it retakes.
            if (storageActionProperties.RescanPage && pageDatas.Count == 1)
            {
                //to call this, need DOCUMENT_MODIFY,DOCUMENT_VIEW, and  DOCUMENT_VIEWNATIVE
                Rendition imageRendition;
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOCUMENT_VIEW, DocumentPrivilege.DOCUMENT_VIEWNATIVE))
                {
                    imageRendition = document.GetRenditionForLatestRevision(documentStorageProperties.SystemProperties.FileType);
                }

                storageProvider.StoreRevisionFromPages(imageRendition, documentStorageProperties);
                //must reload this since its new

                //to call this, need DOCUMENT_MODIFY,DOCUMENT_VIEW, and  DOCUMENT_VIEWNATIVE
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOCUMENT_VIEW, DocumentPrivilege.DOCUMENT_VIEWNATIVE))
                {
                    imageRendition = document.GetRenditionForLatestRevision(documentStorageProperties.SystemProperties.FileType);
                }


                using (PageBasedDocumentEditor pde = imageRendition.GetDocumentEditor(DocumentEditor.Action.OverwriteRendition, true) as PageBasedDocumentEditor)
                {
                    if (pde == null)
                    {
                        throw new InvalidOperationException(string.Format("Cannot add a page to document rendition. Rendition {0} of document ({1}) is not page-based",
                            imageRendition.ID, imageRendition.DocumentID));
                    }
                    //important: without this the operations will never commit
                    pde.DocumentProperties.CommitDocument = document.IsCommitted;
                    pde.BatchProperties.ScanQueue = documentStorageProperties.BatchProperties.ScanQueue;

                    pde.AddPage((int)(storageActionProperties.RelativePage + 1), pageDatas[0]);
                    pde.Execute();
                }
            }
            else
            {
                storageProvider.StoreRevision(pageDatas, documentStorageProperties);
            }

            // Log barcode keyword append on this document, if applicable
            applyBarCodeAppendLogEntry(session, document, storageActionProperties);

            return lockStatus;
        }

        /// <summary>
        /// Stores a new revision on a document given the provided storage properties. Uses the page data
        /// of the parent's maximum revision and makes modifications (such as deleting the blank page). This
        /// method supports autofill keywords on the new revision.
        /// </summary>
        /// <param name="session">the session through which privilege overrides can be obtained</param>
        /// <param name="documentStorageProperties">The core document storage properties of the new revision</param>
        /// <param name="pageDatas">The page data used to create a new revision</param>
        /// <param name="storageActionProperties">Additional options for the import of the document</param>
        /// <param name="document">The document to add a revision to</param>
        /// <param name="storageProvider">The storage provider to use in storing the document</param>
        /// <param name="lockStatus">Document locking options</param>
        /// <returns>updated locking options</returns>        
        private static DocumentLockStatus storeDocumentFromStorageActionAppendRevision(Session session,
                                                                                      DocumentStorageProperties documentStorageProperties,
                                                                                      PageDataList pageDatas,
                                                                                      StorageActionProperties storageActionProperties,
                                                                                      Document document,
                                                                                      StorageProvider storageProvider,
                                                                                      DocumentLockStatus lockStatus)
        {

            documentStorageProperties.DocumentProperties.CopyNotes = true;
            documentStorageProperties.DocumentProperties.CopyParentPages = true;
            // InsertNewPageBeforePage of 0 puts the new pages first in the new revision. -1 puts
            // them after the copied parent pages.
            documentStorageProperties.PageLayoutProperties.InsertNewPageBeforePage = (storageActionProperties.InsertionPos == ListInsertionPosition.InsertedAtBeginning) ? 0 : -1;

            if (storageActionProperties.LockDocument)
            {
                document.TryLock(LockTypes.DOCUMENT_LOCKED_BY_OTHERS, out lockStatus);
            }

            storageProvider.StoreRevision(
                pageDatas,
                documentStorageProperties);

            // Log barcode keyword append on this document, if applicable
            applyBarCodeAppendLogEntry(session, document, storageActionProperties);

            return lockStatus;
        }

        /// <summary>
        /// Stores a new document as an overwrite of another document using the given storage properties and
        /// document import configuration
        /// </summary>
        /// <param name="session">the session through which privilege overrides can be obtained</param>
        /// <param name="props">The core document storage properties of the new revision</param>
        /// <param name="pageDatas">The page data used to create a new revision</param>
        /// <param name="document">The document to overwrite</param>
        /// <param name="storageProvider">The storage provider to use in storing the document</param>
        private static void storeDocumentFromStorageActionOverwrite(Session session,
                                                                    DocumentStorageProperties props,
                                                                    PageDataList pageDatas,
                                                                    Document document,
                                                                    StorageProvider storageProvider)
        {
            using(session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOCUMENT_VIEW, DocumentPrivilege.DOCUMENT_VIEWNATIVE))
            {
                //Overwrite always targets the file type of the default rendition of the latest revision
                props.SystemProperties.FileType = document.DefaultRenditionOfLatestRevision.FileType;
            }
            storageProvider.StoreDocumentOverwrite(pageDatas, props);
        }

        /// <summary>
        /// Locates the document that ought to receive the document being imported based on settings of the import and
        /// keyword or barcode information
        /// </summary>
        /// <param name="session">used to obtain document type and user preferences</param>
        /// <param name="docType">The document type of the potential parent document</param>
        /// <param name="fileType">The file type of the document to import</param>
        /// <param name="krList">The keyword record list to search for in locating a matching parent document.</param>
        /// <param name="storageActionProperties">Document actions used to determine if the new page should be inserted into an existing document</param>
        /// <param name="addPageToExisting">Determines if the document being imported is a page that only makes sense to follow or add itself to an existing parent document.</param>
        /// <param name="appendMatchingUniqueOnly">Only appends to documents with matching keywords, like barcode</param>
        /// <param name="uniqueBarcodes">A list of keywords that if maching the page being imported should cause it to be inserted into an existing document</param>
        /// <param name="settings">Used to determine if import options specify that the document's barcode may match an existing document but
        /// may not be configured on the document type as such. </param>
        /// <param name="action">A representation of the way the page should be processed.  Add page, add document ,etc</param>
        /// <param name="comment">An optional comment to default when storing the document</param>
        /// <returns>The parent document to receive the page</returns>
        private static Document getParentDocumentAndSetStorageAction(Session session,
                                                                     DocumentType docType,
                                                                     FileType fileType,
                                                                     KeywordRecordList krList,
                                                                     StorageActionProperties storageActionProperties,
                                                                     bool addPageToExisting,
                                                                     bool appendMatchingUniqueOnly,
                                                                     string uniqueBarcodes,
                                                                     ProcessStepSettings settings,
                                                                     out StorageAction action,
                                                                     out string comment)
        {
            action = StorageAction.CreateDocument;
            Document reqDoc = null;
            bool revisionable = false;
            bool renditionable = false;

            comment = null;
            if (!addPageToExisting)
            {
                revisionable = docType.Options.Revisable;
                renditionable = docType.Options.Renditionable;
                // only set revisionable/renditionable behavior if the user actually has the privileges to do so
                // get a local user's worth of privilege information
                User user = session.User;
                // Revision behaviour also requires the view-max-revision-only privilege on the
                // document type. Without it, only rendition matching remains.
                bool docPrivMaximumRevision = User.GetDocumentTypePrivileges(session, DocumentPrivilege.DOCUMENT_VIEWMAXREVISIONONLY, docType.ID);


                revisionable = revisionable && docPrivMaximumRevision;
            }
            // if there's anything to look for.. do it
            if (addPageToExisting || revisionable || renditionable)
            {
                // An empty keyword list never searches, so the document stays null and the action
                // stays CreateDocument.
                if (krList.Count > 0)
                {
                    KeywordTypeList kwtList = new KeywordTypeList();

                    if (appendMatchingUniqueOnly)
                    {
                        if (!string.IsNullOrEmpty(uniqueBarcodes))
                        {
                            foreach (string keywordType in uniqueBarcodes.Split('|'))
                            {
                                KeywordType kwt = KeywordType.GetKeywordTypes(session.DataSourceName).Find(keywordType);
                                if (kwt != null)
                                {
                                    kwtList.Add(kwt);
                                }
                            }
                        }
                        else
                        {
                            foreach (KeywordType kwt in docType.KeywordTypes)
                            {
                                if (kwt.ForUniqueDocumentCheck(docType))
                                {
                                    kwtList.Add(kwt);
                                }
                            }
                        }
                    }

                    DocumentQuery query = new DocumentQuery(session);
                    query.ConsumeQuery = false;
                    // The parent lookup ignores security keywords, so a match can be found even
                    // when the user's keyword security would hide it.
                    query.IgnoreSecurityKeywords = true;

                    query.AddDocumentType(docType);
                    if (settings.AreSet && settings.BarcodeAppendSameBatch)
                    {
                        query.AddBatch(storageActionProperties.BatchIDLong);
                    }
                    if (kwtList.Count == 0)
                    {
                        query.AddKeywordRecordListToDocumentQueryWithFilter(krList, null);
                    }
                    else
                    {
                        // A false return when filtering on the unique keyword types means none of
                        // the supplied keywords qualify, so there is no parent to look for.
                        if (query.AddKeywordRecordListToDocumentQueryWithFilter(krList, kwtList) == false)
                        {
                            return null;
                        }
                    }

                    query.DocumentStatus = DocumentQuery.DocumentStatusOption.Active;
                    long pageToIgnore = storageActionProperties.DocID;

                    DocumentList docList = query.Execute().ReadToEnd();
                    // For page-level barcode appends, the document named by DocID is removed so a
                    // page never matches its own document.
                    if (storageActionProperties.UniqueBarCodeAppendType == BarCodeUniqueAppendType.Page && pageToIgnore > 0)
                    {
                        docList.Remove(docList.Find(pageToIgnore));
                    }
                    // Several matches on a revision/rendition check make the new document Inactive
                    // and return no parent. Several matches when appending pages also return no
                    // parent, but leave the status unchanged.
                    if (docList.Count > 1 && addPageToExisting == false)
                    {
                        storageActionProperties.DocumentStatus = DocumentStatus.Inactive;
                    }
                    else if (docList.Count == 1)
                    {
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOCUMENT_VIEW, DocumentPrivilege.DOCUMENT_VIEWNATIVE))
                        {
                            // The single match is only used when its default rendition has the
                            // same file type as the import. Otherwise a new document is created.
                            reqDoc = docList[0].DefaultRenditionOfLatestRevision.FileType == fileType ? docList[0] : null;
                        }
                        if (reqDoc != null)
                        {
                            if (addPageToExisting)
                            {
                                // Appending to a revisable type creates a new revision that
                                // carries the parent's pages. A non-revisable type gets pages
                                // added in place.
                                action = docType.IsRevisable ? StorageAction.AppendRevision : StorageAction.AddPage;

                                if (!string.IsNullOrEmpty(uniqueBarcodes))
                                {
                                    comment = Meldanix.Localization.Strings.GetString("STR_RC_AUTOKEYAPPENDCOMMENT");
                                }
                            }
                            else if (revisionable)
                            {
                                action = StorageAction.AddRevision;
                            }
                            else if (renditionable)
                            {
                                action = StorageAction.AddRendition;
                            }
                        }
                    }
                }
            }

            return reqDoc;
        }

        /// <summary>
        /// Uses information up to 3 different ways in search of a matching parent document for this new document being imported
        /// decides on how the new document should be handled (new, appended to existing, add new page, etc).
        /// </summary>
        /// <param name="session"></param>
        /// <param name="settings">object that stores definitively the parts of the step that are set or unset</param>
        /// <param name="docType">The document type of the proposed parent document</param>
        /// <param name="fileType">The file type of the document to import</param>
        /// <param name="krList">The indexes of the document to import to search for in parent documents</param>
        /// <param name="storageActionProperties">The configured properties indicating how the page being imported should be handled and treated within
        /// most simple apis</param>
        /// <param name="doc">The OUT value of the document determined to get this new page.  May be null depending on the action</param>
        /// <param name="uniquebarcodeappend">An OUT value determining whether or not this document is new and unique or meant to append to an existing document</param>
        /// <param name="comment">An optional comment to default when storing the document</param>
        /// <returns>The action to be taken on the document</returns>
        private static StorageAction determineStorageActionAndGetDocument(Session session,
                                                                          ProcessStepSettings settings,
                                                                          DocumentType docType,
                                                                          FileType fileType,
                                                                          KeywordRecordList krList,
                                                                          StorageActionProperties storageActionProperties,
                                                                          out Document doc,
                                                                          out bool uniquebarcodeappend,
                                                                          out string comment)
        {
            StorageAction action = StorageAction.CreateDocument;

            doc = null;
            uniquebarcodeappend = false;
            comment = null;

            BarCodeUniqueAppendType appendType = storageActionProperties.UniqueBarCodeAppendType;
            // The unique barcode string is only used when the append type's numeric value is
            // positive. Otherwise it becomes empty, and the barcode lookup below is skipped.
            string uniqueBarcodes = (int)appendType > 0 ? storageActionProperties.BarCodeUnique : string.Empty;

            //If UniqueBarCode Detection is set and if the BatchNotAttached then we are redirecting the document,
            //which is received via email or file import to a non bateched doc type.
            if (appendType != BarCodeUniqueAppendType.Ignore && settings.AreSet && settings.BarcodeAppendSameBatch && !storageActionProperties.HasBatchID)
            {
                return action;
            }

            // check to see whether imported doc is image or non-image
            bool isImage = fileType.FileTypeID == FileTypes.ImageOnBaseDefault;

            // look for Unique Bar Code page appends, simple and fast
            if (appendType != BarCodeUniqueAppendType.Ignore &&
                docType.ID != 0 &&
                string.IsNullOrEmpty(uniqueBarcodes) == false && string.Compare(uniqueBarcodes, "*", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                // The barcode path passes isImage as addPageToExisting, so only image imports look
                // for a document to append to. Non-image imports go through the revision/rendition
                // branch instead.
                doc = getParentDocumentAndSetStorageAction(session,
                                                    docType,
                                                    fileType,
                                                    krList,
                                                    storageActionProperties,
                                                    isImage,
                                                    true,
                                                    uniqueBarcodes,
                                                    settings,
                                                    out action,
                                                    out comment);
            }

            // A barcode match takes priority. The append-matching search runs only when no barcode
            // parent was found, and the previous-revision search runs only when both of those
            // failed.
            if (doc != null)
            {
                uniquebarcodeappend = true;
            }
            else
            {
                // append to same batch keywords
                bool findAppendMatch = settings.AppendMatchingDocuments;

                // Check my doc type with duplicate check
                bool findPrevRev = settings.CheckPreviousRevision;

                bool appendMatchingUniqueOnly = settings.AppendMatchingUniqueOnly;

                // ProcessStepSettings.AppendMatchingDocuments
                if (findAppendMatch)
                {
                    doc = getParentDocumentAndSetStorageAction(session,
                                                        docType,
                                                        fileType,
                                                        krList,
                                                        storageActionProperties,
                                                        isImage,
                                                        appendMatchingUniqueOnly,
                                                        string.Empty,
                                                        settings,
                                                        out action,
                                                        out comment);
                }

                // ProcessStepSettings.CheckPreviousRevision
                if (doc == null)
                {
                    if (findPrevRev)
                    {
                        // The previous-revision search passes addPageToExisting = false, so it can
                        // only produce AddRevision or AddRendition, never a page append.
                        doc = getParentDocumentAndSetStorageAction(session,
                                                            docType,
                                                            fileType,
                                                            krList,
                                                            storageActionProperties,
                                                            false,
                                                            appendMatchingUniqueOnly,
                                                            string.Empty,
                                                            settings,
                                                            out action,
                                                            out comment);
                    }
                }
            }

            if (doc != null)
            {
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOCUMENT_VIEW, DocumentPrivilege.DOCUMENT_VIEWNATIVE))
                {
                    // Get storage information from the parent document page
                    var docPage = doc.DefaultRenditionOfLatestRevision.Pages[0];

                    storageActionProperties.DiskGroupID = docPage.DiskgroupID;
                }
            }

            return action;
        }

        #endregion

        #region Redaction APIs

        private Document applyRedaction(PageDataList pdList, DocumentStorageProperties props)
        {
            Document doc = props.DocumentProperties.Document;

            // Redaction requires a configured redacted document type. An ID of -1 means the
            // redaction is saved as a revision of the same document.
            if (doc.DocumentType.RedactedDocumentTypeID == 0 || doc.DocumentType.RedactedDocumentType == null)
            {
                throw new RedactionDocumentTypeNotConfigured(
                    "There is no Redaction Document Type configured for " + doc.DocumentType.Name + ".");
            }

            // We need to make sure the document is not locked against redaction
            doc.ThrowIfActionNotAllowed(Meldanix.DocLock.DocumentLockActions.ApplyRedaction);

            if (pdList.Count == 0)
            {
                pdList.AddRange(getModifiedPageDataCollectionForDocument(doc,
                                                                    props.DocumentProperties.Rendition,
                                                                    props.DocumentProperties.ImageModifications,
                                                                    props.PageLayoutProperties.UseColor,
                                                                    !props.PageLayoutProperties.UseColor,
                                                                    props.SystemProperties.AdjustBlackAndWhite));
            }

            // always store redactions as TIFs to Image on Base Default
            FileType imageFileType = Meldanix.Core.FileType.FromID(this._session.DataSourceName, FileTypes.ImageOnBaseDefault);
            var storageHandler = StorageHandler.GetStorageHandler(_session, imageFileType);
            Document retDoc;

            // First, delete notes based on rights
            // Do this separately so the note can be attached to the original rendition, regardless of options
            if (props.DocumentProperties.DeleteNotesAfterRedaction && props.DocumentProperties.Rendition.Revision != null)
            {
                // Redaction notes are removed from the source revision before the redacted pages
                // are stored.
                using (this._session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOCUMENT_VIEW))
                {
                    var deleteNotes = new List<Note>(doc.Revisions[props.DocumentProperties.Rendition.Revision.ID].DefaultRendition.Notes.GetRedactions());
                    deleteNotes.ForEach(note => doc.RemoveNote(note));
                }
            }

            // By the end of this block, there will be a redacted revision
            using (pdList)
            {
                if (doc.DocumentType.RedactedDocumentTypeID == -1)
                {
                    if (verifyUserRights(
                                props.DocumentProperties.Document,
                                props.DocumentProperties.Document.DocumentType,
                                SaveType.Revision) == false)
                    {
                        throw new InvalidOperationException("Cannot save a RedactionRevision without the right to save Revisions.");
                    }

                    // Set the properties to save the revision
                    var newProperties = new DocumentStorageProperties();
                    newProperties.DocumentProperties.Document = doc;
                    newProperties.SystemProperties.FileType = imageFileType;
                    newProperties.DocumentProperties.Comment = props.DocumentProperties.Comment;
                    newProperties.DocumentProperties.CopyNotes = true;
                    storageHandler.StoreRevision(pdList, newProperties);
                    retDoc = doc;
                }
                else if (doc.DocumentType.Options.OverwriteOriginalRendition)
                {
                    // In-place overwrite is refused for revisable and renditionable types, and for
                    // anything that is not an image or is JPGXY.
                    if (doc.DocumentType.Options.Revisable)
                    {
                        throw new InvalidOperationException(string.Format("Cannot overwrite a revisable document with a redaction. Document ID {0}", doc.ID));
                    }

                    if (doc.DocumentType.Options.Renditionable)
                    {
                        throw new InvalidOperationException(string.Format("Cannot overwrite a renditionable document with a redaction. Document ID {0}", doc.ID));
                    }

                    Rendition imageRendition;
                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOCUMENT_VIEW, DocumentPrivilege.DOCUMENT_VIEWNATIVE))
                    {
                        imageRendition = props.DocumentProperties.Rendition ?? props.DocumentProperties.Document.DefaultRenditionOfLatestRevision;
                    }

                    if (imageRendition.FileType.DisplayType != DisplayType.Image || imageRendition.FileType.FileTypeID == FileTypes.JPGXY)
                    {
                        throw new InvalidOperationException(string.Format("Can only overwrite document with redaction if it is Image File Format. Document ID {0}", doc.ID));
                    }

                    var newProperties = new DocumentStorageProperties();
                    newProperties.DocumentProperties.Document = doc;
                    newProperties.SystemProperties.FileType = imageRendition.FileType;
                    newProperties.DocumentProperties.Rendition = imageRendition;
                    newProperties.DocumentProperties.DocumentType = doc.DocumentType;
                    storageHandler.StoreDocumentOverwrite(pdList, newProperties);
                    retDoc = doc;
                }
                else
                {
                    // Create a new document using the specified document type


                    // Set the properties to save the new document
                    var newProperties = new DocumentStorageProperties();
                    newProperties.DocumentProperties.DocumentType = doc.DocumentType.RedactedDocumentType;
                    newProperties.SystemProperties.FileType = imageFileType;
                    newProperties.SystemProperties.DocumentDate = doc.DocumentDate;

                    // Copy keywords from the old document to the new.

                    bool canUseNull = true;
                    bool restricted = false;
                    // Keywords are mapped into the redacted document type.
                    var kwRecords = KeywordRecordUtility.TransferKeywordRecords(_session, doc.DocumentType.RedactedDocumentType, doc.KeywordRecords, ref canUseNull, ref restricted);
                    newProperties.KeywordProperties.KeywordRecords = kwRecords;
                    newProperties.DocumentProperties.Rendition = doc.DefaultRenditionOfLatestRevision;
                    newProperties.DocumentProperties.Comment = props.DocumentProperties.Comment;
                    retDoc = storageHandler.StoreNewStandardRedaction(pdList, newProperties);
                }
            }

            // finally, we need to log the original document has been redacted.
            LogTransactionItem.DocumentProcessRedactionCreated entry = AuditEntry.NewEntry<LogTransactionItem.DocumentProcessRedactionCreated>(_session);
            entry.Document = doc;
            entry.Save();

            return retDoc;
        }

        /// <summary>
        /// Gets a page data collection for a document using the collection of image modifications
        /// </summary>
        /// <param name="doc">The document to get the modified pages of</param>
        /// <param name="rendition">The specific rendition to pull pages for</param>
        /// <param name="modifications">A collection of modifications to apply to this document through something else</param>
        /// <param name="useColor">If the document should be colored or not</param>
        /// <param name="convertRedactionToBitonal">If redaction flavors should be changed to bitonal</param>
        /// <param name="fromUnity">If the modifications are being passed in from the unity client </param>
        /// <returns>Modified page datas</returns>
        private PageDataList getModifiedPageDataCollectionForDocument(Document doc,
                                                                      Rendition rendition,
                                                                      List<IImageModification> modifications,
                                                                      bool useColor,
                                                                      bool convertRedactionToBitonal,
                                                                      bool fromUnity)
        {
            if (rendition == null)
            {
                rendition = doc.DefaultRenditionOfLatestRevision;
            }

            // Modified pages can only be built from the latest revision.
            if (!rendition.IsMaximumRevision)
            {
                throw new InvalidOperationException(
                    "Saving is only supported on the latest revision");
            }

            DocumentDataProvider provider = new DocumentDataProvider(_session);

            // Set up the get page properties
            GetPageProperties pageProperties = new GetPageProperties();
            pageProperties.GeneralProperties.ForceToBackingFileStream = true;
            pageProperties.ImageProperties.RenderImageMasks = false;//We can not want our read stream to always have redactions and burned MT
            pageProperties.GeneralProperties.ContentType = ContentType.TiffImage;

            // Get the document pages and the information from the rendition
            DisplayType displayType;

            PageDataList pdList;
            long numberOfPages = 0;

            //need to be able to get max for ternary operator on this... and also get at image pages
            using (this._session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege> { ClientPrivilege.DisableMarkupToolbar, ClientPrivilege.CAN_HIDE_MARKUP_REDACTION_WO_ASSOCIATOR }))
            {
                // The page count and display type are read from the first page, with the
                // markup-related client privileges overridden.
                numberOfPages = rendition.Pages[0].PageCount;//if we're doing redlines on Slideshow or other things that the user would not normally be able to see
                displayType = rendition.Pages[0].DisplayTypeID;
            }

            if (isDisplayTypePCL(displayType))
            {//[665850], adjustments in here to make GetDocumentsbyRendition to return image based on thinning... esp. on whole doc... since its avail. 
                PageRangeSet thisPageSet = new PageRangeSet();
                //fixing for scenario where dbi's cannot return a page count.  [667083]

                if (numberOfPages > 0)
                {
                    thisPageSet.AddRange(0, numberOfPages - 1);//Just to be safe
                }
                else
                {
                    thisPageSet = PageRangeSet.AllPages();
                }
                using (this._session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege> { ClientPrivilege.DisableMarkupToolbar, ClientPrivilege.CAN_HIDE_MARKUP_REDACTION_WO_ASSOCIATOR }))
                {
                    pdList = provider.GetPages(rendition, thisPageSet, pageProperties);
                }
                // if this was PCL, then we will want to wrap the in-memory streams (possibly) in a temporary file...
                if (DisplayType.Text != displayType)//Derivative of PCL, no worky against AnnotHelper
                {//Fallthrough for printx2,genericpcl,gtcpcl
                    foreach (PageData currPageData in pdList)
                    {
                        FileStream fs = new FileStream(TempFileStorage.GetFullTempFileName(ExtensionString.tmp), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 128 * 1024, FileOptions.DeleteOnClose);

                        Meldanix.StreamUtils.CopyStreamToStream(currPageData.Stream, fs);

                        currPageData.Stream.Dispose();//It's disposal of disposables time

                        currPageData.Stream = fs;
                    }
                }
            }
            else
            {
                using (this._session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege> { ClientPrivilege.DisableMarkupToolbar, ClientPrivilege.CAN_HIDE_MARKUP_REDACTION_WO_ASSOCIATOR }))
                {
                    pdList = provider.GetPages(rendition, rendition.Pages, pageProperties);
                }
            }

            // Get modifications and sort them at the same time
            Dictionary<long, List<IImageModification>> pagesToMod = getPagesToMod(modifications);

            List<IImageModifications> imageModifications = new List<IImageModifications>();
            // Create the IAnnottation Helpers and save them off
            foreach (long pageIndex in pagesToMod.Keys)
            {
                // this is effecitivly the render position.  
                int currentPageData = (int)pageIndex;
                IImageModifications modificationsToBeApplied = ImageModifications.GetModifications(pageIndex, pdList[currentPageData].Stream, pagesToMod[pageIndex]);
                imageModifications.Add(modificationsToBeApplied);
            }

            // For each IAnnotationHelper; get the page (this will be a hard reference to PageData, not IPageDataProvide in order to set READ on the stream.)
            // Convert IPageDataProvider to PageData
            // We need an error reporter for redactions
            using (IRedactionRenderer redactionRenderer = RenderEngine.GetRedactionRenderer())
            {
                redactionRenderer.ProcessRedactions(
                    imageModifications,
                    useColor,
                    convertRedactionToBitonal,
                    fromUnity);

                foreach (IImageModifications modification in imageModifications)
                {
                    // Each rendered stream replaces the original page's stream at its image page
                    // number.
                    pdList[(int)modification.ImagePageNumber].Stream = modification.StreamToBeModified;
                }
            }
            return pdList;
        }

        /// <summary>
        /// Creates a dictionary of page to image modification objects
        /// </summary>
        /// <param name="modifications">The image modifications to sort into pages and asssociate</param>
        /// <returns>Pages to List of image modifications</returns>
        private Dictionary<long, List<IImageModification>> getPagesToMod(List<IImageModification> modifications)
        {

            Dictionary<long, List<IImageModification>> retVal = new Dictionary<long, List<IImageModification>>();

            foreach (IImageModification mod in modifications)
            {
                // A modification that needs a location but has none fails the whole request before
                // any rendering.
                if (mod.Properties.NeedsLocation)
                {
                    if (!mod.Properties.Location.HasValue)
                    {
                        throw new ArgumentException("Location Required for " + (mod.Properties.IsRedaction ? "Redaction" : "Markup") + " Flavor: " + mod.Properties.Flavor);
                    }
                }

                List<IImageModification> imageMod;

                if (!retVal.TryGetValue(mod.Properties.Page, out imageMod))
                {
                    // create new mod list
                    imageMod = new List<IImageModification>();
                    retVal.Add(mod.Properties.Page, imageMod);

                }
                // add the mod
                imageMod.Add(mod);
            }
            return retVal;
        }
        #endregion

        #region Other Private Helpers

        /// <summary>
        /// Determines if the given display type is associated with a PCL file type
        /// </summary>
        /// <param name="displayType">the display type to check if it's a PCL file type or not</param>
        /// <returns>If it's a PCL file type or not</returns>
        private bool isDisplayTypePCL(DisplayType displayType)
        {
            return displayType == DisplayType.Text ||
                    displayType == DisplayType.PCL ||
                    displayType == DisplayType.PCLLaser ||
                    displayType == DisplayType.PCLGeneric ||
                    displayType == DisplayType.PCLGenericLaser ||
                    displayType == DisplayType.PCLNamed ||
                    displayType == DisplayType.PCLElectronicForm ||
                    displayType == DisplayType.Rtf ||
                    displayType == DisplayType.Hpg ||
                    displayType == DisplayType.Hpgl ||
                    displayType == DisplayType.Html;
        }

        /// <summary>
        /// Sets default properties on a document editor
        /// </summary>
        /// <param name="de">The editor to configure</param>
        /// <param name="properties">The new set of properties to use when setting up an editor given a set of doc storage props</param>
        private void setDocumentEditorProperties(
            DocumentEditor de,
            DocumentStorageProperties properties)
        {
            var docProps = de.DocumentProperties;
            docProps.CopyNotes = properties.DocumentProperties.CopyNotes;
            docProps.Comment = properties.DocumentProperties.Comment;
            docProps.CommitDocument = properties.DocumentProperties.CommitDocument;
            docProps.DocumentType = properties.DocumentProperties.DocumentType;
            docProps.DocumentStatus = properties.DocumentProperties.DocumentStatus;

            var batchProps = de.BatchProperties;
            batchProps.BatchID = properties.BatchProperties.BatchID;
            batchProps.CloseBatch = properties.BatchProperties.CloseBatch;
            batchProps.TransitionBatch = properties.BatchProperties.TransitionBatch;

            var kwProps = de.KeywordProperties;
            kwProps.ApplyDefaultKeywords = properties.KeywordProperties.ApplyDefaultKeywords;
            kwProps.DeleteInvalidKeywords = properties.KeywordProperties.DeleteInvalidKeywords;
            kwProps.ExpandKeywordSets = properties.KeywordProperties.ExpandKeywordSets;
            kwProps.HiddenKeywordsAreExplicit = properties.KeywordProperties.HiddenKeywordsAreExplicit;
            kwProps.KeywordInheritStyle = properties.KeywordProperties.KeywordInheritStyle;
            kwProps.Keywords = properties.KeywordProperties.Keywords;
            kwProps.KeywordTypes = properties.KeywordProperties.KeywordTypes;
            kwProps.KeywordRecords = properties.KeywordProperties.KeywordRecords;
            kwProps.KeywordStorageValidationOptions = properties.KeywordProperties.KeywordStorageValidationOptions;
            kwProps.ProcessKeywords = properties.KeywordProperties.ProcessKeywords;
            kwProps.RefreshKeywords = properties.KeywordProperties.RefreshKeywords;
            kwProps.StoreKeysetData = properties.KeywordProperties.StoreKeysetData;

            de.StorageOptions = properties.StorageOptions;

            var systemProps = de.SystemProperties;
            systemProps.DiskgroupID = properties.SystemProperties.DiskgroupID;
            systemProps.DocumentDate = properties.SystemProperties.DocumentDate;
            systemProps.InstitutionIDForSuperUser = properties.SystemProperties.InstitutionIDForSuperUser;
            systemProps.NotifyListeners = properties.SystemProperties.NotifyListeners;
            systemProps.SkipKeywordLogging = properties.SystemProperties.SkipKeywordLogging;
        }

        /// <summary>
        /// Create a new document using selected pages as a split of an existing document.
        /// </summary>
        /// <param name="sourceRendition">The rendition to split into documents</param>
        /// <param name="sourcePageCount">The page count of the source rendition</param>
        /// <param name="properties">The properties for the various documents</param>
        /// <returns>returns the document created, otherwise null</returns>
        private Document createDocumentFromSelectedPagesOfRendition(Rendition sourceRendition, long sourcePageCount, DocumentStorageProperties properties)
        {
            Guard.VerifyArgumentNotNull(sourceRendition, null, null);
            Guard.VerifyArgumentNotNull(properties, null, null);

            var pageRangeList = properties.PageLayoutProperties.PageRange.ToPageList();
            // Duplicates are kept when copying, so a page listed twice is copied twice. The
            // distinct set drives the count, maximum and delete checks.
            var distinctPageRangeList = pageRangeList.Distinct();

            if (pageRangeList.Count == 0)
            {
                throw new InvalidPageRangeException("Invalid page range. Page range cannot be 0.");
            }

            // Deleting the source pages is refused when every page would go. For example,
            // selecting 5 distinct pages of a 5-page rendition is rejected.
            if (properties.PageLayoutProperties.DeletePagesFromSourceRendition
                && (properties.PageLayoutProperties.PageRange.IsExplicitAllPages || distinctPageRangeList.Count() >= sourcePageCount))
            {
                throw new InvalidPageRangeException("Invalid page range: Cannot select all pages if deleting the pages in the source document.");
            }

            if (distinctPageRangeList.Max() >= sourcePageCount)
            {
                throw new InvalidPageRangeException(string.Format("Page range exceeds number of pages on  Rendition {0} of document ({1})", sourceRendition.ID, sourceRendition.DocumentID));
            }

            Rendition newRendition = null;
            
            // Create a new document based on full image of the source rendition            
            using (var de = sourceRendition.GetDocumentEditor(DocumentEditor.Action.NewDocument, false) as PageBasedDocumentEditor)
            {
                if (de == null)
                {
                    throw new System.InvalidOperationException(string.Format("Cannot split document rendition. Rendition {0} of document ({1}) is not page-based",
                        sourceRendition.ID, sourceRendition.DocumentID));
                }
                // Set properties of document editor
                this.setDocumentEditorProperties(de, properties);

                int currentPage = 0;
                foreach (var pageRange in pageRangeList)
                {
                    // Copy the page range to the new document
                    de.AddPage(sourceRendition, Common.OnBaseUtility.ConvertToInt32(pageRange), currentPage, properties.DocumentProperties.CopyNotes);
                    currentPage = currentPage + 1;
                }
                // Complete the split
                newRendition = de.Execute();
            }

            if (properties.PageLayoutProperties.DeletePagesFromSourceRendition)
            {
                // Sort the page range in descending
                var deletedPageRange = distinctPageRangeList.OrderByDescending(x => x);
                // Delete the selected pages from the source rendition
                DocumentEditor.Action editorAction = DocumentEditor.Action.OverwriteRendition;
                if (sourceRendition.Document.DocumentType.Options.Revisable == true)
                {
                    editorAction = DocumentEditor.Action.NewRevision;
                }
                using (PageBasedDocumentEditor de = (sourceRendition.GetDocumentEditor(editorAction, true) as PageBasedDocumentEditor))
                {
                    // Turn off workflow, etc., since these are internal changes
                    de.StorageOptions = StorageOptions.SkipAutoFoldering | StorageOptions.SkipWorkflow;
                    de.SystemProperties.AllowLogging = properties.SystemProperties.AllowLogging;
                    
                    // NOTE: this comment will only be used if deleting the source pages creates a new revision of the source.
                    de.DocumentProperties.Comment = Meldanix.Localization.Strings.GetString("STR_RC_DOCUMENT_SPLIT");

                    // Loop through each page retrieved from the database and delete it
                    foreach (var pageRange in deletedPageRange)
                    {
                        de.RemovePage(Common.OnBaseUtility.ConvertToInt32(pageRange));
                    }
                    // An editor left with no pages is rejected, so a source document is never
                    // emptied.
                    if (de.Count == 0)
                    {
                        throw new System.InvalidOperationException(string.Format("Cannot delete all pages on document #({0}) no valid page range specified.", sourceRendition.Document.ID));
                    }

                    // Complete the split
                    de.Execute();
                }
            }
            return newRendition.Document;
        }

        #endregion
    }
}
