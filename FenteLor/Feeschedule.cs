/*
 * Defines two table-mapped data objects: rsfeeschedule with thirteen columns and rsfeetypegroup
 * with two, both deriving from DataObject. Each class builds its table definition once, in a
 * static initializer that calls initTableDef, and its nested Columns class creates typed column
 * handles against that shared definition. Each instance holds one private backing field per
 * column. Public properties write through setFieldIfDifferent, and InitializeColumns registers a
 * map action that binds each field by reference to its column handle. SetMaxnumKey fills a zero
 * primary key from KeyGenerator, using a legacy key identifier chosen for each table.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///  The DataObject rsfeeschedule.
    /// </summary>

    [Serializable]
    public sealed class rsfeeschedule : DataObject
    {
        #region Data Object Methods

        /// <summary>
        /// Hands the base class the single static definition built by initTableDef, so every
        /// instance reports the same table, columns and index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Data Properties

        /// <summary>
        /// Numeric fields start at zero, so a new object has feetypenum 0, which SetMaxnumKey
        /// treats as having no key yet.
        /// </summary>
        private long _feetypenum;
        private long _feetyperevnum;
        /// <summary>
        /// The string field starts at the shared default string rather than null, so reading
        /// feename on a fresh object gives that default.
        /// </summary>
        private string _feename = Default.ONBASE_DEFAULT_STRING;
        private decimal _feeamount;
        private decimal _maxfeeamount;
        private long _unitofmeasure;
        private long _unitcostthreshold;
        private decimal _basefeeamount;
        private long _feetypeflags;
        /// <summary>
        /// Both date fields start at the shared default date, not DateTime.MinValue, so a date that
        /// has not been set can be told apart by comparing against that default.
        /// </summary>
        private DateTime _effectivebegdate = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _effectiveenddate = Default.ONBASE_DEFAULT_DATETIME;
        private long _serviceclassnum;
        private long _feetypegroupnum;
        /// <summary>
        /// This cache is filled on the first read of TableName and is null until then.
        /// </summary>
        private static String _tableName;

        public long feetypenum
        {
            get { return _feetypenum; }
            // Each setter passes its backing field by reference, along with the column name as a
            // string. That string must match the ColumnNames constant and the name in
            // initTableDef.
            set { setFieldIfDifferent(ref _feetypenum, value, "feetypenum"); }
        }
        public long feetyperevnum
        {
            get { return _feetyperevnum; }
            set { setFieldIfDifferent(ref _feetyperevnum, value, "feetyperevnum"); }
        }
        public String feename
        {
            get { return _feename; }
            set { setFieldIfDifferent(ref _feename, value, "feename"); }
        }
        public decimal feeamount
        {
            get { return _feeamount; }
            set { setFieldIfDifferent(ref _feeamount, value, "feeamount"); }
        }
        public decimal maxfeeamount
        {
            get { return _maxfeeamount; }
            set { setFieldIfDifferent(ref _maxfeeamount, value, "maxfeeamount"); }
        }
        public long unitofmeasure
        {
            get { return _unitofmeasure; }
            set { setFieldIfDifferent(ref _unitofmeasure, value, "unitofmeasure"); }
        }
        public long unitcostthreshold
        {
            get { return _unitcostthreshold; }
            set { setFieldIfDifferent(ref _unitcostthreshold, value, "unitcostthreshold"); }
        }
        public decimal basefeeamount
        {
            get { return _basefeeamount; }
            set { setFieldIfDifferent(ref _basefeeamount, value, "basefeeamount"); }
        }
        public long feetypeflags
        {
            get { return _feetypeflags; }
            set { setFieldIfDifferent(ref _feetypeflags, value, "feetypeflags"); }
        }
        public DateTime effectivebegdate
        {
            get { return _effectivebegdate; }
            set { setFieldIfDifferent(ref _effectivebegdate, value, "effectivebegdate"); }
        }
        public DateTime effectiveenddate
        {
            get { return _effectiveenddate; }
            set { setFieldIfDifferent(ref _effectiveenddate, value, "effectiveenddate"); }
        }
        public long serviceclassnum
        {
            get { return _serviceclassnum; }
            set { setFieldIfDifferent(ref _serviceclassnum, value, "serviceclassnum"); }
        }
        public long feetypegroupnum
        {
            get { return _feetypegroupnum; }
            set { setFieldIfDifferent(ref _feetypegroupnum, value, "feetypegroupnum"); }
        }

        /// <summary>
        /// Gives the type name, which here is "rsfeeschedule", the same text initTableDef passes as
        /// the table name. Renaming the class changes this value but not the table name.
        /// </summary>
        public static String TableName
        {
            get
            {
                // The value is computed once and then reused. Two threads racing here would both
                // store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(rsfeeschedule).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Database Columns

        /// <summary>
        /// Each handle is created against _tableDef. Reading Columns uses a static member of the
        /// outer class, so the outer type initializer has already run and _tableDef is not null.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The generic argument sets the handle type: IntegerColumn for integer columns,
            /// CharColumn for the char column, CurrencyColumn for currency and DateTimeColumn for
            /// dates. These must agree with the DataType given in initTableDef.
            /// </summary>
            public readonly static IntegerColumn FEETYPENUM = DatabaseColumn.Create<IntegerColumn>("feetypenum", _tableDef);
            public readonly static IntegerColumn FEETYPEREVNUM = DatabaseColumn.Create<IntegerColumn>("feetyperevnum", _tableDef);
            public readonly static CharColumn FEENAME = DatabaseColumn.Create<CharColumn>("feename", _tableDef);
            public readonly static CurrencyColumn FEEAMOUNT = DatabaseColumn.Create<CurrencyColumn>("feeamount", _tableDef);
            public readonly static CurrencyColumn MAXFEEAMOUNT = DatabaseColumn.Create<CurrencyColumn>("maxfeeamount", _tableDef);
            public readonly static IntegerColumn UNITOFMEASURE = DatabaseColumn.Create<IntegerColumn>("unitofmeasure", _tableDef);
            public readonly static IntegerColumn UNITCOSTTHRESHOLD = DatabaseColumn.Create<IntegerColumn>("unitcostthreshold", _tableDef);
            public readonly static CurrencyColumn BASEFEEAMOUNT = DatabaseColumn.Create<CurrencyColumn>("basefeeamount", _tableDef);
            public readonly static IntegerColumn FEETYPEFLAGS = DatabaseColumn.Create<IntegerColumn>("feetypeflags", _tableDef);
            public readonly static DateTimeColumn EFFECTIVEBEGDATE = DatabaseColumn.Create<DateTimeColumn>("effectivebegdate", _tableDef);
            public readonly static DateTimeColumn EFFECTIVEENDDATE = DatabaseColumn.Create<DateTimeColumn>("effectiveenddate", _tableDef);
            public readonly static IntegerColumn SERVICECLASSNUM = DatabaseColumn.Create<IntegerColumn>("serviceclassnum", _tableDef);
            public readonly static IntegerColumn FEETYPEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("feetypegroupnum", _tableDef);
            /// <summary>
            /// Groups all thirteen handles in the order of the column definitions. A new column
            /// must be added here as well, or it will be missing from All.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FEETYPENUM, FEETYPEREVNUM, FEENAME, FEEAMOUNT, MAXFEEAMOUNT, UNITOFMEASURE, UNITCOSTTHRESHOLD, BASEFEEAMOUNT, FEETYPEFLAGS, EFFECTIVEBEGDATE, EFFECTIVEENDDATE, SERVICECLASSNUM, FEETYPEGROUPNUM });
        }

        /// <summary>Table column names as constants.</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings repeat the names used in the setters, the Columns handles and
            /// initTableDef, and must be kept identical to them.
            /// </summary>
            public const string FEETYPENUM = "feetypenum";
            public const string FEETYPEREVNUM = "feetyperevnum";
            public const string FEENAME = "feename";
            public const string FEEAMOUNT = "feeamount";
            public const string MAXFEEAMOUNT = "maxfeeamount";
            public const string UNITOFMEASURE = "unitofmeasure";
            public const string UNITCOSTTHRESHOLD = "unitcostthreshold";
            public const string BASEFEEAMOUNT = "basefeeamount";
            public const string FEETYPEFLAGS = "feetypeflags";
            public const string EFFECTIVEBEGDATE = "effectivebegdate";
            public const string EFFECTIVEENDDATE = "effectiveenddate";
            public const string SERVICECLASSNUM = "serviceclassnum";
            public const string FEETYPEGROUPNUM = "feetypegroupnum";
        }

        #endregion

        #region DataObject Protected Methods

        #region Data Object Protected Methods

        /// <summary>
        ///     Initializes database columns for a data object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so the mapper reads and writes this object's own
            // fields through the refs rather than through the properties. Values loaded this way
            // therefore skip setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
                {
                    // There is one MapColumn call per column, in definition order. A column left
                    // out here is never copied to or from its field.
                    objectMapper.MapColumn(ref _feetypenum, Columns.FEETYPENUM);
                    objectMapper.MapColumn(ref _feetyperevnum, Columns.FEETYPEREVNUM);
                    objectMapper.MapColumn(ref _feename, Columns.FEENAME);
                    objectMapper.MapColumn(ref _feeamount, Columns.FEEAMOUNT);
                    objectMapper.MapColumn(ref _maxfeeamount, Columns.MAXFEEAMOUNT);
                    objectMapper.MapColumn(ref _unitofmeasure, Columns.UNITOFMEASURE);
                    objectMapper.MapColumn(ref _unitcostthreshold, Columns.UNITCOSTTHRESHOLD);
                    objectMapper.MapColumn(ref _basefeeamount, Columns.BASEFEEAMOUNT);
                    objectMapper.MapColumn(ref _feetypeflags, Columns.FEETYPEFLAGS);
                    objectMapper.MapColumn(ref _effectivebegdate, Columns.EFFECTIVEBEGDATE);
                    objectMapper.MapColumn(ref _effectiveenddate, Columns.EFFECTIVEENDDATE);
                    objectMapper.MapColumn(ref _serviceclassnum, Columns.SERVICECLASSNUM);
                    objectMapper.MapColumn(ref _feetypegroupnum, Columns.FEETYPEGROUPNUM);
                });
        }

        /// <summary>
        /// This is built once per type when the type is initialized and shared by all instances. As
        /// a static field it is not part of an instance's serialized state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #endregion

        #region Validation

        /// <summary>
        /// Only fills the key when it is still zero. For example, feetypenum 15 stays 15, while 0
        /// is replaced by the key the generator returns for dataSourceName.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (feetypenum == 0)
            {
                // The assignment goes through the property setter, so the new key is recorded
                // through setFieldIfDifferent like any other change. LegacyKeys.FeeTypeNum picks
                // which key sequence the generator uses.
                feetypenum = KeyGenerator.GenerateLegacyKey(
                    dataSourceName,
                    LegacyKeys.FeeTypeNum);
            }
        }

        /// <summary>
        /// Returning false reports to the base class that this table does not use non-standard key
        /// generation; SetMaxnumKey above does the keying.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Does no work of its own. Field defaults come from the initializers above, and the table
        /// definition already exists statically.
        /// </summary>
        public rsfeeschedule()
            : base() { }
        /// <summary>
        /// Builds the column list, a unique index and the table definition. Each column's Property
        /// names the backing field by its exact text, so renaming a field means changing the
        /// matching Property string.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // This is the only column marked primary, and it has a nonzero MaxNumKey. IsIdentity
            // is false, so the key comes from SetMaxnumKey rather than from the database.
            ColumnDefinition c0 = new ColumnDefinition(
                "feetypenum",
                DataType.Integer)
            {
                Property = "_feetypenum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 427
            };

            // Non-key columns all carry IsPrimary false, IsIdentity false and MaxNumKey 0.
            ColumnDefinition c1 = new ColumnDefinition(
                "feetyperevnum",
                DataType.Integer)
            {
                Property = "_feetyperevnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // The third argument sets the char column length to 50, which limits what feename can
            // hold in the table.
            ColumnDefinition c2 = new ColumnDefinition(
                "feename",
                DataType.Char, 50)
            {
                Property = "_feename",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Currency columns map to decimal fields. feeamount, maxfeeamount and basefeeamount
            // all use this type.
            ColumnDefinition c3 = new ColumnDefinition(
                "feeamount",
                DataType.Currency)
            {
                Property = "_feeamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            ColumnDefinition c4 = new ColumnDefinition(
                "maxfeeamount",
                DataType.Currency)
            {
                Property = "_maxfeeamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            ColumnDefinition c5 = new ColumnDefinition(
                "unitofmeasure",
                DataType.Integer)
            {
                Property = "_unitofmeasure",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            ColumnDefinition c6 = new ColumnDefinition(
                "unitcostthreshold",
                DataType.Integer)
            {
                Property = "_unitcostthreshold",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            ColumnDefinition c7 = new ColumnDefinition(
                "basefeeamount",
                DataType.Currency)
            {
                Property = "_basefeeamount",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            ColumnDefinition c8 = new ColumnDefinition(
                "feetypeflags",
                DataType.Integer)
            {
                Property = "_feetypeflags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // The two date columns use DataType.DateTime and map to the DateTime fields that start
            // at the shared default.
            ColumnDefinition c9 = new ColumnDefinition(
                "effectivebegdate",
                DataType.DateTime)
            {
                Property = "_effectivebegdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            ColumnDefinition c10 = new ColumnDefinition(
                "effectiveenddate",
                DataType.DateTime)
            {
                Property = "_effectiveenddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            ColumnDefinition c11 = new ColumnDefinition(
                "serviceclassnum",
                DataType.Integer)
            {
                Property = "_serviceclassnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            ColumnDefinition c12 = new ColumnDefinition(
                "feetypegroupnum",
                DataType.Integer)
            {
                Property = "_feetypegroupnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Define indexes
            IndexDefinition i0 = new IndexDefinition(
                "rsfeeschedule1",
                new ColumnDefinition[]
                {
                    c0,
                },
                DbSpace.Tables)
            {
                // A unique index on feetypenum alone means two rows with the same key are refused
                // at the index. This is one more reason the zero key is filled before a row is
                // saved.
                IsUnique = true
            };

            // The column array order, c0 through c12, is the same order used by Columns.All and by
            // the map action. The last argument is passed through unchanged.
            return new TableDefinition(
                "rsfeeschedule",
                new ColumnDefinition[]
                {
                    c0, c1, c2, c3, c4, c5, c6, c7, c8, c9, c10, c11, c12,
                },
                new IndexDefinition[]
                {
                    i0,
                },
                DbSpace.Tables,
                typeof(rsfeeschedule),
                "dranerel");
        }

        #endregion
    }

    /// <summary>
    ///  The DataObject rsfeetypegroup.
    /// </summary>

    [Serializable]
    public sealed class rsfeetypegroup : DataObject
    {
        #region Data Object Methods

        /// <summary>
        /// Like rsfeeschedule, this returns the one static definition shared by every
        /// rsfeetypegroup.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Data Properties

        /// <summary>
        /// This starts at zero, which SetMaxnumKey reads as no key assigned. The same column name,
        /// feetypegroupnum, also appears as a plain column in rsfeeschedule.
        /// </summary>
        private long _feetypegroupnum;
        /// <summary>
        /// The name field starts at the shared default string, like feename in rsfeeschedule.
        /// </summary>
        private string _feetypegroupname = Default.ONBASE_DEFAULT_STRING;
        private static String _tableName;

        public long feetypegroupnum
        {
            get { return _feetypegroupnum; }
            set { setFieldIfDifferent(ref _feetypegroupnum, value, "feetypegroupnum"); }
        }
        public String feetypegroupname
        {
            get { return _feetypegroupname; }
            set { setFieldIfDifferent(ref _feetypegroupname, value, "feetypegroupname"); }
        }

        /// <summary>
        /// Returns "rsfeetypegroup", the type name, which matches the table name string in
        /// initTableDef.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rsfeetypegroup).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Database Columns

        /// <summary>
        /// These handles are also created against this class's own _tableDef, which the outer type
        /// initializer has already built.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn FEETYPEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("feetypegroupnum", _tableDef);
            public readonly static CharColumn FEETYPEGROUPNAME = DatabaseColumn.Create<CharColumn>("feetypegroupname", _tableDef);
            /// <summary>
            /// Lists both handles in the same order as the column definitions.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FEETYPEGROUPNUM, FEETYPEGROUPNAME });
        }

        /// <summary>Table column names as constants.</summary>
        public static class ColumnNames
        {
            public const string FEETYPEGROUPNUM = "feetypegroupnum";
            public const string FEETYPEGROUPNAME = "feetypegroupname";
        }

        #endregion

        #region DataObject Protected Methods

        #region Data Object Protected Methods

        /// <summary>
        ///     Initializes database columns for a data object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the two fields by reference in definition order. Loaded values are written
            // straight into the fields, bypassing the setters.
            builder.SetMapAction((objectMapper) =>
                {
                    objectMapper.MapColumn(ref _feetypegroupnum, Columns.FEETYPEGROUPNUM);
                    objectMapper.MapColumn(ref _feetypegroupname, Columns.FEETYPEGROUPNAME);
                });
        }

        /// <summary>
        /// This is built once when the type is initialized and is shared, so it is not part of any
        /// instance's serialized state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #endregion

        #region Validation

        /// <summary>
        /// Works like the rsfeeschedule version: a nonzero feetypegroupnum is kept, and zero is
        /// replaced by a generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (feetypegroupnum == 0)
            {
                // LegacyKeys.FeeTypeGroupNum selects a separate key sequence from the one
                // rsfeeschedule uses, so the two tables draw their keys independently.
                feetypegroupnum = KeyGenerator.GenerateLegacyKey(
                    dataSourceName,
                    LegacyKeys.FeeTypeGroupNum);
            }
        }

        /// <summary>
        /// Returns false, the same as rsfeeschedule.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region Constructor

        public rsfeetypegroup()
            : base() { }
        /// <summary>
        /// Builds two columns, one unique index on the key, and the table definition. Each Property
        /// string must match its backing field name exactly.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // This is the primary, non-identity key column. Its MaxNumKey value differs from the
            // one on rsfeeschedule's key column.
            ColumnDefinition c0 = new ColumnDefinition(
                "feetypegroupnum",
                DataType.Integer)
            {
                Property = "_feetypegroupnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 428
            };

            // The group name is a char column of length 50, the same size as feename.
            ColumnDefinition c1 = new ColumnDefinition(
                "feetypegroupname",
                DataType.Char, 50)
            {
                Property = "_feetypegroupname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Define indexes
            IndexDefinition i0 = new IndexDefinition(
                "rsfeetypegroup1",
                new ColumnDefinition[]
                {
                    c0,
                },
                DbSpace.Tables)
            {
                // Uniqueness on feetypegroupnum alone allows only one row per key value.
                IsUnique = true
            };

            // The table name here matches what TableName returns. The column order c0, c1 matches
            // Columns.All and the map action.
            return new TableDefinition(
                "rsfeetypegroup",
                new ColumnDefinition[]
                {
                    c0, c1,
                },
                new IndexDefinition[]
                {
                    i0,
                },
                DbSpace.Tables,
                typeof(rsfeetypegroup),
                "dranerel");
        }

        #endregion
    }
}
