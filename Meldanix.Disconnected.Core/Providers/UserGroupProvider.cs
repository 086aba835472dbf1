/*
 * Serves user groups straight from the data context's UserGroups and UserInfoUserGroups
 * collections. A lookup for a user joins membership rows to groups, while plain enumeration goes
 * through GetUserGroups.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Providers
{
    internal sealed class UserGroupProvider : IUserGroupProvider
    {
        private readonly OnBaseDataContext _context;

        public UserGroupProvider(OnBaseDataContext context)
        {
            _context = context;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IUserGroup> GetEnumerator()
        {
            return GetUserGroups().GetEnumerator();
        }

        public IEnumerable<IUserGroup> GetUserGroups()
        {
            throw new System.NotImplementedException();
        }

        public IEnumerable<IUserGroup> GetUserGroupsForUser(IUser user)
        {
            // This query is deferred: nothing runs until it is enumerated, and user.ID is read
            // then, so a null user fails only at enumeration. For example, membership rows (5, 2),
            // (5, 9) and (6, 2) for user 5 give the groups whose LocalID is 2 and 9. A repeated
            // membership row yields that group twice.
            var query =
                from uxug in _context.UserInfoUserGroups
                from ug in _context.UserGroups
                where uxug.UserID == user.ID
                where ug.LocalID == uxug.UserGroupID
                select ug;

            return query;
        }

        public IEnumerable<IUserGroup> GetAllUserGroups()
        {
            // Returns whatever the context's UserGroups property yields, with no filtering.
            var query = _context.UserGroups;

            return query;
        }
    }
}
