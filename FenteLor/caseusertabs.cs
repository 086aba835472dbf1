/*
 * Maps one row of the caseusertabs table to an object with thirteen properties: a user-defined tab
 * with its case and user keys, label, display options and links. Each property routes writes
 * through the base class's setFieldIfDifferent together with the column name. initTableDef builds
 * the table layout once into the static _tableDef. The nested Columns class creates its column
 * objects against that definition, and GetTableDefinition hands it to the base class.
 * InitializeColumns registers a delegate that binds all thirteen backing fields by reference to
 * their columns. SetMaxnumKey draws a primary key from the legacy key generator only while
 * caseusertabnum is zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
    /// <summary>
    /// Table that stores the information of the user defined CASE folder tab
    /// 
    /// TABLE: caseusertabs
    /// </summary>
    [Serializable]
    public sealed class caseusertabs : DataObject
    {
        /// <summary>
        /// Names of columns in caseusertabs.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These thirteen names, the Columns fields and the colDefs in initTableDef repeat the
            /// same strings in the same order. A rename or a new column must be made in all three
            /// places, plus a backing field and a MapColumn line.
            /// </summary>
            public const string CASEUSERTABNUM = "caseusertabnum";
            public const string CASEDEFNUM = "casedefnum";
            public const string CASEINSTANCENUM = "caseinstancenum";
            public const string USERNUM = "usernum";
            public const string CASETABNAME = "casetabname";
            public const string SHOWCOUNTS = "showcounts";
            public const string TABCOLOR = "tabcolor";
            public const string SEQUENCE = "sequence";
            public const string DISPLAYTYPE = "displaytype";
            public const string DESCRIPTION = "description";
            public const string FLAGS = "flags";
            public const string UDQQUERYNUM = "udqquerynum";
            public const string ENVELOPENUM = "envelopenum";
        }

        
        /// <summary>
        /// Column definitions in caseusertabs.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column is created against the outer _tableDef. Touching any of these fields
            /// first runs the caseusertabs static initializer, so initTableDef has built the
            /// definition before these lines use it.
            /// </summary>
            public static readonly IntegerColumn CASEUSERTABNUM = DatabaseColumn.Create<IntegerColumn>("caseusertabnum", _tableDef);
            public static readonly IntegerColumn CASEDEFNUM = DatabaseColumn.Create<IntegerColumn>("casedefnum", _tableDef);
            public static readonly IntegerColumn CASEINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("caseinstancenum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// CASETABNAME and DESCRIPTION are the only character columns; every other column is an
            /// IntegerColumn mapped to a long field.
            /// </summary>
            public static readonly CharColumn CASETABNAME = DatabaseColumn.Create<CharColumn>("casetabname", _tableDef);
            public static readonly IntegerColumn SHOWCOUNTS = DatabaseColumn.Create<IntegerColumn>("showcounts", _tableDef);
            public static readonly IntegerColumn TABCOLOR = DatabaseColumn.Create<IntegerColumn>("tabcolor", _tableDef);
            public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>("sequence", _tableDef);
            public static readonly IntegerColumn DISPLAYTYPE = DatabaseColumn.Create<IntegerColumn>("displaytype", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn UDQQUERYNUM = DatabaseColumn.Create<IntegerColumn>("udqquerynum", _tableDef);
            public static readonly IntegerColumn ENVELOPENUM = DatabaseColumn.Create<IntegerColumn>("envelopenum", _tableDef);
            /// <summary>
            /// All lists every column in the same order as colDefs.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(CASEUSERTABNUM, CASEDEFNUM, CASEINSTANCENUM, USERNUM, CASETABNAME, SHOWCOUNTS, TABCOLOR, SEQUENCE, DISPLAYTYPE, DESCRIPTION, FLAGS, UDQQUERYNUM, ENVELOPENUM);
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every integer column, including showcounts, is held as a long. These names must match
        /// the Property strings in initTableDef and the refs passed in InitializeColumns.
        /// </summary>
        private long _caseusertabnum;
        private long _casedefnum;
        private long _caseinstancenum;
        private long _usernum;
        private long _showcounts;
        private long _tabcolor;
        private long _sequence;
        private long _displaytype;
        private long _flags;
        private long _udqquerynum;
        private long _envelopenum;

        /// <summary>
        /// Primary key field
        /// </summary>
        public long caseusertabnum
        {
            get
            {
                return _caseusertabnum;
            }
            set
            {
                // Each setter hands its field by reference and its column name to the base class
                // rather than assigning directly, so keep the name string identical to
                // ColumnNames.
                setFieldIfDifferent(ref _caseusertabnum, value, "caseusertabnum");
            }
        }

        /// <summary>
        /// Foreign key for casedef table
        /// </summary>
        public long casedefnum
        {
            get
            {
                return _casedefnum;
            }
            set
            {
                setFieldIfDifferent(ref _casedefnum, value, "casedefnum");
            }
        }

        /// <summary>
        /// Foreign key for caseinstance
        /// </summary>
        public long caseinstancenum
        {
            get
            {
                return _caseinstancenum;
            }
            set
            {
                setFieldIfDifferent(ref _caseinstancenum, value, "caseinstancenum");
            }
        }

        /// <summary>
        /// Foreign key for user
        /// </summary>
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// Tab name
        /// </summary>
        public string casetabname
        {
            get
            {
                return _casetabname;
            }
            set
            {
                setFieldIfDifferent(ref _casetabname, value, "casetabname");
            }
        }

        /// <summary>
        /// Boolean; if true, show case part counts, if false don't show counts
        /// </summary>
        public long showcounts
        {
            get
            {
                return _showcounts;
            }
            set
            {
                // The setter accepts any long; nothing here limits it to the two states the
                // summary describes.
                setFieldIfDifferent(ref _showcounts, value, "showcounts");
            }
        }

        /// <summary>
        /// Tab background color
        /// </summary>
        public long tabcolor
        {
            get
            {
                return _tabcolor;
            }
            set
            {
                setFieldIfDifferent(ref _tabcolor, value, "tabcolor");
            }
        }

        /// <summary>
        /// Specifies the display order of tabs in a tabset
        /// </summary>
        public long sequence
        {
            get
            {
                return _sequence;
            }
            set
            {
                // Nothing here enforces ordering or uniqueness, and no index covers this column,
                // so two tabs can hold the same sequence value.
                setFieldIfDifferent(ref _sequence, value, "sequence");
            }
        }

        /// <summary>
        /// Enum; if 1 use CASEPARTSLIST, if 2 use CASEPARTTHUMBNAIL, if 3 use CASEPAGESTHUMBNAIL
        /// </summary>
        public long displaytype
        {
            get
            {
                return _displaytype;
            }
            set
            {
                // As with showcounts, the setter takes any long, and values outside 1 to 3 are not
                // rejected here.
                setFieldIfDifferent(ref _displaytype, value, "displaytype");
            }
        }

        /// <summary>
        /// Tab description
        /// </summary>
        public string description
        {
            get
            {
                return _description;
            }
            set
            {
                setFieldIfDifferent(ref _description, value, "description");
            }
        }

        /// <summary>
        /// Reserved for future use.
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Foreign key to the UDQUERY table.
        /// </summary>
        public long udqquerynum
        {
            get
            {
                return _udqquerynum;
            }
            set
            {
                // Like the other foreign keys in this class, this is a plain long. The definition
                // built in initTableDef declares only columns and indexes.
                setFieldIfDifferent(ref _udqquerynum, value, "udqquerynum");
            }
        }

        /// <summary>
        /// Foreign key to the envelope table.
        /// </summary>
        public long envelopenum
        {
            get
            {
                return _envelopenum;
            }
            set
            {
                setFieldIfDifferent(ref _envelopenum, value, "envelopenum");
            }
        }  

        
        /// <summary>
        /// Returns the TableDefinition for the caseusertabs table.
        /// </summary>
        /// <returns>Returns the TableDefinition for the caseusertabs table.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, built once by initTableDef.
            return _tableDef;
        }
        
        private static string _tableName = null;

        /// <summary>
        /// Static name of the caseusertabs table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Filled lazily on first read from the class name, "caseusertabs", which is the
                // same string passed as the table name in initTableDef. Renaming the class changes
                // TableName.
                if (_tableName == null)
                {
                    _tableName = typeof(caseusertabs).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Overriden InitializeColumns method.
        /// </summary>
        /// <param name="builder">A Database Column Builder Object, passed by reference.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance and passes each field by reference, so the
            // mapper reads and writes the live fields. A field missing from this list is not
            // mapped to its column.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _caseusertabnum, Columns.CASEUSERTABNUM);
                objectMapper.MapColumn(ref _casedefnum, Columns.CASEDEFNUM);
                objectMapper.MapColumn(ref _caseinstancenum, Columns.CASEINSTANCENUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _casetabname, Columns.CASETABNAME);
                objectMapper.MapColumn(ref _showcounts, Columns.SHOWCOUNTS);
                objectMapper.MapColumn(ref _tabcolor, Columns.TABCOLOR);
                objectMapper.MapColumn(ref _sequence, Columns.SEQUENCE);
                objectMapper.MapColumn(ref _displaytype, Columns.DISPLAYTYPE);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _udqquerynum, Columns.UDQQUERYNUM);
                objectMapper.MapColumn(ref _envelopenum, Columns.ENVELOPENUM);
            });
        }
                
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A zero key means none has been assigned yet. A nonzero key is left alone, so a
            // second call draws no new key, and the assignment goes through the property setter.
            if (caseusertabnum == 0)
            {
                caseusertabnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CaseUserTabNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        // AutoGeneratedBelow

        private string _casetabname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Both string fields start at the shared default string constant rather than null.
        /// </summary>
        private string _description = Default.ONBASE_DEFAULT_STRING;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[13];
            // Column 0 is marked primary and carries a MaxNumKey value. Each Property string is
            // the exact name of the private backing field it belongs to.
            colDefs[0] = new ColumnDefinition("caseusertabnum", DataType.Integer);colDefs[0].Property = "_caseusertabnum";colDefs[0].IsPrimary = true;colDefs[0].MaxNumKey = 1282;
            colDefs[1] = new ColumnDefinition("casedefnum", DataType.Integer);colDefs[1].Property = "_casedefnum";
            colDefs[2] = new ColumnDefinition("caseinstancenum", DataType.Integer);colDefs[2].Property = "_caseinstancenum";
            colDefs[3] = new ColumnDefinition("usernum", DataType.Integer);colDefs[3].Property = "_usernum";
            // The tab name column holds up to 50 characters and the description column up to 255;
            // the setters do not check length.
            colDefs[4] = new ColumnDefinition("casetabname", DataType.Char, 50);colDefs[4].Property = "_casetabname";
            colDefs[5] = new ColumnDefinition("showcounts", DataType.Integer);colDefs[5].Property = "_showcounts";
            colDefs[6] = new ColumnDefinition("tabcolor", DataType.Integer);colDefs[6].Property = "_tabcolor";
            colDefs[7] = new ColumnDefinition("sequence", DataType.Integer);colDefs[7].Property = "_sequence";
            colDefs[8] = new ColumnDefinition("displaytype", DataType.Integer);colDefs[8].Property = "_displaytype";
            colDefs[9] = new ColumnDefinition("description", DataType.Char, 255);colDefs[9].Property = "_description";
            colDefs[10] = new ColumnDefinition("flags", DataType.Integer);colDefs[10].Property = "_flags";
            colDefs[11] = new ColumnDefinition("udqquerynum", DataType.Integer);colDefs[11].Property = "_udqquerynum";
            colDefs[12] = new ColumnDefinition("envelopenum", DataType.Integer);colDefs[12].Property = "_envelopenum";

            // Only caseusertabs1 is unique, on the key alone. caseusertabs2 indexes casedefnum
            // then usernum, and caseusertabs3 indexes caseinstancenum then usernum. Neither of
            // these stops duplicate pairs.
            IndexDefinition[] indexDefs = new IndexDefinition[3];
            indexDefs[0] = new IndexDefinition("caseusertabs1", new ColumnDefinition[]{colDefs[0]}, DbSpace.Primary);indexDefs[0].IsUnique = true;
            indexDefs[1] = new IndexDefinition("caseusertabs2", new ColumnDefinition[]{colDefs[1],colDefs[3]}, DbSpace.Primary);
            indexDefs[2] = new IndexDefinition("caseusertabs3", new ColumnDefinition[]{colDefs[2],colDefs[3]}, DbSpace.Primary);

            // The table name and the class type are recorded together here, tying the caseusertabs
            // table to this class.
            return new TableDefinition("caseusertabs", colDefs, indexDefs, DbSpace.Primary, typeof(caseusertabs), "dranerel");
        }
    }
}
