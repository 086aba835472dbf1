/*
 * Typed list of SystemNotification objects returned by the data access and module.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Notifications
{
    public class SystemNotificationList : DataObjectList<SystemNotification>
    {
        public SystemNotificationList() : base() { }
    }
}
