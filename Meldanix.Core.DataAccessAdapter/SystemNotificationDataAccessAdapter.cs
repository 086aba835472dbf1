/*
 * Maps system notifications and their user-group links between a legacy data context and domain
 * objects. The factory builds an adapter either with a group-link service, or with a last-queried
 * ID that the list reads pass to the context. Reads fetch data objects from the context and
 * convert them with As, ConvertTo or the SystemNotification constructor. Delete, Insert and Update
 * each open a transaction on the context, change the notification row, then change its link rows
 * and commit last. Link rows are inserted through the context but deleted through the separate
 * service held in _sys.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Notifications;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using Meldanix.Logging;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Two overloads build the context from the data source name, and the other two take a ready
    /// context, which lets callers supply their own.
    /// </summary>
    public class SystemNotificationDataAccessAdapterFactory :
      ISystemNotificationDataAccessFactory
    {
        public ISystemNotificationDataAccess Create(string dataSourceName)
        {
            // This overload wires in the group-link service, which Delete and Update need to clear
            // links.
            return Create(dataSourceName, SystemNotificationContext.Create(dataSourceName), SystemNotificationXUserGroupDataAccessRegistry.Instance.GetService().Create(dataSourceName));
        }
        public ISystemNotificationDataAccess Create(string dataSourceName, long lastQueriedNotificationId)
        {
            // Adapters built this way have no group-link service, so deleting links through _sys
            // fails; that error is logged and swallowed.
            return Create(dataSourceName, lastQueriedNotificationId, SystemNotificationContext.Create(dataSourceName));
        }

        /// <summary>
        /// The parameter named SystemNotificationCache becomes the adapter's _sys; adapters built
        /// here keep a last-queried ID of 0.
        /// </summary>
        public ISystemNotificationDataAccess Create(string dataSourceName, ISystemNotificationContext context, ISystemNotificationXUserGroupDataAccess SystemNotificationCache)
        {
            return new SystemNotificationDataAccessAdapter(dataSourceName, context, SystemNotificationCache);
        }

        public ISystemNotificationDataAccess Create(string dataSourceName, long lastQueriedNotificationId, ISystemNotificationContext context)
        {
            return new SystemNotificationDataAccessAdapter(dataSourceName, lastQueriedNotificationId, context);
        }
    }
    public class SystemNotificationDataAccessAdapter :
        ISystemNotificationDataAccess
    {
        string _dataSourceName;
        ISystemNotificationContext _context;
        /// <summary>
        /// Used only for link deletion; link inserts go through _context instead.
        /// </summary>
        ISystemNotificationXUserGroupDataAccess _sys;
        private long _lastQueriedNotificationId;

        public SystemNotificationDataAccessAdapter(string dataSourceName, ISystemNotificationContext context, ISystemNotificationXUserGroupDataAccess sys)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _sys = sys;
        }

        /// <summary>
        /// _lastQueriedNotificationId limits list queries to notifications after this ID; the other
        /// constructor leaves it at 0.
        /// </summary>
        public SystemNotificationDataAccessAdapter(string dataSourceName, long lastQueriedNotificationId, ISystemNotificationContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _lastQueriedNotificationId = lastQueriedNotificationId;
        }

        /// <summary>
        /// Each data object is unwrapped to a usergroup, and usergroupnum and usergroupname become
        /// ID and Name on a new UserGroup; if the context yields no rows, an empty list is
        /// returned.
        /// </summary>
        public UserGroupList GetMedicalRecordsUserGroups()
        {
            var usergroups = _context.GetMedicalRecordsUserGroups();
            UserGroupList userGroupList = new UserGroupList();
            userGroupList.AddRange(usergroups.As<usergroup, UserGroup>((userGroup, medicalRecordUserGroup) =>
            {
                var theUserGroup = userGroup.GetDataObject<usergroup>();
                medicalRecordUserGroup.ID = theUserGroup.usergroupnum;
                medicalRecordUserGroup.Name = theUserGroup.usergroupname;
            }));
            return userGroupList;
        }

        /// <summary>
        /// Uses the same mapping as GetMedicalRecordsUserGroups, while the context narrows the rows
        /// to groups for userID.
        /// </summary>
        public UserGroupList GetMedicalRecordsUserGroupsForUser(long userID)
        {
            var usergroups = _context.GetMedicalRecordsUserGroupsForUser(userID);
            UserGroupList userGroupList = new UserGroupList();
            userGroupList.AddRange(usergroups.As<usergroup, UserGroup>((userGroup, medicalRecordUserGroup) =>
            {
                var theUserGroup = userGroup.GetDataObject<usergroup>();
                medicalRecordUserGroup.ID = theUserGroup.usergroupnum;
                medicalRecordUserGroup.Name = theUserGroup.usergroupname;
            }));
            return userGroupList;
        }

        public SystemNotificationList GetSystemNotificationList()
        {
            // Filtering by the last-queried ID happens in the context; only the conversion of the
            // whole list happens here.
            return _context.GetSystemNotificationList(_lastQueriedNotificationId).ConvertTo<mrsysnotification, SystemNotificationList>(_dataSourceName);
        }

        public SystemNotification FromID(long mrsysnotifynum)
        {
            var systemNotification = _context.FromID(mrsysnotifynum);
            // A missing row gives null instead of reaching ConvertTo, so callers must check for
            // null.
            if (systemNotification == null)
            {
                return null;
            }
            return systemNotification.ConvertTo<mrsysnotification, SystemNotification>(_dataSourceName);
        }

        public SystemNotificationList GetActiveSystemNotificationsForUser(long userID)
        {
            // The time passed as "now" is the product's empty-time value, not the clock.
            DateTime now = Meldanix.BelviZaEmptyTime.Value;
            var dataObjects = _context.GetActiveSystemNotificationsForUser(userID, now, _lastQueriedNotificationId);
            SystemNotificationList systemNotifications = new SystemNotificationList();
            // Unlike GetSystemNotificationList, each row is wrapped through the SystemNotification
            // constructor, and the data source name is not passed.
            foreach (var d in dataObjects)
            {
                var systemNotification = new SystemNotification(d.GetDataObject<mrsysnotification>());
                systemNotifications.Add(systemNotification);
            }
            return systemNotifications;
        }

        public void Delete(SystemNotification notification)
        {
            using (var transaction = _context.BeginTransaction())
            {
                // The domain notification is converted back into a data object so the context can
                // delete the matching row.
                _context.Delete(notification.As<SystemNotification, mrsysnotification>());
                // Link deletion goes through a separate service, and its errors are logged, so the
                // commit can still happen with the links left in place.
                DeleteAllForSystemNotificationID(notification.NotificationNumber, _sys);
                // Commit is reached only if the notification delete does not throw, because link
                // deletion never throws.
                transaction.Commit();
            }
        }

        public void Insert(UserGroupList userGroups, SystemNotification notification)
        {
            using (var transaction = _context.BeginTransaction())
            {
                _context.Insert(notification.As<SystemNotification, mrsysnotification>());
                // Links are written after the notification row so that NotificationNumber is
                // available for them.
                InsertForSystemNotification(_dataSourceName, userGroups, notification);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Being public, this can also run outside the adapter's transactions, and an empty
        /// userGroups list inserts nothing.
        /// </summary>
        public void InsertForSystemNotification(string dataSourceName, UserGroupList userGroups, SystemNotification notification)
        {
            try
            {
                // A single link object is reused for every group, with only UserGroupID changing,
                // and each pass is converted and inserted separately.
                var sysnotificationXUserGroup = new SystemNotificationXUserGroup();
                sysnotificationXUserGroup.SystemNotificationID = notification.NotificationNumber;

                foreach (UserGroup group in userGroups)
                {
                    sysnotificationXUserGroup.UserGroupID = group.ID;
                    // For notification 42 and groups with IDs 3 and 7, two rows are converted and
                    // inserted, for (42, 3) and then (42, 7).
                    var userGroupXSysNotification = sysnotificationXUserGroup.As<SystemNotificationXUserGroup, usergsysnotification>();
                    _context.InsertForSystem(userGroupXSysNotification);
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                // Rethrowing after logging lets Insert and Update leave the using block without
                // reaching Commit.
                throw;
            }
        }

        public void Update(UserGroupList userGroups, SystemNotification notification)
        {
            using (var transaction = _context.BeginTransaction())
            {
                _context.Update(notification.As<SystemNotification, mrsysnotification>());
                // Existing links are replaced wholesale, with all removed before the new list is
                // inserted.
                DeleteAllForSystemNotificationID(notification.NotificationNumber);
                // If an insert here throws, the update and link removal above stay uncommitted
                // when the transaction is disposed.
                InsertForSystemNotification(_dataSourceName, userGroups, notification);
                transaction.Commit();
            }
        }

        public void DeleteAllForSystemNotificationID(long systemNotificationID)
        {
            // Uses the service stored at construction, which the ID-based constructor never sets.
            DeleteAllForSystemNotificationID(systemNotificationID, _sys);
        }

        /// <summary>
        /// The service is passed in so that a caller can use one other than the stored _sys.
        /// </summary>
        public void DeleteAllForSystemNotificationID(long systemNotificationID, ISystemNotificationXUserGroupDataAccess sys)
        {
            try
            {
                sys.DeleteAllForSystemNotificationID(systemNotificationID);
            }
            catch (Exception e)
            {
                // The exception is logged but not rethrown, so the caller carries on as if the
                // links were removed.
                ErrorViewerWriter.Write(e, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }
    }
}
