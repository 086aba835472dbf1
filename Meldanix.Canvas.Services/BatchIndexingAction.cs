namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The indexing operation that a batch indexing or QA review request asks for; the client
    /// sends it as a number in the "action" property of the request's behaviors element.
    /// </summary>
    public enum BatchIndexingAction
    {
        Save,
        Create,
        Append,
        Split,
        Revision,
        AttachAppendedRevision,
        Rendition,
        DeletePage,
        DocUndo,
        DocQA,
        PageQA,
        DocManager,
        Index,
        ReIndex,
        DeleteDocument,
        RemovePage,
        RevisionNewDocumentAllPages,
        Rescan,
        RescanAsNewDocument,
        QaReIndex,
        MarkDocumentForManagerResolution,
        QaMoveDocToReIndex,
        UndoCurrentChanges,
    }
}
