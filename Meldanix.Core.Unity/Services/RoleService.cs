/*
 * Manages which users belong to which roles through five service methods: bulk add, bulk remove,
 * roles of a user, users of a role and a membership test. Each method requires a session and org
 * chart product rights before it reads the request. Roles and users are loaded by ID from the
 * session's data source, and Guard rejects any that are not found. Deleted users are skipped
 * quietly in the bulk add and remove, but cause an InvalidOperationException in getRolesForUser
 * and isUserInRole.
 */
using System;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Core.Unity.Services
{
    [ServiceClass(typeof(UnityProvider), "Role")]
    public class RoleService : ServiceClassBase
    {
        #region Methods

        [ServiceMethod("AddUsersToRoles")]
        [ServiceParameter("userIDList", true, Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("roleIDList", true, Direction = ServiceParameterDirection.Request)]
        private void addUsersToRoles()
        {
            ServiceUtility.RequireSession(Session);
            ServiceUtility.VerifyOrgChartProductRights(Session);

            ElementList roleIDList = GetRequestElementList("roleIDList");
            ElementList userIDList = GetRequestElementList("userIDList");

            // Every role is paired with every user, so 2 roles and 3 users give 6 add attempts,
            // and each user is loaded again for every role. A missing role or user stops the loop
            // partway, and the pairs already processed stay added.
            foreach (Element roleElement in roleIDList)
            {
                long roleId = Convert.ToInt64(roleElement["ID"]);
                var role = (Role)Role.FromID(Session.DataSourceName, roleId);
                Guard.VerifyArgumentNotNull(role, "Role");
                foreach (Element userElement in userIDList)
                {
                    var userId = Convert.ToInt64(userElement["ID"]);
                    var user = User.FromID(Session.DataSourceName, userId);
                    Guard.VerifyArgumentNotNull(user, "User");
                    // Deleted users are left out without an error, so a bulk request can succeed
                    // while changing nothing for them.
                    if (!user.Settings.DeletedUser)
                    {
                        role.AddUser(Session, user.ID);
                    }
                }
            }
        }

        [ServiceMethod("RemoveUsersFromRoles")]
        [ServiceParameter("userIDList", true, Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("roleIDList", true, Direction = ServiceParameterDirection.Request)]
        private void removeUsersFromRoles()
        {
            ServiceUtility.RequireSession(Session);
            ServiceUtility.VerifyOrgChartProductRights(Session);

            ElementList roleIDList = GetRequestElementList("roleIDList");
            ElementList userIDList = GetRequestElementList("userIDList");

            // Same role-by-user pairing as the add method. A missing role or user likewise stops
            // partway, and earlier removals remain.
            foreach (Element roleElement in roleIDList)
            {
                long roleId = Convert.ToInt64(roleElement["ID"]);
                var role = (Role)Role.FromID(Session.DataSourceName, roleId);
                Guard.VerifyArgumentNotNull(role, "Role");
                foreach (Element userElement in userIDList)
                {
                    long userId = Convert.ToInt64(userElement["ID"]);
                    var user = User.FromID(Session.DataSourceName, userId);
                    Guard.VerifyArgumentNotNull(user, "User");
                    if (!user.Settings.DeletedUser)
                    {
                        role.RemoveUser(Session, userId);
                    }
                }
            }
        }

        [ServiceMethod("GetRolesForUser")]
        [ServiceParameter("userID", true, Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("roles", true, Direction = ServiceParameterDirection.Response)]
        private void getRolesForUser()
        {
            ServiceUtility.RequireSession(Session);
            ServiceUtility.VerifyOrgChartProductRights(Session);

            // A missing userID becomes 0 and goes to FromID like any other ID, and Guard rejects
            // it if no user comes back.
            long userId = GetRequestProperty("userID", 0L);
            var user = User.FromID(Session.DataSourceName, userId);
            Guard.VerifyArgumentNotNull(user, "User");
            if (user.Settings.DeletedUser)
            {
                throw new System.InvalidOperationException("Can't access deleted users");
            }
            // Roles are looked up by the loaded user's ID and serialized into a list named
            // "Roles".
            ElementList roleList = Role.Serialize(
                Role.GetRolesForUserId(Session.DataSourceName, user.ID), "Roles");

            SoaResponse.AddParameter("roles", roleList);
        }

        [ServiceMethod("GetUsersInRole")]
        [ServiceParameter("roleID", true, Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("users", true, Direction = ServiceParameterDirection.Response)]
        private void getUsersInRole()
        {
            ServiceUtility.RequireSession(Session);
            ServiceUtility.VerifyOrgChartProductRights(Session);

            long roleId = GetRequestProperty("roleID", 0L);
            var role = Role.FromID(Session.DataSourceName, roleId);
            Guard.VerifyArgumentNotNull(role, "Role");
            // This method applies no deleted-user check, so every UserInfo the role returns is
            // serialized into "users".
            var userInfoList = role.GetUsersInfo();

            ElementList users = new ElementList("Users");
            foreach (UserInfo user in userInfoList)
            {
                users.AddFast(UnitySerializer.Serialize(user));
            }
            SoaResponse.AddParameter("users", users);
        }

        [ServiceMethod("IsUserInRole")]
        [ServiceParameter("roleID", true, Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("userID", true, Direction = ServiceParameterDirection.Request)]
        [ServiceParameter("result", true, Direction = ServiceParameterDirection.Response)]
        private void isUserInRole()
        {
            ServiceUtility.RequireSession(Session);
            ServiceUtility.VerifyOrgChartProductRights(Session);

            long roleId = GetRequestProperty("roleID", 0L);
            Role role = (Role)Role.FromID(Session.DataSourceName, roleId);
            Guard.VerifyArgumentNotNull(role, "Role");
            long userId = GetRequestProperty("userID", 0L);
            User user = User.FromID(Session.DataSourceName, userId);
            Guard.VerifyArgumentNotNull(user, "User");
            // Role and user are both loaded and checked before the deleted-user test, so a missing
            // role fails first even when the user is deleted.
            if (user.Settings.DeletedUser)
            {
                throw new System.InvalidOperationException("Can't access deleted users");
            }
            SoaResponse.AddParameter("result", role.IsUserInRole(user.ID));
        }
        #endregion Methods
    }
}
