/*
 * Wraps a stored role record and handles role membership. All roles of a data source are loaded
 * through workflow data access and obtained through CoreUtility under CacheKey.Role. Lookups by ID
 * and per-user role lists resolve against that collection, skipping IDs it does not contain.
 * Adding or removing a user goes straight to workflow data access and writes a configuration log
 * entry that names the role. Roles can also be written out as elements holding only ID and name.
 */
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using Meldanix.Localization;

namespace Meldanix.Core
{
    [ElementClass(ElementSerialization.Dynamic)]
    public class Role : CoreDataObjectContainerDataSourceBased<rolestable>, Meldanix.IRole
    {
        #region Constructors

        /// <summary>
        /// Obsolete with error set, so calling it from source fails to compile.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public Role()
        {
        }

        /// <summary>
        /// Builds a role around an already loaded record for the given data source.
        /// </summary>
        internal Role(String dsn, rolestable rt)
        {
            this.DataSourceName = dsn;
            dataObject = rt;
        }

        #endregion
        #region Properties
        public long ID { get { return this.dataObject.rolenum; } }
        public string Name { get { return this.dataObject.rolename; } }
        /// <summary>
        /// The localized name is the stored name unchanged.
        /// </summary>
        public string NameLocalized { get { return this.Name; } }
        #endregion

        public enum RoleType
        {
            Member = 0,
            None = 1,
            User = 2,
        }

        #region Static Methods
        public static Meldanix.IRole FromID(string datasource, long roleID)
        {            
            // Resolves against the loaded role collection rather than querying the role by ID.
            return GetRoles(datasource).Find(roleID);
        }

        public static Meldanix.ICoreObjectList<Meldanix.IRole> GetRoles(string datasource)
        {
            // A new loader delegate wrapping loadRoles is built on each call;
            // GetDatasourceCollection decides when to invoke it.
            return CoreUtility.GetDatasourceCollection<Meldanix.ICoreObjectList<Meldanix.IRole>>
                (datasource, new DatasourceLoader<Meldanix.ICoreObjectList<Meldanix.IRole>>(
                (dsn) =>
                    {
                        return loadRoles(dsn);
                    }
                ),
                CacheKey.Role);
        }

        private static Meldanix.ICoreObjectList<Meldanix.IRole> loadRoles(string datasourceName)
        {
            var wfDataAccess = new WorkflowDataAccess(datasourceName);
            return wfDataAccess.GetAllRoles();
        }

        public static Meldanix.ICoreObjectList<Meldanix.IRole> GetRolesForUserId(string datasourcename, long userid)
        {
            WorkflowDataAccess wfa = new WorkflowDataAccess(datasourcename);
            var roles = GetRoles(datasourcename);
            List<long> roleIds;
            var rl = new Common.Core.CoreObjectList<Meldanix.IRole>();
            // An unsuccessful lookup leaves the list empty; role IDs missing from the collection
            // are skipped, so IDs 4 and 9 with only role 4 loaded give one role.
            if (wfa.GetRolesForUser(userid, out roleIds))
                rl.AddRange(roleIds.Select(roleId => roles.Find(roleId)).Where(r => r != null));
            return rl;
        }
        #endregion

        #region Public Methods
        public Meldanix.ICoreObjectList<Meldanix.IUser> GetUsers()
        {
            WorkflowDataAccess wfa = new WorkflowDataAccess(DataSourceName);
            var users = User.GetUsers(DataSourceName);
            List<long> userIds;
            var rl = new Common.Core.CoreObjectList<Meldanix.IUser>();
            // Same pattern as GetRolesForUserId: member IDs are resolved against the data source's
            // user list and unknown IDs are dropped.
            if (wfa.GetUsersInRole(this.ID, out userIds))
                rl.AddRange(userIds.Select(userId => users.Find(userId)).Where(u => u != null));
            return rl;
        }

        public Meldanix.ICoreObjectList<Meldanix.IUserInfo> GetUsersInfo()
        {
            WorkflowDataAccess wfa = new WorkflowDataAccess(DataSourceName);
            // Resolves against cached user info instead of full user objects.
            var userInfos = CachedUserInfoProvider.GetCachedUserInfo(DataSourceName);
            List<long> userIds;
            var rl = new Common.Core.CoreObjectList<Meldanix.IUserInfo>();
            if (wfa.GetUsersInRole(this.ID, out userIds))
                rl.AddRange(userIds.Select(userId => userInfos.Find(userId)).Where(u => u != null));
            return rl;
        }

