namespace FenteLor
{
    #region using directives

    using System;

    using Meldanix.Data;

    #endregion using directives

    /// <summary>
    /// This object represents a record in the table xmlparsefields
    /// </summary>
    [Serializable]
    public sealed class xmlparsefields : Meldanix.Data.DataObject
    {
        #region Constructors

        /// <summary>
        /// Creates a record with every numeric column at 0 and every text column at the shared
        /// default string. Nothing is read from or written to the database here.
        /// </summary>
        public xmlparsefields()
            : base()
        {
            // Default constructor
        }

        #endregion Constructors

        #region GetTableDefinition overrides

        /// <summary>
        /// Every instance returns the same static definition, which is built once when the type is
        /// first used.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion GetTableDefinition overrides

        #region Table Properties

        /// <summary>
        ///  The value for the _parsefilenum property.
        ///  This property retrieves or sets a value from the parsefilenum field.
        /// </summary>
        /// <value>parsefilenum is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long parsefilenum
        {
            get
            {
                return _parsefilenum;
            }

            set
            {
                // The column name passed here must match the name in initTableDef. The property is
                // a long, but the column is a 32-bit INTEGER, so values must stay between
                // -2147483648 and 2147483647.
                setFieldIfDifferent ( ref _parsefilenum, value, "parsefilenum" );
            }
        }

        /// <summary>
        ///  The value for the _itemtypenum property.
        ///  This property retrieves or sets a value from the itemtypenum field.
        /// </summary>
        /// <value>itemtypenum is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }

            set
            {
                setFieldIfDifferent ( ref _itemtypenum, value, "itemtypenum" );
            }
        }

        /// <summary>
        ///  The value for the _keytypenum property.
        ///  This property retrieves or sets a value from the keytypenum field.
        /// </summary>
        /// <value>keytypenum is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }

