/*
 * Generates SQL Server DDL and catalog queries that create, alter, drop, inspect and back up
 * tables, indexes, filegroups, logins, users, roles and schemas. DDL text is built by string
 * concatenation and run through a shared execution context. Existence and lookup checks build
 * parameterized queries via the query node builder factory and read a scalar or reader. Catalog
 * metadata for tables is loaded into a fixed-shape DataTable, then folded row by row into table
 * definitions with their columns and indexes. Identity columns are recorded in a shared identity
 * cache while their column text is generated.
 */
namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    using Meldanix.Data.DataProvider.DatabaseManagement;
    using Meldanix.Data.DataProvider.DatabaseOperation;
    using Meldanix.Data.Database;
    using Meldanix.Data.SqlServer.DatabaseOperation;
    using Meldanix.Data.SqlServer.QueryBuilder;
    using Meldanix.Data.SqlServer.Utils;

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Each public override turns a definition object into one statement and executes it
    /// immediately. The internal Generate methods return the same text without executing it, but
    /// generating column text still updates the identity cache.
    /// </summary>
    internal class SqlServerSchemaServices : SchemaServices
    {
        #region Fields
        /// <summary>
        /// Runs every statement and query built here; all database access in this class goes
        /// through it.
        /// </summary>
        private readonly ExecutionContext _executionContext;
        /// <summary>
        /// Turns a column definition into its SQL type text, and turns a catalog type name,
        /// precision, scale and max length back into a data type and length.
        /// </summary>
        private readonly DataTypeStringConverter _dataTypeStringConverter;
        /// <summary>
        /// Receives an entry for each identity column whose text is generated, whether or not the
        /// statement later succeeds.
        /// </summary>
        private readonly IIdentityCache _identityCache;
        /// <summary>
        /// Name of the current database, placed in bracketed ALTER DATABASE statements and used as
        /// the default database of new logins.
        /// </summary>
        private readonly string _databaseName;
        /// <summary>
        /// Used only by GetStoredProcedure, to qualify procedure names with the database.
        /// </summary>
        private readonly SqlServerDatabaseServices _databaseServices;
        /// <summary>
        /// Each parameterized query starts from a fresh builder created by this factory.
        /// </summary>
        private readonly QueryNodeBuilderFactory _queryNodeBuilderFactory;
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves every readonly field null, so any member that reaches a field fails unless a
        /// derived type overrides it; the internal members are virtual for that reason of shape.
        /// </summary>
        protected SqlServerSchemaServices()
        {
        }

        /// <summary>
        /// All dependencies except databaseServices are checked for null, and databaseName must
        /// also be non-empty.
        /// </summary>
        internal SqlServerSchemaServices(
            ExecutionContext executionContext,
            DataTypeStringConverter dataTypeStringConverter,
            IIdentityCache identityCache,
            string databaseName,
            SqlServerDatabaseServices databaseServices,
            QueryNodeBuilderFactory queryNodeBuilderFactory)
        {
            Guard.VerifyArgumentNotNull(executionContext, "executionContext");
            Guard.VerifyArgumentNotNull(dataTypeStringConverter, "dataTypeStringConverter");
            Guard.VerifyArgumentNotNull(identityCache, "identityCache");
            Guard.StringIsNotNullOrEmpty(databaseName, "databaseName");
            Guard.VerifyArgumentNotNull(queryNodeBuilderFactory, "queryNodeBuilderFactory");

            _executionContext = executionContext;
            _dataTypeStringConverter = dataTypeStringConverter;
            _identityCache = identityCache;
            _databaseName = databaseName;
            _databaseServices = databaseServices;
            _queryNodeBuilderFactory = queryNodeBuilderFactory;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Builds a single ALTER TABLE ... ADD with comma-separated columns, for example "ALTER
        /// TABLE dbo.T ADD  A int,  B int" (each column text brings its own leading space). With an
        /// empty sequence the text ends in ADD with no column.
        /// </summary>
        public override void AddTableColumns(TableDefinition tableDefinition, IEnumerable<ColumnDefinition> columnDefinitions)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");
            Guard.VerifyArgumentNotNull(columnDefinitions, "columnDefinitions");

            var sb = new StringBuilder();
            sb.Append("ALTER TABLE " + tableDefinition.SchemaName + "." + tableDefinition.TableName + " ADD ");
            var hadPrevious = false;
            foreach (var definition in columnDefinitions)
            {
                // The flag puts a separator before every column except the first, so the sequence
                // is enumerated only once.
                if (hadPrevious)
                {
                    sb.Append(", ");
                }

                // Identity columns added here are registered in the identity cache as their text
                // is produced.
                AppendColumnNameAndDataType(sb, definition, tableDefinition);
                hadPrevious = true;
            }

            executeNonQuery(sb.ToString());
        }

        /// <summary>
        /// Creates the index on the server's default location; CreateIndexInTablespace is the
        /// variant that appends an ON clause.
        /// </summary>
        public override void CreateIndex(IndexDefinition indexDefinition)
        {
            Guard.VerifyArgumentNotNull(indexDefinition, "indexDefinition");

            executeNonQuery(GenerateCreateIndexStatement(indexDefinition, false));
        }

        /// <summary>
        /// Produces text such as "CREATE UNIQUE CLUSTERED INDEX ix_a ON dbo.T (A, B DESC )", with
        /// the parent table's schema and name. ParentTable must be set or an ArgumentException is
        /// thrown before anything is built.
        /// </summary>
        internal string GenerateCreateIndexStatement(IndexDefinition indexDefinition, bool createInTablespace)
        {
            Guard.VerifyArgumentNotNull(indexDefinition, "indexDefinition");

            if (indexDefinition.ParentTable == null)
            {
                throw new ArgumentException("The ParentTable value needs to be set on the indexDef argument");
            }

            var sb = new StringBuilder();
            // The two flag prefixes carry their own trailing space, so an index that is neither
            // unique nor clustered gives "CREATE INDEX".
            sb.AppendFormat(CultureInfo.InvariantCulture, "CREATE {0}{1}INDEX {2} ON {3}.{4} (",
                indexDefinition.IsUnique ? "UNIQUE " : string.Empty,
                indexDefinition.IsClustered ? "CLUSTERED " : string.Empty,
                indexDefinition.IndexName,
                indexDefinition.ParentTable.SchemaName,
                indexDefinition.ParentTable.TableName);

            // Columns keep the order of the Columns array, which is the key order of the index.
            for (var i = 0; i < indexDefinition.Columns.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }

                var currColumn = indexDefinition.Columns[i];
                sb.Append(currColumn.ColumnName);
                // Only descending columns get a suffix; ascending ones fall back to the SQL Server
                // default and get none.
                var sortKey = currColumn.IndexSortDirection == OrderType.Descending ? " DESC " : string.Empty;
                if (!string.IsNullOrEmpty(sortKey))
                {
                    sb.Append(sortKey);
                }
            }

            sb.Append(')');
            if (createInTablespace)
            {
                // The DbSpace enum value's name is used as the target filegroup name.
                sb.AppendFormat(CultureInfo.InvariantCulture, " ON {0}", indexDefinition.DbSpace.ToString());
            }

            return sb.ToString();
        }

        public override void CreateIndexInTablespace(IndexDefinition indexDefinition)
        {
            Guard.VerifyArgumentNotNull(indexDefinition, "indexDefinition");

            executeNonQuery(GenerateCreateIndexStatement(indexDefinition, true));
        }

        /// <summary>
        /// Runs the statement from GenerateCreateTableStatement without an ON clause.
        /// </summary>
        public override void CreateTable(TableDefinition tableDefinition)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");

            executeNonQuery(GenerateCreateTableStatement(tableDefinition, false));
        }

        /// <summary>
        /// Emits "CREATE TABLE schema.table (" plus each column's text joined by ", ", and
        /// optionally " ON &lt;DbSpace&gt;". Example for columns Id and Name: "CREATE TABLE dbo.T (
        /// Id int NOT NULL IDENTITY,  Name varchar(50))" when the converter yields those type
        /// strings. The argument is not checked here; the public callers check it first.
        /// </summary>
        internal string GenerateCreateTableStatement(TableDefinition tableDefinition, bool createInDbSpace)
        {
            var sb = new StringBuilder(StringFormatter.Invariant("CREATE TABLE {0}.{1} (", tableDefinition.SchemaName,
                tableDefinition.TableName));

            for (var i = 0; i < tableDefinition.Columns.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }

                AppendColumnNameAndDataType(sb, tableDefinition.Columns[i], tableDefinition);
            }

            sb.Append(')');
            if (createInDbSpace)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " ON {0}", tableDefinition.DbSpace.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Appends " name type" followed by " NOT NULL" for primary or foreign key columns and "
        /// IDENTITY" for identity columns. It is shared by create table, add columns and alter
        /// column, so those flags appear in all three statements.
        /// </summary>
        internal void AppendColumnNameAndDataType(StringBuilder builder, ColumnDefinition columnDefinition,
            TableDefinition tableDefinition)
        {
            builder.Append(' ')
                .Append(columnDefinition.ColumnName)
                .Append(' ');

            // The type text, including any length or precision, comes entirely from the converter.
            builder.Append(_dataTypeStringConverter.ConvertToString(columnDefinition));

            if (columnDefinition.IsPrimary || columnDefinition.IsForeignKey)
            {
                builder.Append(" NOT NULL");
            }

            if (columnDefinition.IsIdentity)
            {
                builder.Append(" IDENTITY");
                // The cache entry is added while text is being built, before the statement runs,
                // so a failed statement still leaves the entry behind.
                _identityCache.AddIdentityToCache(new IdentityColumn(columnDefinition.ColumnName,
                    tableDefinition.TableName, tableDefinition.SchemaName));
            }
        }
        public override void CreateTableInTablespace(TableDefinition tableDefinition)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");

            executeNonQuery(GenerateCreateTableStatement(tableDefinition, true));
        }

        /// <inheritdoc />
        public override bool DoesIndexExist(IndexDefinition indexDefinition)
        {
            // Matches on index name and parent table name only; the schema is not part of the
            // query.
            Guard.VerifyArgumentNotNull(indexDefinition, nameof(indexDefinition));

            if (indexDefinition.ParentTable == null)
            {
                throw new ArgumentException("Provided Index Definition does not contain a Parent Table");
            }

            // The helper returns true when the query yields a non-null first value, that is when
            // at least one matching index row exists.
            return executeScalar("SELECT si.name FROM sysindexes si join sys.objects so on si.id = so.object_id WHERE si.name = ",
                                                indexDefinition.IndexName,
                                                "  and so.name = ",
                                                indexDefinition.ParentTable.TableName);
        }

        /// <inheritdoc />
        public override bool DoesTableExist(TableDefinition tableDefinition)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");

            // INFORMATION_SCHEMA.TABLES matches both schema and table name, so a table with the
            // same name in another schema does not count.
            return executeScalar("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = ", tableDefinition.SchemaName, " AND TABLE_NAME = ", tableDefinition.TableName);
        }

        /// <summary>
        /// A tablespace here is a SQL Server filegroup, looked up by name in sys.filegroups.
        /// </summary>
        public override bool DoesTablespaceExist(string tablespaceName)
        {
            Guard.StringIsNotNullOrEmpty(tablespaceName, "tablespaceName");

            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT name FROM sys.filegroups WHERE name = ");
            // Sent as a Char parameter sized to the exact string length.
            builder.AddParameter(SqlDbType.Char, tablespaceName.Length, tablespaceName);

            var query = new SqlServerQueryNodeCompiledQuery(builder);
            return _executionContext.ExecuteScalar<string>(query) != null;
        }

        public override bool DoesViewExist(string schema, string viewName)
        {
            Guard.StringIsNotNullOrEmpty(schema, "schema");
            Guard.StringIsNotNullOrEmpty(viewName, "viewName");

            // Views are looked up the same way as tables, through INFORMATION_SCHEMA.VIEWS with
            // schema and name.
            return executeScalar("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_SCHEMA = ", schema, " AND TABLE_NAME = ", viewName);
        }

        /// <summary>
        /// Shared by the existence checks that take two string values: it interleaves two fixed SQL
        /// fragments with two Char parameters sized to each value's length, and reports whether the
        /// first column of the result is non-null. Both parameters must be non-null because their
        /// lengths are read.
        /// </summary>
        private bool executeScalar(string queryFirstHalf, string parameter1, string querySecondHalf, string parameter2)
        {
            var builder = _queryNodeBuilderFactory.Create();
            builder.Append(queryFirstHalf);
            builder.AddParameter(SqlDbType.Char, parameter1.Length, parameter1);
            builder.Append(querySecondHalf);
            builder.AddParameter(SqlDbType.Char, parameter2.Length, parameter2);

            var query = new SqlServerQueryNodeCompiledQuery(builder);
            return _executionContext.ExecuteScalar<string>(query) != null;
        }

        /// <summary>
        /// The statement names the index and its parent table, so ParentTable must be set on the
        /// definition.
        /// </summary>
        public override void DropIndex(IndexDefinition indexDefinition)
        {
            Guard.VerifyArgumentNotNull(indexDefinition, "indexDefinition");

            executeNonQuery(GenerateDropIndexStatement(indexDefinition));
        }


        public override void DropTable(TableDefinition tableDefinition)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");

            // Schema and table names are placed into the statement as given.
            executeNonQuery("DROP TABLE " + tableDefinition.SchemaName + "." + tableDefinition.TableName);
        }


        /// <summary>
        /// Drops all listed columns in one statement, for example "ALTER TABLE dbo.T DROP COLUMN A,
        /// B". As with AddTableColumns, an empty sequence leaves the statement ending after DROP
        /// COLUMN.
        /// </summary>
        public override void DropTableColumns(TableDefinition tableDefinition, IEnumerable<ColumnDefinition> columnDefinitions)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");
            Guard.VerifyArgumentNotNull(columnDefinitions, "columnDefinitions");

            var sb = new StringBuilder();
            sb.Append("ALTER TABLE " + tableDefinition.SchemaName + "." + tableDefinition.TableName + " DROP COLUMN ");
            var hadPrevious = false;
            foreach (var definition in columnDefinitions)
            {
                if (hadPrevious)
                {
                    sb.Append(", ");
                }
                sb.Append(definition.ColumnName);
                hadPrevious = true;
            }

            executeNonQuery(sb.ToString());
        }

        /// <summary>
        /// Returns column names in their defined order through ORDER BY ORDINAL_POSITION; the list
        /// is empty when the table does not exist.
        /// </summary>
        public override IEnumerable<string> GetColumnNamesFromTable(string schema, string tableName)
        {
            Guard.StringIsNotNullOrEmpty(schema, "schema");
            Guard.StringIsNotNullOrEmpty(tableName, "tableName");

            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = ");
            builder.AddParameter(SqlDbType.Char, schema.Length, schema);
            builder.Append(" AND TABLE_NAME = ");
            builder.AddParameter(SqlDbType.Char, tableName.Length, tableName);
            builder.Append(" ORDER BY ORDINAL_POSITION");

            return getNames(new SqlServerQueryNodeCompiledQuery(builder));
        }

        /// <summary>
        /// The name match uses whatever pattern AddLikeClauseParameter builds from searchString, as
        /// a VarChar parameter, restricted to the given schema.
        /// </summary>
        public override IEnumerable<string> GetTablesStartingWith(string schemaName, string searchString)
        {
            Guard.StringIsNotNullOrEmpty(schemaName, "schemaName");
            Guard.StringIsNotNullOrEmpty(searchString, "searchString");

            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = ");
            builder.AddParameter(SqlDbType.Char, schemaName.Length, schemaName);
            builder.Append(" AND TABLE_NAME LIKE ");
            builder.AddLikeClauseParameter(SqlDbType.VarChar, searchString);

            return getNames(new SqlServerQueryNodeCompiledQuery(builder));
        }

        /// <summary>
        /// Reads the first column of every row as a string into a list, so the reader is closed
        /// before the caller enumerates the result.
        /// </summary>
        private IEnumerable<string> getNames(SqlServerQueryNodeCompiledQuery compiledQuery)
        {
            var returnValue = new List<string>();
            using (var reader = _executionContext.ExecuteReader(compiledQuery))
            {
                while (reader.Read())
                {
                    returnValue.Add(reader.GetString(0));
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Privilege texts are joined with ", ", so privileges rendered as SELECT and INSERT
        /// produce "GRANT SELECT, INSERT on dbo.T to app_role".
        /// </summary>
        public override void GrantRightsToTable(TableDefinition tableDefinition, DatabaseRole databaseRole)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");
            Guard.VerifyArgumentNotNull(databaseRole, "databaseRole");

            var privilegesList = string.Join(", ",
                databaseRole.ObjectPrivileges.Select(z => z.SqlText));

            executeNonQuery(GenerateGrantRightsStatement(tableDefinition, privilegesList, databaseRole.Name));
        }

        /// <summary>
        /// The returned procedure keeps the plain name as well as the name qualified by the
        /// database services.
        /// </summary>
        public override StoredProcedure GetStoredProcedure(string name)
        {
            var fullyQualifiedDatabaseName = _databaseServices.GetDatabaseQualifiedObjectName(name);
            return new SqlServerStoredProcedure(name, fullyQualifiedDatabaseName);
        }

        /// <summary>
        /// The format argument order differs from placeholder order: {3} is the privilege list
        /// placed first, then schema {0}, table {1} and role {2}.
        /// </summary>
        internal string GenerateGrantRightsStatement(TableDefinition tableDefinition, string privilegesList, string roleName)
        {
            return StringFormatter.Invariant("GRANT {3} on {0}.{1} to {2}",
                tableDefinition.SchemaName, tableDefinition.TableName, roleName, privilegesList);
        }

        /// <summary>
        /// Runs raw text with no parameters; the statements passed here are built by concatenation.
        /// </summary>
        private void executeNonQuery(string sqlCommand)
        {
            _executionContext.ExecuteNonQuery(new SqlServerStringCompiledQuery(sqlCommand));
        }

        /// <summary>
        /// Same as executeNonQuery, but hands the execution context a separate message to log
        /// instead of the statement text.
        /// </summary>
        private void executeNonQueryWithOverrideLog(string sqlCommand, string overrideLogMessage)
        {
            _executionContext.ExecuteNonQuery(new SqlServerStringCompiledQuery(sqlCommand), overrideLogMessage);
        }

        /// <summary>
        /// type 'S' in sys.server_principals restricts the match to SQL Server authentication
        /// logins; any non-zero count means the login exists.
        /// </summary>
        internal virtual bool DoesLoginExist(string loginName)
        {
            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COUNT(*) FROM sys.server_principals WHERE name = ");
            builder.AddParameter(SqlDbType.Char, loginName.Length, loginName);
            builder.Append(" AND type = 'S'");

            var query = new SqlServerQueryNodeCompiledQuery(builder);
            return _executionContext.ExecuteScalar<int>(query) != 0;
        }

        /// <summary>
        /// Builds the statement twice: the executed one carries the password with single quotes
        /// doubled inside the quoted literal, and the logged one carries "*****" in its place, so
        /// the real password goes to the server but not to the log. Password policy checking is
        /// switched off for the login.
        /// </summary>
        internal virtual void CreateUserLogin(string username, string password)
        {
            var commandText = "CREATE LOGIN {0} WITH PASSWORD = '{1}', CHECK_POLICY = OFF, DEFAULT_DATABASE = [{2}]";
            var command = StringFormatter.Invariant(commandText, username, password?.Replace("'", "''"),
                _databaseName);
            var logCommand = StringFormatter.Invariant(commandText, username, "*****", _databaseName);
            executeNonQueryWithOverrideLog(command, logCommand);
        }

        /// <summary>
        /// The default schema falls back to dbo when the user has no default schema or its name is
        /// empty. The user name is used both for the new user and the login it maps to, so the
        /// login must already exist under that same name.
        /// </summary>
        internal virtual void CreateDatabaseUser(DatabaseUser user)
        {
            var schemaName = "dbo";
            if (user.DefaultSchema != null && !string.IsNullOrEmpty(user.DefaultSchema.Name))
            {
                schemaName = user.DefaultSchema.Name;
            }

            executeNonQuery(StringFormatter.Invariant("CREATE USER {0} FOR LOGIN {1} WITH DEFAULT_SCHEMA = {2}",
                user.Name, user.Name, schemaName));
        }

        /// <summary>
        /// Looks in sys.database_principals of the current database; type 'S' matches SQL users,
        /// not roles.
        /// </summary>
        internal virtual bool DoesUserExist(string username)
        {
            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COUNT(*) FROM sys.database_principals WHERE name = ");
            builder.AddParameter(SqlDbType.Char, username.Length, username);
            builder.Append(" AND type = 'S'");

            var query = new SqlServerQueryNodeCompiledQuery(builder);
            return _executionContext.ExecuteScalar<int>(query) != 0;
        }

        /// <summary>
        /// Role name goes into the statement unquoted as given.
        /// </summary>
        internal virtual void CreateRole(string roleName)
        {
            executeNonQuery(StringFormatter.Invariant("CREATE ROLE {0}", roleName));
        }

        /// <summary>
        /// type 'R' limits the match to database roles.
        /// </summary>
        internal virtual bool DoesRoleExist(string roleName)
        {
            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COUNT(*) FROM sys.database_principals WHERE name = ");
            builder.AddParameter(SqlDbType.Char, roleName.Length, roleName);
            builder.Append("  AND type = 'R'");

            var query = new SqlServerQueryNodeCompiledQuery(builder);
            return _executionContext.ExecuteScalar<int>(query) != 0;
        }

        /// <summary>
        /// The owner name is used as the AUTHORIZATION principal, so it must already exist in the
        /// database.
        /// </summary>
        internal virtual void CreateSchema(string name, string ownerName)
        {
            executeNonQuery(StringFormatter.Invariant("CREATE SCHEMA {0} AUTHORIZATION {1}", name, ownerName));
        }

        internal virtual bool DoesSchemaExist(string schemaName)
        {
            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COUNT(*) FROM sys.schemas WHERE name = ");
            builder.AddParameter(SqlDbType.Char, schemaName.Length, schemaName);

            var query = new SqlServerQueryNodeCompiledQuery(builder);
            return _executionContext.ExecuteScalar<int>(query) != 0;
        }

        /// <summary>
        /// The physical file name is filePath followed directly by the tablespace file name, so
        /// filePath must end with a separator; GetDefaultTablespacePath returns such a path.
        /// Example: "D:\Data\" + "ts1.ndf" becomes FILENAME = 'D:\Data\ts1.ndf'. The logical file
        /// name and the filegroup name are the same value, so CreateFilegroup with that name has to
        /// run first.
        /// </summary>
        internal virtual void CreateFileAndAddToFilegroup(string logicalName, Tablespace tablespace, string filePath)
        {
            executeNonQuery(
                StringFormatter.Invariant(
                    "ALTER DATABASE [{0}] ADD FILE (NAME = {1}, FILENAME = '{2}', SIZE = {3}MB, FILEGROWTH = {4}MB) TO FILEGROUP {5}",
                    _databaseName,
                    logicalName,
                    (filePath + tablespace.FileName).Replace("'", "''"), tablespace.Size, tablespace.FileGrowth,
                    logicalName));
        }

        /// <summary>
        /// Same as CreateFileAndAddToFilegroup but with no FILENAME clause, leaving file placement
        /// to the server; size and growth are still given in MB.
        /// </summary>
        internal virtual void CreateFileAndAddToAzureFilegroup(string logicalName, Tablespace tablespace)
        {
            executeNonQuery(
                StringFormatter.Invariant(
                    "ALTER DATABASE [{0}] ADD FILE (NAME = {1}, SIZE = {2}MB, FILEGROWTH = {3}MB) TO FILEGROUP {4}",
                    _databaseName,
                    logicalName, tablespace.Size, tablespace.FileGrowth,
                    logicalName));
        }

        /// <summary>
        /// Checks the logical file names of the current database, the same names used by the file
        /// creation methods.
        /// </summary>
        internal virtual bool DoesFileExist(string logicalName)
        {
            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT name FROM sys.database_files WHERE name = ");
            builder.AddParameter(SqlDbType.Char, logicalName.Length, logicalName);

            var query = new SqlServerQueryNodeCompiledQuery(builder);
            return _executionContext.ExecuteScalar<string>(query) != null;
        }

        /// <summary>
        /// The new filegroup is named by logicalName, matching the filegroup target used by the
        /// file creation methods.
        /// </summary>
        internal virtual void CreateFilegroup(string logicalName)
        {
            executeNonQuery(StringFormatter.Invariant("ALTER DATABASE [{0}] ADD FILEGROUP {1}", _databaseName,
                logicalName));
        }

        /// <summary>
        /// Only the user name is bracketed; the role name is placed into the statement as given.
        /// </summary>
        internal virtual void AddUserToRole(string roleName, string userName)
        {
            executeNonQuery(StringFormatter.Invariant("ALTER role {0} ADD member [{1}]", roleName, userName));
        }

        /// <summary>
        /// IS_ROLEMEMBER is evaluated for the given role and user; any non-zero result counts as
        /// membership.
        /// </summary>
        internal virtual bool IsRoleMember(string roleName, string userName)
        {
            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT IS_ROLEMEMBER( ");
            builder.AddParameter(SqlDbType.Char, roleName.Length, roleName);
            builder.Append(", ");
            builder.AddParameter(SqlDbType.Char, userName.Length, userName);
            builder.Append(')');

            var query = new SqlServerQueryNodeCompiledQuery(builder);
            return _executionContext.ExecuteScalar<int>(query) != 0;
        }

        /// <summary>
        /// Reuses AppendColumnNameAndDataType, so the statement is "ALTER TABLE s.t ALTER COLUMN
        /// name type" with the same NOT NULL and IDENTITY suffixes and identity cache side effect
        /// as table creation; the missing space after ALTER COLUMN is supplied by that method's
        /// leading space.
        /// </summary>
        internal virtual void AlterColumnLength(
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "We don't promote this as accessible to external consumers.")]
            TableDefinition tableDefinition, ColumnDefinition column)
        {
            var sb = new StringBuilder();
            sb.Append("ALTER TABLE ").Append(tableDefinition.SchemaName).Append('.').Append(tableDefinition.TableName);
            sb.Append(" ALTER COLUMN");
            AppendColumnNameAndDataType(sb, column, tableDefinition);

            executeNonQuery(sb.ToString());
        }

        /// <summary>
        /// Example: privilegeText "CREATE TABLE" and role app_role give "GRANT CREATE TABLE TO
        /// [app_role]".
        /// </summary>
        internal virtual void GrantPrivilege(string roleName, string privilegeText)
        {
            executeNonQuery(StringFormatter.Invariant("GRANT {0} TO [{1}]", privilegeText, roleName));
        }

        /// <summary>
        /// Reads the physical path of a data file in the default filegroup and strips the file
        /// name, leaving the directory with its trailing separator. A null path makes
        /// RemoveFileFromTableSpaceFilePath throw.
        /// </summary>
        internal virtual string GetDefaultTablespacePath()
        {
            var path = _executionContext.ExecuteScalar<string>(new SqlServerStringCompiledQuery("SELECT physical_name FROM sys.filegroups fg inner join sys.database_files df on df.data_space_id = fg.data_space_id and fg.is_default = 1"));
            return RemoveFileFromTableSpaceFilePath(path);
        }

        /// <summary>
        /// Creates a user that authenticates in the database itself rather than through a server
        /// login. As in CreateUserLogin, the executed text has the password with quotes doubled and
        /// the logged text has "*****"; the default schema falls back to dbo.
        /// </summary>
        internal virtual void CreateContainedDatabaseUser(DatabaseUser user)
        {
            var schemaName = "dbo";
            if (user.DefaultSchema != null && !String.IsNullOrEmpty(user.DefaultSchema.Name))
            {
                schemaName = user.DefaultSchema.Name;
            }

            var commandText = "CREATE USER {0} WITH PASSWORD = '{1}', DEFAULT_SCHEMA = {2}";
            var command = StringFormatter.Invariant(commandText, user.Name, user.Password?.Replace("'", "''"), schemaName);
            var logCommand = StringFormatter.Invariant(commandText, user.Name, "*****", schemaName);
            executeNonQueryWithOverrideLog(command, logCommand);
        }

        /// <summary>
        /// Keeps everything up to and including the last separator, for example "C:\Data\db.mdf"
        /// gives "C:\Data\" and "/var/opt/db.mdf" gives "/var/opt/". A path that mixes both
        /// separators, or has neither, throws ArgumentException; null or empty fails the guard.
        /// </summary>
        internal string RemoveFileFromTableSpaceFilePath(string path)
        {
            Guard.StringIsNotNullOrEmpty(path, "path");

            const string forwardSlashPath = "/";
            const string backSlashPath = "\\";

            var hasForwardSlash = path.Contains(forwardSlashPath);
            var hasBackSlash = path.Contains(backSlashPath);

            if (hasBackSlash && hasForwardSlash)
            {
                throw new ArgumentException("Unable to get default Tablespace path, default path '" + path + "' contains both '" + forwardSlashPath + "' and '" + backSlashPath + "'");
            }
            if (hasForwardSlash)
            {
                // LastIndexOf plus one keeps the separator itself, so the result can be
                // concatenated with a file name.
                return path.Substring(0, path.LastIndexOf(forwardSlashPath, StringComparison.Ordinal) + 1);
            }
            if (hasBackSlash)
            {
                return path.Substring(0, path.LastIndexOf(backSlashPath, StringComparison.Ordinal) + 1);
            }
            throw new ArgumentException("Unable to get default Tablespace path, default path '" + path + "' contains neither '" + forwardSlashPath + "' and '" + backSlashPath + "'");
        }

        /// <summary>
        /// Runs the same catalog query as GetAllTableDefinitionsFromSchema, narrowed to one table,
        /// and returns the first definition or null when no rows match. The heap-or-clustered join
        /// (index type 0 or 1) gives the filegroup the table's data lives on, and the left joins
        /// yield one row per column per index the column is in, plus one row with null index fields
        /// for a column in no index.
        /// </summary>
        internal virtual TableDefinition GetTableDefinitionFromTable(string schemaName, string tableName)
        {
            var builder = _queryNodeBuilderFactory.Create();
            builder
                .Append("SELECT tables.name TableName, filegroups.name DbSpace, columns.name ColumnName, types.name Type, columns.precision Precision, columns.scale Scale, columns.max_length MaxLength, indexes.name IndexName, index_columns.key_ordinal ColumnPosition, indexes.is_unique IsUnique,\n\t\t\tCAST(CASE WHEN indexes.type = 1 THEN 1 ELSE 0 END as bit) IsClustered,\n\t\t\tindex_columns.is_descending_key IsDescending\n\t\t\tFROM sys.schemas\n\t\t\t\t\tJOIN sys.tables on schemas.schema_id = tables.schema_id\n\t\t\t\t\tJOIN sys.indexes heapIndex on heapIndex.object_id = tables.object_id and(heapIndex.type = 0 or heapIndex.type = 1)\n\t\t\t\t\tJOIN sys.filegroups on filegroups.data_space_id = heapIndex.data_space_id\n\t\t\t\t\tJOIN sys.columns on tables.object_id = columns.object_id\n\t\t\t\t\tLEFT OUTER JOIN sys.index_columns on index_columns.object_id = tables.object_id AND index_columns.column_id = columns.column_id\n\t\t\t\t\tJOIN sys.types on types.system_type_id = columns.system_type_id\n\t\t\t\t\tLEFT OUTER JOIN sys.indexes on indexes.object_id = tables.object_id AND index_columns.index_id = indexes.index_id WHERE schemas.name = ")
                .AddParameter(SqlDbType.Char, schemaName.Length, schemaName)
                .Append(" AND tables.name = ")
                .AddParameter(SqlDbType.Char, tableName.Length, tableName)
                .Append(" order by tables.object_id, columns.column_id");

            // Ordering by table object id and column id keeps each table's rows together, which
            // GetTableDefinitionsFromDataTable needs to split tables.
            CompiledQuery query = new SqlServerQueryNodeCompiledQuery(builder);

            using (var dataTable = GetDataTable())
            {
                using (var reader = _executionContext.ExecuteReader(query))
                {
                    // It's possible that the underlying reader is not tagged as "Rows.Count>0" at this point so we are using .Load() here instead
                    dataTable.Load(reader.DataReader);
                }
                // The definitions are fully built before the DataTable is disposed, so returning
                // from inside the using block is fine for the result.
                return GetTableDefinitionsFromDataTable(schemaName, dataTable).FirstOrDefault();
            }
        }

        /// <summary>
        /// Needs ParentTable to be set; it is read without a null check.
        /// </summary>
        internal string GenerateDropIndexStatement(IndexDefinition indexDefinition)
        {
            return "DROP INDEX " + indexDefinition.IndexName + " ON " + indexDefinition.ParentTable.SchemaName
                + "." + indexDefinition.ParentTable.TableName;
        }

        /// <summary>
        /// Counts rows from fn_my_permissions for the caller on the given securable and class that
        /// match the permission name, read back as a bool through the execution context.
        /// </summary>
        internal virtual bool HasPrivilege(string securable, string securableClassName, string permissionName)
        {
            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COUNT(*) FROM fn_my_permissions( ")
                .AddParameter(SqlDbType.Char, securable.Length, securable).Append(" , ")
                .AddParameter(SqlDbType.Char, securableClassName.Length, securableClassName).Append(" ) WHERE permission_name = ")
                .AddParameter(SqlDbType.Char, permissionName.Length, permissionName);
            CompiledQuery query = new SqlServerQueryNodeCompiledQuery(builder);
            return _executionContext.ExecuteScalar<bool>(query);
        }

        /// <summary>
        /// Passing NULL as the securable asks fn_my_permissions about the class itself, such as
        /// server or database level permissions.
        /// </summary>
        internal virtual bool HasPrivilege(string securableClassName, string permissionName)
        {
            var builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COUNT(*) FROM fn_my_permissions( NULL , ")
                .AddParameter(SqlDbType.Char, securableClassName.Length, securableClassName).Append(" ) WHERE permission_name = ")
                .AddParameter(SqlDbType.Char, permissionName.Length, permissionName);
            CompiledQuery query = new SqlServerQueryNodeCompiledQuery(builder);
            return _executionContext.ExecuteScalar<bool>(query);
        }

        /// <summary>
        /// The engine edition number is cast directly to SqlServerDatabaseType, so the enum values
        /// must line up with the numbers the server returns.
        /// </summary>
        internal virtual SqlServerDatabaseType GetDatabaseType()
        {
            CompiledQuery query = new SqlServerStringCompiledQuery("SELECT SERVERPROPERTY('EngineEdition')");

            return (SqlServerDatabaseType)_executionContext.ExecuteScalar<long>(query);
        }

        /// <summary>
        /// DB_NAME() makes this refer to the database the connection is currently using.
        /// </summary>
        internal virtual bool IsContainedDatabase()
        {
            CompiledQuery query = new SqlServerStringCompiledQuery("select containment from sys.databases where name = DB_NAME()");
            return _executionContext.ExecuteScalar<long>(query) == 1; // containment 0 is none, containment 1 is partial which is the contained database
        }

        #endregion

        /// <summary>
        /// Loads every table of the schema in one query and returns one definition per table; an
        /// unknown schema gives an empty sequence.
        /// </summary>
        public override IEnumerable<TableDefinition> GetAllTableDefinitionsFromSchema(string schema)
        {
            Guard.StringIsNotNullOrEmpty(schema, "schema");
            var query = "SELECT tables.name TableName, filegroups.name DbSpace, columns.name ColumnName, types.name Type, columns.precision Precision, columns.scale Scale, columns.max_length MaxLength, indexes.name IndexName, index_columns.key_ordinal ColumnPosition, indexes.is_unique IsUnique, \n\t\t\tCAST (CASE WHEN indexes.type = 1 THEN 1 ELSE 0 END as bit) IsClustered, \n\t\t\tindex_columns.is_descending_key IsDescending \n\t\t\tFROM sys.schemas \n\t\t\t\t\tJOIN sys.tables on schemas.schema_id = tables.schema_id \n\t\t\t\t\tJOIN sys.indexes heapIndex on heapIndex.object_id = tables.object_id and (heapIndex.type = 0 or heapIndex.type = 1)\n\t\t\t\t\tJOIN sys.filegroups on filegroups.data_space_id = heapIndex.data_space_id \n\t\t\t\t\tJOIN sys.columns on tables.object_id = columns.object_id \n\t\t\t\t\tLEFT OUTER JOIN sys.index_columns on index_columns.object_id = tables.object_id AND index_columns.column_id = columns.column_id \n\t\t\t\t\tJOIN sys.types on types.system_type_id = columns.system_type_id \n\t\t\t\t\tLEFT OUTER JOIN sys.indexes on indexes.object_id = tables.object_id AND index_columns.index_id = indexes.index_id \n\t\t\tWHERE schemas.name = ";
            var builder = _queryNodeBuilderFactory.Create();
            builder.Append(query);
            builder.AddParameter(SqlDbType.Char, schema.Length, schema);
            builder.Append(" order by tables.object_id, columns.column_id");

            CompiledQuery compiledQuery = new SqlServerQueryNodeCompiledQuery(builder);
            using (var dataTable = GetDataTable())
            {
                using (var reader = _executionContext.ExecuteReader(compiledQuery))
                {
                    // It's possible that the underlying reader is not tagged as "Rows.Count>0" at this point so we are using .Load() here instead
                    dataTable.Load(reader.DataReader);
                }
                return GetTableDefinitionsFromDataTable(schema, dataTable);
            }
        }

        /// <summary>
        /// Column names and types match the aliases selected by the catalog queries, so Load fills
        /// them by name; the typed columns are what getValueOrDefault reads through Field&lt;T&gt;.
        /// </summary>
        internal DataTable GetDataTable()
        {
            return new DataTable("dbInformation")
            {
                Columns =
                {
                    new DataColumn("TableName", typeof (string)),
                    new DataColumn("DbSpace", typeof (string)),
                    new DataColumn("ColumnName", typeof (string)),
                    new DataColumn("Type", typeof (string)),
                    new DataColumn("Precision", typeof (int)),
                    new DataColumn("Scale", typeof (int)),
                    new DataColumn("MaxLength", typeof (int)),
                    new DataColumn("IndexName", typeof (string)),
                    new DataColumn("ColumnPosition", typeof (int)),
                    new DataColumn("IsUnique", typeof (bool)),
                    new DataColumn("IsClustered", typeof (bool)),
                    new DataColumn("IsDescending", typeof (bool)),
                }
            };
        }

        /// <summary>
        /// Walks rows in order and starts a new table definition whenever TableName changes, so
        /// rows of one table must be contiguous. Example: rows T1,T1,T2 produce a T1 definition
        /// when the first T2 row is reached and a T2 definition after the loop. An empty table
        /// returns an empty list.
        /// </summary>
        internal IEnumerable<TableDefinition> GetTableDefinitionsFromDataTable(string schema, DataTable dataTable)
        {
            Guard.VerifyArgumentNotNull(dataTable, "dataTable");
            Guard.StringIsNotNullOrEmpty(schema, "schema");

            var tableDefinitions = new List<TableDefinition>();

            if (dataTable.Rows.Count == 0)
            {
                return tableDefinitions;
            }

            // The first row seeds the current table and its filegroup, so the loop's first
            // iteration does not emit an empty definition.
            var currentTable = Convert.ToString(dataTable.Rows[0].ItemArray[0], CultureInfo.InvariantCulture);
            var dbSpace = GetDbSpaceFromString((string)dataTable.Rows[0].ItemArray[1]);
            var columnDefinitions = new Dictionary<string, ColumnDefinition>();
            var indexInformation = new SortedDictionary<string, IndexInformation>();

            foreach (DataRow row in dataTable.Rows)
            {
                if (currentTable != getValueOrDefault<string>(row, "TableName"))
                {
                    // The collected columns and indexes are turned into arrays inside
                    // createTableDefinition before the dictionaries are cleared for the next
                    // table.
                    tableDefinitions.Add(createTableDefinition(currentTable, columnDefinitions, indexInformation, dbSpace, schema));

                    // reset for next go-round
                    columnDefinitions.Clear();
                    indexInformation.Clear();
                    dbSpace = GetDbSpaceFromString(getValueOrDefault<string>(row, "DbSpace"));
                    currentTable = getValueOrDefault<string>(row, "TableName");
                }

                // Must run before addIndexInformation, which looks up the column created here by
                // its lowercased name.
                AddColumnDefinition(columnDefinitions, row);
                addIndexInformation(row, columnDefinitions, indexInformation);
            }

            tableDefinitions.Add(createTableDefinition(currentTable, columnDefinitions, indexInformation, dbSpace, schema));

            return tableDefinitions;
        }

        /// <summary>
        /// Rows with no index name come from columns that belong to no index and are skipped.
        /// Otherwise the column's sort direction is taken from IsDescending and the column is added
        /// to the named index at its key position.
        /// </summary>
        private void addIndexInformation(DataRow row, Dictionary<string, ColumnDefinition> columnDefinitions, SortedDictionary<string, IndexInformation> indexDefinitions)
        {
            Guard.VerifyArgumentNotNull(row, "row");
            Guard.VerifyArgumentNotNull(columnDefinitions, nameof(columnDefinitions));
            Guard.VerifyArgumentNotNull(indexDefinitions, nameof(indexDefinitions));

            // Index and column names are lowercased, matching the keys used by AddColumnDefinition
            // and giving case-insensitive grouping.
            var indexName = getLowerStringOrDefault(row, "IndexName");
            var columnName = getLowerStringOrDefault(row, "ColumnName");

            if (!string.IsNullOrEmpty(indexName))
            {
                var columnDefinition = columnDefinitions[columnName].SetIndexSortDirection(
                    getValueOrDefault<bool>(row, "IsDescending") ? OrderType.Descending : OrderType.Ascending);

                // A null position reads as 0, which IndexInformation.AddColumn places after the
                // keyed columns.
                var columnPosition = getValueOrDefault<int>(row, "ColumnPosition");

                var isUnique = getValueOrDefault<bool>(row, "IsUnique");
                var isClustered = getValueOrDefault<bool>(row, "IsClustered");

                AddColumnOrCreateAndAddIndex(indexDefinitions,
                    indexName,
                    isUnique,
                    isClustered,
                    columnPosition,
                    columnDefinition);
            }
        }

        /// <summary>
        /// Case-insensitive enum parse, so "primary" and "PRIMARY" both match; a null or unknown
        /// filegroup name falls back to DbSpace.Primary.
        /// </summary>
        internal DbSpace GetDbSpaceFromString(string dbSpace)
        {
            DbSpace returnValue;
            return Enum.TryParse(dbSpace, true, out returnValue) ? returnValue : DbSpace.Primary;
        }

        /// <summary>
        /// The first row seen for an index fixes its unique and clustered flags; later rows for the
        /// same name only add their column. A repeated position within one index throws from the
        /// sorted dictionary.
        /// </summary>
        internal void AddColumnOrCreateAndAddIndex(SortedDictionary<string, IndexInformation> indexDefinitions, string indexName,
            bool isUnique, bool isClustered, int columnPosition, ColumnDefinition columnDefinition)
        {
            Guard.VerifyArgumentNotNull(indexDefinitions, nameof(indexDefinitions));
            Guard.StringIsNotNullOrEmpty(indexName, "indexName");
            Guard.VerifyArgumentNotNull(columnDefinition, nameof(columnDefinition));

            IndexInformation indexDefinition;
            if (indexDefinitions.TryGetValue(indexName, out indexDefinition))
            {
                indexDefinition.AddColumn(columnPosition, columnDefinition);
                return;
            }

            indexDefinitions.Add(indexName, new IndexInformation(indexName,
                isUnique, isClustered,
                columnPosition, columnDefinition));
        }

        /// <summary>
        /// Indexes come out in name order because the dictionary is sorted by name; each is
        /// converted with its columns in key order.
        /// </summary>
        private static TableDefinition createTableDefinition(string table, Dictionary<string, ColumnDefinition> columnDefinitionsDict,
            SortedDictionary<string, IndexInformation> indexInformation, DbSpace dbSpace, string schema)
        {
            Guard.StringIsNotNullOrEmpty(table, "table");
            Guard.VerifyArgumentNotNull(columnDefinitionsDict, nameof(columnDefinitionsDict));
            Guard.VerifyArgumentNotNull(indexInformation, nameof(indexInformation));

            var columnDefinitions = columnDefinitionsDict.Values.ToArray();

            var indexDefinitions = indexInformation.Values.Select(s => s.ToIndexDefinition()).ToArray();

            return new TableDefinition(table, columnDefinitions, indexDefinitions, dbSpace, null, schema);
        }

        /// <summary>
        /// A column appears in one row per index it belongs to, so only its first row creates a
        /// definition and later rows are ignored. Precision and scale are attached only for Decimal
        /// and Numeric; other types use the length from the converter.
        /// </summary>
        internal void AddColumnDefinition(Dictionary<string, ColumnDefinition> columnDefinitions, DataRow row)
        {
            Guard.VerifyArgumentNotNull(columnDefinitions, "columnDefinitions");
            Guard.VerifyArgumentNotNull(row, "row");

            var colName = getLowerStringOrDefault(row, "ColumnName");

            if (!columnDefinitions.ContainsKey(colName))
            {
                var precision = getValueOrDefault<int>(row, "Precision");
                var sqlTypeScale = getValueOrDefault<int>(row, "Scale");

                var typeName = getLowerStringOrDefault(row, "Type");

                var dataType = _dataTypeStringConverter.GetDataType(typeName, precision, sqlTypeScale);

                // The raw max length from the catalog is passed through the converter along with
                // the type and column name to get the definition's length.
                var length = _dataTypeStringConverter.GetLength(typeName, getValueOrDefault<int>(row, "MaxLength"), colName);

                ColumnDefinition colDef = new ColumnDefinition(colName, dataType, length);

                if (dataType == DataType.Decimal || dataType == DataType.Numeric)
                {
                    colDef.SetPrecisionAndScale(precision, sqlTypeScale);
                }

                columnDefinitions.Add(colName, colDef);
            }
        }

        /// <summary>
        /// Returns null when the value is null, so callers receive null rather than an empty
        /// string.
        /// </summary>
        private static string getLowerStringOrDefault(DataRow row, string columnName)
        {
            Guard.VerifyArgumentNotNull(row, "row");
            Guard.StringIsNotNullOrEmpty(columnName, "columnName");
            return getValueOrDefault<string>(row, columnName)?.ToLowerInvariant();
        }

        /// <summary>
        /// DBNull becomes default(T): null for strings, 0 for ints and false for bools, which the
        /// index code relies on for missing positions and flags.
        /// </summary>
        private static T getValueOrDefault<T>(DataRow row, string columnName)
        {
            Guard.VerifyArgumentNotNull(row, "row");
            Guard.StringIsNotNullOrEmpty(columnName, "columnName");
            if (!row.IsNull(columnName))
            {
                return row.Field<T>(columnName);
            }

            return default(T);
        }

        /// <summary>
        /// The constraint name is the table name plus "_pk", for example "ALTER TABLE dbo.Orders
        /// ADD CONSTRAINT Orders_pk PRIMARY KEY (Id, Line)"; a second call on the same table reuses
        /// the name.
        /// </summary>
        public override void AddColumnPrimaryConstraint(TableDefinition tableDef, IEnumerable<ColumnDefinition> columns)
        {
            var sb = new StringBuilder();
            sb.Append("ALTER TABLE " + tableDef.SchemaName + "." + tableDef.TableName + " ADD CONSTRAINT "
                + tableDef.TableName + "_pk PRIMARY KEY (");
            var hadPrevious = false;
            foreach (var definition in columns)
            {
                if (hadPrevious)
                {
                    sb.Append(", ");
                }
                sb.Append(definition.ColumnName);
                hadPrevious = true;
            }

            sb.Append(')');
            executeNonQuery(sb.ToString());
        }

        /// <summary>
        /// The backup table is created first and then filled from the main table using the main
        /// table's columns, in the main table's schema.
        /// </summary>
        public override void CreateAndPopulateBackupTableInTablespace(TableDefinition mainTableDef, TableDefinition backupTableDef)
        {
            CreateTableInTablespace(backupTableDef);
            insertIntoAsSelect(mainTableDef.SchemaName, mainTableDef.TableName, backupTableDef.TableName, mainTableDef.Columns);
        }

        /// <summary>
        /// Same as the tablespace variant but creates the backup table without an ON clause.
        /// </summary>
        public override void CreateAndPopulateBackupTable(TableDefinition mainTableDef, TableDefinition backupTableDef)
        {
            CreateTable(backupTableDef);
            insertIntoAsSelect(mainTableDef.SchemaName, mainTableDef.TableName, backupTableDef.TableName, mainTableDef.Columns);
        }

        /// <summary>
        /// Emits the same column list on both sides, for example "INSERT INTO dbo.T_bak (A, B)
        /// SELECT A, B FROM dbo.T", so both tables must have those columns and the sequence is
        /// enumerated twice. Source and target share one schema.
        /// </summary>
        private void insertIntoAsSelect(
            string schemaName,
            string tableToSelect,
            string tableToInsert,
            IEnumerable<ColumnDefinition> columns)
        {
            var sb = new StringBuilder(96);
            sb.Append("INSERT INTO " + schemaName + "." + tableToInsert + " (");
            bool needsSeperator = false;
            foreach (var definition in columns)
            {
                if (needsSeperator)
                {
                    sb.Append(", ");
                }
                sb.Append(definition.ColumnName);
                needsSeperator = true;
            }

            sb.Append(") SELECT ");
            needsSeperator = false;
            foreach (var definition in columns)
            {
                if (needsSeperator)
                {
                    sb.Append(", ");
                }
                sb.Append(definition.ColumnName);
                needsSeperator = true;
            }

            sb.Append(" FROM " + schemaName + "." + tableToSelect);
            executeNonQuery(sb.ToString());
        }

        /// <summary>
        /// Removes all rows; RollbackTable only appends, so a restore that replaces content calls
        /// this first.
        /// </summary>
        public override void TruncateTable(TableDefinition mainTable)
        {
            executeNonQuery("TRUNCATE TABLE " + mainTable.SchemaName + "." + mainTable.TableName);
        }

        /// <summary>
        /// Copies rows from the backup table back into the main table with the main table's
        /// columns; rows already in the main table stay.
        /// </summary>
        public override void RollbackTable(TableDefinition mainTable, string backupTableName)
        {
            insertIntoAsSelect(mainTable.SchemaName, backupTableName, mainTable.TableName, mainTable.Columns);
        }

        /// <summary>
        /// Collects the columns of one index while catalog rows are read, keyed by position so they
        /// come out in key order regardless of row order.
        /// </summary>
        internal sealed class IndexInformation
        {
            internal string Name { get; }
            internal bool IsUnique { get; }
            internal bool IsClustered { get; }
            internal DbSpace DbSpace { get; }
            /// <summary>
            /// Keys are key positions; ToIndexDefinition emits values in ascending key order, so
            /// positions 2 then 1 produce [column at 1, column at 2].
            /// </summary>
            internal SortedDictionary<int, ColumnDefinition> Columns { get; }

            internal IndexInformation(string name, bool isUnique, bool isClustered, int columnPosition, ColumnDefinition column)
            {
                Guard.StringIsNotNullOrEmpty(name, "name");
                Guard.VerifyArgumentNotNull(column, "column");

                Name = name;
                IsUnique = isUnique;
                IsClustered = isClustered;
                Columns = new SortedDictionary<int, ColumnDefinition>();
                // The first column is added at construction, so an instance never has an empty
                // column set.
                AddColumn(columnPosition, column);
            }

            /// <summary>
            /// Copies the sorted columns into an array and carries over the unique and clustered
            /// flags.
            /// </summary>
            internal IndexDefinition ToIndexDefinition()
            {
                var colDefs = new ColumnDefinition[Columns.Count];
                Columns.Values.CopyTo(colDefs, 0);
                return new IndexDefinition(Name, colDefs, this.DbSpace) { IsClustered = IsClustered, IsUnique = IsUnique };
            }

            /// <summary>
            /// A position of 0 is replaced by int.MaxValue minus the current count, so such columns
            /// sort after every real key position. Example: with two columns held, a 0 becomes
            /// 2147483645; a later 0 with three held becomes 2147483644 and sorts before it.
            /// </summary>
            internal void AddColumn(int columnPosition, ColumnDefinition columnDefinition)
            {
                if (columnPosition == 0)
                {
                    columnPosition = int.MaxValue - Columns.Count;
                }

                // Adding a position that is already present throws ArgumentException from the
                // sorted dictionary.
                Columns.Add(columnPosition, columnDefinition);
            }
        }
    }
}
