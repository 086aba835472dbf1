/*
 * Builds Oracle system privilege and system role objects by name, through one shared instance, for
 * callers such as OracleRequiredPrivileges. Each method returns a new OraclePrivilege or
 * OracleSystemRole that holds a fixed privilege or role name and the caller's withAdminOption
 * flag, which defaults to false. SelectCatalogRole and DBARole are the only methods that yield
 * system roles, and every other method yields a plain privilege.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    public sealed class OraclePrivilegeFactory
    {
        /// <summary>
        /// With a private constructor, no other code can create a factory, so callers go through
        /// Instance.
        /// </summary>
        private OraclePrivilegeFactory() { }
        /// <summary>
        /// Each call allocates a new object rather than returning a cached one, so repeated calls
        /// give separate objects with the same name and flag.
        /// </summary>
        internal OraclePrivilege CreateTablespace(bool withAdminOption = false)
            => new OraclePrivilege("CREATE TABLESPACE", withAdminOption);
        /// <summary>
        /// Privilege that allows a user to have unlimited space in a tablespace.
        /// </summary>
        public OraclePrivilege UnlimitedTablespace(bool withAdminOption = false)
            => new OraclePrivilege("UNLIMITED TABLESPACE", withAdminOption);
        internal  OraclePrivilege CreateUser(bool withAdminOption = false)
            => new OraclePrivilege("CREATE USER", withAdminOption);
        /// <summary>
        /// Privilege that allows a user to connect to an Oracle Database instance.
        /// </summary>
        public OraclePrivilege CreateSession(bool withAdminOption = false)
            => new OraclePrivilege("CREATE SESSION", withAdminOption);
        /// <summary>
        /// OracleRequiredPrivileges checks this privilege lazily, once, and stores the negation of
        /// the result as the value for every user and role privilege it registers.
        /// </summary>
        internal OraclePrivilege GrantAnyPrivilege(bool withAdminOption = false)
            => new OraclePrivilege("GRANT ANY PRIVILEGE", withAdminOption);
        internal OraclePrivilege GrantAnyRole(bool withAdminOption = false)
            => new OraclePrivilege("GRANT ANY ROLE", withAdminOption);
        internal OraclePrivilege SelectAnyTable(bool withAdminOption = false)
            => new OraclePrivilege("SELECT ANY TABLE", withAdminOption);
        /// <summary>
        /// Privilege that allows a user to Select from DBA views.
        /// </summary>
        public OracleSystemRole SelectCatalogRole(bool withAdminOption = false)
            => new OracleSystemRole("SELECT_CATALOG_ROLE", withAdminOption);
        /// <summary>
        /// OracleRequiredPrivileges tests this role first. When any privilege or role has been
        /// registered and this role is held, its Check returns no missing operations without
        /// testing anything else.
        /// </summary>
        internal OracleSystemRole DBARole(bool withAdminOption = false)
            => new OracleSystemRole("DBA", withAdminOption);
        /// <summary>
        /// Privilege that allows a user to create tables.
        /// </summary>
        public OraclePrivilege CreateTable(bool withAdminOption = false)
            => new OraclePrivilege("CREATE TABLE", withAdminOption);
        /// <summary>
        /// Privilege that allows a user to create views.
        /// </summary>
        public OraclePrivilege CreateView(bool withAdminOption = false)
            => new OraclePrivilege("CREATE VIEW", withAdminOption);
        internal OraclePrivilege CreateRole(bool withAdminOption = false)
            => new OraclePrivilege("CREATE ROLE", withAdminOption);
        /// <summary>
        /// Privilege that allows a user to create a procedure, function, or package.
        /// </summary>
        public OraclePrivilege CreateProcedure(bool withAdminOption = false)
            => new OraclePrivilege("CREATE PROCEDURE", withAdminOption);
        internal OraclePrivilege CreateAnyTable(bool withAdminOption = false)
            => new OraclePrivilege("CREATE ANY TABLE", withAdminOption);
        internal OraclePrivilege CreateAnyIndex(bool withAdminOption = false)
            => new OraclePrivilege("CREATE ANY INDEX", withAdminOption);
        internal OraclePrivilege DropAnyIndex(bool withAdminOption = false)
            => new OraclePrivilege("DROP ANY INDEX", withAdminOption);
        internal OraclePrivilege InsertAnyTable(bool withAdminOption = false)
            => new OraclePrivilege("INSERT ANY TABLE", withAdminOption);
        internal OraclePrivilege UpdateAnyTable(bool withAdminOption = false)
            => new OraclePrivilege("UPDATE ANY TABLE", withAdminOption);
        internal OraclePrivilege DeleteAnyTable(bool withAdminOption = false)
            => new OraclePrivilege("DELETE ANY TABLE", withAdminOption);
        internal OraclePrivilege AlterAnyTable(bool withAdminOption = false)
            => new OraclePrivilege("ALTER ANY TABLE", withAdminOption);
        internal OraclePrivilege GrantAnyObjectPrivilege(bool withAdminOption = false)
            => new OraclePrivilege("GRANT ANY OBJECT PRIVILEGE", withAdminOption);
        internal OraclePrivilege SelectAnySequence(bool withAdminOption = false)
            => new OraclePrivilege("SELECT ANY SEQUENCE", withAdminOption);
        internal OraclePrivilege CreateAnySequence(bool withAdminOption = false)
            => new OraclePrivilege("CREATE ANY SEQUENCE", withAdminOption);

        /// <summary>
        /// A static property initializer creates the single shared instance once, on first use of
        /// the type.
        /// </summary>
        internal static OraclePrivilegeFactory Instance { get; } = new OraclePrivilegeFactory();
    }
}
