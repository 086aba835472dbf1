/*
 * Maps one row of the trmfield table onto a DataObject with twenty-one fields: sixteen integers
 * and five fixed-width character columns. The static definition built by initTableDef is the one
 * schema source. The Columns handles are created against it by name, GetTableDefinition returns
 * it, and the map action in InitializeColumns binds each backing field to its handle. Property
 * setters send every write to the base class together with the column name, while the map action
 * reaches the fields by reference and so skips the setters. SetMaxnumKey fills a zero primary key
 * from a generator tied to the data source.
 */
namespace FenteLor
{
    using System;
    using System.IO;
    
    using Meldanix.Data;
    using Meldanix.Data.Oracle;
    using Meldanix.Data.SqlServer;
    
    /// <summary>
    /// Sealed, so no subclass can change the key handling or the column mapping below.
    /// </summary>
    [System.Serializable]
    public sealed class trmfield : DataObject
    {
        /// <summary>
        /// Typed column handles for building queries against this table. Each one is created by
        /// looking its name up in _tableDef, so every string here has to equal a name given in
        /// initTableDef. Reading _tableDef from this nested class runs trmfield's static
        /// initialization first, so the definition exists before any handle is created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn TRMFIELDNUM = DatabaseColumn.Create<IntegerColumn>("trmfieldnum", _tableDef);
            public static readonly IntegerColumn FIELDCMDNUM = DatabaseColumn.Create<IntegerColumn>("fieldcmdnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn LENGTH = DatabaseColumn.Create<IntegerColumn>("length", _tableDef);
            public static readonly IntegerColumn HEIGHT = DatabaseColumn.Create<IntegerColumn>("height", _tableDef);
            public static readonly IntegerColumn TW_XPOS = DatabaseColumn.Create<IntegerColumn>("tw_xpos", _tableDef);
            public static readonly IntegerColumn TW_YPOS = DatabaseColumn.Create<IntegerColumn>("tw_ypos", _tableDef);
            public static readonly IntegerColumn EXTERNALDATAFLAG = DatabaseColumn.Create<IntegerColumn>("externaldataflag", _tableDef);
            public static readonly CharColumn EXTERNALDATAFORM = DatabaseColumn.Create<CharColumn>("externaldataform", _tableDef);
            public static readonly CharColumn DECSYMBOL = DatabaseColumn.Create<CharColumn>("decsymbol", _tableDef);
            public static readonly CharColumn GRPSYMBOL = DatabaseColumn.Create<CharColumn>("grpsymbol", _tableDef);
            public static readonly CharColumn CURRSYMBOL = DatabaseColumn.Create<CharColumn>("currsymbol", _tableDef);
            public static readonly IntegerColumn CURRMASK = DatabaseColumn.Create<IntegerColumn>("currmask", _tableDef);
            public static readonly IntegerColumn GRPDIGITS = DatabaseColumn.Create<IntegerColumn>("grpdigits", _tableDef);
            public static readonly IntegerColumn DECPLACES = DatabaseColumn.Create<IntegerColumn>("decplaces", _tableDef);
            public static readonly IntegerColumn DATEFORMAT = DatabaseColumn.Create<IntegerColumn>("dateformat", _tableDef);
            public static readonly IntegerColumn DATESEPARATOR = DatabaseColumn.Create<IntegerColumn>("dateseparator", _tableDef);
            public static readonly IntegerColumn ONESPACE = DatabaseColumn.Create<IntegerColumn>("onespace", _tableDef);
            public static readonly CharColumn STRIPP = DatabaseColumn.Create<CharColumn>("stripp", _tableDef);
            public static readonly IntegerColumn XREFTYPEFLAG = DatabaseColumn.Create<IntegerColumn>("xreftypeflag", _tableDef);
            public static readonly IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>("currencyformatnum", _tableDef);
            /// <summary>
            /// Holds all twenty-one handles in the same order as the column array in initTableDef,
            /// for calls that need every column at once.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(TRMFIELDNUM, FIELDCMDNUM, KEYTYPENUM, LENGTH, HEIGHT, TW_XPOS, TW_YPOS, EXTERNALDATAFLAG, EXTERNALDATAFORM, DECSYMBOL, GRPSYMBOL, CURRSYMBOL, CURRMASK, GRPDIGITS, DECPLACES, DATEFORMAT, DATESEPARATOR, ONESPACE, STRIPP, XREFTYPEFLAG, CURRENCYFORMATNUM);
        }

