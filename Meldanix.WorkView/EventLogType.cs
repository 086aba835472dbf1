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
        ObjectDocumentUpdated = 8,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Access = 9,
        Add = 10,
        Added = 11,
        Create = 12,
        DELETEOBJECT = 13,
        Deleted = 14,
        DocumentAttached = 15,
        DocumentAttachedToObject = 16,
        DocumentDetached = 17,
        DocumentDetachedFromObject = 18,
        DocumentUpdated = 19,
        DocumentUpdatedOnObject = 20,
        Information = 21,
        Modified = 22,
        Modify = 23,
        ObjectActivated = 24,
        ObjectArchived = 25,
        ObjectChange = 26,
        ObjectRevised = 27,
        SAVEOBJECT = 28,
        UPDATEOBJECT = 29,
        UnDeleted = 30,
        Undelete = 31,
        View = 32,
        Viewed = 33,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AttributeValuesChanged = 34,
        PreSaveCreate = 35,
    }
}
