/*
 * Caches security data for one data source inside the dictionary itself, keyed by string, and
 * answers whether a user may reach an item of a given object type. GetUserGroupSecurityMap builds
 * the map on first use through GetItem and createSecurityMap, which bucket user-group records by
 * object type and group number. Later calls reuse the cached map until ClearItem removes its key.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common;
using Meldanix.WorkView;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
namespace Meldanix.WorkView.Core
{
    internal class UserSecurityRepository : Dictionary<string, object>, IUserSecurityRepository
    {
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IUserObjectDataAccess _userObjectDataAccess;
        /// <summary>
        /// Shared by ClearItem and GetItem so that cache removals and loads never interleave.
        /// </summary>
        private readonly object _lock;

        internal const string RMUSERGOBJECT_KEY = "sec:rmusergobject";
        internal const string RMFILTER_KEY = "sec:rmfilter";
        internal const string RMUSER_DEFINED_FILTER_KEY = "userdefined:rmfilter";

        public UserSecurityRepository(
            IDataObjectHelper dataObjectHelper,
            IUserObjectDataAccess userObjectDataAccess,
            string dataSourceName)
        {
            _dataObjectHelper = dataObjectHelper;
            DataSourceName = dataSourceName;

            _userObjectDataAccess = userObjectDataAccess;

            _lock = new object();
        }

        public string DataSourceName { get; set; }

        /// <summary>
        /// Removing RMUSERGOBJECT_KEY makes the next GetUserGroupSecurityMap call rebuild the map
        /// from the data source.
        /// </summary>
        public void ClearItem(string key)
        {
            lock (_lock)
                Remove(key);
        }

        public ISecurityMap GetUserGroupSecurityMap()
        {
            return this.GetItem<ISecurityMap>(RMUSERGOBJECT_KEY, createSecurityMap);
        }

        public IUserGroupMap GetUserGroupSecurityMapForType(ObjectType type)
        {
            return this.GetUserGroupSecurityMap()
                .GetUserGroupMapByObjectType(type);
        }

        public bool AccessAllowedForUserAndTypeAndID(IUser user, ObjectType objectType, Int64 itemID)
        {
            // Service accounts pass before any map is loaded, so no data source read happens for
            // them.
            if (user.IsServiceAccount)
                return true;
            return this.GetUserGroupSecurityMapForType(objectType)
                .AccessAllowedForUserAndID(user, itemID);
        }

        /// <summary>
        /// The lookup and the load run under _lock, so no read overlaps an Add or a ClearItem, and
        /// two racing threads never both run the loader, which would make Add throw on a duplicate
        /// key.
        /// </summary>
        private T GetItem<T>(string key, Func<string, T> loader)
            where T : class
        {
            object result;
            lock (_lock)
            {
                if (!TryGetValue(key, out result))
                {
                    // Checked only on a cache miss, so an empty DataSourceName fails at load time
                    // and not while a cached value exists.
                    Guard.StringIsNotNullOrEmpty(DataSourceName, "DataSourceName");

                    result = loader(DataSourceName);
                    Add(key, result);
                }
            }
            return (T)result;
        }

        private ISecurityMap createSecurityMap(string dataSourceName)
        {
            ICoreObjectList<IUserGroupObject> securityObjects = _userObjectDataAccess.GetUserObjects(dataSourceName);
            // Records are grouped by runs of equal ObjectType and UserGroupNum. For example,
            // (A,5),(A,5),(A,7),(B,5) gives list A/5 with two entries, and lists A/7 and B/5 with
            // one entry each.
            long currentId = USERGROUPNUM_THAT_SHOULD_NEVER_EXISTS;
            ObjectType currentType = (ObjectType)(-1);
            IUserGroupMap currentMap = null;
            IUserGroupObjectList currentUserGroupList = null;
            ISecurityMap securityMap = new SecurityMap(_dataObjectHelper.ProviderAccess.ClassProvider);
            foreach (IUserGroupObject userGroupObject in securityObjects)
            {
                // Records with group number -1 are left out of every list.
                if (userGroupObject.UserGroupNum == -1)
                {
                    continue;
                }
                if (userGroupObject.ObjectType != currentType)
                {
                    currentMap = securityMap.GetUserGroupMapByObjectType(userGroupObject.ObjectType);
                    currentType = userGroupObject.ObjectType;

                    // Resetting the id makes a group number reused under the new type open a fresh
                    // list, as with B/5 above.
                    currentId = USERGROUPNUM_THAT_SHOULD_NEVER_EXISTS;
                }
                if (userGroupObject.UserGroupNum != currentId)
                {
                    if (currentUserGroupList != null)
                    {
                        // Each finished list gets GetUniqueObjectKeys before the next list starts,
                        // and the block after the loop does the same for the last list.
                        currentUserGroupList.GetUniqueObjectKeys();
                    }
                    currentUserGroupList = currentMap.GetUserGroupList(userGroupObject.UserGroupNum);
                    currentId = userGroupObject.UserGroupNum;
                }
                currentUserGroupList.Add(userGroupObject);
            }
            if (currentUserGroupList != null)
            {
                currentUserGroupList.GetUniqueObjectKeys();
            }
            return securityMap;
        }

        /// <summary>
        /// Starting and reset value for currentId, so the first record of each type opens a list
        /// unless its group number equals this value.
        /// </summary>
        private static long USERGROUPNUM_THAT_SHOULD_NEVER_EXISTS = -10172;
    }
}
