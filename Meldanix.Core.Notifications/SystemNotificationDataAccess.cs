/*
 * Reads and writes system notifications and their links to user groups for one data source. Plain
 * reads use WhereClause filters built from the Columns names, while the user and medical records
 * lookups use prebuilt static queries whose placeholder values are bound in order at execution.
 * LastQueriedNotificationId is fixed at construction and is an exclusive lower bound on
 * notification numbers for the list and per-user reads. Insert, Update and Delete each change the
 * notification row and its group links inside one transaction scope, handing link rows to the data
 * access that SystemNotificationXUserGroupDataAccessRegistry supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.Notifications
{
    internal class SystemNotificationDataAccess : DataAccessBase, ISystemNotificationDataAccess
    {
        /// <summary>
        /// Raw column names for the WhereClause-based methods; the static queries use the generated
        /// column constants instead.
        /// </summary>
        internal class Columns
        {
            internal const string MrSysNotifyNum = "mrsysnotifynum";
            internal const string StartDate = "startdate";
            internal const string EndDate = "enddate";
            internal const string NotificationText = "notificationtext";
            internal const string CreatorUserNum = "creatorusernum";
        }

        /// <summary>
        /// Exclusive lower bound on notification numbers; with the default of 0, reads return
        /// notifications numbered above 0.
        /// </summary>
        private long _lastQueriedNotificationId = 0;
        /// <summary>
        /// Placeholders bind in this order: user number, now for the start bound, now for the end
        /// bound, the empty time for an open end date, then the last queried number. Joining
        /// through both link tables yields one row per group the user shares with the notification,
        /// so a notification linked to two of the user's groups comes back twice; ordering by
        /// number keeps such rows adjacent, which the module's duplicate skipping depends on.
        /// </summary>
        private static IQuery _getActiveNotificationsForUser = Select.From<mrsysnotification>()
                .InnerJoin<usergsysnotification>().On.Column(mrsysnotification.Columns.MRSYSNOTIFYNUM).Equals.Column(usergsysnotification.Columns.MRSYSNOTIFYNUM)
                .InnerJoin<userxusergroup>().On.Column(usergsysnotification.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                .And.Column(mrsysnotification.Columns.STARTDATE).LessThanEquals.Value
                .And.BeginScope
                    .Column(mrsysnotification.Columns.ENDDATE).GreaterThanEquals.Value
                    .Or.Column(mrsysnotification.Columns.ENDDATE).Equals.Value
                .EndScope
                .And.Column(mrsysnotification.Columns.MRSYSNOTIFYNUM).GreaterThan.Value
                .OrderAscendingBy.Column(mrsysnotification.Columns.MRSYSNOTIFYNUM)
                .EndQuery;

        /// <summary>
        /// Groups with a medrecprivs row whose USERPRIVILEGE0 differs from the bound value, ordered
        /// by name; callers here bind 0L.
        /// </summary>
        private static IQuery _getMedicalRecordsUserGroupsQuery = Select.Columns(usergroup.Columns.USERGROUPNUM, usergroup.Columns.USERGROUPNAME)
            .From<usergroup>()
            .InnerJoin<medrecprivs>().On.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(medrecprivs.Columns.USERGROUPNUM)
            .Where.Column(medrecprivs.Columns.USERPRIVILEGE0).NotEquals.Value
            .OrderAscendingBy.Column(usergroup.Columns.USERGROUPNAME)
            .EndQuery;

        /// <summary>
        /// Same as the query above, narrowed to groups the user belongs to; values bind as the
        /// privilege value, then the user number.
        /// </summary>
        private static IQuery _getMedicalRecordsUserGroupsForUserQuery = Select.Columns(usergroup.Columns.USERGROUPNUM, usergroup.Columns.USERGROUPNAME)
            .From<usergroup>()
            .InnerJoin<medrecprivs>().On.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(medrecprivs.Columns.USERGROUPNUM)
            .InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergroup.Columns.USERGROUPNUM)
            .Where.Column(medrecprivs.Columns.USERPRIVILEGE0).NotEquals.Value
                .And.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .OrderAscendingBy.Column(usergroup.Columns.USERGROUPNAME)
            .EndQuery;

        internal SystemNotificationDataAccess(string datasourceName) : base(datasourceName)
        { }

        internal SystemNotificationDataAccess(string dataSourceName, long lastQueriedNotificationId)
            : base(dataSourceName)
        {
            _lastQueriedNotificationId = lastQueriedNotificationId;
        }

        public long LastQueriedNotificationId
        {
            get { return _lastQueriedNotificationId; }
        }

        public UserGroupList GetMedicalRecordsUserGroups()
        {
            // Binds 0L, so only groups whose USERPRIVILEGE0 is not 0 come back.
            var userGroups = _getMedicalRecordsUserGroupsQuery.ExecuteList(NewDataOperation(), 0L);

            var result = new UserGroupList();
            // Copies only the number and name onto each UserGroup; the result keeps the query's
            // name order.
            result.AddRange(userGroups.As<usergroup, UserGroup>((userGroup, medicalRecordUserGroup) =>
            {
                var dataObject = userGroup.GetDataObject<usergroup>();

                medicalRecordUserGroup.ID = dataObject.usergroupnum;
                medicalRecordUserGroup.Name = dataObject.usergroupname;
            }));
            return result;
        }

        //This is different from above method because it's returning MedicalRecords usergroups for a particular User.
        //showing newly added MedicalRecords notifications requires this logic,
        //otherwise a particular user (i.e.: physician) may have a MedicalRecordsUserGroup but get an ArgumentException when attempting to access the priv data.
        public UserGroupList GetMedicalRecordsUserGroupsForUser(long userID)
        {
            var userGroups = _getMedicalRecordsUserGroupsForUserQuery.ExecuteList(NewDataOperation(), 0L, userID);

            var result = new UserGroupList();
            result.AddRange(userGroups.As<usergroup, UserGroup>((userGroup, medicalRecordUserGroup) =>
            {
                var dataObject = userGroup.GetDataObject<usergroup>();

                medicalRecordUserGroup.ID = dataObject.usergroupnum;
                medicalRecordUserGroup.Name = dataObject.usergroupname;
            }));
            return result;
        }

        /// <summary>
        /// No date, group or client flag filter here; returns every notification numbered above
        /// LastQueriedNotificationId, and this method sets no ordering, so callers sort.
        /// </summary>
        public SystemNotificationList GetSystemNotificationList()
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Columns.MrSysNotifyNum, LastQueriedNotificationId, Operator.GreaterThan);
            return this.NewDataOperation().SelectList<SystemNotificationList>(whereClause);
        }

        public SystemNotification FromID(long mrsysnotifynum)
        {
            var whereClause = new WhereClause();
            whereClause.Add(Columns.MrSysNotifyNum, mrsysnotifynum);
            return this.NewDataOperation().Select<SystemNotification>(whereClause);
        }

        public SystemNotificationList GetActiveSystemNotificationsForUser(long userID)
        {
            //returns: aggregatedataobject(mrsysnotification)
            //          aggregatedataobject(usergsysnotification)
            //          aggregatedataobject(userxusergroup)
            var activeSystemNotificationResults = _getActiveNotificationsForUser
                .ExecuteList(NewDataOperation(), userID, DateTime.Now, DateTime.Now, Meldanix.BelviZaEmptyTime.Value, LastQueriedNotificationId);

            SystemNotificationList result = new SystemNotificationList();

            // Each aggregate row keeps only its mrsysnotification part, and repeated rows for the
            // same notification are kept, so the caller must remove duplicates. The date bounds
            // use this process's DateTime.Now, whereas the module's non-user filters compare
            // against data source time.
            foreach (AggregateDataObject systemnotificationresult in activeSystemNotificationResults)
            {
                var systemNotification = new SystemNotification(systemnotificationresult.GetDataObject<mrsysnotification>());

                result.Add(systemNotification);
            }
            return result;
        }

        /// <summary>
        /// Removes the notification row and then its group links in one transaction.
        /// DeleteAllForSystemNotificationID logs and swallows its own errors, so a failed link
        /// delete does not stop the commit; a failed row delete throws before the commit.
        /// </summary>
        public void Delete(SystemNotification notification)
        {
            using (var transaction = ObtainTransactionScope())
            {
                var whereClause = new WhereClause();
                whereClause.Add(Columns.MrSysNotifyNum, notification.NotificationNumber);
                NewDataOperation().Delete(notification, whereClause);
                DeleteAllForSystemNotificationID(notification.NotificationNumber);

                transaction.Commit();
            }
        }

        /// <summary>
        /// Inserts the notification first, so the link rows read NotificationNumber after that
        /// insert; an exception from either step leaves the scope without Commit.
        /// </summary>
        public void Insert(UserGroupList userGroups, SystemNotification notification)
        {
            using (var transaction = ObtainTransactionScope())
            {
                NewDataOperation().Insert(notification);
                InsertForSystemNotification(DataSourceName, userGroups, notification);

                transaction.Commit();
            }
        }

        /// <summary>
        /// Errors are logged and rethrown, so an enclosing transaction does not commit without the
        /// links that failed.
        /// </summary>
        public void InsertForSystemNotification(string dataSourceName, UserGroupList userGroups, SystemNotification notification)
        {
            try
            {
                var systemNotificationXUserGroup = SystemNotificationXUserGroupDataAccessRegistry.Instance.GetService().Create(dataSourceName);

                // One association object is reused for every group, with only UserGroupID changing
                // between Insert calls; an empty list writes no links, and a group listed twice is
                // inserted twice.
                SystemNotificationXUserGroup association = new SystemNotificationXUserGroup();
                association.SystemNotificationID = notification.NotificationNumber;
                foreach (var usergroup in userGroups)
                {
                    association.UserGroupID = usergroup.ID;
                    systemNotificationXUserGroup.Insert(association);
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                throw;
            }
        }

        /// <summary>
        /// Replaces the group set wholesale: every existing link is removed and the given list is
        /// inserted, so an empty list leaves the notification linked to no groups.
        /// </summary>
        public void Update(UserGroupList userGroups, SystemNotification notification)
        {
            using (var transaction = ObtainTransactionScope())
            {
                NewDataOperation().Update(notification);

                DeleteAllForSystemNotificationID(notification.NotificationNumber);
                InsertForSystemNotification(DataSourceName, userGroups, notification);

                transaction.Commit();
            }
        }

        /// <summary>
        /// Unlike InsertForSystemNotification, errors here are logged and not rethrown, so callers
        /// inside a transaction carry on as if the delete succeeded.
        /// </summary>
        public void DeleteAllForSystemNotificationID(long systemNotificationID)
        {
            try
            {
                var systemNotificationXUserGroup = SystemNotificationXUserGroupDataAccessRegistry.Instance.GetService().Create(DataSourceName);
                systemNotificationXUserGroup.DeleteAllForSystemNotificationID(systemNotificationID);
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
            }
        }
    }
}
