namespace Meldanix.Core.Audit
{
    using System;

    /// <summary>
    /// Audit transaction created when a user save a new/virgin document onto
    /// briefcase.
    /// </summary>
    public sealed class BriefcaseDocumentCreatedNewLogItem :
        StandardBriefcaseDocumentLogItem
    {
        #region Constructors

        /// <summary>
        /// Constructor for the BriefcaseDocumentCreatedNewLogItem class.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The FieldApplication for FA info.</param>
        /// <param name="document">The Document in briefcase.</param>
        public BriefcaseDocumentCreatedNewLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            Document document)
                : base(session, fapp, TransactionLogEvent.BriefcaseDocumentCreatedNew, document) { }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected override string FormatMessage()
        {
            // Placeholder 0 is the document ID and 1 its localized name.
            return String.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_NEW_DOC_CREATED"),
                this.Document.ID, this.Document.NameLocalized);
        }
        #endregion Methods
    }
}
