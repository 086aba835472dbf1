namespace Meldanix.Unity
{
    /// <summary>
    /// The data of the send to create new document script event for a document that is not
    /// indexed yet.
    /// </summary>
    public sealed class DocumentUnindexedSendToCreateNewDocumentEventArgs : System.EventArgs
    {
        public UnindexedDocument UnindexedDocument { get; }

        internal DocumentUnindexedSendToCreateNewDocumentEventArgs(UnindexedDocument document)
        {
            UnindexedDocument = document;
        }
    }
}
