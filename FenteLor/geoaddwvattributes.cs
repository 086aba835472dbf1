using Meldanix.Data;

namespace FenteLor
{
    /// <summary>The geoaddwvattributes metadata table is in both Core OnBase and the OnBase with Imaging module. The geoaddwvattributes metadata table tracks keyword attributes. EMhandlerGuide nomarker
    /// 
    /// 
    /// 
    /// 
    /// 
    /// 
    /// ;LENSuser;LENSadmin
    ///                               ;LEWNuser;LEWNadmin
    ///                               ;LOCKblob
    ///                               ;PERMNEW:blobprivs
    ///                               ;PERMRO:public
    ///                               ;SCAMuser;SCAMadmin
    ///                               ;Storageyes
    ///                               ;TRNSuser;TRNSadmin
    ///                               ;UPGRUTILUPGRADE
    ///                               ;VIEWuser;VIEWadmin
    /// </summary>
    [System.Serializable()]
    public sealed class geoaddwvattributes : DataObject
    {
        #region Column Definitions

        #region Column Native Field Declarations

        /// <summary>
        /// The ID of the data object to which this record applies.
        /// </summary>
        private long _objectid;

        /// <summary>
        /// The ClassId of the data object to which this record applies.
        /// </summary>
        private long _classid;

        /// <summary>
        /// The field ID of the Keyword Type number.
        /// </summary>
        private long _attributeid;

        /// <summary>
        /// Sequence number of the record in the geoaddwvlob table that this record applies to.sequence number
        /// </summary>
        private long _seqnum;

        /// <summary>
        /// The address in the geoaddwvblob table that the attribute information begins.
        /// </summary>
        private string _dataaddress = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion Column Native Field Declarations

        #region Properties

        /// <summary>
        /// The ID of the data object to which this record applies.
        /// </summary>
        public long objectid
        {
            // No column in this table is marked primary. A row is found by objectid and classid
            // together through the index below.
            get { return _objectid; }
            set { setFieldIfDifferent(ref _objectid, value, ColumnNames.OBJECTID); }
        }

        /// <summary>
        /// The ClassId of the data object to which this record applies.
        /// </summary>
        public long classid
        {
            get { return _classid; }
            // classid is paired with objectid, so the same objectid under a different classid
            // refers to a different object.
            set { setFieldIfDifferent(ref _classid, value, ColumnNames.CLASSID); }
        }

        /// <summary>
        /// The field ID of the Keyword Type number.
        /// </summary>
        public long attributeid
        {
            get { return _attributeid; }
            // A plain integer with no index of its own.
            set { setFieldIfDifferent(ref _attributeid, value, ColumnNames.ATTRIBUTEID); }
        }

        /// <summary>
        /// Sequence number of the record in the geoaddwvlob table that this record applies to.
        /// </summary>
        public long seqnum
        {
            get { return _seqnum; }
            // seqnum is not in any index. Ordering by it needs an explicit sort.
            set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
        }

        /// <summary>
        /// The address in the geoaddwvblob table that the attribute information begins.
        /// </summary>
        public string dataaddress
        {
            get { return _dataaddress; }
            // Declared as Char 255. The content is stored as text and is not parsed here.
            set { setFieldIfDifferent(ref _dataaddress, value, ColumnNames.DATAADDRESS); }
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
            // The returned definition is the static one shared across all geoaddwvattributes
            // instances.
            return _tableDef;
        }

        /// <summary>
        /// Encapsulates the columns in the geoaddwvattributes table.
        /// </summary>
        public static class Columns
        {
            /// <summary>The ID of the data object to which this record applies.</summary>
            public readonly static IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef);
            /// <summary>The ClassId of the data object to which this record applies.</summary>
            public readonly static IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
            /// <summary>The field ID of the Keyword Type number.</summary>
            public readonly static IntegerColumn ATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>("attributeid", _tableDef);
            /// <summary>Sequence number of the record in the geoaddwvlob table that this record applies to."sequence number</summary>
            public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>The address in the geoaddwvblob table that the attribute information begins.</summary>
            public readonly static CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);

            /// <summary>
            /// All Columns of the geoaddwvattributes table
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OBJECTID, CLASSID, ATTRIBUTEID, SEQNUM, DATAADDRESS });
        }

        /// <summary>
        /// These names must agree with the Columns entries and the initTableDef column names.
        /// </summary>
        public static class ColumnNames
        {
            public const string OBJECTID = "objectid";
            public const string CLASSID = "classid";
            public const string ATTRIBUTEID = "attributeid";
            public const string SEQNUM = "seqnum";
            public const string DATAADDRESS = "dataaddress";
        }

        #endregion Other Column Definition Members

        #region Methods

        /// <summary>
        /// Provides a Key/Value pair Map of the Member Variables as they relate
        /// to column names and the values associated with the columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Five fields are mapped in the order of Columns.All.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
                objectMapper.MapColumn(ref _classid, Columns.CLASSID);
                objectMapper.MapColumn(ref _attributeid, Columns.ATTRIBUTEID);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _dataaddress, Columns.DATAADDRESS);
            });
        }

        /// <summary>
        /// This is empty, and the table has no primary key column to fill in.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }

        /// <summary>
        /// True excludes this table from the standard key path, the same as cvswvnamedlayout.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => true;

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
                    _tableName = typeof(geoaddwvattributes).Name;
                }

                // The table name is always the class name, "geoaddwvattributes".
                return _tableName;
            }
        }

        #endregion Methods

        #region Native Comments
        /* Original Table Comment
        EMhandlerGuide nomarker;;;;;;;;;;;;;;;
        The geoaddwvattributes metadata table is in both Core OnBase and the OnBase with Imaging module. The geoaddwvattributes metadata table tracks keyword attributes. EMhandlerGuide nomarker
        LENSuser;LENSadmin
        LEWNuser;LEWNadmin
        LOCKblob
        PERMNEW:blobprivs
        PERMRO:public
        SCAMuser;SCAMadmin
        Storageyes
        TRNSuser;TRNSadmin
        UPGRUTILUPGRADE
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
            // objectid
            var col = new Meldanix.Data.ColumnDefinition("objectid", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_objectid);
            // IsPrimary is false on every column in this table, objectid included.
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // classid
            col = new Meldanix.Data.ColumnDefinition("classid", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_classid);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // attributeid
            col = new Meldanix.Data.ColumnDefinition("attributeid", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_attributeid);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // seqnum
            col = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_seqnum);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // dataaddress
            col = new Meldanix.Data.ColumnDefinition("dataaddress", Meldanix.Data.DataType.Char, 255);
            col.Property = nameof(_dataaddress);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);
            #endregion define columns

            #region define indices
            // The index covers positions 0 and 1, objectid then classid. It is not unique, so
            // several attribute rows can share one object.
            var ind = new Meldanix.Data.IndexDefinition("geoaddwvattributes1",
                new Meldanix.Data.ColumnDefinition[] { columnDefs[0], columnDefs[1] },
                Meldanix.Data.DbSpace.Control);
            indices.Add(ind);
            #endregion define indices

            // The table and its index are in DbSpace.Control.
            return new Meldanix.Data.TableDefinition(TableName,
                columnDefs.ToArray(), indices.ToArray(),
                Meldanix.Data.DbSpace.Control,
                typeof(geoaddwvattributes), "dranerel");
        }
        #endregion Structural Table Definitions
    }
}
