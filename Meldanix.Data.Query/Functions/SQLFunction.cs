using System;
using System.Linq;
using System.Data;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Query.Functions
{
    /// <summary>
    /// Base class for aggregate function columns in the select portion of a query
    /// </summary>
    public abstract class SQLFunction : DatabaseColumn
    {
        private string _alias;
        private object _value;

        /// <summary>
        /// Creates an instance of this class
        /// </summary>
        /// <param name="column">Backing column for the SQL function.</param>
        /// <param name="type">The type of SQL Function</param>
        /// <param name="isDistinct">Whether the function should be distinct</param>
        /// <returns>An instance of this class with the backing column</returns>
        internal static SQLFunction Create(DatabaseColumn column, SQLFunctionType type, bool isDistinct = false)
        {
            // Only Count passes isDistinct through. For Max, Min and Sum the flag is ignored.
            switch (type)
            {
                case SQLFunctionType.Count:
                    return new CountFunction(column, isDistinct);

                case SQLFunctionType.Max:
                    return new MaxFunction(column);

                case SQLFunctionType.Min:
                    return new MinFunction(column);

                case SQLFunctionType.Sum:
                    return new SumFunction(column);

                default:
                    throw new ArgumentException($"Aggregate function '{type.ToString()}' is invalid");
            }
        }

        /// <summary>
        /// The alias, table alias and table definition are taken from the wrapped column.
        /// </summary>
        private protected SQLFunction(DatabaseColumn column, SQLFunctionType type, bool isDistinct = false)
            : base(column, column.TableAlias, column.TableDefinition)
        {
            this.SQLFunctionType = type;
            this.IsDistinct = isDistinct;
            _alias = column.Alias;

            if (this.SQLFunctionType == SQLFunctionType.Sum)
            {
                // SUM rejects string, DateTime and DateTimeOffset columns at construction time,
                // before any SQL is built.
                if (column is DatabaseColumn<string> || column is DatabaseColumn<DateTime> || column is DatabaseColumn<DateTimeOffset>)
                {
                    throw new NotSupportedException(StringFormatter.Invariant($"The SUM function does not support data type '{column.DataType:g}'"));
                }
            }

            // Handle normalization of nested SQLFunctions into a single function.
            // i.e. given: Avg(Min(Analyzer.Number)), normalize to Avg(Analyzer.Number)
            SQLFunction sqlFunction = column as SQLFunction;
            // Only one level is unwrapped, but because the inner function already unwrapped its
            // own column, the backing column is never a SQLFunction.
            if (sqlFunction != null)
            {
                this.BackingColumn = sqlFunction.BackingColumn;
            }
            else
            {
                this.BackingColumn = Guard.CastDatabaseColumnTo<IDatabaseColumn>(column, "Backing Column for Function");
            }
        }

        /// <summary>
        /// Gets the <see cref="IDatabaseColumn"/> that this function is backed by,
        /// i.e. the column partaking in/that is the subject of this function.
        /// </summary>
        public IDatabaseColumn BackingColumn { get; }

        internal SQLFunctionType SQLFunctionType { get; }

        internal bool IsDistinct { get; }

        internal override void Load(IDataObjectLoader loader, int ordinal)
        {
            switch (DataType)
            {
                case DataType.Currency:
                case DataType.Numeric:
                case DataType.Decimal:
                    _value = loader.GetDecimal(ordinal);
                    break;
                case DataType.Integer:
                    // SUM and COUNT functions could return large values that exceed int.MaxValue so we need to use ALWAYS methods
                    if (SQLFunctionType == SQLFunctionType.Sum || SQLFunctionType == SQLFunctionType.Count)
                    {
                        _value = ((DataObjectLoader)loader).GetInt64_ALWAYS(ordinal);
                    }
                    else
                    {
                        _value = loader.GetInt64(ordinal);
                    }
                    break;
                case DataType.FloatingPoint:
                    _value = loader.GetDouble(ordinal);
                    break;
                case DataType.DateTimeOffset:
                    _value = loader.GetDateTimeOffset(ordinal);
                    break;
                case DataType.DateTime:
                    _value = loader.GetDateTime(ordinal);
                    break;
                case DataType.Date:
                    _value = loader.GetDateTime(ordinal).Date;
                    break;
                case DataType.String:
                case DataType.StringFixedLength:
                    // TrimEnd removes padding from fixed-length character results.
                    _value = loader.GetString(ordinal).TrimEnd();
                    break;
                default:
                    throw new NotSupportedException(StringFormatter.Invariant($"Cannot load value for column '{Header}': invalid data type '{DataType:g}'"));
            }
            // Load never stores a null result, so IsNull is always cleared after a successful
            // read.
            IsNull = false;
        }

        internal sealed override void PopulateDataColumn(DataRow row, DataColumn column)
        {
            Guard.VerifyArgumentNotNull(row);
            Guard.VerifyArgumentNotNull(column);

            row.SetField(column, _value);
        }
        public override object GetValue()
        {
            return _value;
        }

        public override void SetValue(object value)
        {
            _value = value;
        }

        /// <summary>
        /// Gets a DataType of this DataBaseColumn.
        /// </summary>
        public override DataType DataType { get; internal set; }

        /// <summary>
        /// This builds TABLEALIAS_COLUMN_[D]FUNCTION in upper case, kept within Oracle's
        /// 30-character alias limit.
        /// </summary>
        internal string GenerateSQLFunctionAliasName(string tableAlias, string columnName, bool isDistinct)
        {
            Guard.VerifyArgumentNotNull(tableAlias, nameof(tableAlias));
            Guard.StringIsNotNullOrEmpty(columnName, nameof(columnName));

            // Truncate table alias, if needed, in the alias name so that we can
            // fit it inside the 30 characters that oracle allows as a maximum length
            // column name (alias). We do this because we can't change the alias name
            // before any alias name assignment is done since things like ORDER BY
            // and GROUP BY clauses in the query would have already used the auto-generated
            // alias name by the time we get here...
            // Just in case, we assume a minimum of 5 characters for a table alias because
            // all the tables we generated have at least 1 letter and a minimum of 4
            // random numbers... I guess we are being a little conservative with this.
            // We will use any custom table alias the user may have defined...  If one hasn't been
            // assigned, then we assume the table alias to be the minimum of 5 (we can't go any lower)

            // 30 chars allowed by oracle as a max for alias name
            // alias name = <TableAlias>_<ColumnName>_<IsDistinct><FunctionType>

            // Table Alias length (5 at minimum)
            int tableAliasLength = 5;
            if (!string.IsNullOrEmpty(tableAlias))
            {
                // Only the last 10 characters of the table alias are kept, so longer aliases that
                // share those characters collide.
                if (tableAlias.Length > 10)
                {
                    tableAlias = tableAlias.Substring(tableAlias.Length - 10);
                }
                tableAliasLength = tableAlias.Length;
            }
            // Underscores between parameters below
            // 2 below is 2 underscores we need in the alias name below
            // '_' + '_'
            // Function Type
            string sqlFunctionType = SQLFunctionType.ToString("g").ToLowerInvariant();
            // Space for IsDistinct - 'd' when distinct
            int functionIsDistinctLength = isDistinct ? 1 : 0;

            // Example: alias "t1234" (5), distinct (1), "count" (5) gives 30-5-2-1-5 = 17
            // characters left for the column name.
            int availableColumnNameSpace = 30 - tableAliasLength - 2 - functionIsDistinctLength - sqlFunctionType.Length;
            if (columnName.Length > availableColumnNameSpace)
            {
                // The tail of the column name is kept, because its leading characters are the ones
                // dropped.
                columnName = columnName.Substring(columnName.Length - availableColumnNameSpace);
            }

            // Example: T1234_ followed by 17 characters, then _DCOUNT, comes to exactly 30
            // characters.
            return StringFormatter.Invariant($"{tableAlias}_{columnName}_{(isDistinct ? "d" : string.Empty)}{sqlFunctionType}").ToUpperInvariant();
        }

        /// <summary>
        /// Gets or sets the alias for the column. This will cause the column name in the query to be aliased as this value
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Value is null or empty string</exception>
        public override string Alias
        {
            get
            {
                // The alias is generated lazily. A missing TableAlias falls back to the minimum
                // length of 5 in the calculation.
                if (string.IsNullOrEmpty(_alias))
                {
                    // IsDistinct is part of alias generation process, so we have to use the
                    // property here instead of _isDistinct
                    _alias = GenerateSQLFunctionAliasName(TableAlias ?? string.Empty, Name, IsDistinct);
                }

                return _alias;
            }
            internal set
            {
                // Aliases are stored in upper case so that they match the generated form.
                _alias = value?.ToUpperInvariant();
            }
        }

        public override string TableAlias
        {
            get
            {
                return base.TableAlias;
            }
            internal set
            {
                // The table alias is stored in lower case. A null or empty value keeps the current
                // function alias.
                base.TableAlias = value?.ToLowerInvariant();

                if (!string.IsNullOrEmpty(value))
                {
                    // Setting a table alias always regenerates the alias and replaces any custom
                    // alias set earlier.
                    _alias = GenerateSQLFunctionAliasName(base.TableAlias, Name, IsDistinct);
                }
            }
        }

        internal SQLFunction CopyWithoutValue()
        {
            SQLFunction copy = (SQLFunction)Clone();
            // The copy keeps the alias and the function, but starts with no loaded value.
            copy.IsNull = true;
            copy.SetValue(null);

            return copy;
        }

        internal override DatabaseColumn CopyAsReferenceToInlineViewColumn(TableDefinition tableDefinition, string columnAlias)
        {
            SQLFunction copy = (SQLFunction)Clone();
            // If the inline view exposes a column named after this alias, the copy refers to that
            // column by name, and its alias is cleared so that it is generated again.
            if (copy._alias != null && tableDefinition.Columns.Any(z => string.Equals(z.ColumnName, copy._alias, StringComparison.OrdinalIgnoreCase)))
            {
                copy.Name = copy._alias.ToLowerInvariant();
                copy._alias = null;
            }

            copy.TableDefinition = tableDefinition;

            return copy;
        }
    }
}
