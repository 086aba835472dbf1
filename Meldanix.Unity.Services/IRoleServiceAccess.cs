/*
 * Manages role membership. Many users can be added to or removed from many roles in one call, and
 * roles can be listed per user or users per role.
 */
using System.Collections.Generic;

namespace Meldanix.Unity.Services
{
    internal interface IRoleServiceAccess
    {
        void AddUsersToRoles(IEnumerable<User> users, IEnumerable<Role> roles);
        RoleList GetRolesForUser(User user);
        bool IsUserInRole(User user, Role role);
        void RemoveUsersFromRoles(IEnumerable<User> users, IEnumerable<Role> roles);
        UserList UsersInRole(Role role);
    }
}
