/*
 * Collects the privileges a database operation needs and later tests them against the server.
 * Callers first call the AddCheck methods, each of which records a control-database,
 * control-schema, create-table or alter-any-login privilege taken from the factory. Check then
 * runs the recorded checks through the schema services and returns the SQL text of each one that
 * failed. Each field keeps the first privilege stored in it, so repeating a call changes nothing.
 */
using Meldanix.Data.Database;
using System.Collections.Generic;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class SqlServerRequiredPrivileges
    {
        private SqlServerPrivilegeFactory _sqlServerPrivilegeFactory;
        private readonly SqlServerSchemaServices _schemaServices;
        private SqlServerPrivilege _controlDatabase;
        private SqlServerPrivilege _controlSchema;
        private SqlServerPrivilege _createTable;
        private SqlServerPrivilege _alterAnyLogin;

        /// <summary>
        /// Sets no fields, so the factory and the schema services stay null.
        /// </summary>
        protected SqlServerRequiredPrivileges()
        {
        }

        internal SqlServerRequiredPrivileges(SqlServerPrivilegeFactory sqlServerPrivilegeFactory, SqlServerSchemaServices schemaServices)
        {
            Guard.VerifyArgumentNotNull(sqlServerPrivilegeFactory, "sqlServerPrivilegeFactory");
            _sqlServerPrivilegeFactory = sqlServerPrivilegeFactory;
            _schemaServices = schemaServices;
        }

        internal virtual void AddCheckTableSpacePrivileges()
        {
            setControlDatabase();
        }

        internal virtual void AddCheckInsertData()
        {
            setControlDatabase();
        }

        internal virtual void AddCheckInsertData(Schema schema)
        {
            setControlSchema(schema);
        }

        internal virtual void AddCheckCreateTables()
        {
            setControlDatabase();
        }

        internal virtual void AddCheckCreateTables(Schema schema)
        {
            // Creating tables in a named schema records both CREATE TABLE and control of that
            // schema.
            _createTable = setCheck(_sqlServerPrivilegeFactory.CreateTable, _createTable);
            setControlSchema(schema);
        }

        internal virtual void AddCheckAlterTable()
        {
            setControlDatabase();
        }

        internal virtual void AddCheckAlterTable(Schema schema)
        {
            setControlSchema(schema);
        }

        internal virtual void AddCheckAddIndex()
        {
            setControlDatabase();
        }

        internal virtual void AddCheckAddIndex(Schema schema)
        {
            setControlSchema(schema);
        }

        internal virtual void AddCheckDropIndex()
        {
            setControlDatabase();
        }

        internal virtual void AddCheckDropIndex(Schema schema)
        {
            setControlSchema(schema);
        }

        /// <summary>
        /// This check is tested by Check whenever it was added, whether or not control of the
        /// database was also requested.
        /// </summary>
        internal virtual void AddCheckUserAndLoginCreationPrivileges()
        {
            _alterAnyLogin = setCheck(_sqlServerPrivilegeFactory.AlterAnyLogin, _alterAnyLogin);
        }

        internal virtual void AddCheckUserAndRoleManagementPrivileges()
        {
            setControlDatabase();
        }
        
        internal virtual void AddCheckCRUD()
        {
            setControlDatabase();
        }

        internal virtual void AddCheckCRUD(Schema schema)
        {
            setControlSchema(schema);
        }

        /// <summary>
        /// Returns the stored privilege when one is set, otherwise the new one, so once a field
        /// holds a privilege it is never replaced.
        /// </summary>
        private static SqlServerPrivilege setCheck(SqlServerPrivilege privilege, SqlServerPrivilege member)
        {
            return member ?? privilege;
        }

        private void setControlDatabase()
        {
            _controlDatabase = setCheck(_sqlServerPrivilegeFactory.ControlDatabase, _controlDatabase);
        }

        private void setControlSchema(Schema schema)
        {
            // The factory builds the schema privilege on every call, even when the field already
            // holds one and the new privilege is discarded.
            _controlSchema = setCheck(_sqlServerPrivilegeFactory.SchemaControl(schema), _controlSchema);
        }
        internal virtual IEnumerable<string> Check()
        {
            List<string> failedChecks = new List<string>();
            // Control of the database covers the narrower rights, so when it was requested the
            // schema and create-table checks are skipped. For example, after AddCheckCRUD() and
            // AddCheckCreateTables(schema), only CONTROL on the database is tested, plus ALTER ANY
            // LOGIN if it was added.
            if (_controlDatabase != null)
            {
                executePrivilegeCheck(_controlDatabase, failedChecks);
            }
            else
            {
                if (_controlSchema != null)
                {
                    executePrivilegeCheck(_controlSchema, failedChecks);
                }
                if (_createTable != null)
                {
                    executePrivilegeCheck(_createTable, failedChecks);
                }
            }
            if (_alterAnyLogin != null)
            {
                executePrivilegeCheck(_alterAnyLogin, failedChecks);
            }
            // An empty list means that every recorded check passed or that nothing was recorded.
            return failedChecks;
        }

        private void executePrivilegeCheck(SqlServerPrivilege sqlServerPrivilege, List<string> failedChecks)
        {
            if (!sqlServerPrivilege.Check(_schemaServices))
            {
                failedChecks.Add(sqlServerPrivilege.SqlText);
            }
        }
    }
}
