/*
 * Models a date-and-time column whose value is read with loader.GetDateTime and kept with its time
 * part intact. In contrast, DateColumn passes values through newValue.Date, which drops the time.
 * While the column is NULL, Value reads as ONBASE_DEFAULT_DATETIME. Instances come only from the
 * internal Create factory. Accept overloads check the visitor for null and dispatch this column to
 * it, and all Equals overloads funnel into the base DatbaseColumnEquals, paired with the base hash
 * code.
 */
using System;

using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data
{
    /// <summary>
    /// Represents a DATETIME column in an arbitrary OnBase table
    /// </summary>
    /// <remarks>
    /// NOTE: Unless you need to re-use a <see cref="DateTimeColumn"/> instance in both a
    /// query builder and querying implementation or as part of a generic implementation, the
    /// recommended approach is to instantiate a <see cref="DateTimeColumn"/> directly instead
    /// of using this class.  <see cref="DataColumn"/> should be used as a light-weight data transfer
    /// type for use in dynamic scenarios.
    /// </remarks>
    [Serializable]
    public sealed class DateTimeColumn : DatabaseColumn<DateTime>, IDatabaseColumn,
        IProjectedColumn, IEquatable<IProjectedColumn>, IWhereColumn,
        IEquatable<IWhereColumn>, IJoinColumn, IEquatable<IJoinColumn>, ICaseColumn,
        IEquatable<ICaseColumn>, IEquatable<IDatabaseColumn>,
        IEquatable<DateTimeColumn>
    {
        /// <summary>
        /// The constructor is private, so construction always goes through this factory.
        /// </summary>
        internal static DateTimeColumn Create(string columnName, TableDefinition tableDef, string alias)
        {
            return new DateTimeColumn(columnName, tableDef, alias);
        }

        private DateTimeColumn(string columnName, TableDefinition tableDef, string alias)
            : base(columnName, tableDef, alias)
        {
        }

        /// <summary>
        /// Value returns this while IsNull is true.
        /// </summary>
        private protected override DateTime DefaultValue => ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Uses the Value setter rather than the backing field. Loading therefore clears IsNull and
        /// sets IsDirty whenever the column was NULL or the loaded value differs.
        /// </summary>
        internal override void Load(IDataObjectLoader loader, int ordinal)
        {
            Value = this.LoadValue(loader, ordinal);
        }

        /// <summary>
        /// Returns the loader's DateTime unchanged; no time stripping happens here or in the
        /// setter.
        /// </summary>
        internal DateTime LoadValue(IDataObjectLoader loader, int ordinal)
        {
            return loader.GetDateTime(ordinal);
        }

        /// <summary>
        /// Reports DataType.DateTime, which separates this column from DateColumn, whose DataType
        /// is Date.
        /// </summary>
        public override DataType DataType
        {
            get { return DataType.DateTime; }
        }

        /// <summary>
        /// Rejects a null visitor, then lets the visitor pick its DateTimeColumn handling.
        /// </summary>
        public void Accept(IDatabaseColumnVisitor databaseColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(databaseColumnVisitor, nameof(databaseColumnVisitor));
            databaseColumnVisitor.Visit(this);
        }

        public void Accept(IProjectedColumnVisitor projectedColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(projectedColumnVisitor, nameof(projectedColumnVisitor));
            projectedColumnVisitor.Visit(this);
        }

        public void Accept(IWhereColumnVisitor whereColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(whereColumnVisitor, nameof(whereColumnVisitor));
            whereColumnVisitor.Visit(this);
        }

        public void Accept(ICaseColumnVisitor caseColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(caseColumnVisitor, nameof(caseColumnVisitor));
            caseColumnVisitor.Visit(this);
        }

        public void Accept(IJoinColumnVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// The as cast turns any other column type into null before the typed comparison.
        /// </summary>
        public bool Equals(IProjectedColumn other)
        {
            return Equals(other as DateTimeColumn);
        }

        public bool Equals(IWhereColumn other)
        {
            return Equals(other as DateTimeColumn);
        }

        public bool Equals(ICaseColumn other)
        {
            return Equals(other as DateTimeColumn);
        }

        public bool Equals(IDatabaseColumn other)
        {
            return Equals(other as DateTimeColumn);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DateTimeColumn);
        }

        public bool Equals(IJoinColumn other)
        {
            return Equals(other as DateTimeColumn);
        }

        /// <summary>
        /// Every other Equals overload ends here, so DatbaseColumnEquals alone decides equality.
        /// </summary>
        public bool Equals(DateTimeColumn other)
        {
            return DatbaseColumnEquals(other);
        }

        /// <summary>
        /// Paired with DatbaseColumnEquals so that equal columns produce equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return DatabaseColumnGetHashCode();
        }
    }
}
