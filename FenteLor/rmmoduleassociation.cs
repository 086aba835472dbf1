using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    ///<Summary>
    //This class represents a data object for the <em>rmmoduleassociation</em> table.
    ///</Summary>
    [Serializable]
    public sealed class rmmoduleassociation : DataObject
    {
        /// <summary>
        /// Static instance of the rmmoduleassociation database table definition
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Holds all of the column names for the <em>rmmoduleassociation</em> table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// A reference to the <em>moduleassocid</em> column on the <em>rmmoduleassociation</em> table.
            /// </summary>
            public static readonly IntegerColumn MODULEASSOCID = DatabaseColumn.Create<IntegerColumn>("moduleassocid", _tableDef);
            /// <summary>
            /// A reference to the <em>rmmoduletype</em> column on the <em>rmmoduleassociation</em> table.
            /// </summary>
            public static readonly IntegerColumn RMMODULETYPE = DatabaseColumn.Create<IntegerColumn>("rmmoduletype", _tableDef);
            /// <summary>
            /// A reference to the <em>rmname</em> column on the <em>rmmoduleassociation</em> table.
            /// </summary>
            public static readonly CharColumn RMNAME = DatabaseColumn.Create<CharColumn>("rmname", _tableDef);
            /// <summary>
            /// A reference to the <em>sequenceid</em> column on the <em>rmmoduleassociation</em> table.
            /// </summary>
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
            /// <summary>
            /// A reference to the <em>rmobjecttype</em> column on the <em>rmmoduleassociation</em> table.
            /// </summary>
            public static readonly IntegerColumn RMOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("rmobjecttype", _tableDef);
            /// <summary>
            /// A reference to the <em>rmobjectkey</em> column on the <em>rmmoduleassociation</em> table.
            /// </summary>
            public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>("rmobjectkey", _tableDef);
            /// <summary>
            /// A reference to the <em>rmdescription</em> column on the <em>rmmoduleassociation</em> table.
            /// </summary>
            public static readonly VarcharColumn RMDESCRIPTION = DatabaseColumn.Create<VarcharColumn>("rmdescription", _tableDef);
            /// <summary>
            /// A reference to the <em>flags</em> column on the <em>rmmoduleassociation</em> table.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// Collection of all columns on the rmmoduleassociation table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                MODULEASSOCID, 
                RMMODULETYPE, 
                RMNAME, 
                SEQUENCEID, 
                RMOBJECTTYPE, 
                RMOBJECTKEY, 
                RMDESCRIPTION, 
                FLAGS);
        }
        /// <summary>
        /// Holds all of the column names for the <em>rmmoduleassociation</em> table
        /// </summary>
        public static class ColumnNames
        {
            public const string MODULEASSOCID= "moduleassocid";
            public const string RMMODULETYPE= "rmmoduletype";
            public const string RMNAME= "rmname";
            public const string SEQUENCEID= "sequenceid";
            public const string RMOBJECTTYPE= "rmobjecttype";
            public const string RMOBJECTKEY= "rmobjectkey";
            public const string RMDESCRIPTION= "rmdescription";
            public const string FLAGS= "flags";
        }
        /// <summary>
        /// Gets the server table definition for the rmmoduleassociation table
        /// </summary>
        /// <returns>The server table definition for this table</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        #region Property Definitions
        
        /// <summary>
        /// Gets or sets a value representing the value of the <em>moduleassocid</em> column on the <em>rmmoduleassociation</em> table.
        /// </summary>
        public long moduleassocid
        {
            get { return this._moduleassocid; }
            // setFieldIfDifferent receives the property name as a literal. Renaming the property
            // requires changing this string too.
            set { this.setFieldIfDifferent(ref this._moduleassocid, value, "moduleassocid"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>rmmoduletype</em> column on the <em>rmmoduleassociation</em> table.
        /// </summary>
        public long rmmoduletype
        {
            get { return this._rmmoduletype; }
            set { this.setFieldIfDifferent(ref this._rmmoduletype, value, "rmmoduletype"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>rmname</em> column on the <em>rmmoduleassociation</em> table.
        /// </summary>
        public string rmname
        {
            get { return this._rmname; }
            // rmname is declared as fixed-width Char 255, while rmdescription is Varchar 1024.
            // Keep the field types and these lengths consistent when editing either column.
            set { this.setFieldIfDifferent(ref this._rmname, value, "rmname"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>sequenceid</em> column on the <em>rmmoduleassociation</em> table.
        /// </summary>
        public long sequenceid
        {
            get { return this._sequenceid; }
            set { this.setFieldIfDifferent(ref this._sequenceid, value, "sequenceid"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>rmobjecttype</em> column on the <em>rmmoduleassociation</em> table.
        /// </summary>
        public long rmobjecttype
        {
            get { return this._rmobjecttype; }
            set { this.setFieldIfDifferent(ref this._rmobjecttype, value, "rmobjecttype"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>rmobjectkey</em> column on the <em>rmmoduleassociation</em> table.
        /// </summary>
        public long rmobjectkey
        {
            get { return this._rmobjectkey; }
            set { this.setFieldIfDifferent(ref this._rmobjectkey, value, "rmobjectkey"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>rmdescription</em> column on the <em>rmmoduleassociation</em> table.
        /// </summary>
        public string rmdescription
        {
            get { return this._rmdescription; }
            // rmdescription can hold up to 1024 characters, as declared in initTableDef.
            set { this.setFieldIfDifferent(ref this._rmdescription, value, "rmdescription"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>flags</em> column on the <em>rmmoduleassociation</em> table.
        /// </summary>
        public long flags
        {
            get { return this._flags; }
            set { this.setFieldIfDifferent(ref this._flags, value, "flags"); }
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
                    // This caches the class name on first read. It matches the
                    // "rmmoduleassociation" table name only while the two stay equal, and a racing
                    // first read stores the same string.
                    _tableName = typeof(rmmoduleassociation).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Private Members

        #region Private Fields
        private long _moduleassocid;
        private long _rmmoduletype;
        /// <summary>
        /// Both string fields default to Default.ONBASE_DEFAULT_STRING, so a new association has
        /// non-null name and description before mapping.
        /// </summary>
        private string _rmname = Default.ONBASE_DEFAULT_STRING;
        private long _sequenceid;
        private long _rmobjecttype;
        private long _rmobjectkey;
        private string _rmdescription = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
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
                // The fields are bound by reference, so mapped values skip setFieldIfDifferent.
                // All eight columns listed in All and initTableDef need an entry here.
                objectMapper.MapColumn(ref this._moduleassocid, Columns.MODULEASSOCID);
                objectMapper.MapColumn(ref this._rmmoduletype, Columns.RMMODULETYPE);
                objectMapper.MapColumn(ref this._rmname, Columns.RMNAME);
                objectMapper.MapColumn(ref this._sequenceid, Columns.SEQUENCEID);
                objectMapper.MapColumn(ref this._rmobjecttype, Columns.RMOBJECTTYPE);
                objectMapper.MapColumn(ref this._rmobjectkey, Columns.RMOBJECTKEY);
                objectMapper.MapColumn(ref this._rmdescription, Columns.RMDESCRIPTION);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Determines whether or not to use non-standard key generation for the table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // This is true for every instance. moduleassocid is neither an identity nor given
                // a MaxNumKey, and SetMaxnumKey does nothing, so this definition does not supply
                // the key.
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
        /// This is called from the _tableDef static initializer. It must not use Columns, which
        /// reads _tableDef and would get null during this call.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition column0 = new ColumnDefinition("moduleassocid", DataType.Integer );
            // This must match the private field name exactly, and the compiler does not check it.
            column0.Property = "_moduleassocid";
            column0.IsPrimary = true;
            column0.IsIdentity = false;
            column0.MaxNumKey = 0;
            ColumnDefinition column1 = new ColumnDefinition("rmmoduletype", DataType.Integer );
            column1.Property = "_rmmoduletype";
            column1.IsPrimary = false;
            column1.IsIdentity = false;
            column1.MaxNumKey = 0;
            ColumnDefinition column2 = new ColumnDefinition("rmname", DataType.Char, 255 );
            column2.Property = "_rmname";
            column2.IsPrimary = false;
            column2.IsIdentity = false;
            column2.MaxNumKey = 0;
            ColumnDefinition column3 = new ColumnDefinition("sequenceid", DataType.Integer );
            column3.Property = "_sequenceid";
            column3.IsPrimary = false;
            column3.IsIdentity = false;
            column3.MaxNumKey = 0;
            ColumnDefinition column4 = new ColumnDefinition("rmobjecttype", DataType.Integer );
            column4.Property = "_rmobjecttype";
            column4.IsPrimary = false;
            column4.IsIdentity = false;
            column4.MaxNumKey = 0;
            ColumnDefinition column5 = new ColumnDefinition("rmobjectkey", DataType.Integer );
            column5.Property = "_rmobjectkey";
            column5.IsPrimary = false;
            column5.IsIdentity = false;
            column5.MaxNumKey = 0;
            // This is the only Varchar column in these tables, with a length of 1024. The other
            // text columns are Char 255.
            ColumnDefinition column6 = new ColumnDefinition("rmdescription", DataType.Varchar, 1024 );
            column6.Property = "_rmdescription";
            column6.IsPrimary = false;
            column6.IsIdentity = false;
            column6.MaxNumKey = 0;
            ColumnDefinition column7 = new ColumnDefinition("flags", DataType.Integer );
            column7.Property = "_flags";
            column7.IsPrimary = false;
            column7.IsIdentity = false;
            column7.MaxNumKey = 0;
            // Uniqueness covers moduleassocid alone. Nothing here stops the same rmobjecttype and
            // rmobjectkey pair from appearing in several rows.
            IndexDefinition index0 = new IndexDefinition("rmmoduleassociation1",( new ColumnDefinition[] { column0 } ), DbSpace.Default );
            index0.IsUnique = true;
            return new TableDefinition("rmmoduleassociation",
                ( new ColumnDefinition[] {  column0,  column1,  column2,  column3,  column4,  column5,  column6,  column7 } ), 
                ( new IndexDefinition[] {  index0 }), 
                DbSpace.Default, 
                typeof(rmmoduleassociation), 
                 "dranerel" );
        }
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.rmmoduleassociation" /> class
        /// </summary>
        public rmmoduleassociation() : base()
        {
        }
        #endregion
        #endregion // Private Members
    }
}
