/*
 * Maps one row of the rcmbatchpostinginfo table to a serializable object whose fifteen private
 * fields hold a posting key, batch and host links, counts, currency amounts and one date.
 * initTableDef builds a single static TableDefinition that fixes column types, indexes and db
 * space, and GetTableDefinition hands it to the base DataObject. Each property setter passes its
 * change to setFieldIfDifferent with a ColumnNames constant. InitializeColumns registers a map
 * action that binds each private field by ref to its typed handle in Columns. A new object keeps
 * key 0 until SetMaxnumKey draws one from the legacy generator.
 */
using System;

namespace FenteLor
{
    /// <summary>
    /// An object representation of the 'rcmbatchpostinginfo' table.
    /// </summary>
    [System.Serializable]
    public sealed partial class rcmbatchpostinginfo : Meldanix.Data.DataObject
    {
        #region Constructor

        /// <summary>
        /// Leaves every numeric field at zero, including the rcmpostinginfonum key, and sets
        /// pendingpostingdate to the shared default date. SetMaxnumKey reads that zero key as not
        /// yet generated.
        /// </summary>
        public rcmbatchpostinginfo()
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns the single static definition built by initTableDef, so every instance of this
        /// class reports the same table, columns and indexes.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Primary key column, covered by the unique index rcmbatchpostinginfo1. A value of 0 marks
        /// the key as not yet generated.
        /// </summary>
        public long rcmpostinginfonum
        {
            get
            {
                return _rcmpostinginfonum;
            }
            set
            {
                // Passes the column name so the change is tied to the rcmpostinginfonum column.
                // The constant must match the column definition, or the change is tied to a name
                // the table does not have.
                setFieldIfDifferent(ref _rcmpostinginfonum, value, ColumnNames.RCMPOSTINGINFONUM);
            }
        }

