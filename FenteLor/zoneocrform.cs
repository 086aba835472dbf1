/*
 * Maps a database table to an object. initTableDef builds the static table definition once, with
 * 20 typed columns, a primary key on zoneocrformnum and one unique index. Each private field is
 * exposed by a property whose setter routes through setFieldIfDifferent, and InitializeColumns
 * binds each field by reference to its typed column in the nested Columns class. A new object
 * starts with a key of 0, and SetMaxnumKey fills the key only while it is still 0. Column names
 * are repeated as literals in ColumnNames, initTableDef, the setters and Columns, so a rename must
 * touch all four.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;

using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Sealed, serializable row object for the zoneocrform table; every schema, mapping and key
    /// decision for the type is made inside this class, with the persistence work left to the
    /// DataObject base.
    /// </summary>
    [Serializable()]
    public sealed class zoneocrform : DataObject
    {
        #region DatabaseTable
                
        /// <summary>
        /// Returns the one static definition shared by every instance, so changing it at run time
        /// would affect all rows of this type, not just this object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion
        
        #region Column Name Constants
        /// <summary>
        /// Plain compile-time string constants, usable where a constant is needed; each value must
        /// stay identical to the matching literal in initTableDef and in the Columns class.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// zoneocrformnum
            /// </summary>
            public const string ZONEOCRFORMNUM = "zoneocrformnum";
            /// <summary>
            /// zoneocrformname
            /// </summary>
            public const string ZONEOCRFORMNAME = "zoneocrformname";
            /// <summary>
            /// itemtypenum
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            /// <summary>
            /// flags
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// suspectlevel
            /// </summary>
            public const string SUSPECTLEVEL = "suspectlevel";
            /// <summary>
            /// minocrpages
            /// </summary>
            public const string MINOCRPAGES = "minocrpages";
            /// <summary>
            /// maxocrpages
            /// </summary>
            public const string MAXOCRPAGES = "maxocrpages";
            /// <summary>
            /// vbscriptnum
            /// </summary>
            public const string VBSCRIPTNUM = "vbscriptnum";
            /// <summary>
            /// notetypenum
            /// </summary>
            public const string NOTETYPENUM = "notetypenum";
            /// <summary>
            /// seqkeytypes
            /// </summary>
            public const string SEQKEYTYPES = "seqkeytypes";
            /// <summary>
            /// institution
            /// </summary>
            public const string INSTITUTION = "institution";
            /// <summary>
            /// notetext
            /// </summary>
            public const string NOTETEXT = "notetext";
            /// <summary>
            /// identguid
            /// </summary>
            public const string IDENTGUID = "identguid";
            /// <summary>
            /// templatenote
            /// </summary>
            public const string TEMPLATENOTE = "templatenote";
            /// <summary>
            /// createduser
            /// </summary>
            public const string CREATEDUSER = "createduser";
            /// <summary>
            /// createddate
            /// </summary>
            public const string CREATEDDATE = "createddate";
            /// <summary>
            /// updateduser
            /// </summary>
            public const string UPDATEDUSER = "updateduser";
            /// <summary>
            /// updateddate
            /// </summary>
            public const string UPDATEDDATE = "updateddate";
            /// <summary>
            /// dbversion
            /// </summary>
            public const string DBVERSION = "dbversion";
            /// <summary>
            /// itemnum
            /// </summary>
            public const string ITEMNUM = "itemnum";
        }
        #endregion Column Name Constants
        #region Table Definition
        /// <summary>
        /// Builds the schema in three steps: 20 column definitions, then one index over the key
        /// column, then the TableDefinition that ties them to the table name and this type. Adding
        /// a column means growing the array, filling the next slot, and adding a field, a property,
        /// a MapColumn line, a Columns entry and an All entry to match.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
                // The array length must equal the number of slots filled below (0 through 19); a
                // slot left unfilled stays null inside the table definition.
                ColumnDefinition[] columns = new ColumnDefinition[20];

                // Only this column is primary and the only one with a nonzero MaxNumKey; with
                // IsIdentity false the database does not generate its value, so it comes from the
                // object, set by SetMaxnumKey when still 0.
                columns[0] = new ColumnDefinition("zoneocrformnum", DataType.INTEGER);
                // Each Property string matches the name of a private field declared further down;
                // renaming a field without updating this string breaks the pairing.
                columns[0].Property = "_zoneocrformnum";
                columns[0].IsPrimary = true;
                columns[0].IsIdentity = false;
                columns[0].MaxNumKey = 393;

                // CHAR columns carry an explicit length as the third argument: 100 here, 50 for
                // seqkeytypes and identguid, 250 for notetext, 255 for templatenote and 8 for
                // dbversion; integer and datetime columns take none.
                columns[1] = new ColumnDefinition("zoneocrformname", DataType.CHAR, 100);
                columns[1].Property = "_zoneocrformname";
                columns[1].IsPrimary = false;
                columns[1].IsIdentity = false;
                columns[1].MaxNumKey = 0;

                columns[2] = new ColumnDefinition("itemtypenum", DataType.INTEGER);
                columns[2].Property = "_itemtypenum";
                columns[2].IsPrimary = false;
                columns[2].IsIdentity = false;
                columns[2].MaxNumKey = 0;

                columns[3] = new ColumnDefinition("flags", DataType.INTEGER);
                columns[3].Property = "_flags";
                columns[3].IsPrimary = false;
                columns[3].IsIdentity = false;
                columns[3].MaxNumKey = 0;

                columns[4] = new ColumnDefinition("suspectlevel", DataType.INTEGER);
                columns[4].Property = "_suspectlevel";
                columns[4].IsPrimary = false;
                columns[4].IsIdentity = false;
                columns[4].MaxNumKey = 0;

                columns[5] = new ColumnDefinition("minocrpages", DataType.INTEGER);
                columns[5].Property = "_minocrpages";
                columns[5].IsPrimary = false;
                columns[5].IsIdentity = false;
                columns[5].MaxNumKey = 0;

                columns[6] = new ColumnDefinition("maxocrpages", DataType.INTEGER);
                columns[6].Property = "_maxocrpages";
                columns[6].IsPrimary = false;
                columns[6].IsIdentity = false;
                columns[6].MaxNumKey = 0;

                columns[7] = new ColumnDefinition("vbscriptnum", DataType.INTEGER);
                columns[7].Property = "_vbscriptnum";
                columns[7].IsPrimary = false;
                columns[7].IsIdentity = false;
                columns[7].MaxNumKey = 0;

                columns[8] = new ColumnDefinition("notetypenum", DataType.INTEGER);
                columns[8].Property = "_notetypenum";
                columns[8].IsPrimary = false;
                columns[8].IsIdentity = false;
                columns[8].MaxNumKey = 0;

                columns[9] = new ColumnDefinition("seqkeytypes", DataType.CHAR, 50);
                columns[9].Property = "_seqkeytypes";
                columns[9].IsPrimary = false;
                columns[9].IsIdentity = false;
                columns[9].MaxNumKey = 0;

                columns[10] = new ColumnDefinition("institution", DataType.INTEGER);
                columns[10].Property = "_institution";
                columns[10].IsPrimary = false;
                columns[10].IsIdentity = false;
                columns[10].MaxNumKey = 0;

                columns[11] = new ColumnDefinition("notetext", DataType.CHAR, 250);
                columns[11].Property = "_notetext";
                columns[11].IsPrimary = false;
                columns[11].IsIdentity = false;
                columns[11].MaxNumKey = 0;

                columns[12] = new ColumnDefinition("identguid", DataType.CHAR, 50);
                columns[12].Property = "_identguid";
                columns[12].IsPrimary = false;
                columns[12].IsIdentity = false;
                columns[12].MaxNumKey = 0;

                columns[13] = new ColumnDefinition("templatenote", DataType.CHAR, 255);
                columns[13].Property = "_templatenote";
                columns[13].IsPrimary = false;
                columns[13].IsIdentity = false;
                columns[13].MaxNumKey = 0;

                columns[14] = new ColumnDefinition("createduser", DataType.INTEGER);
                columns[14].Property = "_createduser";
                columns[14].IsPrimary = false;
                columns[14].IsIdentity = false;
                columns[14].MaxNumKey = 0;

                // The two DATETIME columns pair with DateTime fields that start at the shared
                // default date from Common.Default rather than at DateTime.MinValue.
                columns[15] = new ColumnDefinition("createddate", DataType.DATETIME);
                columns[15].Property = "_createddate";
                columns[15].IsPrimary = false;
                columns[15].IsIdentity = false;
                columns[15].MaxNumKey = 0;

                columns[16] = new ColumnDefinition("updateduser", DataType.INTEGER);
                columns[16].Property = "_updateduser";
                columns[16].IsPrimary = false;
                columns[16].IsIdentity = false;
                columns[16].MaxNumKey = 0;

                columns[17] = new ColumnDefinition("updateddate", DataType.DATETIME);
                columns[17].Property = "_updateddate";
                columns[17].IsPrimary = false;
                columns[17].IsIdentity = false;
                columns[17].MaxNumKey = 0;

                columns[18] = new ColumnDefinition("dbversion", DataType.CHAR, 8);
                columns[18].Property = "_dbversion";
                columns[18].IsPrimary = false;
                columns[18].IsIdentity = false;
                columns[18].MaxNumKey = 0;

                // Last slot, index 19, which is why the array was sized 20.
                columns[19] = new ColumnDefinition("itemnum", DataType.INTEGER);
                columns[19].Property = "_itemnum";
                columns[19].IsPrimary = false;
                columns[19].IsIdentity = false;
                columns[19].MaxNumKey = 0;

                // Exactly one index is declared, so only the key column has a declared uniqueness
                // rule; no other column or combination is indexed here.
                IndexDefinition[] indexes = new IndexDefinition[1];

                // Unique single-column index on columns[0], the same object as the primary key
                // definition, so two rows may not share a zoneocrformnum.
                indexes[0] = new IndexDefinition("zoneocrform1", new ColumnDefinition[] {columns[0]}, DbSpace.Data);
                indexes[0].IsUnique = true;

            // The literal table name equals the class name, which is what TableName also returns;
            // the type argument lets the definition refer back to this class, and the final string
            // is passed through unchanged.
            return new TableDefinition("zoneocrform",
                                            columns,
                                            indexes,
                                            DbSpace.Data, typeof(zoneocrform), "dranerel");
        }
        #endregion Table Definition
        #region Properties

        // Fields
        private long _zoneocrformnum;
        /// <summary>
        /// String fields start at the shared default string from Common.Default, not null; long
        /// fields start at 0, and a 0 key is what SetMaxnumKey treats as not yet assigned.
        /// </summary>
        private string _zoneocrformname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemtypenum;
        private long _flags;
        private long _suspectlevel;
        private long _minocrpages;
        private long _maxocrpages;
        private long _vbscriptnum;
        private long _notetypenum;
        private string _seqkeytypes = Common.Default.ONBASE_DEFAULT_STRING;
        private long _institution;
        private string _notetext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _identguid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _templatenote = Common.Default.ONBASE_DEFAULT_STRING;
        private long _createduser;
        private DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _updateduser;
        private DateTime _updateddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _dbversion = Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemnum;

        // Property Definitions

        // zoneocrformnum long 
        public long zoneocrformnum
        {
            // Getters return the backing field directly with no conversion or lazy work.
            get { return _zoneocrformnum; }

            // Each setter hands the field by reference, the new value and the column name to the
            // inherited setFieldIfDifferent; the name literal must match the column name in
            // initTableDef.
            set { setFieldIfDifferent<long>(ref _zoneocrformnum, value, "zoneocrformnum"); }
        }

        // zoneocrformname string 
        public string zoneocrformname
        {
            get { return _zoneocrformname; }

            set { setFieldIfDifferent<string>(ref _zoneocrformname, value, "zoneocrformname"); }
        }

        // itemtypenum long 
        public long itemtypenum
        {
            get { return _itemtypenum; }

            set { setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); }
        }

        // flags long 
        public long flags
        {
            get { return _flags; }

            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        // suspectlevel long 
        public long suspectlevel
        {
            get { return _suspectlevel; }

            set { setFieldIfDifferent<long>(ref _suspectlevel, value, "suspectlevel"); }
        }

        // minocrpages long 
        public long minocrpages
        {
            get { return _minocrpages; }

            // Any long is accepted here; no range and no ordering against maxocrpages is applied
            // in this class.
            set { setFieldIfDifferent<long>(ref _minocrpages, value, "minocrpages"); }
        }

        // maxocrpages long 
        public long maxocrpages
        {
            get { return _maxocrpages; }

            set { setFieldIfDifferent<long>(ref _maxocrpages, value, "maxocrpages"); }
        }

        // vbscriptnum long 
        public long vbscriptnum
        {
            get { return _vbscriptnum; }

            set { setFieldIfDifferent<long>(ref _vbscriptnum, value, "vbscriptnum"); }
        }

        // notetypenum long 
        public long notetypenum
        {
            get { return _notetypenum; }

            set { setFieldIfDifferent<long>(ref _notetypenum, value, "notetypenum"); }
        }

        // seqkeytypes string 
        public string seqkeytypes
        {
            get { return _seqkeytypes; }

            set { setFieldIfDifferent<string>(ref _seqkeytypes, value, "seqkeytypes"); }
        }

        // institution long 
        public long institution
        {
            get { return _institution; }

            set { setFieldIfDifferent<long>(ref _institution, value, "institution"); }
        }

        // notetext string 
        public string notetext
        {
            get { return _notetext; }

            set { setFieldIfDifferent<string>(ref _notetext, value, "notetext"); }
        }

        // identguid string 
        public string identguid
        {
            get { return _identguid; }

            set { setFieldIfDifferent<string>(ref _identguid, value, "identguid"); }
        }

        // templatenote string 
        public string templatenote
        {
            get { return _templatenote; }

            set { setFieldIfDifferent<string>(ref _templatenote, value, "templatenote"); }
        }

        // createduser long 
        public long createduser
        {
            get { return _createduser; }

            set { setFieldIfDifferent<long>(ref _createduser, value, "createduser"); }
        }

        // createddate DateTime (Date & Time)
        public DateTime createddate
        {
            get { return _createddate; }

            set { setFieldIfDifferent<DateTime>(ref _createddate, value, "createddate"); }
        }

        // updateduser long 
        public long updateduser
        {
            get { return _updateduser; }

            set { setFieldIfDifferent<long>(ref _updateduser, value, "updateduser"); }
        }

        // updateddate DateTime (Date & Time)
        public DateTime updateddate
        {
            get { return _updateddate; }

            set { setFieldIfDifferent<DateTime>(ref _updateddate, value, "updateddate"); }
        }

        // dbversion string 
        public string dbversion
        {
            get { return _dbversion; }

            set { setFieldIfDifferent<string>(ref _dbversion, value, "dbversion"); }
        }

        // itemnum long 
        public long itemnum
        {
            get { return _itemnum; }

            set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
        }
        #endregion Properties
        #region Table Name
        /// <summary>
        /// Cached table name, null until TableName is first read.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            get 
            {
                // NOTE: ClassName and TableName are always matching
                if (_tableName == null)
                {
                    // typeof(zoneocrform).Name is the bare class name without namespace, so the
                    // result is "zoneocrform", the same text passed to TableDefinition.
                    _tableName = typeof(zoneocrform).Name;
                }
                return _tableName; 
            }
        }
        #endregion Table Name
        
        #region Serialization/Object Initialization

        /// <summary>
        /// Static, so it belongs to the type and is built once during type initialization, before
        /// any instance or any GetTableDefinition call can read it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Parameterless constructor; all state comes from the field initializers above.
        /// </summary>
        public zoneocrform()
        {
        }

        /// <summary>
        /// Registers a lambda rather than mapping now; the lambda captures this instance, and each
        /// MapColumn call pairs one field by reference with its typed column, in the same order as
        /// the definition array.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( (objectMapper) =>
            {
                // Reading Columns triggers that nested class's static initialization, which in
                // turn reads _tableDef, so the definition must be built first, which the static
                // initializer guarantees.
                objectMapper.MapColumn( ref _zoneocrformnum, Columns.ZONEOCRFORMNUM );
                objectMapper.MapColumn( ref _zoneocrformname, Columns.ZONEOCRFORMNAME );
                objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
                objectMapper.MapColumn( ref _suspectlevel, Columns.SUSPECTLEVEL );
                objectMapper.MapColumn( ref _minocrpages, Columns.MINOCRPAGES );
                objectMapper.MapColumn( ref _maxocrpages, Columns.MAXOCRPAGES );
                objectMapper.MapColumn( ref _vbscriptnum, Columns.VBSCRIPTNUM );
                objectMapper.MapColumn( ref _notetypenum, Columns.NOTETYPENUM );
                objectMapper.MapColumn( ref _seqkeytypes, Columns.SEQKEYTYPES );
                objectMapper.MapColumn( ref _institution, Columns.INSTITUTION );
                objectMapper.MapColumn( ref _notetext, Columns.NOTETEXT );
                objectMapper.MapColumn( ref _identguid, Columns.IDENTGUID );
                objectMapper.MapColumn( ref _templatenote, Columns.TEMPLATENOTE );
                objectMapper.MapColumn( ref _createduser, Columns.CREATEDUSER );
                objectMapper.MapColumn( ref _createddate, Columns.CREATEDDATE );
                objectMapper.MapColumn( ref _updateduser, Columns.UPDATEDUSER );
                objectMapper.MapColumn( ref _updateddate, Columns.UPDATEDDATE );
                objectMapper.MapColumn( ref _dbversion, Columns.DBVERSION );
                objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
            } );
        }

        /// <summary>
        /// Fills the key only when it is still 0; a caller that already set a nonzero
        /// zoneocrformnum keeps it, and calling this twice does not replace a key generated by the
        /// first call.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Special case for legacy apps: both globals and dictionary must agree for this sequence.
            if ( zoneocrformnum == 0 )
            {
                // The new key comes from KeyGenerator for the given data source and this table's
                // LegacyKeys entry, and is stored through the property setter like any other
                // change.
                zoneocrformnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ZoneOCRFormNum );
            }
        }

        /// <summary>
        /// Always false for this type; nothing in the class switches it.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion Serialization
        #region Defaults
        #endregion Defaults
        #region Column Definitions
        /// <summary>
        /// Typed column objects, each created by name against _tableDef; a name missing from the
        /// definition, or spelled differently, would not match any column there.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the column zoneocrformnum of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn ZONEOCRFORMNUM = DatabaseColumn.Create<IntegerColumn>( "zoneocrformnum", _tableDef );
            /// <summary>
            /// Represents the column zoneocrformname of type CHAR.
            /// </summary>
            public static readonly CharColumn ZONEOCRFORMNAME = DatabaseColumn.Create<CharColumn>( "zoneocrformname", _tableDef );
            /// <summary>
            /// Represents the column itemtypenum of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
            /// <summary>
            /// Represents the column flags of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// Represents the column suspectlevel of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn SUSPECTLEVEL = DatabaseColumn.Create<IntegerColumn>( "suspectlevel", _tableDef );
            /// <summary>
            /// Represents the column minocrpages of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn MINOCRPAGES = DatabaseColumn.Create<IntegerColumn>( "minocrpages", _tableDef );
            /// <summary>
            /// Represents the column maxocrpages of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn MAXOCRPAGES = DatabaseColumn.Create<IntegerColumn>( "maxocrpages", _tableDef );
            /// <summary>
            /// Represents the column vbscriptnum of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>( "vbscriptnum", _tableDef );
            /// <summary>
            /// Represents the column notetypenum of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn NOTETYPENUM = DatabaseColumn.Create<IntegerColumn>( "notetypenum", _tableDef );
            /// <summary>
            /// Represents the column seqkeytypes of type CHAR.
            /// </summary>
            public static readonly CharColumn SEQKEYTYPES = DatabaseColumn.Create<CharColumn>( "seqkeytypes", _tableDef );
            /// <summary>
            /// Represents the column institution of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>( "institution", _tableDef );
            /// <summary>
            /// Represents the column notetext of type CHAR.
            /// </summary>
            public static readonly CharColumn NOTETEXT = DatabaseColumn.Create<CharColumn>( "notetext", _tableDef );
            /// <summary>
            /// Represents the column identguid of type CHAR.
            /// </summary>
            public static readonly CharColumn IDENTGUID = DatabaseColumn.Create<CharColumn>( "identguid", _tableDef );
            /// <summary>
            /// Represents the column templatenote of type CHAR.
            /// </summary>
            public static readonly CharColumn TEMPLATENOTE = DatabaseColumn.Create<CharColumn>( "templatenote", _tableDef );
            /// <summary>
            /// Represents the column createduser of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn CREATEDUSER = DatabaseColumn.Create<IntegerColumn>( "createduser", _tableDef );
            /// <summary>
            /// Represents the column createddate of type DATETIME.
            /// </summary>
            public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>( "createddate", _tableDef );
            /// <summary>
            /// Represents the column updateduser of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn UPDATEDUSER = DatabaseColumn.Create<IntegerColumn>( "updateduser", _tableDef );
            /// <summary>
            /// Represents the column updateddate of type DATETIME.
            /// </summary>
            public static readonly DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>( "updateddate", _tableDef );
            /// <summary>
            /// Represents the column dbversion of type CHAR.
            /// </summary>
            public static readonly CharColumn DBVERSION = DatabaseColumn.Create<CharColumn>( "dbversion", _tableDef );
            /// <summary>
            /// Represents the column itemnum of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );

            /// <summary>
            /// Groups all 20 typed columns in definition order; the trailing comma after ITEMNUM is
            /// legal in a C# array initializer.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
                ZONEOCRFORMNUM,
                ZONEOCRFORMNAME,
                ITEMTYPENUM,
                FLAGS,
                SUSPECTLEVEL,
                MINOCRPAGES,
                MAXOCRPAGES,
                VBSCRIPTNUM,
                NOTETYPENUM,
                SEQKEYTYPES,
                INSTITUTION,
                NOTETEXT,
                IDENTGUID,
                TEMPLATENOTE,
                CREATEDUSER,
                CREATEDDATE,
                UPDATEDUSER,
                UPDATEDDATE,
                DBVERSION,
                ITEMNUM,
            } );
        }
        #endregion Column Definitions
    }
}
