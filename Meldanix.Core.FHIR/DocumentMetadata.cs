using Meldanix.Common;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Represents metadata for the document.
    /// </summary>
    internal sealed class DocumentMetadata : IDocumentMetadata
    {
        /// <summary>
        /// Gets a long that represents the document identifier.
        /// </summary>
        public long DocumentID { get; }

        /// <summary>
        /// Gets long that represents the document's revision identifier.
        /// </summary>
        public long RevisionID { get; }

        /// <summary>
        /// Gets a long that represents the mime type file type identifier.
        /// </summary>
        public long FileTypeID { get; }

        /// <summary>
        /// Gets a long that represents the size of the document revision.
        /// </summary>
        public long Size { get; }

        /// <summary>
        /// Gets a string that represents the hash of the document revision.
        /// </summary>
        public string Hash { get; }

        /// <summary>
        /// Gets a long that represents the mime type identifier.
        /// </summary>
        public long MimeTypeID { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentMetadata"/> class.
        /// </summary>
        /// <param name="mimeType">
        /// The mime type of the document revision.
        /// </param>
        /// <param name="documentID">
        /// The document identifier.
        /// </param>
        /// <param name="revisionID">
        /// The document revision identifier.
        /// </param>
        /// <param name="size">
        /// The size of the document revision.
        /// </param>
        /// <param name="hash">
        /// The hash of the document revision.
        /// </param>
        public DocumentMetadata(IMimeType mimeType, long documentID, long revisionID, long size, string hash)
        {
            // The mime type is the only reference argument that is checked; hash is stored as
            // given and may be null.
            Guard.VerifyArgumentNotNull(mimeType, nameof(mimeType));

            DocumentID = documentID;
            RevisionID = revisionID;
            // Both the file type and the mime type identifiers are copied out at construction, so
            // the metadata no longer depends on the mime type object afterwards.
            FileTypeID = mimeType.FileTypeID;
            Size = size;
            Hash = hash;
            // MimeTypeID is taken from the mime type's ID, and that value is the same key that
            // FHIRMimeType.FromID and FHIRMimeTypeXFileExtension.FromID look up.
            MimeTypeID = mimeType.ID;
        }
    }
}
