namespace Meldanix.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// Represents a document type automatically assigned to a Capture Published Document File or XML Envelope from a reading group.
    /// </summary>
    public interface IDocumentType
    {
        /// <summary>
        /// The ONBase document type ID.
        /// </summary>
        long OnbaseDocumentTypeID { get; }
    }
}
