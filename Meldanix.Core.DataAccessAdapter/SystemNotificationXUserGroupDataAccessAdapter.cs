/*
 * Gives access to the links between system notifications and user groups. The factory builds an
 * adapter from a data source name, creating the matching context itself, or from a context the
 * caller supplies. The adapter reads all links, or those for one notification, converting rows
 * under its data source name. It can also delete every link of a notification and insert one link
 * converted back to its row type.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Notifications;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    public class SystemNotificationXUserGroupDataAccessAdapterFactory : ISystemNotificationXUserGroupDataAccessFactory
    {
        public ISystemNotificationXUserGroupDataAccess Create(string datasourceName)
        {
            return Create(datasourceName, SystemNotificationXUserGroupContext.Create(datasourceName));
        }

        /// <summary>
        /// Lets a caller supply a ready context; the one-argument Create routes through this
        /// overload.
        /// </summary>
        public ISystemNotificationXUserGroupDataAccess Create(string datasourceName, ISystemNotificationXUserGroupContext context )
        {
            return new SystemNotificationXUserGroupDataAccessAdapter(datasourceName, context);
        }
    }
    public class SystemNotificationXUserGroupDataAccessAdapter : ISystemNotificationXUserGroupDataAccess
    {
        string _dataSourceName;
        ISystemNotificationXUserGroupContext _context;
        public SystemNotificationXUserGroupDataAccessAdapter(string dataSourceName, ISystemNotificationXUserGroupContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        public SystemNotificationXUserGroupList GetAllSystemNotificationXUserGroups()
        {
            return _context.GetAllUsergSysNotification().ConvertTo<usergsysnotification, SystemNotificationXUserGroupList>(_dataSourceName);
        }

        public SystemNotificationXUserGroupList GetSystemNotificationXUserGroups(long systemNotificationID)
        {
            return _context.GetUsergSysNotificationBySystemNotificationID(systemNotificationID).ConvertTo<usergsysnotification, SystemNotificationXUserGroupList>(_dataSourceName);
        }

        public void DeleteAllForSystemNotificationID(long systemNotificationID)
        {
            _context.DeleteUsergSysNotificationBySystemNotificationID(systemNotificationID);
        }

        /// <summary>
        /// Converts the domain object to its row type with As, then returns the context's insert
        /// result unchanged.
        /// </summary>
        public bool Insert(SystemNotificationXUserGroup usergsysnotification)
        {
            return _context.InsertUserGsysNotification(usergsysnotification.As<SystemNotificationXUserGroup, usergsysnotification>());
        }
    }
}
