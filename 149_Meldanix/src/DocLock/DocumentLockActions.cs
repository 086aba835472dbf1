namespace Meldanix.DocLock
{
    /// <summary>
    /// The document lock action.
    /// </summary>
    public enum DocumentLockActions : long
    {
        /// <summary>
        /// Keyword modify
        /// </summary>
        KeywordModify = 0,
        /// <summary>
        /// Revision add
        /// </summary>
        RevisionAdd = 1,
        /// <summary>
        /// Rendition add
        /// </summary>
        RenditionAdd = 2,
        /// <summary>
        /// Rendition remove
        /// </summary>
        RenditionRemove = 3,
        /// <summary>
        /// Redaction add
        /// </summary>
        RedactionAdd = 4,
        /// <summary>
        /// Document type change
        /// </summary>
        ChangeDocumentType = 5,
        /// <summary>
        /// Save
        /// </summary>
        Save = 6,
        /// <summary>
        /// Purge
        /// </summary>
        Purge = 7,
        /// <summary>
        /// Delete
        /// </summary>
        Delete = 8,
        /// <summary>
        /// Note save
        /// </summary>
        NoteSave = 9,
        /// <summary>
        /// Note add
        /// </summary>
        NoteAdd = 10,
        /// <summary>
        /// Note delete
        /// </summary>
        NoteDelete = 11,
        /// <summary>
        /// Note store attempt
        /// </summary>
        NoteStore = 12,
        ALL = 13,
        AddNote = 14,
        AddRevision = 15,
        AlterFiles = 16,
        AlterKeywords = 17,
        ChangeDocType = 18,
        ChangeKeywords = 19,
        CheckContents = 20,
        Keywords = 21,
        Metadata = 22,
        Modify = 23,
        OverwriteRendition = 24,
        RemoveNote = 25,
        RemoveRendition = 26,
        SetRescan = 27,
        StoreNewRendition = 28,
        StoreNewRevision = 29,
        UpdateNote = 30,
    }
}
