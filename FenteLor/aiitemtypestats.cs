using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor {
    /// <summary>
    /// Generated class that represents records in the aiitemtypestats table.
    /// </summary>
    /// <remarks>
    /// Internal comment: if you specify only one of Property and Field for a given column,
    /// then the other will be the same. If you want them to be different, just specify both.
    /// </remarks>
    [Serializable]
    public sealed class aiitemtypestats
       : DataObject {

        /// <summary>
        /// Backing field for itemtypenum property
        /// </summary>
        private Int64 _itemtypenum;

        /// <summary>
        /// Backing field for doccount property
        /// </summary>
        private Int64 _doccount;

        /// <summary>
        /// Backing field for tagcount property
        /// </summary>
        private Int64 _tagcount;

        /// <summary>
        /// Backing field for aiprobability property
        /// </summary>
        private Int64 _aiprobability;

        /// <summary>
        /// Backing field for keytypenum property
        /// </summary>
        private Int64 _keytypenum;

        /// <summary>
        /// Backing field for ailayoutnum property
        /// </summary>
        private Int64 _ailayoutnum;

        /// <summary>
        /// Backing field for languagetype property
        /// </summary>
        private Int64 _languagetype;

        /// <summary>
        /// Backing field for learnedtagdata property
        /// </summary>
        private string _learnedtagdata = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Backing field for aggregateguid property
        /// </summary>
        private string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Statically accessible string for referring to the table name of the database
        /// object that this class represents.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Method for getting (at runtime) the table definition of the current type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            // Returns the static definition shared by all aiitemtypestats instances.
            return _tableDef;
        }

        /// <summary>
        /// Publicly available property for the column itemtypenum
        /// </summary>
        public Int64 itemtypenum {
            get { return _itemtypenum; }
            // The name string must equal the itemtypenum column name.
            set { setFieldIfDifferent<Int64>(ref _itemtypenum, value, "itemtypenum"); }
        } /* END itemtypenum property */

        /// <summary>
        /// Publicly available property for the column doccount
        /// </summary>
        public Int64 doccount {
            get { return _doccount; }
            // The name string must equal the doccount column name.
            set { setFieldIfDifferent<Int64>(ref _doccount, value, "doccount"); }
        } /* END doccount Property */

        /// <summary>
        /// Publicly available property for the column tagcount
        /// </summary>
        public Int64 tagcount {
            get { return _tagcount; }
            // The name string must equal the tagcount column name.
            set { setFieldIfDifferent<Int64>(ref _tagcount, value, "tagcount"); }
        } /* END tagcount Property */

        /// <summary>
        /// Publicly available property for the column aiprobability
        /// </summary>
        public Int64 aiprobability {
            get { return _aiprobability; }
            // Stored as Int64, so this column holds whole numbers only. Any fraction must be
            // scaled by the writer.
            set { setFieldIfDifferent<Int64>(ref _aiprobability, value, "aiprobability"); }
        } /* END aiprobability Property */

        /// <summary>
        /// Publicly available property for the column keytypenum
        /// </summary>
        public Int64 keytypenum {
            get { return _keytypenum; }
            // The name string must equal the keytypenum column name.
            set { setFieldIfDifferent<Int64>(ref _keytypenum, value, "keytypenum"); }
        } /* END keytypenum Property */

        /// <summary>
        /// Publicly available property for the column ailayoutnum
        /// </summary>
        public Int64 ailayoutnum {
            get { return _ailayoutnum; }
            // The name string must equal the ailayoutnum column name. This column is part of the
            // unique index.
            set { setFieldIfDifferent<Int64>(ref _ailayoutnum, value, "ailayoutnum"); }
        } /* END ailayoutnum Property */

        /// <summary>
        /// Publicly available property for the column languagetype
        /// </summary>
        public Int64 languagetype {
            get { return _languagetype; }
            // The name string must equal the languagetype column name.
            set { setFieldIfDifferent<Int64>(ref _languagetype, value, "languagetype"); }
        } /* END languagetype Property */

        /// <summary>
        /// Publicly available property for the column learnedtagdata
        /// </summary>
        public string learnedtagdata {
            get { return _learnedtagdata; }
            // The two string fields start at ONBASE_DEFAULT_STRING rather than null, so a new
            // record has that value until this is set. The column holds at most 64000 characters.
            set { setFieldIfDifferent<string>(ref _learnedtagdata, value, "learnedtagdata"); }
        } /* END learnedtagdata Property */

        /// <summary>
        /// Publicly available property for the column aggregateguid
        /// </summary>
        public string aggregateguid {
            get { return _aggregateguid; }
            // Written to a fixed-width NChar(50) column. Values longer than 50 characters will not
            // fit.
            set { setFieldIfDifferent<string>(ref _aggregateguid, value, "aggregateguid"); }
        } /* END aggregateguid Property */

        /// <summary>
        /// Publicly accessible static property that lets you reference (at runtime) this type's table name
        /// </summary>
        public static string TableName {
            get {
                // Filled lazily. Racing first reads store the same name.
                if (_tableName == null) {
                    // Follows the class name, not the literal in initTableDef.
                    _tableName = typeof(aiitemtypestats).Name;
                }
                return _tableName;
            }
        } /* END TableName property*/

        /// <summary>
        /// Initializes the data columns for this type using the database column builder
        /// </summary>
        /// <param name="builder">The database column builder</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // All nine columns, including both string columns, must be mapped here to be loaded
            // and saved.
            builder.SetMapAction(
                objectMapper => {
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _doccount, Columns.DOCCOUNT);
                    objectMapper.MapColumn(ref _tagcount, Columns.TAGCOUNT);
                    objectMapper.MapColumn(ref _aiprobability, Columns.AIPROBABILITY);
                    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _ailayoutnum, Columns.AILAYOUTNUM);
                    objectMapper.MapColumn(ref _languagetype, Columns.LANGUAGETYPE);
                    objectMapper.MapColumn(ref _learnedtagdata, Columns.LEARNEDTAGDATA);
                    objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
                });
        }

        /// <summary>
        /// Sets the maxnum key.
        /// </summary>
        ///
        /// <param name="dataSourceName"> Name of the data source.
        ///  </param>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Used to check if this uses a non-standard key generation approach.
        /// </summary>
        ///
        /// <remarks>
        /// This is for actual non-standard key generation done via UpdateMaxnum,
        /// not the standard key generation done using a <see cref="MaxnumKeyPool"/>.
        /// </remarks>
        public override bool UseNonStandardKeyGeneration {
            get
            {
                // This type never uses UpdateMaxnum, and MaxNumKey is 0 throughout, so itemtypenum
                // is supplied by the caller, not generated.
                return false;
            }
        }

        /// <summary>
        /// Initializes the table definition that describes a database
        /// object that closely resembles this type.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The size 9 must match the columns filled below.
            ColumnDefinition[] myColumns = new ColumnDefinition[9];
            myColumns[0] = new ColumnDefinition("itemtypenum", DataType.Int64);
            myColumns[0].Property = "_itemtypenum";
            // This is the only table in this group with primary columns: itemtypenum together with
            // ailayoutnum identifies the row.
            myColumns[0].IsPrimary = true;
            myColumns[0].IsIdentity = false;
            myColumns[0].MaxNumKey = (long) 0;

            myColumns[1] = new ColumnDefinition("doccount", DataType.Int64);
            myColumns[1].Property = "_doccount";
            myColumns[1].IsPrimary = false;
            myColumns[1].IsIdentity = false;
            myColumns[1].MaxNumKey = (long) 0;

            myColumns[2] = new ColumnDefinition("tagcount", DataType.Int64);
            myColumns[2].Property = "_tagcount";
            myColumns[2].IsPrimary = false;
            myColumns[2].IsIdentity = false;
            myColumns[2].MaxNumKey = (long) 0;

            myColumns[3] = new ColumnDefinition("aiprobability", DataType.Int64);
            myColumns[3].Property = "_aiprobability";
            myColumns[3].IsPrimary = false;
            myColumns[3].IsIdentity = false;
            myColumns[3].MaxNumKey = (long) 0;

            myColumns[4] = new ColumnDefinition("keytypenum", DataType.Int64);
            myColumns[4].Property = "_keytypenum";
            myColumns[4].IsPrimary = false;
            myColumns[4].IsIdentity = false;
            myColumns[4].MaxNumKey = (long) 0;

            myColumns[5] = new ColumnDefinition("ailayoutnum", DataType.Int64);
            myColumns[5].Property = "_ailayoutnum";
            myColumns[5].IsPrimary = true;
            myColumns[5].IsIdentity = false;
            myColumns[5].MaxNumKey = (long) 0;

            myColumns[6] = new ColumnDefinition("languagetype", DataType.Int64);
            myColumns[6].Property = "_languagetype";
            myColumns[6].IsPrimary = false;
            myColumns[6].IsIdentity = false;
            myColumns[6].MaxNumKey = (long) 0;

            // Variable-length Unicode text up to 64000 characters, unlike the fixed-width column
            // after it.
            myColumns[7] = new ColumnDefinition("learnedtagdata", DataType.NVarChar, 64000L);
            myColumns[7].Property = "_learnedtagdata";
            myColumns[7].IsPrimary = false;
            myColumns[7].IsIdentity = false;
            myColumns[7].MaxNumKey = (long) 0;

            // Fixed-width Unicode column of 50 characters.
            myColumns[8] = new ColumnDefinition("aggregateguid", DataType.NChar, 50L);
            myColumns[8].Property = "_aggregateguid";
            myColumns[8].IsPrimary = false;
            myColumns[8].IsIdentity = false;
            myColumns[8].MaxNumKey = (long) 0;

            IndexDefinition[] myIndexes = new IndexDefinition[1];
            // The index covers itemtypenum and ailayoutnum, in that order. The order matters for
            // lookups that give only itemtypenum.
            myIndexes[0] = new IndexDefinition("aiitemtypestats3", new ColumnDefinition[]{myColumns[0], myColumns[5]}, DbSpace.PERMANENT);
            // Unique, so inserting a second row with the same itemtypenum and ailayoutnum pair is
            // rejected.
            myIndexes[0].IsUnique = true;

            // Table and index are in the permanent space.
            return new TableDefinition("aiitemtypestats", myColumns, myIndexes, DbSpace.PERMANENT, typeof(aiitemtypestats), "dranerel");
        }

        /// <summary>
        /// Statically accessible TableDefinition that defines this type
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// Default constructor
        /// </summary>
        public aiitemtypestats() {
        } /* END aiitemtypestats constructor() */


        /// <summary>
        /// Statically accessible column definitions for use
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Built on first use of Columns, after _tableDef exists.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn DOCCOUNT = DatabaseColumn.Create<IntegerColumn>("doccount", _tableDef);
            public static readonly IntegerColumn TAGCOUNT = DatabaseColumn.Create<IntegerColumn>("tagcount", _tableDef);
            public static readonly IntegerColumn AIPROBABILITY = DatabaseColumn.Create<IntegerColumn>("aiprobability", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn AILAYOUTNUM = DatabaseColumn.Create<IntegerColumn>("ailayoutnum", _tableDef);
            public static readonly IntegerColumn LANGUAGETYPE = DatabaseColumn.Create<IntegerColumn>("languagetype", _tableDef);
            /// <summary>
            /// The column classes differ by type: VarcharColumn for the NVarChar column and
            /// CharColumn for the NChar one. They must match the DataType in initTableDef.
            /// </summary>
            public static readonly VarcharColumn LEARNEDTAGDATA = DatabaseColumn.Create<VarcharColumn>("learnedtagdata", _tableDef);
            public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);

            /// <summary>
            /// Static property for getting all the DatabaseColumns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                ITEMTYPENUM,
                    DOCCOUNT,
                    TAGCOUNT,
                    AIPROBABILITY,
                    KEYTYPENUM,
                    AILAYOUTNUM,
                    LANGUAGETYPE,
                    LEARNEDTAGDATA,
                    AGGREGATEGUID
            );

        } /* END Columns class */


        /// <summary>
        /// Statically accessible column name constants for use when needing one,
        /// table qualification doesn't matter, and field name doesn't match column name
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// Compile-time constants. Changing a value requires rebuilding the callers.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            public const string DOCCOUNT = "doccount";
            public const string TAGCOUNT = "tagcount";
            public const string AIPROBABILITY = "aiprobability";
            public const string KEYTYPENUM = "keytypenum";
            public const string AILAYOUTNUM = "ailayoutnum";
            public const string LANGUAGETYPE = "languagetype";
            public const string LEARNEDTAGDATA = "learnedtagdata";
            public const string AGGREGATEGUID = "aggregateguid";

        } /* END ColumnNames class */
    } /* END aiitemtypestats table class */    
} /* END Schema namespace */
