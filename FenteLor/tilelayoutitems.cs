/*
 * Maps one row of the tilelayoutitems table to an object with twelve columns: a tile's number,
 * layout, user, title, description, parameters, type, row, column, color, flags and update time.
 * initTableDef builds a single static table definition that holds the columns and two indexes. The
 * nested Columns class wraps that same definition in typed column objects. InitializeColumns binds
 * each private field to its column by reference, so the data layer reads and writes rows through
 * the fields. Property setters report changes to the base class by column name, and SetMaxnumKey
 * fills the primary key when it is called while tilenum is still zero.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    [Serializable()]
    public sealed class tilelayoutitems : DataObject
    {
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Primary key value; it stays 0 until a caller assigns it or SetMaxnumKey fills it.
        /// </summary>
        private long _tilenum;
        
        private long _tilelayoutnum;
        
        private long _usernum;
        
        /// <summary>
        /// The string fields start at the shared default string rather than null, so an object that
        /// never gets a value still carries that default into the mapped column.
        /// </summary>
        private string _tiletitle = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _tiledesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _tileparams = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _tiletype;
        
        private long _tilerow;
        
        private long _tilecol;
        
        private long _tilecolor;
        
        private long _flags;
        
        /// <summary>
        /// No code in this class stamps this value, so it keeps the shared default date until a
        /// caller sets updatedtime.
        /// </summary>
        private System.DateTime _updatedtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        private static string _tableName = null;
        
        /// <summary>
        /// Each instance returns the same static definition, so any schema change belongs in
        /// initTableDef only.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long tilenum
        {
            get
            {
                return this._tilenum;
            }
            set
            {
                // Each setter passes its backing field by reference together with the lowercase
                // column name. Keep that string equal to the matching ColumnNames constant when a
                // column is renamed.
                this.setFieldIfDifferent(ref this._tilenum, value, "tilenum");
            }
        }
        
        public long tilelayoutnum
        {
            get
            {
                return this._tilelayoutnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tilelayoutnum, value, "tilelayoutnum");
            }
        }
        
        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }
        
        public string tiletitle
        {
            get
            {
                return this._tiletitle;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tiletitle, value, "tiletitle");
            }
        }
        
        public string tiledesc
        {
            get
            {
                return this._tiledesc;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tiledesc, value, "tiledesc");
            }
        }
        
        public string tileparams
        {
            get
            {
                return this._tileparams;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tileparams, value, "tileparams");
            }
        }
        
        public long tiletype
        {
            get
            {
                return this._tiletype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tiletype, value, "tiletype");
            }
        }
        
        public long tilerow
        {
            get
            {
                return this._tilerow;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tilerow, value, "tilerow");
            }
        }
        
        public long tilecol
        {
            get
            {
                return this._tilecol;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tilecol, value, "tilecol");
            }
        }
        
        public long tilecolor
        {
            get
            {
                return this._tilecolor;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tilecolor, value, "tilecolor");
            }
        }
        
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        
        public System.DateTime updatedtime
        {
            get
            {
                return this._updatedtime;
            }
            set
            {
                this.setFieldIfDifferent(ref this._updatedtime, value, "updatedtime");
            }
        }

        /// <summary>
        /// Cached from the class name, which yields "tilelayoutitems", the same string initTableDef
        /// passes as the table name. Renaming the class would change this value but not the
        /// definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(tilelayoutitems).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate pairs each backing field, by ref, with its typed column from Columns,
            // so the mapper works on the field itself. A column added to initTableDef also needs a
            // field, a property, a line here, a Columns entry, an All entry and a ColumnNames
            // constant.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _tilenum, Columns.TILENUM);
                objectMapper.MapColumn(ref _tilelayoutnum, Columns.TILELAYOUTNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _tiletitle, Columns.TILETITLE);
                objectMapper.MapColumn(ref _tiledesc, Columns.TILEDESC);
                objectMapper.MapColumn(ref _tileparams, Columns.TILEPARAMS);
                objectMapper.MapColumn(ref _tiletype, Columns.TILETYPE);
                objectMapper.MapColumn(ref _tilerow, Columns.TILEROW);
                objectMapper.MapColumn(ref _tilecol, Columns.TILECOL);
                objectMapper.MapColumn(ref _tilecolor, Columns.TILECOLOR);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _updatedtime, Columns.UPDATEDTIME);
            });
        }
        
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A nonzero tilenum is kept, so an existing key is never replaced. For example,
            // tilenum 0 gets a new value from KeyGenerator for the given data source and
            // LegacyKeys.TileNum, while tilenum 42 stays 42.
            if ((this.tilenum == 0))
            {
                this.tilenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TileNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs once to build _tableDef. Each ColumnDefinition gives the database column name, type
        /// and size, and its Property holds the exact private field name, so renaming a field means
        /// changing the matching Property string.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition TILENUM = new ColumnDefinition("tilenum", DataType.Integer);
            TILENUM.Property = "_tilenum";
            // tilenum is the only primary column and is not an identity, so the value comes from
            // the caller or from SetMaxnumKey. It is also the only column with a nonzero
            // MaxNumKey.
            TILENUM.IsPrimary = true;
            TILENUM.IsIdentity = false;
            TILENUM.MaxNumKey = 729;
            ColumnDefinition TILELAYOUTNUM = new ColumnDefinition("tilelayoutnum", DataType.Integer);
            TILELAYOUTNUM.Property = "_tilelayoutnum";
            TILELAYOUTNUM.IsPrimary = false;
            TILELAYOUTNUM.IsIdentity = false;
            TILELAYOUTNUM.MaxNumKey = 0;
            ColumnDefinition USERNUM = new ColumnDefinition("usernum", DataType.Integer);
            USERNUM.Property = "_usernum";
            USERNUM.IsPrimary = false;
            USERNUM.IsIdentity = false;
            USERNUM.MaxNumKey = 0;
            // Title and description are Char columns of length 255, while tileparams below is a
            // Varchar of length 64000.
            ColumnDefinition TILETITLE = new ColumnDefinition("tiletitle", DataType.Char, 255);
            TILETITLE.Property = "_tiletitle";
            TILETITLE.IsPrimary = false;
            TILETITLE.IsIdentity = false;
            TILETITLE.MaxNumKey = 0;
            ColumnDefinition TILEDESC = new ColumnDefinition("tiledesc", DataType.Char, 255);
            TILEDESC.Property = "_tiledesc";
            TILEDESC.IsPrimary = false;
            TILEDESC.IsIdentity = false;
            TILEDESC.MaxNumKey = 0;
            ColumnDefinition TILEPARAMS = new ColumnDefinition("tileparams", DataType.Varchar, 64000);
            TILEPARAMS.Property = "_tileparams";
            TILEPARAMS.IsPrimary = false;
            TILEPARAMS.IsIdentity = false;
            TILEPARAMS.MaxNumKey = 0;
            ColumnDefinition TILETYPE = new ColumnDefinition("tiletype", DataType.Integer);
            TILETYPE.Property = "_tiletype";
            TILETYPE.IsPrimary = false;
            TILETYPE.IsIdentity = false;
            TILETYPE.MaxNumKey = 0;
            ColumnDefinition TILEROW = new ColumnDefinition("tilerow", DataType.Integer);
            TILEROW.Property = "_tilerow";
            TILEROW.IsPrimary = false;
            TILEROW.IsIdentity = false;
            TILEROW.MaxNumKey = 0;
            ColumnDefinition TILECOL = new ColumnDefinition("tilecol", DataType.Integer);
            TILECOL.Property = "_tilecol";
            TILECOL.IsPrimary = false;
            TILECOL.IsIdentity = false;
            TILECOL.MaxNumKey = 0;
            ColumnDefinition TILECOLOR = new ColumnDefinition("tilecolor", DataType.Integer);
            TILECOLOR.Property = "_tilecolor";
            TILECOLOR.IsPrimary = false;
            TILECOLOR.IsIdentity = false;
            TILECOLOR.MaxNumKey = 0;
            ColumnDefinition FLAGS = new ColumnDefinition("flags", DataType.Integer);
            FLAGS.Property = "_flags";
            FLAGS.IsPrimary = false;
            FLAGS.IsIdentity = false;
            FLAGS.MaxNumKey = 0;
            ColumnDefinition UPDATEDTIME = new ColumnDefinition("updatedtime", DataType.DateTime);
            UPDATEDTIME.Property = "_updatedtime";
            UPDATEDTIME.IsPrimary = false;
            UPDATEDTIME.IsIdentity = false;
            UPDATEDTIME.MaxNumKey = 0;
            // A unique index on tilenum alone, in line with its role as primary key.
            IndexDefinition tilelayoutitems1 = new IndexDefinition("tilelayoutitems1", new ColumnDefinition[] {
                        TILENUM}, DbSpace.Configuration);
            tilelayoutitems1.IsUnique = true;
            // The second index covers usernum first and then tilelayoutnum, and IsUnique is not
            // set on it.
            IndexDefinition tilelayoutitems2 = new IndexDefinition("tilelayoutitems2", new ColumnDefinition[] {
                        USERNUM,
                        TILELAYOUTNUM}, DbSpace.Configuration);
            // The table lives in the Configuration space under the "dranerel" owner, the same as its
            // indexes.
            TableDefinition t = new TableDefinition("tilelayoutitems", new ColumnDefinition[] {
                        TILENUM,
                        TILELAYOUTNUM,
                        USERNUM,
                        TILETITLE,
                        TILEDESC,
                        TILEPARAMS,
                        TILETYPE,
                        TILEROW,
                        TILECOL,
                        TILECOLOR,
                        FLAGS,
                        UPDATEDTIME}, new IndexDefinition[] {
                        tilelayoutitems1,
                        tilelayoutitems2}, DbSpace.Configuration, typeof(tilelayoutitems), "dranerel");
            return t;
        }
        
        /// <summary>
        /// Typed column objects bound to _tableDef, used by the mapping in InitializeColumns. Each
        /// name string here matches a ColumnDefinition name in initTableDef.
        /// </summary>
        public static class Columns
        {
            
            public static readonly IntegerColumn TILENUM = DatabaseColumn.Create<IntegerColumn>("tilenum", _tableDef);
            
            public static readonly IntegerColumn TILELAYOUTNUM = DatabaseColumn.Create<IntegerColumn>("tilelayoutnum", _tableDef);
            
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            
            public static readonly CharColumn TILETITLE = DatabaseColumn.Create<CharColumn>("tiletitle", _tableDef);
            
            public static readonly CharColumn TILEDESC = DatabaseColumn.Create<CharColumn>("tiledesc", _tableDef);
            
            public static readonly VarcharColumn TILEPARAMS = DatabaseColumn.Create<VarcharColumn>("tileparams", _tableDef);
            
            public static readonly IntegerColumn TILETYPE = DatabaseColumn.Create<IntegerColumn>("tiletype", _tableDef);
            
            public static readonly IntegerColumn TILEROW = DatabaseColumn.Create<IntegerColumn>("tilerow", _tableDef);
            
            public static readonly IntegerColumn TILECOL = DatabaseColumn.Create<IntegerColumn>("tilecol", _tableDef);
            
            public static readonly IntegerColumn TILECOLOR = DatabaseColumn.Create<IntegerColumn>("tilecolor", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            public static readonly DateTimeColumn UPDATEDTIME = DatabaseColumn.Create<DateTimeColumn>("updatedtime", _tableDef);
            
            /// <summary>
            /// All lists the twelve columns in the same order as the column array passed to the
            /// TableDefinition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        TILENUM,
                        TILELAYOUTNUM,
                        USERNUM,
                        TILETITLE,
                        TILEDESC,
                        TILEPARAMS,
                        TILETYPE,
                        TILEROW,
                        TILECOL,
                        TILECOLOR,
                        FLAGS,
                        UPDATEDTIME});
        }
        
        /// <summary>
        /// Compile-time string constants for the same twelve names, usable where a constant is
        /// required, such as attribute arguments or switch cases. They are not read from _tableDef,
        /// so they must be kept in step with initTableDef by hand.
        /// </summary>
        public static class ColumnNames
        {
            
            public const string TILENUM = "tilenum";
            
            public const string TILELAYOUTNUM = "tilelayoutnum";
            
            public const string USERNUM = "usernum";
            
            public const string TILETITLE = "tiletitle";
            
            public const string TILEDESC = "tiledesc";
            
            public const string TILEPARAMS = "tileparams";
            
            public const string TILETYPE = "tiletype";
            
            public const string TILEROW = "tilerow";
            
            public const string TILECOL = "tilecol";
            
            public const string TILECOLOR = "tilecolor";
            
            public const string FLAGS = "flags";
            
            public const string UPDATEDTIME = "updatedtime";
        }
    }
}
