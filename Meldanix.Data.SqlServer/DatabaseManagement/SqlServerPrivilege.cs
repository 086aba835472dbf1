using System;
using Meldanix.Data.Database;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    /// <summary>
    /// Represents a privilege in SQL Server.
    /// </summary>
    public class SqlServerPrivilege : Privilege, IEquatable<SqlServerPrivilege>
    {
        #region Fields

        private string _securable;
        private string _securableClassName;
        private string _permissionName;
        private bool? _hasPrivilege = null;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The name of the permission.  This is not the sql string that should be used in queries.  It is only a short-form of the permission.
        /// e.g. For the string GRANT SELECT, SELECT is the permission name.
        /// </summary>
        internal string PermissionName
        {
            get
            {
                // When no permission name was set, the full SqlText stands in for it, and setting
                // null brings that fallback back.
                if (this._permissionName == null)
                {
                    this._permissionName = this.SqlText;
                }

                return this._permissionName;
            }
            // PermissionName feeds Equals and GetHashCode, so set it before the instance is stored
            // as a key in a hash-based collection.
            set
            {
                this._permissionName = value;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerPrivilege" /> class.
        /// </summary>
        /// <param name="privilege">The Transact-SQL GRANT/DENY/REVOKE query to execute (e.g. GRANT SELECT TO [DocTableUsers], DENY EXEC TO [SomeUnpriviledgedUser], REVOKE SELECT ON dtSchemaTable TO [SomeUser]).</param>
        /// <param name="securable">The name of the object on which the permission is being checked (note that this is a string value and not an actual SecurityEntity).</param>
        /// <param name="securableClassName">The name of the class of the securable on which access is being checked (e.g. Object or Schema).</param>
        internal SqlServerPrivilege(string privilege, string securable, string securableClassName)
            : base(privilege)
        {
            // A real null is rejected here, while the text "NULL" passes and selects the
            // class-wide check.
            Guard.StringIsNotNullOrEmpty(securableClassName, "securableClassName");
            Guard.StringIsNotNullOrEmpty(securable, "securable");

            this._securable = securable;
            this._securableClassName = securableClassName;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Checks if this privilege exists against the current database.
        /// </summary>
        /// <param name="schemaServices">The database to check the privilege against.</param>
        /// <returns>True if the privilege exists on the database.  False otherwise.</returns>
        internal bool Check(SqlServerSchemaServices schemaServices)
        {
            Guard.VerifyArgumentNotNull<SqlServerSchemaServices>(schemaServices, "schemaServices");

            // The answer is fetched once and cached for the life of the instance; later calls
            // return it even when passed different schema services.
            if (!this._hasPrivilege.HasValue)
            {
                // The literal text "NULL" (exact, case-sensitive match) marks a class-wide check
                // with no named object, so the overload without a securable is used; any other
                // text, including "null", is checked as an object name.
                if (string.Equals(this._securable, "NULL"))
                {
                    this._hasPrivilege = schemaServices.HasPrivilege(this._securableClassName, this.PermissionName);
                }
                else
                {
                    this._hasPrivilege = schemaServices.HasPrivilege(this._securable, this._securableClassName, this.PermissionName);
                }
            }

            return this._hasPrivilege.Value;
        }

        /// <summary>
        /// Determines if the specified <see cref="SqlServerPrivilege" /> (database privilege)is equal to the current <see cref="SqlServerPrivilege" />.
        /// </summary>
        /// <param name="other">The <see cref="SqlServerPrivilege" /> to compare with the current <see cref="SqlServerPrivilege" />.</param>
        /// <returns>True if the <see cref="SqlServerPrivilege" />(database privilege) and the current <see cref="SqlServerPrivilege" /> are the same, false otherwise.</returns>
        public bool Equals(SqlServerPrivilege other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            return other.SqlText == this.SqlText && other.PermissionName == this.PermissionName &&
                   other._securable == this._securable && other._securableClassName == this._securableClassName;
        }

        /// <summary>
        /// Determines if the specified <see cref="Object" /> (database privilege) is equal to the current <see cref="SqlServerPrivilege" />.
        /// </summary>
        /// <param name="obj">The <see cref="Object" /> to compare with the current <see cref="SqlServerPrivilege" />.</param>
        /// <returns>True if the <see cref="Object" />(database privilege) and the current <see cref="SqlServerPrivilege" /> are the same, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Objects of any other type turn into null and compare unequal.
            return this.Equals(obj as SqlServerPrivilege);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>The hash code for the object.</returns>
        public override int GetHashCode()
        {
            // Hashes the same four values Equals compares, so equal privileges hash alike; the
            // cached check result is left out of both. Null parts hash as empty strings.
            return ((((((unchecked(-2128831035 * 16777619) ^ (this.SqlText == null ? string.Empty : this.SqlText).GetHashCode()) * 16777619) ^
                        (this.PermissionName == null ? string.Empty : this.PermissionName).GetHashCode()) * 16777619) ^
                        (this._securable == null ? string.Empty : this._securable).GetHashCode()) * 16777619) ^
                        (this._securableClassName == null ? string.Empty : this._securableClassName).GetHashCode();
        }

        #endregion Methods
    }
}
