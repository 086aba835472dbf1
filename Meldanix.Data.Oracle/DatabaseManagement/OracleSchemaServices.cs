/*
 * Builds Oracle DDL and catalog queries for tables, columns, indexes, tablespaces, users, roles
 * and privileges, and runs them all through one shared ExecutionContext. DDL text is assembled
 * with StringBuilder or concatenation and sent through executeNonQuery, while existence checks and
 * lookups are built with a fresh QueryNodeBuilder, with the compared values passed through
 * AddUpperParameter, and run as scalar or reader queries. Reading a schema back loads joined
 * catalog rows into a DataTable shaped by CreateDbInfoDataTable and fetches function-based index
 * expressions separately. GetTableDefinitionsFromDataTable then folds both into TableDefinitions,
 * calling AddColumnDefinition, addIndexInformation and processFunctionBasedIndexes on each row in
 * that order over shared per-table dictionaries. Every column written into DDL goes through
 * AppendColumnNameAndDataType, which also registers identity columns in the identity cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Oracle.DatabaseOperation;
using Meldanix.Data.Oracle.QueryBuilder;
using Meldanix.Data.Oracle.Utils;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    /// <summary>
    /// Overrides the SchemaServices operations for Oracle and adds internal virtual helpers for
    /// users, roles, privileges and tablespaces that a subclass can replace.
    /// </summary>
    internal class OracleSchemaServices : SchemaServices
    {
        /// <summary>
        /// Each query method asks this factory for a new builder, so no builder state is carried
        /// from one query to the next.
        /// </summary>
        private readonly QueryNodeBuilderFactory _queryNodeBuilderFactory;

        /// <summary>
        /// Runs every statement and query the class issues, both non-queries and scalar or reader
        /// queries.
        /// </summary>
        private readonly ExecutionContext _executionContext;
        /// <summary>
        /// Used in both directions: ConvertToString renders a column's type for DDL, and
        /// GetDataType maps catalog type text, precision and scale back to a DataType.
        /// </summary>
        private readonly DataTypeStringConverter _dataTypeStringConverter;
        /// <summary>
        /// Receives an IdentityColumn entry whenever an identity column is written into DDL text.
        /// </summary>
        private readonly IIdentityCache _identityCache;
        /// <summary>
        /// Read only by GetStoredProcedure, to qualify a procedure name.
        /// </summary>
        private readonly OracleDatabaseServices _databaseServices;

        /// <summary>
        /// Leaves every dependency field null, so a subclass created through it must override any
        /// member that touches those fields.
        /// </summary>
        protected OracleSchemaServices()
        {
        }

        internal OracleSchemaServices(ExecutionContext executionContext, DataTypeStringConverter dataTypeStringConverter, IIdentityCache identityCache, OracleDatabaseServices databaseServices, QueryNodeBuilderFactory queryNodeBuilderFactory)
        {
            // Four of the five dependencies are checked here; databaseServices is stored as
            // passed.
            Guard.VerifyArgumentNotNull(executionContext, nameof(executionContext));
            Guard.VerifyArgumentNotNull(dataTypeStringConverter, nameof(dataTypeStringConverter));
            Guard.VerifyArgumentNotNull(identityCache, nameof(identityCache));
            Guard.VerifyArgumentNotNull(queryNodeBuilderFactory, nameof(queryNodeBuilderFactory));

            _executionContext = executionContext;
            _dataTypeStringConverter = dataTypeStringConverter;
            _identityCache = identityCache;
            _databaseServices = databaseServices;
            _queryNodeBuilderFactory = queryNodeBuilderFactory;
        }

        /// <summary>
        /// Adds several columns in one ALTER TABLE statement, for example "ALTER TABLE s.t ADD ( a
        /// NUMBER,  b VARCHAR2(10))" for two columns, with the exact type text coming from the
        /// converter.
        /// </summary>
        public override void AddTableColumns(TableDefinition tableDefinition, IEnumerable<ColumnDefinition> columnDefinitions)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));
            Guard.VerifyArgumentNotNull(columnDefinitions, nameof(columnDefinitions));

            StringBuilder sb = new StringBuilder();
            sb.Append("ALTER TABLE " + tableDefinition.SchemaName + "." + tableDefinition.TableName + " ADD (");

            // Copying to an array enumerates the input once and lets the loop index decide where
            // separators go.
            ColumnDefinition[] columns = columnDefinitions.ToArray();
            for (int loop = 0; loop < columns.Length; ++loop)
            {
                // A comma goes before every column except the first, so the list never ends with a
                // separator.
                if (loop > 0)
                {
                    sb.Append(", ");
                }

                ColumnDefinition colDef = columns[loop];
                // Identity columns among the new ones are added to the identity cache while this
                // text is built, before the statement runs.
                AppendColumnNameAndDataType(sb, colDef, tableDefinition);
            }

            sb.Append(')');

            executeNonQuery(sb.ToString());
        }

        /// <summary>
        /// Same statement as CreateIndexInTablespace, without the TABLESPACE clause.
        /// </summary>
        public override void CreateIndex(IndexDefinition indexDefinition)
        {
            Guard.VerifyArgumentNotNull(indexDefinition, nameof(indexDefinition));

            executeNonQuery(GenerateCreateIndexStatement(indexDefinition, false));
        }

        public override void CreateIndexInTablespace(IndexDefinition indexDefinition)
        {
            Guard.VerifyArgumentNotNull(indexDefinition, nameof(indexDefinition));

            executeNonQuery(GenerateCreateIndexStatement(indexDefinition, true));
        }

        /// <summary>
        /// Same statement as CreateTableInTablespace, without the TABLESPACE clause.
        /// </summary>
        public override void CreateTable(TableDefinition tableDefinition)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));

            executeNonQuery(GenerateCreateTableStatement(tableDefinition, false));
        }

        public override void CreateTableInTablespace(TableDefinition tableDefinition)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));

            executeNonQuery(GenerateCreateTableStatement(tableDefinition, true));
        }

        /// <summary>
        /// Matches on index, table and table owner names; all are upper-cased to match the
        /// catalog's stored names.
        /// </summary>
        public override bool DoesIndexExist(IndexDefinition indexDefinition)
        {
            Guard.VerifyArgumentNotNull(indexDefinition, nameof(indexDefinition));
            // The parent table supplies both the table name and the owner used in the catalog
            // filter, so an index without one cannot be looked up.
            if (indexDefinition.ParentTable is null)
            {
                throw new ArgumentException("Provided Index Definition does not contain a Parent Table");
            }

            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            // The query returns the index name when a matching row exists; the method only tests
            // whether that result is null.
            builder.Append("SELECT index_name FROM all_indexes WHERE index_name = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, indexDefinition.IndexName);
            builder.Append(" AND table_name = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, indexDefinition.ParentTable.TableName);
            builder.Append(" AND table_owner = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, indexDefinition.ParentTable.SchemaName);

            // The builder's text and parameters are wrapped as a compiled query for the execution
            // context.
            CompiledQuery query = new OracleQueryNodeCompiledQuery(builder);

            string result = _executionContext.ExecuteScalar<string>(query);
            // A non-null scalar means at least one catalog row matched.
            return result != null;
        }

        /// <summary>
        /// Checks all_tables for the owner and table name pair; the result is true when the
        /// returned name is non-null.
        /// </summary>
        public override bool DoesTableExist(TableDefinition tableDefinition)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));

            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT table_name FROM all_tables WHERE owner = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, tableDefinition.SchemaName);
            builder.Append(" AND table_name = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, tableDefinition.TableName);

            CompiledQuery query = new OracleQueryNodeCompiledQuery(builder);

            string result = _executionContext.ExecuteScalar<string>(query);
            return result != null;
        }

        /// <summary>
        /// Looks in user_tablespaces, which has no owner column, so the match is on the tablespace
        /// name alone.
        /// </summary>
        public override bool DoesTablespaceExist(string tablespaceName)
        {
            Guard.StringIsNotNullOrEmpty(tablespaceName, nameof(tablespaceName));

            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT tablespace_name FROM user_tablespaces WHERE tablespace_name = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, tablespaceName);

            CompiledQuery query = new OracleQueryNodeCompiledQuery(builder);

            string result = _executionContext.ExecuteScalar<string>(query);
            return result != null;
        }

        /// <summary>
        /// Both arguments must be non-empty; the lookup matches owner and view name in all_views.
        /// </summary>
        public override bool DoesViewExist(string schema, string viewName)
        {
            Guard.StringIsNotNullOrEmpty(schema, nameof(schema));
            Guard.StringIsNotNullOrEmpty(viewName, nameof(viewName));

            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT view_name FROM all_views WHERE owner = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, schema);
            builder.Append(" AND view_name = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, viewName);

            CompiledQuery query = new OracleQueryNodeCompiledQuery(builder);

            string result = _executionContext.ExecuteScalar<string>(query);
            return result != null;
        }

        /// <summary>
        /// ParentTable must be set, because its schema name qualifies the index name, giving "DROP
        /// INDEX s.ix".
        /// </summary>
        public override void DropIndex(IndexDefinition indexDefinition)
        {
            Guard.VerifyArgumentNotNull(indexDefinition, nameof(indexDefinition));

            executeNonQuery("DROP INDEX " + indexDefinition.ParentTable.SchemaName + "." + indexDefinition.IndexName);
        }

        /// <summary>
        /// Drops the table by schema-qualified name, for example "DROP TABLE s.t".
        /// </summary>
        public override void DropTable(TableDefinition tableDefinition)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));

            executeNonQuery("DROP TABLE " + tableDefinition.SchemaName + "." + tableDefinition.TableName);
        }

        public override void DropTableColumns(TableDefinition tableDefinition, IEnumerable<ColumnDefinition> columnDefinitions)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));
            Guard.VerifyArgumentNotNull(columnDefinitions, nameof(columnDefinitions));

            // Produces, for example, "ALTER TABLE s.t DROP (a, b)"; only ColumnName is read from
            // each definition.
            executeNonQuery("ALTER TABLE " + tableDefinition.SchemaName + "." + tableDefinition.TableName + " DROP (" + string.Join(", ", columnDefinitions.Select(x => x.ColumnName)) + ")");
        }

        /// <summary>
        /// Returns one TableDefinition per table owned by the schema, or an empty sequence when the
        /// catalog has no rows for it.
        /// </summary>
        public override IEnumerable<TableDefinition> GetAllTableDefinitionsFromSchema(string schemaName)
        {
            Guard.StringIsNotNullOrEmpty(schemaName, nameof(schemaName));

            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            // The inner join yields each table column, and the outer joins repeat a column once
            // for every index it belongs to, or leave the index fields null when it has none.
            // Ordering by table and COLUMN_ID keeps a table's rows together in column order.
            builder.Append(@"SELECT ALL_TABLES.TABLE_NAME TableName, ALL_TABLES.TABLESPACE_NAME DbSpace, ALL_TAB_COLUMNS.COLUMN_NAME ColumnName, ALL_TAB_COLUMNS.DATA_TYPE Type, 
                                    ALL_TAB_COLUMNS.DATA_PRECISION Precision, ALL_TAB_COLUMNS.DATA_SCALE Scale, ALL_TAB_COLUMNS.CHAR_COL_DECL_LENGTH MaxLength, 
					                ALL_INDEXES.INDEX_NAME IndexName, ALL_IND_COLUMNS.COLUMN_POSITION ColumnPosition, 
				                    CASE ALL_INDEXES.UNIQUENESS WHEN 'UNIQUE' THEN 1 ELSE 0 END IsUnique, 
				                    CASE ALL_IND_COLUMNS.DESCEND WHEN 'DESC' THEN 1 ELSE 0 END IsDescending 
				            FROM ALL_TABLES 
				            JOIN ALL_TAB_COLUMNS ON ALL_TAB_COLUMNS.TABLE_NAME = ALL_TABLES.TABLE_NAME AND ALL_TAB_COLUMNS.OWNER = ALL_TABLES.OWNER 
				            LEFT OUTER JOIN ALL_IND_COLUMNS ON ALL_IND_COLUMNS.TABLE_NAME = ALL_TABLES.TABLE_NAME AND ALL_IND_COLUMNS.TABLE_OWNER = ALL_TABLES.OWNER AND ALL_IND_COLUMNS.COLUMN_NAME = ALL_TAB_COLUMNS.COLUMN_NAME 
				            LEFT OUTER JOIN ALL_INDEXES ON ALL_INDEXES.INDEX_NAME = ALL_IND_COLUMNS.INDEX_NAME AND ALL_INDEXES.OWNER = ALL_IND_COLUMNS.INDEX_OWNER 
				            WHERE ALL_TABLES.OWNER = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, schemaName);
            builder.Append(" ORDER BY ALL_TABLES.TABLE_NAME, ALL_TAB_COLUMNS.COLUMN_ID");

            using DataTable dbInfo = CreateDbInfoDataTable();
            // The reader is disposed as soon as Load has copied the rows, so the connection is not
            // held while definitions are built.
            using (DatabaseReader dbReader = _executionContext.ExecuteReader(new OracleQueryNodeCompiledQuery(builder)))
            {
                // Load fills the columns created by CreateDbInfoDataTable by matching them to the
                // SELECT aliases.
                dbInfo.Load(dbReader.DataReader);
            }

            // The function-based index query is skipped when no tables were found.
            if (dbInfo.Rows.Count == 0)
            {
                return Enumerable.Empty<TableDefinition>();
            }

            IEnumerable<FunctionBasedIndexInformation> tablesWithFunctionIndexes = getFunctionBasedIndexes(schemaName);
            // The result is a fully built list, so it stays usable after dbInfo is disposed when
            // this method returns.
            return GetTableDefinitionsFromDataTable(schemaName, dbInfo, tablesWithFunctionIndexes);
        }

        /// <summary>
        /// Turns rows shaped like CreateDbInfoDataTable into TableDefinitions, one per distinct
        /// TableName, with table and column names lower-cased and schemaName passed through
        /// unchanged.
        /// </summary>
        internal IEnumerable<TableDefinition> GetTableDefinitionsFromDataTable(string schemaName, DataTable dataTable, IEnumerable<FunctionBasedIndexInformation> tablesWithFunctionalIndexes)
        {
            // The capacity is an upper bound, since a table needs at least one row.
            List<TableDefinition> outputTables = new List<TableDefinition>(dataTable.Rows.Count);
            // Maps the Column Name -> the Column Definition
            Dictionary<string, ColumnDefinition> columnDefinitions = new Dictionary<string, ColumnDefinition>(StringComparer.OrdinalIgnoreCase);
            // Maps the Index Name -> Index Information
            SortedDictionary<string, IndexInformation> indexDefinitions = new SortedDictionary<string, IndexInformation>(StringComparer.OrdinalIgnoreCase);

            // GroupBy keeps the first-seen order of table names, and within a group the rows keep
            // their column order from the query.
            foreach (IGrouping<string, DataRow> tableGroup in dataTable.AsEnumerable().GroupBy(x => x.Field<string>("TableName")))
            {
                // Also used to match function-based indexes, whose table names are lower-cased in
                // the same way.
                string tableNameLowered = tableGroup.Key.ToLowerInvariant();
                string dbSpaceString = null;
                DbSpace dbspace = 0;

                foreach (DataRow row in tableGroup)
                {
                    // The tablespace is taken from the first row of the table that has a non-empty
                    // DbSpace; later rows do not change it.
                    if (string.IsNullOrEmpty(dbSpaceString))
                    {
                        dbSpaceString = getValueOrDefault<string>(row, "DbSpace");
                        // Parsing ignores case, so "MAIN" or "main" become DbSpace.Main, and any
                        // text that does not parse also falls back to DbSpace.Main. If no row has
                        // a DbSpace, the value stays at the enum's zero value.
                        dbspace = Enum.TryParse(dbSpaceString, true, out DbSpace parsedDbSpace) ? parsedDbSpace : DbSpace.Main;
                    }

                    // This must run before the two calls below, because both look the row's column
                    // up in columnDefinitions by name and would fail with a missing key otherwise.
                    AddColumnDefinition(columnDefinitions, row);
                    addIndexInformation(row, columnDefinitions, indexDefinitions);
                    // Passes the row's lower-cased column name so function-based indexes on that
                    // column can join the table's index list.
                    processFunctionBasedIndexes(columnDefinitions, indexDefinitions, tablesWithFunctionalIndexes, tableNameLowered, getValueOrDefault<string>(row, "ColumnName")?.ToLowerInvariant());
                }

                // The ToArray calls copy the current columns and indexes before the dictionaries
                // are cleared below; without the copy the next table's rows would overwrite them.
                // Indexes come out sorted by name because indexDefinitions is a SortedDictionary.
                outputTables.Add(new TableDefinition(tableNameLowered, columnDefinitions.Values.ToArray(), indexDefinitions.Values.Select(s => s.ToIndexDefinition()).ToArray(), dbspace, schemaName: schemaName));
                // The dictionaries are shared across groups, so clearing them here keeps one
                // table's columns and indexes out of the next.
                columnDefinitions.Clear();
                indexDefinitions.Clear();
                dbSpaceString = null;
            }

            return outputTables;
        }

        /// <summary>
        /// Returns the table's column names in their catalog COLUMN_ID order, as stored in the
        /// catalog, without changing case.
        /// </summary>
        public override IEnumerable<string> GetColumnNamesFromTable(string schemaName, string tableName)
        {
            Guard.StringIsNotNullOrEmpty(schemaName, nameof(schemaName));
            Guard.StringIsNotNullOrEmpty(tableName, nameof(tableName));

            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COLUMN_NAME FROM ALL_TAB_COLUMNS WHERE OWNER = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, schemaName);
            builder.Append(" AND TABLE_NAME = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, tableName);
            builder.Append(" ORDER BY COLUMN_ID");

            List<string> columnNames = new List<string>();
            using (DatabaseReader dbReader = _executionContext.ExecuteReader(new OracleQueryNodeCompiledQuery(builder)))
            {
                while (dbReader.Read())
                {
                    // Reads the first and only selected column of each row.
                    columnNames.Add(dbReader.GetString(0));
                }
            }

            // An unknown table or schema yields an empty list rather than an error.
            return columnNames;
        }

        /// <summary>
        /// Lists names of tables in the schema whose names match the search text through the LIKE
        /// clause.
        /// </summary>
        public override IEnumerable<string> GetTablesStartingWith(string schemaName, string searchString)
        {
            Guard.StringIsNotNullOrEmpty(schemaName, nameof(schemaName));
            Guard.StringIsNotNullOrEmpty(searchString, nameof(searchString));

            QueryNodeBuilder nodeBuilder = _queryNodeBuilderFactory.Create();
            nodeBuilder.Append("SELECT TABLE_NAME FROM ALL_TABLES WHERE OWNER = ");
            nodeBuilder.AddUpperParameter(OracleDataType.Varchar2, 0, schemaName);
            nodeBuilder.Append(" AND TABLE_NAME LIKE ");
            // The search text is upper-cased here before being given to AddLikeClauseParameter,
            // while the owner goes through AddUpperParameter.
            nodeBuilder.AddLikeClauseParameter(OracleDataType.Varchar2, searchString.ToUpperInvariant());

            return getNames(new OracleQueryNodeCompiledQuery(nodeBuilder));
        }

        /// <summary>
        /// Collects the first column of every row into a list, so all names are read before the
        /// reader is disposed.
        /// </summary>
        private IEnumerable<string> getNames(OracleQueryNodeCompiledQuery compiledQuery)
        {
            List<string> names = new List<string>();
            using (DatabaseReader dbReader = _executionContext.ExecuteReader(compiledQuery))
            {
                while (dbReader.Read())
                {
                    names.Add(dbReader.GetString(0));
                }
            }

            return names;
        }

        /// <summary>
        /// Grants the role's object privileges on one table in a single statement.
        /// </summary>
        public override void GrantRightsToTable(TableDefinition tableDefinition, DatabaseRole databaseRole)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));
            Guard.VerifyArgumentNotNull(databaseRole, nameof(databaseRole));

            // With two privileges whose SqlText are SELECT and INSERT, this gives "GRANT SELECT,
            // INSERT ON s.t TO rolename".
            executeNonQuery("GRANT " + string.Join(", ", databaseRole.ObjectPrivileges.Select(x => x.SqlText)) + " ON " + tableDefinition.SchemaName + "." + tableDefinition.TableName + " TO " + databaseRole.Name);
        }

        /// <summary>
        /// Creates an OracleStoredProcedure holding both the given name and the form qualified by
        /// the database services; no query runs here.
        /// </summary>
        public override StoredProcedure GetStoredProcedure(string name)
        {
            string databaseOwnedObjectName = _databaseServices.GetDatabaseQualifiedObjectName(name);
            return new OracleStoredProcedure(name, databaseOwnedObjectName);
        }

        /// <summary>
        /// Writes " name type" and, for identity columns, the identity clause; it is shared by
        /// table creation, column addition and AlterColumnLength.
        /// </summary>
        internal void AppendColumnNameAndDataType(StringBuilder builder, ColumnDefinition columnDefinition, TableDefinition tableDefinition)
        {
            // First adding a space will avoid a false positive where two consequtive calls would pass that a space was added because this would add one after the comma
            builder.Append(' ');
            // The leading space appended just before this also lets AlterColumnLength follow "
            // MODIFY" directly and still produce "MODIFY name".
            builder.Append(columnDefinition.ColumnName);
            builder.Append(' ');

            // The converter renders the full type text, including length or precision when it
            // applies.
            builder.Append(_dataTypeStringConverter.ConvertToString(columnDefinition));
            if (columnDefinition.IsIdentity)
            {
                //Starting with Oracle12c the GENERATED ALWAYS AS IDENTITY snippet allows an auto increment column
                builder.Append(" GENERATED ALWAYS AS IDENTITY");
                // The column is added to the cache while the text is built, so it is cached even
                // if the statement later fails.
                _identityCache.AddIdentityToCache(new IdentityColumn(columnDefinition.ColumnName, tableDefinition.TableName, tableDefinition.SchemaName));
            }
        }

        /// <summary>
        /// Builds CREATE [UNIQUE] INDEX text for the parent table's schema, optionally followed by
        /// a TABLESPACE clause; the text is returned, not executed.
        /// </summary>
        internal string GenerateCreateIndexStatement(IndexDefinition indexDefinition, bool createInTablespace)
        {
            Guard.VerifyArgumentNotNull(indexDefinition, nameof(indexDefinition));

            if (indexDefinition.ParentTable is null)
            {
                throw new ArgumentException("The ParentTable value needs to be set on the indexDef argument");
            }

            StringBuilder sb = new StringBuilder();
            // Placeholder {2} is used twice, so index and table share the parent table's schema. A
            // unique index ix_a on s.t gives "CREATE UNIQUE INDEX s.ix_a ON s.t (".
            sb.AppendFormat(CultureInfo.InvariantCulture, "CREATE{0} INDEX {2}.{1} ON {2}.{3} (", indexDefinition.IsUnique ? " UNIQUE" : string.Empty, indexDefinition.IndexName, indexDefinition.ParentTable.SchemaName, indexDefinition.ParentTable.TableName);

            for (int colIndex = 0; colIndex < indexDefinition.Columns.Length; ++colIndex)
            {
                if (colIndex > 0)
                {
                    sb.Append(", ");
                }

                ColumnDefinition column = indexDefinition.Columns[colIndex];
                sb.Append(column.ColumnName);

                // Descending columns get " DESC " and ascending ones get nothing, so columns a
                // ascending and b descending give "(a, b DESC )".
                string sortDirection = column.IndexSortDirection == OrderType.Descending ? " DESC " : string.Empty;
                if (!string.IsNullOrEmpty(sortDirection))
                {
                    sb.Append(sortDirection);
                }
            }

            sb.Append(')');

            if (createInTablespace)
            {
                // The tablespace name is the DbSpace enum member's name, for example "TABLESPACE
                // Main".
                sb.AppendFormat(CultureInfo.InvariantCulture, " TABLESPACE {0}", indexDefinition.DbSpace.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds CREATE TABLE text with every column from AppendColumnNameAndDataType, for example
        /// "CREATE TABLE s.t ( id NUMBER GENERATED ALWAYS AS IDENTITY,  name VARCHAR2(50))", with
        /// the type text coming from the converter.
        /// </summary>
        internal string GenerateCreateTableStatement(TableDefinition tableDefinition, bool createInTablespace)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE ").Append(tableDefinition.SchemaName).Append('.').Append(tableDefinition.TableName).Append(" (");

            for (int colIndex = 0; colIndex < tableDefinition.Columns.Length; ++colIndex)
            {
                if (colIndex > 0)
                {
                    sb.Append(", ");
                }

                ColumnDefinition columnDefinition = tableDefinition.Columns[colIndex];
                // Each identity column is registered in the identity cache while this text is
                // generated, even when the caller only wants the text.
                AppendColumnNameAndDataType(sb, columnDefinition, tableDefinition);

            }

            sb.Append(')');

            if (createInTablespace)
            {
                // As with indexes, the clause uses the DbSpace enum member's name.
                sb.AppendFormat(CultureInfo.InvariantCulture, " TABLESPACE {0}", tableDefinition.DbSpace.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Wraps raw SQL text as an OracleStringCompiledQuery; every DDL and grant statement in the
        /// class runs through here or through the logging variant below.
        /// </summary>
        private void executeNonQuery(string sqlCommand)
        {
            _executionContext.ExecuteNonQuery(new OracleStringCompiledQuery(sqlCommand));
        }

        /// <summary>
        /// Runs the real SQL while passing a separate message to the execution context for logging,
        /// so secrets in the statement can be kept out of the log.
        /// </summary>
        private void executeNonQueryWithOverrideLog(string sqlCommand, string overrideLogMessage)
        {
            _executionContext.ExecuteNonQuery(new OracleStringCompiledQuery(sqlCommand), overrideLogMessage);
        }

        /// <summary>
        /// Reads every function-based index expression for indexes owned by the schema and reduces
        /// each expression to a lower-cased column name so it can be matched to table columns.
        /// </summary>
        private IEnumerable<FunctionBasedIndexInformation> getFunctionBasedIndexes(string schemaName)
        {
            Guard.StringIsNotNullOrEmpty(schemaName, nameof(schemaName));

            using DataTable dbInfo = new DataTable
            {
                Locale = CultureInfo.InvariantCulture,
                Columns =
                {
                    new DataColumn("TABLE_NAME", typeof(string)),
                    new DataColumn("INDEX_NAME", typeof(string)),
                    new DataColumn("COLUMN_EXPRESSION", typeof(string)),
                    new DataColumn("IsUnique", typeof(bool)),
                    new DataColumn("IsClustered", typeof(bool)),
                    new DataColumn("IsDescending", typeof(bool)),
                    new DataColumn("COLUMN_POSITION", typeof(int))
                }
            };

            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            // One row per indexed expression, joined to its column position to get the sort
            // direction and to its index to get uniqueness.
            builder.Append(@"SELECT ALL_IND_EXPRESSIONS.TABLE_NAME, 
                                        ALL_IND_EXPRESSIONS.INDEX_NAME, 
                                        ALL_IND_EXPRESSIONS.COLUMN_EXPRESSION, 
                                        ALL_IND_EXPRESSIONS.COLUMN_POSITION, 
				                        CASE ALL_INDEXES.UNIQUENESS WHEN 'UNIQUE' THEN 1 ELSE 0 END IsUnique, 
				                        CASE ALL_IND_COLUMNS.DESCEND WHEN 'DESC' THEN 1 ELSE 0 END IsDescending 
				                 FROM ALL_IND_EXPRESSIONS 
				                 JOIN ALL_IND_COLUMNS ON ALL_IND_COLUMNS.INDEX_NAME = ALL_IND_EXPRESSIONS.INDEX_NAME AND ALL_IND_COLUMNS.INDEX_OWNER = ALL_IND_EXPRESSIONS.INDEX_OWNER AND ALL_IND_COLUMNS.COLUMN_POSITION = ALL_IND_EXPRESSIONS.COLUMN_POSITION 
				                 JOIN ALL_INDEXES ON ALL_INDEXES.INDEX_NAME = ALL_IND_EXPRESSIONS.INDEX_NAME AND ALL_INDEXES.OWNER = ALL_IND_EXPRESSIONS.INDEX_OWNER 
				                 WHERE ALL_IND_COLUMNS.INDEX_OWNER = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, schemaName);

            using (DatabaseReader dbReader = _executionContext.ExecuteReader(new OracleQueryNodeCompiledQuery(builder)))
            {
                dbInfo.Load(dbReader.DataReader);
            }

            // An empty list tells processFunctionBasedIndexes to skip matching altogether.
            if (dbInfo.Rows.Count == 0)
            {
                return Enumerable.Empty<FunctionBasedIndexInformation>();
            }

            List<FunctionBasedIndexInformation> functionBasedIndexInfo = new List<FunctionBasedIndexInformation>(dbInfo.Rows.Count);

            foreach (DataRow row in dbInfo.Rows)
            {
                // A null expression becomes empty, so the string checks below never see null.
                string columnExpression = getValueOrDefault<string>(row, "COLUMN_EXPRESSION") ?? string.Empty;
                // For SYS_EXTRACT_UTC("CREATED_AT"), 29 characters long, Substring(17, 29 - 19)
                // drops the 17-character prefix and the closing quote and parenthesis, leaving
                // CREATED_AT.
                if (columnExpression.StartsWith("SYS_EXTRACT_UTC(\"", StringComparison.OrdinalIgnoreCase))
                {
                    //SYS_EXTRACT_UTC("COLUMN_EXPRESSION") - trimming the SYS_EXTRACT_UTC(" ") from the expression
                    columnExpression = columnExpression.Substring(17, columnExpression.Length - 19);
                }
                else
                {
                    //otherwise, just trim the quotes around the column
                    columnExpression = columnExpression.Trim('"');
                }

                // Table and index names are lower-cased to match the keys that
                // GetTableDefinitionsFromDataTable uses.
                string table = getValueOrDefault<string>(row, "TABLE_NAME")?.ToLowerInvariant();
                string indexName = getValueOrDefault<string>(row, "INDEX_NAME")?.ToLowerInvariant();
                bool isDescending = getValueOrDefault<bool>(row, "IsDescending");
                _ = getValueOrDefault<bool>(row, "IsClustered");
                bool isUnique = getValueOrDefault<bool>(row, "IsUnique");
                int columnPosition = getValueOrDefault<int>(row, "COLUMN_POSITION");

                // The column name is lower-cased here too, so the dictionary lookups in
                // processFunctionBasedIndexes find the column added for the same row.
                functionBasedIndexInfo.Add(new FunctionBasedIndexInformation(table, columnExpression?.ToLowerInvariant(), indexName, isDescending, isUnique, columnPosition));
            }

            return functionBasedIndexInfo;
        }

        /// <summary>
        /// Adds a column definition from the row unless the column is already present, which
        /// happens when a column appears on several rows because it belongs to several indexes.
        /// </summary>
        internal void AddColumnDefinition(Dictionary<string, ColumnDefinition> columnDefinitions, DataRow row)
        {
            Guard.VerifyArgumentNotNull(columnDefinitions, nameof(columnDefinitions));
            Guard.VerifyArgumentNotNull(row, nameof(row));

            // A null column name becomes the empty-string key rather than failing.
            string columnNameLowered = getValueOrDefault<string>(row, "ColumnName")?.ToLowerInvariant() ?? string.Empty;

            // Only the first row for a column sets its type, length and precision; repeated rows
            // are ignored.
            if (!columnDefinitions.ContainsKey(columnNameLowered))
            {
                int maxLength = 0;
                int precision = getValueOrDefault<int>(row, "Precision");
                int scale = getValueOrDefault<int>(row, "Scale");

                string dataTypeString = getValueOrDefault<string>(row, "Type") ?? string.Empty;
                // Null precision or scale reach the converter as 0, through getValueOrDefault.
                DataType dataType = _dataTypeStringConverter.GetDataType(dataTypeString, precision, scale);
                // The length is taken from MaxLength for Varchar, and for NVarchar only when the
                // catalog type text contains "varchar", as in NVARCHAR2 with a declared length of
                // 100, which gives 100.
                if (dataType == DataType.Varchar // Oracle Varchar is the same as Varchar2
                    || (dataType == DataType.NVarchar
                        && dataTypeString.IndexOf("varchar", StringComparison.InvariantCultureIgnoreCase) >= 0)) // If it's an NVarChar, it's an NVarChar2, otherwise is an NClob
                {
                    // Any other type keeps a maximum length of 0.
                    maxLength = getValueOrDefault<int>(row, "MaxLength");
                }
                else if (dataType == DataType.NVarchar)
                {
                    // NClob columns get a fixed maximum length
                    maxLength = 64000;
                }

                ColumnDefinition colDef = new ColumnDefinition(columnNameLowered, dataType, maxLength);

                // Precision and scale are applied only to Decimal and Numeric, so a NUMBER mapped
                // to one of these with precision 10 and scale 2 keeps both values.
                if (dataType == DataType.Decimal || dataType == DataType.Numeric)
                {
                    colDef.SetPrecisionAndScale(precision, scale);
                }

                columnDefinitions.Add(columnNameLowered, colDef);
            }
        }

        /// <summary>
        /// Records the row's index membership for its column, creating the IndexInformation on the
        /// first row for an index name and adding to it on later rows.
        /// </summary>
        private static void addIndexInformation(DataRow row, Dictionary<string, ColumnDefinition> columnDefinitions, SortedDictionary<string, IndexInformation> indexDefinitions)
        {
            Guard.VerifyArgumentNotNull(row, nameof(row));
            Guard.VerifyArgumentNotNull(columnDefinitions, nameof(columnDefinitions));
            Guard.VerifyArgumentNotNull(indexDefinitions, nameof(indexDefinitions));

            string indexNameLowered = getValueOrDefault<string>(row, "IndexName")?.ToLowerInvariant() ?? string.Empty;
            string columnNameLowered = getValueOrDefault<string>(row, "ColumnName")?.ToLowerInvariant() ?? string.Empty;

            // Rows from the outer join with no index have a null IndexName and add nothing.
            if (!string.IsNullOrEmpty(indexNameLowered))
            {
                // The column must already be in columnDefinitions, so AddColumnDefinition has to
                // run first for the same row. The ColumnDefinition returned with the sort
                // direction is the one placed into the index.
                ColumnDefinition colDef = columnDefinitions[columnNameLowered].SetIndexSortDirection(getValueOrDefault<bool>(row, "IsDescending") ? OrderType.Descending : OrderType.Ascending);

                int colPosition = getValueOrDefault<int>(row, "ColumnPosition");
                bool isUnique = getValueOrDefault<bool>(row, "IsUnique");

                // Uniqueness is taken from the row that first creates the index; later rows
                // contribute only a column and its position.
                if (indexDefinitions.TryGetValue(indexNameLowered, out IndexInformation indexInformation))
                {
                    indexInformation.AddColumn(colPosition, colDef);
                }
                else
                {
                    indexDefinitions.Add(indexNameLowered, new IndexInformation(indexNameLowered, isUnique, colPosition, colDef));
                }
            }
        }

        /// <summary>
        /// Maps a database null to default(T), so missing strings become null, numbers 0 and flags
        /// false; non-null values are read with Field&lt;T&gt;.
        /// </summary>
        private static T getValueOrDefault<T>(DataRow row, string columnName)
        {
            Guard.VerifyArgumentNotNull(row, nameof(row));
            Guard.StringIsNotNullOrEmpty(columnName, nameof(columnName));

            return !row.IsNull(columnName) ? row.Field<T>(columnName) : default;
        }

        /// <summary>
        /// The statement runs with the real password, while the logged copy built on the next line
        /// shows five asterisks in its place.
        /// </summary>
        internal virtual void CreateDatabaseUser(string userName, string password)
        {
            const string sqlTemplate = "CREATE USER {0} IDENTIFIED BY {1}";

            string sql = StringFormatter.Invariant(sqlTemplate, userName, password);
            string sqlLog = StringFormatter.Invariant(sqlTemplate, userName, "*****");

            executeNonQueryWithOverrideLog(sql, sqlLog);
        }

        /// <summary>
        /// Counts DBA_USERS rows for the name, bound as a Char parameter sized to the name's
        /// length; a null name fails at Length before any query runs.
        /// </summary>
        internal virtual bool DoesUserExist(string username)
        {
            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COUNT(*) FROM SYS.DBA_USERS WHERE username = ");
            builder.AddUpperParameter(OracleDataType.Char, username.Length, username);

            int numberOfUsers = _executionContext.ExecuteScalar<int>(new OracleQueryNodeCompiledQuery(builder));
            return numberOfUsers > 0;
        }

        /// <summary>
        /// Builds "CREATE ROLE name" with the role name inserted directly into the text.
        /// </summary>
        internal virtual void CreateRole(string roleName)
        {
            executeNonQuery(StringFormatter.Invariant("CREATE ROLE {0}", roleName));
        }

        /// <summary>
        /// Works like DoesUserExist against DBA_ROLES; a count above zero means the role exists.
        /// </summary>
        internal virtual bool DoesRoleExist(string roleName)
        {
            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COUNT(*) FROM SYS.DBA_ROLES WHERE ROLE = ");
            builder.AddUpperParameter(OracleDataType.Char, roleName.Length, roleName);

            int numberOfUsers = _executionContext.ExecuteScalar<int>(new OracleQueryNodeCompiledQuery(builder));
            return numberOfUsers > 0;
        }

        /// <summary>
        /// Builds "GRANT role TO user" with both names inserted directly into the text.
        /// </summary>
        internal virtual void AddUserToRole(string roleName, string userName)
        {
            executeNonQuery(StringFormatter.Invariant("GRANT {0} TO {1}", roleName, userName));
        }

        /// <summary>
        /// Re-declares the column's name and type with "ALTER TABLE s.t MODIFY name type", so any
        /// new length comes from the converter's rendering of the given definition.
        /// </summary>
        internal virtual void AlterColumnLength(TableDefinition tableDefinition, ColumnDefinition column)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ALTER TABLE ").Append(tableDefinition.SchemaName).Append('.').Append(tableDefinition.TableName);

            // No space follows MODIFY here because AppendColumnNameAndDataType writes one first.
            sb.Append(" MODIFY");
            AppendColumnNameAndDataType(sb, column, tableDefinition);

            executeNonQuery(sb.ToString());
        }

        /// <summary>
        /// True when DBA_ROLE_PRIVS has at least one row granting the role to the user; both values
        /// are bound as Char parameters sized to their lengths.
        /// </summary>
        internal virtual bool IsRoleMember(string systemRoleName, string userName)
        {
            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT COUNT(*) FROM DBA_ROLE_PRIVS WHERE GRANTED_ROLE = ");
            builder.AddUpperParameter(OracleDataType.Char, systemRoleName.Length, systemRoleName);
            builder.Append(" AND GRANTEE = ");
            builder.AddUpperParameter(OracleDataType.Char, userName.Length, userName);

            int numberOfRoles = _executionContext.ExecuteScalar<int>(new OracleQueryNodeCompiledQuery(builder));
            return numberOfRoles > 0;
        }

        /// <summary>
        /// Appends the privilege's option text directly after the role name, giving "GRANT
        /// privilege TO role" followed by any option clause.
        /// </summary>
        internal virtual void GrantPrivilege(string roleName, OraclePrivilege privilege)
        {
            executeNonQuery(StringFormatter.Invariant("GRANT {0} TO {1}{2}", privilege.SqlText, roleName, privilege.OptionText()));
        }

        /// <summary>
        /// Looks up a data file of the database's default permanent tablespace and returns its
        /// directory, including the trailing separator.
        /// </summary>
        internal virtual string GetDefaultTablespacePath()
        {
            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append(@"SELECT FILE_NAME from DBA_DATA_FILES files INNER JOIN DATABASE_PROPERTIES props ON files.TABLESPACE_NAME = props.PROPERTY_VALUE and props.PROPERTY_NAME = 'DEFAULT_PERMANENT_TABLESPACE'");

            // A null or empty result is rejected by the guard in RemoveFileFromTableSpaceFilePath.
            string tableSpaceFilePath = _executionContext.ExecuteScalar<string>(new OracleQueryNodeCompiledQuery(builder));
            return RemoveFileFromTableSpaceFilePath(tableSpaceFilePath);
        }

        /// <summary>
        /// Cuts a file path back to its directory and keeps the final separator, so
        /// CreateTablespace can append a file name directly.
        /// </summary>
        internal string RemoveFileFromTableSpaceFilePath(string path)
        {
            Guard.StringIsNotNullOrEmpty(path, nameof(path));

            string forwardSlash = "/";
            string backSlash = @"\";

            bool containsForwardSlash = path.Contains(forwardSlash);
            bool containsbackSlash = path.Contains(backSlash);
            // A path containing both separator kinds is rejected rather than guessed.
            if (containsbackSlash && containsForwardSlash)
            {
                throw new ArgumentException($"Unable to get default Tablespace path, default path '{path}' contains both '{forwardSlash}' and '{backSlash}'");
            }

            if (containsForwardSlash)
            {
                // "/u01/oradata/users01.dbf" becomes "/u01/oradata/".
                return path.Substring(0, path.LastIndexOf(forwardSlash, StringComparison.Ordinal) + 1);
            }

            if (containsbackSlash)
            {
                return path.Substring(0, path.LastIndexOf(backSlash, StringComparison.Ordinal) + 1);
            }

            // Reached only when the path has no separator at all.
            throw new ArgumentException($"Unable to get default Tablespace path, default path '{path}' contains neither '{forwardSlash}' and '{backSlash}'");
        }

        /// <summary>
        /// Same catalog query as GetAllTableDefinitionsFromSchema, narrowed to one table, and
        /// returns null when nothing matches.
        /// </summary>
        internal virtual TableDefinition GetTableDefinitionFromTable(string schemaName, string tableName)
        {
            Guard.StringIsNotNullOrEmpty(schemaName, nameof(schemaName));

            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append(@"SELECT ALL_TABLES.TABLE_NAME TableName, ALL_TABLES.TABLESPACE_NAME DbSpace, ALL_TAB_COLUMNS.COLUMN_NAME ColumnName, ALL_TAB_COLUMNS.DATA_TYPE Type, 
                                    ALL_TAB_COLUMNS.DATA_PRECISION Precision, ALL_TAB_COLUMNS.DATA_SCALE Scale, ALL_TAB_COLUMNS.CHAR_COL_DECL_LENGTH MaxLength, 
					                ALL_INDEXES.INDEX_NAME IndexName, ALL_IND_COLUMNS.COLUMN_POSITION ColumnPosition, 
				                    CASE ALL_INDEXES.UNIQUENESS WHEN 'UNIQUE' THEN 1 ELSE 0 END IsUnique, 
				                    CASE ALL_IND_COLUMNS.DESCEND WHEN 'DESC' THEN 1 ELSE 0 END IsDescending 
				            FROM ALL_TABLES 
				            JOIN ALL_TAB_COLUMNS ON ALL_TAB_COLUMNS.TABLE_NAME = ALL_TABLES.TABLE_NAME AND ALL_TAB_COLUMNS.OWNER = ALL_TABLES.OWNER 
				            LEFT OUTER JOIN ALL_IND_COLUMNS ON ALL_IND_COLUMNS.TABLE_NAME = ALL_TABLES.TABLE_NAME AND ALL_IND_COLUMNS.TABLE_OWNER = ALL_TABLES.OWNER AND ALL_IND_COLUMNS.COLUMN_NAME = ALL_TAB_COLUMNS.COLUMN_NAME 
				            LEFT OUTER JOIN ALL_INDEXES ON ALL_INDEXES.INDEX_NAME = ALL_IND_COLUMNS.INDEX_NAME AND ALL_INDEXES.OWNER = ALL_IND_COLUMNS.INDEX_OWNER 
				            WHERE ALL_TABLES.OWNER = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, schemaName);
            builder.Append(" AND ALL_TABLES.TABLE_NAME = ");
            builder.AddUpperParameter(OracleDataType.Varchar2, 0, tableName);
            builder.Append(" ORDER BY ALL_TABLES.TABLE_NAME, ALL_TAB_COLUMNS.COLUMN_ID");

            using DataTable dbInfo = CreateDbInfoDataTable();
            using (DatabaseReader dbReader = _executionContext.ExecuteReader(new OracleQueryNodeCompiledQuery(builder)))
            {
                dbInfo.Load(dbReader.DataReader);
            }

            if (dbInfo.Rows.Count == 0)
            {
                return null;
            }

            IEnumerable<FunctionBasedIndexInformation> tablesWithFunctionIndexes = getFunctionBasedIndexes(schemaName);
            // The filter on owner and table name leaves a single TableName group, so Single
            // returns that table's definition.
            return GetTableDefinitionsFromDataTable(schemaName, dbInfo, tablesWithFunctionIndexes).Single();
        }

        /// <summary>
        /// Adds function-based indexes that cover the current row's column to the table's index
        /// information, with their own position, direction and uniqueness.
        /// </summary>
        private static void processFunctionBasedIndexes(Dictionary<string, ColumnDefinition> columnDefinitions, SortedDictionary<string, IndexInformation> indexDefinitions, IEnumerable<FunctionBasedIndexInformation> tablesWithFunctionalIndexes, string tableNameLowered, string columnName)
        {
            // Skips matching entirely when the schema has no function-based indexes.
            if (tablesWithFunctionalIndexes.Any())
            {
                // Matches on lower-cased table name and on the expression reduced to a column
                // name; a null columnName matches nothing.
                IEnumerable<FunctionBasedIndexInformation> matchingIndexes = tablesWithFunctionalIndexes.Where(x => x.Table.Equals(tableNameLowered, StringComparison.OrdinalIgnoreCase) && x.Column.Equals(columnName, StringComparison.OrdinalIgnoreCase));

                foreach (FunctionBasedIndexInformation functionIndex in matchingIndexes)
                {
                    // The lookup works because the matching column was added for this same row
                    // just before, and the dictionary ignores case.
                    ColumnDefinition functionBasedColumnDefinition = columnDefinitions[functionIndex.Column].SetIndexSortDirection(functionIndex.Direction);
                    // An index already created from an earlier row gains this column; otherwise a
                    // new IndexInformation is started with it.
                    if (indexDefinitions.TryGetValue(functionIndex.IndexName, out IndexInformation indexInformation))
                    {
                        indexInformation.AddColumn(functionIndex.ColumnPosition, functionBasedColumnDefinition);
                    }
                    else
                    {
                        indexDefinitions.Add(functionIndex.IndexName, new IndexInformation(functionIndex.IndexName, functionIndex.IsUnique, functionIndex.ColumnPosition, functionBasedColumnDefinition));
                    }
                }
            }
        }

        /// <summary>
        /// Column names match the aliases in the catalog SELECT, which lets Load fill them, and are
        /// the names GetTableDefinitionsFromDataTable and its helpers read.
        /// </summary>
        internal DataTable CreateDbInfoDataTable()
        {
            return new DataTable("dbInformation")
            {
                Locale = CultureInfo.InvariantCulture,
                Columns =
                {
                    new DataColumn("TableName", typeof(string)),
                    new DataColumn("DbSpace", typeof(string)),
                    new DataColumn("ColumnName", typeof(string)),
                    new DataColumn("Type", typeof(string)),
                    new DataColumn("Precision", typeof(int)),
                    new DataColumn("Scale", typeof(int)),
                    new DataColumn("MaxLength", typeof(int)),
                    new DataColumn("IndexName", typeof(string)),
                    new DataColumn("ColumnPosition", typeof(int)),
                    new DataColumn("IsUnique", typeof(bool)),
                    new DataColumn("IsDescending", typeof(bool))
                }
            };
        }

        /// <summary>
        /// Returns "DROP INDEX name ON s.t" text without running it; DropIndex builds and runs its
        /// own statement instead.
        /// </summary>
        internal string GenerateDropIndexStatement(IndexDefinition indexDefinition)
        {
            return "DROP INDEX " + indexDefinition.IndexName + " ON " + indexDefinition.ParentTable.SchemaName + "." + indexDefinition.ParentTable.TableName;
        }

        /// <summary>
        /// With filePath "/u01/oradata/", FileName "main01.dbf", Size 100 and FileGrowth 10 this
        /// runs "CREATE TABLESPACE name DATAFILE '/u01/oradata/main01.dbf' SIZE 100M REUSE
        /// AUTOEXTEND ON NEXT 10M ..." with both sizes in megabytes.
        /// </summary>
        internal virtual void CreateTablespace(string logicalName, Tablespace tablespace, string filePath)
        {
            executeNonQuery(StringFormatter.Invariant("CREATE TABLESPACE {0} DATAFILE '{1}' SIZE {2}M REUSE AUTOEXTEND ON NEXT {3}M SEGMENT SPACE MANAGEMENT AUTO EXTENT MANAGEMENT LOCAL",
                    logicalName,
                    filePath + tablespace.FileName,
                    tablespace.Size,
                    tablespace.FileGrowth));
        }

        /// <summary>
        /// Checks the current user's own system privileges and reports the result as one of three
        /// states through checkadminOption.
        /// </summary>
        internal virtual OraclePrivilegeChecks DoesUserHaveSystemPrivilege(string privlege)
        {
            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT ADMIN_OPTION FROM SYS.USER_SYS_PRIVS WHERE PRIVILEGE = ");
            builder.AddUpperParameter(OracleDataType.Char, privlege.Length, privlege);

            return checkadminOption(new OracleQueryNodeCompiledQuery(builder));
        }

        /// <summary>
        /// Same three-state check, against roles granted directly to the current user.
        /// </summary>
        internal virtual OraclePrivilegeChecks DoesUserHaveSystemRole(string privlege)
        {
            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append("SELECT ADMIN_OPTION FROM SYS.USER_ROLE_PRIVS WHERE GRANTED_ROLE = ");
            builder.AddUpperParameter(OracleDataType.Char, privlege.Length, privlege);

            return checkadminOption(new OracleQueryNodeCompiledQuery(builder));
        }

        /// <summary>
        /// Maps the ADMIN_OPTION scalar to three states: null gives DoesNotHavePrivilege, "YES" in
        /// any case gives HasAdminRights, and any other value, such as "NO", gives
        /// DoesNotHaveAdminRights.
        /// </summary>
        private OraclePrivilegeChecks checkadminOption(CompiledQuery query)
        {
            object adminOption = _executionContext.ExecuteScalar<object>(query);

            if (adminOption != null && Convert.ToString(adminOption, CultureInfo.InvariantCulture).Equals("YES", StringComparison.OrdinalIgnoreCase))
            {
                return OraclePrivilegeChecks.HasAdminRights;
            }

            if (adminOption != null)
            {
                return OraclePrivilegeChecks.DoesNotHaveAdminRights;
            }

            return OraclePrivilegeChecks.DoesNotHavePrivilege;
        }

        /// <summary>
        /// Adds a primary key named after the table, so table t gets "ALTER TABLE s.t ADD
        /// CONSTRAINT t_pk PRIMARY KEY (a, b)".
        /// </summary>
        public override void AddColumnPrimaryConstraint(TableDefinition tableDef, IEnumerable<ColumnDefinition> columns)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ALTER TABLE " + tableDef.SchemaName + "." + tableDef.TableName + " ADD CONSTRAINT " + tableDef.TableName + "_pk PRIMARY KEY (");

            bool notFirst = false;
            foreach (ColumnDefinition column in columns)
            {
                if (notFirst)
                {
                    sb.Append(", ");
                }

                sb.Append(column.ColumnName);
                notFirst = true;
            }

            sb.Append(')');

            string sqlCommand = sb.ToString();
            executeNonQuery(sqlCommand);
        }

        /// <summary>
        /// Copies every column of the main table into a new backup table created in the main
        /// table's tablespace, with one CREATE TABLE ... AS SELECT.
        /// </summary>
        public override void CreateAndPopulateBackupTableInTablespace(TableDefinition mainTableDef, TableDefinition backupTableDef)
        {
            StringBuilder sb = new StringBuilder();
            // The backup's schema and name come from backupTableDef, while the tablespace and the
            // selected columns come from mainTableDef.
            sb.Append(string.Format("CREATE TABLE {0}.{1} TABLESPACE {2} AS SELECT ", backupTableDef.SchemaName, backupTableDef.TableName, mainTableDef.DbSpace));

            bool notFirst = false;
            foreach (ColumnDefinition column in mainTableDef.Columns)
            {
                if (notFirst)
                {
                    sb.Append(", ");
                }

                sb.Append(column.ColumnName);
                notFirst = true;
            }

            sb.Append(" FROM " + mainTableDef.SchemaName + "." + mainTableDef.TableName);

            string sqlCommand = sb.ToString();
            executeNonQuery(sqlCommand);
        }

        /// <summary>
        /// Same copy as CreateAndPopulateBackupTableInTablespace, without a TABLESPACE clause.
        /// </summary>
        public override void CreateAndPopulateBackupTable(TableDefinition mainTableDef, TableDefinition backupTableDef)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE " + backupTableDef.SchemaName + "." + backupTableDef.TableName + " AS SELECT ");

            bool notFirst = false;
            foreach (ColumnDefinition column in mainTableDef.Columns)
            {
                if (notFirst)
                {
                    sb.Append(", ");
                }

                sb.Append(column.ColumnName);
                notFirst = true;
            }

            sb.Append(" FROM " + mainTableDef.SchemaName + "." + mainTableDef.TableName);

            string sqlCommand = sb.ToString();
            executeNonQuery(sqlCommand);
        }

        /// <summary>
        /// Removes all rows from the table with "TRUNCATE TABLE s.t".
        /// </summary>
        public override void TruncateTable(TableDefinition mainTable)
        {
            string sqlCommand = "TRUNCATE TABLE " + mainTable.SchemaName + "." + mainTable.TableName;
            executeNonQuery(sqlCommand);
        }

        /// <summary>
        /// Copies rows back from the backup table into the main table; the main table's existing
        /// rows stay unless TruncateTable ran before this.
        /// </summary>
        public override void RollbackTable(TableDefinition mainTable, string backupTable)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO " + mainTable.SchemaName + "." + mainTable.TableName + " (");

            bool notFirst = false;
            foreach (ColumnDefinition column in mainTable.Columns)
            {
                if (notFirst)
                {
                    sb.Append(", ");
                }

                sb.Append(column.ColumnName);
                notFirst = true;
            }

            // The same column list is written twice in the same order, so each selected backup
            // column lands in the main column of the same name.
            sb.Append(") SELECT ");

            notFirst = false;
            foreach (ColumnDefinition column in mainTable.Columns)
            {
                if (notFirst)
                {
                    sb.Append(", ");
                }

                sb.Append(column.ColumnName);
                notFirst = true;
            }

            // backupTable is a bare name qualified with the main table's schema, so the backup
            // must live in that schema.
            sb.Append(" FROM " + mainTable.SchemaName + "." + backupTable + " ");

            string sqlCommand = sb.ToString();
            executeNonQuery(sqlCommand);
        }
    }
}
