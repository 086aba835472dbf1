using Meldanix.Common;
using Schema = FenteLor;

namespace Meldanix.Core.FHIR.Wrappers
{
    /// <summary>
    /// Represents a wrapper for an <see cref="Document"/>.
    /// </summary>
    internal sealed class CoreDocumentWrapper : ICoreDocumentWrapper
    {
        /// <summary>
        /// The document
        /// </summary>
        private readonly Document _document;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreDocumentWrapper"/> class.
        /// </summary>
        /// <param name="document">
        /// The document.
        /// </param>
        /// <param name="mimeType">
        /// The mime type.
        /// </param>
        public CoreDocumentWrapper(Document document, IMimeType mimeType)
        {
            // Both arguments are required, and the mime type is held as given, with no check that
            // it belongs to this document.
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(mimeType,nameof(mimeType));

            _document = document;
            // ID and RevisionID read from the document on each access, while MimeType stays fixed
            // at the value given at construction.
            MimeType = mimeType;
        }

        /// <summary>
        /// Gets the document ID.
        /// </summary>
        public long ID => ((KeywordContainerCore<Schema.itemdata>)_document).ID;

        /// <summary>
        /// Gets the ID of the latest revision of the document.
        /// </summary>
        public long RevisionID => _document.LatestRevisionID;

        /// <summary>
        /// Gets the mime type of the document.
        /// </summary>
        public IMimeType MimeType { get; }
    }
}
