using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Notifications
{
    /// <summary>
    /// A factory responsible for creating instances of <see cref="ISystemNotificationXUserGroupDataAccess"/>.
    /// </summary>
    class SystemNotificationXUserGroupDataAccessFactory : ISystemNotificationXUserGroupDataAccessFactory
    {
        /// <summary>
        /// Creates and initializes an ISystemNotificationXUserGroupDataAccess using the datasource name.
        /// </summary>
        public ISystemNotificationXUserGroupDataAccess Create(string datasourceName)
        {
            // Every call builds a new data access object bound to the given datasource name;
            // nothing is cached or shared between calls.
            return new SystemNotificationXUserGroupDataAccess(datasourceName);
        }
    }

    /// <summary>
    /// Provides DataAccess methods for the UserGSysNotification table.
    /// </summary>
    public class SystemNotificationXUserGroupDataAccess : DataAccessBase, ISystemNotificationXUserGroupDataAccess
    {
        private Session _session;

        /// <summary>
        /// Initializes an instance of SystemNotificationXUserGroupDataAccess with the specified datasource name.
        /// </summary>
        /// <param name="datasourceName">The Meldanix Document Access DataSource Name.</param>
        public SystemNotificationXUserGroupDataAccess(string datasourceName)
            : base(datasourceName)
        {

        }

        /// <summary>
        /// Gets the session.
        /// </summary>
        protected Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Retrieves a collection of all SystemNotificationXUserGroup objects.
        /// </summary>
        /// <returns>A collection of SystemNotificationXUserGroup objects.</returns>
        public SystemNotificationXUserGroupList GetAllSystemNotificationXUserGroups()
        {
            //returns a list of notifications XREF usergroups
            return NewDataOperation().SelectList<SystemNotificationXUserGroupList>();
        }

        /// <summary>
        /// Retrieves a collection of SystemNotificationXUserGroups that
        /// are associated with a specified systemNotificationID.
        /// </summary>
        /// <param name="systemNotificationID">The systemNotificationID identifier.</param>
        public SystemNotificationXUserGroupList GetSystemNotificationXUserGroups(long systemNotificationID)
        {
            // Filters on the notification number column, so only the group links for this one
            // notification are returned.
            WhereClause where = new WhereClause();
            where.Add(usergsysnotification.Columns.MRSYSNOTIFYNUM, systemNotificationID);
            return NewDataOperation().SelectList<SystemNotificationXUserGroupList>(where);
        }

        /// <summary>
        /// Deletes all SystemNotificationXUserGroups in the system that are associated systemNotificationID.
        /// </summary>
        /// <param name="systemNotificationID">The systemNotificationID of the SystemNotification record.</param>
        public void DeleteAllForSystemNotificationID(long systemNotificationID)
        {
            // The filter limits the delete to rows for this notification number. To replace a
            // notification's groups, run this delete before inserting the new rows, or old and new
            // links will exist side by side.
            WhereClause where = new WhereClause();
            where.Add(usergsysnotification.Columns.MRSYSNOTIFYNUM, systemNotificationID);
            // All matching rows go in one delete operation rather than one per group link.
            NewDataOperation().Delete<SystemNotificationXUserGroup>(where);
        }

        /// <summary>
        /// Adds a new SystemNotificationXUserGroup to the UserGSysNotification table.
        /// </summary>
        /// <param name="usergsysnotification">The usergsysnotification.</param>
        public bool Insert(SystemNotificationXUserGroup usergsysnotification)
        {
            // Inserts a notfication XREF object into the Document Access datasource
           return base.Insert<SystemNotificationXUserGroup>(usergsysnotification);
        }
    }
}
