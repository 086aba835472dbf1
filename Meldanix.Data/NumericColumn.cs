/*
 * Represents one numeric column of a table definition in the query builder. It stores a decimal
 * read with GetDecimal, just as DecimalColumn does, but is tagged DataType.Numeric and is a
 * separate class for equality. An instance comes only from the internal Create factory, and Load
 * fills Value from a row. The Accept overloads dispatch this exact class to the five visitor
 * kinds, and every Equals overload ends in the base DatbaseColumnEquals.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Data
{
    [System.Serializable]
    public sealed class NumericColumn : DatabaseColumn<decimal>, IDatabaseColumn, System.IEquatable<NumericColumn>
    {

        internal static NumericColumn Create(string columnName, TableDefinition tableDef, string alias)
        {;
            // Because the constructor is private, this factory is the only way in. It passes name,
            // table definition and alias to the base unchanged.
            return new NumericColumn(columnName, tableDef, alias);
        }

        private NumericColumn(string columnName, TableDefinition tableDef, string alias)
            : base(columnName, tableDef, alias)
        {
        }


        /// <summary>
        /// Loads the given ordinal from the reader into the object.
        /// </summary>
        /// <param name="loader">reader</param>
        /// <param name="ordinal">ordinal</param>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Internal class that does no validation.")]
        internal override void Load(IDataObjectLoader loader, int ordinal)
        {
            // Replaces Value with the decimal read at the given ordinal.
            Value = LoadValue(loader, ordinal);
        }

        /// <summary>
        /// Reads the value from the loader at the specified ordinal.
        /// </summary>
        /// <param name="loader">loader</param>
        /// <param name="ordinal">ordinal</param>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Internal class that does no validation.")]
        internal decimal LoadValue(IDataObjectLoader loader, int ordinal)
        {
            // Has no side effect on Value. The ordinal passes unchanged to GetDecimal, the same
            // reader call DecimalColumn uses.
            return loader.GetDecimal(ordinal);
        }

        /// <summary>
        /// DataType of this object
        /// </summary>
        public override DataType DataType
        {
            // The Numeric tag, rather than the storage type, is what tells this class apart from
            // DecimalColumn.
            get { return DataType.Numeric; }
        }

        public void Accept([NotNull] IDatabaseColumnVisitor databaseColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(databaseColumnVisitor, nameof(databaseColumnVisitor));
            // `this` is statically a NumericColumn, so the visitor's Visit overload for this class
            // is picked at compile time, after the visitor is given to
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
            // Any argument that is not a NumericColumn, including a DecimalColumn or null, becomes
            // null under `as`. The overloads below follow the same rule.
            return Equals(other as NumericColumn);
        }

        public bool Equals(IWhereColumn other)
        {
            return Equals(other as NumericColumn);
        }

        public bool Equals(ICaseColumn other)
        {
            return Equals(other as NumericColumn);
        }

        public bool Equals(IDatabaseColumn? other)
        {
            return Equals(other as NumericColumn);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as NumericColumn);
        }

        public bool Equals(NumericColumn? other)
        {
            // Every Equals overload ends here, so equality is settled only by DatbaseColumnEquals.
            return DatbaseColumnEquals(other);
        }

        public bool Equals(IJoinColumn other)
        {
            return Equals(other as NumericColumn);
        }

        public override int GetHashCode()
        {
            // This must agree with DatbaseColumnEquals, so that equal columns share a hash in sets
            // and dictionaries.
            return DatabaseColumnGetHashCode();
        }
    }
}
