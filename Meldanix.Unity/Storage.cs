using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Unity.UnityForm;

namespace Meldanix.Unity
{
    /// <summary>
    /// The Storage class is responsible for storing and retrieving files from 
    /// the Unity system.
    /// </summary>
    /// <example>
    /// The following illustrates the easiest possible means of
    /// specifying a file for storage in the Unity system. It 
    /// simply takes an existing file, treats the file's data as a
    /// page stream and stores it in the Unity as a new Document.
    /// <code>
    /// // Get a FileType
    /// FileType fileType = app.Core.FileTypes.Find("TIF");
    /// 
    /// // Get a DocumentType
    /// DocumentType documentType = app.Core.DocumentTypes.Find("ADVDOCTYPE");
    ///
    /// // Create the options to use when storing the file.
    /// StoreNewDocumentProperties properties = app.Storage.CreateStoreNewDocumentProperties(
    ///                                                   documentType, fileType);
    ///
    /// // Store the file
    /// using (PageData pageData = app.Storage.CreatePageData(path))
    /// {
    ///     Document document = app.Storage.StoreNewDocument(pageData, properties);
    /// }
    /// </code>
    /// </example>
    public sealed class Storage : UnityObject
    {
        #region Ctor

        internal Storage(Application app)
            : base(app)
        {
        }

        #endregion

        /// <summary>
        /// Creates a <see cref="PageData"/> object from 
        /// a file.
        /// </summary>
        /// <param name="filePath">The path of the file from which to create the Page Data.</param>
        /// <returns>A Page Data object.</returns>
        /// <exception cref="ArgumentException">filePath is null or empty.</exception>
        /// <exception cref="ArgumentException">filePath specifies a directory or a device, not a file.</exception>
        /// <exception cref="DirectoryNotFoundException">The specified path is invalid, such as
        /// being on an unmapped drive.</exception>
        /// <exception cref="FileNotFoundException">The file specified in filePath was not found.</exception>
        /// <exception cref="IOException">An I/O error occurred while opening the file.</exception>
        /// <exception cref="NotSupportedException">filePath is in an invalid format.</exception>
        /// <exception cref="PathTooLongException">The path and/or file name exceeds the system-defined maximum length.</exception>
        /// <exception cref="UnauthorizedAccessException">Access to filePath is denied.</exception>
        public PageData CreatePageData(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw ArgumentExceptions.StringNullOrEmpty("filePath", filePath);
            }

            // Managed outside below try/catch because we need to keep the filestream open.
            string extension = Utility.GetPageDataExtension(filePath);
            FileStream stream = null;
            try
            {
                // The stream is opened only after the null check so that an empty path fails with
                // an ArgumentException rather than a file-system exception.
                stream = File.OpenRead(filePath);
                return new PageData(stream, extension);
            }
            catch (Exception)
            {
                // If the PageData constructor throws, nothing else holds the stream, so it is
                // disposed here before rethrowing; on success the open stream is owned by the
                // returned PageData and the caller must dispose it.
                stream?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Creates a <see cref="PageData"/> object from 
        /// a stream.
        /// </summary>
        /// <param name="stream">The Stream that contains the data of the file to be stored.</param>
        /// <param name="extension">The file extension for the stream contents.</param>
        /// <returns>A Page Data object.</returns>
        /// <exception cref="ArgumentNullException">stream is null.</exception>
        public PageData CreatePageData(Stream stream, string extension)
        {
            if (stream == null)
            {
                throw ArgumentExceptions.ObjectNull("stream");
            }
            
            // The stream is passed through as given, without rewinding or copying, and its
            // position and lifetime are left to the caller and the returned PageData; a null or
            // empty extension is not checked here.
            return new PageData(stream, extension);
        }

        /// <summary>
        /// Creates a <see cref="RedactionImageModification"/> to be used in a redaction.
        /// </summary>
        /// <returns>The <see cref="RedactionImageModification"/> that was created.</returns>
        public RedactionImageModification CreateRedactionImageModification()
        {
            return new RedactionImageModification();
        }

        /// <summary>
        /// Creates reindex properties for use in reindexing a document.  This ensures the options
        /// are appropriately set if the reindexProperties are going to be passed to the WebClient.
        /// </summary>
        /// <param name="document">The document to be reindexed</param>
        /// <param name="documentType">The document type that the document is being re-indexed to</param>
        /// <returns>The <see cref="ReindexProperties"/> that the document can be reindexed with.</returns>
        /// <exception cref="ArgumentNullException">document is null or documentType is null</exception>
        /// <exception cref="ArgumentException">documentType matches the original document type of the document</exception>
        public ReindexProperties CreateReindexProperties(Document document, DocumentType documentType)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }

