/*
 * Declares access to the links between system notifications and user groups: read all links or
 * only those for one notification, delete all links for a notification, and insert one link.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ISystemNotificationXUserGroupContext
    {
        IEnumerable<usergsysnotification> GetAllUsergSysNotification();

        IEnumerable<usergsysnotification> GetUsergSysNotificationBySystemNotificationID(long systemNotificationID);

        long DeleteUsergSysNotificationBySystemNotificationID(long systemNotificationID);

        bool InsertUserGsysNotification(usergsysnotification userGsysNotification);
    }
}
