namespace Meldanix.Unity
{
	/// <summary>
	/// The EDM management object which, allows for checking in and checking out documents as well as undoing
	/// checkouts and notifying the EDM that a document has beeen modified.
	/// </summary>
	public sealed class EDMManagement : UnityObject
	{
        internal const string CheckOutData = "CheckOutData";
        internal const string DocID = "DocID";


		internal EDMManagement( Application app ) : base(app) {}

        /// <summary>
        /// Checks out the latest revision of a document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="checkOutComment">The check-out comment.</param>
        /// <returns>A <see cref="CheckOutResult"/>.</returns>
        public CheckOutResult CheckOut(Document document, string checkOutComment)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }

            return Application.CoreContext.EDMServiceAccess.CheckOutDocument(document, checkOutComment);
        }

        /// <summary>
        /// Gets a list of the <see cref="CheckOutData"/> for documents currently checked out.
        /// </summary>
        /// <returns>A <see cref="CheckOutData"/> List.</returns>
        /// <remarks>This method returns all records for documents currently checked out, including those for users
        /// other than the user currently logged into Unity. For those records, the
        /// information will not be fully populated due to security restrictions.</remarks>
        public CheckOutDataList GetAllCheckOuts()
        {
            // The true flag includes other users' check-outs. GetCheckOuts passes false.
            return Application.CoreContext.EDMServiceAccess.GetCheckOuts(true);
        }

        /// <summary>
        /// Gets a list of the <see cref="CheckOutData"/> for documents currently checked out.
        /// </summary>
        /// <returns>A <see cref="CheckOutData"/> List.</returns>
        public CheckOutDataList GetCheckOuts()
        {
            return Application.CoreContext.EDMServiceAccess.GetCheckOuts(false);
        }

        /// <summary>
        /// Gets the <see cref="CheckOutData"/> for the specified document.
        /// </summary>
        /// <param name="document">The document to convert to a check out data.</param>
        /// <returns>Returns the CheckOutData associated with the document if the document is checked out, null if not.</returns>
        public CheckOutData GetExistingCheckOut(Document document)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }

            return Application.CoreContext.EDMServiceAccess.GetExistingCheckOut(document);
        }

        /// <summary>
        /// Writes the version information to the current file and encrypts it. This also updates the version list
        /// for this revision. If the version name parameter is null or empty, the current file info is read
        /// recursively from the rendition until the version is read. The document will be stamped with this name.
        /// Stamping the version will not check the document in and therefore, it may be modified by other users.
        /// </summary>
        /// <param name="rendition">The rendition that will be stamped.</param>
        /// <param name="versionName">The version that the document will be stamped with.</param>
        /// <exception cref="UnexpectedResultException">StampVersion failed.</exception>
        public void StampVersion(Rendition rendition, string versionName)
        {
            // A null or empty versionName is passed on to the service; only the rendition is
            // checked.
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            this.Application.CoreContext.EDMServiceAccess.StampVersion(rendition, versionName);

            // Make sure the data reflects stamped version when The User iterates the Revision.VersionList
            rendition.Revision.Document.InvalidateRevisionsAndVersions();
        }
	}
}
