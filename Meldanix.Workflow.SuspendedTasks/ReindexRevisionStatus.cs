namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// How the client saves a re-indexed document: onto a separate new document (with the document
    /// type and date the user chose), or onto an existing document (parent document) as a new
    /// revision, as a rendition, or appended to its latest revision.
    /// </summary>
    public enum ReindexRevisionStatus
    {
        AsNewDocument = 1,
        AsNewRevision = 2,
        AsRenditionOfExistingRevision = 3,
        AsRevisionOfExistingRevision = 4,
        // Other spellings callers use for the members above.
        Update = AsNewDocument,
        AddNewRevision = AsNewRevision,
        AddNewVersion = AsRenditionOfExistingRevision,
        UpdateExistingRevision = AsRevisionOfExistingRevision,
    }
}
