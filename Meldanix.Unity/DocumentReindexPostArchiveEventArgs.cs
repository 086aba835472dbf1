namespace Meldanix.Unity
{
    /// <summary>
    /// The data of the document reindex post archive script event: the document it is raised for.
    /// </summary>
    public sealed class DocumentReindexPostArchiveEventArgs : DocumentEventArgs
    {
        internal DocumentReindexPostArchiveEventArgs(Document document)
            : base(document)
        {
        }
    }
}
