using Meldanix.Data;

namespace FenteLor
{
    /// <summary>The zydbtable metadata table associates zonable panel field keywords with panel field keywords assigned to the specified document type. This association reduces the processing times for the documents when using zoning for OnBase Optical Character Recognition (OCR). zone</summary>
    [System.Serializable()]
    public sealed class zydbtable : DataObject
    {
        #region Column Definitions

        #region Column Native Field Declarations

        /// <summary>
        /// The panel field keyword number for the panel field to store the retrieved value from the zonable panel field. This is the primary key for this data object. zonable;ocr;panel field keyword
        /// </summary>
        private long _zynum;

        /// <summary>
        /// The name of the zonable panel field keyword. This value must use the Value.Zone.[Col_Type_Index].[Num Cols]x[Num Rows][with Guid] format, where [Col_Type_Index] specifies the index of the column, [Num Cols] specifies The number of columns, [Num Rows] specifies the number of rows, and [with Guid] specifies that the panel field is page-level. Used to determine the zonable panel field keywords.
        /// </summary>
        private string _zyname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The X and Y coordinates for the zonable panel field. These coordinates specify where the panel field will be located on the page when in zoning view in the viewer. This value must use the x,y format, where x specifies the X-coordinate and y specifies the Y-coordinate. Delimit multiple sets of coordinates with a semi-colon.
        /// </summary>
        private string _zyloc = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Reserved.Reserved field. This value must be 0.
        /// </summary>
        private long _zyflags;
        #endregion Column Native Field Declarations

        #region Properties

        /// <summary>
        /// The panel field keyword number for the panel field to store the retrieved value from the zonable panel field. This is the primary key for this data object.
        /// </summary>
        public long zynum
        {
            // The key is generated from the PanelFieldNum sequence, not a sequence of its own.
            get { return _zynum; }
            set { setFieldIfDifferent(ref _zynum, value, ColumnNames.ZYNUM); }
        }

        /// <summary>
        /// The name of the zonable panel field keyword. This value must use the Value.Zone.[Col_Type_Index].[Num Cols]x[Num Rows][with Guid] format, where [Col_Type_Index] specifies the index of the column, [Num Cols] specifies The number of columns, [Num Rows] specifies the number of rows, and [with Guid] specifies that the panel field is page-level.
        /// </summary>
        public string zyname
        {
            get { return _zyname; }
            // Declared as Char 50. The Value.Zone format text describes content only and is not
            // enforced here.
            set { setFieldIfDifferent(ref _zyname, value, ColumnNames.ZYNAME); }
        }

        /// <summary>
        /// The X and Y coordinates for the zonable panel field. These coordinates specify where the panel field will be located on the page when in zoning view in the viewer. This value must use the x,y format, where x specifies the X-coordinate and y specifies the Y-coordinate. Delimit multiple sets of coordinates with a semi-colon.
        /// </summary>
        public string zyloc
        {
            get { return _zyloc; }
            // Declared as Char 100. Several "x,y" pairs separated by semicolons must fit within
            // that width together.
            set { setFieldIfDifferent(ref _zyloc, value, ColumnNames.ZYLOC); }
        }

        /// <summary>
        /// Reserved.
        /// </summary>
        public long zyflags
        {
            get { return _zyflags; }
            // The column comment requires this to be 0. That holds for any object created without
            // assigning it, since long fields default to 0.
            set { setFieldIfDifferent(ref _zyflags, value, ColumnNames.ZYFLAGS); }
        }

        #endregion Properties
        #endregion Column Definitions

        #region Other Column Definition Members

        /// <summary>
        /// The name of the table as it appears in the database
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Returns the structural definition of this table
        /// </summary>
        /// <returns>Meldanix.Data.TableDefinition</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // The returned definition is the static one shared across all zydbtable instances.
            return _tableDef;
        }

        /// <summary>
        /// Encapsulates the columns in the zydbtable table.
        /// </summary>
        public static class Columns
        {
            /// <summary>The panel field keyword number for the panel field to store the retrieved value from the zonable panel field. This is the primary key for this data object. "zonable;ocr;panel field keyword</summary>
            public readonly static IntegerColumn ZYNUM = DatabaseColumn.Create<IntegerColumn>("zynum", _tableDef);
            /// <summary>The name of the zonable panel field keyword. This value must use the Value.Zone.[Col_Type_Index].[Num Cols]x[Num Rows][with Guid] format, where [Col_Type_Index] specifies the index of the column, [Num Cols] specifies The number of columns, [Num Rows] specifies the number of rows, and [with Guid] specifies that the panel field is page-level. Used to determine the zonable panel field keywords.</summary>
            public readonly static CharColumn ZYNAME = DatabaseColumn.Create<CharColumn>("zyname", _tableDef);
            /// <summary>The X and Y coordinates for the zonable panel field. These coordinates specify where the panel field will be located on the page when in zoning view in the viewer. This value must use the x,y format, where x specifies the X-coordinate and y specifies the Y-coordinate. Delimit multiple sets of coordinates with a semi-colon.</summary>
            public readonly static CharColumn ZYLOC = DatabaseColumn.Create<CharColumn>("zyloc", _tableDef);
            /// <summary>Reserved."Reserved field. This value must be 0.</summary>
            public readonly static IntegerColumn ZYFLAGS = DatabaseColumn.Create<IntegerColumn>("zyflags", _tableDef);

