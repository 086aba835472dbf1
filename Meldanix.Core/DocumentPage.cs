using System;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Common.Core;
using System.Text;

namespace Meldanix.Core
{
    /// <summary>
    /// A stored page row bound to a session. The DB* fields hold the key values as last loaded or
    /// updated, so the row can still be found after the public key properties change.
    /// </summary>
    public abstract class DocumentPage : CoreDataObjectContainerSessionBased<itemdatapage>, IDocumentPage, ICloneable, IEquatable<DocumentPage>
    {
        /// <summary>
        /// Dispatches on the concrete document type. Any type other than CoreDocument or
        /// ExternalDocument throws NotImplementedException, and a null rendition or document throws
        /// before dispatch.
        /// </summary>
        public static DocumentPage GetDocumentPageForRendition(Session session, Rendition rendition, long pageID)
        {
            DocumentPage page = null;

            if (rendition.Document is CoreDocument)
            {
                page = CoreDocumentPage.GetDocumentPageForRendition(session, rendition, pageID);
            }
            else if (rendition.Document is ExternalDocument)
            {
                page = ExternalDocumentPage.GetDocumentPageForRendition(session, rendition, pageID);
            }
            else
            {
                throw new NotImplementedException(string.Format("This method does not support documents of type {0}", rendition.Document.GetType().ToString()));
            }

            return page;
        }

        /// <summary>
        /// Same dispatch as GetDocumentPageForRendition, with the same exception for any other
        /// document type.
        /// </summary>
        public static long GetPageCountForRendition(Session session, Rendition rendition)
        {
            long count = 0;

            if (rendition.Document is CoreDocument)
            {
                count = CoreDocumentPage.GetPageCountForRendition(session, rendition);
            }
            else if (rendition.Document is ExternalDocument)
            {
                count = ExternalDocumentPage.GetPageCountForRendition(session, rendition);
            }
            else
            {
                throw new NotImplementedException(string.Format("This method does not support documents of type {0}", rendition.Document.GetType().ToString()));
            }

            return count;
        }

        /// <summary>
        /// These masks select bit fields packed into imagetype: 192 is bits 6-7 (flip), 48 is bits
        /// 4-5 (rotation), and 12288 is bits 12-13 (page type). They must not overlap, because each
        /// setter clears only its own bits.
        /// </summary>
        private static readonly long _flipMask = 192L;
        private static readonly long _rotateMask = 48L;
        private static readonly long _pagetypeMask = 12288L;

        #region Instance Member Variables
        /// <summary>
        /// Left null until set or lazily resolved from the DB* key fields in the Rendition getter.
        /// </summary>
        Rendition _rendition;
        FileType _fileType;
        long _dbPageNum;
        long _dbDocID;
        long _dbRevisionNum;
        long _dbFileTypeID;
        FileTypeToExtensionMimeType _fileTypeXExtensionMimeType;
        Encoding _encodingType;
        #endregion

        /// <summary>
        /// protected page number of the document.  Used for in memory lists and sets.
        /// </summary>
        protected long DBPage
        {
            // The getters are private, so derived classes can write the stored key but never read
            // it back.
            private get
            {
                return _dbPageNum;
            }
            set
            {
                _dbPageNum = value;
            }
        }

        /// <summary>
        /// protected document ID of the document.  Used for in memory lists and sets.
        /// </summary>
        protected long DBDocumentID
        {
            private get
            {
                return _dbDocID;
            }
            set
            {
                _dbDocID = value;
            }
        }

        /// <summary>
        /// protected revision number of the document.  Used for in memory lists and sets.
        /// </summary>
        protected long DBRevisionID
        {
            private get
            {
                return _dbRevisionNum;
            }
            set
            {
                _dbRevisionNum = value;
            }
        }

        /// <summary>
        /// protected file type number of the document.  Used for in memory lists and sets.
        /// </summary>
        protected long DBFileTypeID
        {
            private get
            {
                return _dbFileTypeID;
            }
            set
            {
                _dbFileTypeID = value;
            }
        }

