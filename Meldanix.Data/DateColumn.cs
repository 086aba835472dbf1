using System;

using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data
{
    /// <summary>
    /// Represents a DATE column in an arbitrary OnBase table
    /// </summary>
    /// <remarks>
    /// NOTE: Unless you need to re-use a <see cref="DateColumn"/> instance in both a
    /// query builder and querying implementation or as part of a generic implementation, the
    /// recommended approach is to instantiate a <see cref="DateColumn"/> directly instead
    /// of using this class.  <see cref="DataColumn"/> should be used as a light-weight data transfer
    /// type for use in dynamic scenarios.
    /// </remarks>
    [Serializable]
    public sealed class DateColumn : DatabaseColumn<DateTime>, IDatabaseColumn,
        IProjectedColumn, IEquatable<IProjectedColumn>, IWhereColumn,
        IEquatable<IWhereColumn>, IJoinColumn, IEquatable<IJoinColumn>, ICaseColumn,
        IEquatable<ICaseColumn>, IEquatable<IDatabaseColumn>,
        IEquatable<DateColumn>
    {
        /// <summary>
        /// Instances are created only through this factory. The constructor is private.
        /// </summary>
        internal static DateColumn Create(string columnName, TableDefinition tableDef, string alias)
        {
            return new DateColumn(columnName, tableDef, alias);
        }

        private DateColumn(string columnName, TableDefinition tableDef, string alias)
            : base(columnName, tableDef, alias)
        {
        }

        /// <summary>
        /// A NULL date column reads as ONBASE_DEFAULT_DATETIME, and PopulateDataColumn writes that
        /// value.
        /// </summary>
        private protected override DateTime DefaultValue => ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Loading goes through the Value setter and SetValueIfDifferent below, so loaded values
        /// also lose their time of day.
        /// </summary>
        internal override void Load(IDataObjectLoader loader, int ordinal)
        {
            Value = this.LoadValue(loader, ordinal);
        }

        internal DateTime LoadValue(IDataObjectLoader loader, int ordinal)
        {
            return loader.GetDateTime(ordinal);
        }

        public override DataType DataType
        {
            get { return DataType.Date; }
        }

        /// <summary>
        /// The time is dropped before comparing. Two values on the same day with different times
        /// are equal here, and the second does not mark the column dirty.
        /// </summary>
        private protected override void SetValueIfDifferent(DateTime newValue)
        {
            // Since date columns don't have time, strip the time.
            base.SetValueIfDifferent(newValue.Date);
        }

        /// <summary>
        /// Each Accept passes this instance as DateColumn, so the visitor's DateColumn overload is
        /// chosen at compile time.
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

        public override int GetHashCode()
        {
            return DatabaseColumnGetHashCode();
        }
        /// <summary>
        /// The interface overloads cast to DateColumn, so a DateTimeColumn, though also holding
        /// DateTime, reaches the comparison as null.
        /// </summary>
        public bool Equals(IProjectedColumn other)
        {
            return Equals(other as DateColumn);
        }

        public bool Equals(IWhereColumn other)
        {
            return Equals(other as DateColumn);
        }

        public bool Equals(ICaseColumn other)
        {
            return Equals(other as DateColumn);
        }

        public bool Equals(IDatabaseColumn other)
        {
            return Equals(other as DateColumn);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DateColumn);
        }

        public bool Equals(DateColumn other)
        {
            return DatbaseColumnEquals(other);
        }

        public bool Equals(IJoinColumn other)
        {
            return Equals(other as DateColumn);
        }

        public void Accept(IJoinColumnVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }
    }
}
