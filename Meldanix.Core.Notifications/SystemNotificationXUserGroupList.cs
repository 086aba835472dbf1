/*
 * FindForUserGroupID returns the first link whose group number matches; the module treats a null
 * result as the group not being linked.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Notifications
{
    public class SystemNotificationXUserGroupList : DataObjectList<SystemNotificationXUserGroup>
    {
        public SystemNotificationXUserGroup FindForUserGroupID(long userGroupID)
        {
            return this.Find(systemNotificationXUserGroup => systemNotificationXUserGroup.UserGroupID == userGroupID);
        }
    }
}
