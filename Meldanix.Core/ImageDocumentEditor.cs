using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Rendering;

namespace Meldanix.Core
{
    /// <summary>
    /// The ImageDocumentEditor is used to edit, overwrite, or create new documents whose primary content
    /// are images.  This includes documents of FileType display type "Formatted Images", "Multipage Images",
    /// "Video", and "Image Rendered PDF".
    /// <para>
    /// This editor will always produce a file of an Image display type. If the primary content of the Rendition is not  
    /// an image, the page images on this editor will be created as needed.
    /// </para>
    /// <para>
    /// The console support tool can be used to verify that a FileType has a display type of "Formatted Images", 
    /// "Multipage Images", "Video", or "Image Rendered PDF"
    /// </para> 
    /// </summary>
    /// <example>
    /// The following will perform two page modifications on "MyDoc".  First, it will rotate the first page of "MyDoc",
    /// shifting the content 90 deg clockwise.  Then, it will crop page 2 to 200x150 pixels, cutting out a rectangle
    /// with it's upper left hand corner at (5,5).
    /// <code language="cs">
    ///     using (ImageDocumentEditor ide = MyDoc.PrimaryRendition.AsImageRendition.CreateDocumentEditor() as ImageDocumentEditor)
    ///     {               
    ///         // rotate the first page clockwise 90 degrees
    ///         ide.SetPageRotation(0, PageRotation.Clockwise90);
    ///         
    ///         // Draw a filled-in rectangle from (20,10) to (50, 50) on image 0
    ///         // Since it was rotated above, this shape will actually appear at the
    ///         // bottom left hand corner of the stored image.
    ///         Shape s = CoreFactory.Shapes.CreateCustomPolygon();
    ///         s.Stroke.Color = Color.Transparent;
    ///         s.Fill.Color = Color.Black;
    ///         s.Points.Add(new Point(20, 10));
    ///         s.Points.Add(new Point(20, 50));
    ///         s.Points.Add(new Point(50, 50));
    ///         s.Points.Add(new Point(50, 10));
    ///         ide.AddImageModification(0, s);
    ///         
    ///         // Crop the second image to 200x150 pixels, with (5,5) at it's
    ///         // upper left hand corner            
    ///         ide.AddImageModification(1, new Crop(5, 5, 200, 150));
    ///         
    ///         // save a new rendition of the document, named "MyModifiedDoc"
    ///         DocumentStorageProperties dsp = new DocumentStorageProperties();
    ///         dsp.SystemProperties.FileType = MyDoc.PrimaryRendition.FileType;
    ///         dsp.KeywordProperties.KeywordRecords = MyDoc.PrimaryRendition.Keywords.GetAssociation(session);
    ///         Rendition rend = ide.Execute(dsp);
    ///         rend.Document.RefreshNotes();
    ///         Console.WriteLine("Document: " + MyDoc.PrimaryRendition.FileName + " (" + MyDoc.ID + ") saved as Document: " + rend.FileName + " (" + rend.Document.ID + ")");                    
    ///     }
    /// </code>
    /// </example>
    public class ImageDocumentEditor : PageBasedDocumentEditor
    {
        #region Members

        private static MethodInfo _methodInfoForMedRecsMetaData = null;
        private List<IDisposable> _cleanUpList = new List<IDisposable>();
        private List<DocumentPage> _documentPagesCreated = new List<DocumentPage>();
        private List<Note> _notesToDelete = new List<Note>();
        private List<IDocumentPageMetaData> _metaDataToDelete = new List<IDocumentPageMetaData>();
        private bool _markupsLogged = false;
        private List<Note> _globalNotes = new List<Note>();

        #endregion Members

