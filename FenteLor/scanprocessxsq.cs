/*
 * Maps one row of the scanprocessxsq table onto a serializable DataObject with four integer
 * columns and two text columns: a fixed-length Char processname and a Varchar processdetails. The
 * static definition from initTableDef backs the typed handles in Columns, InitializeColumns binds
 * each backing field by reference, and setters go through setFieldIfDifferent. SetMaxnumKey fills
 * scanprocessxsqnum from the legacy key generator only while it is 0.
 */
namespace FenteLor
{
    using System;

    /// <summary>
    /// Represents a row in the 'scanprocessxsq' table.
    /// </summary>
    [Serializable]
    public sealed class scanprocessxsq : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Backing Field for <see cref="scanprocessxsq.scanprocessxsqnum"/> Property.
        /// </summary>
        private long _scanprocessxsqnum;

        /// <summary>
        /// Backing Field for <see cref="scanprocessxsq.scanqueuenum"/> Property.
        /// </summary>
        private long _scanqueuenum;

        /// <summary>
        /// Backing Field for <see cref="scanprocessxsq.revisionnum"/> Property.
        /// </summary>
        private long _revisionnum;

        /// <summary>
        /// Backing Field for <see cref="scanprocessxsq.processname"/> Property.
        /// </summary>
        private string _processname = (global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING);

        /// <summary>
        /// Backing Field for <see cref="scanprocessxsq.active"/> Property.
        /// </summary>
        private long _active;

        /// <summary>
        /// Backing Field for <see cref="scanprocessxsq.processdetails"/> Property.
        /// </summary>
        private string _processdetails = (global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING);

