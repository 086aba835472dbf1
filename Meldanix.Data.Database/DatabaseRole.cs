using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.Data.Database
{
    /// <summary>
    /// Represents a database role
    /// </summary>
    public sealed class DatabaseRole
    {
        /// <summary>
        /// Both lists are filled only through the AddPrivilege overloads, which refuse duplicate
        /// SQL text.
        /// </summary>
        private List<ObjectPrivilege> _objectPrivileges = new List<ObjectPrivilege>();
        private List<Privilege> _privileges = new List<Privilege>();

        /// <summary>
        /// Name of the role
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the object privileges for the role
        /// </summary>
        public IEnumerable<ObjectPrivilege> ObjectPrivileges 
        {
            // This returns the live list rather than a copy, so callers that cast it back can
            // bypass the duplicate check.
            get
            {
                return this._objectPrivileges;
            }
        }

        /// <summary>
        /// Gets the privileges for the role
        /// </summary>
        public IEnumerable<Privilege> Privileges
        {
            get
            {
                return this._privileges;
            }
        }

        /// <summary>
        /// Constructs a <see cref='DatabaseRole'/> Object
        /// </summary>
        /// <param name="name">Name of the role</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="name"/> is null or empty</exception>
        /// <exception cref="System.ArgumentException">parameter <paramref name="name"/> is not alphanumeric</exception>
        public DatabaseRole(string name)
        {
            // The null or empty check runs first, so an empty name reports ArgumentNullException
            // and never reaches the alphanumeric check.
            Guard.StringIsNotNullOrEmpty(name, nameof(name));
            Guard.StringIsAlphanumeric(name, nameof(name));

            this.Name = name;
        }

        /// <summary>
        /// Adds the <see cref='Privilege'/>s to the role
        /// </summary>
        /// <param name="privileges">Collection of <paramref name="privileges"/></param>
        /// <exception cref="System.ArgumentNullException"><paramref name="privileges"/> are null or empty.</exception>
        public void AddPrivileges(IEnumerable<Privilege> privileges)
        {
            // A null sequence throws here. An empty sequence adds nothing.
            Guard.VerifyArgumentNotNull(privileges, nameof(privileges));

            // Privileges are added one at a time, so a duplicate throws partway through and keeps
            // the ones already added.
            foreach (Privilege privilege in privileges)
            {
                AddPrivilege(privilege);
            }
        }

        /// <summary>
        /// Adds the <see cref='Privilege'/> to the role
        /// </summary>
        /// <param name="privilege"><see cref='Privilege'/> to be added</param>
        /// <exception cref="System.ArgumentNullException">parameter <paramref name="privilege"/> is null.</exception>
        /// <exception cref="System.InvalidOperationException"><paramref name="privilege"/> already exists for the role</exception>
        public void AddPrivilege(Privilege privilege)
        {
            Guard.VerifyArgumentNotNull(privilege, nameof(privilege));

            // This is an ordinal, case-sensitive comparison, so "select" and "SELECT" count as
            // different role privileges. The user's check ignores case.
            if (_privileges.Any(x => x.SqlText.Equals(privilege.SqlText)))
            {
                throw new InvalidOperationException($"The role {this.Name} already contains a {privilege.SqlText} privilege");
            }

            _privileges.Add(privilege);
        }

        /// <summary>
        /// Adds the <see cref='ObjectPrivilege'/> to the role
        /// </summary>
        /// <param name="privilege"><see cref='ObjectPrivilege'/> to be added</param>
        /// <exception cref="System.ArgumentNullException">parameter <paramref name="privilege"/> is null.</exception>
        /// <exception cref="System.InvalidOperationException"><paramref name="privilege"/> already exists for the role</exception>
        public void AddPrivilege(ObjectPrivilege privilege)
        {
            Guard.VerifyArgumentNotNull(privilege, nameof(privilege));

            // Object privileges are checked against their own list, so the same text may also
            // appear once as a plain privilege.
            if (_objectPrivileges.Any(x => x.SqlText.Equals(privilege.SqlText)))
            {
                throw new InvalidOperationException($"The role {this.Name} already contains a {privilege.SqlText} object privilege");
            }

            _objectPrivileges.Add(privilege);
        }
    }
}
