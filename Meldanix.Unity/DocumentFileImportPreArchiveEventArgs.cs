namespace Meldanix.Unity
{
    /// <summary>
    /// The data of the document file import pre archive script event: the document it is raised for.
    /// </summary>
    public sealed class DocumentFileImportPreArchiveEventArgs : DocumentEventArgs
    {
        internal DocumentFileImportPreArchiveEventArgs(Document document)
            : base(document)
        {
        }
    }
}