        /// <summary>
        /// Built once during static initialization and shared by all instances. Reading it from the
        /// Columns handles triggers that initialization first.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Null until TableName is first read.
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
            // Returns the shared definition, so any change to columns or indexes belongs in
            // initTableDef.
            return _tableDef;
        }

        /// <summary>
        /// Defines typed columns for the object
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Handle types follow the column types in initTableDef: processname is a CharColumn
            /// for the Char column, processdetails a VarcharColumn for the Varchar column, and the
            /// remaining four are IntegerColumn.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SCANPROCESSXSQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SCANPROCESSXSQNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SCANQUEUENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SCANQUEUENUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn REVISIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.REVISIONNUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn PROCESSNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.PROCESSNAME, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ACTIVE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ACTIVE, _tableDef);
            /// <summary>
            /// All must stay after these six fields, because static initializers run in text order
            /// and an earlier All would hold null entries.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn PROCESSDETAILS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>(ColumnNames.PROCESSDETAILS, _tableDef);

            /// <summary>
            /// All table columns
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    SCANPROCESSXSQNUM,
                    SCANQUEUENUM,
                    REVISIONNUM,
                    PROCESSNAME,
                    ACTIVE,
                    PROCESSDETAILS
                });
        }

        /// <summary>
        /// Defines column names for the object
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Constants need no static initialization. Each must equal the column name in
            /// initTableDef and the name its property passes to setFieldIfDifferent.
            /// </summary>
            public const string SCANPROCESSXSQNUM = "scanprocessxsqnum";
            public const string SCANQUEUENUM = "scanqueuenum";
            public const string REVISIONNUM = "revisionnum";
            public const string PROCESSNAME = "processname";
            public const string ACTIVE = "active";
            public const string PROCESSDETAILS = "processdetails";
        }

        /// <summary>
        /// The four numeric fields start at 0, the key included. Both strings start at
        /// Common.Default's default string.
        /// </summary>
        public scanprocessxsq()
        {
        }

        /// <summary>
        /// Primary key, where 0 means unassigned. It is the sole column of the unique index
        /// scanprocessxsq1 and the first column of scanprocessxsq2.
        /// </summary>
        public long scanprocessxsqnum
        {
            get {
                    return _scanprocessxsqnum;
            }
            set {
                // Like each setter here, it passes the field by reference, the value and its own
                // name to setFieldIfDifferent rather than assigning the field.
                setFieldIfDifferent(ref this._scanprocessxsqnum, value, "scanprocessxsqnum");
            }
        }

        /// <summary>
        /// Indexed on its own in scanprocessxsq3 and second in scanprocessxsq2.
        /// </summary>
        public long scanqueuenum
        {
            get {
                    return _scanqueuenum;
            }
            set {
                setFieldIfDifferent(ref this._scanqueuenum, value, "scanqueuenum");
            }
        }

        public long revisionnum
        {
            get {
                    return _revisionnum;
            }
            set {
                setFieldIfDifferent(ref this._revisionnum, value, "revisionnum");
            }
        }

        /// <summary>
        /// Defined as Char with length 100 in initTableDef. This property does not check the
        /// length.
        /// </summary>
        public string processname
        {
            get {
                    return _processname;
            }
            set {
                setFieldIfDifferent(ref this._processname, value, "processname");
            }
        }

        /// <summary>
        /// The third column of index scanprocessxsq2, after the key and scanqueuenum.
        /// </summary>
        public long active
        {
            get {
                    return _active;
            }
            set {
                setFieldIfDifferent(ref this._active, value, "active");
            }
        }

        /// <summary>
        /// Defined as Varchar with a length of Int32.MaxValue, and the only column here using
        /// VarcharColumn.
        /// </summary>
        public string processdetails
        {
            get {
                    return _processdetails;
            }
            set {
                setFieldIfDifferent(ref this._processdetails, value, "processdetails");
            }
        }

        /// <summary>
        /// Gets the table name for this data object
        /// </summary>
        public static string TableName
        {
            get {
                // On first read this fills from the class name, giving "scanprocessxsq", and later
                // reads return the cached value. Renaming the class would change it, but not the
                // literal in initTableDef.
                if (((_tableName) == (null)))
                {
                    _tableName = typeof(scanprocessxsq).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the data object columns
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Binds each backing field by reference to its handle, so the mapper works on the
            // fields and not through the setters. The order matches Columns.All, and a new column
            // needs a call here as well.
            builder.SetMapAction(
                delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref _scanprocessxsqnum, Columns.SCANPROCESSXSQNUM);
                    objectMapper.MapColumn(ref _scanqueuenum, Columns.SCANQUEUENUM);
                    objectMapper.MapColumn(ref _revisionnum, Columns.REVISIONNUM);
                    objectMapper.MapColumn(ref _processname, Columns.PROCESSNAME);
                    objectMapper.MapColumn(ref _active, Columns.ACTIVE);
                    objectMapper.MapColumn(ref _processdetails, Columns.PROCESSDETAILS);
                });
        }

        /// <summary>
        /// Adds the appropriate data to primary key index maxnum's.
        /// Can be overridden in derived objects to support tables with multiple primary keys.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source used to access the database</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a key still at its initial 0 is replaced, so repeated calls draw at most one
            // key per row.
            if ((this.scanprocessxsqnum == 0))
            {
                // Assigned through the property so the new key goes through setFieldIfDifferent.
                // If generation throws, the key stays 0 and a later call tries again.
                this.scanprocessxsqnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ScanProcessXScanQueueNum);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this table has custom key generation requirements.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get {
                // Returns the same constant for every instance. Keys come from SetMaxnumKey.
                return false;
            }
        }

        /// <summary>
        /// Gets odbc information about how to create the table
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Only scanprocessxsqnum is primary, and only it carries a nonzero MaxNumKey. No
            // column is flagged IsIdentity. Each Property string must name its backing field
            // exactly, underscore included.
            Meldanix.Data.ColumnDefinition[] tableColumns = new Meldanix.Data.ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("scanprocessxsqnum", Meldanix.Data.DataType.Integer) {
                            Property = "_scanprocessxsqnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 972},
                    new Meldanix.Data.ColumnDefinition("scanqueuenum", Meldanix.Data.DataType.Integer) {
                            Property = "_scanqueuenum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("revisionnum", Meldanix.Data.DataType.Integer) {
                            Property = "_revisionnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("processname", Meldanix.Data.DataType.Char, 100L) {
                            Property = "_processname",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("active", Meldanix.Data.DataType.Integer) {
                            Property = "_active",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("processdetails", Meldanix.Data.DataType.Varchar, 2147483647L) {
                            Property = "_processdetails",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0}};
            // Indexes refer to columns by array position: 0 is scanprocessxsqnum, 1 is
            // scanqueuenum and 4 is active. Reordering tableColumns would therefore change what
            // each index covers.
            Meldanix.Data.IndexDefinition[] tableIndices = new Meldanix.Data.IndexDefinition[] {
                    new Meldanix.Data.IndexDefinition("scanprocessxsq1", new Meldanix.Data.ColumnDefinition[] {
                                    tableColumns[0]}, Meldanix.Data.DbSpace.BaseTable) {
                            // Only scanprocessxsq1 sets IsUnique, and it covers the key column
                            // alone.
                            IsUnique = true},
                    new Meldanix.Data.IndexDefinition("scanprocessxsq2", new Meldanix.Data.ColumnDefinition[] {
                                    tableColumns[0],
                                    tableColumns[1],
                                    tableColumns[4]}, Meldanix.Data.DbSpace.BaseTable),
                    new Meldanix.Data.IndexDefinition("scanprocessxsq3", new Meldanix.Data.ColumnDefinition[] {
                                    tableColumns[1]}, Meldanix.Data.DbSpace.BaseTable)};
            // typeof(scanprocessxsq) ties the definition to this class. The table and its indexes
            // are all placed in DbSpace.BaseTable.
            return new Meldanix.Data.TableDefinition("scanprocessxsq", tableColumns, tableIndices, Meldanix.Data.DbSpace.BaseTable, typeof(scanprocessxsq), "dranerel");
        }
    }
}
