using Meldanix.Data.Utils;
using System;
using System.Globalization;
using System.Linq;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Query.Expressions
{
    /// <summary>
    /// <b>Functions that can be used in SELECT statements and predicates.</b>
    /// <para/>
    /// <para><b>Syntax:</b></para>
    /// <para>CAST(expr AS type)</para>
    /// <para><b>Description</b></para>
    /// <para>Converts the value of expr to the specified type.</para>
    /// 
    /// </summary>
    public sealed class CastFunction : SQLExpression, IWhereSqlExpression, IWhereColumn, IEquatable<IWhereColumn>, IJoinSqlExpression, IJoinColumn, IEquatable<IJoinColumn>, IEquatable<CastFunction>
    {
        private DatabaseColumn _originalColumn;

        private CastFunction(DatabaseColumn convertedColumn, TableDefinition tableDef, 
            ColumnDefinition convertedColumnDef, DatabaseColumn originalColumn)
            : base(convertedColumn, tableDef)
        {
            ConvertedColumnDefinition = convertedColumnDef;
            // Cloned so that the alias syncing in OriginalColumn never touches the caller's
            // column.
            _originalColumn = (DatabaseColumn)originalColumn.Clone();
        }

        internal static CastFunction Create(DatabaseColumn originalColumn, DataType conversionType)
        {
            // String casts get a default length of 50 and all other types get 0. Precision and
            // scale keep the ColumnDefinition defaults.
            var columnLength = (conversionType == DataType.String || conversionType == DataType.StringFixedLength)
                                   ? 50 : 0;
            var convertedColumnDef = createConvertedColumnDefinition(originalColumn, conversionType, columnLength);
            return new CastFunction(convertColumn(originalColumn, conversionType, convertedColumnDef),
                originalColumn.TableDefinition, convertedColumnDef, originalColumn);
        }

        internal static CastFunction Create(DatabaseColumn originalColumn, DataType conversionType, int precision, int scale, long length)
        {
            var convertedColumnDef = createConvertedColumnDefinition(originalColumn, conversionType, length);
            // Precision and scale are set after the definition is built, because its constructor
            // takes only the length.
            convertedColumnDef.SetPrecisionAndScale(precision, scale);
            return new CastFunction(convertColumn(originalColumn, conversionType, convertedColumnDef),
                originalColumn.TableDefinition, convertedColumnDef, originalColumn);
        }

        internal DatabaseColumn OriginalColumn
        {
            // Each read copies this function's current table alias settings onto the stored
            // original, so it renders against the same alias after re-aliasing.
            get
            {
                _originalColumn.TableAlias = TableAlias;
                _originalColumn.UseDefaultTableAlias = UseDefaultTableAlias;
                return _originalColumn;
            }
        }

        /// <summary>
        /// Original Column
        /// </summary>
        public IDatabaseColumn OriginalDatabaseColumn
        {
            get 
            {
                var col = OriginalColumn as IDatabaseColumn;
                if (col != null)
                    return col;

                // Equals and GetHashCode read this property, so they throw as well when the
                // original is not an IDatabaseColumn.
                throw new InvalidOperationException("Casting Column of type '" + OriginalColumn.GetType().Name + "' cannot be used in a CAST");
            }
        }

        /// <summary>
        /// Conversion Data Type
        /// </summary>
        public DataType ConversionDataType { get { return ConvertedColumnDefinition.DataType; } }

        internal ColumnDefinition ConvertedColumnDefinition { get; private set; }

        /// <summary>
        /// Column length
        /// </summary>
        public long ColumnLength { get { return ConvertedColumnDefinition.ColumnLength; } }

        /// <summary>
        /// Precision
        /// </summary>
        public int Precision { get { return ConvertedColumnDefinition.Precision; } }

        /// <summary>
        /// Scale
        /// </summary>
        public int Scale { get { return ConvertedColumnDefinition.Scale; } }

        private static DatabaseColumn convertColumn(DatabaseColumn column, DataType conversionType, ColumnDefinition convertedColumnDef)
        {
            // When the type is unchanged, the source column itself is returned. The converted
            // definition, with its length, precision and scale, is then not attached to any table
            // definition.
            if (column.DataType == conversionType)
                return column;

            DatabaseColumn newColumn;
            // GetColumnPosition is 1-based and Columns is indexed from 0. For example, position 3
            // becomes index 2.
            var columnIndex = column.TableDefinition.GetColumnPosition(column.Name) - 1;
            // Works on a clone, so swapping in the converted definition leaves the source table's
            // definition unchanged.
            var newTableDef = column.TableDefinition.Clone();
            newTableDef.Columns[columnIndex] = convertedColumnDef;

            switch (conversionType)
            {
                case DataType.Currency:
                    newColumn = CurrencyColumn.Create(column.Name, newTableDef, column.Alias);
                    break;
                case DataType.Date:
                    newColumn = DateColumn.Create(column.Name, newTableDef, column.Alias);
                    break;
                case DataType.DateTime:
                    newColumn = DateTimeColumn.Create(column.Name, newTableDef, column.Alias);
                    break;
                case DataType.DateTimeOffset:
                    newColumn = DateTimeOffsetColumn.Create(column.Name, newTableDef, column.Alias);
                    break;
                case DataType.Decimal:
                    newColumn = DecimalColumn.Create(column.Name, newTableDef, column.Alias);
                    break;
                case DataType.FloatingPoint:
                    newColumn = FloatColumn.Create(column.Name, newTableDef, column.Alias);
                    break;
                case DataType.Integer:
                    newColumn = IntegerColumn.Create(column.Name, newTableDef, column.Alias);
                    break;
                case DataType.Numeric:
                    newColumn = NumericColumn.Create(column.Name, newTableDef, column.Alias);
                    break;
                case DataType.String:
                // XML is cast as a variable-length string column.
                case DataType.XML:
                    newColumn = VarcharColumn.Create(column.Name, newTableDef, column.Alias);
                    break;
                case DataType.StringFixedLength:
                    newColumn = CharColumn.Create(column.Name, newTableDef, column.Alias);
                    break;
                default:
                    // Covers every data type without a case above, which includes the source's own
                    // type only when it differs from the target.
                    throw new ArgumentException("Unknown column data type for CAST function: " + conversionType);
            }
            // Null values are not converted. For values that are present, ChangeType throws
            // InvalidCastException or FormatException when a value cannot become the target type.
            // The invariant culture means "12.5" reads as twelve and a half for a decimal target
            // under any thread culture.
            if (!column.IsNull)
            {
                var sourceValue = column.GetValue();
                object tempValue;
                if (conversionType == DataType.DateTimeOffset)
                    tempValue = sourceValue is DateTimeOffset ? sourceValue
                        : sourceValue is DateTime dateTimeValue ? new DateTimeOffset(dateTimeValue)
                        : DateTimeOffset.Parse(Convert.ToString(sourceValue, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                else
                    tempValue = Convert.ChangeType(sourceValue, DataTypeHandler.GetSystemTypeFromDataType(conversionType), CultureInfo.InvariantCulture);
                newColumn.SetValue(tempValue);
            }
            // Carries over alias and dirty flags, so the converted column renders and tracks
            // changes like its source.
            newColumn.TableAlias = column.TableAlias;
            newColumn.IsDirty = column.IsDirty;
            newColumn.UseDefaultTableAlias = column.UseDefaultTableAlias;
            return newColumn;
        }

        private static ColumnDefinition createConvertedColumnDefinition(DatabaseColumn originalColumn, DataType conversionType, long columnLength)
        {
            var originalColumnDef = originalColumn.TableDefinition.GetColumnDefinition(originalColumn.Name);
            return new ColumnDefinition(originalColumnDef.ColumnName, conversionType, columnLength, originalColumnDef.Alias);
        }

        /// <summary>
        /// Accept a visitor to visit WHERE expressions
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        public void Accept(IWhereSqlExpressionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <exception cref="System.ArgumentNullException">visitor</exception>
        public void Accept(IWhereColumnVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            // The cast selects the IWhereSqlExpression overload of Visit, so a column visit is
            // handled as a WHERE expression.
            visitor.Visit((IWhereSqlExpression)this);
        }

        /// <summary>
        /// Accept a visitor to visit join expressions
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        public void Accept(IJoinSqlExpressionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Accept a visitor to visit join columns
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        public void Accept(IJoinColumnVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            // The cast selects the IJoinSqlExpression overload of Visit, so a join-column visit is
            // handled as a join expression.
            visitor.Visit((IJoinSqlExpression)this);
        }

        /// <summary>
        /// <para>Determines whether the specified <see cref="Meldanix.Data.DataProvider.QueryBuilder.IWhereColumn"/> is equal to the current <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>.</para>
        /// </summary>
        /// <returns><para><c>true</c> if the specified <see cref="Meldanix.Data.DataProvider.QueryBuilder.IWhereColumn"/> is
        /// equal to the current <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>; otherwise, <c>false</c>.</para></returns>
        /// <param name="other">The <see cref="Meldanix.Data.DataProvider.QueryBuilder.IWhereColumn"/> to compare with the current
        /// <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>.</param>
        /// <filterpriority>2</filterpriority>
        public bool Equals(IWhereColumn other)
        {
            return Equals(other as CastFunction);
        }

        /// <summary>
        /// <para>Determines whether the specified <see cref="object"/> is equal to the current
        /// <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>.</para>
        /// </summary>
        /// <returns><para><c>true</c> if the specified <see cref="object"/> is equal to the current
        /// <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>; otherwise, <c>false</c>.</para></returns>
        /// <param name="obj">The <see cref="object"/> to compare with the current
        /// <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>.</param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            return Equals(obj as CastFunction);
        }

        /// <summary>
        /// <para>Determines whether the specified <see cref="Meldanix.Data.DataProvider.QueryBuilder.IJoinColumn"/> is equal to the current <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>.</para>
        /// </summary>
        /// <returns><para><c>true</c> if the specified <see cref="Meldanix.Data.DataProvider.QueryBuilder.IJoinColumn"/> is
        /// equal to the current <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>; otherwise, <c>false</c>.</para></returns>
        /// <param name="other">The <see cref="Meldanix.Data.DataProvider.QueryBuilder.IJoinColumn"/> to compare with the current
        /// <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>.</param>
        /// <filterpriority>2</filterpriority>
        public bool Equals(IJoinColumn other)
        {
            return Equals(other as CastFunction);
        }

        /// <summary>
        /// <para>Determines whether the specified <see cref="Meldanix.Data.Query.Expressions.CastFunction"/> is equal to the current <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>.</para>
        /// </summary>
        /// <returns><c>true</c> if the specified <see cref="Meldanix.Data.Query.Expressions.CastFunction"/> is equal to the current
        /// <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>; otherwise, <c>false</c>.</returns>
        /// <param name="other">The <see cref="Meldanix.Data.Query.Expressions.CastFunction"/> to compare with the current
        /// <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>.</param>
        /// <filterpriority>2</filterpriority>
        public bool Equals(CastFunction other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Two casts are equal only when the converted column, the original column, the target
            // type, the length, the precision and the scale all match.
            return (DatbaseColumnEquals(other) && OriginalDatabaseColumn.Equals(other.OriginalDatabaseColumn)
                 && ConversionDataType.Equals(other.ConversionDataType) && ColumnLength.Equals(other.ColumnLength)
                 && Precision.Equals(other.Precision) && Scale.Equals(other.Scale));
        }

        /// <summary>
        /// <para>Serves as a hash function for a particular type</para>
        /// </summary>
        /// <remarks>
        /// This method is compatible with the <see cref="M:Meldanix.Data.Query.Expressions.CastFunction.Equals(Meldanix.Data.Query.Expressions.CastFunction)"/>
        /// </remarks>
        /// <returns><para>A hash code for the current
        /// <see cref="Meldanix.Data.Query.Expressions.CastFunction"/>.</para></returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // Hashes the same fields that Equals compares, starting from the base column's hash.
            var combinedHashCodeValue = DatabaseColumnGetHashCodeHelper();
            combinedHashCodeValue.Add(OriginalDatabaseColumn);
            combinedHashCodeValue.Add(ConversionDataType);
            combinedHashCodeValue.Add(ColumnLength);
            combinedHashCodeValue.Add(Precision);
            combinedHashCodeValue.Add(Scale);
            return combinedHashCodeValue.ToHashCode();
        }

        internal override DatabaseColumn CopyAsReferenceToInlineViewColumn(TableDefinition tableDefinition, string columnAlias)
        {
            var copy = (CastFunction)Clone();
            if(copy.Alias != null && tableDefinition.Columns.Any(z=> string.Equals(z.ColumnName, copy.Alias, StringComparison.OrdinalIgnoreCase)))
            {
                // If the cast's alias names a column of the inline view, the original column is
                // re-pointed at that view column and the alias is dropped. Otherwise the alias is
                // kept as it is, and columnAlias is not applied.
                copy._originalColumn = copy.OriginalColumn.CopyAsReferenceToInlineViewColumn(tableDefinition, columnAlias);
                copy.Alias = null;
            }
            copy.TableDefinition = tableDefinition;
            return copy;
        }
    }
}