            set
            {
                setFieldIfDifferent ( ref _keytypenum, value, "keytypenum" );
            }
        }

        /// <summary>
        ///  The value for the _xmltag property.
        ///  This property retrieves or sets a value from the xmltag field.
        /// </summary>
        /// <value>xmltag is a varchar - length 255 and can not be null</value>
        public string xmltag
        {
            get
            {
                return _xmltag;
            }

            set
            {
                // The column holds at most 255 characters.
                setFieldIfDifferent ( ref _xmltag, value, "xmltag" );
            }
        }

        /// <summary>
        ///  The value for the _dateformat property.
        ///  This property retrieves or sets a value from the dateformat field.
        /// </summary>
        /// <value>dateformat is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long dateformat
        {
            get
            {
                return _dateformat;
            }

            set
            {
                setFieldIfDifferent ( ref _dateformat, value, "dateformat" );
            }
        }

        /// <summary>
        ///  The value for the _dateseparator property.
        ///  This property retrieves or sets a value from the dateseparator field.
        /// </summary>
        /// <value>dateseparator is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long dateseparator
        {
            get
            {
                return _dateseparator;
            }

            set
            {
                setFieldIfDifferent ( ref _dateseparator, value, "dateseparator" );
            }
        }

        /// <summary>
        ///  The value for the _usevalidation property.
        ///  This property retrieves or sets a value from the usevalidation field.
        /// </summary>
        /// <value>usevalidation is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long usevalidation
        {
            get
            {
                return _usevalidation;
            }

            set
            {
                setFieldIfDifferent ( ref _usevalidation, value, "usevalidation" );
            }
        }

        /// <summary>
        ///  The value for the _decsymbol property.
        ///  This property retrieves or sets a value from the decsymbol field.
        /// </summary>
        /// <value>decsymbol is a varchar - length 4 and can not be null</value>
        public string decsymbol
        {
            get
            {
                return _decsymbol;
            }

            set
            {
                // The column holds at most 4 characters.
                setFieldIfDifferent ( ref _decsymbol, value, "decsymbol" );
            }
        }

        /// <summary>
        ///  The value for the _decplaces property.
        ///  This property retrieves or sets a value from the decplaces field.
        /// </summary>
        /// <value>decplaces is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long decplaces
        {
            get
            {
                return _decplaces;
            }

            set
            {
                setFieldIfDifferent ( ref _decplaces, value, "decplaces" );
            }
        }

        /// <summary>
        ///  The value for the _grpsymbol property.
        ///  This property retrieves or sets a value from the grpsymbol field.
        /// </summary>
        /// <value>grpsymbol is a varchar - length 4 and can not be null</value>
        public string grpsymbol
        {
            get
            {
                return _grpsymbol;
            }

            set
            {
                // The column holds at most 4 characters.
                setFieldIfDifferent ( ref _grpsymbol, value, "grpsymbol" );
            }
        }

        /// <summary>
        ///  The value for the _grpdigits property.
        ///  This property retrieves or sets a value from the grpdigits field.
        /// </summary>
        /// <value>grpdigits is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long grpdigits
        {
            get
            {
                return _grpdigits;
            }

            set
            {
                setFieldIfDifferent ( ref _grpdigits, value, "grpdigits" );
            }
        }

        /// <summary>
        ///  The value for the _currsymbol property.
        ///  This property retrieves or sets a value from the currsymbol field.
        /// </summary>
        /// <value>currsymbol is a varchar - length 6 and can not be null</value>
        public string currsymbol
        {
            get
            {
                return _currsymbol;
            }

            set
            {
                // The column holds at most 6 characters.
                setFieldIfDifferent ( ref _currsymbol, value, "currsymbol" );
            }
        }

        /// <summary>
        ///  The value for the _currmask property.
        ///  This property retrieves or sets a value from the currmask field.
        /// </summary>
        /// <value>currmask is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long currmask
        {
            get
            {
                return _currmask;
            }

            set
            {
                setFieldIfDifferent ( ref _currmask, value, "currmask" );
            }
        }

        /// <summary>
        ///  The value for the _onespace property.
        ///  This property retrieves or sets a value from the onespace field.
        /// </summary>
        /// <value>onespace is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long onespace
        {
            get
            {
                return _onespace;
            }

            set
            {
                setFieldIfDifferent ( ref _onespace, value, "onespace" );
            }
        }

        /// <summary>
        ///  The value for the _stripp property.
        ///  This property retrieves or sets a value from the stripp field.
        /// </summary>
        /// <value>stripp is a varchar - length 2 and can not be null</value>
        public string stripp
        {
            get
            {
                return _stripp;
            }

            set
            {
                // The column holds at most 2 characters.
                setFieldIfDifferent ( ref _stripp, value, "stripp" );
            }
        }

        /// <summary>
        ///  The value for the _keywordflag property.
        ///  This property retrieves or sets a value from the keywordflag field.
        /// </summary>
        /// <value>keywordflag is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long keywordflag
        {
            get
            {
                return _keywordflag;
            }

            set
            {
                setFieldIfDifferent ( ref _keywordflag, value, "keywordflag" );
            }
        }

        /// <summary>
        ///  The value for the _flags property.
        ///  This property retrieves or sets a value from the flags field.
        /// </summary>
        /// <value>flags is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long flags
        {
            get
            {
                return _flags;
            }

            set
            {
                setFieldIfDifferent ( ref _flags, value, "flags" );
            }
        }

        /// <summary>
        ///  The value for the _fieldid property.
        ///  This property retrieves or sets a value from the fieldid field.
        /// </summary>
        /// <value>fieldid is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long fieldid
        {
            get
            {
                return _fieldid;
            }

            set
            {
                setFieldIfDifferent ( ref _fieldid, value, "fieldid" );
            }
        }

        /// <summary>
        ///  The value for the _currencyformatnum property.
        ///  This property retrieves or sets a value from the currencyformatnum field.
        /// </summary>
        /// <value>currencyformatnum is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long currencyformatnum
        {
            get
            {
                return _currencyformatnum;
            }

            set
            {
                setFieldIfDifferent ( ref _currencyformatnum, value, "currencyformatnum" );
            }
        }

        #endregion Table Properties

        /// <summary>
        /// Binds each backing field to its column by reference, so the mapper reads and writes the
        /// fields directly rather than through the property setters. Adding a column means adding a
        /// field, a colDefs entry, a Columns entry and a line here, all with the same name.
        /// </summary>
        protected override void InitializeColumns ( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction ( ( objectMapper ) =>
            {
                // The three key columns come first, in the same order as in colDefs.
                objectMapper.MapColumn ( ref _parsefilenum, Columns.PARSEFILENUM );
                objectMapper.MapColumn ( ref _itemtypenum, Columns.ITEMTYPENUM );
                objectMapper.MapColumn ( ref _keytypenum, Columns.KEYTYPENUM );
                objectMapper.MapColumn ( ref _xmltag, Columns.XMLTAG );
                objectMapper.MapColumn ( ref _dateformat, Columns.DATEFORMAT );
                objectMapper.MapColumn ( ref _dateseparator, Columns.DATESEPARATOR );
                objectMapper.MapColumn ( ref _usevalidation, Columns.USEVALIDATION );
                objectMapper.MapColumn ( ref _decsymbol, Columns.DECSYMBOL );
                objectMapper.MapColumn ( ref _decplaces, Columns.DECPLACES );
                objectMapper.MapColumn ( ref _grpsymbol, Columns.GRPSYMBOL );
                objectMapper.MapColumn ( ref _grpdigits, Columns.GRPDIGITS );
                objectMapper.MapColumn ( ref _currsymbol, Columns.CURRSYMBOL );
                objectMapper.MapColumn ( ref _currmask, Columns.CURRMASK );
                objectMapper.MapColumn ( ref _onespace, Columns.ONESPACE );
                objectMapper.MapColumn ( ref _stripp, Columns.STRIPP );
                objectMapper.MapColumn ( ref _keywordflag, Columns.KEYWORDFLAG );
                objectMapper.MapColumn ( ref _flags, Columns.FLAGS );
                objectMapper.MapColumn ( ref _fieldid, Columns.FIELDID );
                objectMapper.MapColumn ( ref _currencyformatnum, Columns.CURRENCYFORMATNUM );
            } );
        }

        #region DataObject overrides

        /// <summary>
        /// Left empty because no column uses a key counter: every MaxNumKey is 0 and none is an
        /// identity. The caller must supply all three key values before the record is saved.
        /// </summary>
        public override void SetMaxnumKey ( string dataSourceName )
        {
        }

        /// <summary>
        /// Keeps the standard key handling. Together with the empty SetMaxnumKey, no key value is
        /// generated for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs once, from the static field initializer below. The ColumnDefinition names must
        /// match the names used in Columns and ColumnNames, because those are looked up in this
        /// definition.
        /// </summary>
        internal static TableDefinition initTableDef ( )
        {
            // The trailing numbers are array positions, which the index below uses. Inserting a
            // column in the middle shifts those positions and changes what the index covers.
            ColumnDefinition[] colDefs =
            {
                new ColumnDefinition("parsefilenum", DataType.INTEGER) { Property = "_parsefilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, // 0
                new ColumnDefinition("itemtypenum", DataType.INTEGER) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, // 1
                new ColumnDefinition("keytypenum", DataType.INTEGER) { Property = "_keytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, // 2
                new ColumnDefinition("xmltag", DataType.CHAR, 255) { Property = "_xmltag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 3
                new ColumnDefinition("dateformat", DataType.INTEGER) { Property = "_dateformat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 4
                new ColumnDefinition("dateseparator", DataType.INTEGER) { Property = "_dateseparator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 5
                new ColumnDefinition("usevalidation", DataType.INTEGER) { Property = "_usevalidation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 6
                new ColumnDefinition("decsymbol", DataType.CHAR, 4) { Property = "_decsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 7
                new ColumnDefinition("decplaces", DataType.INTEGER) { Property = "_decplaces", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 8
                new ColumnDefinition("grpsymbol", DataType.CHAR, 4) { Property = "_grpsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 9
                new ColumnDefinition("grpdigits", DataType.INTEGER) { Property = "_grpdigits", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 10
                new ColumnDefinition("currsymbol", DataType.CHAR, 6) { Property = "_currsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 11
                new ColumnDefinition("currmask", DataType.INTEGER) { Property = "_currmask", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 12
                new ColumnDefinition("onespace", DataType.INTEGER) { Property = "_onespace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 13
                new ColumnDefinition("stripp", DataType.CHAR, 2) { Property = "_stripp", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 14
                new ColumnDefinition("keywordflag", DataType.INTEGER) { Property = "_keywordflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 15
                new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 16
                new ColumnDefinition("fieldid", DataType.INTEGER) { Property = "_fieldid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 17
                new ColumnDefinition("currencyformatnum", DataType.INTEGER) { Property = "_currencyformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 18
            };

            // The index covers only parsefilenum and itemtypenum, which are positions 0 and 1. It
            // leaves out keytypenum, even though keytypenum is the third part of the primary key.
            IndexDefinition[] indexDefs =
            {
                new IndexDefinition("xmlparsefields1", new ColumnDefinition[] { colDefs[0], colDefs[1] }, DbSpace.NotSpecified),
            };

            // The table name given here is the same text as the class name, which TableName
            // returns.
            return new TableDefinition ( "xmlparsefields", colDefs, indexDefs, DbSpace.NotSpecified, typeof ( xmlparsefields ), "dranerel" );
        }

        #endregion DataObject overrides

        #region TableDef

        /// <summary>
        /// This field is static, so it never belongs to a serialized instance. Each process
        /// rebuilds it when the type is loaded.
        /// </summary>
        [NonSerialized ( )]
        private static TableDefinition _tableDef = initTableDef ();

        /// <summary>
        /// Derived from the class name, so renaming the class changes this value but not the name
        /// in the TableDefinition. If two threads fill it at the same time, both store the same
        /// string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(xmlparsefields).Name;
                return _tableName;
            }
        }

        #endregion TableDef

        private static string _tableName = null;

        #region Columns class

        /// <summary>
        /// These fields are created when this nested class is first used, after _tableDef already
        /// exists. Each one is resolved by name against that definition, so a misspelled name does
        /// not match any column in it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);

            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);

            public static readonly CharColumn XMLTAG = DatabaseColumn.Create<CharColumn>("xmltag", _tableDef);

            public static readonly IntegerColumn DATEFORMAT = DatabaseColumn.Create<IntegerColumn>("dateformat", _tableDef);

            public static readonly IntegerColumn DATESEPARATOR = DatabaseColumn.Create<IntegerColumn>("dateseparator", _tableDef);

            public static readonly IntegerColumn USEVALIDATION = DatabaseColumn.Create<IntegerColumn>("usevalidation", _tableDef);

            public static readonly CharColumn DECSYMBOL = DatabaseColumn.Create<CharColumn>("decsymbol", _tableDef);

            public static readonly IntegerColumn DECPLACES = DatabaseColumn.Create<IntegerColumn>("decplaces", _tableDef);

            public static readonly CharColumn GRPSYMBOL = DatabaseColumn.Create<CharColumn>("grpsymbol", _tableDef);

            public static readonly IntegerColumn GRPDIGITS = DatabaseColumn.Create<IntegerColumn>("grpdigits", _tableDef);

            public static readonly CharColumn CURRSYMBOL = DatabaseColumn.Create<CharColumn>("currsymbol", _tableDef);

            public static readonly IntegerColumn CURRMASK = DatabaseColumn.Create<IntegerColumn>("currmask", _tableDef);

            public static readonly IntegerColumn ONESPACE = DatabaseColumn.Create<IntegerColumn>("onespace", _tableDef);

            public static readonly CharColumn STRIPP = DatabaseColumn.Create<CharColumn>("stripp", _tableDef);

            public static readonly IntegerColumn KEYWORDFLAG = DatabaseColumn.Create<IntegerColumn>("keywordflag", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly IntegerColumn FIELDID = DatabaseColumn.Create<IntegerColumn>("fieldid", _tableDef);

            public static readonly IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>("currencyformatnum", _tableDef);

            /// <summary>
            /// The order of All follows colDefs. Keep both lists in step when columns are added.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PARSEFILENUM, ITEMTYPENUM, KEYTYPENUM, XMLTAG, DATEFORMAT, DATESEPARATOR, USEVALIDATION, DECSYMBOL, DECPLACES, GRPSYMBOL, GRPDIGITS, CURRSYMBOL, CURRMASK, ONESPACE, STRIPP, KEYWORDFLAG, FLAGS, FIELDID, CURRENCYFORMATNUM });
        }

        /// <summary>
        /// Plain constant names for building queries by text. Each must equal the matching
        /// ColumnDefinition name.
        /// </summary>
        public static class ColumnNames
        {
            public const string PARSEFILENUM = "parsefilenum";

            public const string ITEMTYPENUM = "itemtypenum";

            public const string KEYTYPENUM = "keytypenum";

            public const string XMLTAG = "xmltag";

            public const string DATEFORMAT = "dateformat";

            public const string DATESEPARATOR = "dateseparator";

            public const string USEVALIDATION = "usevalidation";

            public const string DECSYMBOL = "decsymbol";

            public const string DECPLACES = "decplaces";

            public const string GRPSYMBOL = "grpsymbol";

            public const string GRPDIGITS = "grpdigits";

            public const string CURRSYMBOL = "currsymbol";

            public const string CURRMASK = "currmask";

            public const string ONESPACE = "onespace";

            public const string STRIPP = "stripp";

            public const string KEYWORDFLAG = "keywordflag";

            public const string FLAGS = "flags";

            public const string FIELDID = "fieldid";

            public const string CURRENCYFORMATNUM = "currencyformatnum";
        }
        #endregion Columns class member data and properties

        #region Column Var Data

        // __backing_fields
        private long _parsefilenum;

        private long _itemtypenum;

        private long _keytypenum;

        /// <summary>
        /// Text fields start from the shared default string instead of null, because the columns
        /// are declared not null.
        /// </summary>
        private string _xmltag = Common.Default.ONBASE_DEFAULT_STRING;

        private long _dateformat;

        private long _dateseparator;

        private long _usevalidation;

        private string _decsymbol = Common.Default.ONBASE_DEFAULT_STRING;

        private long _decplaces;

        private string _grpsymbol = Common.Default.ONBASE_DEFAULT_STRING;

        private long _grpdigits;

        private string _currsymbol = Common.Default.ONBASE_DEFAULT_STRING;

        private long _currmask;

        private long _onespace;

        private string _stripp = Common.Default.ONBASE_DEFAULT_STRING;

        private long _keywordflag;

        private long _flags;

        private long _fieldid;

        private long _currencyformatnum;

        #endregion Column Var Data
    }
}
