/*
 * Business layer for system notifications against one session's data source. Most calls ask the
 * registry for a fresh data access object, passing the last queried notification number where
 * reads are incremental. The rows are then filtered by client flags, time window or duplicate user
 * group rows, and list results are sorted so the latest start date comes first. Group lookups
 * intersect the medical records groups with a notification's link rows and cache the answer for
 * the last notification asked for. Insert and Update log and rethrow failures, while Delete only
 * logs them.
 */
using Meldanix.Common.Core.API;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using System.Collections.Generic;

namespace Meldanix.Core.Notifications
{
    public class SystemNotificationModule
    {
        /// <summary>
        /// Supplies the data source name for every call and the user number for
        /// GetActiveSystemNotificationsForClientAndCurrentUser.
        /// </summary>
        private ICommonSession _session;
        private UserGroupList _userGroups = null;
        /// <summary>
        /// Cache key for _userGroups; null until the first lookup.
        /// </summary>
        private long? _userGroupsNotificationNumber = null;

        public SystemNotificationModule(ICommonSession session)
        {
            _session = session;
        }

        /// <summary>
        /// The result is cached for the last notification asked for; a call for a different
        /// notification loads its own groups.
        /// </summary>
        public UserGroupList GetUserGroups(SystemNotification systemNotification)
        {
            // Repeated calls with the same notification number return the same list object without
            // re-reading the links.
            if (_userGroups == null || _userGroupsNotificationNumber != systemNotification.NotificationNumber)
            {
                _userGroups = getAssignedUserGroups(systemNotification);
                _userGroupsNotificationNumber = systemNotification.NotificationNumber;
            }
            return _userGroups;
        }

        /// <summary>
        /// Every medical records group, meaning each group with a medrecprivs row whose
        /// USERPRIVILEGE0 is not 0, ordered by name, regardless of any notification.
        /// </summary>
        public UserGroupList GetUserGroups()
        {
            var systemNotificationDataAccess = SystemNotificationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);
            var userGroups = systemNotificationDataAccess.GetMedicalRecordsUserGroups();

            return userGroups;
        }

        //This is different from above method because it's returning MedicalRecords usergroups for a particular User.
        //showing newly added MedicalRecords notifications requires this logic,
        //otherwise a particular user (i.e.: physician) may have a MedicalRecordsUserGroup but get an ArgumentException when attempting to access the priv data.
        public UserGroupList GetMedicalRecordsUserGroupsForUser(long userID)
        {
            var systemNotificationDataAccess = SystemNotificationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);
            var userGroups = systemNotificationDataAccess.GetMedicalRecordsUserGroupsForUser(userID);

