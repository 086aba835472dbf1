namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a Designer EForm object. Provides access to the EForm's document type.
    /// </summary>
    public sealed class EFormTemplate : UnityObject
    {
        private Document _document;
        private Revision _revision;

        /// <summary>
        /// The Document that represents this EForm Designer Template.
        /// </summary>
        public Document Document
        {
            // Loaded lazily on first read and then kept. A failed lookup is retried on each read.
            get { return _document ?? ( _document = Application.Core.GetDocumentByID(DocumentID) ); }
            internal set { _document = value; }
        }

        /// <summary>
        /// The document type of this EForm Designer Template.
        /// </summary>
        public DocumentType DocumentType
        {
            // Looked up again on every read and not cached.
            get { return Application.Core.GlobalDocumentTypes.Find(DocumentTypeID); }
        }

        /// <summary>
        /// Gets the revision of the document that this template refers to or null if this represents a template for a new document.
        /// </summary>
        public Revision Revision
        {
            get
            {
                if (_revision == null)
                {
                    // Without a document or revision list this returns null without caching, so a
                    // later read tries again.
                    if (Document?.Revisions == null)
                    {
                        return null;
                    }
                    _revision = Document.Revisions.Find(RevisionID);
                }
                return _revision;
            }
            internal set { _revision = value; }
        }

        internal long DocumentID { get; set; }

        internal long DocumentTypeID { get; set; }

        internal long RevisionID { get; set; }

        internal EFormTemplate(Application application) : base(application)
        {
        }
    }
}
