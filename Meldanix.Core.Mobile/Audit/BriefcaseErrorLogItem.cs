/*
 * Abstract base for briefcase error records. The caller's error text is used directly as the
 * message, and before saving the document ID is copied into both the num and itemnum columns.
 */
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    public abstract class BriefcaseErrorLogItem : StandardBriefcaseLogItem
    {
        private readonly string _error;
        private readonly long _documentId;
        public BriefcaseErrorLogItem(Session session, BriefcaseTransactionLogEvent action, long documentId, string error) : base(session, action)
        {
            this._documentId = documentId;
            this._error = error;
        }

        protected override string FormatMessage()
        {
            // This is used only when CustomMessage is empty, as decided in
            // StandardBriefcaseLogItem.OnBeforeSave.
            return this._error;
        }

        protected override void OnBeforeSave()
        {
            base.DataObject.num = this._documentId;
            base.DataObject.itemnum = this._documentId;
            base.OnBeforeSave();
        }
    }
}
