
namespace Meldanix.Core.Forms
{
    /// <summary>
    /// Represents an identifier for a form stored as a document
    /// </summary>
    public class DocumentDataSourceIdentifier : Meldanix.Common.Forms.DataSourceIdentifier
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="documentID">The document ID; 0 for a form not yet stored.</param>
        /// <param name="revisionID">The document revision the form was read from.</param>
        public DocumentDataSourceIdentifier(long documentID, long revisionID)
        {
            this.ID = documentID;
            this.RevisionID = revisionID;
        }

        /// <summary>
        /// The document ID.
        /// </summary>
        public override long ID { get; }

        /// <summary>
        /// The document revision.
        /// </summary>
        public long RevisionID { get; }
    }
}
