/*
 * Maps one row of the userenvscreen table onto a serializable Meldanix data object with nineteen
 * fields: four text columns held as string and fifteen integer columns held as long. initTableDef
 * builds the table definition once per type, and every instance shares it. GetTableDefinition
 * hands that definition to the base class, and the nested Columns class builds its column objects
 * from it. Property setters pass changes through setFieldIfDifferent, keyed by the ColumnNames
 * constants, while InitializeColumns registers a map action that binds each private field by
 * reference to its Columns entry. No column is a primary or generated key, so SetMaxnumKey does
 * nothing.
 */
using System;
namespace FenteLor
{
    ///<summary>Represents the userenvscreen data object</summary>
    [Serializable]
    public sealed class userenvscreen : Meldanix.Data.DataObject
    {
        /// <summary>The underlying table's metadata</summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

         ///<summary>Member function for GetTableDefinition</summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            // Returns the single static instance built by initTableDef when the type was
            // initialized, so every userenvscreen object shares one metadata object rather than
            // building its own.
            return _tableDef;
        }

        /// <summary>Member variable for envscrname</summary>
        private string _envscrname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Text column sized to 100 characters in initTableDef; the backing field starts at the
        /// shared default string constant from FenteLor.Common.Default, so a new object holds that
        /// value until a value is set or mapped in.
        /// </summary>
        public string envscrname
        {
            get { return _envscrname; }
            // The third argument must equal the column name used in initTableDef and Columns;
            // ColumnNames.ENVSCRNAME is the text envscrname, which matches both.
            set { setFieldIfDifferent(ref _envscrname, value, ColumnNames.ENVSCRNAME); }
        }

        /// <summary>Member variable for envscrnum</summary>
        private long _envscrnum;
        /// <summary>
        /// Integer column in the definition, held here as a long like every other integer column in
        /// this class.
        /// </summary>
        public long envscrnum
        {
            get { return _envscrnum; }
            set { setFieldIfDifferent(ref _envscrnum, value, ColumnNames.ENVSCRNUM); }
        }

