/*
 * Common base for briefcase log items. The constructor sets the event and the session. Before
 * saving, the message column gets CustomMessage when it is non-empty, and otherwise the subclass's
 * FormatMessage result.
 */
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    public abstract class StandardBriefcaseLogItem : BriefcaseTransactionLogAuditEntry
    {
        protected abstract string FormatMessage();

        protected StandardBriefcaseLogItem(Session session, BriefcaseTransactionLogEvent action)
        {
            LogAction = action;
            base.SessionObject = session;
        }

        protected override void OnBeforeSave()
        {
            base.DataObject.tmessage = base.CustomMessage.Length == 0 ? FormatMessage() : base.CustomMessage;
            base.OnBeforeSave();
        }
    }
}
