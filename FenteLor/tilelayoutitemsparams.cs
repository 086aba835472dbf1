/*
 * Maps rows of the tilelayoutitemsparams table to objects through the DataObject base. The static
 * TableDefinition from initTableDef describes five integer and character columns and two indexes.
 * The nested Columns class builds typed column handles from that definition, and InitializeColumns
 * binds those handles to the private fields by ref. Property setters report changes by column
 * name, so every copy of a name string must match. No member here fills in a key, so callers set
 * every value before insert.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    /// <summary>
    /// Named parameters attached to a tile. The table has no primary key and both of its indexes
    /// allow duplicates, so the database does not prevent repeated name/value rows.
    /// </summary>
    [Serializable()]
    public sealed class tilelayoutitemsparams : DataObject
    {
        
        /// <summary>
        /// Built once per type, on first use. The static initializers in Columns read this field,
        /// so initTableDef must not refer to Columns, or the handles would be created against a
        /// null definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Starts at 0 and stays 0 unless a caller sets it, because nothing in this class assigns
        /// it.
        /// </summary>
        private long _tilegroupitemnum;
        
        /// <summary>
        /// Both string fields start at the shared default string rather than null, so a parameter
        /// row that was never filled in still reads as that default.
        /// </summary>
        private string _tilelayoutparamname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _tilelayoutparamvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Stays 0 unless set by a caller.
        /// </summary>
        private long _obblobnum;
        
        private long _tilenum;
        
        /// <summary>
        /// Null until TableName is first read. After that it holds the class name.
        /// </summary>
        private static string _tableName = null;
        
        /// <summary>
        /// Returns the one static definition, so every instance shares the same column and index
        /// layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long tilegroupitemnum
        {
            get
            {
                return this._tilegroupitemnum;
            }
            set
            {
                // Passes the column name so that only real changes are recorded. The string must
                // match the name in initTableDef.
                this.setFieldIfDifferent(ref this._tilegroupitemnum, value, "tilegroupitemnum");
            }
        }
        
        public string tilelayoutparamname
        {
            get
            {
                return this._tilelayoutparamname;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tilelayoutparamname, value, "tilelayoutparamname");
            }
        }
        
        public string tilelayoutparamvalue
        {
            get
            {
                return this._tilelayoutparamvalue;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tilelayoutparamvalue, value, "tilelayoutparamvalue");
            }
        }
        
        public long obblobnum
        {
            get
            {
                return this._obblobnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._obblobnum, value, "obblobnum");
            }
        }
        
        public long tilenum
        {
            get
            {
                return this._tilenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._tilenum, value, "tilenum");
            }
        }

        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    // Cached from the class name. Renaming the class changes this value but not
                    // the table name in initTableDef.
                    _tableName = typeof(tilelayoutitemsparams).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each field to its column. Keep this list in step with initTableDef when adding
            // columns.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Fields are mapped in the same order as the columns in initTableDef and
                // Columns.All.
                objectMapper.MapColumn(ref _tilegroupitemnum, Columns.TILEGROUPITEMNUM);
                objectMapper.MapColumn(ref _tilelayoutparamname, Columns.TILELAYOUTPARAMNAME);
                objectMapper.MapColumn(ref _tilelayoutparamvalue, Columns.TILELAYOUTPARAMVALUE);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _tilenum, Columns.TILENUM);
            });
        }
        
        /// <summary>
        /// Empty, so no key is generated for this table. Tilegroupitemnum and tilenum must be
        /// supplied by the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Always false. With SetMaxnumKey empty and every MaxNumKey at 0, nothing in this class
        /// produces a key value.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // A plain integer that is neither primary nor identity, so the database does not
            // number it either.
            ColumnDefinition TILEGROUPITEMNUM = new ColumnDefinition("tilegroupitemnum", DataType.Integer);
            TILEGROUPITEMNUM.Property = "_tilegroupitemnum";
            TILEGROUPITEMNUM.IsPrimary = false;
            TILEGROUPITEMNUM.IsIdentity = false;
            TILEGROUPITEMNUM.MaxNumKey = 0;
            // Parameter names are limited to 30 characters and values to 255. Anything longer does
            // not fit these columns.
            ColumnDefinition TILELAYOUTPARAMNAME = new ColumnDefinition("tilelayoutparamname", DataType.Char, 30);
            TILELAYOUTPARAMNAME.Property = "_tilelayoutparamname";
            TILELAYOUTPARAMNAME.IsPrimary = false;
            TILELAYOUTPARAMNAME.IsIdentity = false;
            TILELAYOUTPARAMNAME.MaxNumKey = 0;
            // The value is a fixed 255-character column. Longer text needs another column, such as
            // one holding a number like obblobnum.
            ColumnDefinition TILELAYOUTPARAMVALUE = new ColumnDefinition("tilelayoutparamvalue", DataType.Char, 255);
            TILELAYOUTPARAMVALUE.Property = "_tilelayoutparamvalue";
            TILELAYOUTPARAMVALUE.IsPrimary = false;
            TILELAYOUTPARAMVALUE.IsIdentity = false;
            TILELAYOUTPARAMVALUE.MaxNumKey = 0;
            // Holds a number under the same column name as the chunk table's key. The shown code
            // does not enforce any link between the two tables.
            ColumnDefinition OBBLOBNUM = new ColumnDefinition("obblobnum", DataType.Integer);
            OBBLOBNUM.Property = "_obblobnum";
            OBBLOBNUM.IsPrimary = false;
            OBBLOBNUM.IsIdentity = false;
            OBBLOBNUM.MaxNumKey = 0;
            // Shares its column name with the tile table's primary key, but here it is an ordinary
            // non-primary integer. The shown code does not check that a matching tile exists.
            ColumnDefinition TILENUM = new ColumnDefinition("tilenum", DataType.Integer);
            TILENUM.Property = "_tilenum";
            TILENUM.IsPrimary = false;
            TILENUM.IsIdentity = false;
            TILENUM.MaxNumKey = 0;
            // Not unique, so more than one row may carry the same tilegroupitemnum.
            IndexDefinition tilelayoutitemsparams1 = new IndexDefinition("tilelayoutitemsparams1", new ColumnDefinition[] {
                        TILEGROUPITEMNUM}, DbSpace.Configuration);
            // Supports fetching every parameter of one tile by tilenum. Many rows per tile are
            // allowed.
            IndexDefinition tilelayoutitemsparams2 = new IndexDefinition("tilelayoutitemsparams2", new ColumnDefinition[] {
                        TILENUM}, DbSpace.Configuration);
            // The column order given here is the table order, and Columns.All repeats it. The
            // table is placed in the Configuration space, the same as both of its indexes.
            return new TableDefinition("tilelayoutitemsparams", new ColumnDefinition[] {
                        TILEGROUPITEMNUM,
                        TILELAYOUTPARAMNAME,
                        TILELAYOUTPARAMVALUE,
                        OBBLOBNUM,
                        TILENUM}, new IndexDefinition[] {
                        tilelayoutitemsparams1,
                        tilelayoutitemsparams2}, DbSpace.Configuration, typeof(tilelayoutitemsparams), "dranerel");
        }
        
        public static class Columns
        {
            
            /// <summary>
            /// Each handle is looked up by name in _tableDef, so the string must equal a
            /// ColumnDefinition name. The generic type matches that column's DataType: Integer maps
            /// to IntegerColumn and Char to CharColumn.
            /// </summary>
            public static readonly IntegerColumn TILEGROUPITEMNUM = DatabaseColumn.Create<IntegerColumn>("tilegroupitemnum", _tableDef);
            
            public static readonly CharColumn TILELAYOUTPARAMNAME = DatabaseColumn.Create<CharColumn>("tilelayoutparamname", _tableDef);
            
            public static readonly CharColumn TILELAYOUTPARAMVALUE = DatabaseColumn.Create<CharColumn>("tilelayoutparamvalue", _tableDef);
            
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            
            public static readonly IntegerColumn TILENUM = DatabaseColumn.Create<IntegerColumn>("tilenum", _tableDef);
            
            /// <summary>
            /// Covers all five columns in table order, for whole-row selects.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        TILEGROUPITEMNUM,
                        TILELAYOUTPARAMNAME,
                        TILELAYOUTPARAMVALUE,
                        OBBLOBNUM,
                        TILENUM});
        }
        
        public static class ColumnNames
        {
            
            /// <summary>
            /// These constants repeat the strings used in initTableDef, Columns and the property
            /// setters. Renaming a column means changing every one of these places.
            /// </summary>
            public const string TILEGROUPITEMNUM = "tilegroupitemnum";
            
            public const string TILELAYOUTPARAMNAME = "tilelayoutparamname";
            
            public const string TILELAYOUTPARAMVALUE = "tilelayoutparamvalue";
            
            public const string OBBLOBNUM = "obblobnum";
            
            public const string TILENUM = "tilenum";
        }
    }
}