            /// <summary>
            /// All Columns of the zydbtable table
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ZYNUM, ZYNAME, ZYLOC, ZYFLAGS });
        }

        /// <summary>
        /// These names must agree with the Columns entries and the initTableDef column names.
        /// </summary>
        public static class ColumnNames
        {
            public const string ZYNUM = "zynum";
            public const string ZYNAME = "zyname";
            public const string ZYLOC = "zyloc";
            public const string ZYFLAGS = "zyflags";
        }

        #endregion Other Column Definition Members

        #region Methods

        /// <summary>
        /// Provides a Key/Value pair Map of the Member Variables as they relate
        /// to column names and the values associated with the columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Four fields are mapped in the same order as Columns.All.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _zynum, Columns.ZYNUM);
                objectMapper.MapColumn(ref _zyname, Columns.ZYNAME);
                objectMapper.MapColumn(ref _zyloc, Columns.ZYLOC);
                objectMapper.MapColumn(ref _zyflags, Columns.ZYFLAGS);
            });
        }

        /// <summary>
        /// A key is assigned only when zynum is still 0. A nonzero value is left untouched.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.zynum == 0)
            {
                // Uses the PanelFieldNum legacy sequence. zyxitemtype.zynum refers to these keys,
                // so they come from the panel-field numbering.
                this.zynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PanelFieldNum);
            }          
        }

        /// <summary>
        /// False keeps the standard path, which calls SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// The name of the table as it appears in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                // _tableName is declared before _tableDef, so it is still null when initTableDef
                // reads TableName during static initialization.
                if (_tableName == null)
                {
                    // cannot be initialized with other non-static members
                    _tableName = typeof(zydbtable).Name;
                }

                // The table name is always the class name, "zydbtable".
                return _tableName;
            }
        }

        #endregion Methods

        #region Native Comments
        /* Original Table Comment
        zonable;ocr;panel field keyword;The name of the zonable panel field keyword. This value must use the Value.Zone.[Col_Type_Index].[Num Cols]x[Num Rows][with Guid] format, where [Col_Type_Index] specifies the index of the column, [Num Cols] specifies The number of columns, [Num Rows] specifies the number of rows, and [with Guid] specifies that the panel field is page-level.;The X and Y coordinates for the zonable panel field. These coordinates specify where the panel field will be located on the page when in zoning view in the viewer. This value must use the x,y format, where x specifies the X-coordinate and y specifies the Y-coordinate. Delimit multiple sets of coordinates with a semi-colon.;Reserved field. This value must be 0.
        The zydbtable metadata table associates zonable panel field keywords with panel field keywords assigned to the specified document type. This association reduces the processing times for the documents when using zoning for OnBase Optical Character Recognition (OCR). zone
        LENSuser;LENSadmin
        LEWNuser;LEWNadmin
        LOCKdb;user
        TRNSdba;dba
        VIEWuser;VIEWadmin
        */
        #endregion Native Comments

        #region Structural Table Definitions

        /// <summary>
        /// Contains the structure of this table and its columns for general access at runtime.
        /// </summary>
        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Used to initialize the shared TableDefinition object that contains the structural information for
        /// this legacy table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The index below selects zynum by position 0, so zynum must stay the first column
            // added.
            System.Collections.Generic.List<Meldanix.Data.ColumnDefinition>
                columnDefs = new System.Collections.Generic.List<Meldanix.Data.ColumnDefinition>();
            System.Collections.Generic.List<Meldanix.Data.IndexDefinition>
                indices = new System.Collections.Generic.List<Meldanix.Data.IndexDefinition>();

            #region define columns
            // zynum
            var col = new Meldanix.Data.ColumnDefinition("zynum", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_zynum);
            col.IsPrimary = true;
            col.IsIdentity = false;
            // Only the primary key column has a nonzero MaxNumKey here.
            col.MaxNumKey = 59;
            columnDefs.Add(col);

            // zyname
            col = new Meldanix.Data.ColumnDefinition("zyname", Meldanix.Data.DataType.Char, 50);
            col.Property = nameof(_zyname);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // zyloc
            col = new Meldanix.Data.ColumnDefinition("zyloc", Meldanix.Data.DataType.Char, 100);
            col.Property = nameof(_zyloc);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // zyflags
            col = new Meldanix.Data.ColumnDefinition("zyflags", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_zyflags);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);
            #endregion define columns

            #region define indices
            // This unique index on zynum alone backs the primary key.
            var ind = new Meldanix.Data.IndexDefinition("zydbtable1",
                new Meldanix.Data.ColumnDefinition[] { columnDefs[0] },
                Meldanix.Data.DbSpace.Control);
            ind.IsUnique = true;
            indices.Add(ind);           
            #endregion define indices

            return new Meldanix.Data.TableDefinition(TableName,
                columnDefs.ToArray(), indices.ToArray(),
                Meldanix.Data.DbSpace.Control,
                typeof(zydbtable),"dranerel");
        }
        #endregion Structural Table Definitions
    }
}
