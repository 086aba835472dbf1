/*
 * Maps one row of the scanprocess table, seven integer columns keyed by scanprocessnum, onto a
 * serializable DataObject. The static definition from initTableDef feeds the typed handles in
 * Columns. InitializeColumns binds each backing field by reference to its handle, and the
 * properties send writes through setFieldIfDifferent. SetMaxnumKey draws a legacy key only while
 * scanprocessnum is still 0.
 */
namespace FenteLor
{
    using System;

    /// <summary>
    /// Represents a row in the 'scanprocess' table.
    /// </summary>
    [Serializable]
    public sealed class scanprocess : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Backing Field for <see cref="scanprocess.scanprocessnum"/> Property.
        /// </summary>
        private long _scanprocessnum;

        /// <summary>
        /// Backing Field for <see cref="scanprocess.status"/> Property.
        /// </summary>
        private long _status;

        /// <summary>
        /// Backing Field for <see cref="scanprocess.indexstatus"/> Property.
        /// </summary>
        private long _indexstatus;

        /// <summary>
        /// Backing Field for <see cref="scanprocess.batchtransition"/> Property.
        /// </summary>
        private long _batchtransition;

        /// <summary>
        /// Backing Field for <see cref="scanprocess.scanprocessflags"/> Property.
        /// </summary>
        private long _scanprocessflags;

        /// <summary>
        /// Backing Field for <see cref="scanprocess.defaultposition"/> Property.
        /// </summary>
        private long _defaultposition;

        /// <summary>
        /// Backing Field for <see cref="scanprocess.categorystatus"/> Property.
        /// </summary>
        private long _categorystatus;

