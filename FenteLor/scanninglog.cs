/*
 * Maps one row of the scanninglog table onto a serializable object derived from
 * Meldanix.Data.DataObject. initTableDef builds a single static definition of fifteen typed
 * columns and five indexes. The nested Columns class creates typed column handles from that same
 * definition, using the names in ColumnNames. InitializeColumns gives the data layer a delegate
 * that binds each private field by reference to its handle, while the public properties read the
 * fields directly and send every write through setFieldIfDifferent. SetMaxnumKey fills the primary
 * key from the legacy key generator only while it is still zero.
 */
namespace FenteLor
{
    using System;

    /// <summary>
    /// Represents a row in the 'scanninglog' table.
    /// </summary>
    [Serializable]
    public sealed class scanninglog : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Backing Field for <see cref="scanninglog.scanninglognum"/> Property.
        /// </summary>
        private long _scanninglognum;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.usernum"/> Property.
        /// </summary>
        private long _usernum;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.registernum"/> Property.
        /// </summary>
        private long _registernum;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.logdate"/> Property.
        /// </summary>
        private System.DateTime _logdate = (global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME);

        /// <summary>
        /// Backing Field for <see cref="scanninglog.messagetext"/> Property.
        /// </summary>
        private string _messagetext = (global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING);

        /// <summary>
        /// Backing Field for <see cref="scanninglog.actionnum"/> Property.
        /// </summary>
        private long _actionnum;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.subactionnum"/> Property.
        /// </summary>
        private long _subactionnum;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.queuenum"/> Property.
        /// </summary>
        private long _queuenum;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.batchnum"/> Property.
        /// </summary>
        private long _batchnum;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.extrainfo1"/> Property.
        /// </summary>
        private long _extrainfo1;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.extrainfo2"/> Property.
        /// </summary>
        private long _extrainfo2;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.itemnum"/> Property.
        /// </summary>
        private long _itemnum;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.eventnum"/> Property.
        /// </summary>
        private long _eventnum;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.severityflag"/> Property.
        /// </summary>
        private long _severityflag;

        /// <summary>
        /// Backing Field for <see cref="scanninglog.tracelvl"/> Property.
        /// </summary>
        private long _tracelvl;

