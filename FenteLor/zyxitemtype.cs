using Meldanix.Data;

namespace FenteLor
{
    /// <summary>The zyxitemtype cross reference table associates all the document types with each panel field keyword that is required by the document type and the associated zonable panel field keywords. zone</summary>
    [System.Serializable()]
    public sealed class zyxitemtype : DataObject
    {
        #region Column Definitions

        #region Column Native Field Declarations

        /// <summary>
        /// The document type number from the itemtype data object. This is the primary key for this data object. This value corresponds to the itemtypenum column in the itemtype metadata table.individual panel field keyword
        /// </summary>
        private long _itemtypenum;

        /// <summary>
        /// The panel field keyword number for each panel field keyword that is assigned to the specified document type. This is the primary key for this data object. This value corresponds to the zynum column in the zydbtable cross-reference table.
        /// </summary>
        private long _zynum;
        #endregion Column Native Field Declarations

        #region Properties

        /// <summary>
        /// The document type number from the itemtype data object. This is the primary key for this data object. This value corresponds to the itemtypenum column in the itemtype metadata table.
        /// </summary>
        public long itemtypenum
        {
            // itemtypenum is half of a two-column primary key. Neither column alone identifies a
            // row.
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
        }

        /// <summary>
        /// The panel field keyword number for each panel field keyword that is assigned to the specified document type. This is the primary key for this data object. This value corresponds to the zynum column in the zydbtable cross-reference table.
        /// </summary>
        public long zynum
        {
            get { return _zynum; }
            // zynum is expected to hold a zydbtable.zynum value. Nothing in this class checks that
            // such a row exists.
            set { setFieldIfDifferent(ref _zynum, value, ColumnNames.ZYNUM); }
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
            // The returned definition is the static one shared across all zyxitemtype instances.
            return _tableDef;
        }

        /// <summary>
        /// Encapsulates the columns in the zyxitemtype table.
        /// </summary>
        public static class Columns
        {
            /// <summary>The document type number from the itemtype data object. This is the primary key for this data object. This value corresponds to the itemtypenum column in the itemtype metadata table."individual panel field keyword</summary>
            public readonly static IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>The panel field keyword number for each panel field keyword that is assigned to the specified document type. This is the primary key for this data object. This value corresponds to the zynum column in the zydbtable cross-reference table.</summary>
            public readonly static IntegerColumn ZYNUM = DatabaseColumn.Create<IntegerColumn>("zynum", _tableDef);

            /// <summary>
            /// All Columns of the zyxitemtype table
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, ZYNUM });
        }

        /// <summary>
        /// These names must agree with the Columns entries and the initTableDef column names.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string ZYNUM = "zynum";
        }

        #endregion Other Column Definition Members

        #region Methods

        /// <summary>
        /// Provides a Key/Value pair Map of the Member Variables as they relate
        /// to column names and the values associated with the columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both key fields are mapped in the order of Columns.All.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _zynum, Columns.ZYNUM);
            });
        }

        /// <summary>
        /// This is left empty because both key columns are supplied by the caller. A row with
        /// either value still 0 is stored with 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }

        /// <summary>
        /// False puts this class on the standard key path, but SetMaxnumKey assigns nothing.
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
                    _tableName = typeof(zyxitemtype).Name;
                }

                // The table name is always the class name, "zyxitemtype".
                return _tableName;
            }
        }

        #endregion Methods

        #region Native Comments
        /* Original Table Comment
        individual panel field keyword
        The zyxitemtype cross reference table associates all the document types with each panel field keyword that is required by the document type and the associated zonable panel field keywords. zone
        LENSuser;LENSadmin
        LEWNuser;LEWNadmin
        LOCKdb;user
        TRNSuser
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
            System.Collections.Generic.List<Meldanix.Data.ColumnDefinition>
                columnDefs = new System.Collections.Generic.List<Meldanix.Data.ColumnDefinition>();
            System.Collections.Generic.List<Meldanix.Data.IndexDefinition>
                indices = new System.Collections.Generic.List<Meldanix.Data.IndexDefinition>();

            #region define columns
            // itemtypenum
            var col = new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_itemtypenum);
            // Both columns are marked primary, which makes the key composite: itemtypenum plus
            // zynum.
            col.IsPrimary = true;
            col.IsIdentity = false;
            // MaxNumKey is 0 on both key columns, matching the absence of any key generation.
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // zynum
            col = new Meldanix.Data.ColumnDefinition("zynum", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_zynum);
            col.IsPrimary = true;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);
            #endregion define columns

            #region define indices
            // zyxitemtype1 is ordered zynum then itemtypenum, which serves lookups by zynum. It is
            // not unique.
            var ind = new Meldanix.Data.IndexDefinition("zyxitemtype1",
                new Meldanix.Data.ColumnDefinition[] { columnDefs[1], columnDefs[0] },
                Meldanix.Data.DbSpace.Control);
            indices.Add(ind);
            // zyxitemtype2 is the reverse order, itemtypenum then zynum, which serves lookups by
            // document type. It is also not unique, so neither index rejects a duplicate pair.
            ind = new Meldanix.Data.IndexDefinition("zyxitemtype2",
                new Meldanix.Data.ColumnDefinition[] { columnDefs[0], columnDefs[1] },
                Meldanix.Data.DbSpace.Control);
            indices.Add(ind);
            #endregion define indices

            // The table is placed in DbSpace.Control, the same space as zydbtable.
            return new Meldanix.Data.TableDefinition(TableName,
                columnDefs.ToArray(), indices.ToArray(),
                Meldanix.Data.DbSpace.Control,
                typeof(zyxitemtype),"dranerel");
        }
        #endregion Structural Table Definitions
    }
}
