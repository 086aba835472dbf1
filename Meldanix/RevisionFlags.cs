namespace Meldanix
{
    /// <summary>
    /// The revision options of a document type, kept as bits of its isdocrevisionable column
    /// (DocumentType.RawRevisionFlags). Modifying the original is 4096, as the briefcase sync reads
    /// it; the other bits follow the order of the document type's revision properties.
    /// </summary>
    [System.Flags]
    public enum RevisionFlags : long
    {
        None = 0,
        Revisable = 1,
        Renditionable = 2,
        AllowVersioning = 4,
        AllowAppendingPages = 8,
        AllowPersistentCheckout = 16,
        AssumeNewRevision = 32,
        CreateNewDocument = 64,
        DisableComments = 128,
        DeleteOriginalRendition = 256,
        DisplayDocumentLockMessage = 512,
        ForceComment = 1024,
        OverwriteOriginalRendition = 2048,
        AllowModifyOriginal = 4096,
        PromptCreateRevision = 8192,
        ReadOnly = 16384,
        ReenterWorkflow = 32768,
        SaveFirstRevisionNoComment = 65536,
        SaveNoComments = 131072,
        CheckInOverwrite = 262144,
        IncludeAllRevisionsInSearchResults = 524288,
        AlwaysAllowRevisionHistoryRetention = 1048576,

        // The names other callers give the same options.
        IsDocRevisable = Revisable,
        AlwaysAssumeNewRevision = AssumeNewRevision,
        ForceComments = ForceComment,
        SaveFirstRevisionNoComments = SaveFirstRevisionNoComment,
        // The Canvas viewer's name: show the lock message on save while checked out.
        RevCheckoutShowMsgOnSaveWht = DisplayDocumentLockMessage
    }
}
