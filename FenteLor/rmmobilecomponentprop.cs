using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    ///<Summary>
    //This class represents a data object for the <em>rmmobilecomponentprop</em> table.
    ///</Summary>
    [Serializable]
    public sealed class rmmobilecomponentprop : DataObject
    {
        /// <summary>
        /// Static instance of the rmmobilecomponentprop database table definition
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Holds all of the column names for the <em>rmmobilecomponentprop</em> table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// A reference to the <em>mobilecomppropid</em> column on the <em>rmmobilecomponentprop</em> table.
            /// </summary>
            public static readonly IntegerColumn MOBILECOMPPROPID = DatabaseColumn.Create<IntegerColumn>("mobilecomppropid", _tableDef);
            /// <summary>
            /// A reference to the <em>componentproperty</em> column on the <em>rmmobilecomponentprop</em> table.
            /// </summary>
            public static readonly IntegerColumn COMPONENTPROPERTY = DatabaseColumn.Create<IntegerColumn>("componentproperty", _tableDef);
            /// <summary>
            /// A reference to the <em>value</em> column on the <em>rmmobilecomponentprop</em> table.
            /// </summary>
            public static readonly CharColumn VALUE = DatabaseColumn.Create<CharColumn>("value", _tableDef);
            /// <summary>
            /// A reference to the <em>flags</em> column on the <em>rmmobilecomponentprop</em> table.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// A reference to the <em>mobilecomponentid</em> column on the <em>rmmobilecomponentprop</em> table.
            /// </summary>
            public static readonly IntegerColumn MOBILECOMPONENTID = DatabaseColumn.Create<IntegerColumn>("mobilecomponentid", _tableDef);
            /// <summary>
            /// A reference to the <em>rmoperationid</em> column on the <em>rmmobilecomponentprop</em> table.
            /// </summary>
            public static readonly IntegerColumn RMOPERATIONID = DatabaseColumn.Create<IntegerColumn>("rmoperationid", _tableDef);
            
            /// <summary>
            /// Collection of all columns on the rmmobilecomponentprop table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                MOBILECOMPPROPID, 
                COMPONENTPROPERTY, 
                VALUE, 
                FLAGS, 
                MOBILECOMPONENTID, 
                RMOPERATIONID);
        }
        /// <summary>
        /// Holds all of the column names for the <em>rmmobilecomponentprop</em> table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings must match the names given in Columns and in initTableDef exactly.
            /// Code that builds queries from these constants reaches the same column only if all
            /// three agree.
            /// </summary>
            public const string MOBILECOMPPROPID= "mobilecomppropid";
            public const string COMPONENTPROPERTY= "componentproperty";
            public const string VALUE= "value";
            public const string FLAGS= "flags";
            public const string MOBILECOMPONENTID= "mobilecomponentid";
            public const string RMOPERATIONID= "rmoperationid";
        }
        /// <summary>
        /// Gets the server table definition for the rmmobilecomponentprop table
        /// </summary>
        /// <returns>The server table definition for this table</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // This returns the one shared definition built when the type is first used, so every
            // instance describes the table the same way. Changing the returned object would affect
            // every row of this table.
            return _tableDef;
        }
        
        #region Property Definitions
        
        /// <summary>
        /// Gets or sets a value representing the value of the <em>mobilecomppropid</em> column on the <em>rmmobilecomponentprop</em> table.
        /// </summary>
        public long mobilecomppropid
        {
            get { return this._mobilecomppropid; }
            // The setter writes through setFieldIfDifferent, which is handed the property name as
            // a string, so that name must be kept in step with the property if either is renamed.
            // Assigning the value the field already holds goes through the same helper as a real
            // change.
            set { this.setFieldIfDifferent(ref this._mobilecomppropid, value, "mobilecomppropid"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>componentproperty</em> column on the <em>rmmobilecomponentprop</em> table.
        /// </summary>
        public long componentproperty
        {
            get { return this._componentproperty; }
            set { this.setFieldIfDifferent(ref this._componentproperty, value, "componentproperty"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>value</em> column on the <em>rmmobilecomponentprop</em> table.
        /// </summary>
        public string value
        {
            get { return this._value; }
            // This field starts as Default.ONBASE_DEFAULT_STRING rather than null. The column
            // holds up to 255 characters, as declared in initTableDef.
            set { this.setFieldIfDifferent(ref this._value, value, "value"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>flags</em> column on the <em>rmmobilecomponentprop</em> table.
        /// </summary>
        public long flags
        {
            get { return this._flags; }
            set { this.setFieldIfDifferent(ref this._flags, value, "flags"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>mobilecomponentid</em> column on the <em>rmmobilecomponentprop</em> table.
        /// </summary>
        public long mobilecomponentid
        {
            get { return this._mobilecomponentid; }
            set { this.setFieldIfDifferent(ref this._mobilecomponentid, value, "mobilecomponentid"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>rmoperationid</em> column on the <em>rmmobilecomponentprop</em> table.
        /// </summary>
        public long rmoperationid
        {
            get { return this._rmoperationid; }
            set { this.setFieldIfDifferent(ref this._rmoperationid, value, "rmoperationid"); }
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
                // The type name is computed on first read and cached. Two threads racing here
                // would both store the same string, so the cached value stays the same whichever
                // write lands. Renaming the class changes this value, and it must still equal the
                // table name passed to TableDefinition.
                if( _tableName == null )
                {
                    _tableName = typeof(rmmobilecomponentprop).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Private Members

        #region Private Fields
        private long _mobilecomppropid;
        private long _componentproperty;
        /// <summary>
        /// The string field gets a default so that a newly built row has a value before anything is
        /// mapped or assigned. The long fields start at zero.
        /// </summary>
        private string _value = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _mobilecomponentid;
        private long _rmoperationid;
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
                // Each field is handed to the mapper by reference, so reads and writes go straight
                // to the backing fields and skip setFieldIfDifferent. A column added to the table
                // needs an entry here, a field, a property, a Columns member, a ColumnNames
                // constant and a ColumnDefinition, or it will not be carried.
                objectMapper.MapColumn(ref this._mobilecomppropid, Columns.MOBILECOMPPROPID);
                objectMapper.MapColumn(ref this._componentproperty, Columns.COMPONENTPROPERTY);
                objectMapper.MapColumn(ref this._value, Columns.VALUE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._mobilecomponentid, Columns.MOBILECOMPONENTID);
                objectMapper.MapColumn(ref this._rmoperationid, Columns.RMOPERATIONID);
            });
        }
        /// <summary>
        /// Determines whether or not to use non-standard key generation for the table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // This returns true for every instance. Together with the empty SetMaxnumKey,
                // MaxNumKey = 0 on every column and IsIdentity = false on the key, the table
                // definition itself never assigns mobilecomppropid.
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
        /// This runs from the static initializer of _tableDef. Columns reads _tableDef, so this
        /// method must not touch Columns: doing so during initialization would build the column
        /// references against a null definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition column0 = new ColumnDefinition("mobilecomppropid", DataType.Integer );
            // Property names the private field as a string, and the compiler does not check it.
            // Renaming _mobilecomppropid without updating this string breaks the link between
            // column and field.
            column0.Property = "_mobilecomppropid";
            column0.IsPrimary = true;
            column0.IsIdentity = false;
            column0.MaxNumKey = 0;
            ColumnDefinition column1 = new ColumnDefinition("componentproperty", DataType.Integer );
            column1.Property = "_componentproperty";
            column1.IsPrimary = false;
            column1.IsIdentity = false;
            column1.MaxNumKey = 0;
            // The value column is fixed-width Char with length 255. Strings longer than that do
            // not fit the declared column.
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
            ColumnDefinition column4 = new ColumnDefinition("mobilecomponentid", DataType.Integer );
            column4.Property = "_mobilecomponentid";
            column4.IsPrimary = false;
            column4.IsIdentity = false;
            column4.MaxNumKey = 0;
            ColumnDefinition column5 = new ColumnDefinition("rmoperationid", DataType.Integer );
            column5.Property = "_rmoperationid";
            column5.IsPrimary = false;
            column5.IsIdentity = false;
            column5.MaxNumKey = 0;
            // The only index is unique on the key column alone, so two rows with the same
            // mobilecomppropid are rejected. Rows may repeat any of the other columns.
            IndexDefinition index0 = new IndexDefinition("rmmobilecomponentprop1",( new ColumnDefinition[] { column0 } ), DbSpace.Default );
            index0.IsUnique = true;
            return new TableDefinition("rmmobilecomponentprop",
                ( new ColumnDefinition[] {  column0,  column1,  column2,  column3,  column4,  column5 } ), 
                ( new IndexDefinition[] {  index0 }), 
                DbSpace.Default, 
                typeof(rmmobilecomponentprop), 
                 "dranerel" );
        }
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.rmmobilecomponentprop" /> class
        /// </summary>
        public rmmobilecomponentprop() : base()
        {
        }
        #endregion
        #endregion // Private Members
    }
}