        /// <summary>
        /// Shared by all instances and built once during static initialization. The Columns handles
        /// below read this field, which forces this initializer to run before any of them is
        /// created.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Null until the first read of TableName, which fills it.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Returns the table definition
        /// </summary>
        /// <returns>
        /// The table definition.
        /// </returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the one shared definition, so columns and indexes are changed in
            // initTableDef rather than here.
            return _tableDef;
        }

        /// <summary>
        /// Defines typed columns for the object
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Every handle here is an IntegerColumn because every column in initTableDef is
            /// declared Integer. Each one takes its name from ColumnNames and its table from the
            /// shared _tableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SCANPROCESSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SCANPROCESSNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.STATUS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn INDEXSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.INDEXSTATUS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BATCHTRANSITION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.BATCHTRANSITION, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SCANPROCESSFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SCANPROCESSFLAGS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DEFAULTPOSITION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DEFAULTPOSITION, _tableDef);
            /// <summary>
            /// Keep All below these seven fields. Static fields initialize in text order, so an All
            /// placed earlier would capture null entries.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CATEGORYSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CATEGORYSTATUS, _tableDef);

            /// <summary>
            /// All table columns
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    SCANPROCESSNUM,
                    STATUS,
                    INDEXSTATUS,
                    BATCHTRANSITION,
                    SCANPROCESSFLAGS,
                    DEFAULTPOSITION,
                    CATEGORYSTATUS
                });
        }

        /// <summary>
        /// Defines column names for the object
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant must match the column name in initTableDef and the string that the
            /// matching property passes to setFieldIfDifferent.
            /// </summary>
            public const string SCANPROCESSNUM = "scanprocessnum";
            public const string STATUS = "status";
            public const string INDEXSTATUS = "indexstatus";
            public const string BATCHTRANSITION = "batchtransition";
            public const string SCANPROCESSFLAGS = "scanprocessflags";
            public const string DEFAULTPOSITION = "defaultposition";
            public const string CATEGORYSTATUS = "categorystatus";
        }

        /// <summary>
        /// All seven fields start at 0, including the key that SetMaxnumKey treats as unassigned.
        /// </summary>
        public scanprocess()
        {
        }

        /// <summary>
        /// Primary key, where 0 means unassigned. It is also the first column of index
        /// scanprocess1.
        /// </summary>
        public long scanprocessnum
        {
            get {
                    return _scanprocessnum;
            }
            set {
                // Every setter here hands its field by reference, the new value and its own
                // property name to setFieldIfDifferent instead of assigning directly.
                setFieldIfDifferent(ref this._scanprocessnum, value, "scanprocessnum");
            }
        }

        /// <summary>
        /// status is the second column of index scanprocess1, after the key.
        /// </summary>
        public long status
        {
            get {
                    return _status;
            }
            set {
                setFieldIfDifferent(ref this._status, value, "status");
            }
        }

        public long indexstatus
        {
            get {
                    return _indexstatus;
            }
            set {
                setFieldIfDifferent(ref this._indexstatus, value, "indexstatus");
            }
        }

        public long batchtransition
        {
            get {
                    return _batchtransition;
            }
            set {
                setFieldIfDifferent(ref this._batchtransition, value, "batchtransition");
            }
        }

        public long scanprocessflags
        {
            get {
                    return _scanprocessflags;
            }
            set {
                setFieldIfDifferent(ref this._scanprocessflags, value, "scanprocessflags");
            }
        }

        public long defaultposition
        {
            get {
                    return _defaultposition;
            }
            set {
                setFieldIfDifferent(ref this._defaultposition, value, "defaultposition");
            }
        }

        public long categorystatus
        {
            get {
                    return _categorystatus;
            }
            set {
                setFieldIfDifferent(ref this._categorystatus, value, "categorystatus");
            }
        }

        /// <summary>
        /// Gets the table name for this data object
        /// </summary>
        public static string TableName
        {
            get {
                // On first read this fills from the class name, giving "scanprocess", and later
                // reads return the cached string. It is not linked to the literal passed to
                // TableDefinition in initTableDef.
                if (((_tableName) == (null)))
                {
                    _tableName = typeof(scanprocess).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the data object columns
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The delegate binds each backing field by reference to its handle, so mapping
            // bypasses the properties. The order of the calls matches Columns.All, and a new
            // column needs its own call here.
            builder.SetMapAction(
                delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref _scanprocessnum, Columns.SCANPROCESSNUM);
                    objectMapper.MapColumn(ref _status, Columns.STATUS);
                    objectMapper.MapColumn(ref _indexstatus, Columns.INDEXSTATUS);
                    objectMapper.MapColumn(ref _batchtransition, Columns.BATCHTRANSITION);
                    objectMapper.MapColumn(ref _scanprocessflags, Columns.SCANPROCESSFLAGS);
                    objectMapper.MapColumn(ref _defaultposition, Columns.DEFAULTPOSITION);
                    objectMapper.MapColumn(ref _categorystatus, Columns.CATEGORYSTATUS);
                });
        }

        /// <summary>
        /// Adds the appropriate data to primary key index maxnum's.
        /// Can be overridden in derived objects to support tables with multiple primary keys.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source used to access the database</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so calling this again on a row that already has a key
            // draws nothing.
            if ((this.scanprocessnum == 0))
            {
                // The drawn value is assigned through the property, so it passes through
                // setFieldIfDifferent like any other edit. If GenerateLegacyKey throws, no
                // assignment happens, the key stays 0, and a later call tries again.
                this.scanprocessnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ScanProcessNum);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this table has custom key generation requirements.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get {
                // Returns the same constant for every instance. Keys for this table come from
                // SetMaxnumKey.
                return false;
            }
        }

        /// <summary>
        /// Gets odbc information about how to create the table
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // scanprocessnum is primary but, unlike the scanninglog key, not flagged IsIdentity.
            // It carries the only nonzero MaxNumKey here, and each Property string must match its
            // backing field's name exactly.
            Meldanix.Data.ColumnDefinition[] tableColumns = new Meldanix.Data.ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("scanprocessnum", Meldanix.Data.DataType.Integer) {
                            Property = "_scanprocessnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 787},
                    new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer) {
                            Property = "_status",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("indexstatus", Meldanix.Data.DataType.Integer) {
                            Property = "_indexstatus",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("batchtransition", Meldanix.Data.DataType.Integer) {
                            Property = "_batchtransition",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("scanprocessflags", Meldanix.Data.DataType.Integer) {
                            Property = "_scanprocessflags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("defaultposition", Meldanix.Data.DataType.Integer) {
                            Property = "_defaultposition",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("categorystatus", Meldanix.Data.DataType.Integer) {
                            Property = "_categorystatus",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0}};
            // The single index covers position 0 then position 1, that is scanprocessnum followed
            // by status. It refers to columns by position, so reordering tableColumns would change
            // what it covers.
            Meldanix.Data.IndexDefinition[] tableIndices = new Meldanix.Data.IndexDefinition[] {
                    new Meldanix.Data.IndexDefinition("scanprocess1", new Meldanix.Data.ColumnDefinition[] {
                                    tableColumns[0],
                                    tableColumns[1]}, Meldanix.Data.DbSpace.BaseTable)};
            // typeof(scanprocess) ties the definition to this class, and the literal table name is
            // kept separately from the TableName property.
            return new Meldanix.Data.TableDefinition("scanprocess", tableColumns, tableIndices, Meldanix.Data.DbSpace.BaseTable, typeof(scanprocess), "dranerel");
        }
    }
}