        /// <summary>Member variable for itemnum</summary>
        private long _itemnum;
        /// <summary>
        /// Third and last column of index userenvscreen2, after envscrname and usernum.
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
        }

        /// <summary>Member variable for linenum</summary>
        private long _linenum;
        public long linenum
        {
            get { return _linenum; }
            // Same setter pattern as the rest of the class: the backing field by ref, the new
            // value, and the ColumnNames constant for this column.
            set { setFieldIfDifferent(ref _linenum, value, ColumnNames.LINENUM); }
        }

        /// <summary>Member variable for pagenum</summary>
        private long _pagenum;
        public long pagenum
        {
            get { return _pagenum; }
            set { setFieldIfDifferent(ref _pagenum, value, ColumnNames.PAGENUM); }
        }

        /// <summary>Member variable for query1</summary>
        private string _query1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Text column sized to 250 characters, the same length given to query2 and wincaption in
        /// initTableDef.
        /// </summary>
        public string query1
        {
            get { return _query1; }
            set { setFieldIfDifferent(ref _query1, value, ColumnNames.QUERY1); }
        }

        /// <summary>Member variable for query2</summary>
        private string _query2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string query2
        {
            get { return _query2; }
            set { setFieldIfDifferent(ref _query2, value, ColumnNames.QUERY2); }
        }

        /// <summary>Member variable for usernum</summary>
        private long _usernum;
        /// <summary>
        /// Indexed on its own by userenvscreen1 and as the middle column of userenvscreen2.
        /// </summary>
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
        }

        /// <summary>Member variable for wincaption</summary>
        private string _wincaption = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Text column of 250 characters; like the other string fields, it starts at the shared
        /// default string rather than being left unset.
        /// </summary>
        public string wincaption
        {
            get { return _wincaption; }
            set { setFieldIfDifferent(ref _wincaption, value, ColumnNames.WINCAPTION); }
        }

        /// <summary>Member variable for winflags1</summary>
        private long _winflags1;
        public long winflags1
        {
            get { return _winflags1; }
            set { setFieldIfDifferent(ref _winflags1, value, ColumnNames.WINFLAGS1); }
        }

        /// <summary>Member variable for winflags2</summary>
        private long _winflags2;
        public long winflags2
        {
            get { return _winflags2; }
            set { setFieldIfDifferent(ref _winflags2, value, ColumnNames.WINFLAGS2); }
        }

        /// <summary>Member variable for winmodex</summary>
        private long _winmodex;
        public long winmodex
        {
            get { return _winmodex; }
            set { setFieldIfDifferent(ref _winmodex, value, ColumnNames.WINMODEX); }
        }

        /// <summary>Member variable for winmodey</summary>
        private long _winmodey;
        public long winmodey
        {
            get { return _winmodey; }
            set { setFieldIfDifferent(ref _winmodey, value, ColumnNames.WINMODEY); }
        }

        /// <summary>Member variable for winstatus</summary>
        private long _winstatus;
        public long winstatus
        {
            get { return _winstatus; }
            set { setFieldIfDifferent(ref _winstatus, value, ColumnNames.WINSTATUS); }
        }

        /// <summary>Member variable for wintype</summary>
        private long _wintype;
        public long wintype
        {
            get { return _wintype; }
            set { setFieldIfDifferent(ref _wintype, value, ColumnNames.WINTYPE); }
        }

        /// <summary>Member variable for xlen</summary>
        private long _xlen;
        public long xlen
        {
            get { return _xlen; }
            set { setFieldIfDifferent(ref _xlen, value, ColumnNames.XLEN); }
        }

        /// <summary>Member variable for xpos</summary>
        private long _xpos;
        public long xpos
        {
            get { return _xpos; }
            set { setFieldIfDifferent(ref _xpos, value, ColumnNames.XPOS); }
        }

        /// <summary>Member variable for ylen</summary>
        private long _ylen;
        public long ylen
        {
            get { return _ylen; }
            set { setFieldIfDifferent(ref _ylen, value, ColumnNames.YLEN); }
        }

        /// <summary>Member variable for ypos</summary>
        private long _ypos;
        public long ypos
        {
            get { return _ypos; }
            set { setFieldIfDifferent(ref _ypos, value, ColumnNames.YPOS); }
        }

        /// <summary>Member variable for TableName</summary>
        private static string _tableName = null;
        /// <summary>the name of the table userenvscreen</summary>
        public static string TableName
        {
            get
            {
                // Fills the cached name on first read. typeof(userenvscreen).Name gives
                // "userenvscreen", the same text passed as the table name in initTableDef, so
                // renaming the class would make the two differ.
                if (_tableName == null)
                {
                    _tableName = typeof(userenvscreen).Name;
                }
                
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate with the builder instead of copying values now; the delegate
        /// captures this instance, and each MapColumn call gets the backing field by ref, so the
        /// mapper reads or writes the field directly and bypasses the property setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper) {
                 // Follows the order of initTableDef's column array; each of the 19 columns
                 // appears once, and a column left out here would have no field bound to it.
                 objectMapper.MapColumn(ref _envscrname, Columns.ENVSCRNAME);             
                 objectMapper.MapColumn(ref _envscrnum, Columns.ENVSCRNUM);
                 objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                 objectMapper.MapColumn(ref _linenum, Columns.LINENUM);
                 objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);             
                 objectMapper.MapColumn(ref _query1, Columns.QUERY1);             
                 objectMapper.MapColumn(ref _query2, Columns.QUERY2);
                 objectMapper.MapColumn(ref _usernum, Columns.USERNUM);             
                 objectMapper.MapColumn(ref _wincaption, Columns.WINCAPTION);
                 objectMapper.MapColumn(ref _winflags1, Columns.WINFLAGS1);
                 objectMapper.MapColumn(ref _winflags2, Columns.WINFLAGS2);
                 objectMapper.MapColumn(ref _winmodex, Columns.WINMODEX);
                 objectMapper.MapColumn(ref _winmodey, Columns.WINMODEY);
                 objectMapper.MapColumn(ref _winstatus, Columns.WINSTATUS);
                 objectMapper.MapColumn(ref _wintype, Columns.WINTYPE);
                 objectMapper.MapColumn(ref _xlen, Columns.XLEN);
                 objectMapper.MapColumn(ref _xpos, Columns.XPOS);
                 objectMapper.MapColumn(ref _ylen, Columns.YLEN);
                 objectMapper.MapColumn(ref _ypos, Columns.YPOS);             
            });
        }

        /// <summary>
        /// Typed column objects built from the shared _tableDef. Because Columns is a separate
        /// class, its static initializer runs on first use and reads _tableDef after the outer
        /// initializer has set it, provided initTableDef itself never touches Columns.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// CharColumn is used for the text columns and IntegerColumn for the integer ones,
            /// matching the DataType each name has in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ENVSCRNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("envscrname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ENVSCRNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("envscrnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn LINENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("linenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pagenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn QUERY1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("query1", _tableDef);
            public static readonly Meldanix.Data.CharColumn QUERY2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("query2", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.CharColumn WINCAPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("wincaption", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WINFLAGS1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("winflags1", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WINFLAGS2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("winflags2", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WINMODEX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("winmodex", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WINMODEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("winmodey", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WINSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("winstatus", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WINTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wintype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn XLEN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("xlen", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn XPOS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("xpos", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn YLEN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ylen", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn YPOS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ypos", _tableDef);

            /// <summary>
            /// Lists the 19 columns in the same order as the array in initTableDef; a new column
            /// must be added here as well as to the field, the property, the map action and the
            /// definition.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {ENVSCRNAME, ENVSCRNUM, ITEMNUM, LINENUM, PAGENUM, QUERY1, QUERY2, USERNUM, WINCAPTION, WINFLAGS1, WINFLAGS2, WINMODEX, WINMODEY, WINSTATUS, WINTYPE, XLEN, XPOS, YLEN, YPOS});
        }

        /// <summary>
        /// Plain const strings for the setters; being const, they are compiled into the code that
        /// uses them, and each must equal the matching column name in initTableDef.
        /// </summary>
        public static class ColumnNames {
            public const string ENVSCRNAME = "envscrname";
            public const string ENVSCRNUM = "envscrnum";
            public const string ITEMNUM = "itemnum";
            public const string LINENUM = "linenum";
            public const string PAGENUM = "pagenum";
            public const string QUERY1 = "query1";
            public const string QUERY2 = "query2";
            public const string USERNUM = "usernum";
            public const string WINCAPTION = "wincaption";
            public const string WINFLAGS1 = "winflags1";
            public const string WINFLAGS2 = "winflags2";
            public const string WINMODEX = "winmodex";
            public const string WINMODEY = "winmodey";
            public const string WINSTATUS = "winstatus";
            public const string WINTYPE = "wintype";
            public const string XLEN = "xlen";
            public const string XPOS = "xpos";
            public const string YLEN = "ylen";
            public const string YPOS = "ypos";
        }

        ///<summary>Sets the MaxnumKey field if necessary. NOOP</summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // Every column has IsPrimary false and MaxNumKey 0, so this table has no key to
            // generate.
            return;
        }

        ///<summary>Member function for UseNonStandardKeyGeneration</summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Runs once, from the static initializer of _tableDef. Each ColumnDefinition gives the
        /// database column name, its type (Char with a length, or Integer), the private field it
        /// maps to by name through Property, and its key flags; here every column is non-primary
        /// and non-identity, with MaxNumKey 0.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // The array length must equal the number of slots filled below: 19 slots, indexes 0 to
            // 18, each set once.
            Meldanix.Data.ColumnDefinition[] _columns = new Meldanix.Data.ColumnDefinition[19];
            // Property holds the backing field's name as text, so this string and the field name
            // must be kept equal when either one is renamed.
            _columns[0] = new Meldanix.Data.ColumnDefinition("envscrname", Meldanix.Data.DataType.Char, 100); _columns[0].Property = "_envscrname"; _columns[0].IsPrimary = false; _columns[0].IsIdentity = false; _columns[0].MaxNumKey = 0;
            _columns[1] = new Meldanix.Data.ColumnDefinition("envscrnum", Meldanix.Data.DataType.Integer); _columns[1].Property = "_envscrnum"; _columns[1].IsPrimary = false; _columns[1].IsIdentity = false; _columns[1].MaxNumKey = 0;
            _columns[2] = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer); _columns[2].Property = "_itemnum"; _columns[2].IsPrimary = false; _columns[2].IsIdentity = false; _columns[2].MaxNumKey = 0;
            _columns[3] = new Meldanix.Data.ColumnDefinition("linenum", Meldanix.Data.DataType.Integer); _columns[3].Property = "_linenum"; _columns[3].IsPrimary = false; _columns[3].IsIdentity = false; _columns[3].MaxNumKey = 0;
            _columns[4] = new Meldanix.Data.ColumnDefinition("pagenum", Meldanix.Data.DataType.Integer); _columns[4].Property = "_pagenum"; _columns[4].IsPrimary = false; _columns[4].IsIdentity = false; _columns[4].MaxNumKey = 0;
            _columns[5] = new Meldanix.Data.ColumnDefinition("query1", Meldanix.Data.DataType.Char, 250); _columns[5].Property = "_query1"; _columns[5].IsPrimary = false; _columns[5].IsIdentity = false; _columns[5].MaxNumKey = 0;
            _columns[6] = new Meldanix.Data.ColumnDefinition("query2", Meldanix.Data.DataType.Char, 250); _columns[6].Property = "_query2"; _columns[6].IsPrimary = false; _columns[6].IsIdentity = false; _columns[6].MaxNumKey = 0;
            _columns[7] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer); _columns[7].Property = "_usernum"; _columns[7].IsPrimary = false; _columns[7].IsIdentity = false; _columns[7].MaxNumKey = 0;
            _columns[8] = new Meldanix.Data.ColumnDefinition("wincaption", Meldanix.Data.DataType.Char, 250); _columns[8].Property = "_wincaption"; _columns[8].IsPrimary = false; _columns[8].IsIdentity = false; _columns[8].MaxNumKey = 0;
            _columns[9] = new Meldanix.Data.ColumnDefinition("winflags1", Meldanix.Data.DataType.Integer); _columns[9].Property = "_winflags1"; _columns[9].IsPrimary = false; _columns[9].IsIdentity = false; _columns[9].MaxNumKey = 0;
            _columns[10] = new Meldanix.Data.ColumnDefinition("winflags2", Meldanix.Data.DataType.Integer); _columns[10].Property = "_winflags2"; _columns[10].IsPrimary = false; _columns[10].IsIdentity = false; _columns[10].MaxNumKey = 0;
            _columns[11] = new Meldanix.Data.ColumnDefinition("winmodex", Meldanix.Data.DataType.Integer); _columns[11].Property = "_winmodex"; _columns[11].IsPrimary = false; _columns[11].IsIdentity = false; _columns[11].MaxNumKey = 0;
            _columns[12] = new Meldanix.Data.ColumnDefinition("winmodey", Meldanix.Data.DataType.Integer); _columns[12].Property = "_winmodey"; _columns[12].IsPrimary = false; _columns[12].IsIdentity = false; _columns[12].MaxNumKey = 0;
            _columns[13] = new Meldanix.Data.ColumnDefinition("winstatus", Meldanix.Data.DataType.Integer); _columns[13].Property = "_winstatus"; _columns[13].IsPrimary = false; _columns[13].IsIdentity = false; _columns[13].MaxNumKey = 0;
            _columns[14] = new Meldanix.Data.ColumnDefinition("wintype", Meldanix.Data.DataType.Integer); _columns[14].Property = "_wintype"; _columns[14].IsPrimary = false; _columns[14].IsIdentity = false; _columns[14].MaxNumKey = 0;
            _columns[15] = new Meldanix.Data.ColumnDefinition("xlen", Meldanix.Data.DataType.Integer); _columns[15].Property = "_xlen"; _columns[15].IsPrimary = false; _columns[15].IsIdentity = false; _columns[15].MaxNumKey = 0;
            _columns[16] = new Meldanix.Data.ColumnDefinition("xpos", Meldanix.Data.DataType.Integer); _columns[16].Property = "_xpos"; _columns[16].IsPrimary = false; _columns[16].IsIdentity = false; _columns[16].MaxNumKey = 0;
            _columns[17] = new Meldanix.Data.ColumnDefinition("ylen", Meldanix.Data.DataType.Integer); _columns[17].Property = "_ylen"; _columns[17].IsPrimary = false; _columns[17].IsIdentity = false; _columns[17].MaxNumKey = 0;
            _columns[18] = new Meldanix.Data.ColumnDefinition("ypos", Meldanix.Data.DataType.Integer); _columns[18].Property = "_ypos"; _columns[18].IsPrimary = false; _columns[18].IsIdentity = false; _columns[18].MaxNumKey = 0;

            // Indexes refer to columns by array slot, not by name: slot 7 is usernum, slot 0 is
            // envscrname and slot 2 is itemnum, so reordering _columns changes which columns the
            // indexes cover.
            Meldanix.Data.IndexDefinition[] _indexes = new Meldanix.Data.IndexDefinition[2];
            // userenvscreen1 covers usernum alone, and userenvscreen2 covers envscrname, usernum
            // and itemnum in that order; neither sets IsUnique.
            _indexes[0] = new Meldanix.Data.IndexDefinition("userenvscreen1", new Meldanix.Data.ColumnDefinition[] {_columns[7]}, Meldanix.Data.DbSpace.Default);             
            _indexes[1] = new Meldanix.Data.IndexDefinition("userenvscreen2", new Meldanix.Data.ColumnDefinition[] {_columns[0], _columns[7], _columns[2]}, Meldanix.Data.DbSpace.Default);             

            // Passes the table name, columns, indexes, storage space, the mapped type and a final
            // string argument; the table name here must match what TableName returns.
            return new Meldanix.Data.TableDefinition("userenvscreen", _columns, _indexes, Meldanix.Data.DbSpace.Default, typeof(userenvscreen), "dranerel");
        }

        /// <summary>
        /// Every field keeps its declared initial value, so each long column starts at 0 and each
        /// string column at the shared default string.
        /// </summary>
        public userenvscreen():base() {
        }
    }
}