        /// <summary>
        /// The same names as compile-time constants, which the property setters pass to the base
        /// class. These strings also appear in Columns and initTableDef, so renaming a column means
        /// changing it in all three places and in the matching MapColumn call.
        /// </summary>
        public static class ColumnNames
        {
            public const string TRMFIELDNUM = "trmfieldnum";
            public const string FIELDCMDNUM = "fieldcmdnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string LENGTH = "length";
            public const string HEIGHT = "height";
            public const string TW_XPOS = "tw_xpos";
            public const string TW_YPOS = "tw_ypos";
            public const string EXTERNALDATAFLAG = "externaldataflag";
            public const string EXTERNALDATAFORM = "externaldataform";
            public const string DECSYMBOL = "decsymbol";
            public const string GRPSYMBOL = "grpsymbol";
            public const string CURRSYMBOL = "currsymbol";
            public const string CURRMASK = "currmask";
            public const string GRPDIGITS = "grpdigits";
            public const string DECPLACES = "decplaces";
            public const string DATEFORMAT = "dateformat";
            public const string DATESEPARATOR = "dateseparator";
            public const string ONESPACE = "onespace";
            public const string STRIPP = "stripp";
            public const string XREFTYPEFLAG = "xreftypeflag";
            public const string CURRENCYFORMATNUM = "currencyformatnum";
        }
        /// <summary>
        /// Primary key. Zero means no key has been assigned yet, and SetMaxnumKey tests for exactly
        /// that value.
        /// </summary>
        private long _trmfieldnum;
        private long _fieldcmdnum;
        private long _keytypenum;
        private long _length;
        private long _height;
        private long _tw_xpos;
        private long _tw_ypos;
        private long _externaldataflag;
        /// <summary>
        /// Every string field starts at the shared default string instead of null. A new object
        /// holds that value until a setter or the map action replaces it.
        /// </summary>
        private string _externaldataform = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _decsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _grpsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _currsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _currmask;
        private long _grpdigits;
        private long _decplaces;
        private long _dateformat;
        private long _dateseparator;
        private long _onespace;
        private string _stripp = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _xreftypeflag;
        private long _currencyformatnum;
        /// <summary>
        /// Cache for TableName. It stays null until the first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Hands the base class the shared static definition, so every instance returns the same
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Every property follows this pattern. The getter returns the backing field directly. The
        /// setter passes the field by reference, the new value and its ColumnNames constant to
        /// setFieldIfDifferent in the base class, which does the assignment.
        /// </summary>
        public long trmfieldnum
        {
            get
            {
                return _trmfieldnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _trmfieldnum, value, ColumnNames.TRMFIELDNUM);
            }
        }

