using System;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// This attribute allows the developer to define columnNames, and
    /// support for them in querying functions for a specific data object.
    /// </summary>
    [Obsolete( "This functionality has been deprecated." )]
    [AttributeUsage(AttributeTargets.Class,AllowMultiple=true)]
    public class VirtualColumnAttribute : Attribute
    {
        /// <summary>
        /// Values are fixed by the constructors, except Property and DefaultValue, which stay
        /// settable.
        /// </summary>
        private string columnName;
        private DataType dataType;
        private int columnLength;
        private string propertyName;
        private object defaultValue;

        /// <summary>
        /// This constructor makes a column name to a type for the
        /// purpose of providing compatibility with the Distinct Query.
        /// </summary>
        [Obsolete( "This functionality has been deprecated." )]
        public VirtualColumnAttribute( string columnName, DataType dataType ) : this( columnName, dataType, 0 )
        {
        }


        /// <summary>
        /// This constructor makes a column name to a type for the
        /// purpose of providing compatibility with the Distinct Query.
        /// </summary>
        [Obsolete( "This functionality has been deprecated." )]
        public VirtualColumnAttribute( string columnName, DataType dataType, int columnLength )
            : this( columnName, dataType, columnLength, null )
        {
        }

        /// <summary>
        /// This constructor makes a column name to a type for the
        /// purpose of providing compatibility with the Distinct Query.
        /// </summary>
        [Obsolete( "This functionality has been deprecated." )]
        public VirtualColumnAttribute( string columnName, DataType dataType, int columnLength, string propertyName )
            : this( columnName, dataType, columnLength, propertyName, null )
        {
        }


        /// <summary>
        /// This constructor makes a column name to a type for the
        /// purpose of providing compatibility with the Distinct Query.
        /// </summary>
        [Obsolete( "This functionality has been deprecated." )]
        public VirtualColumnAttribute( string columnName, DataType dataType, int columnLength, string propertyName, object defaultValue )
        {
            this.columnLength = columnLength;
            this.columnName = columnName;
            this.dataType = dataType;
            this.propertyName = propertyName;
            this.defaultValue = defaultValue;
        }

        /// <summary>
        /// Returns the column name for this particular virtual column definition.
        /// </summary>
        [Obsolete( "This functionality has been deprecated." )]
        public string ColumnName
        {
            get { return columnName; }
        }

        /// <summary>
        /// Returns the user assigned column length for this particular virtual column definition.
        /// </summary>
        [Obsolete( "This functionality has been deprecated." )]
        public int ColumnLength
        {
            get { return columnLength; }
        }

        /// <summary>
        /// Returns the user defined data type of the virtual column.
        /// </summary>
        [Obsolete( "This functionality has been deprecated." )]
        public DataType DataType
        {
            get { return dataType; }
        }

        /// <summary>
        /// Gets and sets the associated Property to be automatically used for generating dynamic where clauses.
        /// This will generate a comparison against the mapped column, instead of searching against every column by default.
        /// </summary>
        [Obsolete( "This functionality has been deprecated." )]
        public string Property
        {
            get { return propertyName; }
            set { propertyName = value; }
        }

        /// <summary>
        /// Gets and sets the default value for a VirtualColumn to be used when SelectAll is used.
        /// If left null (default), will revert to database defaults when used in SelectAll.
        /// </summary>
        [Obsolete( "This functionality has been deprecated." )]
        public object DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }
    }
}
