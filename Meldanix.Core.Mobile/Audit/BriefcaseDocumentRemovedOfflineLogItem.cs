/*
 * Audit record for a document removed from the briefcase while offline. It keeps only the document
 * ID, which fills the localized message unless a custom message was set.
 */
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    internal class BriefcaseDocumentRemovedOfflineLogItem : StandardBriefcaseLogItem
    {
        private long _documentId;
        public BriefcaseDocumentRemovedOfflineLogItem(Session session, long documentId) : base(session, BriefcaseTransactionLogEvent.BriefcaseDocumentRemoved)
        {
            this._documentId = documentId;
        }

        protected override string FormatMessage()
        {
            return string.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_DOCUMENTREMOVEDOFFLINE"), this._documentId);
        }
    }
}
