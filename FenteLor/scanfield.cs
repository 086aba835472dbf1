/*
 * Maps one row of the "scanfield" table onto a serializable DataObject and describes that table to
 * the data layer. A single static TableDefinition, built once by initTableDef when the type
 * initializes, is what GetTableDefinition returns and what every column object in Columns is
 * created against. The field list, that definition, the map action and Columns all describe the
 * same 29 columns in the same order. Property setters pass each changed field, with its column
 * name, to the base setFieldIfDifferent, while InitializeColumns binds each private field by
 * reference to its column object. SetMaxnumKey fills the primary key from the legacy key generator
 * only while it is still zero.
 */
namespace FenteLor
{
	using System;
	using System.Collections.Generic;
	using Meldanix.Data;
	using FenteLor;
	
	/// <summary>
	/// Instance fields below are included when an instance is serialized by the runtime; static
	/// fields such as _tableDef and _tableName are never part of that, and each type load rebuilds
	/// them.
	/// </summary>
	[Serializable]
    public sealed class scanfield : DataObject
    {
        #region Members
        /// <summary>
        /// Built by initTableDef during type initialization and shared by every instance; C# runs
        /// this initializer before the first access to any static field of scanfield, so Columns,
        /// which reads it, always sees it filled.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Primary key of the row; zero, the long default, means no key has been assigned yet,
        /// which is the state SetMaxnumKey tests for.
        /// </summary>
        private long _scanfieldnum;
        /// <summary>
        /// Text fields start at the shared default string constant rather than null, so a new
        /// instance's text columns hold that constant until they are set or mapped.
        /// </summary>
        private string _scanfieldname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Long fields back the columns declared DataType.Integer in initTableDef and start at
        /// zero.
        /// </summary>
        private long _barcodetype;
        private string _datamatch = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _deltax;
        private long _deltay;
        private long _expect;
        private long _keysetnum;
        private long _keytypeflag;
        private long _keytypenum;
        private long _keywordflag;
        private long _itemtypenum;
        private long _itrevnum;
        private long _resolution;
        private long _topx;
        private long _topy;
        private long _externaldataflag;
        private string _externaldataform = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _dateformat;
        private long _dateseparator;
        private long _currmask;
        private long _decplaces;
        private string _decsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _grpdigits;
        private string _grpsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _currsymbol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _minoccurrences;
        private long _currencyformatnum;
        private long _unityopernum;
        /// <summary>
        /// Cache for TableName, filled on first read; being static, it is shared by all instances.
        /// </summary>
        private static string _tableName;
        #endregion

        #region DataObject Overrides

        /// <summary>
        /// Every instance returns the same static definition, so changes to columns or indexes
        /// belong in initTableDef, not here.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() 
        { 
            return _tableDef; 
        } 

        #endregion

        #region Properties
        /// <summary>
        /// Every property follows this shape: the getter returns the backing field, and the setter
        /// hands that field by reference, the new value and the matching ColumnNames constant to
        /// the base class setFieldIfDifferent. When adding a column, keep field and constant
        /// paired, since a mismatched constant would tie this field to another column's name.
        /// </summary>
        public long scanfieldnum
        {
            get { return _scanfieldnum; }
            // The key can be set here directly; SetMaxnumKey uses this same setter, and a
            // caller-set nonzero key makes it generate nothing.
            set { setFieldIfDifferent(ref _scanfieldnum, value, ColumnNames.SCANFIELDNUM); }
        }

        public string scanfieldname
        {
            get { return _scanfieldname; }
            set { setFieldIfDifferent(ref _scanfieldname, value, ColumnNames.SCANFIELDNAME); }
        }

        public long barcodetype
        {
            get { return _barcodetype; }
            set { setFieldIfDifferent(ref _barcodetype, value, ColumnNames.BARCODETYPE); }
        }

        public string datamatch
        {
            get { return _datamatch; }
            set { setFieldIfDifferent(ref _datamatch, value, ColumnNames.DATAMATCH); }
        }

        public long deltax
        {
            get { return _deltax; }
            set { setFieldIfDifferent(ref _deltax, value, ColumnNames.DELTAX); }
        }

        public long deltay
        {
            get { return _deltay; }
            set { setFieldIfDifferent(ref _deltay, value, ColumnNames.DELTAY); }
        }

