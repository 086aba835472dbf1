/*
 * Holds one row of the acordrequest table as a serializable data object with sixteen columns:
 * integer item numbers, codes and flags, two 50-character strings, and three dates. The table's
 * layout is built once per type by initTableDef, stored in the static _tableDef, and returned to
 * every instance through GetTableDefinition. The nested Columns class creates typed column handles
 * against that same definition, and InitializeColumns registers a mapping that binds each private
 * field to its handle by reference. Property setters write through the base-class helper
 * setFieldIfDifferent, naming the column as a string that matches ColumnNames and the definitions
 * in initTableDef.
 */
using System;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Instances carry only field values; all table metadata is static, so every acordrequest
    /// shares one TableDefinition and one set of column handles.
    /// </summary>
    [Serializable]
    public sealed class acordrequest : DataObject
    {
        public acordrequest()
        {
        }

        #region Override Data Access Methods
        /// <summary>
        /// Hands back the static definition built by initTableDef, so every instance returns the
        /// same object rather than building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Supported data Properties


        /// <summary>
        /// Each property getter returns its backing field directly. Each setter passes that field
        /// by reference, the new value and the column name to setFieldIfDifferent. The name string
        /// must stay identical to the matching ColumnNames constant and ColumnDefinition name, so
        /// renaming a column means changing all three places together.
        /// </summary>
        public long acordservicenum
        {
            get { return this._acordservicenum; }
            set
            {
                setFieldIfDifferent(ref this._acordservicenum, value, "acordservicenum");
            }
        }
        public long driveritemnum
        {
            get { return this._driveritemnum; }
            set
            {
                setFieldIfDifferent(ref this._driveritemnum, value, "driveritemnum");
            }
        }
        public long requestitemnum
        {
            get { return this._requestitemnum; }
            set
            {
                setFieldIfDifferent(ref this._requestitemnum, value, "requestitemnum");
            }
        }
        /// <summary>
        /// Backed by a Char column 50 characters wide in initTableDef, and reads as the shared
        /// Default string until a value is set or mapped in.
        /// </summary>
        public String transrefguid
        {
            get { return this._transrefguid; }
            set
            {
                setFieldIfDifferent(ref this._transrefguid, value, "transrefguid");
            }
        }
        public long queuenum
        {
            get { return this._queuenum; }
            set
            {
                setFieldIfDifferent(ref this._queuenum, value, "queuenum");
            }
        }
        /// <summary>
        /// Starts at the Default datetime constant rather than DateTime.MinValue, so an unsent
        /// request can be told apart by comparing against that constant.
        /// </summary>
        public DateTime datesent
        {
            get { return this._datesent; }
            set
            {
                setFieldIfDifferent(ref this._datesent, value, "datesent");
            }
        }
        /// <summary>
        /// Stored as a plain Integer column. This class reads no individual bits of it, so any
        /// meaning of its bits comes from callers.
        /// </summary>
        public long flags
        {
            get { return this._flags; }
            set
            {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        public String reqinfoguid
        {
            get { return this._reqinfoguid; }
            set
            {
                setFieldIfDifferent(ref this._reqinfoguid, value, "reqinfoguid");
            }
        }
        public long responseitemnum
        {
            get { return this._responseitemnum; }
            set
            {
                setFieldIfDifferent(ref this._responseitemnum, value, "responseitemnum");
            }
        }
        public long authrespcode
        {
            get { return this._authrespcode; }
            set
            {
                setFieldIfDifferent(ref this._authrespcode, value, "authrespcode");
            }
        }
        public long respcode
        {
            get { return this._respcode; }
            set
            {
                setFieldIfDifferent(ref this._respcode, value, "respcode");
            }
        }
        public long reqstatuscode
        {
            get { return this._reqstatuscode; }
            set
            {
                setFieldIfDifferent(ref this._reqstatuscode, value, "reqstatuscode");
            }
        }
        public long reqstatussubcode
        {
            get { return this._reqstatussubcode; }
            set
            {
                setFieldIfDifferent(ref this._reqstatussubcode, value, "reqstatussubcode");
            }
        }
        public DateTime statusdate
        {
            get { return this._statusdate; }
            set
            {
                setFieldIfDifferent(ref this._statusdate, value, "statusdate");
            }
        }
        public DateTime datereceived
        {
            get { return this._datereceived; }
            set
            {
                setFieldIfDifferent(ref this._datereceived, value, "datereceived");
            }
        }
        public long intstatuscode
        {
            get { return this._intstatuscode; }
            set
            {
                setFieldIfDifferent(ref this._intstatuscode, value, "intstatuscode");
            }
        }
        #endregion

        #region Supported Data Methods

        /// <summary>
        /// Lazily caches the type's name, which is "acordrequest" and so matches the table name
        /// passed to TableDefinition in initTableDef; renaming the class would change this value
        /// but not the table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // If two threads race here, both compute and write the same string, so callers
                // still see one consistent value.
                if (_tableName == null)
                {
                    _tableName = typeof(acordrequest).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Private Instance Variables

        /// <summary>
        /// Long fields start at zero. The string and date fields start from the Default constants,
        /// so a fresh object never holds null strings unless a caller assigns null.
        /// </summary>
        private long _acordservicenum;
        private long _driveritemnum;
        private long _requestitemnum;
        private String _transrefguid = Default.ONBASE_DEFAULT_STRING;
        private long _queuenum;

        private DateTime _datesent = Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private String _reqinfoguid = Default.ONBASE_DEFAULT_STRING;
        private long _responseitemnum;
        private long _authrespcode;
        private long _respcode;
        private long _reqstatuscode;
        private long _reqstatussubcode;
        private DateTime _statusdate = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _datereceived = Default.ONBASE_DEFAULT_DATETIME;
        private long _intstatuscode;
        /// <summary>
        /// Static cache for TableName, shared across all instances and filled on first read.
        /// </summary>
        private static String _tableName;

        #endregion

        /// <summary>
        /// Registers, rather than runs, a mapping action. Each field is passed by reference, so
        /// whenever the builder invokes the lambda the mapper can read from or write into this
        /// particular instance.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this, which binds the mapping to the instance whose
            // InitializeColumns registered it. Its sixteen calls follow the same order as
            // Columns.All and columnDefs.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._acordservicenum, Columns.ACORDSERVICENUM);
                objectMapper.MapColumn(ref this._driveritemnum, Columns.DRIVERITEMNUM);
                objectMapper.MapColumn(ref this._requestitemnum, Columns.REQUESTITEMNUM);
                objectMapper.MapColumn(ref this._transrefguid, Columns.TRANSREFGUID);
                objectMapper.MapColumn(ref this._queuenum, Columns.QUEUENUM);
                objectMapper.MapColumn(ref this._datesent, Columns.DATESENT);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._reqinfoguid, Columns.REQINFOGUID);
                objectMapper.MapColumn(ref this._responseitemnum, Columns.RESPONSEITEMNUM);
                objectMapper.MapColumn(ref this._authrespcode, Columns.AUTHRESPCODE);
                objectMapper.MapColumn(ref this._respcode, Columns.RESPCODE);
                objectMapper.MapColumn(ref this._reqstatuscode, Columns.REQSTATUSCODE);
                objectMapper.MapColumn(ref this._reqstatussubcode, Columns.REQSTATUSSUBCODE);
                objectMapper.MapColumn(ref this._statusdate, Columns.STATUSDATE);
                objectMapper.MapColumn(ref this._datereceived, Columns.DATERECEIVED);
                objectMapper.MapColumn(ref this._intstatuscode, Columns.INTSTATUSCODE);
            });




        }

        /// <summary>
        /// Empty because every ColumnDefinition in initTableDef has MaxNumKey 0 and is neither
        /// primary nor identity, so this table has no numbered key to prepare for a data source.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        /// <summary>
        /// Always reports false, so this type does not ask for nonstandard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Built once, when the type initializes, by calling initTableDef. Columns reads this
        /// field, so touching any Columns member first forces acordrequest's static initialization,
        /// which leaves the definition non-null before any handle is created.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Typed handles for query building and mapping, one per column, each created by name
        /// against _tableDef. A name here that does not match a ColumnDefinition in initTableDef
        /// would point a handle at a column the definition lacks.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ACORDSERVICENUM = DatabaseColumn.Create<IntegerColumn>("acordservicenum", _tableDef);
            public static readonly IntegerColumn DRIVERITEMNUM = DatabaseColumn.Create<IntegerColumn>("driveritemnum", _tableDef);
            public static readonly IntegerColumn REQUESTITEMNUM = DatabaseColumn.Create<IntegerColumn>("requestitemnum", _tableDef);
            public static readonly CharColumn TRANSREFGUID = DatabaseColumn.Create<CharColumn>("transrefguid", _tableDef);
            public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
            public static readonly DateTimeColumn DATESENT = DatabaseColumn.Create<DateTimeColumn>("datesent", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn REQINFOGUID = DatabaseColumn.Create<CharColumn>("reqinfoguid", _tableDef);
            public static readonly IntegerColumn RESPONSEITEMNUM = DatabaseColumn.Create<IntegerColumn>("responseitemnum", _tableDef);
            public static readonly IntegerColumn AUTHRESPCODE = DatabaseColumn.Create<IntegerColumn>("authrespcode", _tableDef);
            public static readonly IntegerColumn RESPCODE = DatabaseColumn.Create<IntegerColumn>("respcode", _tableDef);
            public static readonly IntegerColumn REQSTATUSCODE = DatabaseColumn.Create<IntegerColumn>("reqstatuscode", _tableDef);
            public static readonly IntegerColumn REQSTATUSSUBCODE = DatabaseColumn.Create<IntegerColumn>("reqstatussubcode", _tableDef);
            public static readonly DateTimeColumn STATUSDATE = DatabaseColumn.Create<DateTimeColumn>("statusdate", _tableDef);
            public static readonly DateTimeColumn DATERECEIVED = DatabaseColumn.Create<DateTimeColumn>("datereceived", _tableDef);
            public static readonly IntegerColumn INTSTATUSCODE = DatabaseColumn.Create<IntegerColumn>("intstatuscode", _tableDef);
            /// <summary>
            /// Groups all sixteen handles in the same order as columnDefs, for callers that need
            /// the full column set at once.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                ACORDSERVICENUM, DRIVERITEMNUM, REQUESTITEMNUM, TRANSREFGUID, QUEUENUM, DATESENT, FLAGS, REQINFOGUID, 
RESPONSEITEMNUM, AUTHRESPCODE, RESPCODE, REQSTATUSCODE, REQSTATUSSUBCODE, STATUSDATE, DATERECEIVED, INTSTATUSCODE
            });
        }

        /// <summary>
        /// Compile-time constant names for places that need a string rather than a typed handle;
        /// each matches the name used in Columns, initTableDef and the property setters.
        /// </summary>
        public static class ColumnNames
        {
            public const String ACORDSERVICENUM = "acordservicenum";
            public const String DRIVERITEMNUM = "driveritemnum";
            public const String REQUESTITEMNUM = "requestitemnum";
            public const String TRANSREFGUID = "transrefguid";
            public const String QUEUENUM = "queuenum";
            public const String DATESENT = "datesent";
            public const String FLAGS = "flags";
            public const String REQINFOGUID = "reqinfoguid";
            public const String RESPONSEITEMNUM = "responseitemnum";
            public const String AUTHRESPCODE = "authrespcode";
            public const String RESPCODE = "respcode";
            public const String REQSTATUSCODE = "reqstatuscode";
            public const String REQSTATUSSUBCODE = "reqstatussubcode";
            public const String STATUSDATE = "statusdate";
            public const String DATERECEIVED = "datereceived";
            public const String INTSTATUSCODE = "intstatuscode";
        }

        // index definitions -- dranerel
        internal static TableDefinition initTableDef()
        {
             // The position of each entry matters: indexDefs below refers to columns by array
             // index, so inserting or reordering entries here silently moves the indexes to other
             // columns.
             ColumnDefinition[] columnDefs =
            {
                new ColumnDefinition("acordservicenum", DataType.Integer)
                {
                    // Property names the private backing field, so it must match the field
                    // declaration exactly. Every column shares the same flags: not primary, not
                    // identity, and MaxNumKey 0.
                    Property = "_acordservicenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("driveritemnum", DataType.Integer)
                {
                    Property = "_driveritemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("requestitemnum", DataType.Integer)
                {
                    Property = "_requestitemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("transrefguid", DataType.Char, 50)
                {
                    Property = "_transrefguid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("queuenum", DataType.Integer)
                {
                    Property = "_queuenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("datesent", DataType.DateTime)
                {
                    Property = "_datesent",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("reqinfoguid", DataType.Char, 50)
                {
                    Property = "_reqinfoguid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("responseitemnum", DataType.Integer)
                {
                    Property = "_responseitemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("authrespcode", DataType.Integer)
                {
                    Property = "_authrespcode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("respcode", DataType.Integer)
                {
                    Property = "_respcode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("reqstatuscode", DataType.Integer)
                {
                    Property = "_reqstatuscode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("reqstatussubcode", DataType.Integer)
                {
                    Property = "_reqstatussubcode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("statusdate", DataType.DateTime)
                {
                    Property = "_statusdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("datereceived", DataType.DateTime)
                {
                    Property = "_datereceived",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("intstatuscode", DataType.Integer)
                {
                    Property = "_intstatuscode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
            };
             // Creates five single-column indexes by position: acordrequest1 on acordservicenum at
             // index 0, acordrequest3 on requestitemnum at 2, acordrequest4 on reqinfoguid at 7,
             // acordrequest5 on responseitemnum at 8, and acordrequest6 on driveritemnum at 1. The
             // table and all of its indexes go in DbSpace.Default.
             IndexDefinition[] indexDefs =
            {
                new IndexDefinition("acordrequest1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default),
                new IndexDefinition("acordrequest3", new ColumnDefinition[] { columnDefs[2] }, DbSpace.Default),
                new IndexDefinition("acordrequest4", new ColumnDefinition[] { columnDefs[7] }, DbSpace.Default),
                new IndexDefinition("acordrequest5", new ColumnDefinition[] { columnDefs[8] }, DbSpace.Default),
                new IndexDefinition("acordrequest6", new ColumnDefinition[] { columnDefs[1] }, DbSpace.Default),
            };
            // Ties the table name, its columns, its indexes and its storage space to the
            // acordrequest type so that the type can be matched to its definition.
            return new TableDefinition("acordrequest", columnDefs, indexDefs, DbSpace.Default, typeof(acordrequest), "dranerel");
        }
    }
}