        #region Constructors    
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">An authenticated session</param>
        /// <param name="action">How this PageEditor is to be used, new document, rendition, revision, or overwrite</param>
        /// <param name="dsp">Additional storage properties to determine modified document properties.</param>
        internal ImageDocumentEditor(Session session, Action action, DocumentStorageProperties dsp) : base(session, action, dsp)
        {
            // check to see if the dsp had a rendition passed in...if so...then copy the pages over.
            if (dsp.DocumentProperties.Rendition != null)
            {
                // Raw page data is fetched for every action except overwrite, which reuses the
                // stored pages in place.
                bool getData = false;
                if (this.StorageAction != Action.OverwriteRendition)
                    getData = true;

                Dictionary<long, NoteList> pageNotes = new Dictionary<long, NoteList>();
                // Notes are read without security so that every note on the revision is carried
                // along, whatever the user may view.
                IEnumerable<Note> notesForRevision = dsp.DocumentProperties.Rendition.Revision.GetAllNotesForRevisionWithoutSecurity();
                foreach (Note note in notesForRevision)
                {
                    Note noteUsed = note;
                    // On overwrite the notes are used as they are; for a new revision, notes shown
                    // on all revisions are shared; every other case gets a template clone.
                    if (this.StorageAction != Action.OverwriteRendition)
                    {
                        if (this.StorageAction != Action.NewRevision || !note.DisplayOnAllRevisions)
                        {
                            noteUsed = note.CloneAsTemplate(session);
                        }
                    }

                    // Notes shown on all pages are kept apart and added to the first stored page
                    // in Execute.
                    if (noteUsed.DisplayOnAllPages)
                    {
                        _globalNotes.Add(noteUsed);
                        continue;
                    }

                    if (dsp.DocumentProperties.CopyParentPages)
                    {
                        NoteList curPageList;
                        if (!pageNotes.TryGetValue(noteUsed.Page, out curPageList))
                        {
                            curPageList = new NoteList();
                            curPageList.Add(noteUsed);
                            pageNotes.Add(noteUsed.Page, curPageList);
                        }
                        else
                        {
                            curPageList.Add(noteUsed);
                        }
                        continue;
                    }

                    // On overwrite without copying parent pages, per-page notes would be orphaned,
                    // so they are queued for deletion.
                    if (this.StorageAction == Action.OverwriteRendition)
                        _notesToDelete.Add(noteUsed);
                }

                Dictionary<long, List<IDocumentPageMetaData>> pageMetaData = this.getDocumentPageMetaDataForRenditionHelper(dsp.DocumentProperties.Rendition);

                if (dsp.DocumentProperties.CopyParentPages)
                {
                    foreach (DocumentPage oldPage in dsp.DocumentProperties.Rendition.Pages)
                    {
                        PageStorage add = new PageStorage(oldPage, getData, PageStorage.PageLogType.ExistingPage, false);
                        NoteList curPageList;
                        if (pageNotes.TryGetValue(oldPage.Page, out curPageList))
                            add.Notes = curPageList;
                        List<IDocumentPageMetaData> curPageMetaData;
                        if (pageMetaData.TryGetValue(oldPage.Page, out curPageMetaData))
                            add.MetaData = curPageMetaData;

                        this.PageStorageList.Add(add);
                    }
                }
                else if (this.StorageAction == Action.OverwriteRendition || this.StorageAction == Action.NewRevision)
                {
                    foreach (DocumentPage oldPage in dsp.DocumentProperties.Rendition.Pages)
                    {
                        PageStorage remove = new PageStorage(oldPage, false, PageStorage.PageLogType.ExistingPage, false);
                        this.buildRemovePageLogEntry(remove);

                    }
                }
            }
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Guards against disposing the clean-up list twice; the base is still called every
            // time.
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    foreach (IDisposable iDisposable in _cleanUpList)
                    {
                        iDisposable.Dispose();
                    }
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion Constructors


        #region PageBasedDocumentEditor Overrides

        /// <summary>
        /// Add a new page and its representation in storage.  This is an Adding or Moving of an existing
        /// page from a Rendition.
        /// </summary>
        /// <param name="sourceRendition">Rendition containing the page to add.</param>
        /// <param name="sourceIndex">Index where the destination page exists.</param>
        /// <param name="destinationIndex">Index where the page in source rendition exists</param>
        public override void AddPage(Rendition sourceRendition, int sourceIndex, int destinationIndex, bool copyNotes = true)
        {
            // flag the document as having been modified
            _documentModificationsPerfomed |= DocumentModificationsPerformed.PagesAddedRemoved;

            DocumentDataProvider documentDataProvider = new DocumentDataProvider(_session);
            GetPageProperties gpp = new GetPageProperties();
            // Forcing a backing file stream keeps large TIFF pages off memory.
            gpp.GeneralProperties.ForceToBackingFileStream = true;
            gpp.GeneralProperties.ContentType = ContentType.TiffImage;
            PageStorage info = new PageStorage(documentDataProvider.GetPage(sourceRendition, sourceIndex, gpp), sourceRendition.Document, sourceIndex);

            if (copyNotes)
            {
                // Notes are copied only from image-type sources; other display types have
                // text-based page numbers.
                if (sourceRendition.FileType.DisplayType == DisplayType.MultipageImageFile || sourceRendition.FileType.DisplayType == DisplayType.ImageRenderedPDF)
                {
                    info.Notes = getNotesForPage(sourceRendition, sourceIndex);
                }
            }

            info.MetaData = getMetaDataForPage(sourceRendition, sourceIndex);

            this.PageStorageList.Insert(destinationIndex, info);
        }

        /// <summary>
        /// Add a new page and its representation in storage to the end of the existing page list, with all of its existing properties
        /// </summary>
        /// <param name="page">The existing page.</param>
        /// <param name="getPageData">True if PageData ( raw data ) should be pulled for the page as its added,
        /// false if raw data should not be pulled to save network and memory overhead</param>
        /// <param name="copyNotes">True to copy any notes from that existing page to the new document, false to omit copying notes to the new document.</param>
        public void AddPage(DocumentPage page, bool getPageData, bool copyNotes = true)
        {
            // Appending at Count puts the page after every existing page.
            this.AddPage(this.PageStorageList.Count, page, getPageData, copyNotes);
        }
        /// <summary>
        /// Add a new page and its representation in storage to the end of the existing page list, copying its page data
        /// to be stored in the editor backing system temporary directory.
        /// </summary>
        /// <param name="page">The existing page.</param>
        /// <param name="copyNotes">True to copy any notes from that existing page to the new document, false to omit copying notes to the new document.</param>
        public void AddPage(DocumentPage page, bool copyNotes = true)
        {
            this.AddPage(this.PageStorageList.Count, page, copyNotes);
        }
        /// <summary>
        /// Add a new page and its representation in storage to the end of the existing page list, manually specifying the page data to be stored.  This
        /// method does not copy notes from the original page, as it does not know where the original page is located.
        /// </summary>
        /// <param name="pageData">The raw page data.</param>
        public void AddPage(PageData pageData)
        {
            this.AddPage(this.PageStorageList.Count, pageData);
        }
        /// <summary>
        /// Add a new page and its representation in storage to a specific index in the document, copying the page and all of its existing properties
        /// and the page's data to be stored in the editor backing system temporary directory.
        /// </summary>
        /// <param name="index">Where in the page list the new page will be added</param>
        /// <param name="page">The existing page.</param>
        /// <param name="copyNotes">True to copy any notes from that existing page to the new document, false to omit copying notes to the new document.</param>
        public void AddPage(int index, DocumentPage page, bool copyNotes = true)
        {
            this.AddPage(index, page, true, copyNotes);
        }

        /// <summary>
        /// Add a new page and its representation in storage to a specific index in the document, copying the page and all of its existing properties.
        /// </summary>
        /// <param name="index">Where in the page list the new page will be added</param>
        /// <param name="page">The existing page.</param>
        /// <param name="getPageData">True if PageData ( raw data ) should be pulled for the page as its added,
        /// false if raw data should not be pulled to save network and memory overhead</param>
        /// <param name="copyNotes">True to copy any notes from that existing page to the new document, false to omit copying notes to the new document.</param>
        public void AddPage(int index, DocumentPage page, bool getPageData, bool copyNotes = true)
        {
            verifyNotDisposed();
            this._documentModificationsPerfomed |= DocumentModificationsPerformed.PagesAddedRemoved;
            // The editor owns fetched page data and disposes it with the clean-up list.
            PageStorage info = new PageStorage(page, getPageData, PageStorage.PageLogType.AddedPage, this._dsp.DocumentProperties.IgnoreRendering);
            if (info.PageData != null)
                this._cleanUpList.Add(info.PageData);
            this.PageStorageList.Insert(index, info);
            // New pages have no stored notes to read.
            if (copyNotes && !page.IsNew)
                info.Notes = getNotesForPage(page.Rendition, page.Page);
            info.MetaData = getMetaDataForPage(page.Rendition, page.Page);
        }

        /// <summary>
        /// Restores a previously removed Page to a document being edited by this Editor.  This method 
        /// does not necessarily restore Notes or PageData to the restored page.
        /// </summary>
        /// <param name="index">Where to add the Page back into the document</param>
        /// <param name="page">The removed page</param>
        public void RestorePage(int index, DocumentPage page)
        {
            verifyNotDisposed();
            this._documentModificationsPerfomed |= DocumentModificationsPerformed.PagesAddedRemoved;
            // No page data, notes or metadata are fetched, so a restored page keeps only what the
            // DocumentPage already holds.
            PageStorage info = new PageStorage(page, false, PageStorage.PageLogType.AddedPage, false);
            this.PageStorageList.Insert(index, info);
        }

        /// <summary>
        /// Adds a new page to the a specified index in the page list.  Allows for manually specified page data,
        /// SourceDocument and SourcePage must be specified in PageData.  This is used for specific cases where a copy of the 
        /// source page cannot be made from stored document data through the PageFactory.
        /// </summary>
        /// <param name="index">Where to add the new page</param>
        /// <param name="pageData">Page data.  SourceDocument and SourcePage need to be manually specified</param>
        public override void AddPage(int index, PageData pageData)
        {
            verifyNotDisposed();
            this._documentModificationsPerfomed |= DocumentModificationsPerformed.PagesAddedRemoved;
            Document sourceDocument = null;
            int? sourcePage = null;
            if (pageData.GeneralProperties.SourceDocument != null)
            {
                sourceDocument = pageData.GeneralProperties.SourceDocument as Document;
                // The page number is read only when a source document is set, and the cast throws
                // if the source is not a Document.
                sourcePage = (int)pageData.GeneralProperties.PageNumber;
            }
            PageStorage info = new PageStorage(pageData, sourceDocument, sourcePage);
            this.PageStorageList.Insert(index, info);
        }

        /// <summary>
        /// Adds an existing page of the document to the specified index.  This is an Adding or Moving of an existing page from a Rendition.
        /// </summary>
        /// <param name="index">Where to add the new page</param>
        /// <param name="documentPage">Document page representing the existing page</param>
        public override void AddPage(int index, DocumentPage documentPage)
        {
            this.AddPage(index, documentPage, true);
        }

        /// <summary>
        /// Add a brand new page to the document.  This is a Page completely unknown to OnBase.
        /// </summary>
        /// <param name="index">Where to add the new page</param>
        /// <param name="page">New page</param>
        public override void AddNewPage(int index, DocumentPage page)
        {
            this.AddPage(index, page, false, false);
        }        

        /// <summary>
        /// Move a page within the page list
        /// </summary>
        /// <param name="oldIndex">Where the page is now</param>
        /// <param name="newIndex">Where to move the page it</param>
        public override void MovePage(int oldIndex, int newIndex)
        {
            verifyNotDisposed();
            this._documentModificationsPerfomed |= DocumentModificationsPerformed.PagesMoved;
            PageStorage info = this.PageStorageList[oldIndex];
            // Only untouched existing pages are relabelled; added pages stay AddedPage so removal
            // and logging still treat them as new.
            if (info.LogType == PageStorage.PageLogType.ExistingPage)
                info.LogType = PageStorage.PageLogType.MovedExistingPage;
            this.PageStorageList.RemoveAt(oldIndex);
            this.PageStorageList.Insert(newIndex, info);
        }

        /// <summary>
        /// Flips the page, and any native annotations on that page
        /// </summary>
        /// <param name="index">Page in which to operate on</param>
        /// <param name="flip">How to flip it</param>
        public override void SetPageFlip(int index, PageFlip flip)
        {
            verifyNotDisposed();
            this._documentModificationsPerfomed |= DocumentModificationsPerformed.PagesRotatedFlipped;
            this.PageStorageList[index].PageFlip = flip;
        }

        /// <summary>
        /// Add an IImageModification on the page in the editor
        /// </summary>
        /// <param name="index">Index to operate on</param>
        /// <param name="iMod">Instance to apply between the source and destination images</param>
        public void AddImageModification(int index, IImageModification iMod)
        {
            verifyNotDisposed();
            this._documentModificationsPerfomed |= DocumentModificationsPerformed.MarkupsApplied;
            PageStorageList[index].ImageModifications.Add(iMod);
        }

        /// <summary>
        /// Remove a page from the document, and any notes applied to that page.
        /// </summary>
        /// <param name="index">Page to remove</param>
        public override void RemovePage(int index)
        {
            verifyNotDisposed();
            this._documentModificationsPerfomed |= DocumentModificationsPerformed.PagesAddedRemoved;
            PageStorage info = this.PageStorageList[index];
            this.PageStorageList.RemoveAt(index);
            // Added pages never existed in the stored rendition, so only original pages queue
            // notes and metadata for deletion.
            if (this.StorageAction == Action.OverwriteRendition && info.LogType != PageStorage.PageLogType.AddedPage)
            {
                foreach (Note curNote in info.Notes)
                {
                    if (curNote.DisplayOnAllPages == false)
                    {
                        _notesToDelete.Add(curNote);
                    }
                }

                _metaDataToDelete.AddRange(info.MetaData);
            }
            else if (this.StorageAction == Action.NewRevision && info.LogType != PageStorage.PageLogType.AddedPage
                && info.SourceDocument != null)
            {
                // For a new revision, notes are deleted only where the note itself reports it is
                // deleted with the page.
                foreach (Note curNote in info.Notes)
                {
                    if (curNote.DeleteWithPage(info.SourceDocument))
                    {
                        _notesToDelete.Add(curNote);
                    }
                }
            }
            // Every removal is logged, added pages included.
            this.buildRemovePageLogEntry(info);
        }

        /// <summary>
        /// Number of pages in the document
        /// </summary>
        public override int Count
        {
            get { return this.PageStorageList.Count; }
        }

        /// <summary>
        /// Save the modified document to either the dsp.DocumentProperties.Rendition
        /// or a new rendition if no rendition exists in the dsp.
        /// </summary>
        /// <returns>The rendition of the saved document.</returns>
        public override Rendition Execute()
        {
            verifyNotDisposed();
            // An image document with no pages cannot be stored.
            if (Count == 0)
            {
                throw new InvalidOperationException("Cannot store image document with 0 pages.");
            }

            // Every storage action requires a multipage image or Image Rendered PDF file type here.
            if (this._dsp.SystemProperties.FileType.DisplayType != DisplayType.MultipageImageFile
                && this._dsp.SystemProperties.FileType.DisplayType != DisplayType.ImageRenderedPDF)
            {
                throw new ArgumentException("DocumentStorageProperties.SystemProperties.FileType must be set to image display type when executing the ImageDocumentEditor");
            }

            // Image Rendered PDF output only allows flips and rotations; the test is equality, so
            // combining rotation with any other modification flag also throws, and so does calling
            // Execute with no modifications at all.
            if (this._dsp.SystemProperties.FileType.FileTypeID == FileTypes.ImageRenderedPdf)
            {
                if (this._documentModificationsPerfomed != DocumentModificationsPerformed.PagesRotatedFlipped)
                {
                    throw new InvalidOperationException("Pages of an Image Rendered PDF may only be flipped and rotated, other operations are not supported.");
                }
            }

            // run any IImageModifications which have been set on the IDE.
            foreach (IImageModification mod in this._dsp.DocumentProperties.ImageModifications)
            {
                this.AddImageModification(OnBaseUtility.ConvertToInt32(mod.Properties.Page), mod);
            }
            this._dsp.DocumentProperties.ImageModifications.Clear();

            // set up page storage
            StorageProvider storageProvider = new StorageProvider(this._session);
            PageDataList newPageDataList = new PageDataList();
            DocumentPageList newDocumentPageList = new DocumentPageList();
            int pageLogNumber = 0;
            Dictionary<int, NoteList> pageNoteLogNumbers = new Dictionary<int, NoteList>();
            Dictionary<int, List<IDocumentPageMetaData>> pageMetaData = new Dictionary<int, List<IDocumentPageMetaData>>();
            foreach (PageStorage info in this.PageStorageList)
            {
                // Log page numbers are zero-based positions in the final order; layout arrays
                // elsewhere are indexed by this number plus one.
                info.LogPageNumber = pageLogNumber;
                // Overwrite stores DocumentPage objects in place; every other action stores fresh
                // PageData, so each page is materialised differently.
                if (this.StorageAction == Action.OverwriteRendition)
                {
                    DocumentPage page = getDocumentPage(info);
                    newDocumentPageList.Add(page);
                }
                else
                {
                    PageData pd = getPageData(info);
                    newPageDataList.Add(pd);
                }
                //Log the add and move actions
                this.buildAddMovePageLogEntry(pageLogNumber, info);

                //Log and apply flips to native annotations
                if (info.PageFlip != PageFlip.None)
                {
                    this.buildFlipLogEntry(pageLogNumber, info.PageFlip);
                    foreach (Note note in info.Notes)
                    {
                        note.flip(new size(info.PageSize), info.PageFlip);
                    }
                }

                //Log and apply rotation to native annotations
                if (info.PageRotation != PageRotation.None)
                {
                    this.buildRotationLogEntry(pageLogNumber, info.PageRotation);
                    PageSize pageSize = info.PageSize;
                    foreach (Note note in info.Notes)
                    {
                        note.rotateInRectangle(new size(pageSize), Geometry.toRotated(info.PageRotation));
                    }
                }

                // The third clause reduces to CopyNotes for existing pages, so added pages always
                // keep their notes and existing pages keep them only on overwrite or when
                // CopyNotes is set.
                if(this.StorageAction == Action.OverwriteRendition
                    || info.LogType == PageStorage.PageLogType.AddedPage
                    || (info.LogType != PageStorage.PageLogType.AddedPage && this._dsp.DocumentProperties.CopyNotes))
                {
                    pageNoteLogNumbers.Add(pageLogNumber, info.Notes);
                }
                pageMetaData.Add(pageLogNumber, info.MetaData);

                pageLogNumber++;
            }

            // Notes shown on all pages are stored once, attached to the first page; if page 0 was
            // not queued for notes they are not saved.
            if (this._dsp.DocumentProperties.CopyNotes)
            {
                if (pageNoteLogNumbers.ContainsKey(0))
                    pageNoteLogNumbers[0].AddRange(_globalNotes);
            }

            //Save off the state of copy notes/cleanup data before nuking it
            bool isCopyNotes = this._dsp.DocumentProperties.CopyNotes;
            this._dsp.DocumentProperties.CopyNotes = false;
            this._dsp.DocumentProperties.CopyParentPages = false;

            Rendition retVal = null;
            try
            {
                switch (this.StorageAction)
                {
                    case Action.NewDocument:
                        // get access to the New Document to get the right mask
                        PageStorage firstPageWithSource = this.PageStorageList.FirstOrDefault(
                                                              (x) => x.SourceDocument != null);
                        if (firstPageWithSource != null)
                        {
                            this._dsp.KeywordProperties.KeywordRecords =
                                DocumentUtility.CopyRestrictedSecurityMaskedKeywordsFromSource(
                                    this._session, firstPageWithSource.SourceDocument,
                                    this._dsp.KeywordProperties.KeywordRecords);
                            // Keywords are first merged with restricted security-masked keywords
                            // from the first page that has a source document; privileges are
                            // overridden only for the store call itself.
                            using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> {DocumentPrivilege.New, DocumentPrivilege.NewVersion}))
                            using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.LinkKeywordRecords))
                            {
                                retVal = storageProvider.StoreNewDocument(newPageDataList, this._dsp).DefaultRenditionOfLatestRevision;
                                // This break sits inside the using blocks, so the overrides are
                                // disposed before the switch is left and the fallback store below
                                // is skipped.
                                break;
                            }
                        }
                        using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.New, DocumentPrivilege.NewVersion }))
                        {
                            retVal = storageProvider.StoreNewDocument(newPageDataList, this._dsp).DefaultRenditionOfLatestRevision;
                            break;
                        }
                    case Action.NewRendition:
                        FileType tempFileType = _dsp.SystemProperties.FileType;
                        if (tempFileType.DisplayType != DisplayType.MultipageImageFile)
                        {
                            throw new InvalidOperationException(string.Format(
                              "Rendition is of image display type {0}. Cannot save new Rendition as FileType \"{1}\" ({2}) as its display type is {3}.",
                                 DisplayType.MultipageImageFile, tempFileType.Name, tempFileType.ID, tempFileType.DisplayType));
                        }
                        retVal = storageProvider.StoreRendition(newPageDataList, this._dsp);
                        break;
                    case Action.NewRevision:
                        retVal = storageProvider.StoreRevision(newPageDataList, this._dsp).DefaultRendition;
                        break;
                    case Action.OverwriteRendition:
                        // When only moves, rotations or flips were made, the overwrite
                        // configuration check is overridden and the document is not committed; the
                        // returned override is kept in the clean-up list and disposed in the
                        // finally block.
                        if (!DocumentModified)
                        {
                            this._cleanUpList.Add(_session.Security.OverrideDocumentTypeOverwriteConfiguration());
                            _dsp.DocumentProperties.CommitDocument = false;
                        }
                        bool allowLogging = _dsp.SystemProperties.AllowLogging;
                        // Logging is suspended during the overwrite because this editor writes its
                        // own log entries after storing. It is not restored if the store throws.
                        _dsp.SystemProperties.AllowLogging = false;
                        this.VerifyOverwriteRights();
                        retVal = StorageHandler.GetStorageHandler(this._session, _dsp.SystemProperties.FileType).StoreDocumentOverwrite(newDocumentPageList, this._dsp);
                        _dsp.SystemProperties.AllowLogging = allowLogging;
                        break;
                    case Action.Redaction:
                        retVal = storageProvider.StoreRedaction(newPageDataList, this._dsp).DefaultRenditionOfLatestRevision;
                        break;
                    default:
                        throw new InvalidOperationException("StorageAction is not valid.");
                }
            }
            finally
            {
                //Reset the state so that any further calls to store will not fail
                this._dsp.DocumentProperties.CopyNotes = isCopyNotes;

                // Owned page data and privilege overrides are disposed even when storing fails,
                // and the list is cleared so the Dispose call below does not dispose them again.
                foreach (IDisposable iDisposable in _cleanUpList)
                {
                    iDisposable.Dispose();
                }
                _cleanUpList.Clear();
            }

            // A null result means nothing was stored, so notes, metadata and log entries are
            // skipped.
            if (retVal != null)
            {
                // Save notes
                using (_session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.All))
                {
                    using (_session.Security.SuspendNoteChangeLogging())
                    {
                        foreach (KeyValuePair<int, NoteList> kvp in pageNoteLogNumbers)
                        {
                            foreach (Note curNote in kvp.Value)
                            {
                                // Notes cloned from another document or revision are re-pointed at
                                // the stored document before saving.
                                if (curNote.DocumentID != retVal.DocumentID)
                                {
                                    //existing notes need to be told about the new document where their template might no longer match up
                                    curNote.OverrideDocumentID(retVal.DocumentID);
                                }
                                // points existing notes to the new document and corrects their page numbers to the new document
                                curNote.DocumentRevisionID = retVal.RevisionID;
                                // The dictionary key is the note's page in the new document, so
                                // page numbers follow the final page order.
                                curNote.Page = kvp.Key;
                                curNote.Save(retVal.Document);
                            }
                        }
                    }

                    using (_session.Security.SuspendNoteChangeLogging())
                    {
                        // Deleted notes belong to the original rendition's document, not to the
                        // stored result.
                        foreach (Note curNote in _notesToDelete)
                        {
                            curNote.Delete(this.DocumentProperties.Rendition.Document);
                        }
                    }
                }
                retVal.Document.RefreshNotes();

                //Save meta data
                foreach (KeyValuePair<int, List<IDocumentPageMetaData>> kvp in pageMetaData)
                {
                    foreach (IDocumentPageMetaData curIDPMD in kvp.Value)
                    {
                        // Metadata pages are renumbered to the final zero-based position before
                        // being saved to the new rendition.
                        curIDPMD.Page = kvp.Key;
                        curIDPMD.Save(retVal);
                    }
                }

                foreach (IDocumentPageMetaData metaData in _metaDataToDelete)
                {
                    metaData.Delete(this.DocumentProperties.Rendition);
                }

                // save log entries.
                SaveLogEntries(retVal);
            }

            // It is possible that the PageData / DocumentPage / Stream would for some reason still be open after
            // release has been called.  PageBase and PageFactory will warn or take a reference for us.
            this.Dispose();
            return retVal;
        }
        #endregion PageBasedDocumentEditor Overrides

        #region private/protected/internal methods/properties

        /// <summary>
        /// Retrieve the notes corresponding to the specified page and renditionIdentifier.  This
        /// method will retrieve notes when the pageNumber corresponds to text page numbers as well.
        /// <para>
        /// Retrieved notes will have had Notes.DocumentID and Notes.Page changed to that of the 
        /// new document.
        /// </para>
        /// </summary>
        /// <param name="rend">The parent rendition container</param>
        /// <param name="pageID">Page which to get notes from</param>
        /// <returns>NoteList.  Empty if none applicable.</returns>
        private NoteList getNotesForPage(Rendition rend, long pageID)
        {
            NoteList retVal = new NoteList();
            // Only per-page notes are copied; global notes come from _globalNotes. Each copy is a
            // template clone, so the source note is untouched.
            foreach (Note note in rend.Revision.GetAllNotesForRevisionWithoutSecurity())
            {                
                if (note.Page == pageID && note.DisplayOnAllPages == false)
                {
                    Note temp = note.CloneAsTemplate(rend.Document.Session);
                    retVal.Add(temp);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets associated Medical Records metadata from MK Medical Records DLL.  Grabbed in every way possible for safe-keeping.
        /// Returns a page-keyed dictionary for quick reference.
        /// </summary>
        /// <param name="rend">Rendition to grab the metadata from</param>
        /// <returns>A page-keyed dictionary of all metadata in that rendition.</returns>
        private Dictionary<long, List<IDocumentPageMetaData>> getDocumentPageMetaDataForRenditionHelper(Rendition rend)
        {
            Dictionary<long, List<IDocumentPageMetaData>> retVal = new Dictionary<long, List<IDocumentPageMetaData>>();
            DocumentTypeGroup group = rend.Document.DocumentType.GetDocumentTypeGroup(this._session.DataSourceName);
            // Metadata exists only for medical-records document type groups; any other group gives
            // an empty dictionary.
            if (group != null && group.Flags == DocumentTypeGroup.DTGFlagType.MedicalRecords)
            {
                //We need to access the MedRecs function to get meta data stuffs
                //explicitly.  Shouldn't be an issue, as that method will only
                //be called when truly necessary.
                ICollection<IDocumentPageMetaData> pageMetaData = (ICollection<IDocumentPageMetaData>)
                    MethodForMedRecsMetaData.Invoke(null, new object[] { this._session, rend });

                foreach (IDocumentPageMetaData data in pageMetaData)
                {
                    IDocumentPageMetaData clone = data;
                    // On overwrite the live objects are kept, or queued for deletion when parent
                    // pages are not copied; other actions work on clones.
                    if (this.StorageAction == Action.OverwriteRendition)
                    {
                        if (!this._dsp.DocumentProperties.CopyParentPages)
                        {
                            this._metaDataToDelete.Add(data);
                            continue;
                        }
                    }
                    else
                        clone = (data as ICloneable).Clone() as IDocumentPageMetaData;

                    List<IDocumentPageMetaData> pageList;
                    if (retVal.TryGetValue(clone.Page, out pageList))
                        pageList.Add(clone);
                    else
                    {
                        pageList = new List<IDocumentPageMetaData>();
                        pageList.Add(clone);
                        retVal.Add(clone.Page, pageList);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets associated Medical Records metadata from MK Medical Records DLL.  Grabbed in every way possible for safe-keeping.
        /// </summary>
        /// <param name="rend">Rendition to grab the metadata from</param>
        /// <param name="pageID">The page to grab the metadata for</param>
        /// <returns>A list of all metadata on a page</returns>
        private List<IDocumentPageMetaData> getMetaDataForPage(Rendition rend, long pageID)
        {
            List<IDocumentPageMetaData> retVal = new List<IDocumentPageMetaData>();
            DocumentTypeGroup group = rend.Document.DocumentType.GetDocumentTypeGroup(this._session.DataSourceName);
            if (group != null && group.Flags == DocumentTypeGroup.DTGFlagType.MedicalRecords)
            {
                //We need to access the MedRecs function to get meta data stuffs
                //explicitly.  Shouldn't be an issue, as that method will only
                //be called when truly necessary.
                ICollection<IDocumentPageMetaData> pageMetaData = (ICollection<IDocumentPageMetaData>)
                    MethodForMedRecsMetaData.Invoke(null, new object[] { this._session, rend });

                foreach (IDocumentPageMetaData data in pageMetaData)
                {
                    if (data.Page == pageID)
                    {
                        retVal.Add((data as ICloneable).Clone() as IDocumentPageMetaData);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reflection MethodInfo
        /// </summary>
        private static MethodInfo MethodForMedRecsMetaData
        {
            get
            {
                // The method is resolved once and cached for every instance; a missing assembly or
                // type throws on first use.
                if (_methodInfoForMedRecsMetaData == null)
                {
                    // Medical records are built into this assembly where they are no file of their own.
                    string path = FilePathUtils.CurrentExecutingDirectory + "Meldanix.Core.MedicalRecords.dll";
                    _methodInfoForMedRecsMetaData = (System.IO.File.Exists(path) ? Assembly.LoadFrom(path) : typeof(ImageDocumentEditor).Assembly
                        ).GetType(
                        "Meldanix.Core.MedicalRecords.Facade.IntegrationModule", true).GetMethod(
                            "GetPageMetaDataFromRendition", new Type[] { typeof(Session), typeof(Rendition) });
                }
                return _methodInfoForMedRecsMetaData;
            }
        }
        
        /// <summary>
        /// Create a DocumentPage from the PageStorage
        /// </summary>
        /// <param name="proxy">Proxy used to create the PageData</param>
        /// <returns>A new DocumentPage</returns>
        protected DocumentPage getDocumentPage(PageStorage proxy)
        {
            DocumentPage retVal = null;
            // Drawing markups replaces DocumentPage with PageData, so the branch below depends on
            // this running first.
            bool markupsApplied = this.DrawMarkups(proxy);
            if (proxy.DocumentPage != null)
            {
                retVal = proxy.DocumentPage;
                // don't set the log page numbers,they are used to flag non-existing pages in cleanup

                // store by the page # as it _exists_ in the document not by how many
                // actual pages are stored?
                // Log numbers start at 0, all other numbers are +1
                _dsp.PageLayoutProperties.PageRotations[(proxy.LogPageNumber + 1)] = proxy.RotationSum;
                _dsp.PageLayoutProperties.PageFlips[(proxy.LogPageNumber + 1)] = proxy.FlipDifference;
                _dsp.PageLayoutProperties.PageSuppressions[(proxy.LogPageNumber + 1)] = proxy.IsBlank;
            }
            else if (proxy.PageData != null)
            {
                StorageProvider storProv = new StorageProvider(this._session);
                DocumentStorageProperties dsp = new DocumentStorageProperties();
                dsp.SystemProperties.FileType = this._dsp.SystemProperties.FileType;
                dsp.DocumentProperties.DocumentType = this._dsp.DocumentProperties.DocumentType;
                dsp.DocumentProperties.Rendition = this._dsp.DocumentProperties.Rendition;
                dsp.SystemProperties.DiskgroupID = _dsp.SystemProperties.DiskgroupID;
                dsp.BatchProperties.BatchID = _dsp.BatchProperties.BatchID == 0 && _dsp.DocumentProperties.Rendition != null ? _dsp.DocumentProperties.Rendition.Document.BatchID : _dsp.BatchProperties.BatchID;
                
                retVal = storProv.CreatePage(proxy.PageData, dsp);
                
                // Markups are drawn on an already rotated and flipped image, so applying rotation
                // and flip again would double them.
                if (!markupsApplied)
                {
                    retVal.Rotation = proxy.PageRotation;
                    retVal.Flip = proxy.PageFlip;
                }
                retVal.IsBlank = proxy.IsBlank;
                // ImageMarkup logging is needed for medical records + custom library, set the DocumentID on the page 
                // being output so that we can map the old->new page numbers in the log as the LogPageNumber
                // can now differ in a rendition overwrite due to notes being removed
                if (_dsp.DocumentProperties.Rendition != null)
                    retVal.DocumentID = _dsp.DocumentProperties.Rendition.DocumentID;
                
                this._documentPagesCreated.Add(retVal);
            }
            else
            {
                throw new InvalidOperationException("PageData or DocumentPage must be set on PageStorage.");
            }
            return retVal;
        }

        /// <summary>
        /// Create a PageData from a PageStorage
        /// </summary>
        /// <param name="proxy">Proxy used to create the PageData</param>
        /// <returns></returns>
        protected PageData getPageData(PageStorage proxy)
        {
            PageData retVal = null;
            bool markupsApplied = this.DrawMarkups(proxy);
            if (proxy.PageData != null)
            {
                retVal = proxy.PageData;
                // Only page data this editor created is disposed; caller-supplied page data stays
                // with the caller.
                if (proxy.IsPageDataOwner)
                    this._cleanUpList.Add(retVal);

                // Log numbers start at 0, all other numbers are +1
                int pageNumberAccess = proxy.LogPageNumber + 1;

                // Once markups are drawn the image already carries rotation and flip, so they are
                // not recorded again.
                if (!markupsApplied)
                {
                    // Only update the rotation the PageData object isn't aware of
                    _dsp.PageLayoutProperties.PageRotations[pageNumberAccess] = proxy.PageRotation;
                    _dsp.PageLayoutProperties.PageFlips[pageNumberAccess] = proxy.PageFlip;
                }
            }
            else if (proxy.DocumentPage != null)
            {
                retVal = getPageDataFromDocumentPage(proxy.DocumentPage, proxy.PageRotation, proxy.PageFlip);
                this._cleanUpList.Add(retVal);
            }
            else
            {
                throw new InvalidOperationException("PageData or DocumentPage must be set on PageStorage.");
            }
            this._dsp.PageLayoutProperties.PageSuppressions[(proxy.LogPageNumber + 1)] = proxy.IsBlank;
            return retVal;
        }

        /// <summary>
        /// If markups are set on the page this draws the markups before making the image
        /// so that the new markups are visible in the resulting document.
        /// </summary>
        /// <param name="proxy"></param>
        /// <returns>True if markups have been applied, false otherwise.</returns>
        protected bool DrawMarkups(PageStorage proxy)
        {
            bool retVal = false;
            if (proxy.ImageModifications.Count > 0)
            {
                retVal = true;

                // Create a new temporary file to render redactions into.
                // Conversion requires a File stream or SafeMemoryStream (inside of a session)
                System.IO.Stream pgDataStream = null;
                if (proxy.PageData == null)
                {
                    // The page is fetched with rotation and flip applied, and DocumentPage is
                    // cleared so later steps use the rendered data.
                    pgDataStream = this.getPageDataFromDocumentPage(proxy.DocumentPage, proxy.PageRotation, proxy.PageFlip).Stream;
                    proxy.DocumentPage = null;
                }
                else
                {
                    pgDataStream = this.getStreamFromImage(proxy);
                }

                IImageModifications IModifications = ImageModifications.GetModifications(proxy.LogPageNumber, pgDataStream, proxy.ImageModifications);

                //render the annotation
                List<IImageModifications> images = new List<IImageModifications>();
                images.Add(IModifications);
                
                using (IRedactionRenderer redactionRenderer = RenderEngine.GetRedactionRenderer())
                {
                    redactionRenderer.ProcessRedactions(images, true, false, false);
                }

                // The rendered TIFF becomes the page's data and is owned by the editor.
                proxy.PageData = new PageData(IModifications.StreamToBeModified, ExtensionString.tif);
                proxy.IsPageDataOwner = true;

                // Only one markup log entry is written per editor, however many pages carry
                // markups.
                if (!this._markupsLogged)
                {
                    this.imageMarkupLogEntry(proxy);
                    this._markupsLogged = true;
                }
            }
            return retVal;
        }

        private FileStream getStreamFromImage(PageStorage proxy)
        {
            using (IImage image = Image.FromStream(proxy.PageData.Stream))
            {
                // Rotation is converted to hundredths of a degree, so 90 degrees is 9000.
                image.Rotate(DocumentDataProvider.ConvertRotationToHundredthDegrees(proxy.PageRotation));
                if (OnBaseUtility.IsFlagSet(proxy.PageFlip, PageFlip.Horizontal))
                    image.FlipX();
                if (OnBaseUtility.IsFlagSet(proxy.PageFlip, PageFlip.Vertical))
                    image.FlipY();
                ImageSaveProps isp = new ImageSaveProps();
                isp.FileName = TempFileStorage.GetFullTempFileName("tif");
                isp.FileType = ImageFileType.Tiff;
                // The file stream outlives the image; disposing the image does not close it.
                return image.SaveToFileStream(isp);
            }
        }

        private PageData getPageDataFromDocumentPage(DocumentPage page, PageRotation rotation, PageFlip flip)
        {
            DocumentDataProvider ddp = new DocumentDataProvider(_session);
            GetPageProperties gpp = new GetPageProperties();
            
            // There are no transformations for non-image filetypes. This would only happen for a rendered PDF.
            // We get native format for now and convert it later to PDF
            if (page.FileType.DisplayType != DisplayType.MultipageImageFile)
            {
                gpp.GeneralProperties.ContentType = ContentType.NativeFormat;
            }
            else
            {
                gpp.GeneralProperties.ContentType = ContentType.TiffImage;
            }
            gpp.ImageProperties.PageRotation = rotation;
            gpp.PageFlip = flip;
            gpp.GeneralProperties.ForceToBackingFileStream = true;
            return ddp.GetPage(page.Rendition, page, gpp);
        }

        /// <summary>
        /// Are any modifications performed besides LogType = AddedPage pages at the end 
        /// not requiring a full document overwrite?
        /// </summary>
        private bool DocumentModified
        {
            // Moves, rotations and flips alone do not count as modifications here, so overwrite
            // skips the full document commit.
            get { return FlagUtility.IsFlagSet(_documentModificationsPerfomed, (DocumentModificationsPerformed.PagesAddedRemoved)) ||
                    FlagUtility.IsFlagSet(_documentModificationsPerfomed, (DocumentModificationsPerformed.MarkupsApplied)); 
            }
        }
        #endregion private/protected/internal methods/properties
    }
}