        /// <summary>
        /// The same column name, batchnum, is also indexed in rcmbatchpostingstatus and
        /// rcmbatchvalstatus. Nothing in this class checks that the value names an existing batch.
        /// </summary>
        public long batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM);
            }
        }

        /// <summary>
        /// Stored as an Integer column and indexed by rcmbatchpostinginfo3 for lookups on this
        /// value alone.
        /// </summary>
        public long rcmhostsystemnum
        {
            get
            {
                return _rcmhostsystemnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmhostsystemnum, value, ColumnNames.RCMHOSTSYSTEMNUM);
            }
        }

        /// <summary>
        /// Each count and amount below is set on its own. No property derives one value from
        /// another or limits its sign, so any consistency between totals and their parts rests with
        /// callers.
        /// </summary>
        public long totalcount
        {
            get
            {
                return _totalcount;
            }
            set
            {
                setFieldIfDifferent(ref _totalcount, value, ColumnNames.TOTALCOUNT);
            }
        }

        /// <summary>
        /// Amounts are decimal and stored as Currency columns. Counts are long and stored as
        /// Integer columns.
        /// </summary>
        public decimal totalamount
        {
            get
            {
                return _totalamount;
            }
            set
            {
                setFieldIfDifferent(ref _totalamount, value, ColumnNames.TOTALAMOUNT);
            }
        }

        public long unpostedcount
        {
            get
            {
                return _unpostedcount;
            }
            set
            {
                setFieldIfDifferent(ref _unpostedcount, value, ColumnNames.UNPOSTEDCOUNT);
            }
        }

        /// <summary>
        /// Amounts are decimal, which holds exact base-10 values. For example, 0.10 plus 0.20 gives
        /// exactly 0.30 here, before any rules of the Currency column apply.
        /// </summary>
        public decimal unpostedamount
        {
            get
            {
                return _unpostedamount;
            }
            set
            {
                setFieldIfDifferent(ref _unpostedamount, value, ColumnNames.UNPOSTEDAMOUNT);
            }
        }

        public long pendingcount
        {
            get
            {
                return _pendingcount;
            }
            set
            {
                setFieldIfDifferent(ref _pendingcount, value, ColumnNames.PENDINGCOUNT);
            }
        }

        /// <summary>
        /// DateTime is a value type, so this property never returns null. A row whose date was
        /// never assigned reads back the default from the field initializer.
        /// </summary>
        public System.DateTime pendingpostingdate
        {
            get
            {
                return _pendingpostingdate;
            }
            set
            {
                setFieldIfDifferent(ref _pendingpostingdate, value, ColumnNames.PENDINGPOSTINGDATE);
            }
        }

        /// <summary>
        /// bypasscount pairs with bypassamount, while externalbypassamount is a separate column.
        /// Each has its own field, setter and map entry.
        /// </summary>
        public long bypasscount
        {
            get
            {
                return _bypasscount;
            }
            set
            {
                setFieldIfDifferent(ref _bypasscount, value, ColumnNames.BYPASSCOUNT);
            }
        }

        public decimal bypassamount
        {
            get
            {
                return _bypassamount;
            }
            set
            {
                setFieldIfDifferent(ref _bypassamount, value, ColumnNames.BYPASSAMOUNT);
            }
        }

        /// <summary>
        /// workcompleted is a long mapped to an Integer column like the counts, not a Currency
        /// amount.
        /// </summary>
        public long workcompleted
        {
            get
            {
                return _workcompleted;
            }
            set
            {
                setFieldIfDifferent(ref _workcompleted, value, ColumnNames.WORKCOMPLETED);
            }
        }

        public decimal manualpostedamount
        {
            get
            {
                return _manualpostedamount;
            }
            set
            {
                setFieldIfDifferent(ref _manualpostedamount, value, ColumnNames.MANUALPOSTEDAMOUNT);
            }
        }

        /// <summary>
        /// postedamount and manualpostedamount are separate columns, and no property here adds one
        /// into the other.
        /// </summary>
        public decimal postedamount
        {
            get
            {
                return _postedamount;
            }
            set
            {
                setFieldIfDifferent(ref _postedamount, value, ColumnNames.POSTEDAMOUNT);
            }
        }

        /// <summary>
        /// Last property. Its field, map entry, column definition, Columns handle and ColumnNames
        /// constant are each the final entry in their lists.
        /// </summary>
        public decimal externalbypassamount
        {
            get
            {
                return _externalbypassamount;
            }
            set
            {
                setFieldIfDifferent(ref _externalbypassamount, value, ColumnNames.EXTERNALBYPASSAMOUNT);
            }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Backing fields passed by ref to MapColumn. The numeric fields start at their type
        /// defaults of 0 and 0m.
        /// </summary>
        private long _rcmpostinginfonum;
        private long _batchnum;
        private long _rcmhostsystemnum;
        private long _totalcount;
        private decimal _totalamount;
        private long _unpostedcount;
        private decimal _unpostedamount;
        private long _pendingcount;
        /// <summary>
        /// Starts at the shared schema default date instead of DateTime.MinValue. A new row with no
        /// pending posting date therefore stores that default, not an empty value.
        /// </summary>
        private System.DateTime _pendingpostingdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _bypasscount;
        private decimal _bypassamount;
        private long _workcompleted;
        private decimal _manualpostedamount;
        private decimal _postedamount;
        private decimal _externalbypassamount;

        #endregion

        #region Static Fields

        [System.NonSerialized]
        private static string _tableName;

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the C# type name, which equals the table name given to TableDefinition only
        /// because the class and the table share a name. Renaming the class changes this value but
        /// not the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazily caches the type name. Concurrent first calls can each assign it, but they
                // always write the same string.
                if (_tableName == null)
                {
                    // Type.Name drops the namespace, so the result is rcmbatchpostinginfo, not
                    // FenteLor.rcmbatchpostinginfo.
                    _tableName = typeof(rcmbatchpostinginfo).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Public Methods

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each MapColumn binds a private field by ref to its column. A field left out of this
            // list is not carried between the object and its column.
            builder.SetMapAction((objectMapper) =>
            {
                // Map order follows the column array in initTableDef and Columns.All, and each
                // field type matches its handle: long to IntegerColumn, decimal to CurrencyColumn,
                // DateTime to DateTimeColumn.
                objectMapper.MapColumn(ref _rcmpostinginfonum, Columns.RCMPOSTINGINFONUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
                objectMapper.MapColumn(ref _totalcount, Columns.TOTALCOUNT);
                objectMapper.MapColumn(ref _totalamount, Columns.TOTALAMOUNT);
                objectMapper.MapColumn(ref _unpostedcount, Columns.UNPOSTEDCOUNT);
                objectMapper.MapColumn(ref _unpostedamount, Columns.UNPOSTEDAMOUNT);
                objectMapper.MapColumn(ref _pendingcount, Columns.PENDINGCOUNT);
                objectMapper.MapColumn(ref _pendingpostingdate, Columns.PENDINGPOSTINGDATE);
                objectMapper.MapColumn(ref _bypasscount, Columns.BYPASSCOUNT);
                objectMapper.MapColumn(ref _bypassamount, Columns.BYPASSAMOUNT);
                objectMapper.MapColumn(ref _workcompleted, Columns.WORKCOMPLETED);
                objectMapper.MapColumn(ref _manualpostedamount, Columns.MANUALPOSTEDAMOUNT);
                objectMapper.MapColumn(ref _postedamount, Columns.POSTEDAMOUNT);
                objectMapper.MapColumn(ref _externalbypassamount, Columns.EXTERNALBYPASSAMOUNT);
            });
        }

        /// <summary>
        /// Assigns a key only while the key is still 0, so a row that already has a key keeps it. A
        /// caller that sets rcmpostinginfonum first skips generation, and no check here stops that
        /// value from clashing with keys drawn from the generator.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new object has rcmpostinginfonum 0, so the first call stores a generated
            // key. A second call sees a nonzero key and does nothing, so repeated calls do not
            // draw a second key.
            if (rcmpostinginfonum == 0)
            {
                // The key comes from the legacy counter named RevenueCycleManagementPostingInfoNum
                // and the given data source. It is not a database identity, which matches
                // IsIdentity = false on the primary column.
                rcmpostinginfonum = KeyGenerator.GenerateLegacyKey(
                    dataSourceName,
                    LegacyKeys.RevenueCycleManagementPostingInfoNum);
            }
        }

        #endregion

        #region Public Override Properties

        /// <summary>
        /// False keeps this table on the standard key path. For this class that path is
        /// SetMaxnumKey with the legacy key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // A constant false for this class, with no per-instance switch.
            get
            {
                return false;
            }
        }

        #endregion

        #region Static Fields

        /// <summary>
        /// The runtime runs this static initializer once, before any static field of the class is
        /// first used. Instances and the Columns class all read this one object.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #endregion

        #region Table Schema Definition

        /// <summary>
        /// Runs once, from the static initializer of _tableDef. Columns reads _tableDef when that
        /// nested class is first touched, so the column objects always bind to this definition.
        /// Each Property string must equal a private field name below, and each column name must
        /// equal its ColumnNames constant.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Columns
            var _rcmpostinginfonum_col = new Meldanix.Data.ColumnDefinition("rcmpostinginfonum", Meldanix.Data.DataType.Integer)
            {
                Property = "_rcmpostinginfonum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 998
            };
            // Every non-key column follows this pattern: not primary, not identity, MaxNumKey 0.
            // Only the key column above has a nonzero MaxNumKey.
            var _batchnum_col = new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer)
            {
                Property = "_batchnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _rcmhostsystemnum_col = new Meldanix.Data.ColumnDefinition("rcmhostsystemnum", Meldanix.Data.DataType.Integer)
            {
                Property = "_rcmhostsystemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _totalcount_col = new Meldanix.Data.ColumnDefinition("totalcount", Meldanix.Data.DataType.Integer)
            {
                Property = "_totalcount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _totalamount_col = new Meldanix.Data.ColumnDefinition("totalamount", Meldanix.Data.DataType.Currency)
            {
                Property = "_totalamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _unpostedcount_col = new Meldanix.Data.ColumnDefinition("unpostedcount", Meldanix.Data.DataType.Integer)
            {
                Property = "_unpostedcount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _unpostedamount_col = new Meldanix.Data.ColumnDefinition("unpostedamount", Meldanix.Data.DataType.Currency)
            {
                Property = "_unpostedamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _pendingcount_col = new Meldanix.Data.ColumnDefinition("pendingcount", Meldanix.Data.DataType.Integer)
            {
                Property = "_pendingcount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _pendingpostingdate_col = new Meldanix.Data.ColumnDefinition("pendingpostingdate", Meldanix.Data.DataType.DateTime)
            {
                Property = "_pendingpostingdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _bypasscount_col = new Meldanix.Data.ColumnDefinition("bypasscount", Meldanix.Data.DataType.Integer)
            {
                Property = "_bypasscount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _bypassamount_col = new Meldanix.Data.ColumnDefinition("bypassamount", Meldanix.Data.DataType.Currency)
            {
                Property = "_bypassamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _workcompleted_col = new Meldanix.Data.ColumnDefinition("workcompleted", Meldanix.Data.DataType.Integer)
            {
                Property = "_workcompleted",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _manualpostedamount_col = new Meldanix.Data.ColumnDefinition("manualpostedamount", Meldanix.Data.DataType.Currency)
            {
                Property = "_manualpostedamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _postedamount_col = new Meldanix.Data.ColumnDefinition("postedamount", Meldanix.Data.DataType.Currency)
            {
                Property = "_postedamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _externalbypassamount_col = new Meldanix.Data.ColumnDefinition("externalbypassamount", Meldanix.Data.DataType.Currency)
            {
                Property = "_externalbypassamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Indices
            var rcmbatchpostinginfo_main_index = new Meldanix.Data.IndexDefinition("rcmbatchpostinginfo1",
                new Meldanix.Data.ColumnDefinition[] { _rcmpostinginfonum_col }, Meldanix.Data.DbSpace.Standard)
            {
                // Only this index is unique. It enforces one row per rcmpostinginfonum. The
                // batchnum and rcmhostsystemnum indexes allow duplicates, so one batch may have
                // several posting-info rows.
                IsUnique = true
            };
            // Each index covers a single column, and all three sit in the Standard db space like
            // the table. Their names end in 1 to 3 in the order they are passed to
            // TableDefinition.
            var _batchnum_index = new Meldanix.Data.IndexDefinition("rcmbatchpostinginfo2",
                new Meldanix.Data.ColumnDefinition[] { _batchnum_col }, Meldanix.Data.DbSpace.Standard);
            var _rcmhostsystemnum_index = new Meldanix.Data.IndexDefinition("rcmbatchpostinginfo3",
                new Meldanix.Data.ColumnDefinition[] { _rcmhostsystemnum_col }, Meldanix.Data.DbSpace.Standard);

            // The column array order here is the order Columns.All repeats. Adding a column means
            // changing the field, the property, the map action, this array and both nested classes
            // together.
            return new Meldanix.Data.TableDefinition(
                "rcmbatchpostinginfo",
                new Meldanix.Data.ColumnDefinition[] { _rcmpostinginfonum_col, _batchnum_col, _rcmhostsystemnum_col, _totalcount_col, _totalamount_col, _unpostedcount_col, _unpostedamount_col, _pendingcount_col, _pendingpostingdate_col, _bypasscount_col, _bypassamount_col, _workcompleted_col, _manualpostedamount_col, _postedamount_col, _externalbypassamount_col },
                new Meldanix.Data.IndexDefinition[] { rcmbatchpostinginfo_main_index, _batchnum_index, _rcmhostsystemnum_index },
                Meldanix.Data.DbSpace.Standard,
                typeof(rcmbatchpostinginfo),
                "dranerel");
        }

        #endregion

        #region Columns Definition

        /// <summary>
        /// Typed column handles for building queries. They are created from _tableDef, so a name
        /// missing from the table definition fails when this class is first used.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Static readonly fields initialize in textual order, so these handles exist before
            /// All is built from them at the end. Moving All above them would put nulls into its
            /// array.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMPOSTINGINFONUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmpostinginfonum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RCMHOSTSYSTEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmhostsystemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TOTALCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("totalcount", _tableDef);
            public static readonly Meldanix.Data.CurrencyColumn TOTALAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("totalamount", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn UNPOSTEDCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("unpostedcount", _tableDef);
            public static readonly Meldanix.Data.CurrencyColumn UNPOSTEDAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("unpostedamount", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PENDINGCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pendingcount", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn PENDINGPOSTINGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("pendingpostingdate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BYPASSCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("bypasscount", _tableDef);
            public static readonly Meldanix.Data.CurrencyColumn BYPASSAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("bypassamount", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WORKCOMPLETED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("workcompleted", _tableDef);
            public static readonly Meldanix.Data.CurrencyColumn MANUALPOSTEDAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("manualpostedamount", _tableDef);
            public static readonly Meldanix.Data.CurrencyColumn POSTEDAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("postedamount", _tableDef);
            public static readonly Meldanix.Data.CurrencyColumn EXTERNALBYPASSAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("externalbypassamount", _tableDef);
            /// <summary>
            /// Lists all fifteen handles in the same order as the table's column array.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { RCMPOSTINGINFONUM, BATCHNUM, RCMHOSTSYSTEMNUM, TOTALCOUNT, TOTALAMOUNT, UNPOSTEDCOUNT, UNPOSTEDAMOUNT, PENDINGCOUNT, PENDINGPOSTINGDATE, BYPASSCOUNT, BYPASSAMOUNT, WORKCOMPLETED, MANUALPOSTEDAMOUNT, POSTEDAMOUNT, EXTERNALBYPASSAMOUNT });
        }

        /// <summary>
        /// Compile-time names used by the property setters. Each must stay equal to the string in
        /// the matching ColumnDefinition and Columns entry.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Because these are const, their strings are copied into any assembly that uses them
            /// when it is compiled. A rename here reaches other assemblies only when they are
            /// rebuilt.
            /// </summary>
            public const string RCMPOSTINGINFONUM = "rcmpostinginfonum";
            public const string BATCHNUM = "batchnum";
            public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
            public const string TOTALCOUNT = "totalcount";
            public const string TOTALAMOUNT = "totalamount";
            public const string UNPOSTEDCOUNT = "unpostedcount";
            public const string UNPOSTEDAMOUNT = "unpostedamount";
            public const string PENDINGCOUNT = "pendingcount";
            public const string PENDINGPOSTINGDATE = "pendingpostingdate";
            public const string BYPASSCOUNT = "bypasscount";
            public const string BYPASSAMOUNT = "bypassamount";
            public const string WORKCOMPLETED = "workcompleted";
            public const string MANUALPOSTEDAMOUNT = "manualpostedamount";
            public const string POSTEDAMOUNT = "postedamount";
            public const string EXTERNALBYPASSAMOUNT = "externalbypassamount";
        }

        #endregion
    };
}
