/*
 * Represents one row of the parsefields table as a serializable DataObject with 34 private backing
 * fields, each exposed through a public property. A single static TableDefinition from
 * initTableDef describes those columns, and the nested Columns class turns it into typed column
 * objects. ColumnNames repeats the same names as constants, and InitializeColumns registers a map
 * action that binds each backing field by reference to its column. Property setters send every
 * write through setFieldIfDifferent with the column name. SetMaxnumKey fills the primary key from
 * the legacy key generator only while that key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Instances can be serialized by the runtime; the static table definition below belongs to the
    /// type, not to any instance, so it is not part of that state.
    /// </summary>
    [System.Serializable]
    public sealed class parsefields  : DataObject
    {
		#region Member Variables section
		
        /// <summary>
        /// Primary key (column 0 in initTableDef); the language default of 0 means no key has been
        /// assigned yet, and SetMaxnumKey depends on that sentinel.
        /// </summary>
        private long _parsefieldnum;
        /// <summary>
        /// Every string field starts at the shared default string constant rather than null, so an
        /// object that is saved without setting it carries that value; long fields start at 0 by
        /// language default. The declared char length here is 61.
        /// </summary>
        private string _parsefieldname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemtypenum;
        /// <summary>
        /// initTableDef declares datamatch with a char length of 51 and filename with 60; the
        /// declared lengths do not match the field order's neighbours, so check initTableDef before
        /// changing any string size.
        /// </summary>
        private string _datamatch = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _filename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _keysetnum;
        private long _keytypenum;
        private long _line;
        private long _parselength;
        private long _rangedx;
        private long _rangedy;
        private long _rangex;
        private long _rangey;
        private long _wordstart;
        private long _usevalidation;
        private long _dateformat;
        private long _dateseparator;
        private long _externaldataflag;
        /// <summary>
        /// initTableDef gives externaldataform the widest char length in the table, 250.
        /// </summary>
        private string _externaldataform = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The declared char lengths for the symbol fields are small: decsymbol and grpsymbol 4,
        /// currsymbol 6, and stripp below 2.
        /// </summary>
        private string _decsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _decplaces;
        private string _grpsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _grpdigits;
        private string _currsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _currmask;
        private long _keywordflag;
        private long _xright;
        private long _ydown;
        private long _adjustfont;
        private long _onespace;
        private string _stripp = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _xreftypeflag;
        private long _currencyformatnum;
        private long _pagenum;
		
		/// <summary>
        /// Table definition for this object
        /// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = parsefields.initTableDef();
		
		#endregion

		#region Table Definition section

        ///<summary>
        /// Gets the table definition for this object
        ///</summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static, so every instance reports the same definition and any
            // change in initTableDef affects all instances at once.
            return _tableDef;
        }

		#endregion

        #region Column Name Constants

        /// <summary>
        /// Each Create call binds a column name to _tableDef, and each name literal must match a
        /// ColumnDefinition name in initTableDef. Reading parsefields._tableDef from this nested
        /// class forces the outer type's static initializer to run first, so the definition already
        /// exists when these fields are built.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The column class matches the declared data type: IntegerColumn for DataType.Integer
            /// entries and CharColumn for DataType.Char entries. A type changed in initTableDef
            /// must be changed here as well.
            /// </summary>
            public static readonly IntegerColumn PARSEFIELDNUM = DatabaseColumn.Create<IntegerColumn>("parsefieldnum", _tableDef);
            public static readonly CharColumn PARSEFIELDNAME = DatabaseColumn.Create<CharColumn>("parsefieldname", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly CharColumn DATAMATCH = DatabaseColumn.Create<CharColumn>("datamatch", _tableDef);
            public static readonly CharColumn FILENAME = DatabaseColumn.Create<CharColumn>("filename", _tableDef);
            public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn LINE = DatabaseColumn.Create<IntegerColumn>("line", _tableDef);
            public static readonly IntegerColumn PARSELENGTH = DatabaseColumn.Create<IntegerColumn>("parselength", _tableDef);
            public static readonly IntegerColumn RANGEDX = DatabaseColumn.Create<IntegerColumn>("rangedx", _tableDef);
            public static readonly IntegerColumn RANGEDY = DatabaseColumn.Create<IntegerColumn>("rangedy", _tableDef);
            public static readonly IntegerColumn RANGEX = DatabaseColumn.Create<IntegerColumn>("rangex", _tableDef);
            public static readonly IntegerColumn RANGEY = DatabaseColumn.Create<IntegerColumn>("rangey", _tableDef);
            public static readonly IntegerColumn WORDSTART = DatabaseColumn.Create<IntegerColumn>("wordstart", _tableDef);
            public static readonly IntegerColumn USEVALIDATION = DatabaseColumn.Create<IntegerColumn>("usevalidation", _tableDef);
            public static readonly IntegerColumn DATEFORMAT = DatabaseColumn.Create<IntegerColumn>("dateformat", _tableDef);
            public static readonly IntegerColumn DATESEPARATOR = DatabaseColumn.Create<IntegerColumn>("dateseparator", _tableDef);
            public static readonly IntegerColumn EXTERNALDATAFLAG = DatabaseColumn.Create<IntegerColumn>("externaldataflag", _tableDef);
            public static readonly CharColumn EXTERNALDATAFORM = DatabaseColumn.Create<CharColumn>("externaldataform", _tableDef);
            public static readonly CharColumn DECSYMBOL = DatabaseColumn.Create<CharColumn>("decsymbol", _tableDef);
            public static readonly IntegerColumn DECPLACES = DatabaseColumn.Create<IntegerColumn>("decplaces", _tableDef);
            public static readonly CharColumn GRPSYMBOL = DatabaseColumn.Create<CharColumn>("grpsymbol", _tableDef);
            public static readonly IntegerColumn GRPDIGITS = DatabaseColumn.Create<IntegerColumn>("grpdigits", _tableDef);
            public static readonly CharColumn CURRSYMBOL = DatabaseColumn.Create<CharColumn>("currsymbol", _tableDef);
            public static readonly IntegerColumn CURRMASK = DatabaseColumn.Create<IntegerColumn>("currmask", _tableDef);
            public static readonly IntegerColumn KEYWORDFLAG = DatabaseColumn.Create<IntegerColumn>("keywordflag", _tableDef);
            public static readonly IntegerColumn XRIGHT = DatabaseColumn.Create<IntegerColumn>("xright", _tableDef);
            public static readonly IntegerColumn YDOWN = DatabaseColumn.Create<IntegerColumn>("ydown", _tableDef);
            public static readonly IntegerColumn ADJUSTFONT = DatabaseColumn.Create<IntegerColumn>("adjustfont", _tableDef);
            public static readonly IntegerColumn ONESPACE = DatabaseColumn.Create<IntegerColumn>("onespace", _tableDef);
            public static readonly CharColumn STRIPP = DatabaseColumn.Create<CharColumn>("stripp", _tableDef);
            public static readonly IntegerColumn XREFTYPEFLAG = DatabaseColumn.Create<IntegerColumn>("xreftypeflag", _tableDef);
            public static readonly IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>("currencyformatnum", _tableDef);
            public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);

            /// <summary>
            /// Lists all 34 columns in the same order as initTableDef. Adding a column means adding
            /// an entry here, in ColumnNames, in InitializeColumns, in the properties and in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{PARSEFIELDNUM,PARSEFIELDNAME,ITEMTYPENUM,DATAMATCH,FILENAME,KEYSETNUM,KEYTYPENUM,LINE,PARSELENGTH,RANGEDX,RANGEDY,RANGEX,RANGEY,WORDSTART,USEVALIDATION,DATEFORMAT,DATESEPARATOR,EXTERNALDATAFLAG,EXTERNALDATAFORM,DECSYMBOL,DECPLACES,GRPSYMBOL,GRPDIGITS,CURRSYMBOL,CURRMASK,KEYWORDFLAG,XRIGHT,YDOWN,ADJUSTFONT,ONESPACE,STRIPP,XREFTYPEFLAG,CURRENCYFORMATNUM,PAGENUM});
        }
        
        /// <summary>
        /// The same names as compile-time constants, usable where a constant is required. They are
        /// not tied to _tableDef, so they have to be kept in step with the definition by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string PARSEFIELDNUM = "parsefieldnum";
            public const string PARSEFIELDNAME = "parsefieldname";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string DATAMATCH = "datamatch";
            public const string FILENAME = "filename";
            public const string KEYSETNUM = "keysetnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string LINE = "line";
            public const string PARSELENGTH = "parselength";
            public const string RANGEDX = "rangedx";
            public const string RANGEDY = "rangedy";
            public const string RANGEX = "rangex";
            public const string RANGEY = "rangey";
            public const string WORDSTART = "wordstart";
            public const string USEVALIDATION = "usevalidation";
            public const string DATEFORMAT = "dateformat";
            public const string DATESEPARATOR = "dateseparator";
            public const string EXTERNALDATAFLAG = "externaldataflag";
            public const string EXTERNALDATAFORM = "externaldataform";
            public const string DECSYMBOL = "decsymbol";
            public const string DECPLACES = "decplaces";
            public const string GRPSYMBOL = "grpsymbol";
            public const string GRPDIGITS = "grpdigits";
            public const string CURRSYMBOL = "currsymbol";
            public const string CURRMASK = "currmask";
            public const string KEYWORDFLAG = "keywordflag";
            public const string XRIGHT = "xright";
            public const string YDOWN = "ydown";
            public const string ADJUSTFONT = "adjustfont";
            public const string ONESPACE = "onespace";
            public const string STRIPP = "stripp";
            public const string XREFTYPEFLAG = "xreftypeflag";
            public const string CURRENCYFORMATNUM = "currencyformatnum";
            public const string PAGENUM = "pagenum";
        }
        
        #endregion

        #region Public Properties

		/// <summary>
		/// Every property follows this pattern: the getter returns the backing field, and the
		/// setter passes the field by reference, the new value and the column name to
		/// setFieldIfDifferent. That name string must equal the column name, or the change is
		/// reported under the wrong column.
		/// </summary>
		public long parsefieldnum
        {
			get { return _parsefieldnum; }
			set { setFieldIfDifferent(ref _parsefieldnum, value, "parsefieldnum"); }
		}
		public string parsefieldname
        {
			get { return _parsefieldname; }
			set { setFieldIfDifferent(ref _parsefieldname, value, "parsefieldname"); }
		}
		public long itemtypenum
        {
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}
		public string datamatch
        {
			get { return _datamatch; }
			set { setFieldIfDifferent(ref _datamatch, value, "datamatch"); }
		}
		public string filename
        {
			get { return _filename; }
			set { setFieldIfDifferent(ref _filename, value, "filename"); }
		}
		public long keysetnum
        {
			get { return _keysetnum; }
			set { setFieldIfDifferent(ref _keysetnum, value, "keysetnum"); }
		}
		public long keytypenum
        {
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}
		/// <summary>
		/// The property name line matches the column name literally, as with every other property
		/// here.
		/// </summary>
		public long line
        {
			get { return _line; }
			set { setFieldIfDifferent(ref _line, value, "line"); }
		}
		public long parselength
        {
			get { return _parselength; }
			set { setFieldIfDifferent(ref _parselength, value, "parselength"); }
		}
		public long rangedx
        {
			get { return _rangedx; }
			set { setFieldIfDifferent(ref _rangedx, value, "rangedx"); }
		}
		public long rangedy
        {
			get { return _rangedy; }
			set { setFieldIfDifferent(ref _rangedy, value, "rangedy"); }
		}
		public long rangex
        {
			get { return _rangex; }
			set { setFieldIfDifferent(ref _rangex, value, "rangex"); }
		}
		public long rangey
        {
			get { return _rangey; }
			set { setFieldIfDifferent(ref _rangey, value, "rangey"); }
		}
		public long wordstart
        {
			get { return _wordstart; }
			set { setFieldIfDifferent(ref _wordstart, value, "wordstart"); }
		}
		public long usevalidation
        {
			get { return _usevalidation; }
			set { setFieldIfDifferent(ref _usevalidation, value, "usevalidation"); }
		}
		public long dateformat
        {
			get { return _dateformat; }
			set { setFieldIfDifferent(ref _dateformat, value, "dateformat"); }
		}
		public long dateseparator
        {
			get { return _dateseparator; }
			set { setFieldIfDifferent(ref _dateseparator, value, "dateseparator"); }
		}
		public long externaldataflag
        {
			get { return _externaldataflag; }
			set { setFieldIfDifferent(ref _externaldataflag, value, "externaldataflag"); }
		}
		public string externaldataform
        {
			get { return _externaldataform; }
			set { setFieldIfDifferent(ref _externaldataform, value, "externaldataform"); }
		}
		public string decsymbol
        {
			get { return _decsymbol; }
			set { setFieldIfDifferent(ref _decsymbol, value, "decsymbol"); }
		}
		public long decplaces
        {
			get { return _decplaces; }
			set { setFieldIfDifferent(ref _decplaces, value, "decplaces"); }
		}
		public string grpsymbol
        {
			get { return _grpsymbol; }
			set { setFieldIfDifferent(ref _grpsymbol, value, "grpsymbol"); }
		}
		public long grpdigits
        {
			get { return _grpdigits; }
			set { setFieldIfDifferent(ref _grpdigits, value, "grpdigits"); }
		}
		public string currsymbol
        {
			get { return _currsymbol; }
			set { setFieldIfDifferent(ref _currsymbol, value, "currsymbol"); }
		}
		public long currmask
        {
			get { return _currmask; }
			set { setFieldIfDifferent(ref _currmask, value, "currmask"); }
		}
		public long keywordflag
        {
			get { return _keywordflag; }
			set { setFieldIfDifferent(ref _keywordflag, value, "keywordflag"); }
		}
		public long xright
        {
			get { return _xright; }
			set { setFieldIfDifferent(ref _xright, value, "xright"); }
		}
		public long ydown
        {
			get { return _ydown; }
			set { setFieldIfDifferent(ref _ydown, value, "ydown"); }
		}
		public long adjustfont
        {
			get { return _adjustfont; }
			set { setFieldIfDifferent(ref _adjustfont, value, "adjustfont"); }
		}
		public long onespace
        {
			get { return _onespace; }
			set { setFieldIfDifferent(ref _onespace, value, "onespace"); }
		}
		/// <summary>
		/// stripp is a string like the other char columns, and it starts at the shared default
		/// string constant.
		/// </summary>
		public string stripp
        {
			get { return _stripp; }
			set { setFieldIfDifferent(ref _stripp, value, "stripp"); }
		}
		public long xreftypeflag
        {
			get { return _xreftypeflag; }
			set { setFieldIfDifferent(ref _xreftypeflag, value, "xreftypeflag"); }
		}
		public long currencyformatnum
        {
			get { return _currencyformatnum; }
			set { setFieldIfDifferent(ref _currencyformatnum, value, "currencyformatnum"); }
		}
		/// <summary>
		/// Last of the 34 properties; pagenum is column 33 and the last entry in Columns.All.
		/// </summary>
		public long pagenum
        {
			get { return _pagenum; }
			set { setFieldIfDifferent(ref _pagenum, value, "pagenum"); }
		}

        #endregion

        #region Public Static properties

        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName = null;
        public static string TableName
        {
            // Caches typeof(parsefields).Name, which is "parsefields", the same name passed to
            // TableDefinition in initTableDef. If two threads read it at once, both store the same
            // string.
            get { if (_tableName == null) { _tableName = typeof(parsefields).Name; }

                return _tableName;
            }
        }

        #endregion

        #region Mapping
        
        /// <summary>
        /// Registers a delegate instead of mapping right away. Because the delegate captures this
        /// instance's fields, each time the builder's mapper invokes it the mapper acts on this
        /// object's storage.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {            
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Passing the field by ref lets the mapper read or overwrite the field directly,
                // so values set here bypass the property setters and setFieldIfDifferent. The
                // calls follow the same column order as initTableDef.
                objectMapper.MapColumn(ref _parsefieldnum, Columns.PARSEFIELDNUM);
                objectMapper.MapColumn(ref _parsefieldname, Columns.PARSEFIELDNAME);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _datamatch, Columns.DATAMATCH);
                objectMapper.MapColumn(ref _filename, Columns.FILENAME);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _line, Columns.LINE);
                objectMapper.MapColumn(ref _parselength, Columns.PARSELENGTH);
                objectMapper.MapColumn(ref _rangedx, Columns.RANGEDX);
                objectMapper.MapColumn(ref _rangedy, Columns.RANGEDY);
                objectMapper.MapColumn(ref _rangex, Columns.RANGEX);
                objectMapper.MapColumn(ref _rangey, Columns.RANGEY);
                objectMapper.MapColumn(ref _wordstart, Columns.WORDSTART);
                objectMapper.MapColumn(ref _usevalidation, Columns.USEVALIDATION);
                objectMapper.MapColumn(ref _dateformat, Columns.DATEFORMAT);
                objectMapper.MapColumn(ref _dateseparator, Columns.DATESEPARATOR);
                objectMapper.MapColumn(ref _externaldataflag, Columns.EXTERNALDATAFLAG);
                objectMapper.MapColumn(ref _externaldataform, Columns.EXTERNALDATAFORM);
                objectMapper.MapColumn(ref _decsymbol, Columns.DECSYMBOL);
                objectMapper.MapColumn(ref _decplaces, Columns.DECPLACES);
                objectMapper.MapColumn(ref _grpsymbol, Columns.GRPSYMBOL);
                objectMapper.MapColumn(ref _grpdigits, Columns.GRPDIGITS);
                objectMapper.MapColumn(ref _currsymbol, Columns.CURRSYMBOL);
                objectMapper.MapColumn(ref _currmask, Columns.CURRMASK);
                objectMapper.MapColumn(ref _keywordflag, Columns.KEYWORDFLAG);
                objectMapper.MapColumn(ref _xright, Columns.XRIGHT);
                objectMapper.MapColumn(ref _ydown, Columns.YDOWN);
                objectMapper.MapColumn(ref _adjustfont, Columns.ADJUSTFONT);
                objectMapper.MapColumn(ref _onespace, Columns.ONESPACE);
                objectMapper.MapColumn(ref _stripp, Columns.STRIPP);
                objectMapper.MapColumn(ref _xreftypeflag, Columns.XREFTYPEFLAG);
                objectMapper.MapColumn(ref _currencyformatnum, Columns.CURRENCYFORMATNUM);
                // Final mapping; a column added to initTableDef without a matching MapColumn line
                // here is never bound to a field.
                objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
            });
		}
		#endregion Mapping

		#region Growth Region

		/// <summary>
		/// Assigns a key only to a record that has none yet. A new object with parsefieldnum 0 gets
		/// a generated value from KeyGenerator.GenerateLegacyKey for dataSourceName and
		/// LegacyKeys.ParseFieldNum, while a loaded row holding 42 keeps 42.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
			// Zero is the unassigned sentinel, and the long field defaults to zero, so a value of
			// zero means "generate a key".
			if (parsefieldnum == 0)
            {                
                // Assigns through the property rather than the field, so the new key goes through
                // setFieldIfDifferent under the name "parsefieldnum" like any other edit.
                parsefieldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ParseFieldNum);
            }
		}

        /// <summary>
        /// Always reports false, so key generation for this type goes through SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Runs from the static initializer of _tableDef. It must not read Columns: Columns'
        /// initializers read _tableDef, which is still null while this type initializer is running
        /// on the same thread.
        /// </summary>
        internal static TableDefinition initTableDef()
        { 
			// Defines 34 columns. Column 0, parsefieldnum, is the only one marked primary and the
			// only one with MaxNumKey 8; all others have 0. Char columns carry their declared
			// length as the third argument. Each Property value is "_" plus the column name, which
			// is exactly the private field name, so renaming a field means changing both.
			ColumnDefinition[] columns = {
				 // column 0 = parsefieldnum
				 new ColumnDefinition("parsefieldnum", DataType.Integer){Property = "_" + "parsefieldnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 8},
				 // column 1 = parsefieldname
				 new ColumnDefinition("parsefieldname", DataType.Char, 61L){Property = "_" + "parsefieldname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 2 = itemtypenum
				 new ColumnDefinition("itemtypenum", DataType.Integer){Property = "_" + "itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 3 = datamatch
				 new ColumnDefinition("datamatch", DataType.Char, 51L){Property = "_" + "datamatch", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 4 = filename
				 new ColumnDefinition("filename", DataType.Char, 60L){Property = "_" + "filename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 5 = keysetnum
				 new ColumnDefinition("keysetnum", DataType.Integer){Property = "_" + "keysetnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 6 = keytypenum
				 new ColumnDefinition("keytypenum", DataType.Integer){Property = "_" + "keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 7 = line
				 new ColumnDefinition("line", DataType.Integer){Property = "_" + "line", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 8 = parselength
				 new ColumnDefinition("parselength", DataType.Integer){Property = "_" + "parselength", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 9 = rangedx
				 new ColumnDefinition("rangedx", DataType.Integer){Property = "_" + "rangedx", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 10 = rangedy
				 new ColumnDefinition("rangedy", DataType.Integer){Property = "_" + "rangedy", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 11 = rangex
				 new ColumnDefinition("rangex", DataType.Integer){Property = "_" + "rangex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 12 = rangey
				 new ColumnDefinition("rangey", DataType.Integer){Property = "_" + "rangey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 13 = wordstart
				 new ColumnDefinition("wordstart", DataType.Integer){Property = "_" + "wordstart", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 14 = usevalidation
				 new ColumnDefinition("usevalidation", DataType.Integer){Property = "_" + "usevalidation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 15 = dateformat
				 new ColumnDefinition("dateformat", DataType.Integer){Property = "_" + "dateformat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 16 = dateseparator
				 new ColumnDefinition("dateseparator", DataType.Integer){Property = "_" + "dateseparator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 17 = externaldataflag
				 new ColumnDefinition("externaldataflag", DataType.Integer){Property = "_" + "externaldataflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 18 = externaldataform
				 new ColumnDefinition("externaldataform", DataType.Char, 250L){Property = "_" + "externaldataform", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 19 = decsymbol
				 new ColumnDefinition("decsymbol", DataType.Char, 4L){Property = "_" + "decsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 20 = decplaces
				 new ColumnDefinition("decplaces", DataType.Integer){Property = "_" + "decplaces", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 21 = grpsymbol
				 new ColumnDefinition("grpsymbol", DataType.Char, 4L){Property = "_" + "grpsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 22 = grpdigits
				 new ColumnDefinition("grpdigits", DataType.Integer){Property = "_" + "grpdigits", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 23 = currsymbol
				 new ColumnDefinition("currsymbol", DataType.Char, 6L){Property = "_" + "currsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 24 = currmask
				 new ColumnDefinition("currmask", DataType.Integer){Property = "_" + "currmask", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 25 = keywordflag
				 new ColumnDefinition("keywordflag", DataType.Integer){Property = "_" + "keywordflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 26 = xright
				 new ColumnDefinition("xright", DataType.Integer){Property = "_" + "xright", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 27 = ydown
				 new ColumnDefinition("ydown", DataType.Integer){Property = "_" + "ydown", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 28 = adjustfont
				 new ColumnDefinition("adjustfont", DataType.Integer){Property = "_" + "adjustfont", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 29 = onespace
				 new ColumnDefinition("onespace", DataType.Integer){Property = "_" + "onespace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 30 = stripp
				 new ColumnDefinition("stripp", DataType.Char, 2L){Property = "_" + "stripp", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 31 = xreftypeflag
				 new ColumnDefinition("xreftypeflag", DataType.Integer){Property = "_" + "xreftypeflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 32 = currencyformatnum
				 new ColumnDefinition("currencyformatnum", DataType.Integer){Property = "_" + "currencyformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				 // column 33 = pagenum
				 new ColumnDefinition("pagenum", DataType.Integer){Property = "_" + "pagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};


			 // Indexes refer to columns by array position: parsefields1 covers columns[0]
			 // (parsefieldnum), and parsefields2 covers columns[6] (keytypenum) followed by
			 // columns[0]. Reordering the columns array silently changes which columns these
			 // indexes cover.
			 IndexDefinition[] indexes = {
				 new IndexDefinition("parsefields1", new ColumnDefinition[]{columns[0]},DbSpace.TableData),
				 new IndexDefinition("parsefields2", new ColumnDefinition[]{columns[6], columns[0]},DbSpace.TableData)
			};


			 // Puts the table name "parsefields", the column and index arrays, the storage space
			 // and the object type together into one definition; the name matches what TableName
			 // returns.
			 return new TableDefinition("parsefields", columns, indexes, DbSpace.TableData, typeof(parsefields), "dranerel");
		}
		#endregion
    }
}
