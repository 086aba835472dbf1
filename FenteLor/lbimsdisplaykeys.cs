/*
 * Maps rows of the lbimsdisplaykeys table, where each row holds a display-key string and a
 * rectangle (xpos, ypos, width, height) for one item and record pair. initTableDef builds the
 * shared table definition once, during type initialization. GetTableDefinition returns that
 * definition, and the nested Columns class builds typed column objects against it.
 * InitializeColumns binds each backing field to its column by reference for loading and saving,
 * while the property setters pass new values to setFieldIfDifferent with the column name. No key
 * is generated, so callers supply both key parts.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{

    [Serializable]
    public sealed class lbimsdisplaykeys : DataObject
    {
        private long _itemnum;
        private long _recordnum;
        /// <summary>
        /// The display-key string starts from the shared default string rather than null, so an
        /// unset value is stored as that default.
        /// </summary>
        private string _displaykeys = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _xpos;
        private long _ypos;
        private long _width;
        private long _height;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// Every instance returns the same static definition, built once for the type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long itemnum 
        {
            get { return _itemnum; }
            // The string passed to setFieldIfDifferent must match the column name in initTableDef
            // for the change to be recorded against the right column.
            set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        public long recordnum 
        {
            get { return _recordnum; }
            set { base.setFieldIfDifferent(ref _recordnum, value, "recordnum"); }
        }
        public string displaykeys 
        {
            get { return _displaykeys; }
            // The value is passed through unchanged; the 500-character length appears only in the
            // column definition in initTableDef.
            set { base.setFieldIfDifferent(ref _displaykeys, value, "displaykeys"); }
        }
        public long xpos 
        {
            get { return _xpos; }
            set { base.setFieldIfDifferent(ref _xpos, value, "xpos"); }
        }
        public long ypos 
        {
            get { return _ypos; }
            set { base.setFieldIfDifferent(ref _ypos, value, "ypos"); }
        }
        public long width 
        {
            get { return _width; }
            set { base.setFieldIfDifferent(ref _width, value, "width"); }
        }
        public long height 
        {
            get { return _height; }
            set { base.setFieldIfDifferent(ref _height, value, "height"); }
        }

        /// <summary>
        /// One typed column object per table column, each resolved by name against _tableDef; a
        /// name that does not match initTableDef would point at no column.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn RECORDNUM = DatabaseColumn.Create<IntegerColumn>("recordnum", _tableDef);
            public static readonly VarcharColumn DISPLAYKEYS = DatabaseColumn.Create<VarcharColumn>("displaykeys", _tableDef);
            public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
            public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);
            public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width", _tableDef);
            public static readonly IntegerColumn HEIGHT = DatabaseColumn.Create<IntegerColumn>("height", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the fields, the map action and
            /// initTableDef; keep all four in step when adding a column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, RECORDNUM, DISPLAYKEYS, XPOS, YPOS, WIDTH, HEIGHT });
        }

        /// <summary>
        /// Compile-time constants with the same column names, usable where C# requires a constant,
        /// such as case labels or attribute arguments.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string RECORDNUM = "recordnum";
            public const string DISPLAYKEYS = "displaykeys";
            public const string XPOS = "xpos";
            public const string YPOS = "ypos";
            public const string WIDTH = "width";
            public const string HEIGHT = "height";

        }

        /// <summary>
        /// Computed once from the class name, which matches the table name given to TableDefinition
        /// below.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(lbimsdisplaykeys).Name;
                }

                return _tableName;
            }

        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by reference in the order the columns are declared; a field missing
            // here is neither loaded nor saved.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _recordnum, Columns.RECORDNUM);
                objectMapper.MapColumn(ref _displaykeys, Columns.DISPLAYKEYS);
                objectMapper.MapColumn(ref _xpos, Columns.XPOS);
                objectMapper.MapColumn(ref _ypos, Columns.YPOS);
                objectMapper.MapColumn(ref _width, Columns.WIDTH);
                objectMapper.MapColumn(ref _height, Columns.HEIGHT);
            });
        }
        /// <summary>
        /// Left empty because the key is the pair itemnum and recordnum, both marked IsPrimary with
        /// MaxNumKey 0; callers must set both before saving, since no key is generated here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        public lbimsdisplaykeys()
        {
        }

        internal static TableDefinition initTableDef()
        {
            // Each Property string names the backing field exactly, so renaming a field means
            // renaming it here too. Both itemnum and recordnum are IsPrimary, which forms a
            // composite key. For example, item 10 can hold records 1 and 2, but two rows for item
            // 10, record 1 clash.
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("itemnum", DataType.Int) { Property = "_itemnum" , IsPrimary = true , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("recordnum", DataType.Int) { Property = "_recordnum" , IsPrimary = true , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("displaykeys", DataType.Varchar, 500) { Property = "_displaykeys" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("xpos", DataType.Int) { Property = "_xpos" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("ypos", DataType.Int) { Property = "_ypos" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("width", DataType.Int) { Property = "_width" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("height", DataType.Int) { Property = "_height" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
            };

            // The only index covers itemnum alone, which supports fetching all records for one
            // item; uniqueness of the itemnum and recordnum pair comes from the primary key, not
            // from this index.
            IndexDefinition[] indices =
            {
                new IndexDefinition("lbimsdisplaykeys1" , new ColumnDefinition[] { columns[0] }, DbSpace.DataTables)
      ,
            };

            // The table name given here equals the class name, which keeps it in step with
            // TableName; renaming the class without changing this string would split the two.
            return new TableDefinition("lbimsdisplaykeys", columns, indices, DbSpace.DataTables, typeof(lbimsdisplaykeys), "dranerel");
        }
    }
}
