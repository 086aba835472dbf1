using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.Data.Database
{
    /// <summary>
    /// Represents a database user account
    /// </summary>
    public sealed class DatabaseUser
    {
        private List<DatabaseRole> _databaseRoles = new List<DatabaseRole>();
        private List<Privilege> _privileges = new List<Privilege>();
        /// <summary>
        /// Unlike roles and privileges, system roles are not checked for duplicates when added.
        /// </summary>
        private List<SystemRole> _systemRoles { get; } = new List<SystemRole>();

        /// <summary>
        /// Name of the user
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Password of the user
        /// </summary>
        public string Password
        {
            get; private set;
        }

        /// <summary>
        /// Gets the <see cref='DatabaseRole'/>s for the user
        /// </summary>
        public IEnumerable<DatabaseRole> DatabaseRoles
        {
            get
            {
                return this._databaseRoles;
            }
        }

        /// <summary>
        /// Gets the <see cref='SystemRole'/>s for the user
        /// </summary>
        public IEnumerable<SystemRole> SystemRoles
        {
            get
            {
                return this._systemRoles;
            }
        }

        /// <summary>
        /// Gets or sets the default schema for the user
        /// </summary>
        public Schema DefaultSchema { get; set; }

        /// <summary>
        /// Gets the privileges for the user
        /// </summary>
        public IEnumerable<Privilege> Privileges
        {
            get
            {
                return this._privileges;
            }
        }

        /// <summary>
        /// Constructs a new <see cref='DatabaseUser'/> object
        /// </summary>
        /// <param name="name">Name of the user</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="name"/> is null or empty</exception>
        public DatabaseUser(string name)
        {
            Guard.StringIsNotNullOrEmpty(name, nameof(name));

            this.Name = name;
        }

        /// <summary>
        /// Adds the <see cref='DatabaseRole'/>s to the <see cref='DatabaseUser'/>
        /// </summary>
        /// <param name="roles">Collection of <see cref='DatabaseRole'/>s</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="roles"/> is null or empty</exception>
        public void AddDatabaseRoles(IEnumerable<DatabaseRole> roles)
        {
            Guard.VerifyArgumentNotNull(roles, nameof(roles));

            foreach (DatabaseRole role in roles)
            {
                AddDatabaseRole(role);
            }
        }

        /// <summary>
        /// Adds the <see cref='DatabaseRole'/> to the <see cref='DatabaseUser'/>
        /// </summary>
        /// <param name="role"><see cref='DatabaseRole'/> to be added</param>
        /// <exception cref="System.ArgumentNullException">parameter <paramref name="role"/> is null.</exception>
        /// <exception cref="System.InvalidOperationException">role already exists for the user</exception>
        public void AddDatabaseRole(DatabaseRole role)
        {
            Guard.VerifyArgumentNotNull(role, nameof(role));

            // Role membership is matched by name, ignoring case, not by instance.
            if (_databaseRoles.Any(x => x.Name.Equals(role.Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException($"The user {this.Name} is already a member of the {role.Name} role");
            }

            // The role is stored by reference, so later changes to the role show through the user.
            _databaseRoles.Add(role);            
        }

        /// <summary>
        /// Adds the <see cref='Privilege'/> to the <see cref='DatabaseUser'/>
        /// </summary>
        /// <param name="privilege"><see cref='Privilege'/> to be added</param>
        /// <exception cref="System.ArgumentNullException">parameter <paramref name="privilege"/> is null.</exception>
        /// <exception cref="System.InvalidOperationException"><paramref name="privilege"/> already exists for the user</exception>
        public void AddPrivilege(Privilege privilege)
        {
            Guard.VerifyArgumentNotNull(privilege, nameof(privilege));

            // User privileges ignore case when matched, so "select" and "SELECT" count as the same
            // privilege.
            if (_privileges.Any(x => x.SqlText.Equals(privilege.SqlText, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException($"The user {this.Name} already has the {privilege.SqlText} privilege.");
            }

            _privileges.Add(privilege);
        }

        /// <summary>
        /// Sets password for the user
        /// </summary>
        /// <param name="password">Password for the user</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="password"/> is null or empty</exception>
        public void SetPassword(string password)
        {
            Guard.StringIsNotNullOrEmpty(password, nameof(password));

            // The password is kept as given in memory and exposed through the public getter.
            this.Password = password;
        }

        /// <summary>
        /// Adds the <see cref='SystemRole'/>to the user
        /// </summary>
        /// <param name="systemRole"><see cref='SystemRole'/> to be added</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="systemRole"/> is null</exception>
        public void AddSystemRole(SystemRole systemRole)
        {
            // This is added without any duplicate or equality check, so the same system role can
            // appear twice.
            Guard.VerifyArgumentNotNull(systemRole);

            _systemRoles.Add(systemRole);
        }
    }
}
