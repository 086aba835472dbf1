using System.Collections.Generic;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides information about an available role.
    /// </summary>
    public sealed class Role : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// Gets the task ID of the role.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the name of the role.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Role"/> class. This method is intended for use by 
        /// <see cref="Unity"/> framework code only.
        /// </summary>
        /// <param name="app"></param>
        internal Role(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Associates the user with this role.
        /// </summary>
        /// <param name="users">The users.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the argument users is null.</exception>
        /// <salesprofile>500</salesprofile>
        public void AddUsers(IEnumerable<User> users)
        {
            if (users == null)
            {
                // Checked here because the service call receives the sequence unchanged.
                throw ArgumentExceptions.ObjectNull("users");
            }

            // The service works on role lists, so this role is wrapped in a new one-item list.
            RoleList roles = new RoleList();
            roles.Add(this);
            // An empty users sequence is still passed through; what the service does with it is up
            // to the service.
            Application.CoreContext.RoleServiceAccess.AddUsersToRoles(users, roles);
        }

        /// <summary>
        /// Determines whether this role contains the specified user.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>
        ///   <c>true</c> if this role contains the specified user; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the argument user is null.</exception>
        /// <salesprofile>500</salesprofile>
        public bool Contains(User user)
        {
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull("user");
            }

            // Membership is asked of the service on every call; nothing is cached here.
            return Application.CoreContext.RoleServiceAccess.IsUserInRole(user, this);
        }

        /// <summary>
        /// Gets users associated with this role.
        /// </summary>
        /// <returns>
        /// A <see cref="Meldanix.Unity.UserList" /> containing users associated with this role.
        /// </returns>
        /// <salesprofile>500</salesprofile>
        public UserList GetUsers()
        {
            // Fetched fresh from the service each call, so the result reflects current membership.
            return Application.CoreContext.RoleServiceAccess.UsersInRole(this);
        }

        /// <summary>
        /// Disassociates the users from this role.
        /// </summary>
        /// <param name="users">The users.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the argument users is null.</exception>
        /// <salesprofile>500</salesprofile>
        public void RemoveUsers(IEnumerable<User> users)
        {
            if (users == null)
            {
                throw ArgumentExceptions.ObjectNull("users");
            }

            // Same one-item wrapping as AddUsers, for the removal service call.
            RoleList roles = new RoleList();
            roles.Add(this);
            Application.CoreContext.RoleServiceAccess.RemoveUsersFromRoles(users, roles);
        }
    }
}
