/*
 * Audit record for the start of a briefcase document sync. The Document goes to the
 * BriefcaseDocumentLogItem base, and its ID fills the localized message.
 */
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    internal class BriefcaseDocumentSyncStartedLogItem : BriefcaseDocumentLogItem
    {
        public BriefcaseDocumentSyncStartedLogItem(Session session, Document document) : base(session, BriefcaseTransactionLogEvent.BriefcaseDocumentStarted, document)
        {
        }

        protected override string FormatMessage()
        {
            return string.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_DOCUMENTSTARTED"), this.Document.ID);
        }
    }
}
