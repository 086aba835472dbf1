/*
 * Builds and fills Oracle tables that hold a numbered copy of a set of rows, taken from a list of
 * long IDs, a DataTable or the result of a select query, and returns each as an OracleTempTable
 * that drops it on Dispose. The ID and DataTable paths write the rows into an XML string, store it
 * in a one-column staging table, then shred it with XMLSequence into the target table, numbering
 * rows with ROWNUM into seqnum, and drop the staging table in a finally block. The query path
 * wraps the select in INSERT ... SELECT ROW_NUMBER() instead. Table names come from a millisecond
 * timestamp, so each creation retries with a fresh name while CreateTable returns false, and
 * indexes are built only after the data is in.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Oracle.DatabaseOperation;
using Meldanix.Data.Oracle.QueryBuilder;
using Meldanix.Data.Query.Expressions;
using Meldanix.Data.Query.Functions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    internal class OracleTempTableService : TempTableService
    {
        /// <summary>
        /// The .NET layout used to write DateTime cells into the XML; it must match
        /// ORA_DATE_FORMAT, which TO_DATE uses to read them back (HH and HH24, mm and mi both mean
        /// 24-hour hour and minutes).
        /// </summary>
        const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
        const string ORA_DATE_FORMAT = "yyyy-MM-dd HH24:mi:ss";

        readonly QueryNodeBuilderFactory _queryNodeBuilderFactory;
        readonly DataTypeConverter _dataTypeConverter;
        readonly LoggingContext _loggingContext;
        readonly ExecutionContext _context;
        readonly OracleSchemaServices _schemaServices;

        protected OracleTempTableService() { }

        public OracleTempTableService(QueryNodeBuilderFactory queryNodeBuilderFactory, DataTypeConverter dataTypeConverter, 
            LoggingContext loggingContext, ExecutionContext context, OracleSchemaServices schemaServices)
        {
            _queryNodeBuilderFactory = queryNodeBuilderFactory;
            _dataTypeConverter = dataTypeConverter;
            _loggingContext = loggingContext;
            _context = context;
            _schemaServices = schemaServices;
        }

        /// <summary>
        /// For IDs {5, 9} the XML is
        /// &lt;ROOT&gt;&lt;ROW&gt;&lt;C0&gt;5&lt;/C0&gt;&lt;/ROW&gt;&lt;ROW&gt;&lt;C0&gt;9&lt;/C0&gt;&lt;/ROW&gt;&lt;/ROOT&gt;
        /// after the header, giving two rows with seqnum set by ROWNUM. An empty sequence yields
        /// &lt;ROOT&gt;&lt;/ROOT&gt;, nothing is inserted and TotalRows is 0.
        /// </summary>
        public override ITempTable CreateTemporaryTable(IEnumerable<long> IDs, string schemaName)
        {
            TableDefinition xmlTableDef = null;
            TableDefinition tableDefinition = null;
            ColumnDefinition seqNumColumn = new ColumnDefinition("seqnum", DataType.Int64);
            ColumnDefinition idColumn = new ColumnDefinition("id", DataType.Int64);
            long totalRows;

            try
            {
                StringBuilder xmlData = new StringBuilder(128);

                xmlData.Append("<?xml version=\"1.0\" ?><ROOT>");

                foreach (long id in IDs)
                {
                    xmlData.AppendFormat(CultureInfo.InvariantCulture, "<ROW><C0>{0}</C0></ROW>", id.ToString(CultureInfo.InvariantCulture));
                }
                xmlData.Append("</ROOT>");

                string xmlStr = xmlData.ToString();
                // Clears the builder reference once the string exists, so only the string copy of
                // the XML stays reachable.
                xmlData = null;

                bool tableExists = false;
                do
                {
                    xmlTableDef = createXMLTable(schemaName);
                    tableExists = CreateTable(_schemaServices, xmlTableDef);
                } while (!tableExists); // Loop to avoid possible name clash

                // The XML goes into the staging table as one bound parameter, so the target insert
                // below can read it with XMLType from a column.
                insertXMLTable(xmlStr, xmlTableDef);

                tableExists = false;
                do
                {
                    // The name is a 17-digit millisecond timestamp, so a retry after a clash gets
                    // a new name only once the clock has moved on; the unique index reuses it with
                    // the suffix 1.
                    string baseName = "temp_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                    IndexDefinition firstComboIxDef = new IndexDefinition(baseName + "1", new[] { seqNumColumn, idColumn }) { IsUnique = true };
                    tableDefinition = new TableDefinition(baseName, new[] { seqNumColumn, idColumn }, new[] { firstComboIxDef }, default(DbSpace), null, schemaName);
                    tableExists = CreateTable(_schemaServices, tableDefinition);
                } while (!tableExists);

                string insertXMLQuery = @"INSERT INTO " + tableDefinition.SchemaName + "." + tableDefinition.TableName + " (seqnum, id)" +
                        " SELECT ROWNUM, EXTRACTVALUE(VALUE(p), '//C0') FROM " + tableDefinition.SchemaName + "." + xmlTableDef.TableName + @" t, " +
                        @"TABLE(XMLSequence(Extract(XMLType(t." + xmlTableDef.Columns[0].ColumnName + @") ,'/ROOT/ROW'))) p";
                // The row count returned by the insert becomes TotalRows of the result.
                totalRows = _context.ExecuteNonQuery(new OracleStringCompiledQuery(insertXMLQuery));

                // Indexes are created after the bulk insert, not as part of table creation.
                createIndexes(_schemaServices, tableDefinition);
            }
            finally
            {
                // Runs whether the inserts succeed or throw, so the staging table is not left
                // behind on failure.
                DropXMLTable(_schemaServices, xmlTableDef);
            }

            return new OracleTempTable(_schemaServices, _loggingContext)
            {
                TableDefinition = tableDefinition,
                IdentifierColumns = new List<ColumnDefinition>() { idColumn },
                SequenceColumn = seqNumColumn,
                TotalRows = totalRows
            };
        }


        /// <summary>
        /// The select's columns are copied by position into C0, C1 and so on after seqnum, and the
        /// first projected column becomes the identifier column. Throws from createTableDefinition
        /// when the select projects no columns.
        /// </summary>
        public override ITempTable CreateTemporaryTable(SelectQueryBuilder selectQueryBuilder, params object[] parameters)
        {
            Guard.VerifyType(selectQueryBuilder, nameof(selectQueryBuilder), out OracleSelectQueryBuilder serverSelectQueryBuilder);

            bool tableExists = false;
            TableDefinition tableDefinition = null;
            do
            {
                tableDefinition = createTableDefinition(serverSelectQueryBuilder);
                tableExists = CreateTable(_schemaServices, tableDefinition);
            } while (!tableExists);

            // createTableDefinition always puts seqnum first and the first projected column (C0)
            // second.
            ColumnDefinition sequenceColumn = tableDefinition.Columns[0];
            ColumnDefinition guidColumn = tableDefinition.Columns[1];

            StringBuilder sb = new StringBuilder();
            // Builds the insert column list, e.g. "seqnum,C0,C1" for two projected columns; there
            // is always at least seqnum, so trimming the last character removes only the trailing
            // comma.
            for (int i = 0; i < tableDefinition.Columns.Length; i++)
            {
                sb.Append(tableDefinition.Columns[i].ColumnName + ",");
            }
            sb.Length = sb.Length - 1;

            var projectedColumnVisitor = new tempTableProjectedColumnVisitor();
            // Rows are numbered in the order of the first projected column, by its alias or name
            // upper-cased and quoted: a header "name" gives ORDER BY "NAME".
            string columnOrder = serverSelectQueryBuilder.GetProjectedColumns()
                .Select(s => projectedColumnVisitor.GetInfo(s))
                .First().Header.ToUpperInvariant();

            QueryNodeBuilder queryNodeBuilder = _queryNodeBuilderFactory.Create();
            queryNodeBuilder.Append(@"INSERT INTO " + tableDefinition.SchemaName + "." + tableDefinition.TableName + 
                " (" + sb.ToString() + ")" + 
                " SELECT ROW_NUMBER() OVER (ORDER BY \"" + columnOrder + "\"), a.*" +
                " FROM (");

            // The select's query nodes are populated before being appended, so its SQL and
            // parameter markers land inside the FROM ( ... ) a wrapper.
            serverSelectQueryBuilder.PopulateQueryNodes();
            serverSelectQueryBuilder.AppendTo(queryNodeBuilder);

            queryNodeBuilder.Append(") a");

            var compiledQuery = new OracleQueryNodeCompiledQuery(queryNodeBuilder);
            // Parameter values are bound to the whole wrapped statement, whose only parameters
            // come from the inner select.
            compiledQuery.SetParameterValues(parameters);
            long totalRows = _context.ExecuteNonQuery(compiledQuery);

            createIndexes(_schemaServices, tableDefinition);

            return new OracleTempTable(_schemaServices, _loggingContext)
            {
                TableDefinition = tableDefinition,
                SequenceColumn = sequenceColumn,
                TotalRows = totalRows,
                IdentifierColumns = new List<ColumnDefinition>() { guidColumn }
            };
        }

        /// <summary>
        /// Reads the header, data type and length of one projected column through double dispatch:
        /// GetInfo calls Accept, the column calls back the Visit overload for its concrete type,
        /// and that overload stores the result in _columnInfo. The header is the alias when set,
        /// else the name.
        /// </summary>
        private class tempTableProjectedColumnVisitor : IProjectedColumnVisitor, IDatabaseColumnVisitor, ISqlFunctionVisitor, ISqlExpressionVisitor
        {
            /// <summary>
            /// Holds the result of the latest visit; an instance can be reused, and each GetInfo
            /// call overwrites it.
            /// </summary>
            private columnInfo _columnInfo;

            internal columnInfo GetInfo(IProjectedColumn column)
            {
                column.Accept((IProjectedColumnVisitor)this);
                return this._columnInfo;
            }

            /// <summary>
            /// These three overloads only forward to the narrower visitor interface so the concrete
            /// column, function or expression type picks its own overload.
            /// </summary>
            public void Visit(IDatabaseColumn databaseColumn) { databaseColumn.Accept((IDatabaseColumnVisitor)this); }
            public void Visit(ISqlFunction function) { function.Accept((ISqlFunctionVisitor)this); }
            public void Visit(ISqlExpression expression) { expression.Accept((ISqlExpressionVisitor)this); }

            public void Visit(CharColumn charColumn)
            {
                // Only char, varchar and the two case statements carry a length; every other
                // column kind records 0.
                _columnInfo = new columnInfo(charColumn.Alias ?? charColumn.Name, charColumn.DataType, charColumn.CharLength);
            }

            public void Visit(IntegerColumn integerColumn)
            {
                _columnInfo = new columnInfo(integerColumn.Alias ?? integerColumn.Name, integerColumn.DataType, 0);
            }

            public void Visit(VarcharColumn varcharColumn)
            {
                _columnInfo = new columnInfo(varcharColumn.Alias ?? varcharColumn.Name, varcharColumn.DataType, varcharColumn.VarcharLength);
            }

            public void Visit(DateTimeColumn dateTimeColumn)
            {
                _columnInfo = new columnInfo(dateTimeColumn.Alias ?? dateTimeColumn.Name, dateTimeColumn.DataType, 0);
            }

            public void Visit(DateTimeOffsetColumn dateTimeOffsetColumn)
            {
                _columnInfo = new columnInfo(dateTimeOffsetColumn.Alias ?? dateTimeOffsetColumn.Name, dateTimeOffsetColumn.DataType, 0);
            }

            public void Visit(CurrencyColumn currencyColumn)
            {
                _columnInfo = new columnInfo(currencyColumn.Alias ?? currencyColumn.Name, currencyColumn.DataType, 0);
            }

            public void Visit(DecimalColumn decimalColumn)
            {
                _columnInfo = new columnInfo(decimalColumn.Alias ?? decimalColumn.Name, decimalColumn.DataType, 0);
            }

            public void Visit(FloatColumn floatColumn)
            {
                _columnInfo = new columnInfo(floatColumn.Alias ?? floatColumn.Name, floatColumn.DataType, 0);
            }

            public void Visit(DateColumn dateColumn)
            {
                _columnInfo = new columnInfo(dateColumn.Alias ?? dateColumn.Name, dateColumn.DataType, 0);
            }

            public void Visit(NumericColumn numericColumn)
            {
                _columnInfo = new columnInfo(numericColumn.Alias ?? numericColumn.Name, numericColumn.DataType, 0);
            }

            /// <summary>
            /// Count and Sum take the function's own DataType; Min and Max below take the type of
            /// the column they wrap.
            /// </summary>
            public void Visit(CountFunction function)
            {
                _columnInfo = new columnInfo(function.Alias, function.DataType, 0);
            }

            public void Visit(MinFunction function)
            {
                // Visits the backing column first so _columnInfo holds its type and length, then
                // replaces it with the same type and length under the function's alias.
                function.BackingColumn.Accept((IDatabaseColumnVisitor)this);
                _columnInfo = new columnInfo(function.Alias, _columnInfo.DataType, _columnInfo.Length);
            }

            public void Visit(MaxFunction function)
            {
                function.BackingColumn.Accept((IDatabaseColumnVisitor)this);
                _columnInfo = new columnInfo(function.Alias, _columnInfo.DataType, _columnInfo.Length);
            }

            public void Visit(SumFunction function)
            {
                _columnInfo = new columnInfo(function.Alias, function.DataType, 0);
            }

            public void Visit(SimpleCaseStatement simpleCaseStatement)
            {
                _columnInfo = new columnInfo(simpleCaseStatement.Alias ?? simpleCaseStatement.Name, simpleCaseStatement.DataType, simpleCaseStatement.CaseLength);
            }

            public void Visit(SearchedCaseStatement searchedCaseStatement)
            {
                _columnInfo = new columnInfo(searchedCaseStatement.Alias ?? searchedCaseStatement.Name, searchedCaseStatement.DataType, searchedCaseStatement.CaseLength);
            }
        }

        /// <summary>
        /// Immutable result of one visit: the column header, its DataType and its length, 0 when no
        /// length applies.
        /// </summary>
        private class columnInfo
        {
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
        /// Each row becomes &lt;ROW&gt; with one &lt;Cj&gt; element per column, where j is the
        /// column index, so a row with values 7 and true becomes
        /// &lt;ROW&gt;&lt;C0&gt;7&lt;/C0&gt;&lt;C1&gt;1&lt;/C1&gt;&lt;/ROW&gt;. table.Namespace is
        /// used as the schema name of both the staging and the target table, and every data column
        /// is returned as an identifier column.
        /// </summary>
        public override ITempTable CreateTemporaryTable(DataTable table)
        {
            StringBuilder xmlData = new StringBuilder(256);
            StringBuilder temporaryColumnList = new StringBuilder();
            StringBuilder xmlQueryColumnList = new StringBuilder();

            bool tableExists = false;
            TableDefinition xmlTableDef = null;
            TableDefinition tableDefinition = null;
            long totalRows = 0;
            try
            {
                xmlData.Append("<?xml version=\"1.0\" ?><ROOT>");
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    xmlData.Append("<ROW>");
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        if (table.Columns[j].DataType == typeof(DateTime))
                        {
                            // A DBNull DateTime cell becomes an empty element; other values are
                            // converted to text, parsed back and rewritten in DATE_FORMAT so
                            // TO_DATE can read them. They hold only digits and separators, so they
                            // are not escaped.
                            string val = table.Rows[i][j] == DBNull.Value ? string.Empty : DateTime.Parse(Convert.ToString(table.Rows[i][j], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture).ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
                            xmlData.AppendFormat(CultureInfo.InvariantCulture, "<C{0}>{1}</C{0}>", j, val);
                        }
                        else
                        {
                            object cell = table.Rows[i][j];
                            // Booleans are written as 1 or 0 to match the Int64 column
                            // GetDataTypeFromType gives them, and the text is XML-escaped so
                            // characters such as < and & do not break the document.
                            string val = SecurityElement.Escape(Convert.ToString(cell is bool b ? (b ? 1 : 0) : cell, CultureInfo.InvariantCulture));
                            xmlData.AppendFormat(CultureInfo.InvariantCulture, "<C{0}>{1}</C{0}>", j, val);
                        }
                    }
                    xmlData.Append("</ROW>");
                }
                xmlData.Append("</ROOT>");

                string xmlStr = xmlData.ToString();
                xmlData = null;

                // Builds both column lists in step: for three columns, "C0, C1, C2" for the insert
                // and EXTRACTVALUE(VALUE(p), '//C0'), ... for the select, with DateTime columns
                // wrapped in TO_DATE using ORA_DATE_FORMAT.
                for (int k = 0; k < table.Columns.Count; k++)
                {
                    temporaryColumnList.AppendFormat(CultureInfo.InvariantCulture, "C{0}", k.ToString(CultureInfo.InvariantCulture));
                    string xmlValue = @"EXTRACTVALUE(VALUE(p), '//C" + k.ToString(CultureInfo.InvariantCulture) + "')";

                    if (table.Columns[k].DataType == typeof(DateTime))
                    {
                        xmlQueryColumnList.AppendFormat(CultureInfo.InvariantCulture, "TO_DATE({0}, '{1}')", xmlValue, ORA_DATE_FORMAT);
                    }
                    else
                    {
                        xmlQueryColumnList.Append(xmlValue);
                    }

                    if (k < table.Columns.Count - 1)
                    {
                        temporaryColumnList.Append(", ");
                        xmlQueryColumnList.Append(", ");
                    }
                }

                do
                {
                    xmlTableDef = createXMLTable(table.Namespace);
                    tableExists = CreateTable(_schemaServices, xmlTableDef);
                } while (!tableExists); // Loop to avoid possible name clash

                insertXMLTable(xmlStr, xmlTableDef);

                tableExists = false;
                do
                {
                    tableDefinition = createTableDefinition(table.Namespace, table);
                    tableExists = CreateTable(_schemaServices, tableDefinition);
                } while (!tableExists);

                string insertXMLQuery = @"INSERT INTO " + tableDefinition.SchemaName + "." + tableDefinition.TableName + " (seqnum, " + temporaryColumnList.ToString() + ")" +
                   " SELECT ROWNUM, " + xmlQueryColumnList.ToString() + " FROM " + tableDefinition.SchemaName + "." + xmlTableDef.TableName + @" t, " +
                   @"TABLE(XMLSequence(Extract(XMLType(t." + xmlTableDef.Columns[0].ColumnName + @") ,'/ROOT/ROW'))) p";
                totalRows = _context.ExecuteNonQuery(new OracleStringCompiledQuery(insertXMLQuery));

                createIndexes(_schemaServices, tableDefinition);
            }
            finally
            {
                // Unlike the ID path, the drop is skipped when the staging definition was never
                // built.
                if (xmlTableDef != null)
                {
                    DropXMLTable(_schemaServices, xmlTableDef);
                }
            }

            return new OracleTempTable(_schemaServices, _loggingContext)
            {
                SequenceColumn = tableDefinition.Columns[0],
                TableDefinition = tableDefinition,
                TotalRows = totalRows,
                IdentifierColumns = tableDefinition.Columns.Skip(1),
            };
        }

        /// <summary>
        /// Returns true once the table is created. An OracleDatabaseException with Number 955 is
        /// logged and turned into false, which the callers' loops take as a signal to build a new
        /// name and retry; any other error propagates.
        /// </summary>
        internal bool CreateTable(OracleSchemaServices oracleSchemaServices, TableDefinition tableDefinition)
        {
            try
            {
                oracleSchemaServices.CreateTable(tableDefinition);
                return true;
            }
            catch (OracleDatabaseException ex) when (ex.Number == 955)
            {
                _loggingContext.LogError(ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the staging table existed and was dropped; Oracle errors are
        /// logged and swallowed, and a false result always logs a second error naming the table.
        /// </summary>
        internal bool DropXMLTable(SchemaServices schemaServices, TableDefinition xmlTableDef)
        {
            bool isBestEffort = false;
            try
            {
                if (schemaServices.DoesTableExist(xmlTableDef))
                {
                    schemaServices.DropTable(xmlTableDef);
                    isBestEffort = true;
                }
            }
            catch (OracleDatabaseException ex)
            {
                _loggingContext.LogError(ex.Message, ex);
            }
            finally
            {
                if (!isBestEffort)
                {
                    _loggingContext.LogError("XML staging temporary table \"" + xmlTableDef.TableName + "\" failed to drop while cleaning up resources");
                }
            }
            return isBestEffort;
        }

        /// <summary>
        /// Maps a DataTable column type to a column DataType: all integer types and Boolean become
        /// Int64, Char and String VarCharN, Single and Double DoublePrecision, Decimal Numeric,
        /// DateTimeOffset DateTimeTz, and anything else Unknown. A concrete enum type reports its
        /// underlying integer TypeCode, so it reaches the integer cases.
        /// </summary>
        internal DataType GetDataTypeFromType(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Object:
                    if (t == typeof(DateTimeOffset)) { return DataType.DateTimeTz; }
                    if (t == typeof(Enum)) { return DataType.Int64; }
                    else { return DataType.Unknown; }
                case TypeCode.DateTime: { return DataType.DateTime; }
                case TypeCode.Char: { return DataType.VarCharN; }
                case TypeCode.String: { return DataType.VarCharN; }
                case TypeCode.Decimal: { return DataType.Numeric; }
                case TypeCode.Double: { return DataType.DoublePrecision; }
                case TypeCode.Single: { return DataType.DoublePrecision; }
                case TypeCode.UInt16: { return DataType.Int64; }
                case TypeCode.UInt32: { return DataType.Int64; }
                case TypeCode.UInt64: { return DataType.Int64; }
                case TypeCode.Int16: { return DataType.Int64; }
                case TypeCode.Int32: { return DataType.Int64; }
                case TypeCode.Int64: { return DataType.Int64; }
                case TypeCode.Boolean: { return DataType.Int64; }
                default: { return DataType.Unknown; }
            }
        }

        /// <summary>
        /// Creates each index of the definition in order; an error stops the loop and propagates.
        /// </summary>
        private static void createIndexes(OracleSchemaServices oracleSchemaServices, TableDefinition tableDef)
        {
            foreach (IndexDefinition ixDef in tableDef.Indexes)
            {
                oracleSchemaServices.CreateIndex(ixDef);
            }
        }

        /// <summary>
        /// Each call returns a new seqnum column, so each table definition gets its own instance.
        /// </summary>
        private static ColumnDefinition createSequenceColumn()
        {
            return new ColumnDefinition("seqnum", DataType.Int64);
        }

        /// <summary>
        /// Throws InvalidOperationException when the select projects nothing. Each projected column
        /// gets a fresh visitor and becomes C0, C1 and so on with the type and length it reports.
        /// Index 1 is unique on seqnum and index 2 unique on (C0, seqnum); the schema comes from
        /// the query builder.
        /// </summary>
        private static TableDefinition createTableDefinition(OracleSelectQueryBuilder serverSelectQueryBuilder)
        {
            var projectedColumns = serverSelectQueryBuilder.GetProjectedColumns();

            if (projectedColumns == null || !projectedColumns.Any())
            {
                throw new InvalidOperationException("Cannot create a temporary table without providing any columns");
            }

            ColumnDefinition sequenceColumn = createSequenceColumn();
            string baseTableName = "temp_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);

            List<IndexDefinition> ixDefList = new List<IndexDefinition>();
            ixDefList.Add(new IndexDefinition(baseTableName + "1", new[] { sequenceColumn }) { IsUnique = true });

            List<ColumnDefinition> allColDefList = new List<ColumnDefinition>() { sequenceColumn };
            int c = 0;
            foreach (var dbColumn in projectedColumns)
            {
                var visitor = new tempTableProjectedColumnVisitor();
                var info = visitor.GetInfo(dbColumn);
                ColumnDefinition colDef = new ColumnDefinition("C" + c++.ToString(CultureInfo.InvariantCulture), info.DataType, info.Length);
                allColDefList.Add(colDef);
            }
            ixDefList.Add(new IndexDefinition(baseTableName + "2", new[] { allColDefList[1], sequenceColumn }) { IsUnique = true });

            return new TableDefinition(baseTableName, allColDefList.ToArray(), ixDefList.ToArray(), default(DbSpace), null, serverSelectQueryBuilder.GetSchema());
        }

        /// <summary>
        /// Data columns are named by position, C0 for the first DataTable column, with length
        /// MaxLength or 0 when MaxLength is -1. Index 1 is unique on seqnum.
        /// </summary>
        private TableDefinition createTableDefinition(string schemaName, DataTable dataTable)
        {
            ColumnDefinition sequenceColumn = createSequenceColumn();
            string baseTableName = "temp_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);

            List<IndexDefinition> ixDefList = new List<IndexDefinition>();
            IndexDefinition firstComboIxDef = new IndexDefinition(baseTableName + "1", new[] { sequenceColumn });

            List<ColumnDefinition> allColDefList = new List<ColumnDefinition>();
            List<string> dtColNames = new List<string>();

            allColDefList.Add(sequenceColumn);

            firstComboIxDef.IsUnique = true;
            ixDefList.Add(firstComboIxDef);

            for (int x = 0; x < dataTable.Columns.Count; x++)
            {
                DataColumn dtColumn = dataTable.Columns[x];
                dtColNames.Add(dtColumn.ColumnName);
                ColumnDefinition sqlColumn = new ColumnDefinition("C" + x.ToString(CultureInfo.InvariantCulture), GetDataTypeFromType(dtColumn.DataType), (dtColumn.MaxLength != -1 ? dtColumn.MaxLength : 0));
                allColDefList.Add(sqlColumn);
            }
            // Only the first constraint is checked; when it is a UniqueConstraint, index 2 is
            // built unique over the matching C columns, each found by the column's position in
            // dtColNames, so a key on the third DataTable column maps to C2.
            if (dataTable.Constraints.Count > 0)
            {
                UniqueConstraint primaryKeyConstraint = dataTable.Constraints[0] as UniqueConstraint;

                if (primaryKeyConstraint != null)
                {
                    List<ColumnDefinition> primaryKeyColumn = new List<ColumnDefinition>();
                    for (int x = 0; x < primaryKeyConstraint.Columns.Length; x++)
                    {
                        DataColumn dtColumn = primaryKeyConstraint.Columns[x];
                        ColumnDefinition colDef = new ColumnDefinition("C" + dtColNames.IndexOf(dtColumn.ColumnName).ToString(CultureInfo.InvariantCulture), GetDataTypeFromType(dtColumn.DataType), (int)dtColumn.MaxLength);
                        primaryKeyColumn.Add(colDef);
                    }
                    IndexDefinition ixDef = new IndexDefinition(baseTableName + "2", primaryKeyColumn.ToArray());
                    ixDef.IsUnique = true;
                    ixDefList.Add(ixDef);
                }
            }

            return new TableDefinition(baseTableName, allColDefList.ToArray(), ixDefList.ToArray(), default(DbSpace), null, schemaName);
        }

        /// <summary>
        /// The staging table has a single Clob column, xmldata, and no indexes; its name uses the
        /// tempxml_ prefix with the same millisecond timestamp scheme.
        /// </summary>
        private static TableDefinition createXMLTable(string schemaName)
        {
            string xmlTableName = "tempxml_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            ColumnDefinition col = new ColumnDefinition("xmldata", DataType.Clob, int.MaxValue);

            return new TableDefinition(xmlTableName, new[] { col }, Array.Empty<IndexDefinition>(), default(DbSpace), null, schemaName);
        }

        /// <summary>
        /// Inserts the whole XML document as one parameter with size int.MaxValue into the single
        /// column of the staging table.
        /// </summary>
        private void insertXMLTable(string xmlData, TableDefinition xmlTableDef)
        {
            QueryNodeBuilder queryNodeBuilder = _queryNodeBuilderFactory.Create();
            queryNodeBuilder.Append("INSERT INTO " + xmlTableDef.SchemaName + "." + xmlTableDef.TableName + " VALUES (")
                .AddParameter(_dataTypeConverter.Convert(DataType.CharN), int.MaxValue, xmlData)
                .Append(')');

            var compiledQuery = new OracleQueryNodeCompiledQuery(queryNodeBuilder);
            _context.ExecuteNonQuery(compiledQuery);
        }
    }
}
