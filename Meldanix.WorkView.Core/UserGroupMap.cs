/*
 * Maps user group numbers to the object lists that record which object keys each group may reach
 * and with which rights. Group lists are created on demand with the map's object type through the
 * rights-tracking constructor. Key and rights queries on them therefore do not throw. The access
 * checks walk a user's groups after granting service accounts everything, and they either stop at
 * the first group holding the key or combine rights from every group.
 */
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core
{
    class UserGroupMap : Dictionary<long, UserGroupObjectList>, IUserGroupMap
    {
        private readonly ObjectType _type = ObjectType.AllObjects;
        private readonly object _lock;
        private readonly IClassProvider _classProvider;

        internal UserGroupMap(IClassProvider classProvider)
        {
            _classProvider = classProvider;
            _lock = new object();
        }
        
        /// <summary>
        /// Chains to the first constructor, then replaces the default AllObjects type.
        /// </summary>
        internal UserGroupMap(IClassProvider classProvider, ObjectType type)
            : this(classProvider)
        {
            _type = type;
        }

        /// <summary>
        /// Lookup and creation both run under _lock, so concurrent callers see a consistent map.
        /// </summary>
        public IUserGroupObjectList GetUserGroupList(long groupNum)
        {
            UserGroupObjectList uagolist = null;

            lock (_lock)
            {
                // A group not seen before gets an empty list that is added to the map, so a lookup
                // also grows the map.
                if (!TryGetValue(groupNum, out uagolist))
                {
                    uagolist = new UserGroupObjectList(_classProvider, _type);
                    Add(groupNum, uagolist);
                }
            }

            return uagolist;
        }

        public bool AccessAllowedForUserAndID(IUser user, Int64 itemID)
        {
            // A null user or a null group collection means no access, and a service account is
            // allowed before any groups are read.
            if (null == user)
                return false;

            if (user.IsServiceAccount)
                return true;

            IEnumerable<IUserGroup> ugroups = user.UserGroups;

            if (null == ugroups)
                return false;

            foreach (IUserGroup ugroup in ugroups)
            {
                IUserGroupObjectList objectList = GetUserGroupList(ugroup.ID);
                if (objectList.KeyExists(itemID))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Rights from every group are OR-ed, so a right granted by any one group is granted, and
        /// with no groups the result is None.
        /// </summary>
        public AccessRight AccessRightsForUserAndID(IUser user, long itemID)
        {
            if (user.IsServiceAccount)
                return AccessRight.All;

            AccessRight result = AccessRight.None;
            foreach(var userGroup in user.UserGroups)
            {
                result |= this.GetUserGroupList(userGroup.ID).GetRights(itemID);
            }

            return result;
        }

        IEnumerable<IUserGroupObjectList> IUserGroupMap.Values
        {
            get { return this.Values; }
        }

        /// <summary>
        /// Unlike GetUserGroupList, this lookup creates nothing and returns false for an unknown
        /// group.
        /// </summary>
        bool IUserGroupMap.TryGetValue(long userGroupID, out IUserGroupObjectList ugoList)
        {
            UserGroupObjectList list;
            bool ret = this.TryGetValue(userGroupID, out list);
            ugoList = list;
            return ret;
        }

        IEnumerable<long> IUserGroupMap.Keys
        {
            get { return this.Keys; }
        }
        
    }
}
