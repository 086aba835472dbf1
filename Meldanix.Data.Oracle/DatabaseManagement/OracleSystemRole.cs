/*
 * Describes a system role to grant, and whether to grant it with the admin option. It answers
 * whether the current user holds the role, and keeps the first conclusive answer from the schema
 * query in a private field so later checks reuse it. The grant text is the role name, with the
 * admin clause added when asked for. Equality and hashing use only the name and the admin flag.
 */
using System;
using Meldanix.Data.Database;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    /// <summary>Represents an Oracle specific roles that are granted on the system level. </summary>
    public sealed class OracleSystemRole : SystemRole, IEquatable<OracleSystemRole>, ICloneable
    {
        internal const string _adminOption = " WITH ADMIN OPTION";
        /// <summary>
        /// Holds the first query result that was not Unknown; while it is still Unknown, each call
        /// to Check queries again.
        /// </summary>
        private OraclePrivilegeChecks _oraclePrivilegeChecks;

        /// <summary>Gets whether this system role should be granted with the admin option or not.</summary>
        public bool AdminOption { get; }

        internal OracleSystemRole(string name, bool adminOption = false)
            : base(name)
        {
            AdminOption = adminOption;
        }

        internal bool Check(OracleSchemaServices schemaServices, bool checkWithAdminOption)
        {
            Guard.VerifyArgumentNotNull(schemaServices, nameof(schemaServices));
            if (_oraclePrivilegeChecks == OraclePrivilegeChecks.Unknown)
            {
                _oraclePrivilegeChecks = schemaServices.DoesUserHaveSystemRole(Name);
            }
            // Holding the role with admin rights passes any check. Holding it without them passes
            // only a check that does not need the admin option. Any other result fails.
            if (_oraclePrivilegeChecks == OraclePrivilegeChecks.HasAdminRights)
            {
                return true;
            }
            if ((_oraclePrivilegeChecks == OraclePrivilegeChecks.DoesNotHaveAdminRights) && !checkWithAdminOption)
            {
                return true;
            }

            return false;
        }

        internal string GetFullSQLText()
        {
            return GetFullSQLText(AdminOption);
        }

        /// <summary>
        /// For example, a role named X gives "X WITH ADMIN OPTION" when withAdminOption is true,
        /// and "X" otherwise.
        /// </summary>
        internal string GetFullSQLText(bool withAdminOption)
        {
            if (!withAdminOption)
            {
                return Name;
            }

            return Name + _adminOption;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Mixes the name's hash, with null treated as empty, and the admin flag in unchecked
            // arithmetic, so roles that are equal get equal hashes.
            return ((((unchecked((-2128831035 * 16777619) ^ (Name ?? string.Empty).GetHashCode())) * 16777619)) ^ AdminOption.GetHashCode());
        }

        /// <inheritdoc />
        public bool Equals(OracleSystemRole other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return ((Name == other.Name && AdminOption == other.AdminOption));
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as OracleSystemRole);
        }

        /// <inheritdoc />
        public override bool Equals(SystemRole other)
        {
            return Equals(other as OracleSystemRole);
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // Copying the cached result means the clone does not need to query the schema again.
            return new OracleSystemRole(Name, AdminOption) { _oraclePrivilegeChecks = _oraclePrivilegeChecks };
        }
    }
}
