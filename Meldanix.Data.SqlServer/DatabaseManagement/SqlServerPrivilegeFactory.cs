using Meldanix.Data.Database;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    /// <summary>
    /// Use this factory to create SQL Server specific privileges. See SQL Server documentation for explanations of these permissions: <see cref="https://msdn.microsoft.com/en-us/library/ms181116.aspx"/>
    /// </summary>
    public sealed class SqlServerPrivilegeFactory
    {
        /// <summary>
        /// CONTROL ON SCHEMA::&lt;name&gt;
        /// </summary>
        public SqlServerPrivilege SchemaControl(Schema schema)
        {
            Guard.VerifyArgumentNotNull(schema, "schema");
            // PermissionName is set separately because the full SQL text is not the bare
            // permission name used in the check.
            return new SqlServerPrivilege(Utils.StringFormatter.Invariant("CONTROL ON SCHEMA::{0}", schema.Name), schema.Name, "schema")
            {
                PermissionName = "CONTROL"
            };
        }

        /// <summary>
        /// The "NULL" argument stands for no securable name at server and database level.
        /// </summary>
        internal SqlServerPrivilege AlterAnyLogin => new SqlServerPrivilege("ALTER ANY LOGIN", "NULL", "SERVER");

        internal SqlServerPrivilege ControlDatabase => new SqlServerPrivilege("CONTROL DATABASE", "NULL", "DATABASE") { PermissionName = "CONTROL" };

        /// <summary>
        /// CREATE VIEW
        /// </summary>
        public SqlServerPrivilege CreateView => new SqlServerPrivilege("CREATE VIEW", "NULL", "DATABASE");

        /// <summary>
        /// CREATE TABLE
        /// </summary>
        public SqlServerPrivilege CreateTable => new SqlServerPrivilege("CREATE TABLE", "NULL", "DATABASE");

        /// <summary>
        /// CREATE PROCEDURE
        /// </summary>
        public SqlServerPrivilege CreateProcedure => new SqlServerPrivilege("CREATE PROCEDURE", "NULL", "DATABASE");

        internal SqlServerPrivilege CreateRole => new SqlServerPrivilege("CREATE ROLE", "NULL", "DATABASE");

        /// <summary>
        /// Private constructor: only the shared Instance exists, and it is handed to callers
        /// through SetSqlServerPrivileges.
        /// </summary>
        private SqlServerPrivilegeFactory() { }

        internal static SqlServerPrivilegeFactory Instance { get; } = new SqlServerPrivilegeFactory();
    }
}