        /// <summary>
        /// Get the document
        /// </summary>
        public Document Document
        {
            get
            {
                return Rendition.Document;
            }
        }

        /// <summary>
        /// Get/Set the rendition
        /// </summary>
        public Rendition Rendition
        {
            get
            {
                // Resolution is lazy and only runs when a document ID is known. A zero ID leaves
                // the result null.
                if (_rendition == null && DBDocumentID != 0)
                {
                    // Security is overridden so that the page can resolve its owning rendition
                    // even when the caller lacks query rights on the document.
                    using (Session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        Document document = Document.FromID(Session, DBDocumentID);
                        RevisionList listOfRenditions;
                        using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RenditionRetrieve))
                        {
                            listOfRenditions = document.Revisions;
                        }
                        // DBRevisionID is used as an index into the revision list. If it is out of
                        // range, no rendition is resolved and the getter returns null.
                        if ((listOfRenditions.Count) > DBRevisionID)
                        {
                            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PageRetrieve))
                            {
                            _rendition = listOfRenditions[DBRevisionID].GetRendition(DBFileTypeID);
                            }
                        }
                    }
                }

                return _rendition;
            }
            set
            {
                // Setting a rendition re-keys the stored key fields. This changes GetHashCode, so
                // do it before the page goes into a hashed set, never while it is in one.
                _rendition = value;
                this.DBDocumentID = _rendition.Document.ID;
                this.DBRevisionID = _rendition.RevisionID;
                this.DBFileTypeID = _rendition.ID;
            }
        }

        /// <summary>
        /// Returns or sets the number of text line segments in the document page.
        /// </summary>
        public virtual long TextLineCount
        {
            get { return dataObject.numberlines; }
            internal set { dataObject.numberlines = value; }
        }

        /// <summary>
        /// Get/Set the number of pages in the document represented by this page
        /// </summary>
        public virtual long PageCount
        {
            get { return dataObject.numberpages; }
            set
            {
                dataObject.numberpages = value;
                // Only marks a rendition that is already loaded dirty. The setter never triggers
                // the lazy lookup.
                if (_rendition != null)
                {
                    _rendition.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Get/Set the Batch ID
        /// </summary>
        public virtual long BatchID
        {
            get
            {
                // The document's batch wins over the stored column. The stored value is used only
                // when no rendition can be resolved.
                if (_rendition != null)
                    return _rendition.Document.BatchID;
                else if (Rendition?.Document != null)
                    return Rendition.Document.BatchID;
                else
                    return dataObject.batchnum;
            }
            internal set
            {
                // The assigned value is ignored whenever a rendition resolves. The column then
                // takes the document's BatchID instead.
                if (_rendition != null)
                    dataObject.batchnum = _rendition.Document.BatchID;
                else if (Rendition?.Document != null)
                    dataObject.batchnum = Rendition.Document.BatchID;
                else
                    dataObject.batchnum = value;
            }
        }

        /// <summary>
        /// Gets or sets the page within the file
        /// </summary>
        public virtual long Page
        {
            get { return dataObject.itempagenum; }
            set { dataObject.itempagenum = value; }
        }

        /// <summary>
        /// Get/Set the physical page number
        /// </summary>  
        public virtual long PhysicalPage
        {
            get { return dataObject.physicalpagenum; }
            internal set { dataObject.physicalpagenum = value; }
        }

        /// <summary>
        /// Gets or sets the file type number associated with the page
        /// </summary>  
        public virtual long FileTypeID
        {
            get { return dataObject.filetypenum; }
            internal set
            {
                dataObject.filetypenum = value;
                // Clears the cached FileType so that it is looked up again for the new ID.
                _fileType = null;
            }
        }

        /// <summary>
        /// Returns the document's ID
        /// </summary>
        internal virtual long DocumentID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        /// <summary>
        /// Get/Set the revision number
        /// </summary>
        public virtual long RevisionID
        {
            get { return dataObject.docrevnum; }
            internal set { dataObject.docrevnum = value; }
        }

        /// <summary>
        /// Get/Set the logical platter ID
        /// </summary>
        public virtual long LogicalPlatterID
        {
            get { return dataObject.logicalplatternum; }
            set { dataObject.logicalplatternum = value; }
        }

        /// <summary>
        /// Gets/Sets the unique id of the OnBase Diskgroup to which this page belongs.
        /// </summary>      
        public virtual long DiskgroupID
        {
            get { return dataObject.diskgroupnum; }
            set { dataObject.diskgroupnum = value; }
        }

        /// <summary>
        /// Gets or sets the relative file path of the document page on disk
        /// </summary>   
        public virtual string RelativePath
        {
            get { return dataObject.filepath; }
            set
            {
                // The maximum length comes from the data source's system properties. A null value
                // throws before the check can run.
                var sysprops = SystemProperties.GetSystemProperties(this.Session.DataSourceName);
                if (value.Length > sysprops.LongRelativeFilePathLength)
                    throw new InvalidOperationException("The relative file path exceeds the maximum length");

                dataObject.filepath = value;
            }
        }

        /// <summary>
        /// Get the textual extension from the page's relative file path
        /// </summary>
        public virtual string Extension
        {
            get
            {
                return FilePathUtils.GetExtension(RelativePath);
            }
        }

        /// <summary>
        /// The extension of the page's file type (see <see cref="FileTypeXExtensionMimeType"/>).
        /// </summary>
        public string FileExtension
        {
            get
            {
                return FileTypeXExtensionMimeType.FileExtension;
            }
        }

        /// <summary>
        /// Page underlying image type
        /// </summary>
        /// <seealso cref="ImageType"/>
        public virtual ImageType ImageType
        {
            get
            {
                // This is the raw imagetype, so the cast also carries the flip, rotation, type and
                // flag bits packed into the same column.
                return (ImageType)(dataObject.imagetype);
            }
        }
        long IDocumentPage.ImageType
        {
            get
            {
                return (long)ImageType;
            }
        }

        /// <summary>
        /// Controls how the storage is compressed, if at all.
        /// </summary>
        public virtual Compression.CompressionAgent CompressionMode
        {
            get
            {
                // Only 1, 2 and 3 are accepted. Any other stored value is logged and read as
                // LZO1C_999, but it is not rewritten.
                if (dataObject.compressfile != 1 &&
                    dataObject.compressfile != 2 &&
                    dataObject.compressfile != 3)
                {
                    WarningLogWriter.Write("Document #" + dataObject.itemnum.ToString() +
                                           " has undefined compressfile value '" +
                                           dataObject.compressfile.ToString() + "'");

                    // Default to LZO1C_999 compression to match app server
                    // behavior.
                    return Compression.CompressionAgent.LZO1C_999;
                }

                return (Compression.CompressionAgent) dataObject.compressfile;
            }
            internal set
            {
                dataObject.compressfile = Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// Get/Set the page's offset in the file
        /// </summary>
        public virtual long Offset
        {
            get { return dataObject.offset; }
            set { dataObject.offset = value; }
        }

        /// <summary>
        /// Get the page height
        /// </summary>
        public virtual long Height
        {
            get { return dataObject.imageheight; }
            internal set { dataObject.imageheight = value; }
        }

        /// <summary>
        /// Get the page width
        /// </summary>
        public virtual long Width
        {
            get { return dataObject.imagewidth; }
            internal set { dataObject.imagewidth = value; }
        }

        /// <summary>
        /// Get/Set the page size (in bytes)
        /// </summary>
        public virtual long Size
        {
            get { return dataObject.filesize; }
            set { dataObject.filesize = value; }
        }

        /// <summary>
        /// Get/Set the horizontal DPI of the page
        /// </summary>
        public virtual long HorizontalDPI
        {
            get { return dataObject.xdpi; }
            set { dataObject.xdpi = value; }
        }

        /// <summary>
        /// Get/Set the vertical DPI of a page.
        /// </summary>
        public virtual long VerticalDPI
        {
            get { return dataObject.ydpi; }
            set { dataObject.ydpi = value; }
        }

        /// <summary>
        /// Get/Set the page flip.
        /// </summary>
        public virtual PageFlip Flip
        {
            get { return (PageFlip)(dataObject.imagetype & _flipMask); }
            set
            {
                // Clear the field first, then OR in the masked value, so that bits outside the
                // mask in the argument cannot corrupt other fields.
                dataObject.imagetype &= ~_flipMask;
                dataObject.imagetype |= Convert.ToInt64(value) & _flipMask;
            }
        }

        /// <summary>
        /// Get/Set page rotation.
        /// </summary>
        public virtual PageRotation Rotation
        {
            get { return (PageRotation)(dataObject.imagetype & _rotateMask); }
            set
            {
                dataObject.imagetype &= ~_rotateMask;
                dataObject.imagetype |= Convert.ToInt64(value) & _rotateMask;
            }
        }

        /// <summary>
        /// Get/Set the page color type
        /// </summary>
        public virtual PageType Type
        {
            get { return (PageType)(dataObject.imagetype & _pagetypeMask); }
            set
            {
                dataObject.imagetype &= ~_pagetypeMask;
                dataObject.imagetype |= Convert.ToInt64(value) & _pagetypeMask;
            }
        }

        /// <summary>
        /// Indicates whether the page is blank. If the page is blank, the underlying image will not contain an actual image.
        /// </summary>
        public virtual bool IsBlank
        {
            // Blank, count-calculated, rescan and add-pages flags all share the imagetype column
            // with the masked fields.
            get { return FlagUtility.IsFlagSet(dataObject.imagetype, PageType.IsBlankPage); }
            set { dataObject.imagetype = FlagUtility.SetFlag(dataObject.imagetype, PageType.IsBlankPage, value); }
        }

        /// <summary>
        /// Returns and Sets whether or not this page has been counted for page compliance purposes.
        /// This is set internally and is only for SYSTEM user.
        /// </summary>
        public virtual bool PageCountCalculated
        {
            get { return FlagUtility.IsFlagSet(dataObject.imagetype, PageType.IsPageCountCalculated); }
            set { dataObject.imagetype = FlagUtility.SetFlag(dataObject.imagetype, PageType.IsPageCountCalculated, value); }
        }

        /// <summary>
        /// Get the FileType entity of the page's underlying file
        /// </summary>
        public FileType FileType
        {
            get
            {
                if (_fileType == null)
                {
                    // Cached until FileTypeID changes. Find may return null, and DisplayTypeID
                    // would then throw.
                    _fileType = FileType.GetFileTypesForSystem(this.Session.DataSourceName).Find(FileTypeID);
                }
                return _fileType;
            }
        }

        /// <summary>
        /// Get the FileType's display type ID
        /// </summary>
        public DisplayType DisplayTypeID
        {
            get
            {
                return this.FileType.DisplayType;
            }
        }

        internal bool TextEncodingSet
        {
            get
            {
                // A value of 0 or below means no page-specific encoding is stored.
                return (dataObject.textencoding > 0);
            }
        }

        /// <summary>
        /// Get/Set the Text Encoding  to use when rendering text (value from an Encoding enum)
        /// </summary>
        public Encoding TextEncoding
        {
            get 
            {
                if (_encodingType == null)
                {
                    // The result is cached on first read. A later change to the system default is
                    // not picked up by this instance.
                    if(dataObject.textencoding > 0)
                    {
                        //If there is a textencoding, use it
                        _encodingType = Encoding.GetEncoding((int)dataObject.textencoding);
                    }
                    else
                    {
                        //Otherwise, use the Default Encoding for the system
                        _encodingType = DataSourceManager.Get(this.Session.DataSourceName).SystemDefaultTextEncoding;
                    }
                }
                return _encodingType; 
            }
            internal set
            {
                // The new value is stored only for file types that use text encoding. Null or an
                // unchanged code page is ignored, and so is a different value when the type
                // doesn't qualify.
                if (FileType.UtilizesTextEncoding && value != null && value.CodePage != dataObject.textencoding)
                {
                    //Only set this value when the file type utilizes text encoding
                    dataObject.textencoding = value.CodePage;
                    this._encodingType = Encoding.GetEncoding((int)this.dataObject.textencoding);
                }
            }
        }
        /// <summary>
        /// Gets the FileType, Extension, MimeType, Display Extension, and Display Mime Type for the DocumentPage
        /// This class houses all to associated information together, and this function ensures all of that is
        /// populated properly
        /// </summary>
        public FileTypeToExtensionMimeType FileTypeXExtensionMimeType
        {
            get
            {
                // Built once and cached. It is not invalidated when FileTypeID or RelativePath
                // changes.
                if (_fileTypeXExtensionMimeType == null)
                {
                    initializeExtensionAndMimeType();
                }
                return _fileTypeXExtensionMimeType;
            }
        }

        #region Page flag properties
        /// <summary>
        /// Gets or sets whether the page needs to be re-recognized.  This setting
        /// is only used when <see cref="SystemProperties.VolumeTrackingEnabled"/> is <b>False</b>.
        /// </summary>
        public virtual bool NeedsRescan
        {
            get { return FlagUtility.IsFlagSet(dataObject.imagetype, PageRescan.PageRescan); }
            set { dataObject.imagetype = FlagUtility.SetFlag(dataObject.imagetype, PageRescan.PageRescan, value); }
        }

        /// <summary>
        /// Gets and sets whether or not this document page has pages to be added before the content of this page when being saved to a volume.
        /// </summary>
        public virtual bool AddPagesBefore
        {
            get { return FlagUtility.IsFlagSet(dataObject.imagetype, AddPages.AddPagesBefore); }
            set { dataObject.imagetype = FlagUtility.SetFlag(dataObject.imagetype, AddPages.AddPagesBefore, value); }
        }

        /// <summary>
        /// Gets and sets whether or not this document page has pages to be added after the content of this page when being saved to a volume.
        /// </summary>
        public virtual bool AddPagesAfter
        {
            get { return FlagUtility.IsFlagSet(dataObject.imagetype, AddPages.AddPagesAfter); }
            set { dataObject.imagetype = FlagUtility.SetFlag(dataObject.imagetype, AddPages.AddPagesAfter, value); }
        }
        #endregion
        /// <summary>
        /// Convenient way to get a WhereClause that identifies the current state of the DocumentPage
        /// Note: This is not reactive to the current state of the dataObject, the fields you are searching by
        /// must have been changed programmatically for this WhereClause to truly represent the current state.
        /// </summary>
        internal WhereClause WhereClauseForOldValue
        {
            // Built from the DB* fields as last loaded or updated, not from the current values.
            // This lets an update target the row whose key columns are being changed.
            get 
            {
                WhereClause whereClause = new WhereClause();
                whereClause.Add(itemdatapage.Columns.FILETYPENUM, DBFileTypeID);
                whereClause.Add(itemdatapage.Columns.ITEMNUM, DBDocumentID);
                whereClause.Add(itemdatapage.Columns.DOCREVNUM, DBRevisionID);
                whereClause.Add(itemdatapage.Columns.ITEMPAGENUM, DBPage);
                return whereClause;
            }       
        }

        /// <summary>
        /// Consults the file type, extension, and underlying
        /// file on the page to place reasonable default values in the
        /// Extension and MimeType fields
        /// </summary>
        private void initializeExtensionAndMimeType()
        {
            string extension = null;
            string mimeType = null;
            string realExtensionOnDisk;
            // Despite its name, this holds the usable extension from the path, or null when the
            // path is empty or ends in ___ or img. The raw on-disk extension comes back through
            // the out parameter.
            string extensionFromDiskIsUnknown = getRealExtensionFromRelativePath(RelativePath, out realExtensionOnDisk);

            // Prioritize extension from relative path, and than MIME Type based on that extension if known
            if (!string.IsNullOrEmpty(extensionFromDiskIsUnknown))
            {
                extension = extensionFromDiskIsUnknown;
                mimeType = getMimeTypeBasedOnExtension(extension);
            }

            // The map lookup may return null, so every later use of defaultValues has a fallback.
            FileTypeToExtensionMimeType defaultValues = FileTypeToExtensionMimeTypeMap.GetFileTypeToExtensionMimeType(this.Session.DataSourceName, this.FileTypeID);

            //Only fill in extension/mime type from the file type defaults when they are still empty
            if (string.IsNullOrEmpty(extension))
            {
                extension = getExtensionFromFileType(defaultValues);
            }
            if (string.IsNullOrEmpty(mimeType))
            {
                mimeType = getMimeTypeFromFileType(defaultValues);
            }
            // Final fallback is the generic binary MIME type.
            if (string.IsNullOrEmpty(mimeType))
            {
                mimeType = "application/octet-stream";
            }
            if (string.IsNullOrEmpty(extension))
            {
                //if we still don't know the extension, use the one found on disk
                extension = realExtensionOnDisk;
            }
            this._fileTypeXExtensionMimeType = new FileTypeToExtensionMimeType(this.FileTypeID,
                                                                               extension,
                                                                               mimeType,
                                                                               defaultValues != null ? defaultValues.DisplayExtension : string.Empty,
                                                                               defaultValues != null ? defaultValues.DisplayMimeType : "application/octet-stream");
        }

        /// <summary>
        /// Searches the ExtensionToFileTypeMimeType system mapping for a MimeType based on the extension
        /// </summary>
        /// <param name="extension">The extension of the underlying page</param>
        /// <returns>MimeType, or null if none is known</returns>
        private string getMimeTypeBasedOnExtension(string extension)
        {
            string mimeType = null;

            ExtensionToFileTypeMimeType extensionToFileTypeMimeType = ExtensionToFileTypeMimeTypeMap.GetFileTypeToExtensionMimeType(this.Session.DataSourceName, extension);

            if (extensionToFileTypeMimeType != null && !string.IsNullOrEmpty(extensionToFileTypeMimeType.MimeType))
            {
                mimeType = extensionToFileTypeMimeType.MimeType;
            }

            return mimeType;

        }

        /// <summary>
        /// Provides the MimeType from the underlying file type
        /// </summary>
        /// <returns>MimeType</returns>
        private string getMimeTypeFromFileType(FileTypeToExtensionMimeType defaultValues)
        {
            string mimeType = string.Empty;
            // The file type's own MIME type wins over the mapped default. The result may be empty.
            string fileTypeMimeType = this.FileType.MIMEType;
            if (!string.IsNullOrEmpty(fileTypeMimeType))
            {
                mimeType = fileTypeMimeType;
            }
            else
            {
                mimeType = defaultValues != null ? defaultValues.MimeType : string.Empty;
            }
            return mimeType;
        }

        /// <summary>
        /// Provides an extension based on the underlying file type
        /// </summary>
        /// <param name="defaultValues">FileTypeToExtensionMimeType containing the generic extension and mime type values</param>
        /// <returns>Extension</returns>
        private string getExtensionFromFileType(FileTypeToExtensionMimeType defaultValues)
        {
            string extension = string.Empty;

            string fileTypeExtension = this.FileType.Extension;
            //Note: Value of "???" is inserted as the extension when the extension is blank or doesn't yet exist, 
            //therefore we need to check if it is ??? and then ignore it, otherwise we'll cause problems when trying
            //to view or retrieve the file.
            if (!string.IsNullOrEmpty(fileTypeExtension) && !string.Equals(fileTypeExtension, "???"))
            {
                extension = fileTypeExtension;
            }
            else
            {
                extension = defaultValues != null ? defaultValues.FileExtension : string.Empty;
            }

            return extension;
        }

        private static string getRealExtensionFromRelativePath(String relativePath, out string extensionOnDisk)
        {
            extensionOnDisk = string.Empty;
            if (!string.IsNullOrEmpty(relativePath))
            {
                extensionOnDisk = FilePathUtils.GetExtension(relativePath);
                //A document may be stored on disk as IMG or ___ while its actual extension is not known;
                //in those cases the extension on disk is not treated as the proper extension.
                if(string.Equals(extensionOnDisk, "___") || string.Equals(extensionOnDisk, "img", StringComparison.InvariantCultureIgnoreCase))
                {
                    return null;
                }
                return extensionOnDisk;
            }
            return null;
        }

        /// <summary>
        /// Load a document page from the database. Derived classes can override this
        /// method, but should call the base class implementation to ensure that page
        /// data members are properly initialized.
        /// </summary>
        /// <param name="loader">Contains the desired data source name the selected
        /// data configuration.</param>
        public override void Load(IDataObjectLoader loader)
        {
 	        // The base load must run first, because the key properties read from the loaded
 	        // dataObject.
 	        base.Load(loader);

            // Snapshot the loaded key so that WhereClauseForOldValue and GetHashCode refer to the
            // stored row.
            DBPage = Page;
            DBDocumentID = DocumentID;
            DBRevisionID = RevisionID;
            DBFileTypeID = FileTypeID;
        }

        /// <summary>
        /// Update a DocumentPage in the Database and syncs it with database after update
        /// for the database just created.
        /// </summary>
        /// <param name="dop">DataOperation object for executing the sql statement</param>
        /// <param name="whereClause">where clause to make sure it is updating the correct record</param>
        /// <param name="setColumns">columns that are to be updated</param>
        /// <returns>number of records modified in the database</returns>
        public long Update(DataOperation dop, WhereClause whereClause, string[] setColumns)
        {
            // The update runs with the caller's where clause, usually WhereClauseForOldValue. The
            // snapshot is refreshed only after it succeeds, so a throwing update leaves the old
            // key in place.
            long numRecUpdated = dop.Update(this, whereClause, setColumns);
            DBPage = Page;
            DBDocumentID = DocumentID;
            DBRevisionID = RevisionID;
            DBFileTypeID = FileTypeID;
            return numRecUpdated;
        }
        #region IEquatable<DocumentPage> Members

        /// <summary>
        /// Compares the current key properties, but GetHashCode uses the DB* snapshot. Both agree
        /// only while no key property has been changed since the last load, update or rendition
        /// set. A null argument throws.
        /// </summary>
        public bool Equals(DocumentPage other)
        {
            if (this.Page == other.Page &&
                this.RevisionID == other.RevisionID &&
                this.DocumentID == other.DocumentID &&
                this.FileTypeID == other.FileTypeID)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Calculates a hash code for this document page.  This implementation
        /// combines the Document ID, Page number, Revision ID and File Type ID.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Uses the snapshot key, so pages stay findable in hashed collections while their
            // public key fields are edited.
            return CompareUtils.GetHashCode(this.DBDocumentID, this.DBPage, this.DBRevisionID, this.DBFileTypeID);
        }

        /// <summary>
        /// Compares this document page with another object for equality.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return CompareUtils.CompareEquals<DocumentPage>(this, obj);
        }

        #endregion
        #region ICloneable members

        public abstract object Clone();

        #endregion


    }
}
