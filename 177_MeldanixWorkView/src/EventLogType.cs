namespace Meldanix.WorkView
{
    /// <summary>
    /// Types of events that are logged in UNITY.NET.
    /// </summary>
    public enum EventLogType
    {
        /// <summary>
        /// A user made a comment.
        /// </summary>
        TextComment = 0,

        /// <summary>
        /// The object was viewed.
        /// </summary>
        ObjectViewed = 1,

        /// <summary>
        /// An object was modified.
        /// </summary>
        ObjectModified = 2,

        /// <summary>
        /// An object was created.
        /// </summary>
        ObjectAdded = 3,

        /// <summary>
        /// An object was deleted.
        /// </summary>
        ObjectDeleted = 4,

        /// <summary>
        /// An object was undeleted.
        /// </summary>
        ObjectUndeleted = 5,

        /// <summary>
        /// A document was attached to the object.
        /// </summary>
        ObjectDocumentAttached = 6,

        /// <summary>
        /// A document was detached from an object.
        /// </summary>
        ObjectDocumentDetached = 7,

        /// <summary>
        /// A document was updated on an object.
        /// </summary>
        ObjectDocumentUpdated = 8
    }
}
