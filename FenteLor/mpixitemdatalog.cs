/*
 * Maps one row of the mpixitemdatalog table onto a DataObject. initTableDef builds the column, key
 * and index metadata once. The nested Columns class wraps that metadata as typed query columns,
 * and InitializeColumns binds each of them to its private backing field. Before a new record is
 * inserted, SetMaxnumKey must give it a key, drawing a legacy key only while mpixidlognum is still
 * 0. Each property setter goes through setFieldIfDifferent with the column name. ColumnNames
 * repeats those names as constants.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This the generated DataObject class for the table mpixitemdatalog.
    /// </summary>
    [Serializable]
    public sealed class mpixitemdatalog : DataObject
    {
        #region SQL Statements

        /// <summary>
        /// Each column here is created against _tableDef, so the first read of any of them makes
        /// the outer static initializer build the table definition first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MPIXIDLOGNUM = DatabaseColumn.Create<IntegerColumn>("mpixidlognum", _tableDef);
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
            public static readonly IntegerColumn MERGEMPINUM = DatabaseColumn.Create<IntegerColumn>("mergempinum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);

            /// <summary>
            /// All lists the ten columns in the same order as the definitions in initTableDef, with
            /// the key first rather than last as in the contact table; keep the two lists in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                                                               {MPIXIDLOGNUM, MPINUM, ITEMNUM, LOGDATE, REGISTERNUM, ACTIONNUM, SUBACTIONNUM, MERGEMPINUM, USERNUM, EXTRAINFO1});
        }

        /// <summary>
        /// These constants repeat the literal names used in ColumnDefinition, DatabaseColumn.Create
        /// and the property setters; nothing ties the four together, so a rename has to touch each
        /// of them.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPIXIDLOGNUM = "mpixidlognum";
            public const string MPINUM = "mpinum";
            public const string ITEMNUM = "itemnum";
            public const string LOGDATE = "logdate";
            public const string REGISTERNUM = "registernum";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string MERGEMPINUM = "mergempinum";
            public const string USERNUM = "usernum";
            public const string EXTRAINFO1 = "extrainfo1";
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Every field keeps its declared default: numbers are 0 and logdate holds the shared
        /// default date, so a new record has key 0 until SetMaxnumKey runs.
        /// </summary>
        public mpixitemdatalog(): base()
        {
        }

        #endregion
        #region Internal Members

        /// <summary>
        /// mpixidlognum is the only key column; no index is declared on it, unlike
        /// mpicontactinfonum in the contact table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
                // The positions in this array are the ones the index definitions below use; for
                // example, columns[3] is logdate and columns[5] is actionnum.
                ColumnDefinition[] columns = new ColumnDefinition[10];
                // The key is generated, not an identity column, so SetMaxnumKey must run before
                // insert.
                columns[0] = new ColumnDefinition("mpixidlognum", DataType.INTEGER);
                // Property names the private backing field, here _mpixidlognum, which the mapper
                // binds to this column.
                columns[0].Property = "_mpixidlognum";
                columns[0].IsPrimary = true;
                columns[0].IsIdentity = false;
                // 919 is the only nonzero MaxNumKey in this table; every other column carries 0.
                columns[0].MaxNumKey = 919;
                columns[1] = new ColumnDefinition("mpinum", DataType.INTEGER);
                columns[1].Property = "_mpinum";
                columns[1].IsPrimary = false;
                columns[1].IsIdentity = false;
                columns[1].MaxNumKey = 0;
                columns[2] = new ColumnDefinition("itemnum", DataType.INTEGER);
                columns[2].Property = "_itemnum";
                columns[2].IsPrimary = false;
                columns[2].IsIdentity = false;
                columns[2].MaxNumKey = 0;
                columns[3] = new ColumnDefinition("logdate", DataType.DATETIME);
                columns[3].Property = "_logdate";
                columns[3].IsPrimary = false;
                columns[3].IsIdentity = false;
                columns[3].MaxNumKey = 0;
                columns[4] = new ColumnDefinition("registernum", DataType.INTEGER);
                columns[4].Property = "_registernum";
                columns[4].IsPrimary = false;
                columns[4].IsIdentity = false;
                columns[4].MaxNumKey = 0;
                columns[5] = new ColumnDefinition("actionnum", DataType.INTEGER);
                columns[5].Property = "_actionnum";
                columns[5].IsPrimary = false;
                columns[5].IsIdentity = false;
                columns[5].MaxNumKey = 0;
                columns[6] = new ColumnDefinition("subactionnum", DataType.INTEGER);
                columns[6].Property = "_subactionnum";
                columns[6].IsPrimary = false;
                columns[6].IsIdentity = false;
                columns[6].MaxNumKey = 0;
                columns[7] = new ColumnDefinition("mergempinum", DataType.INTEGER);
                columns[7].Property = "_mergempinum";
                columns[7].IsPrimary = false;
                columns[7].IsIdentity = false;
                columns[7].MaxNumKey = 0;
                columns[8] = new ColumnDefinition("usernum", DataType.INTEGER);
                columns[8].Property = "_usernum";
                columns[8].IsPrimary = false;
                columns[8].IsIdentity = false;
                columns[8].MaxNumKey = 0;
                columns[9] = new ColumnDefinition("extrainfo1", DataType.INTEGER);
                columns[9].Property = "_extrainfo1";
                columns[9].IsPrimary = false;
                columns[9].IsIdentity = false;
                columns[9].MaxNumKey = 0;

                // Both indexes refer to entries of the columns array by position, so reordering
                // that array would silently point them at other columns.
                IndexDefinition[] indices = new IndexDefinition[2];
                // mpixitemdatalog1 finds the log rows for one person and item.
                indices[0] = new IndexDefinition("mpixitemdatalog1", new ColumnDefinition[] {
                    columns[1],
                    columns[2]
                    }, DbSpace.INDEX2);

                // mpixitemdatalog2 leads with logdate, then actionnum and itemnum, so scans over a
                // date range, narrowed by action, can use it.
                indices[1] = new IndexDefinition("mpixitemdatalog2", new ColumnDefinition[] {
                    columns[3],
                    columns[5],
                    columns[2]
                    }, DbSpace.INDEX2);


                // The log table and its indexes live in DATA2 and INDEX2, apart from the other two
                // tables, so log growth stays out of their spaces.
                return new TableDefinition("mpixitemdatalog", columns, indices, DbSpace.DATA2, typeof(mpixitemdatalog), "dranerel");
        }

        /// <summary>
        /// The static initializer builds the definition once per process, and every instance shares
        /// it through GetTableDefinition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        #region Public Interface

        private static string _tableName;

        /// <summary>
        /// Returns the class name, which is the same string as the table name passed to
        /// TableDefinition. The lazy store is not locked, but any racing threads all write the same
        /// string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mpixitemdatalog).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each call returns the single shared definition; an instance never builds its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The map action binds each field by ref, so mapped reads and writes reach the backing
        /// fields directly and do not go through setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mpixidlognum, Columns.MPIXIDLOGNUM);
                objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _mergempinum, Columns.MERGEMPINUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
            });
        }

        /// <summary>
        /// dataSourceName is passed through unchanged to KeyGenerator.GenerateLegacyKey, and the
        /// method does nothing once a key is set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // As in the contact table, a nonzero key is kept, so a record saved twice does not
            // take a second number.
            if (mpixidlognum == 0)
            {
                // Trace: a new record with mpixidlognum 0 takes the generated number through the
                // property setter. A second call then finds a nonzero key and keeps that same
                // number.
                mpixidlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRIXIDLogNum);
            }
        }

        /// <summary>
        /// Always false here, as in the contact table, so SetMaxnumKey above is the key step for
        /// this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion
        #region Properties Members

        /// <summary>
        /// The key field starts at 0, which SetMaxnumKey reads as "no key drawn yet".
        /// </summary>
        private long _mpixidlognum;
        private long _mpinum;
        private long _itemnum;
        /// <summary>
        /// logdate starts at the shared default date; the caller has to set it for the row to land
        /// in the right place in the date index.
        /// </summary>
        private System.DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _registernum;
        private long _actionnum;
        private long _subactionnum;
        /// <summary>
        /// mergempinum and extrainfo1 default to 0 like every other number here, so 0 is what a row
        /// holds when they are not set.
        /// </summary>
        private long _mergempinum;
        /// <summary>
        /// usernum also defaults to 0 when it is not set.
        /// </summary>
        private long _usernum;
        private long _extrainfo1;

        public long mpixidlognum
        {
            get
            {
                return _mpixidlognum;
            }
            set
            {
                // setFieldIfDifferent gets the column name so that writing the value already held
                // can be told apart from a real change; every setter below follows the same
                // pattern.
                setFieldIfDifferent(ref _mpixidlognum, value, "mpixidlognum");
            }
        }

        public long mpinum
        {
            get
            {
                return _mpinum;
            }
            set
            {
                // mpinum leads the mpixitemdatalog1 index, so rows for one person can be found by
                // this value alone or together with itemnum.
                setFieldIfDifferent(ref _mpinum, value, "mpinum");
            }
        }

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                // itemnum appears in both indexes, second in mpixitemdatalog1 and last in
                // mpixitemdatalog2.
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// logdate leads the mpixitemdatalog2 index, so its value decides where the row sits in
        /// date-range scans.
        /// </summary>
        public System.DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                // Writing the shared default date back onto a field that already holds it counts
                // as no change under setFieldIfDifferent.
                setFieldIfDifferent(ref _logdate, value, "logdate");
            }
        }

        public long registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                // Like the other plain numbers, registernum is stored as 0 when it is left unset.
                setFieldIfDifferent(ref _registernum, value, "registernum");
            }
        }

        public long actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                // actionnum is the second column of mpixitemdatalog2, so it narrows date scans
                // only after logdate.
                setFieldIfDifferent(ref _actionnum, value, "actionnum");
            }
        }

        public long subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                // subactionnum is in neither index, so filtering on it alone has no index to use.
                setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
            }
        }

        public long mergempinum
        {
            get
            {
                return _mergempinum;
            }
            set
            {
                // Setting mergempinum back to 0 restores the value an unset row holds.
                setFieldIfDifferent(ref _mergempinum, value, "mergempinum");
            }
        }

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        public long extrainfo1
        {
            get
            {
                return _extrainfo1;
            }
            set
            {
                // extrainfo1 is the last column in both the definitions and All; a column added
                // after it must extend both lists.
                setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");
            }
        }

        #endregion
    }
}
