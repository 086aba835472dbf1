/*
 * Sealed audit record for the start of a briefcase case sync, the counterpart of the completion
 * item. The case object ID is the only value formatted into its message.
 */
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    public sealed class BriefcaseSyncStartedLogItem : StandardBriefcaseLogItem
    {
        private long _caseObjectId;
        public BriefcaseSyncStartedLogItem(Session session, long caseObjectId) : base(session, BriefcaseTransactionLogEvent.BriefcaseSyncStarted)
        {
            this._caseObjectId = caseObjectId;
        }

        protected override string FormatMessage()
        {
            return string.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_CASESYNCSTARTED"), _caseObjectId);
        }
    }
}
