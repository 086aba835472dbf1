/*
 * Describes one column of a JoinTable for join queries: its name, owning table, data type, length
 * and alias, plus a ColumnDefinition built from, or given with, the same values. Join reads Table
 * to validate the column against its alias map. It writes IsNull columns as a NULL literal and
 * rejects IsFunctionColumn columns in the select list. When writing SQL it uses ColumnName,
 * ColumnLength and Alias.
 */
namespace Meldanix.Data.Legacy
{
    using System;

    /// <summary>JoinColumn public class used when building 
    /// a Join to indicate the columns for different tables
    /// involved in the Join. Data Modules can create
    /// these columns using JoinTables. They will be
    /// Specialized for the the Column the library
    /// is operating on.</summary>
    [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
    public class JoinColumn
    {
        private string _columnName;
        private string _alias;
        private JoinTable _table;
        private DataType _type;
        private long _columnLength;
        private bool _isNull;
        private bool _isFunctionColumn;
        private ColumnDefinition _columnDef;

        /// <summary>
        /// Builds a new ColumnDefinition from the same name, type, length and alias, so both start
        /// out with the same values.
        /// </summary>
        internal JoinColumn(JoinTable table, string columnName, DataType type, long columnLength, string alias)
        {
            this._table = table;
            this._columnName = columnName;
            this._type = type;
            this._alias = alias;
            this._columnLength = columnLength;
            this._columnDef = new ColumnDefinition(columnName, type, columnLength, alias);
        }

        /// <summary>
        /// Defaults the alias to an empty string, which Join's IsNullOrEmpty checks treat as no
        /// alias.
        /// </summary>
        internal JoinColumn(JoinTable table, string columnName, DataType type, long columnLength) : 
            this(table, columnName, type, columnLength, string.Empty)
        {
        }

        /// <summary>
        /// Function columns carry no data type or length here: type is DataType.Null and length is
        /// 0, in both the fields and the definition.
        /// </summary>
        internal JoinColumn(JoinTable table, string columnName, bool isFunctionColumn, string alias)
        {
            this._table = table;
            this._columnName = columnName;
            this._type = DataType.Null;
            this._alias = alias;
            this._columnLength = 0;
            this._isFunctionColumn = isFunctionColumn;
            this._columnDef = new ColumnDefinition(columnName, this._type, this._columnLength, this._alias);
        }

        /// <summary>
        /// The chained constructor first builds its own definition from colDef's values; this body
        /// then replaces it with the given colDef instance.
        /// </summary>
        internal JoinColumn(JoinTable table, ColumnDefinition colDef) :
            this(table, colDef.ColumnName, colDef.DataType, colDef.ColumnLength, colDef.Alias)
        {
            this._columnDef = colDef;
        }

        internal bool IsNull
        {
            get { return this._isNull; }

            // When true, Join.AppendSelectColumns writes NULL instead of the column.
            set { this._isNull = value; }
        }

        internal ColumnDefinition ColumnDefinition
        {
            get { return this._columnDef; }
        }

        /// <summary>Gets the length of the column.</summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public long ColumnLength
        {
            get { return this._columnLength; }
        }

        /// <summary>Gets the name of the column.</summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public string ColumnName
        {
            get { return this._columnName; }
        }

        /// <summary>Gets the JoinTable this JoinColumn belongs to.</summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public JoinTable Table
        {
            get { return this._table; }
        }

        /// <summary>Gets the DataType of the column.</summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public DataType DataType
        {
            get { return this._type; }
        }

        internal string Alias
        {
            get { return this._alias; }

            // Changes only this field; _columnDef keeps the alias it was built with.
            // Join.AddSelectColumn sets this on every column it accepts.
            set { this._alias = value; }
        }

        internal bool IsFunctionColumn
        {
            get { return this._isFunctionColumn; }

            set { this._isFunctionColumn = value; }
        }
    }
}
