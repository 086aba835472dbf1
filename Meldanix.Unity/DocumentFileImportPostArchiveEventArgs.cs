namespace Meldanix.Unity
{
    /// <summary>
    /// The data of the document file import post archive script event: the document it is raised for.
    /// </summary>
    public sealed class DocumentFileImportPostArchiveEventArgs : DocumentEventArgs
    {
        internal DocumentFileImportPostArchiveEventArgs(Document document)
            : base(document)
        {
        }
    }
}
