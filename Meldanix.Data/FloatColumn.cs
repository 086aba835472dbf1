/*
 * Represents one floating-point column of a table definition in the query builder. Its value is
 * stored as a double, read with GetDouble, and tagged DataType.FloatingPoint. An instance is built
 * only through the internal Create factory, and Load fills Value from a row. The Accept overloads
 * dispatch this exact class to the general, projection, where, case and join visitors. The Equals
 * overloads cast to FloatColumn and finish in the base DatbaseColumnEquals, with GetHashCode on
 * the paired base helper.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Data
{
    [System.Serializable]
    public sealed class FloatColumn : DatabaseColumn<double>, IDatabaseColumn, System.IEquatable<FloatColumn>
    {

        internal static FloatColumn Create(string columnName, TableDefinition tableDef, string alias)
        {
            // This is the only way to get an instance, because the constructor is private. Name,
            // table definition and alias go to the base unchanged.
            return new FloatColumn(columnName, tableDef, alias);
        }

        private FloatColumn(string columnName, TableDefinition tableDef, string alias)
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
            // Replaces Value with the double read at the given ordinal.
            Value = LoadValue(loader, ordinal);
        }

        /// <summary>
        /// Reads the value from the loader at the specified ordinal.
        /// </summary>
        /// <param name="loader">loader</param>
        /// <param name="ordinal">ordinal</param>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Internal class that does no validation.")]
        internal double LoadValue(IDataObjectLoader loader, int ordinal)
        {
            // Leaves Value alone, so a caller can read a cell without changing the column. The
            // ordinal is passed straight to GetDouble.
            return loader.GetDouble(ordinal);
        }

        /// <summary>
        /// DataType of this object
        /// </summary>
        public override DataType DataType
        {
            // Although the class stores a double, it reports FloatingPoint, and this tag is what
            // the class exposes as its data type.
            get { return DataType.FloatingPoint; }
        }

        public void Accept([NotNull] IDatabaseColumnVisitor databaseColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(databaseColumnVisitor, nameof(databaseColumnVisitor));
            // `this` is statically a FloatColumn, so the visitor's Visit overload for this class
            // is chosen at compile time; the argument first goes through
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
            // A non-FloatColumn argument, or null, becomes null under `as`. Only another
            // FloatColumn reaches the typed overload as a real column, and the later overloads
            // work the same way.
            return Equals(other as FloatColumn);
        }

        public bool Equals(IWhereColumn other)
        {
            return Equals(other as FloatColumn);
        }

        public bool Equals(ICaseColumn other)
        {
            return Equals(other as FloatColumn);
        }

        public bool Equals(IDatabaseColumn? other)
        {
            return Equals(other as FloatColumn);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as FloatColumn);
        }

        public bool Equals(FloatColumn? other)
        {
            // Every Equals overload funnels here, so equality is settled solely by
            // DatbaseColumnEquals.
            return DatbaseColumnEquals(other);
        }

        public bool Equals(IJoinColumn other)
        {
            return Equals(other as FloatColumn);
        }

        public override int GetHashCode()
        {
            // This must agree with DatbaseColumnEquals, so that equal columns hash alike in sets
            // and dictionaries.
            return DatabaseColumnGetHashCode();
        }
    }
}
