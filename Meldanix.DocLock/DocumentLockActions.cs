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
        AlterFiles = 14,
        CheckContents = 15,
        Metadata = 16,
        OverwriteRendition = 17,
        SetRescan = 18,
        NewRevision = 19,
        Overwrite = 20,
        NoActionPermitted = 21,
        NewRendition = 22,
        NewDocument = 23,
        DeleteRendition = 24,
        CreateRedacred = 25,
        ChangeFileType = 26,
        AddNote = NoteAdd,
        AddRevision = RevisionAdd,
        AlterKeywords = KeywordModify,
        ChangeDocType = ChangeDocumentType,
        ChangeKeywords = KeywordModify,
        Keywords = KeywordModify,
        Modify = Save,
        RemoveNote = NoteDelete,
        RemoveRendition = RenditionRemove,
        StoreNewRendition = RenditionAdd,
        StoreNewRevision = RevisionAdd,
        UpdateNote = NoteSave,
        ApplyRedaction = RedactionAdd,
        // Note's names: changing a note (its privacy) and deleting one.
        MINOR_MODIFY = NoteSave,
        MINOR_DELETE = NoteDelete,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        None = 27,
    }
}
