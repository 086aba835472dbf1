namespace Meldanix.Unity.Services
{
    /// <summary>
    /// Contract for check-out and check-in of documents and for stamping versions.
    /// </summary>
    internal interface IEDMServiceAccess
    {
        /// <summary>
        /// Takes the CheckOutData from an existing check-out together with the revision properties
        /// and new page data to store.
        /// </summary>
        void CheckInDocument(
            CheckOutData checkOutData,
            StoreRevisionProperties revisionProperties,
            PageData newPageData);
        /// <param name="document"> Document to check out </param>
        /// <param name="checkOutComment"> Message given to user why document is being checked out.
        ///  May be displayed to other users if they attempt to check out the document</param>
        /// <returns>CheckOutResult object representing the checkout</returns>
        CheckOutResult CheckOutDocument(Document document, string checkOutComment);
        /// <summary>
        /// allUsers widens the list from the current user's check-outs to everyone's.
        /// </summary>
        CheckOutDataList GetCheckOuts(bool allUsers);

        /// <summary>
        /// Returns the check out information if the document is checked out, 
        /// returns null if not checked out.
        /// </summary>
        /// <param name="document"> Document to check for check outs </param>
        CheckOutData GetExistingCheckOut(Document document);
        /// <summary>
        /// Applies versionName to the given rendition as a named version.
        /// </summary>
        void StampVersion(Rendition rendition, string versionName);
        /// <param name="document"> Document to undo check out for </param>
        void UndoCheckOut(Document document);
    }
}
