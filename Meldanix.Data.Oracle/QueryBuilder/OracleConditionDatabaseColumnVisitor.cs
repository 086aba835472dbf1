/*
 * Writes a column reference into where and join conditions as-is, with no case or padding
 * functions, by appending it to the shared QueryNodeBuilder. Every column type goes through
 * getColumnSQL in the same way, so no type is rejected.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    using Meldanix.Data.DataProvider.QueryBuilder;

    internal class OracleConditionDatabaseColumnVisitor : IDatabaseColumnVisitor
    {
        /// <summary>
        /// Builder the reference is appended to, shared with the code that calls Accept.
        /// </summary>
        private readonly QueryNodeBuilder _builder;

        internal OracleConditionDatabaseColumnVisitor(QueryNodeBuilder builder)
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
        /// Uses only the column name and never its alias, unlike the case-insensitive visitor. A
        /// set table alias is joined with a dot, so t and AMOUNT give t.AMOUNT, and a null or empty
        /// table alias gives AMOUNT alone.
        /// </summary>
        private static string getColumnSQL(DatabaseColumn databaseColumn)
        {
            if (string.IsNullOrEmpty(databaseColumn.TableAlias))
            {
                return databaseColumn.Name;
            }
            return databaseColumn.TableAlias + "." + databaseColumn.Name;
        }

    }
}
