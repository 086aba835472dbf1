using System;
using System.Collections.Generic;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Tables.Comparers;

namespace Meldanix.Data
{
    /// <summary>
    /// Represents a column in a table.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0032:Use auto property", Justification = "fields are used in NH")]
    public sealed class ColumnDefinition : ICloneable
    {
        private DataType _dataType;
        private string   _columnName;
        private long     _columnLength;
        private int      _precision;
        private int      _scale;
        private string   _propertyName;
        private bool     _isPrimary;
        private long     _maxNumKey;
        private bool     _isIdentity;
        private object   _defaultValue;
        private string   _alias;
        private OrderType _indexSorting;

        /// <summary>
        /// Constructor for the ColumnDefinition class. Used when building table designs.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="dataType">
        /// The <see cref="Meldanix.Data.DataType"/> for the value to be stored in this column.
        /// </param>
        public ColumnDefinition(string columnName, DataType dataType) : this(columnName, dataType, 0, null) { }

        /// <summary>
        /// Constructor for the ColumnDefinition class. Used when building table designs.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="dataType">
        /// The <see cref="Meldanix.Data.DataType"/> for the value to be stored in this column.
        /// </param>
        /// <param name="columnLength">The length for the column.</param>
        public ColumnDefinition(string columnName, DataType dataType, long columnLength) : this(columnName, dataType,
                                                                                                columnLength, null) { }

        /// <summary>
        /// Constructor for the ColumnDefinition class. A null length means the column has none, as
        /// for the types other than character columns.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="dataType">
        /// The <see cref="Meldanix.Data.DataType"/> for the value to be stored in this column.
        /// </param>
        /// <param name="columnLength">The length for the column, or null.</param>
        public ColumnDefinition(string columnName, DataType dataType, long? columnLength) : this(columnName, dataType,
                                                                                                 columnLength ?? 0, null) { }

        /// <summary>
        /// Constructor for the ColumnDefinition class. Used when building table designs.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="dataType">
        /// The <see cref="Meldanix.Data.DataType"/> for the value to be stored in this column.
        /// </param>
        /// <param name="columnLength">The length for the column.</param>
        /// <param name="alias">An alias to use for querying.</param>
        public ColumnDefinition(string columnName, DataType dataType, long columnLength, string alias)
        {
            // An empty name is rejected before any field is set, so an instance always has a
            // column name.
            Guard.StringIsNotNullOrEmpty(columnName, nameof(columnName));

            // String types need a positive length because it becomes the declared column size.
            // Other types accept zero, which is the default in the shorter constructors.
            if (((dataType == DataType.String) || (dataType == DataType.StringFixedLength)) && (columnLength <= 0)) {
                throw new InvalidOperationException("String columns must have a length greater than zero.");
            }

            _alias        = alias;
            _isPrimary    = false;
            _columnName   = columnName;
            _dataType     = dataType;
            _columnLength = columnLength;
            // The property name starts as an empty string, not null, so readers can compare it
            // without a null check.
            _propertyName = string.Empty;

            _isIdentity   = false;
            _defaultValue = null;
            // Precision, scale and index sort direction keep their default values until they are
            // set explicitly.
            _maxNumKey    = 0;
        }

        /// <summary>
        /// Gets the IEqualityComparer&lt;ColumnDefinition&gt; for comparing instances of ColumnDefintion given a set of options.
        /// </summary>
        /// <returns>The IEqualityComparer&lt;ColumnDefinition&gt; for comparing instances.</returns>
        public static IEqualityComparer<ColumnDefinition> GetComparer(ColumnDefinitionOption options)
        {
            // A new comparer is returned on each call. The options decide which members take part
            // in equality.
            return new ColumnDefinitionComparer(options);
        }

        /// <summary>
        /// Sets the column's decimal precision and scale; the scale is 0 when not given.
        /// </summary>
        public void SetPrecisionAndScale(int precision, int scale = 0)
        {
            // Neither value is range-checked. Callers must supply values that the database accepts
            // for the data type.
            _scale     = scale;
            _precision = precision;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // The copy is shallow. The reference-type fields are shared with the original,
            // including DefaultValue.
            return (ColumnDefinition) MemberwiseClone();
        }

        /// <summary>
        /// Gets the alias for the column.
        /// </summary>
        public string Alias { get => _alias; set => _alias = value; }

        /// <summary>
        /// Gets the decimal scale for the column.
        /// </summary>
        public int Scale => _scale;

        /// <summary>
        /// Gets the decimal precision for the column.
        /// </summary>
        public int Precision => _precision;

        /// <summary>
        /// The default sort direction for the column in an index.
        /// </summary>
        [Obsolete("SET functionality will be removed in the future. Use SetIndexSortDirection(OrderType) instead.")]
        public OrderType IndexSortDirection { get => _indexSorting; set => _indexSorting = value; }

        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        public string ColumnName => _columnName;

        /// <summary>
        /// The property the column maps to.
        /// </summary>
        public string Property { get => _propertyName; set => _propertyName = value; }

        /// <summary>
        /// Gets the <see cref="Meldanix.Data.DataType">DataType</see> for the column.
        /// </summary>
        public DataType DataType => _dataType;

        /// <summary>
        /// Gets the length of the column.
        /// </summary>
        public long ColumnLength => _columnLength;

        /// <summary>
        /// Gets a flag indicating whether this column is a primary key.
        /// </summary>
        public bool IsPrimary { get => _isPrimary; set => _isPrimary = value; }

        /// <summary>
        /// Gets a flag indicating whether this column is an auto-incrementing value.
        /// </summary>
        public bool IsIdentity { get => _isIdentity; set => _isIdentity = value; }

        /// <summary>
        /// Gets a flag indicating the default value for this column in a new row.
        /// </summary>
        public object DefaultValue { get => _defaultValue; set => _defaultValue = value; }

        /// <summary>
        /// Gets a flag indicating the maximum numeric value in this column.
        /// When auto incrementing is turned off, the next value for the column will be equal
        /// to the maximum value + 1.
        /// </summary>
        public long MaxNumKey { get => _maxNumKey; set => _maxNumKey = value; }

        /// <summary>
        /// Gets a flag indicating whether this column is a foriegn key.
        /// </summary>
        public bool IsForeignKey { get; internal set; } = false;

        /// <summary>
        /// Create a clone of the ColumnDefinition and set the IndexSortDirection to OrderType
        /// </summary>
        /// <param name="orderType">The Primary index direction (ASC or DESC) to use with this column.</param>
        /// <returns>Returns a new ColumnDefinition with the value of IndexSortDirection set.</returns>
        public ColumnDefinition SetIndexSortDirection(OrderType orderType)
        {
            // The original is left unchanged. Only the clone gets the new sort direction, which
            // lets one definition be reused across indexes.
            var clone = (ColumnDefinition) this.Clone();
            clone.IndexSortDirection = orderType;
            return clone;
        }
    }
}
