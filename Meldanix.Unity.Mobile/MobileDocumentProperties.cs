namespace Meldanix.Unity.Mobile
{
    /// <summary>
    /// Encapsulates information about documents that are available in Unity Mobile.
    /// </summary>
    public sealed class MobileDocumentProperties
    {
        /// <summary>
        /// Gets the document to assign. This property can be a document, folder, or searchable item object.
        /// </summary>
        public Document Document { get; }

        /// <summary>
        /// Gets the user to whom the document is assigned. 
        /// If <c>null</c>, the object is unassigned from all users, and is available to all users even though it is already assigned.
        /// </summary>
        public User User { get; }

        /// <summary>
        /// The user is left null, which marks the properties as applying to all users.
        /// </summary>
        internal MobileDocumentProperties(Document document)
        {
            Document = document;
        }

        /// <summary>
        /// Sets the document first through the single-argument constructor, then the user.
        /// </summary>
        internal MobileDocumentProperties(Document document, User user) : this(document)
        {
            User = user;
        }
    }
}
