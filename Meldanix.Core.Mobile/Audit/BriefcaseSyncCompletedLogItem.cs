/*
 * Sealed audit record for the end of a briefcase case sync. The case ID passed in is the only
 * value substituted into the localized completion message.
 */
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    public sealed class BriefcaseSyncCompletedLogItem : StandardBriefcaseLogItem
    {
        private long _caseId;
        public BriefcaseSyncCompletedLogItem(Session session, long caseId) : base(session, BriefcaseTransactionLogEvent.BriefcaseSyncCompleted)
        {
            this._caseId = caseId;
        }

        protected override string FormatMessage()
        {
            return string.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_CASESYNCCOMPLETED"), this._caseId);
        }
    }
}
