/*
 * Models a fixed-length character column whose values come from an IDataObjectLoader, with
 * trailing padding trimmed before storage; while the column is NULL, Value reads as
 * ONBASE_DEFAULT_STRING. Instances are built only through the internal Create factory. Each Accept
 * overload checks its visitor for null and then passes this column to it. Every Equals overload
 * casts to CharColumn and defers to the base DatbaseColumnEquals, and GetHashCode uses the
 * matching base hash, so comparisons agree through every interface the class implements.
 */
using System;

using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data
{
    /// <summary>
    /// Represents a CHAR column in an arbitrary OnBase table
    /// </summary>
    /// <remarks>
    /// NOTE: Unless you need to re-use a <see cref="CharColumn"/> instance in both a
    /// query builder and querying implementation or as part of a generic implementation, the
    /// recommended approach is to instantiate a <see cref="CharColumn"/> directly instead
    /// of using this class.  <see cref="DataColumn"/> should be used as a light-weight data transfer
    /// type for use in dynamic scenarios.
    /// </remarks>
    [Serializable]
    public sealed class CharColumn : DatabaseColumn<string>, IDatabaseColumn,
        IProjectedColumn, IEquatable<IProjectedColumn>, IWhereColumn,
        IEquatable<IWhereColumn>, IJoinColumn, IEquatable<IJoinColumn>,
        ICaseColumn, IEquatable<ICaseColumn>, IEquatable<IDatabaseColumn>,
        IEquatable<CharColumn>
    {
        /// <summary>
        /// The constructor is private, so this factory is the only way to obtain an instance.
        /// </summary>
        internal static CharColumn Create(string columnName, TableDefinition tableDef, string alias)
        {
            return new CharColumn(columnName, tableDef, alias);
        }

        private CharColumn(string columnName, TableDefinition tableDef, string alias)
            : base(columnName, tableDef, alias)
        {
        }

        /// <summary>
        /// Returned by the base Value getter while the column is in the NULL state.
        /// </summary>
        private protected override string DefaultValue => ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Assigns through the Value setter, so the base SetValueIfDifferent runs. If the column
        /// was NULL or held a different string, it leaves IsNull false and IsDirty true.
        /// </summary>
        internal override void Load(IDataObjectLoader loader, int ordinal)
        {
            Value = this.LoadValue(loader, ordinal);
        }

        /// <summary>
        /// CHAR data comes back padded to the column width, and TrimEnd strips the trailing
        /// whitespace; for example, "AB   " is stored as "AB".
        /// </summary>
        internal string LoadValue(IDataObjectLoader loader, int ordinal)
        {
            string value = loader.GetString(ordinal);
            value = value.TrimEnd();
            return value;
        }

        public override DataType DataType
        {
            get { return DataType.StringFixedLength; }
        }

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
        /// An argument of any other column type becomes null through the as cast before it reaches
        /// the typed comparison.
        /// </summary>
        public bool Equals(IProjectedColumn other)
        {
            return Equals(other as CharColumn);
        }

        public bool Equals(IWhereColumn other)
        {
            return Equals(other as CharColumn);
        }

        public bool Equals(ICaseColumn other)
        {
            return Equals(other as CharColumn);
        }

        public bool Equals(IDatabaseColumn other)
        {
            return Equals(other as CharColumn);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CharColumn);
        }

        public bool Equals(CharColumn other)
        {
            return DatbaseColumnEquals(other);
        }

        public bool Equals(IJoinColumn other)
        {
            return Equals(other as CharColumn);
        }

        public override int GetHashCode()
        {
            return DatabaseColumnGetHashCode();
        }

        /// <summary>
        /// Exposes the base Length as the column's character length.
        /// </summary>
        public long CharLength
        {
            get { return Length; }
        }
    }
}
