using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    /// Renders select-list columns: table alias prefix, quoted column alias, and a CAST for wide
    /// character columns.
    /// </summary>
    internal class SqlServerDatabaseColumnVisitor : IDatabaseColumnVisitor
    {
        private readonly QueryNodeBuilder _builder;

        internal SqlServerDatabaseColumnVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }
        
        public void Visit(CharColumn charColumn)
        {
            _builder.Append(getCharColumnSQL(charColumn, charColumn.CharLength));
        }

        public void Visit(IntegerColumn integerColumn)
        {
            _builder.Append(getProjectedColumnFragment(integerColumn));
        }

        public void Visit(VarcharColumn varcharColumn)
        {
            _builder.Append(getCharColumnSQL(varcharColumn, varcharColumn.VarcharLength));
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
        /// Lengths of 2000 and up are cast to NVARCHAR(MAX); for example a length of 1999 is
        /// projected as is, while 2000 becomes CAST(t.Name AS NVARCHAR(MAX)) "Name".
        /// </summary>
        private static string getCharColumnSQL(DatabaseColumn<string> databaseColumn, long length)
        {
            /* On the SQL Server end, there is a column max size for a select statement. Its 8060 bytes of data in a row. 
             * NVARCHAR takes (2 * length) + 2 and will fail to grab the data if it exceeds this amount. As a co-op to not
             * fail on small amount of Characters, we will cast columns with a length >= 2000.
             */
            if (length >= 2000)
            {
                var hasAlias = !string.IsNullOrEmpty(databaseColumn.Alias);
                var hasTableAlias = !string.IsNullOrEmpty(databaseColumn.TableAlias);
                var columnSql = getColumnSQL(databaseColumn);
                var columnSqlWithTableAlias = hasTableAlias ? $"{databaseColumn.TableAlias}.{columnSql}" : columnSql;
                // The cast expression has no name of its own, so the column name stands in as the
                // result name when no alias is given.
                var columnNameOrAlias = hasAlias ? databaseColumn.Alias
                    : columnSql.StartsWith("\"") && columnSql.EndsWith("\"") && columnSql.Length > 1 ? columnSql.Substring(1, columnSql.Length - 2) : columnSql;
                return @"CAST(" + columnSqlWithTableAlias + " AS NVARCHAR(MAX)) \"" + columnNameOrAlias + "\"";
            }

            return getProjectedColumnFragment(databaseColumn);
        }
        
        /// <summary>
        /// Four cases by whether Alias and TableAlias are set; empty strings count as unset.
        /// </summary>
        private static string getProjectedColumnFragment(DatabaseColumn databaseColumn)
        {
            var hasAlias = !string.IsNullOrEmpty(databaseColumn.Alias);
            var hasTableAlias = !string.IsNullOrEmpty(databaseColumn.TableAlias);
            var columnSql = getColumnSQL(databaseColumn);
            if (hasAlias && hasTableAlias)
            {
                return $"{databaseColumn.TableAlias}.{columnSql} \"{databaseColumn.Alias}\"";
            }
            else if (hasAlias)
            {
                return $"{columnSql} \"{databaseColumn.Alias}\"";
            }
            else if (hasTableAlias)
            {
                return $"{databaseColumn.TableAlias}.{columnSql}";
            }
            else
            {
                return columnSql;
            }
        }

        /// <summary>
        /// Names already starting with '[' or '"' are left as they are, so they are not quoted
        /// twice.
        /// </summary>
        private static string getColumnSQL(DatabaseColumn databaseColumn)
        {
            // SQL Server can not parse a column with a space in it as an identifier.  Needs to be wrapped in double quotes.
            // Make sure our columns are not wrapped with brackets or double quotes already.
            return databaseColumn.Name.Contains(" ") && databaseColumn.Name[0] != '[' && databaseColumn.Name[0] != '"'
                ? string.Concat("\"", databaseColumn.Name, "\"")
                : databaseColumn.Name;
        }
    }
}
