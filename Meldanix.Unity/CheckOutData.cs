namespace Meldanix.Unity
{
	/// <summary>
	/// A data class containing check-out information.
	/// </summary>
	public sealed class CheckOutData : UnityObject
	{
        /// <summary>
        /// The <see cref="User"/> who has this <see cref="Document"/> checked out.
        /// </summary>
        public User CheckedOutUser
        {
            // Resolved on every read, not cached.
            get { return Application.Core.GetUser(CheckedOutUserID, true); }
        }

        /// <summary>
        /// The comment entered by the user who has this <see cref="Document"/> checked out.
        /// </summary>
        public string CheckOutComment { get; internal set; }

        /// <summary>
        /// The checked out document.
        /// </summary>
        public Document Document { get; internal set; }

        internal long CheckedOutUserID { get; set; }

        internal CheckOutData(Application app) : base(app)
        {
        }

        /// <summary>
        /// Check in the document with specified properties and page data.
        /// </summary>
        /// <param name="revisionProperties">The entered revision properties of the document being
        /// checked in.</param>
        /// <param name="newPageData">The new page data of the document being checked in.</param>
        public void CheckIn(StoreRevisionProperties revisionProperties, PageData newPageData)
        {
            if (revisionProperties == null)
            {
                throw ArgumentExceptions.ObjectNull("revisionProperties");
            }

            if (newPageData == null)
            {
                throw ArgumentExceptions.ObjectNull("newPageData");
            }

            // Documents are compared by ID, not by reference, so a separately loaded copy of the
            // same document is accepted.
            if (revisionProperties.Document.ID != this.Document.ID)
            {
                throw ArgumentExceptions.Custom("revisionProperties", "The revisionProperties does not have the same document as the CheckOutData");
            }

            Application.CoreContext.EDMServiceAccess.CheckInDocument(this, revisionProperties, newPageData);
        }

        /// <summary>
        /// Create a <see cref="StoreRevisionProperties"/> for the document associated with this
        /// <see cref="CheckOutData"/> object.
        /// </summary>
        /// <param name="fileType">The file type of the revision to be checked in.</param>
        /// <returns>StoreRevisionProperties object.</returns>
        /// <seealso cref="EDMManagement.CheckOut"/>
        /// <seealso cref="StorageManagement.CreateStoreRevisionProperties(Document, FileType)"/>
        public StoreRevisionProperties CreateStoreRevisionProperties(FileType fileType)
        {
            // The revision properties are bound to this check-out's document, which is what
            // CheckIn's ID check requires.
            return Application.Core.Storage.CreateStoreRevisionProperties(Document, fileType);
        }

        /// <summary>
        /// Gets the PageData of the document which this <see cref="CheckOutData"/> instance refers to.
        /// </summary>
        /// <returns>PageData object.</returns>
        public PageData GetPageData()
        {
            // Reads the latest revision's default rendition. These are not necessarily the pages
            // being edited.
            return Application.Core.Retrieval.Default.GetDocument(Document.DefaultRenditionOfLatestRevision);
        }

        /// <summary>
        /// Undoes the checkout of the revision.
        /// </summary>
        /// <remarks>All changes made to the revision will be lost.</remarks>
        public void UndoCheckout()
        {
            Application.CoreContext.EDMServiceAccess.UndoCheckOut(Document);
        }
        
	}
}
