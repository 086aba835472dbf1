/*
 * Maps one row of the spsfoldersearch table onto a serializable DataObject with five fields. The
 * shared TableDefinition from initTableDef declares the columns, a unique index on the primary key
 * and a second index on spsblaqactionnum, all in the SemPlugin space. The base class reads that
 * definition through GetTableDefinition and binds the fields through the delegate set in
 * InitializeColumns. SetMaxnumKey fills in a new primary key only while it is still 0.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable()]
    sealed public class spsfoldersearch : DataObject
    {
        #region Columns
        /// <summary>
        /// Column handles created against the shared _tableDef. All lists the five handles in the
        /// same order as the column definitions in initTableDef.
        /// </summary>
        public static class Columns
        {	/// <summary>
            /// spsfoldsearchnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SPSFOLDSEARCHNUM = DatabaseColumn.Create<IntegerColumn>("spsfoldsearchnum", _tableDef);
            /// <summary>
            /// spsblaqactionnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SPSBLAQACTIONNUM = DatabaseColumn.Create<IntegerColumn>("spsblaqactionnum", _tableDef);
            /// <summary>
            /// spsrootfolderurl (character)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly CharColumn SPSROOTFOLDERURL = DatabaseColumn.Create<CharColumn>("spsrootfolderurl", _tableDef);
            /// <summary>
            /// itemtypenum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// flags (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly AllColumns All = DatabaseColumn.Create(SPSFOLDSEARCHNUM, SPSBLAQACTIONNUM, SPSROOTFOLDERURL, ITEMTYPENUM, FLAGS);
        }
        /// <summary>
        /// Constant names used by initTableDef, which keeps the definition build independent of the
        /// Columns handles that read _tableDef.
        /// </summary>
        public static class ColumnNames
        {	/// <summary>
            /// spsfoldsearchnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSFOLDSEARCHNUM = "spsfoldsearchnum";
            /// <summary>
            /// spsblaqactionnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSBLAQACTIONNUM = "spsblaqactionnum";
            /// <summary>
            /// spsrootfolderurl (character)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSROOTFOLDERURL = "spsrootfolderurl";
            /// <summary>
            /// itemtypenum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string ITEMTYPENUM = "itemtypenum";
            /// <summary>
            /// flags (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string FLAGS = "flags";
        }
        #endregion //Columns

        #region GetTableDefinition

        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Property Accessors

        /// <summary>
        /// Primary key; SetMaxnumKey replaces it only while it is 0. The setter hands the field by
        /// reference and its column name to setFieldIfDifferent in the base class.
        /// </summary>
        public long spsfoldsearchnum
        {
          get { return _spsfoldsearchnum; }
          set { base.setFieldIfDifferent(ref _spsfoldsearchnum, value, "spsfoldsearchnum"); }
        }

        /// <summary>
        /// Backs the column covered by the second index, spsfoldersearch2.
        /// </summary>
        public long spsblaqactionnum
        {
          get { return _spsblaqactionnum; }
          set { base.setFieldIfDifferent(ref _spsblaqactionnum, value, "spsblaqactionnum"); }
        }

        /// <summary>
        /// Declared with length 255 in initTableDef. It begins as the shared default string rather
        /// than null.
        /// </summary>
        public string spsrootfolderurl
        {
          get { return _spsrootfolderurl; }
          set { base.setFieldIfDifferent(ref _spsrootfolderurl, value, "spsrootfolderurl"); }
        }

        public long itemtypenum
        {
          get { return _itemtypenum; }
          set { base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        public long flags
        {
          get { return _flags; }
          set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        #endregion

        #region TableName

        private static string _tableName;
        /// <summary>
        /// Class name, cached in _tableName after the first read. It equals the "spsfoldersearch"
        /// table name used in initTableDef.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Table Builder")]
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(spsfoldersearch).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region InitializeColumns
        protected sealed override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is mapped by reference to its column handle. The pairing must stay in
            // step with Columns and with the Property strings in initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _spsfoldsearchnum, Columns.SPSFOLDSEARCHNUM);
                objectMapper.MapColumn(ref _spsblaqactionnum, Columns.SPSBLAQACTIONNUM);
                objectMapper.MapColumn(ref _spsrootfolderurl, Columns.SPSROOTFOLDERURL);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        /// <summary>
        /// Draws a key from the legacy generator for the given data source using
        /// LegacyKeys.SPSFoldSearchNum, the same id set as MaxNumKey on the primary column. Any
        /// nonzero key already present is left untouched.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (spsfoldsearchnum == 0)
            {
                this.spsfoldsearchnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SPSFoldSearchNum);
            }
        }

        /// <summary>
        /// Reports false, so the base class is not told to use non-standard key generation for this
        /// type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #region Fields
        /// <summary>
        /// Numeric fields start at 0, which SetMaxnumKey reads as "no key" for _spsfoldsearchnum.
        /// The URL field starts at the shared default string.
        /// </summary>
        private long _spsfoldsearchnum;
        private long _spsblaqactionnum;
        private long _itemtypenum;
        private long _flags;
        private string _spsrootfolderurl = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
    
        #region ClassFactory
        public spsfoldersearch() { }
        #endregion //ClassFactory

        #region Definitions

        /// <summary>
        /// Five column definitions, each linked to its backing field by the field name as a string.
        /// Only the first is primary, none is an identity column, and every column after the first
        /// has MaxNumKey 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[5];
            colDefs[0] = new ColumnDefinition(ColumnNames.SPSFOLDSEARCHNUM, DataType.Integer);
            colDefs[0].Property = "_spsfoldsearchnum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = (int)LegacyKeys.SPSFoldSearchNum;
            colDefs[1] = new ColumnDefinition(ColumnNames.SPSBLAQACTIONNUM, DataType.Integer);
            colDefs[1].Property = "_spsblaqactionnum";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            // The root folder URL column is the only character column here, with length 255.
            colDefs[2] = new ColumnDefinition(ColumnNames.SPSROOTFOLDERURL, DataType.Char, (long) 255);
            colDefs[2].Property = "_spsrootfolderurl";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            colDefs[3] = new ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.Integer);
            colDefs[3].Property = "_itemtypenum";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;
            colDefs[4] = new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer);
            colDefs[4].Property = "_flags";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;

            // spsfoldersearch1 is marked unique and covers the primary column alone.
            // spsfoldersearch2 covers spsblaqactionnum without setting IsUnique, so several rows
            // may share a value.
            IndexDefinition[] idxDefs = new IndexDefinition[2];
            idxDefs[0] = new IndexDefinition("spsfoldersearch1", new ColumnDefinition[] { colDefs[0] }, DbSpace.SemPlugin);
            idxDefs[0].IsUnique = true;
            idxDefs[1] = new IndexDefinition("spsfoldersearch2", new ColumnDefinition[] { colDefs[1] }, DbSpace.SemPlugin);

            // Table, indexes and type all sit in the SemPlugin space, under the name that
            // TableName returns.
            return new TableDefinition("spsfoldersearch", colDefs, idxDefs, DbSpace.SemPlugin, typeof(spsfoldersearch), "dranerel");
        }
        #endregion //Definitions

        #region Static Fields
        /// <summary>
        /// Built when the type is initialized. initTableDef must not read Columns, because those
        /// handles need this field to be set first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion //Static Fields
    
    }
}    