        public long fieldcmdnum
        {
            get
            {
                return _fieldcmdnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _fieldcmdnum, value, ColumnNames.FIELDCMDNUM);
            }
        }

        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _keytypenum, value, ColumnNames.KEYTYPENUM);
            }
        }

        public long length
        {
            get
            {
                return _length;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _length, value, ColumnNames.LENGTH);
            }
        }

        public long height
        {
            get
            {
                return _height;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _height, value, ColumnNames.HEIGHT);
            }
        }

        public long tw_xpos
        {
            get
            {
                return _tw_xpos;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _tw_xpos, value, ColumnNames.TW_XPOS);
            }
        }

        public long tw_ypos
        {
            get
            {
                return _tw_ypos;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _tw_ypos, value, ColumnNames.TW_YPOS);
            }
        }

        public long externaldataflag
        {
            get
            {
                return _externaldataflag;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _externaldataflag, value, ColumnNames.EXTERNALDATAFLAG);
            }
        }

        /// <summary>
        /// Stored in a character column of width 250 (see initTableDef). This property does not
        /// check the length itself.
        /// </summary>
        public string externaldataform
        {
            get
            {
                return _externaldataform;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _externaldataform, value, ColumnNames.EXTERNALDATAFORM);
            }
        }

        /// <summary>
        /// Width 4, the same as grpsymbol. currsymbol allows 6.
        /// </summary>
        public string decsymbol
        {
            get
            {
                return _decsymbol;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _decsymbol, value, ColumnNames.DECSYMBOL);
            }
        }

        public string grpsymbol
        {
            get
            {
                return _grpsymbol;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _grpsymbol, value, ColumnNames.GRPSYMBOL);
            }
        }

        public string currsymbol
        {
            get
            {
                return _currsymbol;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _currsymbol, value, ColumnNames.CURRSYMBOL);
            }
        }

        public long currmask
        {
            get
            {
                return _currmask;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _currmask, value, ColumnNames.CURRMASK);
            }
        }

        public long grpdigits
        {
            get
            {
                return _grpdigits;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _grpdigits, value, ColumnNames.GRPDIGITS);
            }
        }

        public long decplaces
        {
            get
            {
                return _decplaces;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _decplaces, value, ColumnNames.DECPLACES);
            }
        }

        public long dateformat
        {
            get
            {
                return _dateformat;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _dateformat, value, ColumnNames.DATEFORMAT);
            }
        }

        public long dateseparator
        {
            get
            {
                return _dateseparator;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _dateseparator, value, ColumnNames.DATESEPARATOR);
            }
        }

        public long onespace
        {
            get
            {
                return _onespace;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _onespace, value, ColumnNames.ONESPACE);
            }
        }

        /// <summary>
        /// The narrowest column in the table, width 2.
        /// </summary>
        public string stripp
        {
            get
            {
                return _stripp;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _stripp, value, ColumnNames.STRIPP);
            }
        }

        public long xreftypeflag
        {
            get
            {
                return _xreftypeflag;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _xreftypeflag, value, ColumnNames.XREFTYPEFLAG);
            }
        }

        /// <summary>
        /// The last mapped column. Like every other property, it has no entry of its own in the key
        /// logic.
        /// </summary>
        public long currencyformatnum
        {
            get
            {
                return _currencyformatnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _currencyformatnum, value, ColumnNames.CURRENCYFORMATNUM);
            }
        }

        /// <summary>
        /// Caches the class name on first use. That name is "trmfield", which matches the table
        /// name passed to TableDefinition in initTableDef. Without a lock, two first callers may
        /// both compute it, but both store the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(trmfield).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate that the data layer runs with a mapper to move values between this
        /// instance and a row. Each field is passed by reference, so values go straight into or out
        /// of the fields without passing through the property setters or their change reporting.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // The calls follow the order of the column array in initTableDef. Each long field
                // pairs with an IntegerColumn and each string field with a CharColumn of the same
                // name. A field with no call here is not mapped.
                objectMapper.MapColumn(ref _trmfieldnum, trmfield.Columns.TRMFIELDNUM);
                objectMapper.MapColumn(ref _fieldcmdnum, trmfield.Columns.FIELDCMDNUM);
                objectMapper.MapColumn(ref _keytypenum, trmfield.Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _length, trmfield.Columns.LENGTH);
                objectMapper.MapColumn(ref _height, trmfield.Columns.HEIGHT);
                objectMapper.MapColumn(ref _tw_xpos, trmfield.Columns.TW_XPOS);
                objectMapper.MapColumn(ref _tw_ypos, trmfield.Columns.TW_YPOS);
                objectMapper.MapColumn(ref _externaldataflag, trmfield.Columns.EXTERNALDATAFLAG);
                objectMapper.MapColumn(ref _externaldataform, trmfield.Columns.EXTERNALDATAFORM);
                objectMapper.MapColumn(ref _decsymbol, trmfield.Columns.DECSYMBOL);
                objectMapper.MapColumn(ref _grpsymbol, trmfield.Columns.GRPSYMBOL);
                objectMapper.MapColumn(ref _currsymbol, trmfield.Columns.CURRSYMBOL);
                objectMapper.MapColumn(ref _currmask, trmfield.Columns.CURRMASK);
                objectMapper.MapColumn(ref _grpdigits, trmfield.Columns.GRPDIGITS);
                objectMapper.MapColumn(ref _decplaces, trmfield.Columns.DECPLACES);
                objectMapper.MapColumn(ref _dateformat, trmfield.Columns.DATEFORMAT);
                objectMapper.MapColumn(ref _dateseparator, trmfield.Columns.DATESEPARATOR);
                objectMapper.MapColumn(ref _onespace, trmfield.Columns.ONESPACE);
                objectMapper.MapColumn(ref _stripp, trmfield.Columns.STRIPP);
                objectMapper.MapColumn(ref _xreftypeflag, trmfield.Columns.XREFTYPEFLAG);
                objectMapper.MapColumn(ref _currencyformatnum, trmfield.Columns.CURRENCYFORMATNUM);
            });
        }

        /// <summary>
        /// Only a key of zero is replaced. An object with trmfieldnum 0 gets a newly generated key,
        /// while one that already holds 42 keeps it. Calling this a second time therefore does not
        /// draw another key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((trmfieldnum == 0))
            {
                // The key comes from the legacy generator for the named data source. Objects bound
                // for different data sources get keys from different sequences.
                // The key is assigned through the property, so it is tracked as a change like any
                // other value.
                trmfieldnum = global::FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.TrmFieldNum);
            }
        }

        /// <summary>
        /// Fixed at false for this table; no instance state changes it.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the schema once, during static initialization: twenty-one column definitions, one
        /// index and the table record. Each Property string names a backing field, so renaming a
        /// field without updating its string breaks the link. Integer columns take no width, and
        /// character columns give their width as the third constructor argument.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            global::Meldanix.Data.ColumnDefinition[] _columns = new global::Meldanix.Data.ColumnDefinition[21];
            _columns[0] = new global::Meldanix.Data.ColumnDefinition("trmfieldnum", global::Meldanix.Data.DataType.Integer);
            _columns[0].Property = "_trmfieldnum";
            // Only the first column is primary. IsIdentity is false on every column, so the
            // database does not produce the key; it has to be set on the object before insert,
            // which is what SetMaxnumKey does.
            _columns[0].IsPrimary = true;
            _columns[0].IsIdentity = false;
            // MaxNumKey is set only on the key column. Every other column sets it to 0.
            _columns[0].MaxNumKey = 68;
            _columns[1] = new global::Meldanix.Data.ColumnDefinition("fieldcmdnum", global::Meldanix.Data.DataType.Integer);
            _columns[1].Property = "_fieldcmdnum";
            _columns[1].IsPrimary = false;
            _columns[1].IsIdentity = false;
            _columns[1].MaxNumKey = 0;
            _columns[2] = new global::Meldanix.Data.ColumnDefinition("keytypenum", global::Meldanix.Data.DataType.Integer);
            _columns[2].Property = "_keytypenum";
            _columns[2].IsPrimary = false;
            _columns[2].IsIdentity = false;
            _columns[2].MaxNumKey = 0;
            _columns[3] = new global::Meldanix.Data.ColumnDefinition("length", global::Meldanix.Data.DataType.Integer);
            _columns[3].Property = "_length";
            _columns[3].IsPrimary = false;
            _columns[3].IsIdentity = false;
            _columns[3].MaxNumKey = 0;
            _columns[4] = new global::Meldanix.Data.ColumnDefinition("height", global::Meldanix.Data.DataType.Integer);
            _columns[4].Property = "_height";
            _columns[4].IsPrimary = false;
            _columns[4].IsIdentity = false;
            _columns[4].MaxNumKey = 0;
            _columns[5] = new global::Meldanix.Data.ColumnDefinition("tw_xpos", global::Meldanix.Data.DataType.Integer);
            _columns[5].Property = "_tw_xpos";
            _columns[5].IsPrimary = false;
            _columns[5].IsIdentity = false;
            _columns[5].MaxNumKey = 0;
            _columns[6] = new global::Meldanix.Data.ColumnDefinition("tw_ypos", global::Meldanix.Data.DataType.Integer);
            _columns[6].Property = "_tw_ypos";
            _columns[6].IsPrimary = false;
            _columns[6].IsIdentity = false;
            _columns[6].MaxNumKey = 0;
            _columns[7] = new global::Meldanix.Data.ColumnDefinition("externaldataflag", global::Meldanix.Data.DataType.Integer);
            _columns[7].Property = "_externaldataflag";
            _columns[7].IsPrimary = false;
            _columns[7].IsIdentity = false;
            _columns[7].MaxNumKey = 0;
            // The first character column. Widths in this table are 250 for externaldataform, 4 for
            // decsymbol and grpsymbol, 6 for currsymbol and 2 for stripp.
            _columns[8] = new global::Meldanix.Data.ColumnDefinition("externaldataform", global::Meldanix.Data.DataType.Char, 250);
            _columns[8].Property = "_externaldataform";
            _columns[8].IsPrimary = false;
            _columns[8].IsIdentity = false;
            _columns[8].MaxNumKey = 0;
            _columns[9] = new global::Meldanix.Data.ColumnDefinition("decsymbol", global::Meldanix.Data.DataType.Char, 4);
            _columns[9].Property = "_decsymbol";
            _columns[9].IsPrimary = false;
            _columns[9].IsIdentity = false;
            _columns[9].MaxNumKey = 0;
            _columns[10] = new global::Meldanix.Data.ColumnDefinition("grpsymbol", global::Meldanix.Data.DataType.Char, 4);
            _columns[10].Property = "_grpsymbol";
            _columns[10].IsPrimary = false;
            _columns[10].IsIdentity = false;
            _columns[10].MaxNumKey = 0;
            _columns[11] = new global::Meldanix.Data.ColumnDefinition("currsymbol", global::Meldanix.Data.DataType.Char, 6);
            _columns[11].Property = "_currsymbol";
            _columns[11].IsPrimary = false;
            _columns[11].IsIdentity = false;
            _columns[11].MaxNumKey = 0;
            _columns[12] = new global::Meldanix.Data.ColumnDefinition("currmask", global::Meldanix.Data.DataType.Integer);
            _columns[12].Property = "_currmask";
            _columns[12].IsPrimary = false;
            _columns[12].IsIdentity = false;
            _columns[12].MaxNumKey = 0;
            _columns[13] = new global::Meldanix.Data.ColumnDefinition("grpdigits", global::Meldanix.Data.DataType.Integer);
            _columns[13].Property = "_grpdigits";
            _columns[13].IsPrimary = false;
            _columns[13].IsIdentity = false;
            _columns[13].MaxNumKey = 0;
            _columns[14] = new global::Meldanix.Data.ColumnDefinition("decplaces", global::Meldanix.Data.DataType.Integer);
            _columns[14].Property = "_decplaces";
            _columns[14].IsPrimary = false;
            _columns[14].IsIdentity = false;
            _columns[14].MaxNumKey = 0;
            _columns[15] = new global::Meldanix.Data.ColumnDefinition("dateformat", global::Meldanix.Data.DataType.Integer);
            _columns[15].Property = "_dateformat";
            _columns[15].IsPrimary = false;
            _columns[15].IsIdentity = false;
            _columns[15].MaxNumKey = 0;
            _columns[16] = new global::Meldanix.Data.ColumnDefinition("dateseparator", global::Meldanix.Data.DataType.Integer);
            _columns[16].Property = "_dateseparator";
            _columns[16].IsPrimary = false;
            _columns[16].IsIdentity = false;
            _columns[16].MaxNumKey = 0;
            _columns[17] = new global::Meldanix.Data.ColumnDefinition("onespace", global::Meldanix.Data.DataType.Integer);
            _columns[17].Property = "_onespace";
            _columns[17].IsPrimary = false;
            _columns[17].IsIdentity = false;
            _columns[17].MaxNumKey = 0;
            _columns[18] = new global::Meldanix.Data.ColumnDefinition("stripp", global::Meldanix.Data.DataType.Char, 2);
            _columns[18].Property = "_stripp";
            _columns[18].IsPrimary = false;
            _columns[18].IsIdentity = false;
            _columns[18].MaxNumKey = 0;
            _columns[19] = new global::Meldanix.Data.ColumnDefinition("xreftypeflag", global::Meldanix.Data.DataType.Integer);
            _columns[19].Property = "_xreftypeflag";
            _columns[19].IsPrimary = false;
            _columns[19].IsIdentity = false;
            _columns[19].MaxNumKey = 0;
            _columns[20] = new global::Meldanix.Data.ColumnDefinition("currencyformatnum", global::Meldanix.Data.DataType.Integer);
            _columns[20].Property = "_currencyformatnum";
            _columns[20].IsPrimary = false;
            _columns[20].IsIdentity = false;
            _columns[20].MaxNumKey = 0;
            // The single index, trmfield1, covers fieldcmdnum alone. IsUnique is not set on it, so
            // this definition allows several rows to share a fieldcmdnum.
            global::Meldanix.Data.IndexDefinition[] _indexes = new global::Meldanix.Data.IndexDefinition[1];
            _indexes[0] = new global::Meldanix.Data.IndexDefinition("trmfield1", new global::Meldanix.Data.ColumnDefinition[] {
                        _columns[1]}, global::Meldanix.Data.DbSpace.Index);
            // Combines the table name, the columns and the index with the mapped type. Row data is
            // placed in DbSpace.Data and the index in DbSpace.Index.
            return new global::Meldanix.Data.TableDefinition("trmfield", _columns, _indexes, global::Meldanix.Data.DbSpace.Data, typeof(trmfield), "dranerel");
        }

        /// <summary>
        /// Built by initTableDef when trmfield is first initialized. Columns, GetTableDefinition
        /// and every instance all read this single object.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
