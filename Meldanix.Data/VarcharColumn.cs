using System;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data
{
    /// <summary>
    /// Represents a character string column from a database result set.
    /// </summary>
    [Serializable]
    public sealed class VarcharColumn : DatabaseColumn<string>,
        IDatabaseColumn,
        IProjectedColumn, IEquatable<IProjectedColumn>,
        IWhereColumn, IEquatable<IWhereColumn>,
        IJoinColumn, IEquatable<IJoinColumn>,
        ICaseColumn, IEquatable<ICaseColumn>,
        IEquatable<IDatabaseColumn>, IEquatable<VarcharColumn>
    {
        /// <summary>
        /// Instances come only from this factory because the constructor is private.
        /// </summary>
        internal static VarcharColumn Create(string columnName, TableDefinition tableDef, string alias)
        {
            return new VarcharColumn(columnName, tableDef, alias);
        }

        private VarcharColumn(string columnName, TableDefinition tableDef, string alias)
            : base(columnName, tableDef, alias) { }

        private protected override string DefaultValue => DatabaseColumn.ONBASE_DEFAULT_STRING;

        internal override void Load(IDataObjectLoader loader, int ordinal)
        {
            // Goes through LoadValue so a stored value is trimmed exactly like a value read
            // without storing it.
            Value = LoadValue(loader, ordinal);
        }

        internal string LoadValue(IDataObjectLoader loader, int ordinal)
        {
            // TrimEnd drops trailing whitespace, so a space-padded value such as "AB   " loads as
            // "AB", and a value of only spaces loads as an empty string.
            return loader.GetString(ordinal).TrimEnd();
        }

        /// <summary>
        /// The resulting data type
        /// </summary>
        public override DataType DataType => DataType.String;

        /// <summary>
        ///  Function Accept
        /// </summary>
        /// <param name="databaseColumnVisitor">a IDatabaseColumnVisitor value.</param>
        /// <exception cref="T:System.ArgumentNullException">Thrown when databaseColumnVisitor is null.</exception>
        public void Accept(IDatabaseColumnVisitor databaseColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(databaseColumnVisitor, nameof(databaseColumnVisitor));
            databaseColumnVisitor.Visit(this);
        }

        /// <summary>
        /// Function Accept
        /// </summary>
        /// <param name="projectedColumnVisitor">a IProjectedColumnVisitor value.</param>
        /// <exception cref="T:System.ArgumentNullException">Thrown when projectedColumnVisitor is null.</exception>
        public void Accept(IProjectedColumnVisitor projectedColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(projectedColumnVisitor, nameof(projectedColumnVisitor));
            // The cast picks the visitor's IDatabaseColumn overload, so projection, where, case
            // and join visitors all see this column through the same interface as the database
            // column visitor.
            projectedColumnVisitor.Visit((IDatabaseColumn)this);
        }

        /// <summary>
        /// Function Accept
        /// </summary>
        /// <param name="whereColumnVisitor">a IWhereColumnVisitor value.</param>
        /// <exception cref="T:System.ArgumentNullException">Thrown when whereColumnVisitor is null.</exception>
        public void Accept(IWhereColumnVisitor whereColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(whereColumnVisitor, nameof(whereColumnVisitor));
            whereColumnVisitor.Visit((IDatabaseColumn)this);
        }

        /// <summary>
        /// Function Accept
        /// </summary>
        /// <param name="caseColumnVisitor">a ICaseColumnVisitor value.</param>
        /// <exception cref="T:System.ArgumentNullException">Thrown when caseColumnVisitor is null.</exception>
        public void Accept(ICaseColumnVisitor caseColumnVisitor)
        {
            Guard.VerifyArgumentNotNull(caseColumnVisitor, nameof(caseColumnVisitor));
            caseColumnVisitor.Visit((IDatabaseColumn)this);
        }

        /// <summary>
        /// Function Accept
        /// </summary>
        /// <param name="visitor">a IJoinColumnVisitor value.</param>
        /// <exception cref="T:System.ArgumentNullException">Thrown when visitor is null.</exception>
        public void Accept(IJoinColumnVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit((IDatabaseColumn)this);
        }

        /// <summary>
        ///  The max number of characters this type supports.
        /// </summary>
        public long VarcharLength => this.Length;

        /// <summary>
        /// Function Equals
        /// </summary>
        /// <param name="other">a IProjectedColumn value.</param>
        /// <returns>a bool value.</returns>
        public bool Equals(IProjectedColumn other)
        {
            // Any argument that is not a VarcharColumn becomes null here, so every interface
            // overload ends in the same typed comparison.
            return Equals(other as VarcharColumn);
        }

        /// <summary>
        /// Function Equals
        /// </summary>
        /// <param name="other">a IWhereColumn value.</param>
        /// <returns>a bool value.</returns>
        public bool Equals(IWhereColumn other)
        {
            return Equals(other as VarcharColumn);
        }

        /// <summary>
        /// Determines whether the specified ICaseColumn is equal to the current VarcharColumn.
        /// </summary>
        /// <param name="other">The ICaseColumn to compare with the current VarcharColumn.</param>
        /// <returns>True if the specified object is equal to the current VarcharColumn, otherwise false.</returns>
        public bool Equals(ICaseColumn other)
        {
            return Equals(other as VarcharColumn);
        }

        /// <summary>
        /// Determines whether the specified IDatabaseColumn is equal to the current VarcharColumn.
        /// </summary>
        /// <param name="other">The IDatabaseColumn to compare with the current VarcharColumn.</param>
        /// <returns>True if the specified object is equal to the current VarcharColumn, otherwise false.</returns>
        public bool Equals(IDatabaseColumn other)
        {
            return Equals(other as VarcharColumn);
        }


        /// <summary>
        /// Determines whether the specified object is equal to the current VarcharColumn.
        /// </summary>
        /// <param name="obj">The object to compare with the current VarcharColumn.</param>
        /// <returns>True if the specified object is equal to the current VarcharColumn, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // Routes object equality through the typed overload, so all Equals overloads agree
            // with one another.
            return Equals(obj as VarcharColumn);
        }

        /// <summary>
        /// Determines whether the specified VarcharColumn is equal to the current VarcharColumn.
        /// </summary>
        /// <param name="other">The object to compare with the current VarcharColumn.</param>
        /// <returns>True if the specified object is equal to the current VarcharColumn, otherwise false.</returns>
        public bool Equals(VarcharColumn other)
        {
            // The single place where equality is decided; GetHashCode relies on the matching base
            // helper.
            return DatbaseColumnEquals(other);
        }

        /// <summary>
        /// Function Equals
        /// </summary>
        /// <param name="other">a IJoinColumn value.</param>
        /// <returns>a bool value.</returns>
        public bool Equals(IJoinColumn other)
        {
            return Equals(other as VarcharColumn);
        }

        /// <summary>
        /// Returns a hash code for the current VarcharColumn.
        /// </summary>
        /// <returns>Returns a hash code for the current VarcharColumn instance.</returns>
        public override int GetHashCode()
        {
            // Uses the base hash that pairs with DatbaseColumnEquals, so equal columns hash alike
            // in dictionaries and sets.
            return DatabaseColumnGetHashCode();
        }
    }
}
