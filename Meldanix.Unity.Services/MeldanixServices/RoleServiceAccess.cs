using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
    /// <summary>
    /// This class is used to make services calls for Roles.
    /// </summary>
    internal class RoleServiceAccess : ServiceAccessBase, IRoleServiceAccess
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the Role Service Access class
        /// </summary>
        public RoleServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #endregion

        #region IRoleServiceAccess Members

        /// <summary>
        /// This method adds users to the specified roles.
        /// </summary>
        /// <param name="users">The users.</param>
        /// <param name="roles">The roles.</param>
        public void AddUsersToRoles(IEnumerable<User> users, IEnumerable<Role> roles)
        {
            // The input sequences are copied into the list types the serializers take. Each
            // sequence is enumerated once, before the request is built.
            RoleList roleList = new RoleList();
            foreach (Role role in roles)
            {
                roleList.Add(role);
            }

            UserList tempList = new UserList();
            foreach (User user in users)
            {
                tempList.Add(user);
            }

            Request req = ServiceClient.CreateRequest("Role\\AddUsersToRoles");
            RoleSerializer roleSerializer = new RoleSerializer();
            UserSerializer userSerializer = new UserSerializer();

            Meldanix.Types.ElementList roleIDs = roleSerializer.SerializeList(roleList);
            Meldanix.Types.ElementList userIDs = userSerializer.SerializeList(tempList);

            req.AddParameter("roleIDList", roleIDs);
            req.AddParameter("userIDList", userIDs);

            // The response is not read. Only an exception from Execute signals failure.
            Response res = ServiceClient.Execute(req);
        }

        /// <summary>
        /// This method gets a list of all roles that the specified user is associated with.
        /// </summary>
        /// <param name="user">The user.</param>
        public RoleList GetRolesForUser(User user)
        {
            Request req = ServiceClient.CreateRequest("Role\\GetRolesForUser");
            req.AddParameter("userID", user.ID);
            Response res = ServiceClient.Execute(req);

            Meldanix.Types.ElementList returnedRoles = res.Parameters.AccessList("roles") as Meldanix.Types.ElementList;

            return new RoleDeserializer(this.Application).DeserializeList(returnedRoles);
        }

        /// <summary>
        /// This method determines if the specified user is associated with the specified role.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="role">The role.</param>
        public bool IsUserInRole(User user, Role role)
        {
            Request req = ServiceClient.CreateRequest("Role\\IsUserInRole");
            req.AddParameter("roleID", role.ID);
            req.AddParameter("userID", user.ID);

            Response res = ServiceClient.Execute(req);

            // Reads "result" through Values directly. A null value converts to false.
            return Convert.ToBoolean(res.Parameters.Values["result"]);
        }

        /// <summary>
        /// This method removes users from the specified roles.
        /// </summary>
        /// <param name="users">The users.</param>
        /// <param name="roles">The roles.</param>
        public void RemoveUsersFromRoles(IEnumerable<User> users, IEnumerable<Role> roles)
        {
            // Builds the same request shape as AddUsersToRoles, with a different request name.
            RoleList roleList = new RoleList();
            foreach (Role role in roles)
            {
                roleList.Add(role);
            }

            UserList tempList = new UserList();
            foreach (User user in users)
            {
                tempList.Add(user);
            }

            Request req = ServiceClient.CreateRequest("Role\\RemoveUsersFromRoles");
            RoleSerializer roleSerializer = new RoleSerializer();
            UserSerializer userSerializer = new UserSerializer();

            Meldanix.Types.ElementList roleIDs = roleSerializer.SerializeList(roleList);
            Meldanix.Types.ElementList userIDs = userSerializer.SerializeList(tempList);

            req.AddParameter("roleIDList", roleIDs);
            req.AddParameter("userIDList", userIDs);

            Response res = ServiceClient.Execute(req);
        }

        /// <summary>
        /// This method gets the list of users that are associated with the specified role.
        /// </summary>
        /// <param name="role">The role.</param>
        public UserList UsersInRole(Role role)
        {
            // The request name is "GetUsersInRole" even though the method is called UsersInRole.
            Request req = ServiceClient.CreateRequest("Role\\GetUsersInRole");

            req.AddParameter("roleID", role.ID);

            Response res = ServiceClient.Execute(req);

            Meldanix.Types.ElementList returnedUsers = res.Parameters.AccessList("users") as Meldanix.Types.ElementList;

            return new UserDeserializer(this.Application).DeserializeList(returnedUsers);
        }

        #endregion
    }
}
