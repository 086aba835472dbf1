/*
 * Loads every amsecurity row into the session cache on first use. Later calls filter those cached
 * rows down to the current user's groups, optionally to owner groups only. Each public call goes
 * from GetCurrentUserSecurityList through GetSecurityListFromCache to GetCachedSecurityList, which
 * runs the query and caches the result only on a cache miss. These paths read _session, which only
 * the Session constructor sets.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes
{
    public class SecurityDataAccess : DataAccessBase
    {
        private enum SecurityListToReturn
        {
            SecurityGroups,
            OwnershipGroups
        }

        private readonly Session _session;

        #region Private Queries

        /// <summary>
        /// A single static query shared by all instances. It selects all columns of every
        /// amsecurity row, with no filter.
        /// </summary>
        private static IQuery _securityListQuery = Select
            .Columns(amsecurity.Columns.All)
            .From<amsecurity>()
            .EndQuery;

        #endregion

        public SecurityDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        public SecurityDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
        }

        public AgendaSecurityList GetCurrentUserSecurityList()
        {
            return GetCurrentUserSecurityList(SecurityListToReturn.SecurityGroups);
        }

        public AgendaSecurityList GetCurrentUserOwnershipGroupList()
        {
            return GetCurrentUserSecurityList(SecurityListToReturn.OwnershipGroups);
        }

        /// <summary>
        /// First ORs together the Privileges of all of the user's rows per meeting type. It then
        /// keeps each type whose combined mask HasAnyAccess to any requested privilege. For
        /// example, two rows for type 5 with privileges 1 and 4 combine to 5.
        /// </summary>
        public List<long> GetMeetingTypesBasedOnPrivilegsForCurrentUser(params long[] privileges)
        {
            List<long> result = new List<long>();
            Dictionary<long, long> meetingPrivilegeMap = new Dictionary<long, long>();
            AgendaSecurityList currentUserSecurityList = GetCurrentUserSecurityList();
            foreach (AgendaSecurity item in currentUserSecurityList)
            {
                if (meetingPrivilegeMap.ContainsKey(item.MeetingTypeID))
                    meetingPrivilegeMap[item.MeetingTypeID] |= item.Privileges;
                else
                    meetingPrivilegeMap.Add(item.MeetingTypeID, item.Privileges);
            }
            foreach (KeyValuePair<long, long> item in meetingPrivilegeMap)
            {
                if (((MeetingTypePrivileges)item.Value).HasAnyAccess(privileges) && !result.Contains(item.Key))
                    result.Add(item.Key);
            }
            return result;
        }

        private AgendaSecurityList GetCurrentUserSecurityList(SecurityListToReturn listToReturn)
        {
            AgendaSecurityList result = new AgendaSecurityList();
            // Takes the ids of the current user's groups. A row is kept when its UserGroupID is
            // among them.
            IEnumerable<long> userGroupIds = _session.User.GetUserGroups().Convert(g => g.ID);

            foreach (AgendaSecurity item in GetSecurityListFromCache(listToReturn))
            {
                if (userGroupIds.Contains(item.UserGroupID))
                    result.Add(item);
            }

            return result;
        }

        private AgendaSecurityList GetSecurityListFromCache(SecurityListToReturn listToReturn)
        {
            AgendaSecurityList securityList = new AgendaSecurityList();

            // The owner-group filter runs on the cached list each call. The cache itself always
            // holds the full list.
            if (listToReturn == SecurityListToReturn.OwnershipGroups)
                securityList = GetOwnshipGroups(GetCachedSecurityList());
            else
                securityList = GetCachedSecurityList();

            return securityList;
        }

        private AgendaSecurityList GetCachedSecurityList()
        {
            AgendaSecurityList cachedSecurityList;

            // On a miss for CacheKey.AgendaSecurityList, the query runs and its result is stored
            // before being returned.
            if (!_session.Cache.TryGetItem(CacheKey.AgendaSecurityList, out cachedSecurityList))
                cachedSecurityList = CacheSecurityList();

            return cachedSecurityList;
        }

        private AgendaSecurityList CacheSecurityList()
        {
            AgendaSecurityList cachedSecurityList = new AgendaSecurityList();

            // Copies the query results into a new list, and that list is what gets cached.
            foreach (AgendaSecurity item in _securityListQuery.ExecuteListAs<AgendaSecurityList>(this.NewDataOperation()))
            {
                cachedSecurityList.Add(item);
            }

            _session.Cache.AddItem(CacheKey.AgendaSecurityList, cachedSecurityList);
            return cachedSecurityList;
        }

        private AgendaSecurityList GetOwnshipGroups(AgendaSecurityList cachedList)
        {
            AgendaSecurityList result = new AgendaSecurityList();

            foreach (AgendaSecurity item in cachedList)
            {
                if (item.IsOwnerGroup)
                    result.Add(item);
            }

            return result;
        }
    }
}
