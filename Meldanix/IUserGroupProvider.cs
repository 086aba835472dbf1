/*
 * Provides user groups through three enumerations: GetUserGroups, the groups of a given user, and
 * GetAllUserGroups.
 */
using System.Collections.Generic;

namespace Meldanix
{
    public interface IUserGroupProvider :
        ICoreObjectProvider<IUserGroup>
    {
        IEnumerable<IUserGroup> GetUserGroups();
        IEnumerable<IUserGroup> GetUserGroupsForUser(IUser user);
        IEnumerable<IUserGroup> GetAllUserGroups();
    }
}
