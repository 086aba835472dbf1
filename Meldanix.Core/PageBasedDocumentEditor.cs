/*
 * Keeps an ordered list of per-page records for a page-oriented document edit and turns changes to
 * that list into privilege checks and audit log entries. Each PageStorage holds where a page comes
 * from and what is pending for it. A page can come from an existing DocumentPage, fetched
 * PageData, or just a source document and page number; pending state covers original and requested
 * rotation and flip, notes, metadata and image modifications. Derived editors implement the
 * abstract add, move, remove and flip operations, while SetPageRotation and ReplacePage are built
 * here on the same list and those operations. Edits OR bits into _documentModificationsPerfomed,
 * which VerifyOverwriteRights reads later. The build...LogEntry helpers add entries to LogItems,
 * adding 1 to each page index or number they write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Meldanix.Common;
using Meldanix.Common.Core;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.StateStore.Abstractions;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// A Document Editor which operates on pages
    /// </summary>
    public abstract class PageBasedDocumentEditor : DocumentEditor
    {
        /// <summary>
        /// Bit flags, so several kinds of change can be recorded together in one value with |=;
        /// VerifyOverwriteRights tests PagesAddedRemoved, PagesMoved and PagesRotatedFlipped.
        /// </summary>
        [Flags]
        protected enum DocumentModificationsPerformed
        {
            None = 0,
            PagesAddedRemoved = 1,
            PagesMoved = 2,
            PagesRotatedFlipped = 4,
            MarkupsApplied = 8
        }
            
        /// <summary>
        /// Starts at None and accumulates each kind of change made through this editor; no code in
        /// this class clears a bit once set.
        /// </summary>
        protected DocumentModificationsPerformed _documentModificationsPerfomed = DocumentModificationsPerformed.None;

        //HOLDS THIS STORAGE TYPE UNTIL IT CAN BE WRITTEN TO FILE STREAM AND PERSISTED
        protected readonly IList<PageStorage> _pageStorageList = new List<PageStorage>();

        /// <summary>
        /// One record per page of the edited document, in page order, holding where the page comes
        /// from and the changes still to be applied to it.
        /// </summary>
        protected class PageStorage
        {
            /// <summary>
            /// Tells the log builders how to describe the page: AddedPage gets an add entry,
            /// MovedExistingPage a move entry, ExistingPage neither, and only pages that are not
            /// AddedPage produce a removal entry.
            /// </summary>
            public enum PageLogType
            {
                ExistingPage,
                AddedPage,
                MovedExistingPage
            }

            /// <summary>
            /// Source page index; the log builders add 1 to it when writing page numbers.
            /// </summary>
            private int? _pageNumber;
            private Document _sourceDocument;
            private DocumentPage _documentPage;
            private PageData _pageData;
            /// <summary>
            /// Cached image size; a zero in either field means it is not yet resolved, see
            /// PageSize.
            /// </summary>
            private long _imageHeight;
            private long _imageWidth;
            private NoteList _notes = new NoteList();
            private List<IDocumentPageMetaData> _pageMetaData = new List<IDocumentPageMetaData>();
            private List<IImageModification> _imageModifications = new List<IImageModification>();

            /// <summary>
            /// Set only by the PageData constructor; addPageLogEntry uses it to choose the entry
            /// type for pages with no source document.
            /// </summary>
            private PageDataSource _pageDataSource;

            /// <summary>
            /// Placeholder record naming a source document and page without loading any page
            /// content; LogType defaults to AddedPage.
            /// </summary>
            public PageStorage(Document sourceDocument = null, int? sourcePageNumber = null,
                PageLogType logType = PageLogType.AddedPage)
            {
                _sourceDocument = sourceDocument;
                _pageNumber = sourcePageNumber;
                this.LogType = logType;
            }

            /// <summary>
            /// Wraps an existing page and captures its current rotation and flip as the baseline
            /// that RotationSum and FlipDifference compare against.
            /// </summary>
            public PageStorage(DocumentPage page, bool getPageData, PageLogType logType = PageLogType.AddedPage,
                bool ignoreRendering = false)
            {
                _documentPage = page;
                _pageNumber = page.Page.ConvertToInt32();
                _sourceDocument = page.Document;
                this.OriginalPageRotation = page.Rotation;
                this.OriginalPageFlip = page.Flip;
                this.LogType = logType;
                // When requested, fetches the page content as a TIFF image forced into a backing
                // file stream and marks this record as responsible for releasing it;
                // ignoreRendering is passed through to that fetch.
                if (getPageData)
                {
                    var documentDataProvider = new DocumentDataProvider(page.Session);
                    var pageProperties = new GetPageProperties();
                    pageProperties.GeneralProperties.ContentType = ContentType.TiffImage;
                    pageProperties.ImageProperties.IgnoreRendering = ignoreRendering;
                    pageProperties.GeneralProperties.ForceToBackingFileStream = true;
                    _pageData = documentDataProvider.GetPage(page.Rendition, page, pageProperties);
                    this.IsPageDataOwner = true;
                }
            }
            /// <summary>
            /// Wraps new image data, which must not be null; the record is always logged as an
            /// added page.
            /// </summary>
            public PageStorage(PageData pageData, Document sourceDocument = null, int? sourcePageNumber = null)
            {
                Guard.VerifyArgumentNotNull(pageData, "pageData");
                _pageData = pageData;
                _sourceDocument = sourceDocument;
                _pageNumber = sourcePageNumber;
                this.LogType = PageLogType.AddedPage;
                _pageDataSource = pageData.GeneralProperties.PageDataSource;
            }

            /// <summary>
            /// True is page storage is responsible for cleaning up the page data memory
            /// </summary>
            public bool IsPageDataOwner { get; set; } = false;

            public PageDataSource PageDataSource => _pageDataSource;

            /// <summary>
            /// Total rotation to write: OriginalPageRotation plus the relative PageRotation,
            /// reduced once by the bound PageRotation.None + 64 when the sum reaches it. Writing B
            /// for the bound, an original of B - 10 and a relative 30 sum to B + 20, which becomes
            /// 20.
            /// </summary>
            public PageRotation RotationSum
            {
                get
                {
                     PageRotation defaultRotation = PageRotation.None + 64;
                     int rotationSum = (int)OriginalPageRotation + (int)this.PageRotation;

                     if (rotationSum >= (int)defaultRotation)
                    {
                        rotationSum -= (int)defaultRotation;
                    }
                    return (PageRotation)rotationSum;
                }
            }

            /// <summary>
            /// Flip to apply relative to the original flip. The requested flip is first mapped onto
            /// the axes of the original rotation, then XOR-combined with OriginalPageFlip, so a
            /// flip equal to the original cancels to the value 0.
            /// </summary>
            public PageFlip FlipDifference
            {
                get
                {
                    var newFlip = getFlipOffset(this.PageFlip, OriginalPageRotation);
                    return (PageFlip)((int)OriginalPageFlip ^ (int)newFlip);
                }
            }

            /// <summary>
            /// For a page originally turned 90 or 270 degrees, the visible left-right axis is the
            /// image's up-down axis, so those two single flips swap; any other flip value, or any
            /// other rotation, passes through unchanged.
            /// </summary>
            private PageFlip getFlipOffset(PageFlip flip, PageRotation rotation)
            {
                var offsetFlip = flip;
                if (rotation == PageRotation.Rotate90 || rotation == PageRotation.Rotate270)
                {
                    if (flip == PageFlip.InvertLeftRight)
                    {
                        offsetFlip = PageFlip.InvertUpDown;
                    }
                    else if (flip == PageFlip.InvertUpDown)
                    {
                        offsetFlip = PageFlip.InvertLeftRight;
                    }
                }
                return offsetFlip;
            }

            /// <summary>
            /// Resolves the size lazily and caches it in the fields. Sources are tried in order:
            /// the wrapped page's own dimensions, swapped for a 90 or 270 original rotation, then
            /// the rendition's rendering info, then the PageData image properties. If none applies,
            /// the size stays 0 by 0 and is looked up again on the next call.
            /// </summary>
            public PageSize PageSize
            {
                get
                {
                    if (_imageHeight == 0 || _imageWidth == 0)
                    {
                        if (_documentPage != null && _documentPage.Height != 0 && _documentPage.Width != 0)
                        {
                            // Swap the width/height when rotated 90 or 270 degrees clockwise
                            if (this.OriginalPageRotation == PageRotation.Rotate90 ||
                                this.OriginalPageRotation == PageRotation.Rotate270)
                            {
                                _imageHeight = _documentPage.Width;
                                _imageWidth = _documentPage.Height;
                            }
                            else
                            {
                                _imageHeight = _documentPage.Height;
                                _imageWidth = _documentPage.Width;
                            }
                        }
                        else if (_documentPage != null)
                        {
                            // Reached when the wrapped page reports a zero height or width, so the
                            // rendition's rendering info supplies the size instead.
                            Meldanix.Core.DocumentProperties docProps = Meldanix.Core.DocumentProperties.GetDocumentProperties(_documentPage.Session,
                                _documentPage.Rendition, Meldanix.Core.DocumentProperties.QueryFlags.Rendering);
                            _imageHeight = docProps.RenderingInfo.ImageHeight;
                            _imageWidth = docProps.RenderingInfo.ImageWidth;
                        }
                        else if (_pageData != null)
                        {
                            _imageHeight = _pageData.ImageProperties.ImageHeight;
                            _imageWidth = _pageData.ImageProperties.ImageWidth;
                        }
                    }
                    // Both cached longs go through ConvertToInt32 and are passed height first.
                    return new PageSize(_imageHeight.ConvertToInt32(), _imageWidth.ConvertToInt32());
                }
            }

            public PageLogType LogType { get; set; }

            public int LogPageNumber { get; set; }

            public int? SourcePageNumber
            {
                get { return _pageNumber; }
            }

            public Document SourceDocument
            {
                get { return _sourceDocument; }
            }

            public NoteList Notes
            {
                get { return _notes; }
                // Settable only within the assembly; ReplacePage swaps it out temporarily.
                internal set { _notes = value; }
            }

            public List<IDocumentPageMetaData> MetaData
            {
                get { return _pageMetaData; }
                internal set { _pageMetaData = value; }
            }

            public PageData PageData
            {
                get { return _pageData; }
                set { _pageData = value; }
            }

            public DocumentPage DocumentPage
            {
                get { return _documentPage; }
                set { _documentPage = value; }
            }

            /// <summary>
            /// Rotation relative to OriginalPageRotation, as stored by SetPageRotation.
            /// </summary>
            public PageRotation PageRotation { get; set; }
            public PageRotation OriginalPageRotation { get; set; }

            /// <summary>
            /// Requested flip, combined with the original by FlipDifference.
            /// </summary>
            public PageFlip PageFlip { get; set; }
            public PageFlip OriginalPageFlip { get; private set; }

            /// <summary>
            /// Prefers the wrapped page's flag, then the PageData's; false when the record has
            /// neither.
            /// </summary>
            public bool IsBlank
            {
                get
                {
                    bool isBlank = false; 
                    if (_documentPage != null)
                    {
                        isBlank = _documentPage.IsBlank;
                    }
                    else if (_pageData != null)
                    {
                        isBlank = _pageData.GeneralProperties.IsBlank;
                    }

                    return isBlank;
                }
            }

            public List<IImageModification> ImageModifications
                => _imageModifications;
            

        }

        internal PageBasedDocumentEditor(Session session, Action action, DocumentStorageProperties dsp)
            : base(session, action, dsp)
        {
        }

        /// <summary>
        /// Sets the rotation of a page in a document.  The rotation is set in relation to the original rotation setting of the page.
        /// </summary>
        /// <param name="index">The (0-based) index of the page whose rotation is being changed</param>
        /// <param name="rotation">The rotation setting being applied to the case</param>
        /// <param name="rotationSettingMode">One of the <see cref="RotationSettingMode"/> constants</param>
        public virtual void SetPageRotation(int index, PageRotation rotation,
            RotationSettingMode rotationSettingMode = RotationSettingMode.AdditionToExistingRotationType)
        {
            // Fails if the editor has been disposed, before any state changes.
            verifyNotDisposed();
            // Marks the edit so VerifyOverwriteRights will require the edit-pages privilege.
            _documentModificationsPerfomed |= DocumentModificationsPerformed.PagesRotatedFlipped;
            // _pageStorageList and PageStorageList are the same list; the stored value is always
            // relative to the page's original rotation.
            this._pageStorageList[index].PageRotation = guaranteeRelativeRotation(rotation, rotationSettingMode,
                this.PageStorageList[index].OriginalPageRotation);
        }

        /// <summary>
        /// Returns the rotation to store for a page: relative to its original rotation, as RotationSum
        /// expects. A relative mode (Relative, AdditionToExistingRotationType) gives that already; any
        /// other mode names the page's resulting rotation, so the original rotation is taken off it,
        /// wrapping at the same bound as RotationSum.
        /// </summary>
        private static PageRotation guaranteeRelativeRotation(PageRotation rotation, RotationSettingMode rotationSettingMode,
            PageRotation originalRotation)
        {
            if (rotationSettingMode == RotationSettingMode.Relative
                || rotationSettingMode == RotationSettingMode.AdditionToExistingRotationType)
            {
                return rotation;
            }
            // Example, writing F for fullTurn: rotation 10 and original 30 give -20 % F = -20,
            // since C# % keeps the dividend's sign; adding F gives F - 20, and RotationSum then
            // adds 30 and subtracts F to get back 10.
            int fullTurn = (int)(PageRotation.None + 64);
            int relative = ((int)rotation - (int)originalRotation) % fullTurn;
            if (relative < 0)
            {
                relative += fullTurn;
            }
            return (PageRotation)relative;
        }

        /// <summary>
        /// Swaps a page's image while keeping its notes: the notes are detached, the page is
        /// removed, and the new data is added at the same index by the derived editor's AddPage.
        /// </summary>
        public void ReplacePage(int index, PageData pageData)
        {
            PageStorage pageStorage = _pageStorageList[index];
            NoteList notes = pageStorage.Notes;
            // Here to prevent adding to regular delete routines
            pageStorage.Notes = new NoteList();
            // The finally puts the notes back on the record captured before removal, even when
            // RemovePage or AddPage throws.
            try
            {
                RemovePage(index);
                AddPage(index, pageData);
            }
            finally
            {
                // Restore notes
                pageStorage.Notes = notes;
            }
        }

        /// <summary>
        /// Adds a page to the document at the specified index
        /// </summary>
        /// <param name="index">Where to add the page</param>
        /// <param name="pageData">Image to add</param>
        /// <exception cref="ArgumentNullException">If <see cref="PageData"/> is null</exception>
        public abstract void AddPage(int index, PageData pageData);

        /// <summary>
        /// Adds a page to the document at the specified index
        /// </summary>
        /// <param name="index">Where to add the page</param>
        /// <param name="documentPage">Image to add</param>
        /// <exception cref="ArgumentNullException">If <see cref="DocumentPage"/> is null</exception>
        public abstract void AddPage(int index, DocumentPage documentPage);

        /// <summary>
        /// Add a page from an existing document to this document.
        /// </summary>
        /// <param name="sourceRendition">Source rendition containing the page</param>
        /// <param name="sourceIndex">Index of the page in the original document to add</param>
        /// <param name="destinationIndex">Where in this document to add the page</param>
        /// <param name="copyNotes">Whether or not notes on the source page should be added to this document</param>
        /// <exception cref="ArgumentNullException">If <paramref name="sourceRendition"/> is null</exception>
        public abstract void AddPage(Rendition sourceRendition, int sourceIndex, int destinationIndex,
            bool copyNotes = true);

        /// <summary>
        /// Adds a page to the document at the specified index
        /// </summary>
        /// <param name="index">The location page should be added.</param>
        /// <param name="documentPage">The document and page information to be added. </param>
        public abstract void AddNewPage(int index, DocumentPage documentPage);

        /// <summary>
        /// Moves a page to a new location
        /// </summary>
        /// <param name="oldIndex">Location to move page from</param>
        /// <param name="newIndex">Location to move page to</param>
        public abstract void MovePage(int oldIndex, int newIndex);

        /// <summary>
        /// Sets the page flip of the page at the specified index
        /// </summary>
        /// <param name="index">The index of the page to set the flip for</param>
        /// <param name="flip">The type of flip that will be set.  This will automatically apply to the current flip rather than overwrite it.</param>
        public abstract void SetPageFlip(int index, PageFlip flip);

        /// <summary>
        /// Removes the page at the specified index
        /// </summary>
        /// <param name="index">Index of the page to remove</param>
        public abstract void RemovePage(int index);

        /// <summary>
        /// Gets the number of pages
        /// </summary>
        public abstract int Count
        {
            get;
        }

        /// <summary>
        /// Protected view of the same list as _pageStorageList, for derived editors.
        /// </summary>
        protected IList<PageStorage> PageStorageList
        {
            get { return _pageStorageList; }
        }

        /// <summary>
        /// pageCount is the page index; the entry records it plus 1 as the page ID against the
        /// target document.
        /// </summary>
        protected void buildRotationLogEntry(long pageCount, PageRotation rotationAmount)
        {
            LogItems.Add(new DocModPageRotated
                         {
                             Document = _dsp.DocumentProperties.Document,
                             Rotation = rotationAmount,
                             PageID = pageCount + 1,
                             Session = _session
                         });
        }

        /// <summary>
        /// Same numbering as buildRotationLogEntry, recording a flip instead of a rotation.
        /// </summary>
        protected void buildFlipLogEntry(long pageCount, PageFlip flipType)
        {
            LogItems.Add(new DocModPageFlipped
                         {
                             Document = _dsp.DocumentProperties.Document,
                             Flip = flipType,
                             PageID = pageCount + 1,
                             Session = _session
                         });
        }

        /// <summary>
        /// Records a removal only when editing an existing document (NewRevision or
        /// OverwriteRendition), and only for pages that were not added in this edit.
        /// SourcePageNumber must be set for such pages, because its Value is read directly.
        /// </summary>
        protected void buildRemovePageLogEntry(PageStorage proxy)
        {
            if (this.StorageAction == Action.NewRevision || this.StorageAction == Action.OverwriteRendition)
            {
                if (proxy.LogType != PageStorage.PageLogType.AddedPage)
                {
                    LogItems.Add(new DocModDragPageFrom
                                 {
                                     Document = this.DocumentProperties.Rendition.Document
                                     , DeletedPage = proxy.SourcePageNumber.Value + 1
                                     , Session = _session
                                 });
                }
            }
        }

        /// <summary>
        /// NewDocument and NewRendition log every page as added. NewRevision and OverwriteRendition
        /// log added pages as adds and moved pages as moves, leaving unchanged existing pages out,
        /// and any other action logs nothing.
        /// </summary>
        protected void buildAddMovePageLogEntry(long pageCount, PageStorage proxy)
        {
            switch (this.StorageAction)
            {
                case Action.NewDocument:
                    this.addPageLogEntryIfVerbose(pageCount, proxy);
                    break;

                case Action.NewRendition:
                    this.addPageLogEntryIfVerbose(pageCount, proxy);
                    break;

                case Action.NewRevision:
                case Action.OverwriteRendition:
                    if (proxy.LogType == PageStorage.PageLogType.AddedPage)
                    {
                        this.addPageLogEntry(pageCount, proxy);
                    }
                    else if (proxy.LogType == PageStorage.PageLogType.MovedExistingPage)
                    {
                        this.movePageLogEntry(pageCount, proxy);
                    }
                    break;
            }
        }

        /// <summary>
        /// The old number comes from the source page number (0 when unset) and the new one from
        /// pageCount, each plus 1.
        /// </summary>
        private void movePageLogEntry(long pageCount, PageStorage proxy)
        {
            LogItems.Add(new DocModMovedPage
                         {
                             Document = _dsp.DocumentProperties.Rendition.Document
                             , OldPageNumber = proxy.SourcePageNumber.GetValueOrDefault() + 1
                             , NewPageNumber = pageCount + 1
                             , Session = _session
                         });
        }

        /// <summary>
        /// Logs unconditionally; it only forwards to addPageLogEntry.
        /// </summary>
        private void addPageLogEntryIfVerbose(long pageCount, PageStorage proxy)
        {
            this.addPageLogEntry(pageCount,proxy);
        }

        /// <summary>
        /// Pages copied from a document get an added-page entry linking the source page to the
        /// destination. The destination document is the rendition's document, or the source
        /// document itself when there is no rendition. Pages without a source document are logged
        /// according to how their data was obtained.
        /// </summary>
        private void addPageLogEntry(long pageCount, PageStorage proxy)
        {
            if (proxy.SourceDocument != null)
            {
                LogItems.Add(new DocModAddedPage
                                 {
                                     SourceDocument = proxy.SourceDocument
                                     ,
                                     SourcePageNumber = (proxy.SourcePageNumber.GetValueOrDefault() + 1)
                                     ,
                                     Document = (_dsp.DocumentProperties.Rendition == null
                                         ? proxy.SourceDocument
                                         : _dsp.DocumentProperties.Rendition.Document)
                                     , DestinationPageNumber = pageCount + 1
                                     , Session = _session
                                 });
            }
            else switch(proxy.PageDataSource)
            {
                case PageDataSource.ImageScan:
                    LogItems.Add(new DocModAppendImportedImageSweep
                                 {
                                     Document = _dsp.DocumentProperties.Document
                                     , PageNumber = pageCount + 1
                                     , Session = _session
                                 });
                    break;
                case PageDataSource.ImportScan:
                    LogItems.Add(new DocModAppendImportedImageScan
                                 {
                                     Document = _dsp.DocumentProperties.Document
                                     , PageNumber = pageCount + 1
                                     , Session = _session
                                 });
                    break;
                // UNKNOWN and any source value not listed above get the generic imported-image
                // entry.
                case PageDataSource.UNKNOWN:
                default:
                    LogItems.Add(new DocModAppendImportedImage
                                 {
                                     Document = _dsp.DocumentProperties.Document
                                     , PageNumber = pageCount + 1
                                     , Session = _session
                                 });
                    break;
            }
            
        }

        /// <summary>
        /// Logs the markup layer against the page's source document rather than the edited target.
        /// </summary>
        protected void imageMarkupLogEntry(PageStorage proxy)
        {
            LogItems.Add(new DocModMarkUpLayerAdded
                         {
                             Document = proxy.SourceDocument,
                             SessionObject = _session
                         });
        }

        /// <summary>
        /// Checks privileges only for the kinds of change flagged so far: adding, removing or
        /// moving pages needs the modify-document privilege, and rotating or flipping needs
        /// edit-pages; markups are not checked here. Throws InvalidOperationException naming the
        /// rendition's document ID at the first missing privilege.
        /// </summary>
        protected void VerifyOverwriteRights()
        {
            if (_documentModificationsPerfomed.IsFlagSet(DocumentModificationsPerformed.PagesAddedRemoved) ||
                _documentModificationsPerfomed.IsFlagSet(DocumentModificationsPerformed.PagesMoved))
            {
                if (!User.GetDocumentTypePrivileges(_session, DocumentPrivilege.DTP_MODIFY_DOCUMENT,
                    _dsp.DocumentProperties.DocumentType.ID))
                {
                    throw new InvalidOperationException(string.Format("User does not have permissions to modify document ({0})"
                        , _dsp.DocumentProperties.Rendition.DocumentID));
                }
            }
            if (_documentModificationsPerfomed.IsFlagSet(DocumentModificationsPerformed.PagesRotatedFlipped) &&
                !User.GetDocumentTypePrivileges(_session, DocumentPrivilege.DTP_EDIT_PAGES,
                    _dsp.DocumentProperties.DocumentType.ID))
            {
                throw new InvalidOperationException(string.Format(
                    "User does not have permission to save flips or rotations for document ({0})"
                    , _dsp.DocumentProperties.Rendition.DocumentID));
            }
        }
    }
}
