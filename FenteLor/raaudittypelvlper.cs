/*
 * Maps one row of the raaudittypelvlper table onto a serializable data object that holds day
 * counts, an effective date range and flags for a pair of audit type number and level. Each
 * property setter hands its new value and its column-name constant to the base class's
 * setFieldIfDifferent. InitializeColumns binds the same backing fields to the Columns objects used
 * when rows are read and written. The table definition is built once by initTableDef and shared by
 * every instance and by the nested Columns class, which creates its column objects from it. No
 * column is marked primary, so this class assigns no key.
 */
using System;
  
using Meldanix.Data;

namespace FenteLor
{
    ///<summary>
    /// Response and decision timelines for an RA Audit Type and level.
    /// </summary>
    [Serializable]
    public sealed class raaudittypelvlper :
      Meldanix.Data.DataObject
    {
        /// <summary>
        /// The mapper in InitializeColumns reads and writes these backing fields by ref, and
        /// initTableDef names each one in its Property string, so renaming a field means changing
        /// both places.
        /// </summary>
        private long _raaudittypenum;
        private long _ralevel;
        private long _daystorespond;
        private long _daysfordecision;
        private long _daystostoprecoup;
        /// <summary>
        /// Both dates start at Common.Default.ONBASE_DEFAULT_DATETIME instead of the C# default for
        /// DateTime, so a row whose dates are never set holds that shared value.
        /// </summary>
        private DateTime _effectivestartdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _effectiveenddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;

        /// <summary>
        /// Built once by the static initializer when the type is first used, then returned by
        /// GetTableDefinition for every instance; the nested Columns class also reads it to create
        /// its column objects.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared static definition instead of building a new one on each call.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The number used for primary key of the RAAudittype
        /// </summary>
        public long raaudittypenum
        {
            get
            {
                return _raaudittypenum;
            }
            set
            {
                // Every setter calls setFieldIfDifferent with the ColumnNames constant for its
                // column instead of assigning the field itself, so code that writes a backing
                // field directly skips that call.
                setFieldIfDifferent(ref _raaudittypenum, value, ColumnNames.RAAUDITTYPENUM);
            }
        }

        public long ralevel
        {
            get
            {
                return _ralevel;
            }
            set
            {
                setFieldIfDifferent(ref _ralevel, value, ColumnNames.RALEVEL);
            }
        }

        public long daystorespond
        {
            get
            {
                return _daystorespond;
            }
            set
            {
                setFieldIfDifferent(ref _daystorespond, value, ColumnNames.DAYSTORESPOND);
            }
        }

        public long daysfordecision
        {
            get
            {
                return _daysfordecision;
            }
            set
            {
                setFieldIfDifferent(ref _daysfordecision, value, ColumnNames.DAYSFORDECISION);
            }
        }

        public long daystostoprecoup
        {
            get
            {
                return _daystostoprecoup;
            }
            set
            {
                setFieldIfDifferent(ref _daystostoprecoup, value, ColumnNames.DAYSTOSTOPRECOUP);
            }
        }

        /// <summary>
        /// The effective start date of this assignment.
        /// </summary>
        public DateTime effectivestartdate
        {
            get
            {
                return _effectivestartdate;
            }
            set
            {
                setFieldIfDifferent(ref _effectivestartdate, value, ColumnNames.EFFECTIVESTARTDATE);
            }
        }

        /// <summary>
        /// The effective end date of this assignment.
        /// </summary>
        public DateTime effectiveenddate
        {
            get
            {
                return _effectiveenddate;
            }
            set
            {
                setFieldIfDifferent(ref _effectiveenddate, value, ColumnNames.EFFECTIVEENDDATE);
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }

        private static string _tableName = null;

        public static string TableName
        {
            get
            {
                // The first read stores typeof(raaudittypelvlper).Name, which is
                // "raaudittypelvlper", and later reads reuse the cached string. The value comes
                // from the class name, not from the name passed to TableDefinition, so the two
                // agree only while the class keeps the table's name.
                if (_tableName == null)
                {
                    _tableName = typeof(raaudittypelvlper).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this, so each instance binds its own fields. The eight MapColumn
            // calls follow the same column order as initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._raaudittypenum, Columns.RAAUDITTYPENUM);
                objectMapper.MapColumn(ref this._ralevel, Columns.RALEVEL);
                objectMapper.MapColumn(ref this._daystorespond, Columns.DAYSTORESPOND);
                objectMapper.MapColumn(ref this._daysfordecision, Columns.DAYSFORDECISION);
                objectMapper.MapColumn(ref this._daystostoprecoup, Columns.DAYSTOSTOPRECOUP);
                objectMapper.MapColumn(ref this._effectivestartdate, Columns.EFFECTIVESTARTDATE);
                objectMapper.MapColumn(ref this._effectiveenddate, Columns.EFFECTIVEENDDATE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Does nothing: no column in initTableDef is marked primary or has a nonzero MaxNumKey, so
        /// there is no key number to assign before a save.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always false, so this type never asks for non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Each ColumnDefinition links a database column name to its backing field through
            // Property. All are Integer except the two DateTime dates, and none is primary,
            // identity or key-numbered.
            var colDefs = new ColumnDefinition[] {
                new ColumnDefinition("raaudittypenum", DataType.Integer )
                    {
                        Property = "_raaudittypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("ralevel", DataType.Integer )
                    {
                        Property = "_ralevel",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("daystorespond", DataType.Integer )
                    {
                        Property = "_daystorespond",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("daysfordecision", DataType.Integer )
                    {
                        Property = "_daysfordecision",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("daystostoprecoup", DataType.Integer )
                    {
                        Property = "_daystostoprecoup",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("effectivestartdate", DataType.DateTime )
                    {
                        Property = "_effectivestartdate",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("effectiveenddate", DataType.DateTime )
                    {
                        Property = "_effectiveenddate",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("flags", DataType.Integer )
                    {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
            };

            // The only index, raaudittypelvlper2, is built from colDefs[0] and colDefs[1], which
            // are raaudittypenum then ralevel. Because it picks them by array position, reordering
            // colDefs would silently change the indexed columns. Both the index and the table are
            // placed in DbSpace.RATable.
            return new TableDefinition(
                    "raaudittypelvlper",
                    colDefs,
                    new IndexDefinition[]
                {
                    new IndexDefinition("raaudittypelvlper2", new ColumnDefinition[]
                    {
                        colDefs[0],
                        colDefs[1],
                    },DbSpace.RATable),
                },
                    DbSpace.RATable,
                    typeof(raaudittypelvlper),"dranerel");
        }
        /// <summary>
        /// The setters pass these constants to setFieldIfDifferent. Each string equals the database
        /// column name given in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string RAAUDITTYPENUM = "raaudittypenum";
            public const string RALEVEL = "ralevel";
            public const string DAYSTORESPOND = "daystorespond";
            public const string DAYSFORDECISION = "daysfordecision";
            public const string DAYSTOSTOPRECOUP = "daystostoprecoup";
            public const string EFFECTIVESTARTDATE = "effectivestartdate";
            public const string EFFECTIVEENDDATE = "effectiveenddate";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Reading any member here first runs the outer class's static initializer, so _tableDef is
        /// already built when these fields call DatabaseColumn.Create.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RAAUDITTYPENUM = DatabaseColumn.Create<IntegerColumn>("raaudittypenum", _tableDef);
            public static readonly IntegerColumn RALEVEL = DatabaseColumn.Create<IntegerColumn>("ralevel", _tableDef);
            public static readonly IntegerColumn DAYSTORESPOND = DatabaseColumn.Create<IntegerColumn>("daystorespond", _tableDef);
            public static readonly IntegerColumn DAYSFORDECISION = DatabaseColumn.Create<IntegerColumn>("daysfordecision", _tableDef);
            public static readonly IntegerColumn DAYSTOSTOPRECOUP = DatabaseColumn.Create<IntegerColumn>("daystostoprecoup", _tableDef);
            public static readonly DateTimeColumn EFFECTIVESTARTDATE = DatabaseColumn.Create<DateTimeColumn>("effectivestartdate", _tableDef);
            public static readonly DateTimeColumn EFFECTIVEENDDATE = DatabaseColumn.Create<DateTimeColumn>("effectiveenddate", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Static fields initialize in textual order, so All must stay below the eight columns
            /// it lists. If it were moved above them, it would collect null references.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                RAAUDITTYPENUM, RALEVEL, DAYSTORESPOND, DAYSFORDECISION, DAYSTOSTOPRECOUP, EFFECTIVESTARTDATE, EFFECTIVEENDDATE, FLAGS
            });
        }
    }
}
