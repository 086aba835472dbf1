/*
 * Represents one integer column of a table definition in the query builder. Its value is held as a
 * 64-bit long, read with GetInt64, and tagged DataType.Integer. An instance comes only from the
 * internal Create factory, and Load fills Value from a result row. The Accept overloads dispatch
 * this exact class to the five visitor kinds. Every Equals overload casts to IntegerColumn and
 * ends in the base DatbaseColumnEquals, with GetHashCode using the paired base helper.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Data
{
    [System.Serializable]
    public sealed class IntegerColumn : DatabaseColumn<long>, IDatabaseColumn, System.IEquatable<IntegerColumn>
    {

        internal static IntegerColumn Create(string columnName, TableDefinition tableDef, string alias)
        {;
            // The constructor is private, so every instance is made here, with the three arguments
            // passed to the base unchanged.
            return new IntegerColumn(columnName, tableDef, alias);
        }

        private IntegerColumn(string columnName, TableDefinition tableDef, string alias)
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
            // Overwrites Value with the long read at the given ordinal.
            Value = LoadValue(loader, ordinal);
        }

        /// <summary>
        /// Reads the value from the loader at the specified ordinal.
        /// </summary>
        /// <param name="loader">loader</param>
        /// <param name="ordinal">ordinal</param>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Internal class that does no validation.")]
        internal long LoadValue(IDataObjectLoader loader, int ordinal)
        {
            // Does not change Value; the ordinal is handed unchanged to GetInt64, so the value is
            // read as a 64-bit integer.
            return loader.GetInt64(ordinal);
        }

        /// <summary>
        /// DataType of this object
        /// </summary>
        public override DataType DataType
        {
            // Integer is reported here even though the storage type is long.
            get { return DataType.Integer; }
        }

        public void Accept([NotNull] IDatabaseColumnVisitor databaseColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(databaseColumnVisitor, nameof(databaseColumnVisitor));
            // Because `this` is typed as IntegerColumn, overload resolution selects the visitor's
            // Visit for this class. The visitor first goes through Guard.VerifyArgumentNotNull.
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

        public bool Equals(IJoinColumn other)
        {
            // The `as` cast turns any other column class, or null, into null, so only another
            // IntegerColumn reaches the typed overload as a real column; the next five overloads
            // behave the same way.
            return Equals(other as IntegerColumn);
        }

        public bool Equals(IProjectedColumn other)
        {
            return Equals(other as IntegerColumn);
        }

        public bool Equals(IWhereColumn other)
        {
            return Equals(other as IntegerColumn);
        }

        public bool Equals(ICaseColumn other)
        {
            return Equals(other as IntegerColumn);
        }

        public bool Equals(IDatabaseColumn? other)
        {
            return Equals(other as IntegerColumn);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as IntegerColumn);
        }

        public void Accept([NotNull] IJoinColumnVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            // Like the other Accept methods, this checks the visitor, then lets overload
            // resolution choose the IntegerColumn Visit.
            visitor.Visit(this);
        }

        public bool Equals(IntegerColumn? other)
        {
            // All the Equals overloads end here, so equality is decided only by
            // DatbaseColumnEquals.
            return DatbaseColumnEquals(other);
        }

        public override int GetHashCode()
        {
            // This must stay consistent with DatbaseColumnEquals: columns that compare equal need
            // equal hashes.
            return DatabaseColumnGetHashCode();
        }
    }
}
