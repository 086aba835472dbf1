using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    ///<Summary>
    //This class represents a data object for the <em>rmmobilefabprop</em> table.
    ///</Summary>
    [Serializable]
    public sealed class rmmobilefabprop : DataObject
    {
        /// <summary>
        /// Static instance of the rmmobilefabprop database table definition
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Holds all of the column names for the <em>rmmobilefabprop</em> table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// A reference to the <em>mobilefabpropid</em> column on the <em>rmmobilefabprop</em> table.
            /// </summary>
            public static readonly IntegerColumn MOBILEFABPROPID = DatabaseColumn.Create<IntegerColumn>("mobilefabpropid", _tableDef);
            /// <summary>
            /// A reference to the <em>mobilefabproperty</em> column on the <em>rmmobilefabprop</em> table.
            /// </summary>
            public static readonly IntegerColumn MOBILEFABPROPERTY = DatabaseColumn.Create<IntegerColumn>("mobilefabproperty", _tableDef);
            /// <summary>
            /// A reference to the <em>value</em> column on the <em>rmmobilefabprop</em> table.
            /// </summary>
            public static readonly CharColumn VALUE = DatabaseColumn.Create<CharColumn>("value", _tableDef);
            /// <summary>
            /// A reference to the <em>flags</em> column on the <em>rmmobilefabprop</em> table.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// A reference to the <em>mobilefabid</em> column on the <em>rmmobilefabprop</em> table.
            /// </summary>
            public static readonly IntegerColumn MOBILEFABID = DatabaseColumn.Create<IntegerColumn>("mobilefabid", _tableDef);
            
            /// <summary>
            /// Collection of all columns on the rmmobilefabprop table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                MOBILEFABPROPID, 
                MOBILEFABPROPERTY, 
                VALUE, 
                FLAGS, 
                MOBILEFABID);
        }
        /// <summary>
        /// Holds all of the column names for the <em>rmmobilefabprop</em> table
        /// </summary>
        public static class ColumnNames
        {
            public const string MOBILEFABPROPID= "mobilefabpropid";
            public const string MOBILEFABPROPERTY= "mobilefabproperty";
            public const string VALUE= "value";
            public const string FLAGS= "flags";
            public const string MOBILEFABID= "mobilefabid";
        }
        /// <summary>
        /// Gets the server table definition for the rmmobilefabprop table
        /// </summary>
        /// <returns>The server table definition for this table</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        #region Property Definitions
        
        /// <summary>
        /// Gets or sets a value representing the value of the <em>mobilefabpropid</em> column on the <em>rmmobilefabprop</em> table.
        /// </summary>
        public long mobilefabpropid
        {
            get { return this._mobilefabpropid; }
            // The literal name passed here identifies the changed property. It must follow any
            // rename of mobilefabpropid.
            set { this.setFieldIfDifferent(ref this._mobilefabpropid, value, "mobilefabpropid"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>mobilefabproperty</em> column on the <em>rmmobilefabprop</em> table.
        /// </summary>
        public long mobilefabproperty
        {
            get { return this._mobilefabproperty; }
            set { this.setFieldIfDifferent(ref this._mobilefabproperty, value, "mobilefabproperty"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>value</em> column on the <em>rmmobilefabprop</em> table.
        /// </summary>
        public string value
        {
            get { return this._value; }
            // value starts at Default.ONBASE_DEFAULT_STRING and is declared as Char 255, the same
            // shape as the value column in rmmobilecomponentprop.
            set { this.setFieldIfDifferent(ref this._value, value, "value"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>flags</em> column on the <em>rmmobilefabprop</em> table.
        /// </summary>
        public long flags
        {
            get { return this._flags; }
            set { this.setFieldIfDifferent(ref this._flags, value, "flags"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>mobilefabid</em> column on the <em>rmmobilefabprop</em> table.
        /// </summary>
        public long mobilefabid
        {
            get { return this._mobilefabid; }
            set { this.setFieldIfDifferent(ref this._mobilefabid, value, "mobilefabid"); }
        }
        
        #endregion // Property Definitions

        #region Inner Properties
        
        /// <summary>
        /// Gets the table name
        /// </summary>
        public static string TableName
        {
            get
            {
                if( _tableName == null )
                {
                    // The first read caches typeof(rmmobilefabprop).Name. A concurrent first read
                    // writes the identical string.
                    _tableName = typeof(rmmobilefabprop).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Private Members

        #region Private Fields
        private long _mobilefabpropid;
        private long _mobilefabproperty;
        /// <summary>
        /// The string field is initialized so that it is never null before mapping.
        /// </summary>
        private string _value = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _mobilefabid;
        private static string _tableName;
        #endregion

        /// <summary>
        /// Initializes the object's columns
        /// </summary>
        /// <param name="builder">The database column builder to use to build the columns</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
            {
                // The fields are passed by reference so the mapper fills them directly without
                // raising change tracking. Keep these five entries aligned with All and
                // initTableDef.
                objectMapper.MapColumn(ref this._mobilefabpropid, Columns.MOBILEFABPROPID);
                objectMapper.MapColumn(ref this._mobilefabproperty, Columns.MOBILEFABPROPERTY);
                objectMapper.MapColumn(ref this._value, Columns.VALUE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._mobilefabid, Columns.MOBILEFABID);
            });
        }
        /// <summary>
        /// Determines whether or not to use non-standard key generation for the table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // This is true for every instance. With SetMaxnumKey empty and no identity or
                // MaxNumKey on mobilefabpropid, the key is not produced by this definition.
                return true;
            }
        }
        /// <summary>
        /// Sets no maxnum key for this table; the method does nothing.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        public override void SetMaxnumKey( string dataSourceName )
        {
        }
        /// <summary>
        /// This runs during static initialization of _tableDef. Referencing Columns from here would
        /// see _tableDef still null.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition column0 = new ColumnDefinition("mobilefabpropid", DataType.Integer );
            // This is the field name as an unchecked string, and it must match _mobilefabpropid.
            column0.Property = "_mobilefabpropid";
            column0.IsPrimary = true;
            column0.IsIdentity = false;
            column0.MaxNumKey = 0;
            ColumnDefinition column1 = new ColumnDefinition("mobilefabproperty", DataType.Integer );
            column1.Property = "_mobilefabproperty";
            column1.IsPrimary = false;
            column1.IsIdentity = false;
            column1.MaxNumKey = 0;
            ColumnDefinition column2 = new ColumnDefinition("value", DataType.Char, 255 );
            column2.Property = "_value";
            column2.IsPrimary = false;
            column2.IsIdentity = false;
            column2.MaxNumKey = 0;
            ColumnDefinition column3 = new ColumnDefinition("flags", DataType.Integer );
            column3.Property = "_flags";
            column3.IsPrimary = false;
            column3.IsIdentity = false;
            column3.MaxNumKey = 0;
            ColumnDefinition column4 = new ColumnDefinition("mobilefabid", DataType.Integer );
            column4.Property = "_mobilefabid";
            column4.IsPrimary = false;
            column4.IsIdentity = false;
            column4.MaxNumKey = 0;
            // The unique index covers only mobilefabpropid. The mobilefabid column has no index
            // here.
            IndexDefinition index0 = new IndexDefinition("rmmobilefabprop1",( new ColumnDefinition[] { column0 } ), DbSpace.Default );
            index0.IsUnique = true;
            return new TableDefinition("rmmobilefabprop",
                ( new ColumnDefinition[] {  column0,  column1,  column2,  column3,  column4 } ), 
                ( new IndexDefinition[] {  index0 }), 
                DbSpace.Default, 
                typeof(rmmobilefabprop), 
                 "dranerel" );
        }
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.rmmobilefabprop" /> class
        /// </summary>
        public rmmobilefabprop() : base()
        {
        }
        #endregion
        #endregion // Private Members
    }
}
