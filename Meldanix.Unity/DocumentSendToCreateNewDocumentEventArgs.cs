namespace Meldanix.Unity
{
    /// <summary>
    /// The data of the document send to create new document script event: the document it is raised for.
    /// </summary>
    public sealed class DocumentSendToCreateNewDocumentEventArgs : DocumentEventArgs
    {
        internal DocumentSendToCreateNewDocumentEventArgs(Document document)
            : base(document)
        {
        }
    }
}
