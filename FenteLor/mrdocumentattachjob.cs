/*
 * Maps one row of the mrdocumentattachjob table, thirteen integer and date columns keyed by
 * mrdocattachjobnum, onto a serializable DataObject. The static initializer builds a single
 * TableDefinition through initTableDef. The nested Columns fields, GetTableDefinition and the map
 * action registered in InitializeColumns all reuse that one instance. Each public property reads
 * its private field and routes writes through setFieldIfDifferent together with the property name.
 * SetMaxnumKey fills the key from FenteLor.KeyGenerator under
 * LegacyKeys.MedicalRecordsDocumentAttachJob, but only while the key is still 0.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;

#region Legacy Key IDs
// (12).mrdocumentattachjob = 1294

#endregion

namespace FenteLor
{
    /// <summary>
    /// DataObject version of FenteLor.mrdocumentattachjob.
    /// </summary>
    [Serializable]
    public sealed class mrdocumentattachjob : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Built once, when the type's statics are initialized, and shared by every instance. The
        /// Columns class creates its handles from this field, so initTableDef must finish without
        /// touching Columns; otherwise those handles would be created while this field is still
        /// null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #region DataObject implementation
        /// <summary>
        /// Returns the shared definition instead of building a new one, so every instance reports
        /// the same column and index layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        /// <summary>
        /// Typed column objects, each bound to _tableDef by its lowercase database name.
        /// InitializeColumns maps the private fields through these same objects.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// These names must stay identical, letter for letter, to the ColumnDefinition names in
            /// initTableDef and to the ColumnNames constants.
            /// </summary>
            public static readonly IntegerColumn MRDOCATTACHJOBNUM = DatabaseColumn.Create<IntegerColumn>("mrdocattachjobnum", _tableDef);
            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn JOBTYPE = DatabaseColumn.Create<IntegerColumn>("jobtype", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn PROCESSEDCOUNT = DatabaseColumn.Create<IntegerColumn>("processedcount", _tableDef);
            /// <summary>
            /// Five columns are DateTimeColumn (starttime, endtime, forcedate, todate and
            /// fromdate), matching their DataType.DateTime definitions. The other eight are
            /// IntegerColumn and are backed by long fields.
            /// </summary>
            public static readonly DateTimeColumn STARTTIME = DatabaseColumn.Create<DateTimeColumn>("starttime", _tableDef);
            public static readonly DateTimeColumn ENDTIME = DatabaseColumn.Create<DateTimeColumn>("endtime", _tableDef);
            public static readonly IntegerColumn ELAPSEDTIME = DatabaseColumn.Create<IntegerColumn>("elapsedtime", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly DateTimeColumn FORCEDATE = DatabaseColumn.Create<DateTimeColumn>("forcedate", _tableDef);
            public static readonly DateTimeColumn TODATE = DatabaseColumn.Create<DateTimeColumn>("todate", _tableDef);
            public static readonly DateTimeColumn FROMDATE = DatabaseColumn.Create<DateTimeColumn>("fromdate", _tableDef);

            /// <summary>
            /// Groups all thirteen handles in the same order as the ColumnDefinition array. A new
            /// column therefore needs an entry here as well as in ColumnNames, the fields, the map
            /// action and initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                MRDOCATTACHJOBNUM,
                SCHEDTASKNUM,
                ITEMTYPENUM,
                JOBTYPE,
                STATUS,
                PROCESSEDCOUNT,
                STARTTIME,
                ENDTIME,
                ELAPSEDTIME,
                FLAGS,
                FORCEDATE,
                TODATE,
                FROMDATE
            });
        }
    
        /// <summary>
        /// Compile-time string constants for the same thirteen names, usable where a const is
        /// required. They repeat the strings in Columns and initTableDef and must change along with
        /// them.
        /// </summary>
        public static class ColumnNames
        {
            public const string MRDOCATTACHJOBNUM = "mrdocattachjobnum";
            public const string SCHEDTASKNUM = "schedtasknum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string JOBTYPE = "jobtype";
            public const string STATUS = "status";
            public const string PROCESSEDCOUNT = "processedcount";
            public const string STARTTIME = "starttime";
            public const string ENDTIME = "endtime";
            public const string ELAPSEDTIME = "elapsedtime";
            public const string FLAGS = "flags";
            public const string FORCEDATE = "forcedate";
            public const string TODATE = "todate";
            public const string FROMDATE = "fromdate";
        }
        #endregion
    
        /// <summary>
        /// Integer columns are held as long. The object mapper reaches these fields through the
        /// refs passed in InitializeColumns.
        /// </summary>
        private long _mrdocattachjobnum;
        private long _schedtasknum;
        private long _itemtypenum;
        private long _jobtype;
        private long _status;
        private long _processedcount;
        /// <summary>
        /// New objects start each of the five dates at the shared default constant rather than
        /// default(DateTime). An unset date therefore reads back as that constant.
        /// </summary>
        private DateTime _starttime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _endtime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _elapsedtime;
        private long _flags;
        private DateTime _forcedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _todate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _fromdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        
        /// <summary>
        /// Primary key. A value of 0 means no key has been assigned yet, which is exactly the case
        /// SetMaxnumKey tests for.
        /// </summary>
        public long mrdocattachjobnum
        {
            get { return _mrdocattachjobnum; }
            // Instead of assigning directly, the setter passes the field by ref, the new value and
            // the property name to setFieldIfDifferent. Every property below follows the same
            // pattern.
            set { setFieldIfDifferent(ref _mrdocattachjobnum, value, nameof(mrdocattachjobnum)); }
        }

        public long schedtasknum
        {
            get { return _schedtasknum; }
            set { setFieldIfDifferent(ref _schedtasknum, value, nameof(schedtasknum)); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum)); }
        }

        public long jobtype
        {
            get { return _jobtype; }
            set { setFieldIfDifferent(ref _jobtype, value, nameof(jobtype)); }
        }

        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, nameof(status)); }
        }

        public long processedcount
        {
            get { return _processedcount; }
            set { setFieldIfDifferent(ref _processedcount, value, nameof(processedcount)); }
        }

        public DateTime starttime
        {
            get { return _starttime; }
            set { setFieldIfDifferent(ref _starttime, value, nameof(starttime)); }
        }

        public DateTime endtime
        {
            get { return _endtime; }
            set { setFieldIfDifferent(ref _endtime, value, nameof(endtime)); }
        }

        public long elapsedtime
        {
            get { return _elapsedtime; }
            set { setFieldIfDifferent(ref _elapsedtime, value, nameof(elapsedtime)); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }

        public DateTime forcedate
        {
            get { return _forcedate; }
            set { setFieldIfDifferent(ref _forcedate, value, nameof(forcedate)); }
        }

        public DateTime todate
        {
            get { return _todate; }
            set { setFieldIfDifferent(ref _todate, value, nameof(todate)); }
        }

        public DateTime fromdate
        {
            get { return _fromdate; }
            set { setFieldIfDifferent(ref _fromdate, value, nameof(fromdate)); }
        }
        
        /// <summary>
        /// Cached table name, filled on the first read of TableName. It has no initializer, so it
        /// is already null when the static _tableDef initializer reaches TableName through
        /// initTableDef.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Uses the CLR type name, here "mrdocumentattachjob". Renaming the class therefore
                // changes the table name passed to the definition. Concurrent first reads would
                // each compute the same string.
                if (_tableName == null) _tableName = typeof(mrdocumentattachjob).Name;
                return _tableName;
            }
        }
    
        /// <summary>
        /// Registers a lambda rather than mapping immediately. The builder runs it later with an
        /// object mapper, and each call pairs a field of this instance, by ref, with its Columns
        /// handle.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // ReSharper disable once ObjectCreationAsStatement
            builder.SetMapAction(objectMapper =>
                {
                    // One MapColumn per ColumnDefinition, in the same order. A field listed in
                    // initTableDef but left out here would have no mapping.
                    objectMapper.MapColumn(ref _mrdocattachjobnum, Columns.MRDOCATTACHJOBNUM);
                    objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _jobtype, Columns.JOBTYPE);
                    objectMapper.MapColumn(ref _status, Columns.STATUS);
                    objectMapper.MapColumn(ref _processedcount, Columns.PROCESSEDCOUNT);
                    objectMapper.MapColumn(ref _starttime, Columns.STARTTIME);
                    objectMapper.MapColumn(ref _endtime, Columns.ENDTIME);
                    objectMapper.MapColumn(ref _elapsedtime, Columns.ELAPSEDTIME);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _forcedate, Columns.FORCEDATE);
                    objectMapper.MapColumn(ref _todate, Columns.TODATE);
                    objectMapper.MapColumn(ref _fromdate, Columns.FROMDATE);
                });
        }
    
    
        /// <summary>
        /// Assigns a key only when mrdocattachjobnum is still 0, so calling it again, or on an
        /// object that already has a key, keeps the existing value. Example: a new object with key
        /// 0 gets whatever GenerateLegacyKey returns for dataSourceName, while one already holding
        /// 57 stays at 57.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (mrdocattachjobnum == 0)
            {
                // Writes through the property rather than the field, so the generated key goes
                // through setFieldIfDifferent like any other assignment.
                mrdocattachjobnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MedicalRecordsDocumentAttachJob);
            }
        }
    
    
        /// <summary>
        /// Fixed at false for this type, and the same in every DataObject shown here.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
    
        /// <summary>
        /// Describes the table with one ColumnDefinition per field, giving its data type and the
        /// private field it maps to, plus the two indexes and the storage space. It runs from the
        /// _tableDef initializer, and every Columns handle depends on its result.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new Meldanix.Data.ColumnDefinition[]
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("mrdocattachjobnum", DataType.Integer)
                {
                    // Property spells the private backing field name, so renaming a field means
                    // updating this string. Only this column is IsPrimary. Its MaxNumKey of 1294
                    // equals the number recorded in the Legacy Key IDs region, and every other
                    // column uses 0.
                    Property = "_mrdocattachjobnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1294
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("schedtasknum", DataType.Integer)
                {
                    Property = "_schedtasknum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("itemtypenum", DataType.Integer)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("jobtype", DataType.Integer)
                {
                    Property = "_jobtype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("status", DataType.Integer)
                {
                    Property = "_status",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("processedcount", DataType.Integer)
                {
                    Property = "_processedcount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("starttime", DataType.DateTime)
                {
                    Property = "_starttime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("endtime", DataType.DateTime)
                {
                    Property = "_endtime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("elapsedtime", DataType.Integer)
                {
                    Property = "_elapsedtime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("forcedate", DataType.DateTime)
                {
                    Property = "_forcedate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("todate", DataType.DateTime)
                {
                    Property = "_todate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.ColumnDefinition("fromdate", DataType.DateTime)
                {
                    Property = "_fromdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
        
            // Indexes refer to columns by array position, so reordering the columns array changes
            // what they cover. Position 0 is mrdocattachjobnum, and positions 1 and 4 are
            // schedtasknum and status.
            var indexes = new Meldanix.Data.IndexDefinition[]
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.IndexDefinition("mrdocumentattachjob1", new []
                {
                    columns[0]
                    , 
                }, DbSpace.Table)
                {
                    // The key index is marked unique. The second index, over schedtasknum and
                    // status, sets no IsUnique.
                    IsUnique = true
                },
                // ReSharper disable once UseObjectOrCollectionInitializer
                new Meldanix.Data.IndexDefinition("mrdocumentattachjob2", new []
                {
                    columns[1], columns[4]
                    
                }, DbSpace.Table)
                
            };
        
            // Passes the cached TableName, both arrays, DbSpace.Table as the storage space, the
            // mapped CLR type and a fixed trailing string that all four tables share.
            return new Meldanix.Data.TableDefinition(TableName,
                                                   columns,
                                                   indexes,
                                                   DbSpace.Table,
                                                   typeof(mrdocumentattachjob),
                                                   "dranerel");
        }
    }
}
