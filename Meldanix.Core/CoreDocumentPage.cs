using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace Meldanix.Core {
	/// <summary>
	/// Represents an OnBase destination document page.
	/// </summary>
    [ComVisible(true)]
    [Guid("579E8625-E274-4754-9A52-E9890D6B9A12")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Meldanix.OnBaseObjs.1")]
    [Serializable]
    public class CoreDocumentPage : DocumentPage {
        #region Constructors
		/// <summary>Initializes a new instance of the 
		/// DocumentPage class that represents a stored document page.</summary>
		/// <remarks>This overload is to be used by the COM Interop layer.</remarks>
        [Obsolete("Do not use.", true)]
        public CoreDocumentPage() : base() {
        }

        /// <summary>Initializes a new instance of the 
        /// DocumentPage class that represents an OnBase document page.</summary>
        /// <param name="session">Logged in session.</param>	
        internal CoreDocumentPage(Session session) : base() {
			// Every page created through the session overload keeps that session for later data
			// access.
			SessionObject = session;
		}
		#endregion Constructors

		#region Public Methods
		/// <summary>
		/// Creates a clone of the current page instance with the exception of the 
		/// ID property. This is useful if you want to copy the attributes from one
		/// document to another.
		/// </summary>
		/// <returns>A copy of this page that maintains all attributes except the 
		/// DocumentPage ID can be used for recording an e-file.</returns>
        [Meldanix.Common.AdaptiveServerExclude]
        public override object Clone() {
			// Shallow copy first, then the data row is cloned so the copy does not share the
			// original's row.
			CoreDocumentPage dp = MemberwiseClone() as CoreDocumentPage;
			dp.dataObject = dataObject.Clone() as FenteLor.itemdatapage;
			// Marked new and dirty so saving the clone inserts a fresh page record instead of
			// updating the original.
			dp.IsDirty = true;
			dp.IsNew = true;
			return dp;
		}
		
		/// <summary>
		/// Gets the document page with the given page ID for the specified rendition.
		/// </summary>
		/// <param name="session">The logged in session</param>
		/// <param name="rendition">The rendition to use to get the document page from.</param>
		/// <param name="pageID">The page ID of the requested page.</param>
		/// <returns>Returns the requested DocumentPage.</returns>
        public static DocumentPage GetDocumentPageForRendition(Session session, Rendition rendition, long pageID) {
            DocumentDataAccess ddac = new DocumentDataAccess(session);
            return ddac.GetDocumentPageForRendition(rendition, pageID);
        }

        /// <summary>Gets the number of individual page records that exist in the database for a specified rendition of a document.</summary>
        /// <param name="session">The session to verify all security against - determines the data source the query is performed on.</param>
        /// <param name="rendition">The rendition to examine</param>
        /// <returns>Returns the page count.</returns>
        public static long GetPageCountForRendition(Session session, Rendition rendition) {
            DocumentDataAccess dda = new DocumentDataAccess(session);
            return dda.GetPageCountForRendition(rendition);
        }

        /// <summary>
        /// Determines if the file referenced by this instance is not shared 
        /// with any other DocumentPage in the OnBase database.
        /// </summary>
        /// <remarks>When a document is deleted, the page delete mechanism uses this 
        /// method to determine if the physical file and key data should be purged.</remarks>
        /// <seealso cref="DocumentPage.Delete"/>			
        /// <returns>A bool value indicating whether or not the physical file referenced by this instance is shared with any other document.</returns>
        /// <param name="session">Current active session.</param>
        /// <param name="page">DocumentPage containing the file path to check.</param>
        public static bool IsDocumentPageFileUnique(Session session, DocumentPage page) {
            DocumentDataAccess dda = new DocumentDataAccess(session);
            return dda.IsPageFileUnique(page);
        }

		/// <summary>
		/// Causes the page to be marked read-only HTML.  For HTML pages only.
		/// Read-only HTML does not allow the user to navigate away from the page.
		/// </summary>
        public void SetReadOnlyHtml() {
            // Changes only the in-memory page type; it is stored when the page is saved.
            dataObject.imagetype = (long)PageType.HtmlDocumentReadOnly;
            IsDirty = true;
        }

        /// <summary>
        /// Creates an instance of the DocumentPage class, instantiates the underlying data an binds  
        /// them together
        /// </summary>
        /// <param name="session">Logged in session.</param>
        /// <param name="docID">The document id of the document to which the page will belong</param>
        /// <param name="revisionID">The document revision id of the document to which the page will belong</param>
        /// <param name="fileTypeID">The filetype id of the page</param>
        /// <returns>A new document page with core filetype information and docid/revisionid set.</returns>
        [Obsolete("Do not use")]
        public static DocumentPage Create(Session session, long docID, long revisionID, long fileTypeID, long offset, long fileSize,
            long diskgroupID, long logicalPlatterID, long physicalPage, string partialPath, long batchID, Meldanix.Common.Core.PageCreation flags,
            FileType fileType, Encoding textEncoding) {

            // Document, revision and file type are set after the shared factory, so the explicit
            // fileTypeID overrides fileType.ID.
            DocumentPage dp = Create(session, offset, fileSize, diskgroupID, logicalPlatterID, physicalPage,
                    partialPath, batchID, flags, fileType, textEncoding);
            dp.DocumentID = docID;
            dp.RevisionID = revisionID;
            dp.FileTypeID = fileTypeID;

            return dp;
        }

        /// <summary>
        /// Creates an instance of the DocumentPage class, instantiates the underlying data and binds  
        /// them together
        /// </summary>
        /// <param name="session">Logged in session.</param>
        /// <param name="offset">The byte offset of the document on the platter.</param>
        /// <param name="fileSize">The full size of the file in bytes, encryption and compression if necessary already accounted for, and not added to this parameter.</param>
        /// <param name="diskgroupId">The disk group id.</param>
        /// <param name="logicalPlatterId">The platter id.</param>
        /// <param name="physicalPage">The physical page number on the platter.  Pass only
        /// if the shared base name flag has been set.  Optional flag.</param>
        /// <param name="partialPath">The file name portion of the upload path of the page
        /// relative to the document scan directory (example: if the file is in the
        /// directory c:\scannedimages\0001.t1f, then this parameter would be 0001.t1f).</param>
        /// <param name="batchID">The batch id that should be blocked for that page.  Pass only 
        /// if the block batch flag has been set.  Optional flag.</param>
        /// <param name="flags">Bit-flag parameter indicating which of the other parameters has been provided</param>
        /// <param name="fileType">
        /// The filetype of the page, this is used both to determine what filetype a value should be stored
        /// as, and whether the filetype and the extension match
        /// </param>
        /// <param name="textEncoding">The encoding of the file, this is used to properly interpret the byte
        /// order in the file and create the in memory representation.  This only applies to FileTypeGroup.Text
        /// pages.
        /// </param>
        /// <returns>A fully constructed DocumentPage using the information passed.</returns>
        public static DocumentPage Create(Session session, long offset, long fileSize,
            long diskgroupId, long logicalPlatterId, long physicalPage, string partialPath, long batchID, Meldanix.Common.Core.PageCreation flags,
            FileType fileType, Encoding textEncoding) {
            // Session and file type are required; every other value may be zero or empty.
            Guard.VerifyArgumentNotNull(session, "Session");
            Guard.VerifyArgumentNotNull(fileType, "FileType");

            DocumentPage dp = new CoreDocumentPage(session);

            // Batch, physical page and offset are applied only when their flag is set in flags;
            // otherwise they keep their defaults.
            if (FlagUtility.IsFlagSet(flags, Meldanix.Common.Core.PageCreation.BlockBatch)) {
                dp.BatchID = batchID;
            }

            if (FlagUtility.IsFlagSet(flags, Meldanix.Common.Core.PageCreation.UseSharedBaseName)) {
                dp.PhysicalPage = physicalPage;
            }

            if (FlagUtility.IsFlagSet(flags, Meldanix.Common.Core.PageCreation.UseOffset)) {
                dp.Offset = offset;
            }

            // the client must always send file size so we set it on the page.
            dp.Size = fileSize;
            // Every page built here is marked with Iplus compression whatever the file type.
            dp.CompressionMode = Meldanix.Core.Compression.CompressionAgent.Iplus;

            dp.DiskgroupID = diskgroupId;
            dp.FileTypeID = fileType.ID;
            dp.LogicalPlatterID = logicalPlatterId;
            // Page count starts at 0.
            dp.PageCount = 0;
            dp.RelativePath = partialPath;
            dp.TextEncoding = textEncoding;

            return dp;
        }
        #endregion Public Methods
    }
}
