using System;
using Meldanix.Data;


namespace FenteLor
{
    /// <summary>
    /// Represents properties for the [frmctlinst] DataObject.
    /// </summary>
    [Serializable]
    public sealed class frmctlinst : DataObject
    {
        #region Fields and TableDef

        /// <summary>
        /// One row holds the value entered into one control on one page of one document revision
        /// and file type; no column is primary.
        /// </summary>
        private long _itemnum;

        private long _itempagenum;

        private long _docrevnum;

        private long _filetypenum;

        private long _frmsectnum;

        private long _frmctlnum;

        private long _ctlnumdata;

        /// <summary>
        /// Starts at the shared default string so a control with only a number value still writes a
        /// text value rather than null.
        /// </summary>
        private string _ctltextdata = Common.Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;


        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Public Property/Field Accessors

        public long itemnum
        {
            get
            {
                return _itemnum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
            }
        }

        public long itempagenum
        {
            get
            {
                return _itempagenum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _itempagenum, value, "itempagenum");
            }
        }

        public long docrevnum
        {
            get
            {
                return _docrevnum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _docrevnum, value, "docrevnum");
            }
        }

        public long filetypenum
        {
            get
            {
                return _filetypenum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum");
            }
        }

        public long frmsectnum
        {
            get
            {
                return _frmsectnum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _frmsectnum, value, "frmsectnum");
            }
        }

        public long frmctlnum
        {
            get
            {
                return _frmctlnum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _frmctlnum, value, "frmctlnum");
            }
        }

        /// <summary>
        /// Numeric and text values have separate columns; a given row may use either or both.
        /// </summary>
        public long ctlnumdata
        {
            get
            {
                return _ctlnumdata;
            }

            set
            {
                setFieldIfDifferent<long>(ref _ctlnumdata, value, "ctlnumdata");
            }
        }

        public string ctltextdata
        {
            get
            {
                return _ctltextdata;
            }

            set
            {
                setFieldIfDifferent<string>(ref _ctltextdata, value, "ctltextdata");
            }
        }

        #endregion // Public Property Accessors

        /// <summary>
        /// Gets the name of the table
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(frmctlinst).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the fields to their columns
        /// </summary>
        /// <param name="builder">The builder used to initialize the columns</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _frmsectnum, Columns.FRMSECTNUM);
                objectMapper.MapColumn(ref _frmctlnum, Columns.FRMCTLNUM);
                objectMapper.MapColumn(ref _ctlnumdata, Columns.CTLNUMDATA);
                objectMapper.MapColumn(ref _ctltextdata, Columns.CTLTEXTDATA);
            });
        }

        /// <summary>
        /// No key is generated; rows are located through the two indexes defined in initTableDef.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #region Table Columns

        public static class Columns
        {
            /// <summary>
            /// Represents the [itemnum] column
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            /// Represents the [itempagenum] column
            /// </summary>
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);

            /// <summary>
            /// Represents the [docrevnum] column
            /// </summary>
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);

            /// <summary>
            /// Represents the [filetypenum] column
            /// </summary>
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);

            /// <summary>
            /// Represents the [frmsectnum] column
            /// </summary>
            public static readonly IntegerColumn FRMSECTNUM = DatabaseColumn.Create<IntegerColumn>("frmsectnum", _tableDef);

            /// <summary>
            /// Represents the [frmctlnum] column
            /// </summary>
            public static readonly IntegerColumn FRMCTLNUM = DatabaseColumn.Create<IntegerColumn>("frmctlnum", _tableDef);

            /// <summary>
            /// Represents the [ctlnumdata] column
            /// </summary>
            public static readonly IntegerColumn CTLNUMDATA = DatabaseColumn.Create<IntegerColumn>("ctlnumdata", _tableDef);

            /// <summary>
            /// Represents the [ctltextdata] column
            /// </summary>
            public static readonly VarcharColumn CTLTEXTDATA = DatabaseColumn.Create<VarcharColumn>("ctltextdata", _tableDef);

            /// <summary>
            /// Allows for easier object construction with all columns typed properly
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, ITEMPAGENUM, DOCREVNUM, FILETYPENUM, FRMSECTNUM, FRMCTLNUM, CTLNUMDATA, CTLTEXTDATA });
        }

        /// <summary>
        /// Since query flexibility is desired for most tables, the ColumnNames class provides
        /// short handed references to the string name of columns and properties to be used
        /// anywhere a string is necessary, as opposed to the IDatabaseColumn, 
        /// DatabaseColumn, and SmallIntColumn objects.  ALL CAPITALS
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Corresponds to Column/Property [itemnum]
            /// </summary>
            public const string ITEMNUM = "itemnum";

            /// <summary>
            /// Corresponds to Column/Property [itempagenum]
            /// </summary>
            public const string ITEMPAGENUM = "itempagenum";

            /// <summary>
            /// Corresponds to Column/Property [docrevnum]
            /// </summary>
            public const string DOCREVNUM = "docrevnum";

            /// <summary>
            /// Corresponds to Column/Property [filetypenum]
            /// </summary>
            public const string FILETYPENUM = "filetypenum";

            /// <summary>
            /// Corresponds to Column/Property [frmsectnum]
            /// </summary>
            public const string FRMSECTNUM = "frmsectnum";

            /// <summary>
            /// Corresponds to Column/Property [frmctlnum]
            /// </summary>
            public const string FRMCTLNUM = "frmctlnum";

            /// <summary>
            /// Corresponds to Column/Property [ctlnumdata]
            /// </summary>
            public const string CTLNUMDATA = "ctlnumdata";

            /// <summary>
            /// Corresponds to Column/Property [ctltextdata]
            /// </summary>
            public const string CTLTEXTDATA = "ctltextdata";


        }
        #endregion


        /// <summary>
        /// Initialize the TableDefinition for this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns;
            IndexDefinition[] indices;
            // ctltextdata is Varchar with a 64000 limit, much wider than the Char(100) section
            // name; the integer columns hold the document and form keys.
            columns = new ColumnDefinition[] {
                new ColumnDefinition("itemnum", DataType.Integer) { Property="_itemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("itempagenum", DataType.Integer) { Property="_itempagenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("docrevnum", DataType.Integer) { Property="_docrevnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("filetypenum", DataType.Integer) { Property="_filetypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("frmsectnum", DataType.Integer) { Property="_frmsectnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("frmctlnum", DataType.Integer) { Property="_frmctlnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("ctlnumdata", DataType.Integer) { Property="_ctlnumdata", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
                new ColumnDefinition("ctltextdata", DataType.Varchar, 64000) { Property="_ctltextdata", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
            };
            // frmctlinst1 covers (itemnum, itempagenum, docrevnum, filetypenum) to find all values
            // of one document page and revision; frmctlinst2 covers (frmsectnum, frmctlnum) to
            // find all values of one control; neither is unique.
            indices = new IndexDefinition[] {
                new IndexDefinition("frmctlinst1", new ColumnDefinition[] { columns[0], columns[1], columns[2], columns[3] }, DbSpace.UnsupportedDataObjectSpace),
                new IndexDefinition("frmctlinst2", new ColumnDefinition[] { columns[4], columns[5] }, DbSpace.UnsupportedDataObjectSpace)
            };
            // Unlike the other form tables, both the table and its indexes are placed in
            // UnsupportedDataObjectSpace rather than DefaultTableSpace.
            return new TableDefinition("frmctlinst", columns, indices, DbSpace.UnsupportedDataObjectSpace, typeof(frmctlinst), "dranerel");
        }

        /// <summary>
        /// Empty constructor just invokes base constructor.
        /// </summary>
        public frmctlinst() : base() { }
    }
}
