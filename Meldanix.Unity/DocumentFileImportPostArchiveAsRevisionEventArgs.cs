namespace Meldanix.Unity
{
    /// <summary>
    /// The data of the document file import post archive as revision script event: the document it is raised for.
    /// </summary>
    public sealed class DocumentFileImportPostArchiveAsRevisionEventArgs : DocumentEventArgs
    {
        internal DocumentFileImportPostArchiveAsRevisionEventArgs(Document document)
            : base(document)
        {
        }
    }
}
