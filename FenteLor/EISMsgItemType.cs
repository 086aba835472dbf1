/*
 * Maps one row of the eismsgitemtype table to an object. Each column has a private backing field,
 * a public property whose setter goes through setFieldIfDifferent, a typed handle in Columns, a
 * name constant in ColumnNames, a binding in the map action and a ColumnDefinition in
 * initTableDef. The table definition is static, is built once when the type initializes, and is
 * shared by the column handles and GetTableDefinition. SetMaxnumKey fills the primary key from
 * KeyGenerator only while it is still zero. Adding or renaming a column means changing every one
 * of those places with the same string.
 */
using System;
using Meldanix.Data;

namespace FenteLor{
    [Serializable]
    public sealed class eismsgitemtype : DataObject{
        /// <summary>
        /// Returns the one static definition built by initTableDef, so every instance reports the
        /// same columns, index and schema.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition(){
            return _tableDef;
        }

        /// <summary>
        /// Each handle is created against _tableDef. Reading _tableDef forces the outer type's
        /// static initializer to run first. That holds only because initTableDef never refers to
        /// Columns; if it did, these handles would be created while _tableDef was still null.
        /// </summary>
        public static class Columns{
            /// <summary>
            /// The handle is tied to its column only by this string, which must match the name
            /// given in initTableDef and in ColumnNames.
            /// </summary>
            public static readonly IntegerColumn EISMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemtypenum", _tableDef);
            public static readonly CharColumn EISMSGITEMTYPENAME = DatabaseColumn.Create<CharColumn>("eismsgitemtypename", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly IntegerColumn XSDBLOBNUM = DatabaseColumn.Create<IntegerColumn>("xsdblobnum", _tableDef);
            public static readonly CharColumn XSDNAME = DatabaseColumn.Create<CharColumn>("xsdname", _tableDef);
            public static readonly CharColumn XSDROOTNAME = DatabaseColumn.Create<CharColumn>("xsdrootname", _tableDef);
            public static readonly IntegerColumn FORMATTYPE = DatabaseColumn.Create<IntegerColumn>("formattype", _tableDef);
            public static readonly CharColumn STYLESHEETNAME = DatabaseColumn.Create<CharColumn>("stylesheetname", _tableDef);
            public static readonly IntegerColumn STYLESHEETBLOBNUM = DatabaseColumn.Create<IntegerColumn>("stylesheetblobnum", _tableDef);
            public static readonly IntegerColumn ARCHIVEAFTERNUMSECS = DatabaseColumn.Create<IntegerColumn>("archiveafternumsecs", _tableDef);
            public static readonly IntegerColumn DELETEAFTERNUMSECS = DatabaseColumn.Create<IntegerColumn>("deleteafternumsecs", _tableDef);
            public static readonly IntegerColumn PURGEAFTERNUMSECS = DatabaseColumn.Create<IntegerColumn>("purgeafternumsecs", _tableDef);
            public static readonly CharColumn AUTONAMESTRING = DatabaseColumn.Create<CharColumn>("autonamestring", _tableDef);
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn EISSERLIZNRULENUM = DatabaseColumn.Create<IntegerColumn>("eisserliznrulenum", _tableDef);
            public static readonly IntegerColumn EISOFFRAMPNUM = DatabaseColumn.Create<IntegerColumn>("eisofframpnum", _tableDef);
            /// <summary>
            /// All lists every handle above in the same order as the column definitions in
            /// initTableDef. A new column must be appended here as well, or All will not include
            /// it.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                EISMSGITEMTYPENUM, 
                EISMSGITEMTYPENAME, 
                DESCRIPTION, 
                XSDBLOBNUM, 
                XSDNAME, 
                XSDROOTNAME, 
                FORMATTYPE, 
                STYLESHEETNAME, 
                STYLESHEETBLOBNUM, 
                ARCHIVEAFTERNUMSECS, 
                DELETEAFTERNUMSECS, 
                PURGEAFTERNUMSECS, 
                AUTONAMESTRING, 
                LASTMODIFIED, 
                FLAGS, 
                EISSERLIZNRULENUM, 
                EISOFFRAMPNUM });
        }

        /// <summary>
        /// Compile-time constants usable where a constant string is required, such as attribute
        /// arguments or switch labels. They duplicate the strings in Columns and initTableDef and
        /// are not checked against them.
        /// </summary>
        public static class ColumnNames{
            public const string EISMSGITEMTYPENUM = "eismsgitemtypenum";
            public const string EISMSGITEMTYPENAME = "eismsgitemtypename";
            public const string DESCRIPTION = "description";
            public const string XSDBLOBNUM = "xsdblobnum";
            public const string XSDNAME = "xsdname";
            public const string XSDROOTNAME = "xsdrootname";
            public const string FORMATTYPE = "formattype";
            public const string STYLESHEETNAME = "stylesheetname";
            public const string STYLESHEETBLOBNUM = "stylesheetblobnum";
            public const string ARCHIVEAFTERNUMSECS = "archiveafternumsecs";
            public const string DELETEAFTERNUMSECS = "deleteafternumsecs";
            public const string PURGEAFTERNUMSECS = "purgeafternumsecs";
            public const string AUTONAMESTRING = "autonamestring";
            public const string LASTMODIFIED = "lastmodified";
            public const string FLAGS = "flags";
            public const string EISSERLIZNRULENUM = "eisserliznrulenum";
            public const string EISOFFRAMPNUM = "eisofframpnum";
        }
        
        /// <summary>
        /// Primary key; 0 means no key has been assigned yet, which is the value SetMaxnumKey tests
        /// for.
        /// </summary>
        private long _eismsgitemtypenum;
        public long eismsgitemtypenum {
            get{ return _eismsgitemtypenum; }
            // Setters pass the field by reference together with its column name to
            // setFieldIfDifferent rather than assigning it. The map action in InitializeColumns
            // writes the backing fields directly and so does not go through these setters.
            set{ setFieldIfDifferent(ref _eismsgitemtypenum, value, "eismsgitemtypenum"); }
        }
        
        /// <summary>
        /// String fields start at the shared default string constant rather than null, and
        /// lastmodified starts at the shared default DateTime; long fields start at 0. A new object
        /// keeps these values until a setter or the mapper changes them.
        /// </summary>
        private string _eismsgitemtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string eismsgitemtypename {
            get{ return _eismsgitemtypename; }
            set{ setFieldIfDifferent(ref _eismsgitemtypename, value, "eismsgitemtypename"); }
        }
        
        private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string description {
            get{ return _description; }
            set{ setFieldIfDifferent(ref _description, value, "description"); }
        }
        
        private long _xsdblobnum;
        public long xsdblobnum {
            get{ return _xsdblobnum; }
            set{ setFieldIfDifferent(ref _xsdblobnum, value, "xsdblobnum"); }
        }
        
        private string _xsdname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string xsdname {
            get{ return _xsdname; }
            set{ setFieldIfDifferent(ref _xsdname, value, "xsdname"); }
        }
        
        private string _xsdrootname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string xsdrootname {
            get{ return _xsdrootname; }
            set{ setFieldIfDifferent(ref _xsdrootname, value, "xsdrootname"); }
        }
        
        private long _formattype;
        public long formattype {
            get{ return _formattype; }
            set{ setFieldIfDifferent(ref _formattype, value, "formattype"); }
        }
        
        private string _stylesheetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string stylesheetname {
            get{ return _stylesheetname; }
            set{ setFieldIfDifferent(ref _stylesheetname, value, "stylesheetname"); }
        }
        
        private long _stylesheetblobnum;
        public long stylesheetblobnum {
            get{ return _stylesheetblobnum; }
            set{ setFieldIfDifferent(ref _stylesheetblobnum, value, "stylesheetblobnum"); }
        }
        
        private long _archiveafternumsecs;
        public long archiveafternumsecs {
            get{ return _archiveafternumsecs; }
            set{ setFieldIfDifferent(ref _archiveafternumsecs, value, "archiveafternumsecs"); }
        }
        
        private long _deleteafternumsecs;
        public long deleteafternumsecs {
            get{ return _deleteafternumsecs; }
            set{ setFieldIfDifferent(ref _deleteafternumsecs, value, "deleteafternumsecs"); }
        }
        
        private long _purgeafternumsecs;
        public long purgeafternumsecs {
            get{ return _purgeafternumsecs; }
            set{ setFieldIfDifferent(ref _purgeafternumsecs, value, "purgeafternumsecs"); }
        }
        
        private string _autonamestring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string autonamestring {
            get{ return _autonamestring; }
            set{ setFieldIfDifferent(ref _autonamestring, value, "autonamestring"); }
        }
        
        private DateTime _lastmodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime lastmodified {
            get{ return _lastmodified; }
            set{ setFieldIfDifferent(ref _lastmodified, value, "lastmodified"); }
        }
        
        private long _flags;
        public long flags {
            get{ return _flags; }
            set{ setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        private long _eisserliznrulenum;
        public long eisserliznrulenum {
            get{ return _eisserliznrulenum; }
            set{ setFieldIfDifferent(ref _eisserliznrulenum, value, "eisserliznrulenum"); }
        }
        
        private long _eisofframpnum;
        public long eisofframpnum {
            get{ return _eisofframpnum; }
            set{ setFieldIfDifferent(ref _eisofframpnum, value, "eisofframpnum"); }
        }
        
        /// <summary>
        /// Parameterless constructor; every field holds its initializer value afterwards.
        /// </summary>
        public eismsgitemtype() {}
        
        private static string _tableName;
        /// <summary>
        /// Lazily caches typeof(eismsgitemtype).Name. That equals the tableName passed in
        /// initTableDef only while the class keeps its current name. Two threads racing here both
        /// store the same string.
        /// </summary>
        public static string TableName{
            get{
                if (_tableName == null){
                    _tableName = typeof(eismsgitemtype).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate that binds each private backing field by reference to its column
        /// handle. The delegate reads this instance's fields, so it acts on this object. A field
        /// left out of the list has no binding through this action.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _eismsgitemtypenum, Columns.EISMSGITEMTYPENUM);
                objectMapper.MapColumn(ref _eismsgitemtypename, Columns.EISMSGITEMTYPENAME);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _xsdblobnum, Columns.XSDBLOBNUM);
                objectMapper.MapColumn(ref _xsdname, Columns.XSDNAME);
                objectMapper.MapColumn(ref _xsdrootname, Columns.XSDROOTNAME);
                objectMapper.MapColumn(ref _formattype, Columns.FORMATTYPE);
                objectMapper.MapColumn(ref _stylesheetname, Columns.STYLESHEETNAME);
                objectMapper.MapColumn(ref _stylesheetblobnum, Columns.STYLESHEETBLOBNUM);
                objectMapper.MapColumn(ref _archiveafternumsecs, Columns.ARCHIVEAFTERNUMSECS);
                objectMapper.MapColumn(ref _deleteafternumsecs, Columns.DELETEAFTERNUMSECS);
                objectMapper.MapColumn(ref _purgeafternumsecs, Columns.PURGEAFTERNUMSECS);
                objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);
                objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _eisserliznrulenum, Columns.EISSERLIZNRULENUM);
                objectMapper.MapColumn(ref _eisofframpnum, Columns.EISOFFRAMPNUM);
            });
        }

        /// <summary>
        /// Built once during type initialization and shared by every instance and by the Columns
        /// handles.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Assigns a key only when eismsgitemtypenum is 0. An object that already holds a key, say
        /// 57, keeps it. A new object holding 0 gets the value from KeyGenerator.GenerateLegacyKey
        /// for the given data source and the EISMessageItemTypeNum legacy key, and that value is
        /// stored through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if(eismsgitemtypenum == 0)
            {
                eismsgitemtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.EISMessageItemTypeNum);
            }
            
            return;
        }

        /// <summary>
        /// Returns false in every case.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds seventeen column definitions whose Property strings name the private backing
        /// fields, one unique index, the default dbspace and the schema. Char columns are declared
        /// with fixed lengths: 60 for the name, 255 for description, 250 for the xsd and stylesheet
        /// names, and 150 for autonamestring.
        /// </summary>
        internal static TableDefinition initTableDef(){
            ColumnDefinition[] columns = new ColumnDefinition[] { 
				new ColumnDefinition( "eismsgitemtypenum", Meldanix.Data.DataType.Int) {
					// Property must spell the backing field exactly, so renaming
					// _eismsgitemtypenum also means changing this string. This is the only column
					// marked primary and the only one with a nonzero MaxNumKey; every other column
					// has 0.
					Property = "_eismsgitemtypenum", 
					IsPrimary = true, 
					IsIdentity = false, 
					MaxNumKey = 1244
				},
				new ColumnDefinition( "eismsgitemtypename", Meldanix.Data.DataType.Char, 60) {
					Property = "_eismsgitemtypename", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "description", Meldanix.Data.DataType.Char, 255) {
					Property = "_description", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "xsdblobnum", Meldanix.Data.DataType.Int) {
					Property = "_xsdblobnum", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "xsdname", Meldanix.Data.DataType.Char, 250) {
					Property = "_xsdname", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "xsdrootname", Meldanix.Data.DataType.Char, 250) {
					Property = "_xsdrootname", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "formattype", Meldanix.Data.DataType.Int) {
					Property = "_formattype", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "stylesheetname", Meldanix.Data.DataType.Char, 250) {
					Property = "_stylesheetname", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "stylesheetblobnum", Meldanix.Data.DataType.Int) {
					Property = "_stylesheetblobnum", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "archiveafternumsecs", Meldanix.Data.DataType.Int) {
					Property = "_archiveafternumsecs", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "deleteafternumsecs", Meldanix.Data.DataType.Int) {
					Property = "_deleteafternumsecs", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "purgeafternumsecs", Meldanix.Data.DataType.Int) {
					Property = "_purgeafternumsecs", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "autonamestring", Meldanix.Data.DataType.Char, 150) {
					Property = "_autonamestring", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "lastmodified", Meldanix.Data.DataType.DateTime) {
					Property = "_lastmodified", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "flags", Meldanix.Data.DataType.Int) {
					Property = "_flags", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "eisserliznrulenum", Meldanix.Data.DataType.Int) {
					Property = "_eisserliznrulenum", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "eisofframpnum", Meldanix.Data.DataType.Int) {
					Property = "_eisofframpnum", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				}
			};
			// The single index, eismsgitemtype1, covers columns[0] only and is declared unique. It
			// therefore depends on the key column staying first in the array; reordering the
			// columns would move the index onto a different column.
			IndexDefinition[] indexDefinitions = new IndexDefinition[] {
				new IndexDefinition( 
				"eismsgitemtype1", 
				new ColumnDefinition[] { 
					columns[0]
				}, 
				Meldanix.Data.DbSpace.Default) {
					IsUnique = true
				},
			};
			// The tableName given here must equal the class name for the TableName property to
			// agree with it.
			return new TableDefinition(
                    tableName : "eismsgitemtype" , 
                    columns : columns, 
                    indexes : indexDefinitions, 
                    dbspace : Meldanix.Data.DbSpace.Default, 
                    dataObjectType : typeof(eismsgitemtype),
                    schemaName : "dranerel");
        }
    }
}
