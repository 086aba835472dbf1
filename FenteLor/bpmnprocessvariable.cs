/*
 * Maps one row of the bpmnprocessvariable table onto a DataObject. Eight private fields hold the
 * column values; public properties read them directly and write through setFieldIfDifferent, while
 * InitializeColumns binds each field by reference to a typed column object in Columns so the data
 * layer can move values between row and object. The table definition from initTableDef is built
 * once per type and shared by GetTableDefinition and every column object. A unique index over
 * processnum, versionnum and variablenum is the only key declared, since no column is flagged
 * primary or identity.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Logging;

namespace FenteLor
{
    [Serializable()]
    public sealed class bpmnprocessvariable : DataObject
    {
        /// <summary>
        /// Together with versionnum and variablenum this forms the unique key of index
        /// bpmnprocessvariable1: rows (5, 2, 1) and (5, 2, 2) can coexist, but a second (5, 2, 1)
        /// violates the index.
        /// </summary>
        private long _processnum;
        private long _versionnum;
        private long _variablenum;
        /// <summary>
        /// Text fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a fresh
        /// object already holds the library default for every Char column. The setters do no length
        /// check, so the 128 limit exists only in initTableDef.
        /// </summary>
        private string _bpmnvariablename = Common.Default.ONBASE_DEFAULT_STRING;
        private string _xsdfilename = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Declared in initTableDef with length 255, the widest text column in this table; the
        /// other three are 128.
        /// </summary>
        private string _xsdnamespace = Common.Default.ONBASE_DEFAULT_STRING;
        private string _xsddatatype = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        /// <summary>
        /// Built once by the static initializer and returned to every instance. The Columns class
        /// reads this field when creating its column objects, and reading a static field first runs
        /// this type's static initialization, so those objects are created against a finished
        /// definition.
        /// </summary>
        [NonSerialized()] private static TableDefinition _tableDef = initTableDef();
        /// <inheritdoc/>
        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }

        public long processnum
        {
            get { return this._processnum; }
            // The name string passed here must stay equal to ColumnNames.PROCESSNUM and to the
            // name in initTableDef; they are separate literals, so renaming a column means editing
            // all three places. Every other setter follows the same rule.
            set { setFieldIfDifferent(ref this._processnum, value, "processnum"); }
        }

        public long versionnum
        {
            get { return this._versionnum; }
            set { setFieldIfDifferent(ref this._versionnum, value, "versionnum"); }
        }

        public long variablenum
        {
            get { return this._variablenum; }
            set { setFieldIfDifferent(ref this._variablenum, value, "variablenum"); }
        }

        public string bpmnvariablename
        {
            get { return this._bpmnvariablename; }
            set { setFieldIfDifferent(ref this._bpmnvariablename, value, "bpmnvariablename"); }
        }

        public string xsdfilename
        {
            get { return this._xsdfilename; }
            set { setFieldIfDifferent(ref this._xsdfilename, value, "xsdfilename"); }
        }

        public string xsdnamespace
        {
            get { return this._xsdnamespace; }
            set { setFieldIfDifferent(ref this._xsdnamespace, value, "xsdnamespace"); }
        }

        public string xsddatatype
        {
            get { return this._xsddatatype; }
            set { setFieldIfDifferent(ref this._xsddatatype, value, "xsddatatype"); }
        }

        public long flags
        {
            get { return this._flags; }
            set { setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

        static string _tableName;

        public static string TableName
        {
            get
            {
                // Computed on first read and then cached; typeof(bpmnprocessvariable).Name gives
                // "bpmnprocessvariable", the same text passed as the table name in initTableDef,
                // but only this value would follow a rename of the class.
                if (_tableName == null)
                {
                    _tableName = typeof(bpmnprocessvariable).Name;
                }

                return _tableName;
            }
        }

        /// <inheritdoc/>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper gets each field by reference, so it can read the current value or store a
            // loaded one directly in the field without going through the property setter. The
            // eight calls follow the same order as Columns.All and the cols_l array.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._processnum, Columns.PROCESSNUM);
                objectMapper.MapColumn(ref this._versionnum, Columns.VERSIONNUM);
                objectMapper.MapColumn(ref this._variablenum, Columns.VARIABLENUM);
                objectMapper.MapColumn(ref this._bpmnvariablename, Columns.BPMNVARIABLENAME);
                objectMapper.MapColumn(ref this._xsdfilename, Columns.XSDFILENAME);
                objectMapper.MapColumn(ref this._xsdnamespace, Columns.XSDNAMESPACE);
                objectMapper.MapColumn(ref this._xsddatatype, Columns.XSDDATATYPE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <inheritdoc/>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Constant column names, each equal to the literal used by the matching setter and by
        /// initTableDef; Columns builds its column objects from these constants.
        /// </summary>
        public static class ColumnNames
        {
            public const string PROCESSNUM = "processnum";
            public const string VERSIONNUM = "versionnum";
            public const string VARIABLENUM = "variablenum";
            public const string BPMNVARIABLENAME = "bpmnvariablename";
            public const string XSDFILENAME = "xsdfilename";
            public const string XSDNAMESPACE = "xsdnamespace";
            public const string XSDDATATYPE = "xsddatatype";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Container for database column definitions
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets a column object that represents processnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCESSNUM, _tableDef);

            /// <summary>
            /// Gets a column object that represents versionnum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn VERSIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VERSIONNUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents variablenum
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn VARIABLENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VARIABLENUM, _tableDef);
            /// <summary>
            /// Gets a column object that represents bpmnvariablename
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly CharColumn BPMNVARIABLENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.BPMNVARIABLENAME, _tableDef);
            /// <summary>
            /// Gets a column object that represents xsdfilename
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly CharColumn XSDFILENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.XSDFILENAME, _tableDef);
            /// <summary>
            /// Gets a column object that represents xsdnamespace
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly CharColumn XSDNAMESPACE = DatabaseColumn.Create<CharColumn>(ColumnNames.XSDNAMESPACE, _tableDef);
            /// <summary>
            /// Gets a column object that represents xsddatatype
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly CharColumn XSDDATATYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.XSDDATATYPE, _tableDef);
            /// <summary>
            /// Gets a column object that represents flags
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Gets a column object to represent all columns
            /// </summary>
            /// <returns>Column representation that may be used with statement writers</returns>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PROCESSNUM, VERSIONNUM, VARIABLENUM, BPMNVARIABLENAME, XSDFILENAME, XSDNAMESPACE, XSDDATATYPE, FLAGS });
        }

        internal static TableDefinition initTableDef()
        {
            // The size 8 must equal the number of columns filled below, indices 0 to 7; an index
            // left unfilled would stay null in the definition.
            ColumnDefinition[] cols_l = new ColumnDefinition[8];

            cols_l[0] = new ColumnDefinition("processnum", DataType.Integer);
            // Property holds the private field name as plain text, so it must match the field
            // declaration exactly; the compiler does not check it.
            cols_l[0].Property = "_processnum";
            cols_l[0].IsPrimary = false;
            cols_l[0].IsIdentity = false;
            // Every column in this table repeats these settings: not primary, not identity,
            // MaxNumKey 0. SetMaxnumKey is empty, and uniqueness comes only from the index defined
            // below.
            cols_l[0].MaxNumKey = 0;

            cols_l[1] = new ColumnDefinition("versionnum", DataType.Integer);
            cols_l[1].Property = "_versionnum";
            cols_l[1].IsPrimary = false;
            cols_l[1].IsIdentity = false;
            cols_l[1].MaxNumKey = 0;

            cols_l[2] = new ColumnDefinition("variablenum", DataType.Integer);
            cols_l[2].Property = "_variablenum";
            cols_l[2].IsPrimary = false;
            cols_l[2].IsIdentity = false;
            cols_l[2].MaxNumKey = 0;

            cols_l[3] = new ColumnDefinition("bpmnvariablename", DataType.Char, 128);
            cols_l[3].Property = "_bpmnvariablename";
            cols_l[3].IsPrimary = false;
            cols_l[3].IsIdentity = false;
            cols_l[3].MaxNumKey = 0;

            cols_l[4] = new ColumnDefinition("xsdfilename", DataType.Char, 128);
            cols_l[4].Property = "_xsdfilename";
            cols_l[4].IsPrimary = false;
            cols_l[4].IsIdentity = false;
            cols_l[4].MaxNumKey = 0;

            cols_l[5] = new ColumnDefinition("xsdnamespace", DataType.Char, 255);
            cols_l[5].Property = "_xsdnamespace";
            cols_l[5].IsPrimary = false;
            cols_l[5].IsIdentity = false;
            cols_l[5].MaxNumKey = 0;

            cols_l[6] = new ColumnDefinition("xsddatatype", DataType.Char, 128);
            cols_l[6].Property = "_xsddatatype";
            cols_l[6].IsPrimary = false;
            cols_l[6].IsIdentity = false;
            cols_l[6].MaxNumKey = 0;

            cols_l[7] = new ColumnDefinition("flags", DataType.Integer);
            cols_l[7].Property = "_flags";
            cols_l[7].IsPrimary = false;
            cols_l[7].IsIdentity = false;
            cols_l[7].MaxNumKey = 0;

            IndexDefinition[] inds_l = new IndexDefinition[1];
            // The index reuses the same ColumnDefinition objects at cols_l[0], cols_l[1] and
            // cols_l[2] instead of new ones, and IsUnique is set on the next line, so each
            // three-part key may occur only once.
            inds_l[0] = new IndexDefinition("bpmnprocessvariable1", new ColumnDefinition[] { cols_l[0], cols_l[1], cols_l[2] }, DbSpace.Indexes);
            inds_l[0].IsUnique = true;

            // The table name literal and typeof(bpmnprocessvariable) tie this definition to the
            // class; DbSpace.Indexes is given for both the table and its index.
            return new TableDefinition("bpmnprocessvariable", cols_l, inds_l, DbSpace.Indexes, typeof(bpmnprocessvariable), "dranerel");

        }
    }
}
