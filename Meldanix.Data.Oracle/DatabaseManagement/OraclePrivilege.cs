/*
 * Represents one Oracle privilege with an optional admin-option flag, and checks through the
 * schema services whether the current user holds it. The result of that check is cached on the
 * instance. Equality and hashing use both the privilege text and the flag. OptionText supplies the
 * suffix that GetDebugText appends.
 */
using Meldanix.Data.Database;
using System;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    /// <summary>
    /// Wrapper class for an Oracle privilege
    /// </summary>
    public sealed class OraclePrivilege : Privilege, IEquatable<OraclePrivilege>
    {
        private const string _adminOption = " WITH ADMIN OPTION";
        /// <summary>
        /// Holds the result from the schema services so that Check queries them again only while
        /// this still equals HasNotBeenChecked.
        /// </summary>
        private OraclePrivilegeChecks _oraclePrivilegeChecks;
        #region Properties
        internal bool GrantWithAdminOption { get; }
        #endregion

        #region Constructor
        internal OraclePrivilege(string privilege, bool withAdminOption = false)
            : base(privilege)
        {
            GrantWithAdminOption = withAdminOption;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns true when the user holds the privilege with admin rights. It also returns true
        /// when the user holds it without admin rights and checkWithAdminOption is false. Any other
        /// cached state gives false.
        /// </summary>
        internal bool Check(OracleSchemaServices schemaServices, bool checkWithAdminOption)
        {
            Guard.VerifyArgumentNotNull(schemaServices, nameof(schemaServices));
            if (_oraclePrivilegeChecks == OraclePrivilegeChecks.HasNotBeenChecked)
            {
                _oraclePrivilegeChecks = schemaServices.DoesUserHaveSystemPrivilege(SqlText);
            }

            if (_oraclePrivilegeChecks == OraclePrivilegeChecks.HasAdminRights)
            {
                return true;
            }

            if (_oraclePrivilegeChecks == OraclePrivilegeChecks.DoesNotHaveAdminRights && !checkWithAdminOption)
            {
                return true;
            }

            return false;
        }
        internal new string GetDebugText()
        {
            return $"{SqlText}{OptionText()}";
        }

        public override int GetHashCode()
        {
            // These are the FNV constants. The unchecked block lets the multiplications wrap
            // rather than throw in a checked build.
            const Int32 fnvOffsetBasis = unchecked((Int32)2166136261);
            const Int32 fnvPrime = 16777619;

            unchecked
            {
                var hash = fnvOffsetBasis;
                hash = (hash * fnvPrime) ^ (SqlText ?? string.Empty).GetHashCode();
                hash = (hash * fnvPrime) ^ GrantWithAdminOption.GetHashCode();
                return hash;
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OraclePrivilege);
        }

        public bool Equals(OraclePrivilege other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // This compares the same two values that GetHashCode combines, so equal instances
            // produce equal hashes.
            return other.SqlText == SqlText &&
                other.GrantWithAdminOption == GrantWithAdminOption;
        }

        internal string OptionText()
        {
            // If the flag is set, the debug text becomes the SQL text followed by " WITH ADMIN
            // OPTION".
            if (!GrantWithAdminOption)
            {
                return string.Empty;
            }
            return _adminOption;
        }
        #endregion

    }
}
