using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    ///<Summary>
    //This class represents a data object for the <em>rmmobilefab</em> table.
    ///</Summary>
    [Serializable]
    public sealed class rmmobilefab : DataObject
    {
        /// <summary>
        /// Static instance of the rmmobilefab database table definition
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Holds all of the column names for the <em>rmmobilefab</em> table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// A reference to the <em>mobilefabid</em> column on the <em>rmmobilefab</em> table.
            /// </summary>
            public static readonly IntegerColumn MOBILEFABID = DatabaseColumn.Create<IntegerColumn>("mobilefabid", _tableDef);
            /// <summary>
            /// A reference to the <em>mobilecomponentid</em> column on the <em>rmmobilefab</em> table.
            /// </summary>
            public static readonly IntegerColumn MOBILECOMPONENTID = DatabaseColumn.Create<IntegerColumn>("mobilecomponentid", _tableDef);
            /// <summary>
            /// A reference to the <em>rmoperationid</em> column on the <em>rmmobilefab</em> table.
            /// </summary>
            public static readonly IntegerColumn RMOPERATIONID = DatabaseColumn.Create<IntegerColumn>("rmoperationid", _tableDef);
            /// <summary>
            /// A reference to the <em>flags</em> column on the <em>rmmobilefab</em> table.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// A reference to the <em>fabtitle</em> column on the <em>rmmobilefab</em> table.
            /// </summary>
            public static readonly CharColumn FABTITLE = DatabaseColumn.Create<CharColumn>("fabtitle", _tableDef);
            /// <summary>
            /// A reference to the <em>rmdescriptionid</em> column on the <em>rmmobilefab</em> table.
            /// </summary>
            public static readonly IntegerColumn RMDESCRIPTIONID = DatabaseColumn.Create<IntegerColumn>("rmdescriptionid", _tableDef);
            /// <summary>
            /// A reference to the <em>seqnum</em> column on the <em>rmmobilefab</em> table.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            
            /// <summary>
            /// Collection of all columns on the rmmobilefab table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                MOBILEFABID, 
                MOBILECOMPONENTID, 
                RMOPERATIONID, 
                FLAGS, 
                FABTITLE, 
                RMDESCRIPTIONID, 
                SEQNUM);
        }
        /// <summary>
        /// Holds all of the column names for the <em>rmmobilefab</em> table
        /// </summary>
        public static class ColumnNames
        {
            public const string MOBILEFABID= "mobilefabid";
            public const string MOBILECOMPONENTID= "mobilecomponentid";
            public const string RMOPERATIONID= "rmoperationid";
            public const string FLAGS= "flags";
            public const string FABTITLE= "fabtitle";
            public const string RMDESCRIPTIONID= "rmdescriptionid";
            public const string SEQNUM= "seqnum";
        }
        /// <summary>
        /// Gets the server table definition for the rmmobilefab table
        /// </summary>
        /// <returns>The server table definition for this table</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        #region Property Definitions
        
        /// <summary>
        /// Gets or sets a value representing the value of the <em>mobilefabid</em> column on the <em>rmmobilefab</em> table.
        /// </summary>
        public long mobilefabid
        {
            get { return this._mobilefabid; }
            // The property name is passed to setFieldIfDifferent as a literal string. It must be
            // changed together with the property if the property is renamed.
            set { this.setFieldIfDifferent(ref this._mobilefabid, value, "mobilefabid"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>mobilecomponentid</em> column on the <em>rmmobilefab</em> table.
        /// </summary>
        public long mobilecomponentid
        {
            get { return this._mobilecomponentid; }
            set { this.setFieldIfDifferent(ref this._mobilecomponentid, value, "mobilecomponentid"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>rmoperationid</em> column on the <em>rmmobilefab</em> table.
        /// </summary>
        public long rmoperationid
        {
            get { return this._rmoperationid; }
            set { this.setFieldIfDifferent(ref this._rmoperationid, value, "rmoperationid"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>flags</em> column on the <em>rmmobilefab</em> table.
        /// </summary>
        public long flags
        {
            get { return this._flags; }
            set { this.setFieldIfDifferent(ref this._flags, value, "flags"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>fabtitle</em> column on the <em>rmmobilefab</em> table.
        /// </summary>
        public string fabtitle
        {
            get { return this._fabtitle; }
            // fabtitle starts at Default.ONBASE_DEFAULT_STRING and is declared as Char 255 in
            // initTableDef.
            set { this.setFieldIfDifferent(ref this._fabtitle, value, "fabtitle"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>rmdescriptionid</em> column on the <em>rmmobilefab</em> table.
        /// </summary>
        public long rmdescriptionid
        {
            get { return this._rmdescriptionid; }
            set { this.setFieldIfDifferent(ref this._rmdescriptionid, value, "rmdescriptionid"); }
        }
        /// <summary>
        /// Gets or sets a value representing the value of the <em>seqnum</em> column on the <em>rmmobilefab</em> table.
        /// </summary>
        public long seqnum
        {
            get { return this._seqnum; }
            set { this.setFieldIfDifferent(ref this._seqnum, value, "seqnum"); }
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
                    // The cached name is the class name, so it equals the "rmmobilefab" table name
                    // only while the class and the table share that name. A racing first read
                    // stores the same string, so the result does not depend on which thread wins.
                    _tableName = typeof(rmmobilefab).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Private Members

        #region Private Fields
        private long _mobilefabid;
        private long _mobilecomponentid;
        private long _rmoperationid;
        private long _flags;
        /// <summary>
        /// The default keeps fabtitle non-null on a freshly constructed row. Every other field
        /// starts at zero.
        /// </summary>
        private string _fabtitle = Default.ONBASE_DEFAULT_STRING;
        private long _rmdescriptionid;
        private long _seqnum;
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
                // The mapper binds each column to its field by reference, bypassing the
                // change-tracking setters. The seven entries must cover the same seven columns as
                // All and initTableDef.
                objectMapper.MapColumn(ref this._mobilefabid, Columns.MOBILEFABID);
                objectMapper.MapColumn(ref this._mobilecomponentid, Columns.MOBILECOMPONENTID);
                objectMapper.MapColumn(ref this._rmoperationid, Columns.RMOPERATIONID);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._fabtitle, Columns.FABTITLE);
                objectMapper.MapColumn(ref this._rmdescriptionid, Columns.RMDESCRIPTIONID);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
            });
        }
        /// <summary>
        /// Determines whether or not to use non-standard key generation for the table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // This is true for every instance. No column has a MaxNumKey, the key is not an
                // identity, and SetMaxnumKey does nothing, so this definition never fills in
                // mobilefabid.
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
        /// This is called while _tableDef is being initialized, before Columns can be used. It must
        /// build its definitions without referring to Columns, whose fields read _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition column0 = new ColumnDefinition("mobilefabid", DataType.Integer );
            // This string has to name the private field exactly. The compiler does not tie it to
            // _mobilefabid.
            column0.Property = "_mobilefabid";
            column0.IsPrimary = true;
            column0.IsIdentity = false;
            column0.MaxNumKey = 0;
            ColumnDefinition column1 = new ColumnDefinition("mobilecomponentid", DataType.Integer );
            column1.Property = "_mobilecomponentid";
            column1.IsPrimary = false;
            column1.IsIdentity = false;
            column1.MaxNumKey = 0;
            ColumnDefinition column2 = new ColumnDefinition("rmoperationid", DataType.Integer );
            column2.Property = "_rmoperationid";
            column2.IsPrimary = false;
            column2.IsIdentity = false;
            column2.MaxNumKey = 0;
            ColumnDefinition column3 = new ColumnDefinition("flags", DataType.Integer );
            column3.Property = "_flags";
            column3.IsPrimary = false;
            column3.IsIdentity = false;
            column3.MaxNumKey = 0;
            ColumnDefinition column4 = new ColumnDefinition("fabtitle", DataType.Char, 255 );
            column4.Property = "_fabtitle";
            column4.IsPrimary = false;
            column4.IsIdentity = false;
            column4.MaxNumKey = 0;
            ColumnDefinition column5 = new ColumnDefinition("rmdescriptionid", DataType.Integer );
            column5.Property = "_rmdescriptionid";
            column5.IsPrimary = false;
            column5.IsIdentity = false;
            column5.MaxNumKey = 0;
            // seqnum is a plain Integer column with no index, so nothing in this definition keeps
            // sequence numbers unique or ordered.
            ColumnDefinition column6 = new ColumnDefinition("seqnum", DataType.Integer );
            column6.Property = "_seqnum";
            column6.IsPrimary = false;
            column6.IsIdentity = false;
            column6.MaxNumKey = 0;
            // Uniqueness is enforced only on mobilefabid. The same mobilecomponentid or seqnum may
            // appear in any number of rows.
            IndexDefinition index0 = new IndexDefinition("rmmobilefab1",( new ColumnDefinition[] { column0 } ), DbSpace.Default );
            index0.IsUnique = true;
            return new TableDefinition("rmmobilefab",
                ( new ColumnDefinition[] {  column0,  column1,  column2,  column3,  column4,  column5,  column6 } ), 
                ( new IndexDefinition[] {  index0 }), 
                DbSpace.Default, 
                typeof(rmmobilefab), 
                 "dranerel" );
        }
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.rmmobilefab" /> class
        /// </summary>
        public rmmobilefab() : base()
        {
        }
        #endregion
        #endregion // Private Members
    }
}