            return userGroups;
        }

        /// <summary>
        /// Keeps each medical records group that has a link row for this notification, in group
        /// name order; a linked group with no qualifying medrecprivs row is left out. Example:
        /// medical records groups A, B and C with links to B and D give just B.
        /// </summary>
        private UserGroupList getAssignedUserGroups(SystemNotification systemNotification)
        {
            var systemNotificationDataAccess = SystemNotificationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);
            var userGroups = systemNotificationDataAccess.GetMedicalRecordsUserGroups();
            var userGroupsXSystemNotification = GetSystemNotificationXUserGroups(systemNotification.NotificationNumber);
            var userGroupsToAssign = new UserGroupList();
            foreach (var group in userGroups)
            {
                if (userGroupsXSystemNotification.FindForUserGroupID(group.ID) != null)
                {
                    userGroupsToAssign.Add(group);
                }
            }
            return userGroupsToAssign;
        }

        /// <summary>
        /// Passing the number of the newest notification already seen returns only newer ones; the
        /// default 0 returns all numbered above 0, sorted with the latest start date first.
        /// </summary>
        public SystemNotificationList GetAllSystemNotifications(long lastQueriedNotificationNum = 0)
        {
            var systemNotificationDataAccess = SystemNotificationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName, lastQueriedNotificationNum);

            //only returns SystemNotifications with a MrSysNotifyNum greater than the lastQueriedNotificationNum
            var systemNotifications = systemNotificationDataAccess.GetSystemNotificationList();

            systemNotifications.Sort(new SystemNotificationComparer());

            return systemNotifications;
        }

        public SystemNotificationList GetActiveSystemNotifications(long lastQueriedNotificationNum = 0)
        {
            var systemNotifications = GetAllSystemNotifications(lastQueriedNotificationNum);

            SystemNotificationList activeSystemNotifications = new SystemNotificationList();

            foreach (SystemNotification systemNotification in systemNotifications)
            {
                // Kept when unflagged (0) or HSP_WEB is set, the start date is not after data
                // source time, and the notification is permanent or its end date is not before
                // that time. Data source time is read anew for each check. Example: flags 0, start
                // an hour ago and end tomorrow is kept; the same with start tomorrow is dropped.
                if ((systemNotification.ClientFlags == 0
                    || Meldanix.Common.FlagUtility.IsFlagSet(systemNotification.ClientFlags, Common.Core.SystemNotificationClientFlag.HSP_WEB))
                    /* Must check for events in the past or immediately occurring */
                    && DataSource.GetDataSourceTime(_session.DataSourceName) >= systemNotification.StartDate
                    /*event is permanent or occurring now or in the future */
                    && (systemNotification.Permanent || DataSource.GetDataSourceTime(_session.DataSourceName) <= systemNotification.EndDate))
                {
                    activeSystemNotifications.Add(systemNotification);
                }
            }
            activeSystemNotifications.Sort(new SystemNotificationComparer());

            return activeSystemNotifications;
        }

        public SystemNotificationList GetActiveClientNotifications(Meldanix.Common.Core.SystemNotificationClientFlag flag, long lastQueriedNotificationNum = 0)
        {
            var systemNotifications = GetAllSystemNotifications(lastQueriedNotificationNum);

            SystemNotificationList activeSystemNotifications = new SystemNotificationList();

            foreach (SystemNotification systemNotification in systemNotifications)
            {
                // The second if has no braces of its own and is the whole body of the first, so
                // the add needs both tests: IsFlagSet with a start date not after data source
                // time, and then permanence or an end date not before that time.
                if (IsFlagSet(systemNotification.ClientFlags, flag)
                    /* Must check for events in the past or immediately occurring */
                    && DataSource.GetDataSourceTime(_session.DataSourceName) >= systemNotification.StartDate)
                    /*event is permanent or occurring now or in the future */
                    if (systemNotification.Permanent || DataSource.GetDataSourceTime(_session.DataSourceName) <= systemNotification.EndDate)
                {
                    activeSystemNotifications.Add(systemNotification);
                }
            }
            activeSystemNotifications.Sort(new SystemNotificationComparer());

            return activeSystemNotifications;
        }

        /// <summary>
        /// Date and group filtering happen in the query, which joins through group membership, so a
        /// notification reaches this loop once per matching group of the user; only the client flag
        /// filter and duplicate skipping run here. userID is used as given, not taken from the
        /// session.
        /// </summary>
        public SystemNotificationList GetActiveSystemNotificationsForCurrentUser(long userID, long lastQueriedNotificationNum = 0)
        {

            var systemNotificationDataAccess = SystemNotificationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName, lastQueriedNotificationNum);
            //OrderByColumn mrsysnotifynum Ascending should return the multiple associations for the same SystemNotification when applicable by default
            var systemNotifications = systemNotificationDataAccess.GetActiveSystemNotificationsForUser(userID);

            SystemNotificationList filteredSystemNotifications = new SystemNotificationList();

            // Prevent duplicate entries in SystemNotificationList by ensuring that the currently-processed SystemNotification does not already exist due to multi-user group assignment
            long prevSystemNotificationNum = 0;

            foreach (SystemNotification systemNotification in systemNotifications)
            {
                //only return MedicalRecords items to the HSP (0x0080) OR all clients (0x0, which is set here if the ClientFlags was not set in WebAccess)
                if ((systemNotification.ClientFlags == 0 || Meldanix.Common.FlagUtility.IsFlagSet(systemNotification.ClientFlags, Common.Core.SystemNotificationClientFlag.HSP_WEB))
                    && systemNotification.NotificationNumber != prevSystemNotificationNum)
                {
                    filteredSystemNotifications.Add(systemNotification);
                }

                // Updated for every row, matched or not, so all adjacent rows for one number after
                // the first are skipped. Example: numbers 5, 5, 7 yield 5 and 7. A repeat that is
                // not adjacent would be added again, which is why the query's number ordering
                // matters.
                prevSystemNotificationNum = systemNotification.NotificationNumber;
            }

            // Sorting happens only after duplicates are removed, since sorting by start date first
            // could split rows with the same number and break the adjacency check.
            filteredSystemNotifications.Sort(new SystemNotificationComparer());
            return filteredSystemNotifications;
        }

        /// <summary>
        /// Same as GetActiveSystemNotificationsForCurrentUser, but the user comes from the session
        /// and the client test is IsFlagSet with the given flag.
        /// </summary>
        public SystemNotificationList GetActiveSystemNotificationsForClientAndCurrentUser(Meldanix.Common.Core.SystemNotificationClientFlag flag, long lastQueriedNotificationNum = 0)
        {

            var systemNotificationDataAccess = SystemNotificationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName, lastQueriedNotificationNum);
            //OrderByColumn mrsysnotifynum Ascending should return the multiple associations for the same SystemNotification when applicable by default
            var systemNotifications = systemNotificationDataAccess.GetActiveSystemNotificationsForUser(_session.UserID);

            SystemNotificationList filteredSystemNotifications = new SystemNotificationList();

            // Prevent duplicate entries in SystemNotificationList by ensuring that the currently-processed SystemNotification does not already exist due to multi-user group assignment
            long prevSystemNotificationNum = 0;

            foreach (SystemNotification systemNotification in systemNotifications)
            {
                if (IsFlagSet(systemNotification.ClientFlags, flag)
                    && systemNotification.NotificationNumber != prevSystemNotificationNum)
                {
                    filteredSystemNotifications.Add(systemNotification);
                }

                prevSystemNotificationNum = systemNotification.NotificationNumber;
            }

            filteredSystemNotifications.Sort(new SystemNotificationComparer());
            return filteredSystemNotifications;
        }

        /// <summary>
        /// NONE and HSP_WEB share the rule that unflagged notifications (bitField 0) count as
        /// theirs; any other flag needs its own bit set. Example: bitField 0 matches HSP_WEB but
        /// not another client flag.
        /// </summary>
        private static bool IsFlagSet(long bitField, Meldanix.Common.Core.SystemNotificationClientFlag flag)
        {
            if (flag == Meldanix.Common.Core.SystemNotificationClientFlag.NONE
                || flag == Meldanix.Common.Core.SystemNotificationClientFlag.HSP_WEB)
            {
                return bitField == 0
                    || Meldanix.Common.FlagUtility.IsFlagSet(bitField, Common.Core.SystemNotificationClientFlag.HSP_WEB);
            }
            else
            {
                return Meldanix.Common.FlagUtility.IsFlagSet(bitField, flag);
            }
        }

        /// <summary>
        /// Failures are logged and swallowed, so callers get no sign that the delete did not
        /// happen.
        /// </summary>
        public void Delete(SystemNotification systemNotification)
        {
            try
            {
                var systemNotificationDataAccess = SystemNotificationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);
                systemNotificationDataAccess.Delete(systemNotification);
            }
            catch (System.Exception webEx)
            {
                ErrorViewerWriter.Write(webEx);
            }
        }

        /// <summary>
        /// Logs and rethrows, so the caller sees the failure after the data access transaction has
        /// been left without a commit.
        /// </summary>
        public void Insert(UserGroupList userGroups, SystemNotification systemNotification)
        {
            try
            {
                var systemNotificationDataAccess = SystemNotificationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);
                systemNotificationDataAccess.Insert(userGroups, systemNotification);
            }
            catch (System.Exception webEx)
            {
                ErrorViewerWriter.Write(webEx);
                throw;
            }
        }

        public void Update(UserGroupList userGroups, SystemNotification systemNotification)
        {
            try
            {
                var systemNotificationDataAccess = SystemNotificationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);
                systemNotificationDataAccess.Update(userGroups, systemNotification);
            }
            catch (System.Exception webEx)
            {
                ErrorViewerWriter.Write(webEx);
                throw;
            }
        }

        public SystemNotificationXUserGroupList GetAllSystemNotificationXUserGroups()
        {
            var systemNotificationXUserGroupDataAccess = SystemNotificationXUserGroupDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);

            return systemNotificationXUserGroupDataAccess.GetAllSystemNotificationXUserGroups();
        }

        public SystemNotificationXUserGroupList GetSystemNotificationXUserGroups(long systemNotificationID)
        {
            var systemNotificationXUserGroupDataAccess = SystemNotificationXUserGroupDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);

            return systemNotificationXUserGroupDataAccess.GetSystemNotificationXUserGroups(systemNotificationID);
        }

        /// <summary>
        /// Returns an empty string when User.FromID finds no user for the creator number.
        /// </summary>
        public string GetCreatorNameFromID(SystemNotification notification)
        {
            var user = User.FromID(_session.DataSourceName, notification.CreatorID);

            if (user != null)
            {
                return user.DisplayName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Looks up a translation keyed by the notification number under the SystemNotification
        /// configuration item type; if there is none, the stored text is returned.
        /// </summary>
        public string GetSystemNotificationTextLocalized(SystemNotification notification)
        {
            var schemaTranslation = LocalizedConfigItem.GetLocalizedName(_session.DataSourceName, Meldanix.ConfigurationItemType.SystemNotification, notification.NotificationNumber);

            if (schemaTranslation == null)
            {
                return notification.NotificationText;
            }
            return schemaTranslation.TranslatedValue;
        }

        private class SystemNotificationComparer : IComparer<SystemNotification>
        {
            #region IComparer<SystemNotification> Members

            /// <summary>
            /// Negating CompareTo puts later start dates first; DateTime.CompareTo yields -1, 0 or
            /// 1, so negation cannot overflow. Equal start dates compare as 0, so their relative
            /// order is left to the sort.
            /// </summary>
            int IComparer<SystemNotification>.Compare(SystemNotification x, SystemNotification y)
            {
                //dates sorted descending..
                return -x.StartDate.CompareTo(y.StartDate);
            }

            #endregion IComparer<SystemNotification> Members
        }
    }
}
