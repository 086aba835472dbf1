namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a list of CheckOutData, providing the ability to efficiently reference the objects by index, ID,
    /// or (possibly duplicate) name.
    /// </summary>
    public sealed class CheckOutDataList : IndexedList<CheckOutData>
    {
        internal CheckOutDataList()
        {
        }

        /// <summary>
        /// Finds the CheckOutData with the specified document or null if no CheckOutData exists with specified document.
        /// </summary>
        /// <param name="document">The document.</param>
        public CheckOutData Find(Document document)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }

            // Returns the first match. A CheckOutData with a null Document throws here.
            return Find(cod => cod.Document.ID == document.ID);
        }

        /// <summary>
        /// Finds the CheckOutData with the specified user.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns> A CheckOutDataList containing all CheckOutData that were checked out by the
        /// user specified.</returns>
        public CheckOutDataList FindAll(User user)
        {
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull("user");
            }

            CheckOutDataList list = new CheckOutDataList();
            // Matches on the stored user ID, so CheckedOutUser is never resolved during filtering.
            foreach (var item in FindAll(cod => cod.CheckedOutUserID == user.ID))
            {
                list.Add(item);
            }
            return list;
        }
    }
}
