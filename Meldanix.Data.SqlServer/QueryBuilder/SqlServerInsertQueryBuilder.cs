/*
 * Builds parameterised INSERT statements for SQL Server, either a single row through Build or many
 * rows split into several multi-row statements through BuildBulk. Fluent setters record the table,
 * an optional identity column, the column list and the value rows. Both build methods require the
 * table, the columns and at least one value row. The INSERT INTO prefix is rendered as plain text,
 * and each row becomes a value list node whose parameters are typed by the converter. A column
 * whose name matches the identity column is left out of both the column list and every value list,
 * so the two stay aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.SqlServer.DatabaseOperation;
using Meldanix.Data.SqlServer.Utils;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerInsertQueryBuilder : InsertQueryBuilder
    {
        /// <summary>
        /// Upper bounds used by getBatches: no batch holds more than 1000 rows, and rows times
        /// table columns stays within 2000 parameters.
        /// </summary>
        private const int MAX_INSERT_SIZE = 1000;
        private const int MAX_PARAMETERS = 2000;
        private TableDefinition _tableDefinition;
        private DatabaseColumn _identityColumn;
        private IEnumerable<DatabaseColumnValue> _databaseColumns;
        private readonly List<IEnumerable<DatabaseColumnValue>> _values;
        private readonly QueryNodeBuilderFactory _factory;
        private readonly DataTypeConverter _typeConverter;

        internal SqlServerInsertQueryBuilder(QueryNodeBuilderFactory factory, DataTypeConverter typeConverter)
        {
            Guard.VerifyArgumentNotNull(factory, nameof(factory));
            Guard.VerifyArgumentNotNull(typeConverter, nameof(typeConverter));
            _values = new List<IEnumerable<DatabaseColumnValue>>();
            _factory = factory;
            _typeConverter = typeConverter;
        }

        public override InsertQueryBuilder SetTable(
            TableDefinition tableDefinition)
        {
            _tableDefinition = tableDefinition;
            return this;
        }

        public override InsertQueryBuilder SetIdentity(DatabaseColumn databaseColumn)
        {
            _identityColumn = databaseColumn;
            return this;
        }

        public override InsertQueryBuilder SetColumns(IEnumerable<DatabaseColumnValue> databaseColumnValues)
        {
            _databaseColumns = databaseColumnValues;
            return this;
        }

        public override InsertQueryBuilder AddValues(IEnumerable<DatabaseColumnValue> databaseColumnValues)
        {
            _values.Add(databaseColumnValues);
            return this;
        }

        public override CompiledQuery Build()
        {
            Guard.VerifyArgumentNotNull(_tableDefinition, nameof(_tableDefinition));
            Guard.VerifyArgumentNotNull(_databaseColumns, nameof(_databaseColumns));
            if (!_values.Any())
            {
                throw new InvalidOperationException("Values are required before calling InsertQueryBuilder.Build()");
            }
            QueryNodeBuilder builder = _factory.Create();
            builder.Append(insertIntoFragment());
            // Only the first added row is written; further rows from AddValues are used only by
            // BuildBulk.
            appendValueListNode(builder, _values.First());
            return new SqlServerQueryNodeCompiledQuery(builder);
        }

        public override IEnumerable<CompiledQuery> BuildBulk()
        {
            Guard.VerifyArgumentNotNull(_tableDefinition, nameof(_tableDefinition));
            Guard.VerifyArgumentNotNull(_databaseColumns, nameof(_databaseColumns));
            if (!_values.Any())
            {
                throw new InvalidOperationException("Values must be added when using InsertQueryBuilder.BuildBulk()");
            }

            var batches = getBatches(_values, _tableDefinition);
            var output = new List<SqlServerQueryNodeCompiledQuery>(batches.Count());
            string baseSql = insertIntoFragment();
            foreach(var batch in batches)
            {
                // Each batch gets its own builder from the factory, so each returned query carries
                // only that batch's rows.
                QueryNodeBuilder builder = _factory.Create();
                builder.Append(baseSql);
                // The flag starts false and turns true after the first row, so a comma goes before
                // every row of the batch except the first.
                bool firstValue = false;
                foreach(var values in batch)
                {
                    if(firstValue)
                    {
                        builder.Append(", ");
                    }
                    else
                    {
                        firstValue = true;
                    }
                    appendValueListNode(builder, values);
                }
                output.Add(new SqlServerQueryNodeCompiledQuery(builder));
            }
            return output;
        }

        private string insertIntoFragment()
        {
            StringBuilder output1 = new StringBuilder(128);
            output1.Append("INSERT INTO ").Append(_tableDefinition.SchemaName + "." + _tableDefinition.TableName).Append('(');
            appendColumns(output1, _databaseColumns);
            output1.Append(") VALUES ");
            return output1.ToString();
        }

        private void appendColumns(StringBuilder builder, IEnumerable<DatabaseColumnValue> databaseColumns)
        {
            bool firstColumn = false;
            foreach(var databaseColumn in databaseColumns)
            {
                // string.Equals compares ordinally and case-sensitively, so an identity column
                // whose name differs only in case would still be listed.
                if(_identityColumn == null || !databaseColumn.Name.Equals(_identityColumn.Name))
                {
                    if(firstColumn)
                    {
                        builder.Append(", ");
                    }
                    builder.Append(databaseColumn.Name);
                    firstColumn = true;
                }
            }
        }

        private void appendValueListNode(QueryNodeBuilder builder, IEnumerable<DatabaseColumnValue> databaseColumnValues)
        {
            ValueListNodeBuilder nodeBuilder = builder.CreateValueListNodeBuilder();
            foreach(var databaseColumnValue in databaseColumnValues)
            {
                if(_identityColumn == null || !databaseColumnValue.Name.Equals(_identityColumn.Name))
                {
                    // A null value is passed as an empty string; the length comes from the column
                    // value, and the converter maps only the data type.
                    nodeBuilder.AddParameter(_typeConverter.Convert(databaseColumnValue.DataType), databaseColumnValue.Length, databaseColumnValue.GetValue() ?? string.Empty);
                }
            }
            builder.AddValueListNode(nodeBuilder);
        }

        private static IEnumerable<IEnumerable<IEnumerable<DatabaseColumnValue>>> getBatches(IEnumerable<IEnumerable<DatabaseColumnValue>> insertRows, TableDefinition tableDefinition)
        {
            // The divisor is the table definition's full column count, not the number of columns
            // being inserted. For 7 columns, 2000 / 7 = 285 rows per batch, so 600 rows become
            // ceil(600 / 285) = 3 batches of 285, 285 and 30. A single column would allow 2000,
            // which the cap cuts to 1000.
            var columnLength = tableDefinition.Columns.Length;
            var maxRows = MAX_PARAMETERS / columnLength;
            // More than 2000 columns leaves room for no row, so the call fails before any batch is
            // made.
            if(maxRows == 0)
            {
                throw new ArgumentException(StringFormatter.Invariant("Amount of columns in table {0} exceeds the amount of parameters allowed in an insert {1}", columnLength, MAX_PARAMETERS));
            }
            var rowCount = insertRows.Count();
            maxRows = (maxRows > MAX_INSERT_SIZE) ? MAX_INSERT_SIZE : maxRows;
            var numBatches = Convert.ToInt32(Math.Ceiling((double) rowCount / maxRows));
            var output = new List<IEnumerable<IEnumerable<DatabaseColumnValue>>>(numBatches);

            for(int i = 0; i < numBatches; i++)
            {
                // Each batch is a deferred Skip/Take over the source rows, enumerated when
                // BuildBulk walks it.
                IEnumerable<IEnumerable<DatabaseColumnValue>> batch = insertRows.Skip(i * maxRows).Take(maxRows);
                output.Add(batch);
            }

            return output;
        }
    }
}
