namespace Meldanix.Unity
{
    /// <summary>
    /// The data of the document reindex pre archive script event: the document it is raised for.
    /// </summary>
    public sealed class DocumentReindexPreArchiveEventArgs : DocumentEventArgs
    {
        internal DocumentReindexPreArchiveEventArgs(Document document)
            : base(document)
        {
        }
    }
}
