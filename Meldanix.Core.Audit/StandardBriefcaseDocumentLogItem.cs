namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Creates an audit entry that includes a document ID and revision ID parameter
    /// identifying the specific document on which the operation being tracked took place.
    /// </summary>
    public abstract class StandardBriefcaseDocumentLogItem : StandardBriefcaseLogItem
    {
        /// <summary>
        /// Read only at save time, so the document's ID and latest revision are taken from its
        /// state then.
        /// </summary>
        private readonly Document _document;

        #region Constructors

        /// <summary>
        /// Constructor for the StandardBriefcaseDocumentLogItem class. The
        /// FieldApplication must be defined as the ExtraInfo1 column of the log item
        /// database table.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">A FieldApplication object containing the field application id and name.</param>
        /// <param name="action">The audit transaction action.</param>
        /// <param name="document">The Document in the briefcase that the transaction is for.</param>
        protected StandardBriefcaseDocumentLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            TransactionLogEvent action,
            Document document)
            : base(session, fapp, action)
        {
            _document = document;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets the document.
        /// </summary>
        protected Document Document
        {
            get { return _document; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Called before saving the audit record.
        /// </summary>
        protected override void OnBeforeSave()
        {
            // A null document fails here with a clear message, before the row is filled.
            Meldanix.Common.Guard.VerifyArgumentNotNull(this.Document, "Document must be set.");

            DataObject.num = this.Document.ID;
            DataObject.itemnum = this.Document.ID;
            // Records the latest revision at save time, not the revision when the entry was
            // created.
            DataObject.docrevnum = this.Document.LatestRevisionID;

            // Runs after the document columns so the base can add the message and session fields.
            base.OnBeforeSave();
        }
        #endregion Methods
    }
}
