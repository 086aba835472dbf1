using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Provides database access functionality for mrsysnotification, usergsysnotification and userxusergroup tables
    /// </summary>
    public class SystemNotificationContext : ISystemNotificationContext
    {
        /// <summary>
        /// Set once by the constructor; every query in this class runs against this context.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Internal so that callers obtain instances through the static Create overloads.
        /// </summary>
        internal SystemNotificationContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Get a new <c>ISystemNotificationContext</c>.
        /// </summary>
        /// <param name="dataSourceName">
        /// The data source name. The data source must exist.
        /// </param>
        /// <returns>The initialized <c>ISystemNotificationContext</c></returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="dataSourceName"/> is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If <paramref name="dataSourceName"/> is empty.
        /// </exception>
        /// <exception cref="DataSourceNotFoundException"/>
        public static ISystemNotificationContext Create(string dataSourceName)
        {
            // Builds a new DatabaseContext per call, so each returned instance holds its own
            // context and shares nothing with earlier ones.
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Get a new <c>ISystemNotificationContext</c>.
        /// </summary>
        /// <param name="context">The database context.</param>
        /// <returns>The initialized <c>ISystemNotificationContext</c></returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="context"/> is null.
        /// </exception>
        public static ISystemNotificationContext Create(DatabaseContext context)
        {
            // The same context object may be passed to several Create calls, so those instances
            // share one connection scope and any transaction begun on it.
            return new SystemNotificationContext(context);
        }

        /// <summary>
        /// Built once and shared by all instances. Its placeholders are bound by position in this
        /// order: user number, current time for the start check, current time for the end check,
        /// the value an open end date holds, then the last notification number already seen.
        /// </summary>
        private static IQuery _getActiveNotificationsForUser =
            Select.From<mrsysnotification>()
                .InnerJoin<usergsysnotification>()
                .On.Column(mrsysnotification.Columns.MRSYSNOTIFYNUM).Equals.Column(usergsysnotification.Columns.MRSYSNOTIFYNUM)
                .InnerJoin<userxusergroup>()
                .On.Column(usergsysnotification.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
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
        /// A group counts as a medical-records group only when its USERPRIVILEGE0 differs from this
        /// value, so groups holding exactly zero are left out.
        /// </summary>
        private const long userGroupMedRecPrivilegeValue = 0L;
        /// <summary>
        /// Returns only the group number and name, ordered by name, and takes no parameters. A
        /// group appears once for each matching medrecprivs row.
        /// </summary>
        private static IQuery _getMedicalRecordsUserGroupsQuery =
            Select.Columns(Schema.usergroup.Columns.USERGROUPNUM, Schema.usergroup.Columns.USERGROUPNAME)
                .From<usergroup>()
                .InnerJoin<medrecprivs>()
                .On.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(medrecprivs.Columns.USERGROUPNUM)
                .Where.Column(medrecprivs.Columns.USERPRIVILEGE0).NotEquals.ConstantValue(userGroupMedRecPrivilegeValue)
                .OrderAscendingBy.Column(usergroup.Columns.USERGROUPNAME)
            .EndQuery;

        /// <summary>Gets all the medical records user groups.</summary>
        /// <returns>The collection of user group <c>AggregateDataObjects</c></returns>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public IEnumerable<AggregateDataObject> GetMedicalRecordsUserGroups()
        {
            // Runs the shared static query. The sequence comes back as produced by Execute, with
            // no copy or materialization here.
            return _context.Execute(_getMedicalRecordsUserGroupsQuery);
        }

        /// <summary>
        /// Same privilege filter as the overall query, narrowed by a join on membership. The single
        /// placeholder is the user number, bound after the constant, which is not a placeholder.
        /// </summary>
        private static IQuery _getMedicalRecordsUserGroupsForUserQuery =
            Select.Columns(Schema.usergroup.Columns.USERGROUPNUM, Schema.usergroup.Columns.USERGROUPNAME)
                .From<usergroup>()
                .InnerJoin<medrecprivs>()
                .On.Column(Schema.usergroup.Columns.USERGROUPNUM).Equals.Column(Schema.medrecprivs.Columns.USERGROUPNUM)
                .InnerJoin<userxusergroup>()
                .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergroup.Columns.USERGROUPNUM)
                .Where.Column(medrecprivs.Columns.USERPRIVILEGE0).NotEquals.ConstantValue(userGroupMedRecPrivilegeValue)
                .And.Column(userxusergroup.Columns.USERNUM).Equals.Value
                .OrderAscendingBy.Column(Schema.usergroup.Columns.USERGROUPNAME)
            .EndQuery;

        /// <summary>Gets all the medical records user groups for a user.</summary>
        /// <param name="userID">The ID of the user.</param>
        /// <returns>The collection of user group <c>AggregateDataObjects</c></returns>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public IEnumerable<AggregateDataObject> GetMedicalRecordsUserGroupsForUser(long userID)
        {
            // A user in no qualifying group gets an empty sequence, not an exception from this
            // method.
            return _context.Execute(_getMedicalRecordsUserGroupsForUserQuery, userID);
        }

        /// <summary>
        /// Strictly greater than, so passing the last number already read returns only newer rows.
        /// Passing zero or a negative number returns every row whose number is positive or above
        /// it.
        /// </summary>
        private static IQuery _getSystemNotificationList =
            Select.Columns(mrsysnotification.Columns.All)
                .From<mrsysnotification>()
                .Where.Column(mrsysnotification.Columns.MRSYSNOTIFYNUM).GreaterThan.Value
            .EndQuery;

        /// <summary>Gets all system notifications after the last queried notification.</summary>
        /// <param name="lastQueriedNotificationId">The last queried notification.</param>
        /// <returns>The collection of <c>mrsysnotifications</c></returns>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public IEnumerable<mrsysnotification> GetSystemNotificationList(long lastQueriedNotificationId)
        {
            // The mapping is lazy, so GetDataObject runs per row only while the caller enumerates.
            return _context.Execute(_getSystemNotificationList, lastQueriedNotificationId)
                .Select(x => x.GetDataObject<mrsysnotification>());
        }

        /// <summary>
        /// Matches on the notification number only, so at most the rows sharing that number come
        /// back.
        /// </summary>
        private static IQuery _getFromID =
            Select.Columns(mrsysnotification.Columns.All)
                .From<mrsysnotification>()
                .Where.Column(mrsysnotification.Columns.MRSYSNOTIFYNUM).Equals.Value
            .EndQuery;

        /// <summary>Gets the system notification from his identifier.</summary>
        /// <param name="mrsysnotifynum">The <c>mrsysnotifynum</c></param>
        /// <returns>The <c>mrsysnotification</c></returns>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public mrsysnotification FromID(long mrsysnotifynum)
        {
            // Returns null when no row has the given number. If several match, only the first in
            // result order is returned.
            return _context.Execute(_getFromID, mrsysnotifynum)
                .Select(x => x.GetDataObject<mrsysnotification>())
                .FirstOrDefault();
        }

        /// <summary>Gets all the system notifications for a user.</summary>
        /// <param name="userID">The userID.</param>
        /// <param name="value">The date, to determine active notifications</param>
        /// <returns>The collection of live <c>AggregateDataObjects</c></returns>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public IEnumerable<AggregateDataObject> GetActiveSystemNotificationsForUser(
            long userID, DateTime value, long lastQueriedNotificationId)
        {
            // DateTime.UtcNow is read twice, so the start and end checks may see times a few ticks
            // apart. The notification's dates are compared against UTC.
            return _context.Execute(_getActiveNotificationsForUser, userID,
                DateTime.UtcNow, DateTime.UtcNow, value, lastQueriedNotificationId);
        }

        /// <summary>
        /// Deletes by key only. Rows in usergsysnotification that refer to the same number are not
        /// touched by this query.
        /// </summary>
        private static IModifierQuery _delete =
            Delete<mrsysnotification>.Where.Column(mrsysnotification.Columns.MRSYSNOTIFYNUM).Equals.Value
            .EndQuery;

        /// <summary>Deletes the specified notification.</summary>
        /// <param name="notification">The notification.</param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="notification"/> is null.
        /// </exception>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public void Delete(mrsysnotification notification)
        {
            // Dereferences notification before the query runs, so a null argument throws before
            // the database is reached.
            _context.Execute(_delete, notification.mrsysnotifynum);
        }

        /// <summary>Inserts the specified notification.</summary>
        /// <param name="notification">The notification.</param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="notification"/> is null.
        /// </exception>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public void Insert(mrsysnotification notification)
        {
            // The return value of Insert is discarded here, so callers cannot tell from this
            // method whether the object was serialized.
            _context.Insert(notification);
        }

        /// <summary>Updates the specified notification.</summary>
        /// <param name="notification">The notification.</param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="notification"/> is null.
        /// </exception>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public void Update(mrsysnotification notification)
        {
            _context.Update(notification);
        }

        /// <summary>Inserts the specified usergsys notification.</summary>
        /// <param name="usergsysNotifinum">The <c>usergsysnotification</c>.</param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="usergsysNotifinum"/> is null.
        /// </exception>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public void InsertForSystem(usergsysnotification usergsysNotifinum)
        {
            // Writes one group-to-notification link. Call it after the notification exists if the
            // caller relies on the number the link refers to.
            _context.Insert(usergsysNotifinum);
        }

        /// <summary>
        /// Begins a <c>DatabaseTransaction</c>
        /// </summary>
        /// <returns>The initialized <c>DatabaseTransaction</c></returns>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public DatabaseTransaction BeginTransaction()
        {
            // The transaction belongs to the shared context, so queries run through this instance
            // afterwards take part in it until it ends.
            return _context.BeginTransaction();
        }
    }
}
