/*
 * Declares data access for system notifications: listing them after a last-queried ID, loading one
 * by number, fetching the active ones for a user and looking up user groups. It also covers
 * insert, update and delete, and BeginTransaction returns a DatabaseTransaction.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ISystemNotificationContext
    {
        IEnumerable<AggregateDataObject> GetMedicalRecordsUserGroups();

        IEnumerable<AggregateDataObject> GetMedicalRecordsUserGroupsForUser(long userID);

        IEnumerable<mrsysnotification> GetSystemNotificationList(long lastQueriedNotificationId);

        mrsysnotification FromID(long mrsysnotifynum);

        IEnumerable<AggregateDataObject> GetActiveSystemNotificationsForUser(long userID, System.DateTime value, long lastQueriedNotificationId);

        /// <summary>
        /// Delete, Insert and Update return void, so they give no count or success flag.
        /// </summary>
        void Delete(mrsysnotification notification);

        void Insert(mrsysnotification notification);

        void Update(mrsysnotification notification);

        void InsertForSystem(usergsysnotification usergsysNotifinum);

        DatabaseTransaction BeginTransaction();
    }
}
