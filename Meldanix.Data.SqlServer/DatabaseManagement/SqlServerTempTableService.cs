/*
 * Loads rows into a newly created, uniquely named SQL Server table and returns it wrapped in a
 * SqlServerTempTable, whose Dispose drops it. There are three CreateTemporaryTable overloads: one
 * takes a list of IDs, one takes a SQL Server select builder with parameters, and one takes a
 * DataTable. The ID and DataTable paths turn values into XML and store it in a one-column staging
 * table through insertXMLTable. They then shred it into the target with CROSS APPLY nodes() and
 * drop the staging table in a finally block. The select path inserts straight from the wrapped
 * query. Each path creates the target table before the insert and its indexes after it, and each
 * target starts with a seqnum column filled by ROW_NUMBER().
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using Meldanix.Data.Query.Expressions;
using Meldanix.Data.Query.Functions;
using Meldanix.Data.SqlServer.QueryBuilder;
using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.SqlServer.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    /// <summary>
    /// Provides services to manage temporary tables in SQL Server.
    /// </summary>
    internal class SqlServerTempTableService : TempTableService
    {
        private readonly SqlServerSchemaServices _sqlServerSchemaServices;
        private readonly QueryNodeBuilderFactory _queryNodeBuilderFactory;
        /// <summary>
        /// Turns the result of _dataTypeConverter.Convert into the SQL type text that the ID
        /// overload splices into its xml value() call.
        /// </summary>
        private readonly DataTypeStringConverter _converter;
        private readonly DataTypeConverter _dataTypeConverter;
        private readonly LoggingContext _loggingContext;
        /// <summary>
        /// Runs every INSERT through ExecuteNonQuery; the value it returns becomes the wrapper's
        /// TotalRows.
        /// </summary>
        private readonly ExecutionContext _context;
        /// <summary>
        /// Whole-second, 24-hour text form for DateTime cells in the DataTable XML; fractional
        /// seconds are dropped, and the result holds no characters that need XML escaping.
        /// </summary>
        private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        ///     Constructor for subclasses to be able to mock.
        /// </summary>
        protected SqlServerTempTableService()
        {
        }

        public SqlServerTempTableService(SqlServerSchemaServices sqlServerSchemaServices,
            QueryNodeBuilderFactory queryNodeBuilderFactory,
            DataTypeStringConverter converter,
            DataTypeConverter dataTypeConverter,
            LoggingContext loggingContext, ExecutionContext context)
        {
            _sqlServerSchemaServices = sqlServerSchemaServices;
            _queryNodeBuilderFactory = queryNodeBuilderFactory;
            _converter = converter;
            _dataTypeConverter = dataTypeConverter;
            _loggingContext = loggingContext;
            _context = context;
        }

        /// <summary>
        /// Each ID becomes one XML row, so duplicate IDs are kept as separate rows; the unique
        /// index does not reject them because their seqnum differs. An empty sequence produces an
        /// XML document with no rows, so nothing is inserted.
        /// </summary>
        public override ITempTable CreateTemporaryTable(IEnumerable<long> IDs, string schemaName)
        {
            var success = false;
            TableDefinition xmlTableDef = null;
            TableDefinition tableDefinition = null;
            // Created once, outside the retry loops, so the same ColumnDefinition instances go
            // into the table, its index and the returned wrapper's SequenceColumn and
            // IdentifierColumns.
            var seqColumn = new ColumnDefinition("seqnum", DataType.Integer);
            var idColumn = new ColumnDefinition("id", DataType.Integer);
            long rows;
            try
            {
                // Build up a XML string from the IDs
                var xml = new StringBuilder(128);
                // For IDs 42 and 7 the finished string is <?xml version="1.0"
                // ?><ROOT><ROW><C0>42</C0></ROW><ROW><C0>7</C0></ROW></ROOT>.
                xml.Append("<?xml version=\"1.0\" ?><ROOT>");
                foreach (var id in IDs)
                {
                    xml.AppendFormat(CultureInfo.InvariantCulture, "<ROW><C0>{0}</C0></ROW>", id.ToString(CultureInfo.InvariantCulture));
                }
                xml.Append("</ROOT>");

                // create temporary xml TABLE
                do
                {
                    // Each pass stamps a fresh millisecond timestamp into the name. CreateTable
                    // returns false only when the name is already taken, so the loop retries until
                    // the clock yields an unused name; any other database error leaves by
                    // exception.
                    xmlTableDef = createXMLTable(schemaName);
                    success = CreateTable(_sqlServerSchemaServices, xmlTableDef);
                } while (!success);
                // The staging table is filled before the target table exists. If this throws,
                // xmlTableDef is already set, so the finally block still drops the staging table.
                insertXMLTable(xml.ToString(), xmlTableDef);

                success = false;
                do
                {
                    // Yields "temp_" followed by 17 digits down to milliseconds. Two calls in the
                    // same millisecond produce the same name, which CreateTable reports as a
                    // collision, so the loop tries again.
                    var tableName = "temp_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                    // Named after the table plus "1", so it changes on every retry. It is only
                    // defined here; createIndexes builds it after the rows are loaded.
                    var index = new IndexDefinition(tableName + "1", new[] { seqColumn, idColumn }, DbSpace.Default);
                    index.IsUnique = true;
                    tableDefinition = new TableDefinition(tableName, new[] { seqColumn, idColumn }, new[] { index }, DbSpace.Default, null, schemaName);
                    success = CreateTable(_sqlServerSchemaServices, tableDefinition);
                } while (!success);

                var idTypeName = _converter.ConvertToString(_dataTypeConverter.Convert(DataType.Integer));
                // Splits the staged XML into one row per ROW element and reads C0 as the integer
                // type. ROW_NUMBER() numbers the rows from 1, so two IDs give seqnum values 1 and
                // 2.
                var tempTableString =
                    "INSERT INTO " + tableDefinition.SchemaName + "." + tableDefinition.TableName + " (seqnum, id) SELECT " +
                    "ROW_NUMBER() OVER (ORDER BY xmlcol), xmlcol.value('(C0)[1]', '" + idTypeName + "')" +
                    " FROM " + tableDefinition.SchemaName + "." + xmlTableDef.TableName +
                    " CROSS APPLY xmldata.nodes('/ROOT/ROW') x(xmlcol)";

                rows = _context.ExecuteNonQuery(new SqlServerStringCompiledQuery(tempTableString));
                // Indexes are built over rows already loaded. If this throws, the target table
                // stays in place while the finally block still drops the staging table.
                createIndexes(_sqlServerSchemaServices, tableDefinition);
            }
            finally
            {
                // Null only when the failure happened before a staging table name was assigned.
                // The drop result is ignored, because failures are only logged.
                if (xmlTableDef != null)
                {
                    DropXMLTable(_sqlServerSchemaServices, xmlTableDef);
                }
            }

            // Dispose on the returned object is what drops the target table; this method never
            // drops it.
            return new SqlServerTempTable(_sqlServerSchemaServices, _loggingContext)
            {
                TableDefinition = tableDefinition,
                IdentifierColumns = new List<ColumnDefinition>
                {
                    idColumn
                },
                SequenceColumn = seqColumn,
                TotalRows = rows
            };
        }

        /// <summary>
        /// Unlike the other overloads, this one uses no staging table and no try/finally. The
        /// target table is built from the builder's projection and filled by an INSERT ... SELECT
        /// wrapped around the builder's own query, with the caller's parameters bound to that
        /// query.
        /// </summary>
        public override ITempTable CreateTemporaryTable(SelectQueryBuilder selectQueryBuilder, params object[] parameters)
        {
            // The builder must be the SQL Server implementation; the rest of the method works
            // through serverSelectQueryBuilder.
            Guard.VerifyType(selectQueryBuilder, "selectQueryBuilder", out SqlServerSelectQueryBuilder serverSelectQueryBuilder);

            var success = false;
            TableDefinition tableDefinition = null;
            do
            {
                // Throws InvalidOperationException when the builder projects no columns. The loop
                // only retries when the generated name collides.
                tableDefinition = createTableDefinition(serverSelectQueryBuilder);
                success = CreateTable(_sqlServerSchemaServices, tableDefinition);
            } while (!success);

            // Columns[0] is seqnum and Columns[1] is C0, taken from the first projected column.
            // Columns[1] always exists because an empty projection has already thrown.
            var seqColumn = tableDefinition.Columns[0];
            var idColumn = tableDefinition.Columns[1];

            var columnNamesString = new StringBuilder();
            for (var i = 0; i < tableDefinition.Columns.Length; i++)
            {
                columnNamesString.Append(tableDefinition.Columns[i].ColumnName + ","); // create columns string
            }

            // There are always at least two columns, so one comma is always there to trim; a
            // two-column projection gives "seqnum,C0,C1".
            columnNamesString.Length =
                columnNamesString.Length - 1; // -1 removes the trailing comma e.g. "a,b,c," = "a,b,c"
            var tempTableProjectedColumnVisitor = new tempTableProjectedColumnVisitor();
            // The header is Alias ?? Name for plain columns and case statements, but Alias alone
            // for aggregate functions.
            var firstProjectedColumn = serverSelectQueryBuilder.GetProjectedColumns().Select((s) =>
                    tempTableProjectedColumnVisitor.GetInfo(s)
                )
                .First();
            var firstProjectedColumnHeader = firstProjectedColumn.Header;

            // declare tempTableBuilder
            var tempTableBuilder = _queryNodeBuilderFactory.Create();

            // The quoted header names a column of the derived table "a", so seqnum follows the
            // values of the first projected column. SQL does not fix the order among equal values.
            tempTableBuilder.Append("INSERT INTO " + tableDefinition.SchemaName + "." + tableDefinition.TableName + " (" +
                                 columnNamesString.ToString() + // "seqnum,C0,C1,...,CN"
                                 ") " +
                                 "SELECT ROW_NUMBER() OVER (ORDER BY \"" + firstProjectedColumnHeader +
                                 "\"), ");
            // a.* maps onto C0..CN by position. This holds because the table's columns and the
            // query's projection both come from GetProjectedColumns in the same order.
            tempTableBuilder.Append("a.* FROM ("); //Append the new SELECT query to build
            // Must run before AppendTo so the builder has query nodes to write into
            // tempTableBuilder.
            serverSelectQueryBuilder.PopulateQueryNodes(); // Populates query nodes necessary for select.
            serverSelectQueryBuilder.AppendTo(tempTableBuilder);
            tempTableBuilder.Append(") a");

            // query
            var tempTableQuery =
                new SqlServerQueryNodeCompiledQuery(tempTableBuilder);
            // Binds the caller's values to the parameters that the wrapped select query contains.
            tempTableQuery.SetParameterValues(parameters);
            var rows = _context.ExecuteNonQuery(tempTableQuery);

            //create Indexs
            createIndexes(_sqlServerSchemaServices, tableDefinition);

            // Only C0 is reported as the identifier, although every projected column was loaded.
            return new SqlServerTempTable(_sqlServerSchemaServices, _loggingContext)
            {
                TableDefinition = tableDefinition,
                TotalRows = rows,
                IdentifierColumns = new List<ColumnDefinition>
                {
                    idColumn
                },
                SequenceColumn = seqColumn
            };
        }

        /// <summary>
        /// Data column j becomes column Cj and XML element Cj, and table.Namespace is used as the
        /// schema for both tables. A table with no rows produces an empty ROOT, so nothing is
        /// inserted.
        /// </summary>
        public override ITempTable CreateTemporaryTable(DataTable table)
        {
            var query = new StringBuilder(256);              // we will build this as a string to create the temp table
            var columnNamesString = new StringBuilder(); // takes all of the Column Names and puts "C#" into them
            var xmlParameters = new StringBuilder(); // The xml column place holders

            var success = false;
            TableDefinition xmlTableDef = null;
            TableDefinition tableDefinition = null;
            var rows = 0L;
            try
            {
                // Build up a XML string from the DataTable
                query.Append("<?xml version=\"1.0\" ?><ROOT>");
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    query.Append("<ROW>");
                    for (var j = 0; j < table.Columns.Count; j++)
                    {
                        // DateTime cells that hold DBNull take the else branch. There
                        // Convert.ToString returns an empty string, so the element is written
                        // empty.
                        if (table.Columns[j].DataType == typeof(DateTime) && table.Rows[i][j] != DBNull.Value)
                        {
                            // The lower bound matches the minimum of SQL Server's datetime type.
                            // Throwing here happens before any table exists, so the finally block
                            // has nothing to drop.
                            if (Convert.ToDateTime(table.Rows[i][j], CultureInfo.InvariantCulture) < new DateTime(1753,1,1))
                            {
                                throw new ArgumentOutOfRangeException(string.Empty, "Dates before year 1753 are not supported in this database.");
                            }
                            //note that we are not forcing the DataType in the XML, but we are forcing it in the schema.
                            var s = DateTime.Parse(Convert.ToString(table.Rows[i][j], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture).ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
                            // The value is rendered to text, parsed back and written in
                            // DATE_FORMAT, for example inside <C2>…</C2> for the third column.
                            query.AppendFormat(CultureInfo.InvariantCulture, "<C{0}>{1}</C{0}>", j, s);
                        }
                        else
                        {
                            object cell = table.Rows[i][j];
                            // Booleans become 1 or 0, matching the Integer type that
                            // GetDataTypeFromType gives bool. SecurityElement.Escape replaces &,
                            // <, >, quotes and apostrophes with entities, so "a<b" becomes
                            // "a&lt;b".
                            query.AppendFormat(CultureInfo.InvariantCulture, "<C{0}>{1}</C{0}>", j,
                                SecurityElement.Escape(Convert.ToString(cell is bool b ? (b ? 1 : 0) : cell, CultureInfo.InvariantCulture)));
                        }
                    }
                    query.Append("</ROW>");
                }
                query.Append("</ROOT>");

                /**********************Create Query String**************************/
                for (var i = 0; i < table.Columns.Count; i++)
                {
                    // For three columns this builds "C0, C1, C2"; the separator is added only
                    // between entries.
                    columnNamesString.AppendFormat(CultureInfo.InvariantCulture, "C{0}", i.ToString(CultureInfo.InvariantCulture));
                    var columnType = table.Columns[i].DataType;
                    // String columns get a length suffix: MaxLength 50 gives "(50)", while the
                    // default -1 gives "(max)". Other types get no suffix.
                    xmlParameters.AppendFormat(CultureInfo.InvariantCulture, "xmlcol.value('(C{0})[1]', '{1}{2}')", i.ToString(CultureInfo.InvariantCulture),
                        _dataTypeConverter.Convert(GetDataTypeFromType(columnType)),
                        (columnType == typeof(string)) ? "(" + (table.Columns[i].MaxLength == -1 ? "max" : table.Columns[i].MaxLength.ToString(CultureInfo.InvariantCulture)) + ")" : string.Empty);
                    if (i < table.Columns.Count - 1)
                    {
                        columnNamesString.Append(", ");
                        xmlParameters.Append(", ");
                    }
                }

                // create temporary xml TABLE
                do
                {
                    // table.Namespace serves as the schema name for the staging table as well.
                    xmlTableDef = createXMLTable(table.Namespace);
                    success = CreateTable(_sqlServerSchemaServices, xmlTableDef);
                } while (!success);
                insertXMLTable(query.ToString(), xmlTableDef);

                success = false;
                do
                {
                    // createTableDefinition builds a new timestamped name on every call, so each
                    // retry asks for a different table.
                    tableDefinition = this.createTableDefinition(table.Namespace, table);
                    success = CreateTable(_sqlServerSchemaServices, tableDefinition);

                } while (!success);

                // This query massages the DataTableX Temp table into the proper Temporary table
                var tempTableString =
                    "INSERT INTO " + tableDefinition.SchemaName + "." + tableDefinition.TableName + " (seqnum, " +
                    columnNamesString.ToString() + ") SELECT " +
                    "ROW_NUMBER() OVER (ORDER BY xmlcol), " + xmlParameters.ToString() +
                    " FROM " + tableDefinition.SchemaName + "." + xmlTableDef.TableName +
                    " CROSS APPLY xmldata.nodes('/ROOT/ROW') x(xmlcol)";

                var tempTableQuery = new SqlServerStringCompiledQuery(tempTableString);
                rows = _context.ExecuteNonQuery(tempTableQuery);
                // When the DataTable's first constraint is a UniqueConstraint, its index is
                // unique. Duplicate values in those columns make index creation fail after the
                // rows are already inserted.
                createIndexes(_sqlServerSchemaServices, tableDefinition);
            }
            finally
            {
                // Runs on success and on failure alike; only the staging table is dropped here.
                if (xmlTableDef != null)
                {
                    DropXMLTable(_sqlServerSchemaServices, xmlTableDef);
                }
            }

            // Every data column after seqnum counts as an identifier column, in DataTable order.
            return new SqlServerTempTable(_sqlServerSchemaServices, _loggingContext)
            {
                SequenceColumn = tableDefinition.Columns[0],
                TableDefinition = tableDefinition,
                TotalRows = rows,
                IdentifierColumns = tableDefinition.Columns.Skip(1)
            };
        }

        /// <summary>
        /// Maps a CLR type to the library's DataType through its TypeCode. Concrete enum types
        /// report their underlying integer TypeCode, so they reach the integer cases; the
        /// typeof(Enum) test matches only System.Enum itself. Byte, SByte and every Object type
        /// other than DateTimeOffset map to Unknown.
        /// </summary>
        internal DataType GetDataTypeFromType(Type t)
        {
            switch (Type.GetTypeCode(t)) {
                case TypeCode.Object:
                    if (t == typeof(DateTimeOffset))
                        return DataType.DateTimeOffset;
                    if (t == typeof(Enum))
                        return DataType.Integer;
                    return DataType.Unknown;
                case TypeCode.DBNull:   return DataType.Unknown;
                case TypeCode.Empty:    return DataType.Unknown;
                case TypeCode.Boolean:  return DataType.Integer;
                case TypeCode.Char:     return DataType.Text;
                case TypeCode.SByte:    return DataType.Unknown;
                case TypeCode.Byte:     return DataType.Unknown;
                case TypeCode.Int16:    return DataType.Integer;
                case TypeCode.UInt16:   return DataType.Integer;
                case TypeCode.Int32:    return DataType.Integer;
                case TypeCode.UInt32:   return DataType.Integer;
                case TypeCode.Int64:    return DataType.Integer;
                case TypeCode.UInt64:   return DataType.Integer;
                case TypeCode.Single:   return DataType.Float;
                case TypeCode.Double:   return DataType.Float;
                case TypeCode.Decimal:  return DataType.Decimal;
                case TypeCode.DateTime: return DataType.DateTime;
                case TypeCode.String:   return DataType.Text;
                default:                return DataType.Unknown;
            }
        }

        /// <summary>
        /// Returns true once the table is created. It returns false, after logging, only for SQL
        /// Server error 2714 (an object with that name already exists), which is the signal the
        /// callers' retry loops rely on. Every other exception propagates.
        /// </summary>
        internal bool CreateTable(SqlServerSchemaServices _sqlServerSchemaServices, TableDefinition tableDefinition)
        {
            try
            {
                _sqlServerSchemaServices.CreateTable(tableDefinition);
                return true;
            }
            catch (SqlServerDatabaseException ex) when (ex.Number == 2714)
            {
                _loggingContext.LogError(ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the table existed and was dropped. A table that was already
        /// missing is logged as a failed drop. Database exceptions are logged and swallowed, so
        /// cleanup never replaces an exception already in flight.
        /// </summary>
        internal bool DropXMLTable(SchemaServices _sqlServerSchemaServices, TableDefinition xmlTableDef)
        {
            var success = false;
            try
            {
                if (_sqlServerSchemaServices.DoesTableExist(xmlTableDef))
                {
                    _sqlServerSchemaServices.DropTable(xmlTableDef);
                    success = true;
                }
            }
            catch (SqlServerDatabaseException ex)
            {
                _loggingContext.LogError(ex.Message, ex);
            }
            finally
            {
                if (!success)
                {
                    _loggingContext.LogError("XML staging temporary table \"" + xmlTableDef.TableName +
                                             "\" failed to drop while cleaning up resources");
                }
            }

            return success;
        }

        /// <summary>
        /// Builds the indexes in the order the table definition lists them, so the seqnum index
        /// comes before any second index.
        /// </summary>
        private static void createIndexes(SqlServerSchemaServices _sqlServerSchemaServices, TableDefinition tableDef)
        {
            foreach (var index in tableDef.Indexes)
            {
                _sqlServerSchemaServices.CreateIndex(index);
            }
        }

        /// <summary>
        /// Returns a new instance on each call, so each table definition owns its own seqnum
        /// column.
        /// </summary>
        private static ColumnDefinition createSequenceColumn()
        {
            return new ColumnDefinition("seqnum", DataType.Integer);
        }

        /// <summary>
        /// Given two projected columns, this yields columns seqnum, C0 and C1. It adds a unique
        /// index named "…1" on seqnum and a unique index named "…2" on (C0, seqnum). Column lengths
        /// come from the visitor, and the schema comes from the builder.
        /// </summary>
        private static TableDefinition createTableDefinition(SqlServerSelectQueryBuilder serverSelectQueryBuilder)
        {
            var projectedColumns = serverSelectQueryBuilder.GetProjectedColumns();
            if (projectedColumns == null || !projectedColumns.Any())
            {
                throw new InvalidOperationException("Cannot create a temporary table without providing any columns");
            }

            var seqColumn = createSequenceColumn();
            var tableName = "temp_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            var indexes = new List<IndexDefinition>();
            indexes.Add(new IndexDefinition(tableName + "1", new[] { seqColumn }, DbSpace.Default) { IsUnique = true });
            var columns = new List<ColumnDefinition> { seqColumn };
            var columnNumber = 0;
            foreach (var projectedColumn in projectedColumns)
            {
                // A new visitor for each column ensures no _columnInfo from an earlier column
                // carries over.
                var visitor = new tempTableProjectedColumnVisitor();
                var info = visitor.GetInfo(projectedColumn);
                // The numbering starts at C0 and follows the projection order, which the INSERT's
                // a.* relies on.
                var column = new ColumnDefinition("C" + (columnNumber++).ToString(CultureInfo.InvariantCulture), info.DataType, info.Length);
                columns.Add(column);
            }
            indexes.Add(new IndexDefinition(tableName + "2", new[] { columns[1], seqColumn }, DbSpace.Default) { IsUnique = true });
            return new TableDefinition(tableName, columns.ToArray(), indexes.ToArray(), DbSpace.Default, null, serverSelectQueryBuilder.GetSchema());
        }

        /// <summary>
        /// Column lengths follow DataColumn.MaxLength, except that the unlimited value -1 becomes
        /// 0. Only the first constraint is considered for a second index.
        /// </summary>
        private TableDefinition createTableDefinition(string schemaName, DataTable dataTable)
        {
            var seqColumn = createSequenceColumn();
            var tableName = "temp_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            var indexes = new List<IndexDefinition>();
            var seqIndex = new IndexDefinition(tableName + "1", new[] { seqColumn }, DbSpace.Default);
            var columns = new List<ColumnDefinition>();
            var columnNames = new List<string>();
            columns.Add(seqColumn);
            seqIndex.IsUnique = true;
            indexes.Add(seqIndex);
            for (var i = 0; i < dataTable.Columns.Count; i++)
            {
                var dataColumn = dataTable.Columns[i];
                columnNames.Add(dataColumn.ColumnName);
                var column = new ColumnDefinition("C" + i.ToString(CultureInfo.InvariantCulture), GetDataTypeFromType(dataColumn.DataType),
                    dataColumn.MaxLength != -1 ? dataColumn.MaxLength : 0);
                columns.Add(column);
            }

            if (dataTable.Constraints.Count > 0)
            {
                // Any other constraint kind in the first position, such as a foreign key, adds no
                // index.
                var uniqueConstraint = dataTable.Constraints[0] as UniqueConstraint;
                if (uniqueConstraint != null)
                {
                    var indexColumns = new List<ColumnDefinition>();
                    for (var i = 0; i < uniqueConstraint.Columns.Length; i++)
                    {
                        var dataColumn = uniqueConstraint.Columns[i];
                        // Maps each constraint column to its position by name; a DataTable column
                        // "Code" at index 2 becomes C2.
                        var column = new ColumnDefinition("C" + columnNames.IndexOf(dataColumn.ColumnName).ToString(CultureInfo.InvariantCulture),
                            GetDataTypeFromType(dataColumn.DataType), dataColumn.MaxLength);
                        indexColumns.Add(column);
                    }
                    var uniqueIndex = new IndexDefinition(tableName + "2", indexColumns.ToArray(), DbSpace.Default);
                    uniqueIndex.IsUnique = true;
                    indexes.Add(uniqueIndex);
                }
            }

            return new TableDefinition(tableName, columns.ToArray(), indexes.ToArray(), DbSpace.Default, null, schemaName);
        }

        private static TableDefinition createXMLTable(string schemaName)
        {
            // The "tempxml_" prefix keeps staging names apart from "temp_" target names made in
            // the same millisecond.
            var tableName = "tempxml_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            // The column name xmldata is the one the shredding queries call nodes() on.
            var xmlColumn = new ColumnDefinition("xmldata", DataType.Xml, int.MaxValue, null);
            return new TableDefinition(tableName, new[] { xmlColumn }, Array.Empty<IndexDefinition>(), DbSpace.Default, null, schemaName);
        }

        /// <summary>
        /// Passes the whole XML document as a single parameter sized int.MaxValue rather than as
        /// SQL text. The INSERT has no column list, so it relies on the staging table having
        /// exactly one column.
        /// </summary>
        private void insertXMLTable(string xmlData, TableDefinition xmlTableDef)
        {
            var xmlInsertBuilder = _queryNodeBuilderFactory.Create();
            xmlInsertBuilder.Append("INSERT INTO " + xmlTableDef.SchemaName + "." + xmlTableDef.TableName + " VALUES (")
                .AddParameter(_dataTypeConverter.Convert(DataType.LongText), int.MaxValue, xmlData)
                .Append(')');
            var xmlInsertQuery = new SqlServerQueryNodeCompiledQuery(xmlInsertBuilder);
            _context.ExecuteNonQuery(xmlInsertQuery);
        }

        /**********************End Helper Methods************************/

        private class columnInfo
        {
            /// <summary>
            /// Carries the header, type and length of one projected column. Length is 0 for types
            /// that have none.
            /// </summary>
            public columnInfo(string header, DataType dataType, long length)
            {
                Header = header;
                DataType = dataType;
                Length = length;
            }

            internal string Header { get; }
            internal DataType DataType { get; }
            internal long Length { get; }
        }
        
        /// <summary>
        /// Uses double dispatch: Accept on a column, function or expression calls back the matching
        /// Visit overload, which stores the result in _columnInfo.
        /// </summary>
        private class tempTableProjectedColumnVisitor : IProjectedColumnVisitor, IDatabaseColumnVisitor,
            ISqlFunctionVisitor, ISqlExpressionVisitor
        {
            private columnInfo _columnInfo;
            /// <summary>
            /// Returns whatever the last Visit overload stored. On a fresh visitor that no concrete
            /// overload reached, this is null.
            /// </summary>
            internal columnInfo GetInfo(IProjectedColumn column)
            {
                column.Accept(this);
                return _columnInfo;
            }

            /// <summary>
            /// Forwards to the object's own Accept so that the concrete overload for its real type
            /// runs.
            /// </summary>
            public void Visit(IDatabaseColumn databaseColumn)
            {
                databaseColumn.Accept(this);
            }

            public void Visit(ISqlFunction function)
            {
                function.Accept(this);
            }

            public void Visit(ISqlExpression expression)
            {
                expression.Accept(this);
            }


            #region Vendor Implementations

            /// <summary>
            /// Visit an input <see cref="CharColumn"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="charColumn">input <see cref="CharColumn"/></param>
            public void Visit(CharColumn charColumn)
            {
                // Char columns carry their character length into the temp table's column
                // definition.
                _columnInfo = new columnInfo(charColumn.Alias ?? charColumn.Name, charColumn.DataType,charColumn.CharLength);
            }

            /// <summary>
            /// Visit an input <see cref="IntegerColumn"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="integerColumn">input <see cref="IntegerColumn"/></param>
            public void Visit(IntegerColumn integerColumn)
            {
                _columnInfo = new columnInfo(integerColumn.Alias ?? integerColumn.Name, integerColumn.DataType,0);
            }

            /// <summary>
            /// Visit an input <see cref="VarcharColumn"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="varcharColumn">input <see cref="VarcharColumn"/></param>
            public void Visit(VarcharColumn varcharColumn)
            {
                _columnInfo = new columnInfo(varcharColumn.Alias ?? varcharColumn.Name, varcharColumn.DataType,varcharColumn.VarcharLength);
            }

            /// <summary>
            /// Visit an input <see cref="DateTimeColumn"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="dateTimeColumn">input <see cref="DateTimeColumn"/></param>
            public void Visit(DateTimeColumn dateTimeColumn)
            {
                _columnInfo = new columnInfo(dateTimeColumn.Alias ?? dateTimeColumn.Name, dateTimeColumn.DataType,0);
            }

            /// <summary>
            /// Visit an input <see cref="DateTimeOffsetColumn"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="dateTimeOffsetColumn">input <see cref="DateTimeOffsetColumn"/></param>
            public void Visit(DateTimeOffsetColumn dateTimeOffsetColumn)
            {
                _columnInfo = new columnInfo(dateTimeOffsetColumn.Alias ?? dateTimeOffsetColumn.Name, dateTimeOffsetColumn.DataType, 0);
            }

            /// <summary>
            /// Visit an input <see cref="CurrencyColumn"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="currencyColumn">input <see cref="CurrencyColumn"/></param>
            public void Visit(CurrencyColumn currencyColumn)
            {
                _columnInfo = new columnInfo(currencyColumn.Alias ?? currencyColumn.Name, currencyColumn.DataType,0);
            }

            /// <summary>
            /// Visit an input <see cref="DecimalColumn"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="decimalColumn">input <see cref="DecimalColumn"/></param>
            public void Visit(DecimalColumn decimalColumn)
            {
                _columnInfo = new columnInfo(decimalColumn.Alias ?? decimalColumn.Name, decimalColumn.DataType,0);
            }

            /// <summary>
            /// Visit an input <see cref="FloatColumn"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="floatColumn">input <see cref="FloatColumn"/></param>
            public void Visit(FloatColumn floatColumn)
            {
                _columnInfo = new columnInfo(floatColumn.Alias ?? floatColumn.Name, floatColumn.DataType,0);
            }

            /// <summary>
            /// Visit an input <see cref="DateColumn"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="dateColumn">input <see cref="DateColumn"/></param>
            public void Visit(DateColumn dateColumn)
            {
                _columnInfo = new columnInfo(dateColumn.Alias ?? dateColumn.Name, dateColumn.DataType,0);
            }

            public void Visit(NumericColumn numericColumn)
            {
                _columnInfo = new columnInfo(numericColumn.Alias ?? numericColumn.Name, numericColumn.DataType,0);
            }

            /// <summary>
            /// Visit an input <see cref="CountFunction"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="function">input <see cref="CountFunction"/></param>
            public void Visit(CountFunction function)
            {
                // Functions have no Name fallback, so the header is null when no alias is set.
                _columnInfo = new columnInfo(function.Alias, function.DataType,0);
            }

            /// <summary>
            /// Visit an input <see cref="MinFunction"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="function">input <see cref="MinFunction"/></param>
            public void Visit(MinFunction function)
            {
                // Visits the backing column first to borrow its type and length, then swaps in the
                // function's alias. MIN over a 40-character varchar aliased "m" gives header "m",
                // varchar type and length 40.
                function.BackingColumn.Accept(this);
                _columnInfo = new columnInfo(function.Alias, _columnInfo.DataType, _columnInfo.Length);
            }

            /// <summary>
            /// Visit an input <see cref="MaxFunction"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="function">input <see cref="MaxFunction"/></param>
            public void Visit(MaxFunction function)
            {
                function.BackingColumn.Accept(this);
                _columnInfo = new columnInfo(function.Alias, _columnInfo.DataType, _columnInfo.Length);
            }

            /// <summary>
            /// Visit an input <see cref="SumFunction"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="function">input <see cref="SumFunction"/></param>
            public void Visit(SumFunction function)
            {
                // Unlike Min and Max, Sum uses its own DataType instead of the backing column's.
                _columnInfo = new columnInfo(function.Alias, function.DataType,0);
            }

             /// <summary>
            /// Visit an input <see cref="SimpleCaseStatement"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="simpleCaseStatement">input <see cref="SimpleCaseStatement"/></param>
            public void Visit(SimpleCaseStatement simpleCaseStatement)
            {
                // Case statements carry a length, so text results keep their size in the temp
                // table.
                _columnInfo = new columnInfo(simpleCaseStatement.Alias ?? simpleCaseStatement.Name, simpleCaseStatement.DataType,simpleCaseStatement.CaseLength);
            }

            /// <summary>
            /// Visit an input <see cref="SearchedCaseStatement"/> objects and set the <see cref="_columnInfo"/> for it.
            /// </summary>
            /// <param name="searchedCaseStatement">input <see cref="SearchedCaseStatement"/></param>
            public void Visit(SearchedCaseStatement searchedCaseStatement)
            {
                _columnInfo = new columnInfo(searchedCaseStatement.Alias ?? searchedCaseStatement.Name, searchedCaseStatement.DataType,searchedCaseStatement.CaseLength);
            }

            #endregion
        }
    }
}
