/*
 * Renders each column of a select list as Oracle SQL text and appends it to the query builder.
 * Every Visit overload, one per column type, does the same thing: it builds the text through
 * getProjectedColumnFragment and appends it, so no column type renders differently from another.
 * The fragment combines an optional table alias prefix, the column name, and an optional
 * double-quoted column alias. getColumnSQL quotes the name when it contains a space.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Visitor Pattern.
    /// Visit the database columns used in the select clause.    
    /// </summary>
    internal class OracleDatabaseColumnVisitor : IDatabaseColumnVisitor
    {
        /// <summary>
        /// Receives every fragment; text lands in the order the Visit calls arrive, which is the
        /// order of the columns in the SQL.
        /// </summary>
        private readonly QueryNodeBuilder _builder;

        private readonly OracleParameterVisitorAdapter _parameterVisitorAdapter;

        internal OracleDatabaseColumnVisitor(QueryNodeBuilder builder, OracleParameterVisitorAdapter parameterVisitorAdapter)
        {
            _builder = builder;
            _parameterVisitorAdapter = parameterVisitorAdapter;
        }

        /// <summary>
        /// Overload for char columns. The overloads below differ only in parameter type, which
        /// IDatabaseColumnVisitor requires for double dispatch.
        /// </summary>
        public void Visit(CharColumn charColumn)
        {
            _builder.Append(getProjectedColumnFragment(charColumn));
        }

        public void Visit(IntegerColumn integerColumn)
        {
            _builder.Append(getProjectedColumnFragment(integerColumn));
        }

        public void Visit(VarcharColumn varcharColumn)
        {
            _builder.Append(getProjectedColumnFragment(varcharColumn));
        }

        public void Visit(DateTimeColumn dateTimeColumn)
        {
            _builder.Append(getProjectedColumnFragment(dateTimeColumn));
        }

        public void Visit(DateTimeOffsetColumn dateTimeOffsetColumn)
        {
            _builder.Append(getProjectedColumnFragment(dateTimeOffsetColumn));
        }

        public void Visit(CurrencyColumn currencyColumn)
        {
            _builder.Append(getProjectedColumnFragment(currencyColumn));
        }

        public void Visit(DecimalColumn decimalColumn)
        {
            _builder.Append(getProjectedColumnFragment(decimalColumn));
        }

        public void Visit(FloatColumn floatColumn)
        {
            _builder.Append(getProjectedColumnFragment(floatColumn));
        }

        public void Visit(DateColumn dateColumn)
        {
            _builder.Append(getProjectedColumnFragment(dateColumn));
        }

        public void Visit(NumericColumn numericColumn)
        {
            _builder.Append(getProjectedColumnFragment(numericColumn));
        }

        /// <summary>
        /// Picks one of four shapes based on which aliases are non-empty; an empty string counts as
        /// absent. Example: TableAlias t, Name "order date" and Alias OrderDate give t."order date"
        /// "OrderDate". With neither alias the result is just the column SQL.
        /// </summary>
        private static string getProjectedColumnFragment(DatabaseColumn databaseColumn)
        {
            var hasColumnAlias = !string.IsNullOrEmpty(databaseColumn.Alias);
            var hasTableAlias = !string.IsNullOrEmpty(databaseColumn.TableAlias);
            var columnSql = getColumnSQL(databaseColumn);

            if (hasColumnAlias && hasTableAlias)
            {
                // TableAlias.Name "Alias"
                return databaseColumn.TableAlias + "." + columnSql + " \"" + databaseColumn.Alias + "\"";
            }
            else if (hasColumnAlias)
            {
                // Name "Alias"
                return columnSql + " \"" + databaseColumn.Alias + "\"";
            }
            else if (hasTableAlias)
            {
                // TableAlias.Name
                return databaseColumn.TableAlias + "." + columnSql;
            }
            else
            {
                // Name
                return columnSql;
            }
        }

        /// <summary>
        /// Wraps a name in double quotes only when it has a space and does not already start with [
        /// or ". For example, order date becomes "order date", while "order date" and [order date]
        /// pass through. An empty name has no space, so it is returned as is before its first
        /// character is read.
        /// </summary>
        private static string getColumnSQL(DatabaseColumn databaseColumn)
        {
            // Quote names containing a space unless already wrapped in [] or ""
            if (databaseColumn.Name.Contains(" ") && databaseColumn.Name[0] != '[' && databaseColumn.Name[0] != '"')
            {
                return "\"" + databaseColumn.Name + "\"";
            }
            else
            {
                return databaseColumn.Name;
            }
        }
    }
}
