/*
 * Link row tying one system notification number to one user group number; Update and Delete
 * replace or remove these rows per notification.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Notifications
{
    public class SystemNotificationXUserGroup : DataObjectContainer<usergsysnotification>
    {
        public long SystemNotificationID
        {
            get { return this.dataObject.mrsysnotifynum; }
            set { this.dataObject.mrsysnotifynum = value; }
        }

        public long UserGroupID
        {
            get { return this.dataObject.usergroupnum; }
            set { this.dataObject.usergroupnum = value; }
        }
    }
}