        public bool AddUser(Session session, long userID)
        {
            var wfa = new WorkflowDataAccess(DataSourceName);

            // Returns false without writing or logging when the user already has the role, so a
            // repeated add inserts no second row.
            if (wfa.IsUserInRole(userID, ID))
                return false;

            var users = new userxrole();
            users.usernum = userID;
            users.rolenum = this.ID;
            users.flags = (long)0;
            wfa.Insert(users);
            LogUserAddedToRole(session, userID);
            return true;
        }

        public void RemoveUser(Session session, long userID)
        {
            var wfa = new WorkflowDataAccess(DataSourceName);
            // The removal is logged whatever RemoveUserFromRole did.
            wfa.RemoveUserFromRole(userID, ID);
            LogUserRemovedFromRole(session, userID);
        }

        public bool IsUserInRole(long userID)
        {
            var wfa = new WorkflowDataAccess(DataSourceName);
            return wfa.IsUserInRole(userID, ID);
        }

        internal void LogUserAddedToRole(Session session, long userID)
        {
            var configLogItem = new RoleLogConfigItem();
            configLogItem.DataSourceName = DataSourceName;
            configLogItem.Session = session;
            configLogItem.UserID = session.User.ID;
            configLogItem.Name = Name;
            configLogItem.LogAction = ConfigLogEvent.RoleUserAdded;
            // UserID maps to ExtraInfo2 and RoleID to ExtraInfo1, so the saved entry holds the
            // affected user and the role number.
            configLogItem.UserID = userID;
            configLogItem.RoleID = ID;
            configLogItem.Save();
        }

        internal void LogUserRemovedFromRole(Session session, long userID)
        {
            var configLogItem = new RoleLogConfigItem();
            configLogItem.DataSourceName = DataSourceName;
            configLogItem.Session = session;
            configLogItem.UserID = session.User.ID;
            configLogItem.Name = Name;
            configLogItem.LogAction = ConfigLogEvent.RoleUserRemoved;
            configLogItem.UserID = userID;
            configLogItem.RoleID = ID;
            configLogItem.Save();
        }

        /// <summary>
        /// Each item is cast to Role before serializing, so every item must be a Role; any other
        /// IRole implementation throws on the cast.
        /// </summary>
        public static ElementList Serialize(IEnumerable<Meldanix.IRole> roles, string name)
        {
            var eList = new ElementList(name);
            foreach (var role in roles)
            {
                var e = Serialize((Role) role);
                eList.AddFast(e);
            }
            return eList;
        }

        public static Element Serialize(Meldanix.IRole role)
        {
            // Only ID and Name are written, under an element named Role.
            var element = new Element("Role");
            element.SetPropertyDirect("ID", role.ID);
            element.SetPropertyDirect("Name", role.Name);
            return element;
        }
        #endregion

        public override String ToString()
        {
            return this.NameLocalized;
        }

    }

    /// <summary>
    /// Configuration log entry for role membership changes, keeping the role in ExtraInfo1 and the
    /// user in ExtraInfo2.
    /// </summary>
    internal class RoleLogConfigItem : ConfigLogItem
    {
        public long Id => DataObject.configlognum;

        public string Name { get; set; }

        public long RoleID
        {
            get { return ExtraInfo1; }
            set { ExtraInfo1 = value; }
        }

        public long UserID
        {
            get { return ExtraInfo2; }
            set { ExtraInfo2 = value; }
        }

        protected sealed override string FormatMessage()
        {
            // Falls back to a placeholder when the role name is null or empty.
            string name = !string.IsNullOrEmpty(Name) ? Name : "<unknown>";

            // Any action other than RoleUserAdded is formatted as a removal message.
            if (LogAction == ConfigLogEvent.RoleUserAdded)
                return Strings.GetString("STR_RC_USER_WAS_ADDED_TO_ROLE", name);
            else
                return Strings.GetString("STR_RC_USER_WAS_REMOVED_FROM_ROLE", name);

        }
    }
}
