/*
 * Base for user configuration security entries: a User must be set, which Guard checks before any
 * message is formatted; FormatMessage then supplies the text.
 */
using Meldanix.Common;

namespace Meldanix.Core.Audit
{
    public abstract class UserConfigLogItem : SecurityLogAuditEntry
    {
        private User _user;
        public User User { get { return _user; } set { _user = value; } }

        protected override void OnBeforeSave()
        {
            Guard.VerifyArgumentNotNull(_user, "User object not set on logging object.");

            DataObject.messagetext = FormatMessage();
            base.OnBeforeSave();
        }

        protected abstract string FormatMessage();
    }
}
