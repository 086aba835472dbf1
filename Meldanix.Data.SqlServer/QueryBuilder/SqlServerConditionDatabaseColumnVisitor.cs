/*
 * Writes a column reference for use inside conditions such as WHERE clauses. Each Visit overload,
 * whatever the column's data type, appends the same text to the QueryNodeBuilder through
 * getColumnSQL. Unlike SqlServerDatabaseColumnVisitor, it never adds a quoted column alias, never
 * wraps names containing spaces in double quotes and never casts long character columns.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    /// Builds the SQL for SQL Server in a different context where the alias should be always used compared
    /// to the SqlServerDatabaseColumnVisitor.
    /// </summary>
    internal class SqlServerConditionDatabaseColumnVisitor : IDatabaseColumnVisitor
    {
        /// <summary>
        /// Receives every fragment; this visitor only appends to it and never reads or resets it.
        /// </summary>
        private readonly QueryNodeBuilder _builder;

        internal SqlServerConditionDatabaseColumnVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        public void Visit(CharColumn charColumn)
        {
            _builder.Append(getColumnSQL(charColumn));
        }

        public void Visit(IntegerColumn integerColumn)
        {
            _builder.Append(getColumnSQL(integerColumn));
        }

        public void Visit(VarcharColumn varcharColumn)
        {
            _builder.Append(getColumnSQL(varcharColumn));
        }
        
        public void Visit(DateTimeColumn dateTimeColumn)
        {
            _builder.Append(getColumnSQL(dateTimeColumn));
        }
        
        public void Visit(DateTimeOffsetColumn dateTimeOffsetColumn)
        {
            _builder.Append(getColumnSQL(dateTimeOffsetColumn));
        }

        public void Visit(CurrencyColumn currencyColumn)
        {
            _builder.Append(getColumnSQL(currencyColumn));
        }

        public void Visit(DecimalColumn decimalColumn)
        {
            _builder.Append(getColumnSQL(decimalColumn));
        }

        public void Visit(FloatColumn floatColumn)
        {
            _builder.Append(getColumnSQL(floatColumn));
        }

        public void Visit(DateColumn dateColumn)
        {
            _builder.Append(getColumnSQL(dateColumn));
        }
        
        public void Visit(NumericColumn numericColumn)
        {
            _builder.Append(getColumnSQL(numericColumn));
        }

        /// <summary>
        /// Gives the table-qualified name when a table alias is set, so TableAlias "t" with Name
        /// "Id" gives "t.Id". A null or empty alias yields the bare Name, written exactly as
        /// stored.
        /// </summary>
        private static string getColumnSQL(DatabaseColumn databaseColumn)
        {
            return string.IsNullOrEmpty(databaseColumn.TableAlias) 
                ? databaseColumn.Name         // This isn't advised, as this could be duplicated with other columns
                : databaseColumn.TableAlias + "." + databaseColumn.Name;
        }
    }
}
