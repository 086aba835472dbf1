namespace Meldanix.Core.Audit
{
    using System;

    /// <summary>
    /// Creates a transaction log entry during keywording.
    /// </summary>
    public sealed class BriefcaseDocumentKeywordsModifiedLogItemcs :
        StandardBriefcaseDocumentLogItem
    {
        #region Constructors

        /// <summary>
        /// Constructor for the BriefcaseDocumentKeywordsModifiedLogItem class.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The fieldapplication for tscheck integer param.</param>
        /// <param name="document">The Document in briefcase.</param>
        public BriefcaseDocumentKeywordsModifiedLogItemcs(Session session,
            AuditBriefcaseFieldApplication fapp,
            Document document)
                : base(session, fapp, TransactionLogEvent.BriefcaseDocumentKeywordsModified, document) { }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected override string FormatMessage()
        {
            // The same ID and localized name arguments as the other document entries, under the
            // keyword-modified string.
            return String.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_DOC_KWRDS_MODIFIED"),
                  this.Document.ID, this.Document.NameLocalized);
        }
        #endregion Methods
    }
}
