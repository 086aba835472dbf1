/*
 * Maps a row of the vbscripttable table: an integer key, a name, the script text and three more
 * integer columns. As in the other table classes, initTableDef builds one static definition that
 * Columns and GetTableDefinition share, setters report each change by column name, and
 * InitializeColumns binds the fields to the mapper. vbscriptnum is the sole primary key.
 * SetMaxnumKey fills it only while it is still 0, so for a new row that call must come before the
 * row is written.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Table used to store VBScripts
    /// </summary>
    [Serializable()]
    public sealed class vbscripttable : DataObject
    {
        // Column data fields
        private Int64 _vbscriptnum;
        /// <summary>
        /// Backs a Char column of width 100. It starts at the shared default string constant rather
        /// than null, as does the script field below.
        /// </summary>
        private string _vbscriptname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Holds the script body. Its column is Varchar with a length of 64000, unlike the
        /// fixed-width Char used for the name.
        /// </summary>
        private string _vbscript = Common.Default.ONBASE_DEFAULT_STRING;
        private Int64 _flags;
        private Int64 _apisecuritynum;
        /// <summary>
        /// _flags, _apisecuritynum and _lcnum are plain Int64 columns with no key role; this class
        /// gives their values no meaning of its own.
        /// </summary>
        private Int64 _lcnum;

        #region DataObject Override Methods and Properties
        //**********************************************************************************************************
        // DataObject Overrides
        //**********************************************************************************************************
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        public static class Columns
        {
            /// <summary>
            /// Accessing any handle forces the outer static initializer to run first, so _tableDef
            /// is already built when Create reads it.
            /// </summary>
            public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VBSCRIPTNUM, _tableDef);
            /// <summary>
            /// The handle type must agree with the DataType in initTableDef: CharColumn for the
            /// Char name, VarcharColumn for the Varchar script, and IntegerColumn for the rest.
            /// </summary>
            public static readonly CharColumn VBSCRIPTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.VBSCRIPTNAME, _tableDef);
            public static readonly VarcharColumn VBSCRIPT = DatabaseColumn.Create<VarcharColumn>(ColumnNames.VBSCRIPT, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn APISECURITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APISECURITYNUM, _tableDef);
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LCNUM, _tableDef);

            /// <summary>
            /// Must remain after the six handles, because static initializers run top to bottom and
            /// an earlier position would hand Create null entries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(VBSCRIPTNUM, VBSCRIPTNAME, VBSCRIPT, FLAGS, APISECURITYNUM, LCNUM);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Each literal must equal the name given to the matching ColumnDefinition in
            /// initTableDef.
            /// </summary>
            public const string VBSCRIPTNUM = "vbscriptnum";
            public const string VBSCRIPTNAME = "vbscriptname";
            public const string VBSCRIPT = "vbscript";
            public const string FLAGS = "flags";
            public const string APISECURITYNUM = "apisecuritynum";
            public const string LCNUM = "lcnum";
        }

        public Int64 vbscriptnum
        {
            get { return _vbscriptnum; }
            // As with every setter here, the column name string tells the base-class helper which
            // column the change belongs to.
            set { setFieldIfDifferent(ref _vbscriptnum, value, ColumnNames.VBSCRIPTNUM); }
        }

        public string vbscriptname
        {
            get { return _vbscriptname; }
            set { setFieldIfDifferent(ref _vbscriptname, value, ColumnNames.VBSCRIPTNAME); }
        }

        public string vbscript
        {
            get { return _vbscript; }
            set { setFieldIfDifferent(ref _vbscript, value, ColumnNames.VBSCRIPT); }
        }

        public Int64 flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        public Int64 apisecuritynum
        {
            get { return _apisecuritynum; }
            set { setFieldIfDifferent(ref _apisecuritynum, value, ColumnNames.APISECURITYNUM); }
        }

        public Int64 lcnum
        {
            get { return _lcnum; }
            set { setFieldIfDifferent(ref _lcnum, value, ColumnNames.LCNUM); }
        }

        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // Produces the same text that initTableDef passes as the table name, and
                    // caches it after the first call.
                    _tableName = typeof(vbscripttable).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the fields in the same order as Columns. A column added to initTableDef also
            // needs a MapColumn line here.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
                objectMapper.MapColumn(ref _vbscriptname, Columns.VBSCRIPTNAME);
                objectMapper.MapColumn(ref _vbscript, Columns.VBSCRIPT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _apisecuritynum, Columns.APISECURITYNUM);
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
            });
        }

        /// <summary>
        /// Zero means not yet assigned. For example, a new row left at 0 receives whatever
        /// GenerateLegacyKey returns, while a row already holding 17 keeps 17. A genuine key of 0
        /// therefore cannot be kept through this method.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // If it needs to be generated, get the value from the KeyGenerator
            if (vbscriptnum == 0)
            {
                // Draws the next number from the legacy counter for scripts, matching the
                // MaxNumKey of 81 declared on the key column below.
                // Assigned through the property so the key change is tracked like any other edit.
                vbscriptnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VBScriptNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        //**********************************************************************************************************
        // End DataObject Overrides
        //**********************************************************************************************************
        #endregion DataObject Override Methods and Properties

        internal static TableDefinition initTableDef()
        {
            // Only column 0 is primary, and its MaxNumKey is the only nonzero one in this table,
            // which pairs it with SetMaxnumKey. The widths 100 and 64000 bound the name and the
            // script.
            var columns = new ColumnDefinition[]
            {
                /*   0 */ new ColumnDefinition("vbscriptnum", DataType.Integer) { Property = "_vbscriptnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 81 },
                /*   1 */ new ColumnDefinition("vbscriptname", DataType.Char, 100) { Property = "_vbscriptname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                /*   2 */ new ColumnDefinition("vbscript", DataType.Varchar, 64000) { Property = "_vbscript", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                /*   3 */ new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                /*   4 */ new ColumnDefinition("apisecuritynum", DataType.Integer) { Property = "_apisecuritynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                /*   5 */ new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // columns[0] is vbscriptnum, so vbscripttable1 indexes the key column alone.
            // Reordering the array would move the index to another column.
            var indices = new IndexDefinition[]
            {
                /*   0 */ new IndexDefinition("vbscripttable1", new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL_DATA),
            };

            // The name string here equals typeof(vbscripttable).Name, the same value that
            // TableName returns.
            return new TableDefinition("vbscripttable", columns, indices, DbSpace.DRANEREL_DATA, typeof(vbscripttable), "dranerel");
        }
    }
}
