using System;
using System.Text;
using Meldanix.Data;
using FenteLor;
using Meldanix.Common;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using Meldanix.Logging;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit entry for taking a Document offline
    /// </summary>
    public sealed class BriefcaseDocumentTakenOfflineLogItem :
        StandardBriefcaseDocumentLogItem
    {
        #region Constructors

        /// <summary>
        /// Constructor for the BriefcaseDocumentTakenOfflineLogItem class.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The fieldapplication for tscheck integer param.</param>
        /// <param name="document">The Document in briefcase.</param>
        public BriefcaseDocumentTakenOfflineLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            Document document)
                : base(session, fapp, TransactionLogEvent.BriefcaseDocumentTakenOffline, document)
        {
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected override string FormatMessage()
        {
            // Document ID and localized name fill placeholders 0 and 1.
            return String.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_DOC_TAKEN_OFFLINE"),
                this.Document.ID, this.Document.NameLocalized);
        }
        #endregion Methods
    }
}
