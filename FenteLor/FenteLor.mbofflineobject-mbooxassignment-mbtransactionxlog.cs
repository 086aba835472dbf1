namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Generated DataObject wrapper for the mbofflineobject table
    /// </summary>
    [Serializable]
    public sealed class mbofflineobject : global::Meldanix.Data.DataObject
    {
        #region TableDef definition

        /// <summary>
        /// Defines the schema for the mbofflineobject table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
 
        /// <summary>
        /// Tells the DataObject base class about the table definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The same definition instance is returned for every object of this type, because it
            // is built once by the static field initializer.
            return _tableDef;
        }

        #endregion
        #region Properties

        private Int64 _offlineobjectnum;
 
        /// <summary>
        /// The value of the Offlineobjectnum database field 
        /// </summary>
        public Int64 offlineobjectnum
        {
            get
            {
                return _offlineobjectnum;
            }
            set
            {
                setFieldIfDifferent(ref _offlineobjectnum, value, nameof(offlineobjectnum));
            }
        }
 
        private Int64 _hylandobjectnum;
 
        /// <summary>
        /// The value of the Hylandobjectnum database field 
        /// </summary>
        public Int64 hylandobjectnum
        {
            get
            {
                return _hylandobjectnum;
            }
            set
            {
                setFieldIfDifferent(ref _hylandobjectnum, value, nameof(hylandobjectnum));
            }
        }
 
        private Int64 _mobiledevicenum;
 
        /// <summary>
        /// The value of the Mobiledevicenum database field 
        /// </summary>
        public Int64 mobiledevicenum
        {
            get
            {
                return _mobiledevicenum;
            }
            set
            {
                setFieldIfDifferent(ref _mobiledevicenum, value, nameof(mobiledevicenum));
            }
        }
 
        private Int64 _objectstatus;
 
        /// <summary>
        /// The value of the Objectstatus database field 
        /// </summary>
        public Int64 objectstatus
        {
            get
            {
                return _objectstatus;
            }
            set
            {
                setFieldIfDifferent(ref _objectstatus, value, nameof(objectstatus));
            }
        }
 
        private Int64 _transferstatus;
 
        /// <summary>
        /// The value of the Transferstatus database field 
        /// </summary>
        public Int64 transferstatus
        {
            get
            {
                return _transferstatus;
            }
            set
            {
                setFieldIfDifferent(ref _transferstatus, value, nameof(transferstatus));
            }
        }
 
        private Int64 _lastupdatedate;
 
        /// <summary>
        /// The value of the Lastupdatedate database field 
        /// </summary>
        public Int64 lastupdatedate
        {
            get
            {
                return _lastupdatedate;
            }
            set
            {
                setFieldIfDifferent(ref _lastupdatedate, value, nameof(lastupdatedate));
            }
        }
 
        private Int64 _flags;
 
        /// <summary>
        /// The value of the Flags database field 
        /// </summary>
        public Int64 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// The name of the table for which this class is intended
        /// </summary>
        public static string TableName
        {
            get
            {
                // This is built lazily from the type name and cached. Concurrent first calls only
                // store the same string twice.
                if (null == _tableName)
                {
                    _tableName = typeof(mbofflineobject).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName = null;

        #endregion
        #region column mapping

        /// <summary>
        /// Maps the fields of the object to their database columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // This mapping and the Columns class both read _tableDef. Columns must therefore not
            // be touched from initTableDef, or its static fields could be created before the
            // definition exists.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The fields are mapped in the same order as colArray. Keep both lists in step
                // when adding or removing a column.
                objectMapper.MapColumn(ref _offlineobjectnum, Columns.OFFLINEOBJECTNUM);
                objectMapper.MapColumn(ref _hylandobjectnum, Columns.HYLANDOBJECTNUM);
                objectMapper.MapColumn(ref _mobiledevicenum, Columns.MOBILEDEVICENUM);
                objectMapper.MapColumn(ref _objectstatus, Columns.OBJECTSTATUS);
                objectMapper.MapColumn(ref _transferstatus, Columns.TRANSFERSTATUS);
                objectMapper.MapColumn(ref _lastupdatedate, Columns.LASTUPDATEDATE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet. A key set beforehand is kept, and calling
            // this again after a key is assigned does not draw a second key. A row can therefore
            // never keep 0 as its real key.
            if (offlineobjectnum == 0)
            {
                // LegacyKeys.OfflineObjectNum must be the counter that belongs to this table's
                // primary key. If it names another counter, new keys can collide with existing
                // rows.
                offlineobjectnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OfflineObjectNum);
            }
        }

        /// <inheritdoc/>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // false keeps this table on the standard key path, which relies on SetMaxnumKey
                // above.
                return false;
            }
        }
        #endregion
        #region TableDef initializer
 
        // this static method ordinarily doesn't get called directly except from the static constructor.
        internal static TableDefinition initTableDef()
        {
            // The index definitions below refer to columns by their position in this array:
            // offlineobjectnum is 0, hylandobjectnum is 1, mobiledevicenum is 2, objectstatus is 3
            // and transferstatus is 4. Inserting or reordering columns here silently changes which
            // columns each index covers.
            var colArray = new ColumnDefinition[] {
                new ColumnDefinition("offlineobjectnum" /*name*/, DataType.Integer /*type*/) {Property = "_offlineobjectnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 911},
                new ColumnDefinition("hylandobjectnum" /*name*/, DataType.Integer /*type*/) {Property = "_hylandobjectnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("mobiledevicenum" /*name*/, DataType.Integer /*type*/) {Property = "_mobiledevicenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("objectstatus" /*name*/, DataType.Integer /*type*/) {Property = "_objectstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("transferstatus" /*name*/, DataType.Integer /*type*/) {Property = "_transferstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("lastupdatedate" /*name*/, DataType.Integer /*type*/) {Property = "_lastupdatedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags" /*name*/, DataType.Integer /*type*/) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
};
            // Index 1 is unique on the primary key alone. Index 2 leads with hylandobjectnum and
            // mobiledevicenum. Index 3 leads with mobiledevicenum and then objectstatus and
            // transferstatus, and ends with hylandobjectnum. The column order inside each index is
            // part of the definition, so changing it changes the index.
            var indexes = new IndexDefinition[] {
				new IndexDefinition("mbofflineobject1" /*name*/, new ColumnDefinition[] {colArray[0]}, DbSpace.DTBL) {IsUnique = true},
				new IndexDefinition("mbofflineobject2" /*name*/, new ColumnDefinition[] {colArray[1], colArray[2]}, DbSpace.DTBL),
				new IndexDefinition("mbofflineobject3" /*name*/, new ColumnDefinition[] {colArray[2], colArray[3], colArray[4], colArray[1]}, DbSpace.DTBL),
			};
            // The table name string must match the class name, because TableName derives its value
            // from typeof(mbofflineobject).Name. Renaming either one without the other makes the
            // two disagree.
            return new TableDefinition("mbofflineobject" /*name*/, colArray, indexes, DbSpace.DTBL, typeof(mbofflineobject) /*dataObjectClass*/, "dranerel" /*moduleId*/);
        }
        #endregion
        #region column references

        /// <summary> 
        /// Object that is used to indicate columns for assignments outside the context of column mapping
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Used to denote the Offlineobjectnum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn OFFLINEOBJECTNUM = DatabaseColumn.Create<IntegerColumn>("offlineobjectnum", _tableDef);
 
            /// <summary>
            /// Used to denote the Hylandobjectnum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn HYLANDOBJECTNUM = DatabaseColumn.Create<IntegerColumn>("hylandobjectnum", _tableDef);
 
            /// <summary>
            /// Used to denote the Mobiledevicenum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn MOBILEDEVICENUM = DatabaseColumn.Create<IntegerColumn>("mobiledevicenum", _tableDef);
 
            /// <summary>
            /// Used to denote the Objectstatus field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn OBJECTSTATUS = DatabaseColumn.Create<IntegerColumn>("objectstatus", _tableDef);
 
            /// <summary>
            /// Used to denote the Transferstatus field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn TRANSFERSTATUS = DatabaseColumn.Create<IntegerColumn>("transferstatus", _tableDef);
 
            /// <summary>
            /// Used to denote the Lastupdatedate field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn LASTUPDATEDATE = DatabaseColumn.Create<IntegerColumn>("lastupdatedate", _tableDef);
 
            /// <summary>
            /// Used to denote the Flags field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// Used to denote all defined columns 
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] {OFFLINEOBJECTNUM, HYLANDOBJECTNUM, MOBILEDEVICENUM, OBJECTSTATUS, TRANSFERSTATUS, LASTUPDATEDATE, FLAGS});
                
        }

        /// <summary> 
        /// To populate with the column names which is needed for Column.Create(tableName) usage.
        /// This will make the column names refactorible as well.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Used to denote the Offlineobjectnum field
            /// </summary>
            public const string OFFLINEOBJECTNUM = "offlineobjectnum";
 

            /// <summary>
            /// Used to denote the Hylandobjectnum field
            /// </summary>
            public const string HYLANDOBJECTNUM = "hylandobjectnum";
 

            /// <summary>
            /// Used to denote the Mobiledevicenum field
            /// </summary>
            public const string MOBILEDEVICENUM = "mobiledevicenum";
 

            /// <summary>
            /// Used to denote the Objectstatus field
            /// </summary>
            public const string OBJECTSTATUS = "objectstatus";
 

            /// <summary>
            /// Used to denote the Transferstatus field
            /// </summary>
            public const string TRANSFERSTATUS = "transferstatus";
 

            /// <summary>
            /// Used to denote the Lastupdatedate field
            /// </summary>
            public const string LASTUPDATEDATE = "lastupdatedate";
 

            /// <summary>
            /// Used to denote the Flags field
            /// </summary>
            public const string FLAGS = "flags";
            
        }
        #endregion
    }

    /// <summary>
    /// Generated DataObject wrapper for the mbooxassignment table
    /// </summary>
    [Serializable]
    public sealed class mbooxassignment : global::Meldanix.Data.DataObject
    {
        #region TableDef definition

        /// <summary>
        /// Defines the schema for the mbooxassignment table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
 
        /// <summary>
        /// Tells the DataObject base class about the table definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The same definition instance is returned for every object of this type, because it
            // is built once by the static field initializer.
            return _tableDef;
        }

        #endregion
        #region Properties

        private Int64 _caseassignmentnum;
 
        /// <summary>
        /// The value of the Caseassignmentnum database field 
        /// </summary>
        public Int64 caseassignmentnum
        {
            get
            {
                return _caseassignmentnum;
            }
            set
            {
                setFieldIfDifferent(ref _caseassignmentnum, value, nameof(caseassignmentnum));
            }
        }
 
        private Int64 _offlineobjectnum;
 
        /// <summary>
        /// The value of the Offlineobjectnum database field 
        /// </summary>
        public Int64 offlineobjectnum
        {
            get
            {
                return _offlineobjectnum;
            }
            set
            {
                setFieldIfDifferent(ref _offlineobjectnum, value, nameof(offlineobjectnum));
            }
        }
 
        private Int64 _flags;
 
        /// <summary>
        /// The value of the Flags database field 
        /// </summary>
        public Int64 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }
 
        private Int64 _status;
 
        /// <summary>
        /// The value of the Status database field 
        /// </summary>
        public Int64 status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent(ref _status, value, nameof(status));
            }
        }

        /// <summary>
        /// The name of the table for which this class is intended
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // This is built lazily from the type name and cached. It must stay equal to
                    // the "mbooxassignment" name passed to TableDefinition.
                    _tableName = typeof(mbooxassignment).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName = null;

        #endregion
        #region column mapping

        /// <summary>
        /// Maps the fields of the object to their database columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The fields are mapped in the same order as colArray. Keep both lists in step
                // when adding or removing a column.
                objectMapper.MapColumn(ref _caseassignmentnum, Columns.CASEASSIGNMENTNUM);
                objectMapper.MapColumn(ref _offlineobjectnum, Columns.OFFLINEOBJECTNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
            });
        }

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <inheritdoc/>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region TableDef initializer
 
        // this static method ordinarily doesn't get called directly except from the static constructor.
        internal static TableDefinition initTableDef()
        {
            // No column here is primary. Rows are identified only by the caseassignmentnum and
            // offlineobjectnum pair that forms the unique index below.
            var colArray = new ColumnDefinition[] {
                new ColumnDefinition("caseassignmentnum" /*name*/, DataType.Integer /*type*/) {Property = "_caseassignmentnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("offlineobjectnum" /*name*/, DataType.Integer /*type*/) {Property = "_offlineobjectnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags" /*name*/, DataType.Integer /*type*/) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("status" /*name*/, DataType.Integer /*type*/) {Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
};
            // The index is unique on (caseassignmentnum, offlineobjectnum). The same offline
            // object may appear in many assignments, but each pair is declared once only. The
            // entries refer to positions 0 and 1 of colArray, so reordering the columns changes
            // this index.
            var indexes = new IndexDefinition[] {
				new IndexDefinition("mbooxassignment1" /*name*/, new ColumnDefinition[] {colArray[0], colArray[1]}, DbSpace.DTBL) {IsUnique = true},
			};
            // Unlike the other two tables, no column here carries a key counter.
            return new TableDefinition("mbooxassignment" /*name*/, colArray, indexes, DbSpace.DTBL, typeof(mbooxassignment) /*dataObjectClass*/, "dranerel" /*moduleId*/);
        }
        #endregion
        #region column references

        /// <summary> 
        /// Object that is used to indicate columns for assignments outside the context of column mapping
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Used to denote the Caseassignmentnum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn CASEASSIGNMENTNUM = DatabaseColumn.Create<IntegerColumn>("caseassignmentnum", _tableDef);
 
            /// <summary>
            /// Used to denote the Offlineobjectnum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn OFFLINEOBJECTNUM = DatabaseColumn.Create<IntegerColumn>("offlineobjectnum", _tableDef);
 
            /// <summary>
            /// Used to denote the Flags field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
 
            /// <summary>
            /// Used to denote the Status field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            
            /// <summary>
            /// Used to denote all defined columns 
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] {CASEASSIGNMENTNUM, OFFLINEOBJECTNUM, FLAGS, STATUS});
                
        }

        /// <summary> 
        /// To populate with the column names which is needed for Column.Create(tableName) usage.
        /// This will make the column names refactorible as well.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Used to denote the Caseassignmentnum field
            /// </summary>
            public const string CASEASSIGNMENTNUM = "caseassignmentnum";
 

            /// <summary>
            /// Used to denote the Offlineobjectnum field
            /// </summary>
            public const string OFFLINEOBJECTNUM = "offlineobjectnum";
 

            /// <summary>
            /// Used to denote the Flags field
            /// </summary>
            public const string FLAGS = "flags";
 

            /// <summary>
            /// Used to denote the Status field
            /// </summary>
            public const string STATUS = "status";
            
        }
        #endregion
    }

    /// <summary>
    /// Generated DataObject wrapper for the mbtransactionxlog table
    /// </summary>
    [Serializable]
    public sealed class mbtransactionxlog : global::Meldanix.Data.DataObject
    {
        #region TableDef definition

        /// <summary>
        /// Defines the schema for the mbtransactionxlog table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
 
        /// <summary>
        /// Tells the DataObject base class about the table definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The same definition instance is returned for every object of this type, because it
            // is built once by the static field initializer.
            return _tableDef;
        }

        #endregion
        #region Properties

        private Int64 _mbtransactionnum;
 
        /// <summary>
        /// The value of the Mbtransactionnum database field 
        /// </summary>
        public Int64 mbtransactionnum
        {
            get
            {
                return _mbtransactionnum;
            }
            set
            {
                setFieldIfDifferent(ref _mbtransactionnum, value, nameof(mbtransactionnum));
            }
        }
 
        /// <summary>
        /// This starts at the shared default string rather than null, so a new log row has a
        /// defined value for the character column before tmessage is set.
        /// </summary>
        private String _tmessage = Common.Default.ONBASE_DEFAULT_STRING;
 
        /// <summary>
        /// The value of the Tmessage database field 
        /// </summary>
        public String tmessage
        {
            get
            {
                return _tmessage;
            }
            set
            {
                setFieldIfDifferent(ref _tmessage, value, nameof(tmessage));
            }
        }
 
        private Int64 _action;
 
        /// <summary>
        /// The value of the Action database field 
        /// </summary>
        public Int64 action
        {
            get
            {
                return _action;
            }
            set
            {
                setFieldIfDifferent(ref _action, value, nameof(action));
            }
        }
 
        /// <summary>
        /// This starts at the shared default date rather than DateTime.MinValue's implicit default,
        /// so an unset logdate is written as that agreed value.
        /// </summary>
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
 
        /// <summary>
        /// The value of the Logdate database field 
        /// </summary>
        public DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                setFieldIfDifferent(ref _logdate, value, nameof(logdate));
            }
        }
 
        private Int64 _num;
 
        /// <summary>
        /// The value of the Num database field 
        /// </summary>
        public Int64 num
        {
            get
            {
                return _num;
            }
            set
            {
                setFieldIfDifferent(ref _num, value, nameof(num));
            }
        }
 
        private Int64 _usernum;
 
        /// <summary>
        /// The value of the Usernum database field 
        /// </summary>
        public Int64 usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, nameof(usernum));
            }
        }
 
        private Int64 _itemnum;
 
        /// <summary>
        /// The value of the Itemnum database field 
        /// </summary>
        public Int64 itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, nameof(itemnum));
            }
        }
 
        private Int64 _docrevnum;
 
        /// <summary>
        /// The value of the Docrevnum database field 
        /// </summary>
        public Int64 docrevnum
        {
            get
            {
                return _docrevnum;
            }
            set
            {
                setFieldIfDifferent(ref _docrevnum, value, nameof(docrevnum));
            }
        }
 
        private Int64 _registernum;
 
        /// <summary>
        /// The value of the Registernum database field 
        /// </summary>
        public Int64 registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                setFieldIfDifferent(ref _registernum, value, nameof(registernum));
            }
        }
 
        private Int64 _actionnum;
 
        /// <summary>
        /// The value of the Actionnum database field 
        /// </summary>
        public Int64 actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                setFieldIfDifferent(ref _actionnum, value, nameof(actionnum));
            }
        }
 
        private Int64 _subactionnum;
 
        /// <summary>
        /// The value of the Subactionnum database field 
        /// </summary>
        public Int64 subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                setFieldIfDifferent(ref _subactionnum, value, nameof(subactionnum));
            }
        }
 
        private Int64 _severityflag;
 
        /// <summary>
        /// The value of the Severityflag database field 
        /// </summary>
        public Int64 severityflag
        {
            get
            {
                return _severityflag;
            }
            set
            {
                setFieldIfDifferent(ref _severityflag, value, nameof(severityflag));
            }
        }
 
        private Int64 _tracelvl;
 
        /// <summary>
        /// The value of the Tracelvl database field 
        /// </summary>
        public Int64 tracelvl
        {
            get
            {
                return _tracelvl;
            }
            set
            {
                setFieldIfDifferent(ref _tracelvl, value, nameof(tracelvl));
            }
        }
 
        private Int64 _extrainfo1;
 
        /// <summary>
        /// The value of the Extrainfo1 database field 
        /// </summary>
        public Int64 extrainfo1
        {
            get
            {
                return _extrainfo1;
            }
            set
            {
                setFieldIfDifferent(ref _extrainfo1, value, nameof(extrainfo1));
            }
        }
 
        private Int64 _extrainfo2;
 
        /// <summary>
        /// The value of the Extrainfo2 database field 
        /// </summary>
        public Int64 extrainfo2
        {
            get
            {
                return _extrainfo2;
            }
            set
            {
                setFieldIfDifferent(ref _extrainfo2, value, nameof(extrainfo2));
            }
        }

        /// <summary>
        /// The name of the table for which this class is intended
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // This is built lazily from the type name and cached. Renaming the class
                    // changes this value but not the name in the table definition.
                    _tableName = typeof(mbtransactionxlog).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName = null;

        #endregion
        #region column mapping

        /// <summary>
        /// Maps the fields of the object to their database columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The fields are mapped in the same order as colArray. Keep both lists in step,
                // including the char and timestamp entries.
                objectMapper.MapColumn(ref _mbtransactionnum, Columns.MBTRANSACTIONNUM);
                objectMapper.MapColumn(ref _tmessage, Columns.TMESSAGE);
                objectMapper.MapColumn(ref _action, Columns.ACTION);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _num, Columns.NUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
            });
        }

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet. A preset key is kept, and repeated calls do
            // not draw another value from the counter.
            if (mbtransactionnum == 0)
            {
                // LegacyKeys.MobileTransactionNum is the counter tied to this table's primary key.
                // Sharing it with another table would interleave the two tables' keys.
                mbtransactionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MobileTransactionNum);
            }
        }

        /// <inheritdoc/>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // false keeps this table on the standard key path, which relies on SetMaxnumKey
                // above.
                return false;
            }
        }
        #endregion
        #region TableDef initializer
 
        // this static method ordinarily doesn't get called directly except from the static constructor.
        internal static TableDefinition initTableDef()
        {
            // The indexes below use positions in this array: 0 is mbtransactionnum, 4 is num and 6
            // is itemnum. Any reordering must be matched in the index list.
            var colArray = new ColumnDefinition[] {
                new ColumnDefinition("mbtransactionnum" /*name*/, DataType.Integer /*type*/) {Property = "_mbtransactionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 912},
                new ColumnDefinition("tmessage" /*name*/, DataType.Char /*type*/, 200) {Property = "_tmessage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("action" /*name*/, DataType.Integer /*type*/) {Property = "_action", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("logdate" /*name*/, DataType.Timestamp /*type*/) {Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("num" /*name*/, DataType.Integer /*type*/) {Property = "_num", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("usernum" /*name*/, DataType.Integer /*type*/) {Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("itemnum" /*name*/, DataType.Integer /*type*/) {Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("docrevnum" /*name*/, DataType.Integer /*type*/) {Property = "_docrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("registernum" /*name*/, DataType.Integer /*type*/) {Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("actionnum" /*name*/, DataType.Integer /*type*/) {Property = "_actionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("subactionnum" /*name*/, DataType.Integer /*type*/) {Property = "_subactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("severityflag" /*name*/, DataType.Integer /*type*/) {Property = "_severityflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("tracelvl" /*name*/, DataType.Integer /*type*/) {Property = "_tracelvl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("extrainfo1" /*name*/, DataType.Integer /*type*/) {Property = "_extrainfo1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("extrainfo2" /*name*/, DataType.Integer /*type*/) {Property = "_extrainfo2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
};
            // The log table and its indexes live in SYSGENERAL, while the two offline-object
            // tables use DTBL. A new index here should use the same space as the table.
            var indexes = new IndexDefinition[] {
				new IndexDefinition("mbtransactionxlog1" /*name*/, new ColumnDefinition[] {colArray[0]}, DbSpace.SYSGENERAL) {IsUnique = true},
				new IndexDefinition("mbtransactionxlog2" /*name*/, new ColumnDefinition[] {colArray[4]}, DbSpace.SYSGENERAL),
				new IndexDefinition("mbtransactionxlog3" /*name*/, new ColumnDefinition[] {colArray[6]}, DbSpace.SYSGENERAL),
			};
            // The table name string must match the class name, because TableName is derived from
            // typeof(mbtransactionxlog).Name.
            return new TableDefinition("mbtransactionxlog" /*name*/, colArray, indexes, DbSpace.SYSGENERAL, typeof(mbtransactionxlog) /*dataObjectClass*/, "dranerel" /*moduleId*/);
        }
        #endregion
        #region column references

        /// <summary> 
        /// Object that is used to indicate columns for assignments outside the context of column mapping
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Used to denote the Mbtransactionnum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn MBTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("mbtransactionnum", _tableDef);
 
            /// <summary>
            /// Used to denote the Tmessage field
            /// </summary>
            public static readonly global::Meldanix.Data.CharColumn TMESSAGE = DatabaseColumn.Create<CharColumn>("tmessage", _tableDef);
 
            /// <summary>
            /// Used to denote the Action field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn ACTION = DatabaseColumn.Create<IntegerColumn>("action", _tableDef);
 
            /// <summary>
            /// Used to denote the Logdate field
            /// </summary>
            public static readonly global::Meldanix.Data.DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
 
            /// <summary>
            /// Used to denote the Num field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn NUM = DatabaseColumn.Create<IntegerColumn>("num", _tableDef);
 
            /// <summary>
            /// Used to denote the Usernum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
 
            /// <summary>
            /// Used to denote the Itemnum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
 
            /// <summary>
            /// Used to denote the Docrevnum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
 
            /// <summary>
            /// Used to denote the Registernum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
 
            /// <summary>
            /// Used to denote the Actionnum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
 
            /// <summary>
            /// Used to denote the Subactionnum field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
 
            /// <summary>
            /// Used to denote the Severityflag field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
 
            /// <summary>
            /// Used to denote the Tracelvl field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
 
            /// <summary>
            /// Used to denote the Extrainfo1 field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
 
            /// <summary>
            /// Used to denote the Extrainfo2 field
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
            
            /// <summary>
            /// Used to denote all defined columns 
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] {MBTRANSACTIONNUM, TMESSAGE, ACTION, LOGDATE, NUM, USERNUM, ITEMNUM, DOCREVNUM, REGISTERNUM, ACTIONNUM, SUBACTIONNUM, SEVERITYFLAG, TRACELVL, EXTRAINFO1, EXTRAINFO2});
                
        }

        /// <summary> 
        /// To populate with the column names which is needed for Column.Create(tableName) usage.
        /// This will make the column names refactorible as well.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Used to denote the Mbtransactionnum field
            /// </summary>
            public const string MBTRANSACTIONNUM = "mbtransactionnum";
 

            /// <summary>
            /// Used to denote the Tmessage field
            /// </summary>
            public const string TMESSAGE = "tmessage";
 

            /// <summary>
            /// Used to denote the Action field
            /// </summary>
            public const string ACTION = "action";
 

            /// <summary>
            /// Used to denote the Logdate field
            /// </summary>
            public const string LOGDATE = "logdate";
 

            /// <summary>
            /// Used to denote the Num field
            /// </summary>
            public const string NUM = "num";
 

            /// <summary>
            /// Used to denote the Usernum field
            /// </summary>
            public const string USERNUM = "usernum";
 

            /// <summary>
            /// Used to denote the Itemnum field
            /// </summary>
            public const string ITEMNUM = "itemnum";
 

            /// <summary>
            /// Used to denote the Docrevnum field
            /// </summary>
            public const string DOCREVNUM = "docrevnum";
 

            /// <summary>
            /// Used to denote the Registernum field
            /// </summary>
            public const string REGISTERNUM = "registernum";
 

            /// <summary>
            /// Used to denote the Actionnum field
            /// </summary>
            public const string ACTIONNUM = "actionnum";
 

            /// <summary>
            /// Used to denote the Subactionnum field
            /// </summary>
            public const string SUBACTIONNUM = "subactionnum";
 

            /// <summary>
            /// Used to denote the Severityflag field
            /// </summary>
            public const string SEVERITYFLAG = "severityflag";
 

            /// <summary>
            /// Used to denote the Tracelvl field
            /// </summary>
            public const string TRACELVL = "tracelvl";
 

            /// <summary>
            /// Used to denote the Extrainfo1 field
            /// </summary>
            public const string EXTRAINFO1 = "extrainfo1";
 

            /// <summary>
            /// Used to denote the Extrainfo2 field
            /// </summary>
            public const string EXTRAINFO2 = "extrainfo2";
            
        }
        #endregion
    }
}
