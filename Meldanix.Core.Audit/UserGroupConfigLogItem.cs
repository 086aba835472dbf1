/*
 * The same pattern for user group changes: a UserGroup must be set, checked by Guard first, before
 * the subclass formats the message and the shared security save steps run.
 */
using Meldanix.Common;

namespace Meldanix.Core.Audit
{
    public abstract class UserGroupConfigLogItem : SecurityLogAuditEntry
    {
        private UserGroup _userGroup;
        public UserGroup UserGroup { get { return _userGroup; } set { _userGroup = value; } }

        protected override void OnBeforeSave()
        {
            Guard.VerifyArgumentNotNull(_userGroup, "UserGroup object not set on logging object.");

            DataObject.messagetext = FormatMessage();
            base.OnBeforeSave();
        }

        protected abstract string FormatMessage();
    }
}
