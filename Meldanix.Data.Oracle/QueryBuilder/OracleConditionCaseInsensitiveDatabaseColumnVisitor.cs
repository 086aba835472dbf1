/*
 * Writes character columns into where and join conditions as RTRIM(NLS_UPPER(column)), so
 * comparisons ignore case and trailing padding. Every other column type throws
 * NotSupportedException. The caller visits a column through Accept, and the text is appended to
 * the QueryNodeBuilder this visitor holds.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    using System;
    using Meldanix.Data.DataProvider.QueryBuilder;

    /// <summary>
    /// Visits Oracle database columns in conditions and writes the necessary sql with Oracles non-case sensitive functions to the node builder.
    /// </summary>
    internal class OracleConditionCaseInsensitiveDatabaseColumnVisitor : IDatabaseColumnVisitor
    {
        /// <summary>
        /// Builder shared with the code that calls Accept; text is appended at its current end.
        /// </summary>
        private readonly QueryNodeBuilder _builder;

        internal OracleConditionCaseInsensitiveDatabaseColumnVisitor(QueryNodeBuilder builder)
        {
            _builder = builder;
        }

        public void Visit(CharColumn charColumn)
        {
            _builder.Append(getColumnSQL(charColumn));
        }

        public void Visit(VarcharColumn varcharColumn)
        {
            _builder.Append(getColumnSQL(varcharColumn));
        }

        #region Not Supported

        /// <summary>
        /// Each non-character column type throws here, so asking for a case-insensitive comparison
        /// on a number or date column fails while the query is being built.
        /// </summary>
        public void Visit(IntegerColumn integerColumn)
        {
            throw new NotSupportedException("Only character columns support the use of NLS_UPPER");
        }

        public void Visit(DateTimeColumn dateTimeColumn)
        {
            throw new NotSupportedException("Only character columns support the use of NLS_UPPER");
        }

        public void Visit(DateTimeOffsetColumn dateTimeOffsetColumn)
        {
            throw new NotSupportedException("Only character columns support the use of NLS_UPPER");
        }

        public void Visit(CurrencyColumn currencyColumn)
        {
            throw new NotSupportedException("Only character columns support the use of NLS_UPPER");
        }

        public void Visit(DecimalColumn decimalColumn)
        {
            throw new NotSupportedException("Only character columns support the use of NLS_UPPER");
        }

        public void Visit(FloatColumn floatColumn)
        {
            throw new NotSupportedException("Only character columns support the use of NLS_UPPER");
        }

        public void Visit(DateColumn dateColumn)
        {
            throw new NotSupportedException("Only character columns support the use of NLS_UPPER");
        }

        public void Visit(NumericColumn numericColumn)
        {
            throw new NotSupportedException("Only character columns support the use of NLS_UPPER");
        }
        #endregion

        /// <summary>
        /// Prefers the column alias over its name and adds the table alias only when one is set.
        /// Table alias t and name TITLE give RTRIM(NLS_UPPER(t.TITLE)), and with no table alias the
        /// result is RTRIM(NLS_UPPER(TITLE)).
        /// </summary>
        private static string getColumnSQL(DatabaseColumn databaseColumn)
        {
            if (string.IsNullOrEmpty(databaseColumn.TableAlias))
            {
                return "RTRIM(NLS_UPPER(" + (databaseColumn.Alias ?? databaseColumn.Name) + "))";
            }
            return "RTRIM(NLS_UPPER(" + databaseColumn.TableAlias + "." + (databaseColumn.Alias ?? databaseColumn.Name) + "))";
        }
    }
}