            if (documentType == null)
            {
                throw ArgumentExceptions.ObjectNull("documentType");
            }
            
            // Unindexed documents may be reindexed to the type they already carry; for any other
            // status, reindexing to the same type ID is rejected before the request is built.
            if (document.Status != DocumentStatus.Unindexed && documentType.ID == document.DocumentType.ID)
            {
                throw ArgumentExceptions.Custom("documentType", "The specified Document Type '" + documentType.Name +
                                                                "' is the same as the document's original type.");
            }

            return new ReindexProperties(Application, document, documentType);
        }

        /// <summary>
        /// Creates reindex rendition properties for use in reindexing a rendition.  This ensures the options
        /// are appropriately set if the reindexRenditionProperties are going to be passed to the WebClient.
        /// </summary>
        /// <param name="rendition">The rendition to be reindexed</param>
        /// <param name="fileType">The file type that the rendition is being re-indexed to</param>
        /// <returns>The <see cref="ReindexRenditionProperties"/> that the rendition can be reindexed with.</returns>
        /// <exception cref="ArgumentNullException">rendition is null or fileType is null</exception>
        /// <exception cref="ArgumentException">fileType is already used in the rendition's revision</exception>
        public ReindexRenditionProperties CreateReindexRenditionProperties(Rendition rendition, FileType fileType)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            if (fileType == null)
            {
                throw ArgumentExceptions.ObjectNull("fileType");
            }

            // The revision's rendition lookup by file type returns null when none exists; a
            // non-null result means the target file type is already taken in the same revision.
            if(rendition.Revision.Renditions[fileType] != null)
            {
                throw ArgumentExceptions.Custom("fileType", "There's already a Rendition of the specified file type in this Revision.");
            }

