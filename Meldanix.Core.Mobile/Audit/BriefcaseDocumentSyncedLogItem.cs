/*
 * Audit record for a briefcase document that finished syncing, logged under
 * BriefcaseDocumentSynced. It stores only the document ID, which is formatted into the localized
 * message at save time.
 */
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    internal class BriefcaseDocumentSyncedLogItem : StandardBriefcaseLogItem
    {
        private long _documentId;
        public BriefcaseDocumentSyncedLogItem(Session session, long documentId) : base(session, BriefcaseTransactionLogEvent.BriefcaseDocumentSynced)
        {
            this._documentId = documentId;
        }

        protected override string FormatMessage()
        {
            return string.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_DOCUMENTSYNCED"), this._documentId);
        }
    }
}
