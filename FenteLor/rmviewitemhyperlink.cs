/*
 * Maps one row of the rmviewitemhyperlink table onto a serializable data object. Each row holds a
 * URL together with size, position, browser settings and flags values, keyed by viewitemid. A
 * static table definition is built once by initTableDef, and the column handles, name constants,
 * field mapping and column definitions all list the same eight columns in one order. Unlike the
 * sibling view-item tables, the primary key here is the view item id itself, and the definition
 * declares no index. Key generation is redirected: SetMaxnumKey is empty and
 * UseNonStandardKeyGeneration returns true.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor;
using Meldanix.ADCU;

namespace FenteLor
{
    [Serializable]
    public sealed class rmviewitemhyperlink : DataObject
    {
        /// <summary>
        /// Created once during class initialization and shared by every instance. Reading it from
        /// Columns guarantees that initialization has run before any column handle is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// VIEWITEMURL is a CharColumn, matching DataType.Char in initTableDef. The other seven
        /// columns are IntegerColumn backed by long fields. All refers to all eight handles and so
        /// must stay declared after them.
        /// </summary>
        public static class Columns
        {
            // naming these with all caps to match SQL Server naming, making code more clear
            public static readonly IntegerColumn VIEWITEMID = DatabaseColumn.Create<IntegerColumn>("viewitemid", _tableDef);
            public static readonly CharColumn VIEWITEMURL = DatabaseColumn.Create<CharColumn>("viewitemurl", _tableDef);
            public static readonly IntegerColumn HEIGHT = DatabaseColumn.Create<IntegerColumn>("height", _tableDef);
            public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width", _tableDef);
            public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
            public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);
            public static readonly IntegerColumn BROWSERSETTINGS = DatabaseColumn.Create<IntegerColumn>("browsersettings", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Use All when you wish to select all columns, but do not actually need the 
            /// strong typing of safe object mapping
            /// 
            /// When you wish to specify all columns for the selector, choose All instead.
            /// 
            /// ex:  Selector.From(rmviewitemhyperlink.Tablename);
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                                                                              {
                                                                                  VIEWITEMID, 
                                                                                  VIEWITEMURL,
                                                                                  HEIGHT,
                                                                                  WIDTH,
                                                                                  XPOS,
                                                                                  YPOS,
                                                                                  BROWSERSETTINGS,
                                                                                  FLAGS
                                           }
                                              );
        }

        /// <summary>
        /// String constants that duplicate the column literals used in Columns and initTableDef and
        /// must be kept in step with them.
        /// </summary>
        public static class ColumnNames
        { 
            public const string VIEWITEMID = "viewitemid";
            public const string VIEWITEMURL = "viewitemurl";
            public const string HEIGHT = "height";
            public const string WIDTH = "width";
            public const string XPOS = "xpos";
            public const string YPOS = "ypos";
            public const string BROWSERSETTINGS = "browsersettings";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// This is the primary key column for this table, as set by cd[0].IsPrimary in
        /// initTableDef, so there is no separate id column for the hyperlink row.
        /// </summary>
        private long _viewitemid;
        public long viewitemid
        {
            get { return _viewitemid; }
            set { setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
        }

        /// <summary>
        /// Initialized to the shared default string constant, so an object whose URL is never
        /// assigned still holds that value rather than null.
        /// </summary>
        private string _viewitemurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string viewitemurl
        {
            get { return _viewitemurl; }
            set { setFieldIfDifferent(ref _viewitemurl, value, "viewitemurl"); }
        }

        /// <summary>
        /// Height, width, xpos and ypos are plain long values mapped one-to-one to integer columns.
        /// No range or sign check is applied before they reach setFieldIfDifferent.
        /// </summary>
        private long _height;
        public long height
        {
            get { return _height; }
            set { setFieldIfDifferent(ref _height, value, "height"); }
        }

        private long _width;
        public long width
        {
            get { return _width; }
            set { setFieldIfDifferent(ref _width, value, "width"); }
        }

        private long _xpos;
        public long xpos
        {
            get { return _xpos; }
            set { setFieldIfDifferent(ref _xpos, value, "xpos"); }
        }

        private long _ypos;
        public long ypos
        {
            get { return _ypos; }
            set { setFieldIfDifferent(ref _ypos, value, "ypos"); }
        }

        private long _browsersettings;
        public long browsersettings
        {
            get { return _browsersettings; }
            set { setFieldIfDifferent(ref _browsersettings, value, "browsersettings"); }
        }

        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Caches the class name "rmviewitemhyperlink" on first read. That matches the table name
        /// literal in initTableDef only while the class keeps this name.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(rmviewitemhyperlink).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Binds all eight backing fields by ref to their column handles on this instance, in the
        /// same order as Columns.All and the column definitions.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
                                     {
                                         objectMapper.MapColumn(ref _viewitemid, Columns.VIEWITEMID);
                                         objectMapper.MapColumn(ref _viewitemurl, Columns.VIEWITEMURL);
                                         objectMapper.MapColumn(ref _height, Columns.HEIGHT);
                                         objectMapper.MapColumn(ref _width, Columns.WIDTH);
                                         objectMapper.MapColumn(ref _xpos, Columns.XPOS);
                                         objectMapper.MapColumn(ref _ypos, Columns.YPOS);
                                         objectMapper.MapColumn(ref _browsersettings, Columns.BROWSERSETTINGS);
                                         objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                     }
                );
        }


        /// <summary>
        /// Empty override, so calling it has no effect for this table.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return true; }
        }

        /// <summary>
        /// Fills an eight-entry array in order, with index 0 as the primary key. The array size and
        /// indexes must be updated together when a column is added.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cd = new ColumnDefinition[8];
            cd[0] = new ColumnDefinition("viewitemid", DataType.Integer);
            cd[0].Property = "_viewitemid";
            cd[0].IsPrimary = true;
            cd[0].IsIdentity = false;
            cd[0].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            // Declared as a fixed-length Char column of 255, not a varying string like the frame's
            // sourceurl.
            cd[1] = new ColumnDefinition("viewitemurl", DataType.Char, 255);
            cd[1].Property = "_viewitemurl";
            cd[1].IsPrimary = false;
            cd[1].IsIdentity = false;
            cd[1].MaxNumKey = 0;
            cd[2] = new ColumnDefinition("height", DataType.Integer);
            cd[2].Property = "_height";
            cd[2].IsPrimary = false;
            cd[2].IsIdentity = false;
            cd[2].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[3] = new ColumnDefinition("width", DataType.Integer);
            cd[3].Property = "_width";
            cd[3].IsPrimary = false;
            cd[3].IsIdentity = false;
            cd[3].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[4] = new ColumnDefinition("xpos", DataType.Integer);
            cd[4].Property = "_xpos";
            cd[4].IsPrimary = false;
            cd[4].IsIdentity = false;
            cd[4].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[5] = new ColumnDefinition("ypos", DataType.Integer);
            cd[5].Property = "_ypos";
            cd[5].IsPrimary = false;
            cd[5].IsIdentity = false;
            cd[5].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[6] = new ColumnDefinition("browsersettings", DataType.Integer);
            cd[6].Property = "_browsersettings";
            cd[6].IsPrimary = false;
            cd[6].IsIdentity = false;
            cd[6].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            cd[7] = new ColumnDefinition("flags", DataType.Integer);
            cd[7].Property = "_flags";
            cd[7].IsPrimary = false;
            cd[7].IsIdentity = false;
            cd[7].MaxNumKey = 0;  // table member property type is long[/INTEGER not bigint]
            // A zero-length array: the definition passes an empty index list, so no index, not
            // even one on the primary key, is declared here.
            IndexDefinition[] ids = new IndexDefinition[0];
            return new TableDefinition("rmviewitemhyperlink", cd, ids, DbSpace.System, typeof(rmviewitemhyperlink), "dranerel");
        }

    }
}