            return new ReindexRenditionProperties(Application, rendition, fileType);
        }

        /// <summary>
        /// Creates store eform revision properties for use in storing a new revision of an eform.  This ensures the options
        /// are appropriately set if the StoreEFormRevisionProperties are going to be passed to the WebClient.
        /// </summary>
        /// <param name="doc">The eform</param>
        /// <returns>The <see cref="StoreEFormRevisionProperties"/> that a new eform revision can be stored with.</returns>
        /// <exception cref="ArgumentNullException">doc is null or doc.EForm is null</exception>
        public StoreEFormRevisionProperties CreateStoreEFormRevisionProperties(Document doc)
        {
            if (doc == null)
            {
                throw ArgumentExceptions.ObjectNull("doc");
            }

            if (doc.EForm == null)
            {
                // The EForm is read by the properties constructor, so a document without one is
                // rejected here instead of producing properties with no form.
                throw ArgumentExceptions.ObjectNull("doc", "EForm");
            }

            return new StoreEFormRevisionProperties(Application, doc);
        }

        /// <summary>
        /// Creates store new document properties for use in storing a new document.  This ensures the options
        /// are appropriately set if the StoreNewDocumentProperties are going to be passed to the WebClient.
        /// </summary>
        /// <param name="documentType">The document type to store the document as</param>
        /// <param name="fileType">The file type to store the document as</param>
        /// <returns>The <see cref="StoreNewDocumentProperties"/> that a new document can be stored with.</returns>
        public StoreNewDocumentProperties CreateStoreNewDocumentProperties(DocumentType documentType, FileType fileType)
        {
            if (documentType == null)
            {
                throw ArgumentExceptions.ObjectNull("documentType");
            }

            if (fileType == null)
            {
                throw ArgumentExceptions.ObjectNull("fileType");
            }

            return new StoreNewDocumentProperties(Application, documentType, fileType);
        }

        /// <summary>
        /// Creates a <see cref="StoreNewEFormProperties"/> for use in storing a new eform.  This ensures the options
        /// are appropriately set if the StoreNewEFormProperties are going to be passed to the WebClient.
        /// </summary>
        /// <param name="documentType">The document type to store the document as</param>
        /// <param name="fileType">The file type to store the document as</param>
        /// <returns>The <see cref="StoreNewEFormProperties"/> that a new eform can be stored with.</returns>
        public StoreNewEFormProperties CreateStoreNewEFormProperties(DocumentType documentType, FileType fileType)
        {
            if (documentType == null)
            {
                throw ArgumentExceptions.ObjectNull("documentType");
            }

            if (fileType == null)
            {
                throw ArgumentExceptions.ObjectNull("fileType");
            }

            return new StoreNewEFormProperties(Application, documentType, fileType);
        }

        /// <summary>
        /// Creates a <see cref="StoreNewUnindexedDocumentProperties"/> for use in storing a new unindexed document.
        /// This ensures the options are appropriately set if the StoreNewUnindexedDocumentProperties are going to
        /// be passed to the WebClient.
        /// </summary>
        /// <param name="fileType">The file type to store the document as</param>
        /// <param name="scanBatch">The scan batch to put the document into</param>
        /// <returns>The <see cref="StoreNewUnindexedDocumentProperties"/> that a new unindexed document can be stored with.</returns>
        public StoreNewUnindexedDocumentProperties CreateStoreNewUnindexedDocumentProperties(FileType fileType, ScanBatch scanBatch)
        {
            if (fileType == null)
            {
                throw ArgumentExceptions.ObjectNull("fileType");
            }

            if (scanBatch == null)
            {
                throw ArgumentExceptions.ObjectNull("scanBatch");
            }
            
            return new StoreNewUnindexedDocumentProperties(Application, fileType, scanBatch);
        }

        /// <summary>
        /// Creates a <see cref="StoreNewUnindexedDocumentProperties"/> for use in storing a new unindexed document.
        /// This ensures the options are appropriately set if the StoreNewUnindexedDocumentProperties are going to
        /// be passed to the WebClient.
        /// </summary>
        /// <param name="fileType">The file type to store the document as</param>
        /// <param name="scanBatch">The scan batch to put the document into</param>
        /// <param name="documentType">The document type to store the document as</param>
        /// <returns>The <see cref="StoreNewUnindexedDocumentProperties"/> that a new unindexed document can be stored with.</returns>
        public StoreNewUnindexedDocumentProperties CreateStoreNewUnindexedDocumentProperties(FileType fileType, ScanBatch scanBatch,
            DocumentType documentType)
        {
            if (fileType == null)
            {
                throw ArgumentExceptions.ObjectNull("fileType");
            }

            if (scanBatch == null)
            {
                throw ArgumentExceptions.ObjectNull("scanBatch");
            }
            
            if (documentType == null)
            {
                throw ArgumentExceptions.ObjectNull("documentType");
            }

            return new StoreNewUnindexedDocumentProperties(Application, fileType, scanBatch, documentType);
        }

        /// <summary>
        /// Creates a <see cref="StoreNewUnityFormProperties"/> for use in storing a new unity form document.
        /// This ensures the options are appropriately set if the StoreNewUnityFormProperties are going to
        /// be passed to the WebClient.
        /// </summary>
        /// <param name="formTemplate">The unity form template to create the unity form from</param>
        /// <returns>The <see cref="StoreNewUnityFormProperties"/> that a new unity form document can be stored with.</returns>
        public StoreNewUnityFormProperties CreateStoreNewUnityFormProperties(FormTemplate formTemplate)
        {
            if (formTemplate == null)
            {
                throw ArgumentExceptions.ObjectNull("formTemplate");
            }

            return new StoreNewUnityFormProperties(Application, formTemplate);
        }

        /// <summary>
        /// Creates a <see cref="StoreRedactionProperties"/> for use in storing a redaction revision.  This ensures the options
        /// are appropriately set if the StoreRedactionProperties are going to be passed to the WebClient.
        /// </summary>
        /// <param name="parentDocument">The document that we're creating a redaction as a revision of</param>
        /// <returns>The <see cref="StoreRedactionProperties"/> that a new revision can be stored with.</returns>
        public StoreRedactionProperties CreateStoreRedactionProperties(Document parentDocument)
        {
            if (parentDocument == null)
            {
                throw ArgumentExceptions.ObjectNull("parentDocument");
            }

            return new StoreRedactionProperties(Application, parentDocument);
        }

        /// <summary>
        /// Creates a <see cref="StoreRenditionProperties"/> for use in storing a new rendition.  This ensures the options
        /// are appropriately set if the StoreRenditionProperties are going to be passed to the WebClient.
        /// </summary>
        /// <param name="revision">The revision to create the rendition in</param>
        /// <param name="fileType">The file type to store the rendition as</param>
        /// <returns>The <see cref="StoreRenditionProperties"/> that a new rendition can be stored with.</returns>
        public StoreRenditionProperties CreateStoreRenditionProperties(Revision revision, FileType fileType)
        {
            if (revision == null)
            {
                throw ArgumentExceptions.ObjectNull("revision");
            }
            if (fileType == null)
            {
                throw ArgumentExceptions.ObjectNull("fileType");
            }

            return new StoreRenditionProperties(Application, revision, fileType);
        }

        /// <summary>
        /// Creates a <see cref="StoreRevisionProperties"/> for use in storing a new revision.  This ensures the options
        /// are appropriately set if the StoreRevisionProperties are going to be passed to the WebClient.
        /// </summary>
        /// <param name="document">The document to create the revision in</param>
        /// <param name="fileType">The file type to store the revision as</param>
        /// <returns>The <see cref="StoreRevisionProperties"/> that a new revision can be stored with.</returns>
        public StoreRevisionProperties CreateStoreRevisionProperties(Document document, FileType fileType)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }
            if (fileType == null)
            {
                throw ArgumentExceptions.ObjectNull("fileType");
            }

            return new StoreRevisionProperties(Application, document, fileType);
        }

        /// <summary>
        /// Deletes a Document and all related data from a Unity system, including its
        /// KeywordRecords, Pages, PageFiles, Revisions, and Renditions.
        /// </summary>
        /// <param name="document">
        /// The Document to delete from the Unity system.
        /// </param>
        public void DeleteDocument(Document document)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }

            // Only the ID is sent to the core service; the document object itself is not changed
            // or invalidated here.
            Application.CoreContext.CoreServiceAccess.DeleteDocument(document.ID);
        }

        #region PurgeFlags removal

        /// <summary>
        /// Purges the <see cref="Document"/>, based on the purge flags, from the Unity system.
        /// </summary>
        /// <param name="document">
        /// The <see cref="Document"/> to be purged.
        /// </param>
        /// <param name="flags">
        /// The flags that indicate how deep the purge should recurse
        /// </param>
        [Obsolete("Use the PurgeDocument(Document), the one without flags. The flags are no longer supported.", true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void PurgeDocument(Document document, PurgeFlags flags)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }

            // This overload is marked obsolete with error set to true, so callers cannot compile
            // against it, but the body still forwards the caller's flags unchanged.
            Application.CoreContext.CoreServiceAccess.PurgeDocument(document, flags);
        }

        /// <summary>
        /// Purges the document from the system.
        /// </summary>
        /// <param name="document">
        /// The document to be purged.
        /// </param>
        public void PurgeDocument(Document document)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }

            // The flagless overload always purges the document, keywords, pages and page files
            // together; no other combination can be chosen from this method.
            Application.CoreContext.CoreServiceAccess.PurgeDocument(document,
                PurgeFlags.Document | PurgeFlags.Keywords | PurgeFlags.Pages | PurgeFlags.PageFiles);
        }
        #endregion

        /// <summary>
        /// Reindexes the document with the given properties.
        /// </summary>
        /// <param name="properties">
        /// The <see cref="ReindexProperties"/> to use when storing Reindexing the document.
        /// </param>
        /// <returns>A new document revision.</returns>
        public Document ReindexDocument(ReindexProperties properties)
        {
            if (properties == null)
            {
                throw ArgumentExceptions.ObjectNull("properties");
            }

            return Application.CoreContext.CoreServiceAccess.Reindex(properties);
        }


        /// <summary>
        /// Reindexes the rendition with the given properties.
        /// </summary>
        /// <param name="properties">
        /// The <see cref="ReindexRenditionProperties"/> to use when storing Reindexing the rendition.
        /// </param>
        /// <returns>The document associated with the rendition that was reindex.</returns>
        public Document ReindexRendition(ReindexRenditionProperties properties)
        {
            if (properties == null)
            {
                throw ArgumentExceptions.ObjectNull("properties");
            }

            return Application.CoreContext.CoreServiceAccess.ReindexRendition(properties);
        }

        /// <summary>
        /// Stores a file, represented as Page Data objects, into the Unity system as a new Document.
        /// </summary>
        /// <param name="files">A set of paths to the files to store.</param>
        /// <param name="props">Options a user can specify when storing a new document.</param>
        /// <returns>A new document.</returns>
        public Document StoreNewDocument(IEnumerable<string> files, StoreNewDocumentProperties props)
        {
            if (files == null)
            {
                throw ArgumentExceptions.ObjectNull("files");
            }

            // The file paths are opened as page data for the length of the call only and are
            // closed by DoPathWork when the store returns or throws.
            return DoPathWork<StoreNewDocumentProperties, Document>(StoreNewDocument, files, props);
        }

        /// <summary>
        /// Stores a file, represented as PageData objects, into the Unity system as a new Document.
        /// </summary>
        /// <param name="pageData">The data to store in the system.</param>
        /// <param name="props">Options a user can specify when storing a new document.</param>
        /// <returns>A new document.</returns>
        public Document StoreNewDocument(PageData pageData, StoreNewDocumentProperties props)
        {
            if (pageData == null)
            {
                throw ArgumentExceptions.ObjectNull("pageData");
            }

            // A single page is wrapped in a one-item list so that every store path goes through
            // the same list overload and its checks.
            List<PageData> pageSet = new List<PageData>() { pageData };
            return StoreNewDocument(pageSet, props);
        }

        /// <summary>
        /// Stores a file, represented as PageData objects, into the Unity system as a new Document.
        /// </summary>
        /// <param name="pageDatas">A set of PageDatas.</param>
        /// <param name="props">Options a user can specify when storing a new document.</param>
        /// <returns>A new document.</returns>
        public Document StoreNewDocument(IEnumerable<PageData> pageDatas, StoreNewDocumentProperties props)
        {
            if (pageDatas == null)
            {
                throw ArgumentExceptions.ObjectNull("pageDatas");
            }

            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }

            return Application.CoreContext.CoreServiceAccess.StoreDocument(pageDatas, props);
        }

        /// <summary>
        /// Stores an eform into the Unity system as a new document.
        /// </summary>
        /// <param name="props">Options a user can specify when storing a new document</param>
        /// <returns>A new document.</returns>
        public Document StoreNewEForm(StoreNewEFormProperties props)
        {
            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }
            // VerifyAll checks the file type and fields before anything is sent, so an invalid
            // eform fails with InvalidOperationException without a service call.
            props.VerifyAll();

            return Application.CoreContext.CoreServiceAccess.StoreDocument(props);
        }

        /// <summary>
        /// Stores a new eform revision.
        /// </summary>
        /// <param name="props">Options a user can specify when storing a new eform revision.</param>
        /// <returns>A new document.</returns>
        public Document StoreNewEFormRevision(StoreEFormRevisionProperties props)
        {
            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }

            // Prepare a list of fields based on the field modifications and the EForm.Fields.
            FieldList fieldsForData = new FieldList();
            List<String> updateFieldNames = new List<String>();
            if (props.Modifications != null)
            {
                foreach (var mod in props.Modifications.Changed)
                {
                    Field newField = new Field(mod.Key, mod.Value);
                    fieldsForData.Add(newField);
                    updateFieldNames.Add(mod.Key);
                }
            }
            // props.EForm is read without a null check; the public setter lets a caller replace or
            // clear the form after the properties were created.
            foreach (Field field in props.EForm.Fields)
            {
                // The match is an exact, case-sensitive list lookup, so a modification whose name
                // differs only by case from an existing field does not replace it.
                if (updateFieldNames.Contains(field.Name)) // If we already added this field, don't add it again.
                    continue;
                fieldsForData.Add(field);
            }

            // Both the post data stream and its PageData are disposed when the store call returns
            // or throws, so the service must consume the data within the call.
            using (Stream postData = CreatePostData(Application, fieldsForData))
            using (PageData p = CreatePageData(postData, "htm"))
            {
                // The whole revision is sent as one htm page built from the field list.
                List<PageData> pageDataList = new List<PageData>(1) { p };
                return Application.CoreContext.CoreServiceAccess.StoreEFormRevision(pageDataList, props);
            }
        }

        /// <summary>
        /// Stores a new rendition into a Unity system.  By default, a rendition's extension
        /// defines its file type.
        /// </summary>
        /// <param name="pageDatas">a set of Page Data to store.</param>
        /// <param name="props">Options a user can specify when storing a new rendition.</param>
        /// <returns>The document the rendition was stored to.</returns>
        public Document StoreNewRendition(IEnumerable<PageData> pageDatas, StoreRenditionProperties props)
        {
            if (pageDatas == null)
            {
                throw ArgumentExceptions.ObjectNull("pageDatas");
            }

            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }

            // Both checks run locally before the service call, so a non-renditionable document
            // type or an occupied file type fails with InvalidOperationException and nothing is
            // stored.
            if (!props.Revision.Document.DocumentType.Renditionable)
            {
                throw new InvalidOperationException("Document Type '" + props.Revision.Document.DocumentType.Name +
                                                    "' is not Renditionable");
            }

            if (props.Revision.Renditions[props.FileType] != null)
            {
                throw new InvalidOperationException(String.Format("Specified Revision already contains a Rendition for File Type: {0}", props.FileType.ID));
            }

            return Application.CoreContext.CoreServiceAccess.StoreRendition(pageDatas, props);
        }

        /// <summary>
        /// Stores a new rendition into a Unity system.  By default, a rendition's extension
        /// defines its file type.
        /// </summary>
        /// <param name="files">A path to a file to store in the system.</param>
        /// <param name="props">Options a user can specify when storing a new rendition.</param>
        /// <returns>The document the rendition was stored to.</returns>
        public Document StoreNewRendition(IEnumerable<string> files, StoreRenditionProperties props)
        {
            // Unlike the other path overloads, files is not null-checked here; a null list fails
            // inside ConvertToPageDataList when it is enumerated.
            return DoPathWork(StoreNewRendition, files, props);
        }


        /// <summary>
        /// Stores a new revision into a Unity system.  By default, the revision's extension
        /// defines its file type.  This function stores a document as its specified document
        /// type.
        /// </summary>
        /// <param name="pageData">Data to store in the system.</param>
        /// <param name="props">Properties to use when storing a new revision.</param>
        /// <returns>The new document associated with the new revision.</returns>
        public Document StoreNewRevision(PageData pageData, StoreRevisionProperties props)
        {
            if (pageData == null)
            {
                throw ArgumentExceptions.ObjectNull("pageData");
            }

             List<PageData> pageSet = new List<PageData>() { pageData };
            return StoreNewRevision(pageSet, props);
        }

        /// <summary>
        /// Stores a new revision into a Unity system.  By default, the revision's extension
        /// defines its file type.  This function stores a document as its specified document
        /// type.
        /// </summary>
        /// <param name="pageDatas">Datas to store in the system.</param>
        /// <param name="props">Properties to use when storing a new revision.</param>
        /// <returns>The new document associated with the new revision.</returns>
        public Document StoreNewRevision(IEnumerable<PageData> pageDatas, StoreRevisionProperties props)
        {
            if (pageDatas == null)
            {
                throw ArgumentExceptions.ObjectNull("pageDatas");
            }

            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }

            return Application.CoreContext.CoreServiceAccess.StoreRevision(pageDatas, props);
        }

        /// <summary>
        /// Stores a new revision into a Unity system.  By default, the revision's extension
        /// defines its file type.  This function stores a document as its specified document
        /// type.
        /// </summary>
        /// <param name="files">Paths to files to store in the system.</param>
        /// <param name="props">Properties to use when storing a new revision.</param>
        /// <returns>The new document associated with the new revision.</returns>
        public Document StoreNewRevision(IEnumerable<string> files, StoreRevisionProperties props)
        {
            // As with renditions, a null file list is not rejected up front and fails only when
            // enumerated.
            return DoPathWork<StoreRevisionProperties, Document>(StoreNewRevision, files, props);
        }

        /// <summary>
        /// Stores a new unindexed document from files.  An unindexed document gets the default
        /// document type of the specified scan batch.
        /// </summary>
        /// <param name="files">Paths to files to store in the system.</param>
        /// <param name="props">Properties to use when storing a new unindexed document.</param>
        /// <returns>The new Unindexed Document.</returns>
        /// <exception cref="ArgumentNullException">files is <c>null</c>.</exception>
        [Obsolete("This method is deprecated. Please use the overload that takes in batchTransition")]
        public UnindexedDocument StoreNewUnindexedDocument(IEnumerable<string> files, StoreNewUnindexedDocumentProperties props)
        {
            if (files == null)
            {
                throw ArgumentExceptions.ObjectNull("files");
            }

            return DoPathWork<StoreNewUnindexedDocumentProperties, UnindexedDocument>(StoreNewUnindexedDocument, files, props);
        }

        /// <summary>
        /// Stores a new unindexed document from files.  An unindexed document gets the default
        /// document type of the specified scan batch.
        /// </summary>
        /// <param name="files">Paths to files to store in the system.</param>
        /// <param name="props">Properties to use when storing a new unindexed document.</param>
        /// <param name="transitionBatch">Whether or not to transition the batch into NextBatchState. See BatchTransitionMethod.Manual for details.</param>
        /// <returns>The new Unindexed Document.</returns>
        /// <exception cref="ArgumentNullException">files is <c>null</c>.</exception>
        public UnindexedDocument StoreNewUnindexedDocument(IEnumerable<string> files,
            StoreNewUnindexedDocumentProperties props,
            bool transitionBatch)
        {
            if (files == null)
            {
                throw ArgumentExceptions.ObjectNull("files");
            }

            return
                DoPathWork<StoreNewUnindexedDocumentProperties, UnindexedDocument>(StoreNewUnindexedDocument, files, props, transitionBatch);
        }

        /// <summary>
        /// Stores a new unindexed document from a stream.  An unindexed document gets the default
        /// document type of the specified scan batch.
        /// </summary>
        /// <param name="pageData">Data to store in the system.</param>
        /// <param name="props">Properties to use when storing a new unindexed document.</param>
        /// <returns>The new Unindexed Document.</returns>
        /// <exception cref="ArgumentNullException">pageData is <c>null</c>.</exception>
        [Obsolete("This method is deprecated. Please use the overload that takes in batchTransition")]
        public UnindexedDocument StoreNewUnindexedDocument(PageData pageData, StoreNewUnindexedDocumentProperties props)
        {
            if (pageData == null)
            {
                throw ArgumentExceptions.ObjectNull("pageData");
            }

            List<PageData> pageSet = new List<PageData>(1) { pageData };
            return StoreNewUnindexedDocument(pageSet, props);
        }

        /// <summary>
        /// Stores a new unindexed document from a stream.  An unindexed document gets the default
        /// document type of the specified scan batch.
        /// </summary>
        /// <param name="pageData">Data to store in the system.</param>
        /// <param name="props">Properties to use when storing a new unindexed document.</param>
        /// <param name="transitionBatch">Whether or not to transition the batch into NextBatchState. See BatchTransitionMethod.Manual for details.</param>
        /// <returns>The new Unindexed Document.</returns>
        /// <exception cref="ArgumentNullException">pageData is <c>null</c>.</exception>
        public UnindexedDocument StoreNewUnindexedDocument(PageData pageData,
            StoreNewUnindexedDocumentProperties props,
            bool transitionBatch)
        {
            if (pageData == null)
            {
                throw ArgumentExceptions.ObjectNull("pageData");
            }

            List<PageData> pageSet = new List<PageData>(1) { pageData };
            return StoreNewUnindexedDocument(pageSet, props, transitionBatch);
        }

        /// <summary>
        /// Stores a new unindexed document from a stream.  An unindexed document gets the default
        /// document type of the specified scan batch.
        /// </summary>
        /// <param name="pageDatas">Datas to store in the system.</param>
        /// <param name="props">Properties to use when storing a new unindexed document.</param>
        /// <returns>The new Unindexed Document.</returns>
        /// <exception cref="ArgumentNullException">pageDatas is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">props is <c>null</c>.</exception>
        [Obsolete("This method is deprecated. Please use the overload that takes in batchTransition")]
        public UnindexedDocument StoreNewUnindexedDocument(IEnumerable<PageData> pageDatas,
            StoreNewUnindexedDocumentProperties props)
        {
            if (pageDatas == null)
            {
                throw ArgumentExceptions.ObjectNull("pageDatas");
            }

            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }

            // The obsolete overloads always use the default batch transition and never ask for a
            // transition, whatever the batch state.
            UnindexedDocument unindexedDoc =
                Application.CoreContext.IndexingServiceAccess.StoreUnindexedDocument(pageDatas, props, BatchTransitionMethod.Default, false);

            // The returned document is filled in locally with the file type and scan batch from
            // the properties, since the caller may read them straight after the store.
            if (unindexedDoc != null)
            {
                unindexedDoc.FileTypeID = props.FileType.ID;
                unindexedDoc.ScanBatch = props.ScanBatch;
            }

            return unindexedDoc;
        }

        /// <summary>
        /// Stores a new unindexed document from a stream.  An unindexed document gets the default
        /// document type of the specified scan batch.
        /// </summary>
        /// <param name="pageDatas">Datas to store in the system.</param>
        /// <param name="props">Properties to use when storing a new unindexed document.</param>
        /// <param name="transitionBatch">Whether or not to transition the batch into NextBatchState. See BatchTransitionMethod.Manual for details.</param>
        /// <returns>The new Unindexed Document.</returns>
        /// <exception cref="ArgumentNullException">pageDatas is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">props is <c>null</c>.</exception>
        public UnindexedDocument StoreNewUnindexedDocument(IEnumerable<PageData> pageDatas,
            StoreNewUnindexedDocumentProperties props, bool transitionBatch)
        {
            if (pageDatas == null)
            {
                throw ArgumentExceptions.ObjectNull("pageDatas");
            }

            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }

            // Manual transition lets the caller decide through transitionBatch whether the batch
            // moves on after this document is stored.
            UnindexedDocument unindexedDoc =
                Application.CoreContext.IndexingServiceAccess.StoreUnindexedDocument(pageDatas, props, 
                BatchTransitionMethod.Manual, transitionBatch);

            if (unindexedDoc != null)
            {
                unindexedDoc.FileTypeID = props.FileType.ID;
                unindexedDoc.ScanBatch = props.ScanBatch;
            }

            return unindexedDoc;
        }

        /// <summary>
        /// Stores a Unity Form into the Unity system as a new document.
        /// </summary>
        /// <param name="props">Options a user can specify when storing a new Unity Form document</param>
        /// <returns>A new Unity Form document.</returns>
        public Document StoreNewUnityForm(StoreNewUnityFormProperties props)
        {
            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }

            return Application.CoreContext.UnityFormServiceAccess.StoreNewUnityForm(props);
        }

        /// <summary>
        /// Stores a new redaction revision into a Unity system.
        /// </summary>
        /// <param name="props">Options a user can specify when storing a new redaction revision.</param>
        /// <returns>The new Document that contains the redaction rendition.</returns>
        public Document StoreRedaction(StoreRedactionProperties props)
        {
            if (props == null)
            {
                throw ArgumentExceptions.ObjectNull("props");
            }

            return Application.CoreContext.CoreServiceAccess.StoreRedaction(props);            
        }

        #region Private Helpers

        private static Stream CreatePostData(Application application, FieldList fields)
        {
            // Generate the post data but we're going to need to wrap this in a page data object
            NameValueCollection postData = new NameValueCollection(StringComparer.InvariantCultureIgnoreCase);
            foreach (Field field in fields)
            {
                // A null field value is sent as an empty string so every field name still appears
                // in the post data.
                postData.Add(field.Name,field.Value ?? String.Empty);
            }

            // The text encoding follows the system's Unicode setting: UTF-8 when it is on,
            // otherwise the machine's default ANSI code page.
            byte[] data = PostDataUtility.CreatePostDataBytes(postData, null,
                                                              application.SystemProperties.UseUnicode
                                                                  ? Encoding.UTF8
                                                                  : Encoding.Default);
            
            Stream stream = null;
            try
            {
                // Position is set to 0 so that the reader starts at the first byte of the post
                // data.
                stream = new MemoryStream(data) {Position = 0};
            }
            catch (Exception)
            {
                stream?.Dispose();
                throw;
            }

            return stream;
        }

        /// <summary>
        /// Delegates let the path-based overloads reuse the PageData overloads while the opened
        /// files stay in scope for the call.
        /// </summary>
        private delegate T StorageAction<in TProps, out T>(IEnumerable<PageData> files, TProps props);

        private delegate T StorageActionWithTransition<in TProps, out T>(IEnumerable<PageData> files, TProps props, bool transitionBatch);

        private static T DoPathWork<TProps, T>(StorageAction<TProps, T> action, IEnumerable<String> files, TProps props)
        {
            // Every stream opened for the paths is released when the list is disposed, whether the
            // action returns or throws.
            using (PageDataList datas = ConvertToPageDataList(files))
            {
                return action(datas, props);
            }
        }

        private static T DoPathWork<TProps, T>(StorageActionWithTransition<TProps, T> action, IEnumerable<String> files, TProps props, bool transitionBatch)
        {
            using (PageDataList datas = ConvertToPageDataList(files))
            {
                return action(datas, props, transitionBatch);
            }
        }

        /// <summary>
        /// The files are opened in order; if one fails to open, that file's stream and page data
        /// are released and the exception is rethrown.
        /// </summary>
        private static PageDataList ConvertToPageDataList(IEnumerable<string> files)
        {
            PageDataList result = new PageDataList();
            // An empty sequence gives an empty list, which is passed on to the store call without
            // any error here.
            foreach (string file in files)
            {
                // Managed outside below try/catch because we need to keep the filestream open.
                FileStream stream = null;
                PageData pageData = null;
                try
                {
                    // The file stays open inside its PageData for later reading, which is why it
                    // is disposed only on failure here.
                    stream = File.OpenRead(file);
                    pageData = new PageData(stream, Utility.GetPageDataExtension(file));
                    result.Add(pageData);
                }
                catch
                {
                    stream?.Dispose();
                    pageData?.Dispose();
                    throw;
                }
            }
            return result;
        }

        #endregion
    }
}
