using System;

using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data
{
    /// <summary>
    /// Represents a CURRENCY column in an arbitrary OnBase table
    /// </summary>
    /// <remarks>
    /// NOTE: Unless you need to re-use a <see cref="CurrencyColumn"/> instance in both a
    /// query builder and querying implementation or as part of a generic implementation, the
    /// recommended approach is to instantiate a <see cref="CurrencyColumn"/> directly instead
    /// of using this class.  <see cref="DataColumn"/> should be used as a light-weight data transfer
    /// type for use in dynamic scenarios.
    /// </remarks>
    [Serializable]
    public sealed class CurrencyColumn : DatabaseColumn<decimal>, IDatabaseColumn,
        IProjectedColumn, IEquatable<IProjectedColumn>, IWhereColumn,
        IEquatable<IWhereColumn>, IJoinColumn, IEquatable<IJoinColumn>, ICaseColumn,
        IEquatable<ICaseColumn>, IEquatable<IDatabaseColumn>,
        IEquatable<CurrencyColumn>
    {
        /// <summary>
        /// Instances are created only through this factory. The constructor is private.
        /// </summary>
        internal static CurrencyColumn Create(string columnName, TableDefinition tableDef, string alias)
        {
            return new CurrencyColumn(columnName, tableDef, alias);
        }

        private CurrencyColumn(string columnName, TableDefinition tableDef, string alias)
            : base(columnName, tableDef, alias)
        {
        }

        /// <summary>
        /// Loading goes through the Value setter. A loaded amount that differs from the current one
        /// marks the column dirty and clears NULL.
        /// </summary>
        internal override void Load(IDataObjectLoader loader, int ordinal)
        {
            Value = this.LoadValue(loader, ordinal);
        }

        /// <summary>
        /// No DefaultValue override exists here. A NULL currency column therefore reads as decimal
        /// zero and writes zero into a DataRow.
        /// </summary>
        internal decimal LoadValue(IDataObjectLoader loader, int ordinal)
        {
            return loader.GetDecimal(ordinal);
        }

        public override DataType DataType
        {
            get { return DataType.Currency; }
        }

        /// <summary>
        /// Each Accept passes this instance as CurrencyColumn, so the visitor's CurrencyColumn
        /// overload is chosen at compile time.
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
        /// The interface overloads cast to CurrencyColumn, so a column of another type reaches the
        /// comparison as null.
        /// </summary>
        public bool Equals(IProjectedColumn other)
        {
            return Equals(other as CurrencyColumn);
        }

        public bool Equals(IWhereColumn other)
        {
            return Equals(other as CurrencyColumn);
        }

        public bool Equals(ICaseColumn other)
        {
            return Equals(other as CurrencyColumn);
        }

        public bool Equals(IDatabaseColumn other)
        {
            return Equals(other as CurrencyColumn);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CurrencyColumn);
        }

        public bool Equals(IJoinColumn other)
        {
            return Equals(other as CurrencyColumn);
        }

        /// <summary>
        /// The hash comes from the base helper matching DatbaseColumnEquals. Keep the two paired.
        /// </summary>
        public override int GetHashCode()
        {
            return DatabaseColumnGetHashCode();
        }

        public bool Equals(CurrencyColumn other)
        {
            return DatbaseColumnEquals(other);
        }
    }
}