        /// <summary>
        /// Built once by initTableDef while the type's static fields initialize, and shared by all
        /// instances. The Columns handles read this field, so it must exist before any handle is
        /// created. C# guarantees this by running scanninglog's static initializers before the
        /// first access to one of its static fields.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Stays null until TableName is first read, and is filled by that getter.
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
            // Every instance returns the same shared definition, so changes to columns or indexes
            // belong in initTableDef rather than here.
            return _tableDef;
        }

        /// <summary>
        /// Defines typed columns for the object
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle pairs a name from ColumnNames with the shared _tableDef. The generic
            /// argument has to agree with the column's DataType in initTableDef: the Integer
            /// columns use IntegerColumn, logdate uses DateTimeColumn and messagetext uses
            /// CharColumn.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SCANNINGLOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SCANNINGLOGNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.LOGDATE, _tableDef);
            public static readonly Meldanix.Data.CharColumn MESSAGETEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.MESSAGETEXT, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ACTIONNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SUBACTIONNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn QUEUENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.QUEUENUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EXTRAINFO1, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EXTRAINFO2, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EVENTNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEVERITYFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SEVERITYFLAG, _tableDef);
            /// <summary>
            /// All, declared just below, must stay after these fifteen fields. Static field
            /// initializers run in text order, so placing All above them would fill its array with
            /// null entries.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TRACELVL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.TRACELVL, _tableDef);

            /// <summary>
            /// All table columns
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    SCANNINGLOGNUM,
                    USERNUM,
                    REGISTERNUM,
                    LOGDATE,
                    MESSAGETEXT,
                    ACTIONNUM,
                    SUBACTIONNUM,
                    QUEUENUM,
                    BATCHNUM,
                    EXTRAINFO1,
                    EXTRAINFO2,
                    ITEMNUM,
                    EVENTNUM,
                    SEVERITYFLAG,
                    TRACELVL
                });
        }

        /// <summary>
        /// Defines column names for the object
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants, so they need no static initialization and are
            /// copied into any code that uses them. Each must match the name given to the same
            /// column in initTableDef and the string that its property passes to
            /// setFieldIfDifferent.
            /// </summary>
            public const string SCANNINGLOGNUM = "scanninglognum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string LOGDATE = "logdate";
            public const string MESSAGETEXT = "messagetext";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string QUEUENUM = "queuenum";
            public const string BATCHNUM = "batchnum";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string ITEMNUM = "itemnum";
            public const string EVENTNUM = "eventnum";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELVL = "tracelvl";
        }

        /// <summary>
        /// Leaves every field at its initializer. The numeric fields start at 0, including the key
        /// that SetMaxnumKey treats as unassigned. logdate and messagetext start at the shared
        /// defaults from Common.Default.
        /// </summary>
        public scanninglog()
        {
        }

        /// <summary>
        /// Primary key of the row. A value of 0 means no key has been drawn yet, so SetMaxnumKey
        /// would replace it.
        /// </summary>
        public long scanninglognum
        {
            get {
                    return _scanninglognum;
            }
            set {
                // Like every setter in this class, it does not write the field itself. It hands
                // the field by reference, the new value and the property's own name to the base
                // class's setFieldIfDifferent.
                setFieldIfDifferent(ref this._scanninglognum, value, "scanninglognum");
            }
        }

        public long usernum
        {
            get {
                    return _usernum;
            }
            set {
                setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }

        public long registernum
        {
            get {
                    return _registernum;
            }
            set {
                setFieldIfDifferent(ref this._registernum, value, "registernum");
            }
        }

        /// <summary>
        /// The backing field starts at Common.Default.ONBASE_DEFAULT_DATETIME, so a row that never
        /// sets this property carries that value. logdate is also the only column of index
        /// scanninglog1.
        /// </summary>
        public System.DateTime logdate
        {
            get {
                    return _logdate;
            }
            set {
                setFieldIfDifferent(ref this._logdate, value, "logdate");
            }
        }

        /// <summary>
        /// initTableDef defines the column as Char with length 200, but this property applies no
        /// length check of its own. A new row starts with Common.Default's default string.
        /// </summary>
        public string messagetext
        {
            get {
                    return _messagetext;
            }
            set {
                setFieldIfDifferent(ref this._messagetext, value, "messagetext");
            }
        }

        public long actionnum
        {
            get {
                    return _actionnum;
            }
            set {
                setFieldIfDifferent(ref this._actionnum, value, "actionnum");
            }
        }

        public long subactionnum
        {
            get {
                    return _subactionnum;
            }
            set {
                setFieldIfDifferent(ref this._subactionnum, value, "subactionnum");
            }
        }

        public long queuenum
        {
            get {
                    return _queuenum;
            }
            set {
                setFieldIfDifferent(ref this._queuenum, value, "queuenum");
            }
        }

        public long batchnum
        {
            get {
                    return _batchnum;
            }
            set {
                setFieldIfDifferent(ref this._batchnum, value, "batchnum");
            }
        }

        public long extrainfo1
        {
            get {
                    return _extrainfo1;
            }
            set {
                setFieldIfDifferent(ref this._extrainfo1, value, "extrainfo1");
            }
        }

        public long extrainfo2
        {
            get {
                    return _extrainfo2;
            }
            set {
                setFieldIfDifferent(ref this._extrainfo2, value, "extrainfo2");
            }
        }

        public long itemnum
        {
            get {
                    return _itemnum;
            }
            set {
                setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }

        public long eventnum
        {
            get {
                    return _eventnum;
            }
            set {
                setFieldIfDifferent(ref this._eventnum, value, "eventnum");
            }
        }

        public long severityflag
        {
            get {
                    return _severityflag;
            }
            set {
                setFieldIfDifferent(ref this._severityflag, value, "severityflag");
            }
        }

        public long tracelvl
        {
            get {
                    return _tracelvl;
            }
            set {
                setFieldIfDifferent(ref this._tracelvl, value, "tracelvl");
            }
        }

        /// <summary>
        /// Gets the table name for this data object
        /// </summary>
        public static string TableName
        {
            get {
                // On first read this fills from the class name, which gives "scanninglog", and
                // every later read returns the cached string. The value is not taken from the
                // table definition, so renaming the class would change TableName but not the
                // literal passed to TableDefinition in initTableDef.
                if (((_tableName) == (null)))
                {
                    _tableName = typeof(scanninglog).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the data object columns
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Passes a delegate to the builder. Each MapColumn call inside it receives a backing
            // field by reference together with its typed handle, so the mapper works on the fields
            // themselves rather than going through the properties and setFieldIfDifferent.
            builder.SetMapAction(
                delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                    // The calls follow the order of Columns.All and of the column array in
                    // initTableDef. Adding a column takes a backing field, a property, a
                    // ColumnNames constant, a Columns handle, an entry in All, a call here and a
                    // ColumnDefinition.
                    objectMapper.MapColumn(ref _scanninglognum, Columns.SCANNINGLOGNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                    objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                    objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                    objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                    objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                    objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
                    objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                    objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                    objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _eventnum, Columns.EVENTNUM);
                    objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                    objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                });
        }

        /// <summary>
        /// Adds the appropriate data to primary key index maxnum's.
        /// Can be overridden in derived objects to support tables with multiple primary keys.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source used to access the database</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the value a new object's key starts with, so only a row without a key gets
            // one. A row whose key is already nonzero keeps it, and repeated calls draw at most
            // one key.
            if ((this.scanninglognum == 0))
            {
                // The key is drawn before it is assigned. If generation throws, the row stays at 0
                // and a later call tries again.
                // Assigned through the property, so the new key passes through setFieldIfDifferent
                // like any other edit.
                this.scanninglognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ScaningLogNum);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this table has custom key generation requirements.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get {
                // Returns the same constant for every instance. Key values for this table are
                // drawn in SetMaxnumKey above.
                return false;
            }
        }

        /// <summary>
        /// Gets odbc information about how to create the table
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Columns are listed in the same order as Columns.All. Each Property string names the
            // backing field with its leading underscore, so renaming a field means renaming its
            // string here too.
            Meldanix.Data.ColumnDefinition[] tableColumns = new Meldanix.Data.ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("scanninglognum", Meldanix.Data.DataType.Integer) {
                            // The key column is the only primary one. It is the only column
                            // flagged IsIdentity and the only one with a nonzero MaxNumKey.
                            // messagetext below is the only column given an explicit length, 200.
                            Property = "_scanninglognum",
                            IsPrimary = true,
                            IsIdentity = true,
                            MaxNumKey = 173},
                    new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer) {
                            Property = "_usernum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("registernum", Meldanix.Data.DataType.Integer) {
                            Property = "_registernum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("logdate", Meldanix.Data.DataType.DateTime) {
                            Property = "_logdate",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("messagetext", Meldanix.Data.DataType.Char, 200L) {
                            Property = "_messagetext",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("actionnum", Meldanix.Data.DataType.Integer) {
                            Property = "_actionnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("subactionnum", Meldanix.Data.DataType.Integer) {
                            Property = "_subactionnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("queuenum", Meldanix.Data.DataType.Integer) {
                            Property = "_queuenum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer) {
                            Property = "_batchnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("extrainfo1", Meldanix.Data.DataType.Integer) {
                            Property = "_extrainfo1",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("extrainfo2", Meldanix.Data.DataType.Integer) {
                            Property = "_extrainfo2",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer) {
                            Property = "_itemnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("eventnum", Meldanix.Data.DataType.Integer) {
                            Property = "_eventnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("severityflag", Meldanix.Data.DataType.Integer) {
                            Property = "_severityflag",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0},
                    new Meldanix.Data.ColumnDefinition("tracelvl", Meldanix.Data.DataType.Integer) {
                            Property = "_tracelvl",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0}};
            // Indexes refer to columns by array position, so reordering tableColumns would change
            // what each one covers. Position 3 is logdate, 1 is usernum, 8 is batchnum and 7 is
            // queuenum. scanninglog5 spans eventnum (12) followed by actionnum (5). None of these
            // sets IsUnique, and none includes the primary key.
            Meldanix.Data.IndexDefinition[] tableIndices = new Meldanix.Data.IndexDefinition[] {
                    new Meldanix.Data.IndexDefinition("scanninglog1", new Meldanix.Data.ColumnDefinition[] {
                                    tableColumns[3]}, Meldanix.Data.DbSpace.BaseTable) ,
                    new Meldanix.Data.IndexDefinition("scanninglog2", new Meldanix.Data.ColumnDefinition[] {
                                    tableColumns[1]}, Meldanix.Data.DbSpace.BaseTable) ,
                    new Meldanix.Data.IndexDefinition("scanninglog3", new Meldanix.Data.ColumnDefinition[] {
                                    tableColumns[8]}, Meldanix.Data.DbSpace.BaseTable) ,
                    new Meldanix.Data.IndexDefinition("scanninglog4", new Meldanix.Data.ColumnDefinition[] {
                                    tableColumns[7]}, Meldanix.Data.DbSpace.BaseTable) ,
                    new Meldanix.Data.IndexDefinition("scanninglog5", new Meldanix.Data.ColumnDefinition[] {
                                    tableColumns[12],
                                    tableColumns[5]}, Meldanix.Data.DbSpace.BaseTable)};
            // The table name literal here is independent of the TableName property.
            // typeof(scanninglog) ties the definition to this class, and the table, like each of
            // its indexes, is placed in DbSpace.BaseTable.
            return new Meldanix.Data.TableDefinition("scanninglog", tableColumns, tableIndices, Meldanix.Data.DbSpace.BaseTable, typeof(scanninglog), "dranerel");
        }
    }
}
