using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Provides database access functionality for the usergsysnotification table
    /// </summary>
    public class SystemNotificationXUserGroupContext : ISystemNotificationXUserGroupContext
    {
        /// <summary>
        /// Set once by the constructor; every call in this class runs against it.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Internal so that instances come from the static Create overloads.
        /// </summary>
        internal SystemNotificationXUserGroupContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Get a new <c>ISystemNotificationXUserGroupContext</c>.
        /// </summary>
        /// <param name="datasourceName">
        /// The data source name. The data source must exist.
        /// </param>
        /// <returns>The initialized <c>ISystemNotificationXUserGroupContext</c></returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="datasourceName"/> is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If <paramref name="datasourceName"/> is empty.
        /// </exception>
        /// <exception cref="DataSourceNotFoundException"/>
        public static ISystemNotificationXUserGroupContext Create(string datasourceName)
        {
            // Each call opens a fresh DatabaseContext, separate from the one used by
            // SystemNotificationContext. Work done here does not join a transaction begun there
            // unless the same context is passed to the other Create overload.
            return Create(new DatabaseContext(datasourceName));
        }

        /// <summary>
        /// Get a new <c>ISystemNotificationXUserGroupContext</c>.
        /// </summary>
        /// <param name="context">The database context.</param>
        /// <returns>The initialized <c>ISystemNotificationXUserGroupContext</c></returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="context"/> is null.
        /// </exception>
        public static ISystemNotificationXUserGroupContext Create(DatabaseContext context)
        {
            // Passing the context already used by a SystemNotificationContext lets link changes
            // and notification changes share one transaction.
            return new SystemNotificationXUserGroupContext(context);
        }

        /// <summary>
        /// Selects every link row with no filter or order, so the size of the result grows with the
        /// whole table.
        /// </summary>
        private static IQuery _getAllUsergSysNotification =
            Select.From<usergsysnotification>()
            .EndQuery;

        /// <summary>Gets all usergsysnotifications.</summary>
        /// <returns>The collection of usergsysnotifications</returns>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        public IEnumerable<usergsysnotification> GetAllUsergSysNotification()
        {
            // Lazy mapping. Each enumeration runs the query again.
            return _context.Execute(_getAllUsergSysNotification)
                .Select(x => x.GetDataObject<usergsysnotification>());
        }

        /// <summary>
        /// One placeholder, the notification number. Returns an empty sequence when no group is
        /// linked.
        /// </summary>
        private static IQuery _getUsergSysNotificationBySystemNotificationID =
            Select.From<usergsysnotification>()
            .Where.Column(usergsysnotification.Columns.MRSYSNOTIFYNUM).Equals.Value
            .EndQuery;

        /// <summary>Gets usergsysnotifications by system notification identifier.</summary>
        /// <param name="systemNotificationID">The system notification identifier.</param>
        /// <returns>The collection of <c>usergsysnotification</c></returns>
        /// <exception cref="DataSourceNotFoundException"/>
        /// <exception cref="QueryException"/>
        /// <exception cref="DatabaseException"/>
        public IEnumerable<usergsysnotification> GetUsergSysNotificationBySystemNotificationID(long systemNotificationID)
        {
            // The order of the returned links is not fixed by the query.
            return _context.Execute(_getUsergSysNotificationBySystemNotificationID, systemNotificationID)
                .Select(x => x.GetDataObject<usergsysnotification>());
        }

        /// <summary>
        /// Removes every group link for one notification in a single statement, which suits
        /// replacing a notification's audience before inserting the new links.
        /// </summary>
        private static IModifierQuery _deleteUsergSysNotificationBySystemNotificationID =
            Delete<usergsysnotification>.Where.Column(usergsysnotification.Columns.MRSYSNOTIFYNUM).Equals.Value
            .EndQuery;

        /// <summary>Deletes the usergsysnotification of the specified system notification.</summary>
        /// <param name="systemNotificationID">The system notification identifier.</param>
        /// <returns>The number of rows modified by the query.</returns>
        /// <exception cref="QueryException"/>
        /// <exception cref="DataSourceNotFoundException"/>
        public long DeleteUsergSysNotificationBySystemNotificationID(long systemNotificationID)
        {
            // Returns the number of rows removed. Zero means the notification had no links, and no
            // exception is raised for that.
            return _context.Execute(_deleteUsergSysNotificationBySystemNotificationID, systemNotificationID);
        }

        /// <summary>Inserts a new usergsysnotification.</summary>
        /// <param name="userGsysNotification">The user gsys notification.</param>
        /// <returns>True, if the usergsysnotification object was serialized during insert query operation.</returns>
        public bool InsertUserGsysNotification(usergsysnotification userGsysNotification)
        {
            // The result of Insert is passed through unchanged to the caller.
            return _context.Insert(userGsysNotification);
        }
    }
}
