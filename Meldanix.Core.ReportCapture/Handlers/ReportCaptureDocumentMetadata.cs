namespace Meldanix.Core.ReportCapture.Handlers
{
    using Meldanix.Common;

    using RCDataAccess = Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase.ReportCaptureDocumentMetadataDataAccess;
    using DA = FenteLor.repcapdocmetadata;

    /// <summary>
    /// Encapsulates a piece (key/value pair) of metadata for a report capture document.
    /// </summary>
    public class ReportCaptureDocumentMetadata
    {
        internal Session Session { get; }
        internal DA BackingItem { get; }

        /// <summary>
        /// Instantiates a report capture document metadata object.
        /// </summary>
        public ReportCaptureDocumentMetadata(Session session)
            : this(session, new DA())
        {
        }

        /// <summary>
        /// A constructor to initialize the report capture document metadata.
        /// </summary>
        public ReportCaptureDocumentMetadata(Session session, DA docMetaData)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(docMetaData, nameof(docMetaData));
            // Both arguments are checked before assignment, so a half-built object is never
            // created.
            BackingItem = docMetaData;
            Session = session;
        }

        /// <summary>
        /// The primary ID of this document metadata.
        /// </summary>
        public long DocumentMetadataID
        {
            get
            {
                return this.BackingItem.rcmetadatanum;
            }

            set
            {
                this.BackingItem.rcmetadatanum = value;
            }
        }

        /// <summary>
        /// The parent report capture document ID.
        /// </summary>
        public long DocumentID
        {
            get
            {
                return this.BackingItem.rcdocumentnum;
            }

            set
            {
                this.BackingItem.rcdocumentnum = value;
            }
        }

        /// <summary>
        /// The name of this piece of metadata.
        /// </summary>
        public string MetadataName
        {
            get
            {
                return this.BackingItem.rcname;
            }

            set
            {
                this.BackingItem.rcname = value;
            }
        }

        /// <summary>
        /// The value of this piece of metadata.
        /// </summary>
        public string MetadataValue
        {
            get
            {
                return this.BackingItem.rcvalue;
            }

            set
            {
                this.BackingItem.rcvalue = value;
            }
        }

        /// <summary>
        /// Indicates whether or not this object was created in the data access layer
        /// or from data returned from the database
        /// </summary>
        public bool IsNew
        {
            get
            {
                return this.BackingItem.IsNew;
            }

            // Unlike the document class, IsNew can be set here, which lets a caller tell the data
            // access layer whether to insert or update.
            set
            {
                BackingItem.IsNew = value;
            }
        }

        /// <summary>
        /// Save this metadata to the database.
        /// </summary>
        public void Save()
        {
            // Saving the metadata does not touch the parent document or its request state.
            var access = new RCDataAccess(this.Session);
            access.Save(this);
        }

        /// <summary>
        /// Retrieves a list of document metadata given a document ID.
        /// </summary>
        /// <param name="session">the session to use when database calls are made.</param>
        public static ReportCaptureDocumentMetadataList GetDocumentMetadataList(Session session, long DocumentID)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetDocumentMetadataForDocumentID(DocumentID);
        }

        /// <summary>
        /// Retrieves the document metadata given the document metadata ID (primary ID of the metadata)
        /// </summary>
        /// <param name="session">The session to use when database calls are made.</param>
        /// <param name="documentMetadataID">the ID of the document metadata</param>
        /// <returns>a fully initialized ReportCaptureDocumentMetadata object. </returns>
        public static ReportCaptureDocumentMetadata GetDocumentMetadata(Session session, long documentMetadataID)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetDocumentMetadata(documentMetadataID);
        }
    }
}