        public long expect
        {
            get { return _expect; }
            set { setFieldIfDifferent(ref _expect, value, ColumnNames.EXPECT); }
        }

        public long keysetnum
        {
            get { return _keysetnum; }
            set { setFieldIfDifferent(ref _keysetnum, value, ColumnNames.KEYSETNUM); }
        }

        public long keytypeflag
        {
            get { return _keytypeflag; }
            set { setFieldIfDifferent(ref _keytypeflag, value, ColumnNames.KEYTYPEFLAG); }
        }

        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM); }
        }

        public long keywordflag
        {
            get { return _keywordflag; }
            set { setFieldIfDifferent(ref _keywordflag, value, ColumnNames.KEYWORDFLAG); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
        }

        public long itrevnum
        {
            get { return _itrevnum; }
            set { setFieldIfDifferent(ref _itrevnum, value, ColumnNames.ITREVNUM); }
        }

        public long resolution
        {
            get { return _resolution; }
            set { setFieldIfDifferent(ref _resolution, value, ColumnNames.RESOLUTION); }
        }

        public long topx
        {
            get { return _topx; }
            set { setFieldIfDifferent(ref _topx, value, ColumnNames.TOPX); }
        }

        public long topy
        {
            get { return _topy; }
            set { setFieldIfDifferent(ref _topy, value, ColumnNames.TOPY); }
        }

        public long externaldataflag
        {
            get { return _externaldataflag; }
            set { setFieldIfDifferent(ref _externaldataflag, value, ColumnNames.EXTERNALDATAFLAG); }
        }

        public string externaldataform
        {
            get { return _externaldataform; }
            set { setFieldIfDifferent(ref _externaldataform, value, ColumnNames.EXTERNALDATAFORM); }
        }

        public long dateformat
        {
            get { return _dateformat; }
            set { setFieldIfDifferent(ref _dateformat, value, ColumnNames.DATEFORMAT); }
        }

        public long dateseparator
        {
            get { return _dateseparator; }
            set { setFieldIfDifferent(ref _dateseparator, value, ColumnNames.DATESEPARATOR); }
        }

        public long currmask
        {
            get { return _currmask; }
            set { setFieldIfDifferent(ref _currmask, value, ColumnNames.CURRMASK); }
        }

        public long decplaces
        {
            get { return _decplaces; }
            set { setFieldIfDifferent(ref _decplaces, value, ColumnNames.DECPLACES); }
        }

        public string decsymbol
        {
            get { return _decsymbol; }
            set { setFieldIfDifferent(ref _decsymbol, value, ColumnNames.DECSYMBOL); }
        }

        public long grpdigits
        {
            get { return _grpdigits; }
            set { setFieldIfDifferent(ref _grpdigits, value, ColumnNames.GRPDIGITS); }
        }

        public string grpsymbol
        {
            get { return _grpsymbol; }
            set { setFieldIfDifferent(ref _grpsymbol, value, ColumnNames.GRPSYMBOL); }
        }

        public string currsymbol
        {
            get { return _currsymbol; }
            set { setFieldIfDifferent(ref _currsymbol, value, ColumnNames.CURRSYMBOL); }
        }

        public long minoccurrences
        {
            get { return _minoccurrences; }
            set { setFieldIfDifferent(ref _minoccurrences, value, ColumnNames.MINOCCURRENCES); }
        }

        public long currencyformatnum
        {
            get { return _currencyformatnum; }
            set { setFieldIfDifferent(ref _currencyformatnum, value, ColumnNames.CURRENCYFORMATNUM); }
        }

        public long unityopernum
        {
            get { return _unityopernum; }
            set { setFieldIfDifferent(ref _unityopernum, value, ColumnNames.UNITYOPERNUM); }
        }


        /// <summary>
        /// Lazily computed; the value is always typeof(scanfield).Name, which is "scanfield", the
        /// same string initTableDef passes to TableDefinition. The null check is unsynchronized, so
        /// concurrent first reads may both assign, each storing that same string.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if ( _tableName == null )
                {
                    // Taken from reflection, so renaming the class changes this value but not the
                    // literal table name given in initTableDef.
                    _tableName = typeof(scanfield).Name;
                }

                return _tableName;
            }
        }
        #endregion

        #region DataObject Overrides
        /// <summary>
        /// Registers one map action with the builder; the lambda captures this instance, so each
        /// MapColumn call receives a reference to this object's own field together with the Columns
        /// entry for the same column. Passing by ref lets the mapper both read and assign the field
        /// in place.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction( (IDataObjectMapper objectMapper) => {
                // One call per column, 29 in all, in the same order as initTableDef and
                // Columns.All; a column added elsewhere but left out here is not bound to any
                // field by this action.
                objectMapper.MapColumn(ref _scanfieldnum, Columns.SCANFIELDNUM);
                objectMapper.MapColumn(ref _scanfieldname, Columns.SCANFIELDNAME);
                objectMapper.MapColumn(ref _barcodetype, Columns.BARCODETYPE);
                objectMapper.MapColumn(ref _datamatch, Columns.DATAMATCH);
                objectMapper.MapColumn(ref _deltax, Columns.DELTAX);
                objectMapper.MapColumn(ref _deltay, Columns.DELTAY);
                objectMapper.MapColumn(ref _expect, Columns.EXPECT);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref _keytypeflag, Columns.KEYTYPEFLAG);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _keywordflag, Columns.KEYWORDFLAG);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
                objectMapper.MapColumn(ref _resolution, Columns.RESOLUTION);
                objectMapper.MapColumn(ref _topx, Columns.TOPX);
                objectMapper.MapColumn(ref _topy, Columns.TOPY);
                objectMapper.MapColumn(ref _externaldataflag, Columns.EXTERNALDATAFLAG);
                objectMapper.MapColumn(ref _externaldataform, Columns.EXTERNALDATAFORM);
                objectMapper.MapColumn(ref _dateformat, Columns.DATEFORMAT);
                objectMapper.MapColumn(ref _dateseparator, Columns.DATESEPARATOR);
                objectMapper.MapColumn(ref _currmask, Columns.CURRMASK);
                objectMapper.MapColumn(ref _decplaces, Columns.DECPLACES);
                objectMapper.MapColumn(ref _decsymbol, Columns.DECSYMBOL);
                objectMapper.MapColumn(ref _grpdigits, Columns.GRPDIGITS);
                objectMapper.MapColumn(ref _grpsymbol, Columns.GRPSYMBOL);
                objectMapper.MapColumn(ref _currsymbol, Columns.CURRSYMBOL);
                objectMapper.MapColumn(ref _minoccurrences, Columns.MINOCCURRENCES);
                objectMapper.MapColumn(ref _currencyformatnum, Columns.CURRENCYFORMATNUM);
                objectMapper.MapColumn(ref _unityopernum, Columns.UNITYOPERNUM);

            });
        }

        /// <summary>
        /// Gives a new row its primary key: only while scanfieldnum is still zero does it ask
        /// KeyGenerator.GenerateLegacyKey for a value, passing dataSourceName and the
        /// LegacyKeys.ScanFormatNum identifier. For example, a fresh instance from the constructor
        /// holds 0 and receives the generated number, while one mapped with key 17 keeps 17 and no
        /// key is requested.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only exact zero counts as unassigned; a negative key is nonzero and is kept as is.
            if ( this.scanfieldnum == 0 )
            {
                // Assigned through the property rather than the field, so the generated key
                // reaches setFieldIfDifferent like any other change.
                this.scanfieldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ScanFormatNum);
            }
        }

        /// <summary>
        /// Fixed at false for every instance; the value depends on no field.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #region Database Initialization

        /// <summary>
        /// Builds the table description once per type: 29 column definitions, each giving its
        /// database column name, data type, optional char length and the private field it backs
        /// through Property, then one unique index on the key. It refers only to ColumnNames
        /// constants, never to Columns, which keeps it independent of Columns, whose fields are
        /// themselves built from the definition returned here.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only scanfieldnum is primary and has a nonzero MaxNumKey; every other column is
            // neither primary nor identity. Char columns give their length as the third argument:
            // scanfieldname 60, datamatch 51, externaldataform 250, decsymbol and grpsymbol 4,
            // currsymbol 6. Each Property string spells the private field name it refers to, so
            // renaming a field means updating its string here too.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[]{
                    new ColumnDefinition(ColumnNames.SCANFIELDNUM, DataType.Integer) { Property = "_scanfieldnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 24 }, 
                    new ColumnDefinition(ColumnNames.SCANFIELDNAME, DataType.Char, 60) { Property = "_scanfieldname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.BARCODETYPE, DataType.Integer) { Property = "_barcodetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.DATAMATCH, DataType.Char, 51) { Property = "_datamatch", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.DELTAX, DataType.Integer) { Property = "_deltax", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.DELTAY, DataType.Integer) { Property = "_deltay", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.EXPECT, DataType.Integer) { Property = "_expect", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.KEYSETNUM, DataType.Integer) { Property = "_keysetnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.KEYTYPEFLAG, DataType.Integer) { Property = "_keytypeflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.KEYTYPENUM, DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.KEYWORDFLAG, DataType.Integer) { Property = "_keywordflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.ITREVNUM, DataType.Integer) { Property = "_itrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.RESOLUTION, DataType.Integer) { Property = "_resolution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.TOPX, DataType.Integer) { Property = "_topx", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.TOPY, DataType.Integer) { Property = "_topy", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.EXTERNALDATAFLAG, DataType.Integer) { Property = "_externaldataflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.EXTERNALDATAFORM, DataType.Char, 250) { Property = "_externaldataform", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.DATEFORMAT, DataType.Integer) { Property = "_dateformat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.DATESEPARATOR, DataType.Integer) { Property = "_dateseparator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.CURRMASK, DataType.Integer) { Property = "_currmask", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.DECPLACES, DataType.Integer) { Property = "_decplaces", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.DECSYMBOL, DataType.Char, 4) { Property = "_decsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.GRPDIGITS, DataType.Integer) { Property = "_grpdigits", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.GRPSYMBOL, DataType.Char, 4) { Property = "_grpsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.CURRSYMBOL, DataType.Char, 6) { Property = "_currsymbol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.MINOCCURRENCES, DataType.Integer) { Property = "_minoccurrences", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.CURRENCYFORMATNUM, DataType.Integer) { Property = "_currencyformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                    new ColumnDefinition(ColumnNames.UNITYOPERNUM, DataType.Integer) { Property = "_unityopernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                };

            // The index "scanfield1" covers just the key column, picked by array position;
            // columnDefinitions[0] has to stay the scanfieldnum definition, or the index would
            // cover whichever column is moved to the front.
            IndexDefinition indexDescription = new IndexDefinition("scanfield1", new ColumnDefinition[] {
                                            columnDefinitions[0] /* scanfieldnum */}, DbSpace.FAST);
            // Declared unique, in line with the key column's IsPrimary flag.
            indexDescription.IsUnique = true;

            IndexDefinition[] indices = new IndexDefinition[] { indexDescription };

            // The literal "scanfield" and typeof(scanfield) tie this definition to this class; the
            // table, like its index, is placed in DbSpace.FAST.
            return new TableDefinition("scanfield", columnDefinitions, indices, DbSpace.FAST, typeof(scanfield), "dranerel");
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// A new instance starts with zero in every numeric field, including scanfieldnum, and the
        /// shared default string in every text field, so SetMaxnumKey will request a key for it.
        /// </summary>
        public scanfield() { }

        #endregion

        #region Static Column Collection

        /// <summary>
        /// A collection of <see cref="DatabaseColumn"/> that exist in the <see cref="scanfield"/> table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created from its name and _tableDef, so the name here refers
            /// to the ColumnDefinition of the same name, and the generic argument, IntegerColumn or
            /// CharColumn, follows that definition's DataType. These readonly statics are built
            /// when Columns is first touched, after scanfield's own static initialization has
            /// produced _tableDef.
            /// </summary>
            public static readonly IntegerColumn SCANFIELDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCANFIELDNUM, _tableDef);
            public static readonly CharColumn SCANFIELDNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SCANFIELDNAME, _tableDef);
            public static readonly IntegerColumn BARCODETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BARCODETYPE, _tableDef);
            public static readonly CharColumn DATAMATCH = DatabaseColumn.Create<CharColumn>(ColumnNames.DATAMATCH, _tableDef);
            public static readonly IntegerColumn DELTAX = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DELTAX, _tableDef);
            public static readonly IntegerColumn DELTAY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DELTAY, _tableDef);
            public static readonly IntegerColumn EXPECT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXPECT, _tableDef);
            public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYSETNUM, _tableDef);
            public static readonly IntegerColumn KEYTYPEFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPEFLAG, _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
            public static readonly IntegerColumn KEYWORDFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYWORDFLAG, _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
            public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITREVNUM, _tableDef);
            public static readonly IntegerColumn RESOLUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RESOLUTION, _tableDef);
            public static readonly IntegerColumn TOPX = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOPX, _tableDef);
            public static readonly IntegerColumn TOPY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOPY, _tableDef);
            public static readonly IntegerColumn EXTERNALDATAFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTERNALDATAFLAG, _tableDef);
            public static readonly CharColumn EXTERNALDATAFORM = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTERNALDATAFORM, _tableDef);
            public static readonly IntegerColumn DATEFORMAT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DATEFORMAT, _tableDef);
            public static readonly IntegerColumn DATESEPARATOR = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DATESEPARATOR, _tableDef);
            public static readonly IntegerColumn CURRMASK = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURRMASK, _tableDef);
            public static readonly IntegerColumn DECPLACES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DECPLACES, _tableDef);
            public static readonly CharColumn DECSYMBOL = DatabaseColumn.Create<CharColumn>(ColumnNames.DECSYMBOL, _tableDef);
            public static readonly IntegerColumn GRPDIGITS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GRPDIGITS, _tableDef);
            public static readonly CharColumn GRPSYMBOL = DatabaseColumn.Create<CharColumn>(ColumnNames.GRPSYMBOL, _tableDef);
            public static readonly CharColumn CURRSYMBOL = DatabaseColumn.Create<CharColumn>(ColumnNames.CURRSYMBOL, _tableDef);
            public static readonly IntegerColumn MINOCCURRENCES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MINOCCURRENCES, _tableDef);
            public static readonly IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURRENCYFORMATNUM, _tableDef);
            public static readonly IntegerColumn UNITYOPERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYOPERNUM, _tableDef);
            /// <summary>
            /// Groups all 29 column objects in definition order; static field initializers run in
            /// textual order, so All has to stay below every column it lists, or it would read null
            /// entries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SCANFIELDNUM, SCANFIELDNAME, BARCODETYPE, DATAMATCH, DELTAX, DELTAY, EXPECT, KEYSETNUM, KEYTYPEFLAG, KEYTYPENUM, KEYWORDFLAG, ITEMTYPENUM, ITREVNUM, RESOLUTION, TOPX, TOPY, EXTERNALDATAFLAG, EXTERNALDATAFORM, DATEFORMAT, DATESEPARATOR, CURRMASK, DECPLACES, DECSYMBOL, GRPDIGITS, GRPSYMBOL, CURRSYMBOL, MINOCCURRENCES, CURRENCYFORMATNUM, UNITYOPERNUM });
        }

        /// <summary>
        /// A collection of <see cref="System.String"/> containing the column names for the <see cref="scanfield"/> table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants used as the database column names in initTableDef and Columns
            /// and as the names passed by the property setters; being const, their values are
            /// copied into calling assemblies, so changing one requires those callers to be
            /// rebuilt.
            /// </summary>
            public const string SCANFIELDNUM = "scanfieldnum";
            public const string SCANFIELDNAME = "scanfieldname";
            public const string BARCODETYPE = "barcodetype";
            public const string DATAMATCH = "datamatch";
            public const string DELTAX = "deltax";
            public const string DELTAY = "deltay";
            public const string EXPECT = "expect";
            public const string KEYSETNUM = "keysetnum";
            public const string KEYTYPEFLAG = "keytypeflag";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYWORDFLAG = "keywordflag";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string ITREVNUM = "itrevnum";
            public const string RESOLUTION = "resolution";
            public const string TOPX = "topx";
            public const string TOPY = "topy";
            public const string EXTERNALDATAFLAG = "externaldataflag";
            public const string EXTERNALDATAFORM = "externaldataform";
            public const string DATEFORMAT = "dateformat";
            public const string DATESEPARATOR = "dateseparator";
            public const string CURRMASK = "currmask";
            public const string DECPLACES = "decplaces";
            public const string DECSYMBOL = "decsymbol";
            public const string GRPDIGITS = "grpdigits";
            public const string GRPSYMBOL = "grpsymbol";
            public const string CURRSYMBOL = "currsymbol";
            public const string MINOCCURRENCES = "minoccurrences";
            public const string CURRENCYFORMATNUM = "currencyformatnum";
            public const string UNITYOPERNUM = "unityopernum";
        }
        #endregion
    }
}
