namespace Meldanix.Core.Audit
{
    using System;

    /// <summary>
    /// Audit record of updating a existing document.
    /// </summary>
    public sealed class BriefcaseDocumentUpdatedLogItem :
        StandardBriefcaseDocumentLogItem
    {
        #region Constructors
        /// <summary>
        /// Constructor for the BriefcaseDocumentUpdatedLogItem class.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The FieldApplication for FA info.</param>
        /// <param name="document">The Document in briefcase.</param>
        public BriefcaseDocumentUpdatedLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            Document document)
                : base(session, fapp, TransactionLogEvent.BriefcaseDocumentUpdated, document) { }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected override string FormatMessage()
        {
            // Placeholders 0 and 1 take the document ID and its localized name.
            return String.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_DOC_UPDATED"),
                this.Document.ID, this.Document.NameLocalized);
        }
        #endregion Methods
    }
}
