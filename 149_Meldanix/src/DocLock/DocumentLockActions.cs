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
        AddNote = NoteAdd,
        AddRevision = RevisionAdd,
        AlterFiles = 14,
        AlterKeywords = KeywordModify,
        ChangeDocType = ChangeDocumentType,
        ChangeKeywords = KeywordModify,
        CheckContents = 15,
        Keywords = KeywordModify,
        Metadata = 16,
        Modify = Save,
        OverwriteRendition = 17,
        RemoveNote = NoteDelete,
        RemoveRendition = RenditionRemove,
        SetRescan = 18,
        StoreNewRendition = RenditionAdd,
        StoreNewRevision = RevisionAdd,
        UpdateNote = NoteSave,
    }
}
