/*
 * Represents one DateTimeOffset-typed column of a table definition in the query builder. An
 * instance can be made only through the internal Create factory, gets its Value from a result row
 * through Load, and reports DataType.DateTimeOffset. The five Accept overloads let general,
 * projection, where, case and join visitors dispatch on this exact class. Every Equals overload
 * funnels into the typed one and the base DatbaseColumnEquals helper, and GetHashCode uses the
 * matching base helper.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Data
{
    /// <summary>
    /// The class is sealed, so the exact-type casts in the Equals overloads below cover every
    /// instance of this column kind.
    /// </summary>
    [System.Serializable]
    public sealed class DateTimeOffsetColumn : DatabaseColumn<DateTimeOffset>, IDatabaseColumn, System.IEquatable<DateTimeOffsetColumn>
    {
        internal static DateTimeOffsetColumn Create(string columnName, TableDefinition tableDef, string alias)
        {;
            // This is the only way to get an instance, since the constructor is private; the name,
            // table definition and alias pass to the base constructor unchanged.
            return new DateTimeOffsetColumn(columnName, tableDef, alias);
        }

        private DateTimeOffsetColumn(string columnName, TableDefinition tableDef, string alias)
            : base(columnName, tableDef, alias)
        {
        }

        /// <summary>
        /// Gets the default value for the column
        /// </summary>
        private protected override DateTimeOffset DefaultValue => DatabaseColumn.ONBASE_DEFAULT_DATETIMEOFFSET;

        /// <summary>
        /// Loads the given ordinal from the reader into the object.
        /// </summary>
        /// <param name="loader">reader</param>
        /// <param name="ordinal">ordinal</param>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Internal class that does no validation.")]
        internal override void Load(IDataObjectLoader loader, int ordinal)
        {
            // After this call Value holds the cell at the given ordinal, replacing whatever Value
            // held before.
            Value = LoadValue(loader, ordinal);
        }

        /// <summary>
        /// Reads the value from the loader at the specified ordinal.
        /// </summary>
        /// <param name="loader">loader</param>
        /// <param name="ordinal">ordinal</param>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Internal class that does no validation.")]
        internal DateTimeOffset LoadValue(IDataObjectLoader loader, int ordinal)
        {
            // Reads without touching Value, so a caller can fetch the cell and leave the column's
            // state alone; the ordinal is passed unchanged to GetDateTimeOffset.
            return loader.GetDateTimeOffset(ordinal);
        }

        /// <summary>
        /// DataType of this object
        /// </summary>
        public override DataType DataType
        {
            get { return DataType.DateTimeOffset; }
        }


        public void Accept([NotNull] IDatabaseColumnVisitor databaseColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(databaseColumnVisitor, nameof(databaseColumnVisitor));
            // Here `this` is typed as DateTimeOffsetColumn, so overload resolution picks the
            // visitor's Visit for this class; the visitor is first passed to
            // Guard.VerifyArgumentNotNull.
            databaseColumnVisitor.Visit(this);
        }

        public void Accept([NotNull] IProjectedColumnVisitor projectedColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(projectedColumnVisitor, nameof(projectedColumnVisitor));
            projectedColumnVisitor.Visit(this);
        }

        public void Accept([NotNull] IWhereColumnVisitor whereColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(whereColumnVisitor, nameof(whereColumnVisitor));
            whereColumnVisitor.Visit(this);
        }

        public void Accept([NotNull] ICaseColumnVisitor caseColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(caseColumnVisitor, nameof(caseColumnVisitor));
            caseColumnVisitor.Visit(this);
        }

        public void Accept([NotNull] IJoinColumnVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public bool Equals(IProjectedColumn other)
        {
            // The `as` cast turns any other column class, or null, into null, so only another
            // DateTimeOffsetColumn arrives as a real column. The overloads below follow the same
            // path.
            return Equals(other as DateTimeOffsetColumn);
        }

        public bool Equals(IWhereColumn other)
        {
            return Equals(other as DateTimeOffsetColumn);
        }

        public bool Equals(ICaseColumn other)
        {
            return Equals(other as DateTimeOffsetColumn);
        }

        public bool Equals(IDatabaseColumn? other)
        {
            return Equals(other as DateTimeOffsetColumn);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as DateTimeOffsetColumn);
        }

        public bool Equals(DateTimeOffsetColumn? other)
        {
            // Every Equals overload ends here, so any change to equality for this column belongs
            // in DatbaseColumnEquals.
            return DatbaseColumnEquals(other);
        }

        public bool Equals(IJoinColumn other)
        {
            return Equals(other as DateTimeOffsetColumn);
        }

        public override int GetHashCode()
        {
            // This must agree with DatbaseColumnEquals: columns that compare equal need the same
            // hash for dictionaries and sets.
            return DatabaseColumnGetHashCode();
        }
    }
}
