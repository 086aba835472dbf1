/*
 * Base for login-failure security entries: the LogAction getter is pinned to LoginFailure, so the
 * inherited save step writes action 1 and subaction 7, and the subclass's FormatMessage output
 * becomes the message text.
 */
namespace Meldanix.Core.Audit
{
    internal abstract class LoginFailureLogItem : SecurityLogAuditEntry
    {
        public override SecurityLogEvent LogAction
        {
            get { return SecurityLogEvent.LoginFailure; }
        }

        public string UserName { protected get { return StringParam; } set { StringParam = value; } }
        public long UserID { set { this.UserId = value; } }

        protected override void OnBeforeSave()
        {
            DataObject.messagetext = FormatMessage();
            base.OnBeforeSave();
        }

        protected abstract string FormatMessage();
    }
}
