using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity
{
    /// <summary>
    /// A data object object containing all of the parameters required
    /// by the staple operation.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public sealed class StapleProperties
    {
        #region Internal Data

        /// <summary>
        /// Cache the Document ID from the Revision used in the c'tor because
        /// after the document is stapled the Revision will no longer be found.
        /// </summary>
        private readonly long _documentRevisionId;

        #endregion Internal Data

        #region Properties

        /// <summary>
        /// Gets the document of the revision used in the <see cref="IDocumentStapling.Staple(Meldanix.Unity.StapleProperties)"/>
        /// call.
        /// </summary>
        public Meldanix.Unity.Document Document { get; private set; }

        /// <summary>
        /// Gets or sets an optional staple page number. If this value is not
        /// specified it will default to the first page in the document.
        /// </summary>
        public long? DocumentPageNumber { get; set; }

        /// <summary>
        /// Gets or sets an optional note position within the
        /// document.
        /// </summary>
        public NotePosition? DocumentPosition { get; set; }

        /// <summary>
        /// Gets the revision object used in the <see cref="IDocumentStapling.Staple(Meldanix.Unity.StapleProperties)"/>
        /// call.
        /// </summary>
        public Meldanix.Unity.Revision DocumentRevision
        {
            // Looked up on every read by the cached ID; the result is null if the revision can no
            // longer be found.
            get { return Document.Revisions.Find(_documentRevisionId); }
        }

        /// <summary>
        /// Gets or sets the stapled document source that is being stapled 
        /// to the target document.
        /// </summary>
        public Meldanix.Unity.Document StapledDocument { get; set; }

        /// <summary>
        /// Gets or sets an optional staple page number. If this value is not
        /// specified it will default to the first page in the document.
        /// </summary>
        public long? StapledDocumentPageNumber { get; set; }

        /// <summary>
        /// Gets or sets an optional note position within the
        /// stapled document.
        /// </summary>
        public NotePosition? StapledDocumentPosition { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StapleProperties"/> class.
        /// </summary>
        /// <param name="documentRevision">The source revision of the document.</param>
        internal StapleProperties(Meldanix.Unity.Revision documentRevision)
        {
            // Only the document and revision ID are kept, so the revision is re-resolved rather
            // than held.
            Document = documentRevision.Document;
            // A null documentRevision throws here with a NullReferenceException.
            _documentRevisionId = documentRevision.ID;
        }

        #endregion Constructors
    }
}
