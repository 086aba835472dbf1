/*
 * Maps one row of the ecpurchasesubshistory table onto a serializable DataObject with eleven
 * columns. Ten are integer columns held as long, and itemamount is a currency column held as
 * decimal. initTableDef builds a single static TableDefinition describing the columns, one unique
 * index and the table space. The Columns handles, GetTableDefinition and the mapping in
 * InitializeColumns all refer to that one definition. Property setters route every write through
 * the base class. SetMaxnumKey generates nothing, so ecpurchasenum and every other column keep
 * whatever value was set on the object.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
    /// @cond doNotDocumentBelow
    [Serializable]
    public sealed class ecpurchasesubshistory : DataObject
    {
        #region Columns Class

        /// <summary>
        /// Typed column handles, each created against _tableDef by its column name. Reading any of
        /// them runs the outer class's static initializer first, so the definition exists before
        /// the handles are built. All lists the eleven handles in the same order as columnArray in
        /// initTableDef and as the map action in InitializeColumns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ecpurchasenum column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECPURCHASENUM = DatabaseColumn.Create<IntegerColumn>("ecpurchasenum", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the seqnum column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// A <see cref="CurrencyColumn" /> that represents the itemamount column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly CurrencyColumn ITEMAMOUNT = DatabaseColumn.Create<CurrencyColumn>("itemamount", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ecchargetype column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECCHARGETYPE = DatabaseColumn.Create<IntegerColumn>("ecchargetype", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ecsubsitemtype column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECSUBSITEMTYPE = DatabaseColumn.Create<IntegerColumn>("ecsubsitemtype", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ecsubstypenum column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECSUBSTYPENUM = DatabaseColumn.Create<IntegerColumn>("ecsubstypenum", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ecaccountnum column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("ecaccountnum", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ectokencount column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECTOKENCOUNT = DatabaseColumn.Create<IntegerColumn>("ectokencount", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the durationtype column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn DURATIONTYPE = DatabaseColumn.Create<IntegerColumn>("durationtype", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the duration column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn DURATION = DatabaseColumn.Create<IntegerColumn>("duration", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ecsubsnum column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECSUBSNUM = DatabaseColumn.Create<IntegerColumn>("ecsubsnum", _tableDef);

            /// <summary>
            /// A <see cref="AllColumns" /> that represents all the columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECPURCHASENUM, SEQNUM, ITEMAMOUNT, ECCHARGETYPE, ECSUBSITEMTYPE, ECSUBSTYPENUM, ECACCOUNTNUM, ECTOKENCOUNT, DURATIONTYPE, DURATION, ECSUBSNUM });
        }

        #endregion //Columns Class

        #region ColumnNames Class

        /// <summary>
        /// Column names as compile-time constants for places that need a plain string. Each repeats
        /// the text passed to DatabaseColumn.Create in Columns and to ColumnDefinition in
        /// initTableDef, and nothing in this class checks that they agree.
        /// </summary>
        public static class ColumnNames
        {
            public const string ECPURCHASENUM = "ecpurchasenum";
            public const string SEQNUM = "seqnum";
            public const string ITEMAMOUNT = "itemamount";
            public const string ECCHARGETYPE = "ecchargetype";
            public const string ECSUBSITEMTYPE = "ecsubsitemtype";
            public const string ECSUBSTYPENUM = "ecsubstypenum";
            public const string ECACCOUNTNUM = "ecaccountnum";
            public const string ECTOKENCOUNT = "ectokencount";
            public const string DURATIONTYPE = "durationtype";
            public const string DURATION = "duration";
            public const string ECSUBSNUM = "ecsubsnum";
        }

        #endregion //ColumnNames Class

        /// <summary>
        /// Returns the shared static definition instead of building a new one, so every instance
        /// reports the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Fields

        /// <summary>
        /// Built once when the type is first initialized and shared by all instances. Being static,
        /// it is not part of any instance's serialized state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each backing field is bound by ref to its column in InitializeColumns and named by
        /// string in initTableDef, so renaming one means editing both places.
        /// </summary>
        private long _ecpurchasenum;
        private long _seqnum;
        /// <summary>
        /// The only decimal field, paired with the CurrencyColumn ITEMAMOUNT and DataType.Currency;
        /// every other field here is long.
        /// </summary>
        private decimal _itemamount;
        private long _ecchargetype;
        private long _ecsubsitemtype;
        private long _ecsubstypenum;
        private long _ecaccountnum;
        private long _ectokencount;
        private long _durationtype;
        private long _duration;
        private long _ecsubsnum;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// Each property reads its field directly but writes through the base class's
        /// setFieldIfDifferent rather than assigning, passing the column name as a string with the
        /// same text as in ColumnNames.
        /// </summary>
        public long ecpurchasenum
        {
            get
            {
                return _ecpurchasenum;
            }
            set
            {
                setFieldIfDifferent(ref _ecpurchasenum, value, "ecpurchasenum");
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }

        public decimal itemamount
        {
            get
            {
                return _itemamount;
            }
            set
            {
                setFieldIfDifferent(ref _itemamount, value, "itemamount");
            }
        }

        public long ecchargetype
        {
            get
            {
                return _ecchargetype;
            }
            set
            {
                setFieldIfDifferent(ref _ecchargetype, value, "ecchargetype");
            }
        }

        public long ecsubsitemtype
        {
            get
            {
                return _ecsubsitemtype;
            }
            set
            {
                setFieldIfDifferent(ref _ecsubsitemtype, value, "ecsubsitemtype");
            }
        }

        public long ecsubstypenum
        {
            get
            {
                return _ecsubstypenum;
            }
            set
            {
                setFieldIfDifferent(ref _ecsubstypenum, value, "ecsubstypenum");
            }
        }

        public long ecaccountnum
        {
            get
            {
                return _ecaccountnum;
            }
            set
            {
                setFieldIfDifferent(ref _ecaccountnum, value, "ecaccountnum");
            }
        }

        public long ectokencount
        {
            get
            {
                return _ectokencount;
            }
            set
            {
                setFieldIfDifferent(ref _ectokencount, value, "ectokencount");
            }
        }

        public long durationtype
        {
            get
            {
                return _durationtype;
            }
            set
            {
                setFieldIfDifferent(ref _durationtype, value, "durationtype");
            }
        }

        public long duration
        {
            get
            {
                return _duration;
            }
            set
            {
                setFieldIfDifferent(ref _duration, value, "duration");
            }
        }

        public long ecsubsnum
        {
            get
            {
                return _ecsubsnum;
            }
            set
            {
                setFieldIfDifferent(ref _ecsubsnum, value, "ecsubsnum");
            }
        }
        #endregion //Properties

        #region Static Properties

        /// <summary>
        /// Has no initializer, so it reads null until the TableName getter first runs. This lets
        /// initTableDef call TableName during static initialization without depending on the order
        /// of the static fields.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // The table name is the class name itself, so renaming the class renames the
                    // table this definition points to. If two threads reach this at once, both
                    // store the same string.
                    _tableName = typeof(ecpurchasesubshistory).Name;
                }

                return _tableName;
            }
        }
        #endregion //Static Properties

        /// <summary>
        /// Registers one map action that binds each backing field by ref to its column handle, in
        /// the same order as Columns.All. Adding a column here means adding a field, a property, a
        /// Columns entry, a ColumnNames constant, a ColumnDefinition and a line in this action.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ecpurchasenum, Columns.ECPURCHASENUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _itemamount, Columns.ITEMAMOUNT);
                objectMapper.MapColumn(ref _ecchargetype, Columns.ECCHARGETYPE);
                objectMapper.MapColumn(ref _ecsubsitemtype, Columns.ECSUBSITEMTYPE);
                objectMapper.MapColumn(ref _ecsubstypenum, Columns.ECSUBSTYPENUM);
                objectMapper.MapColumn(ref _ecaccountnum, Columns.ECACCOUNTNUM);
                objectMapper.MapColumn(ref _ectokencount, Columns.ECTOKENCOUNT);
                objectMapper.MapColumn(ref _durationtype, Columns.DURATIONTYPE);
                objectMapper.MapColumn(ref _duration, Columns.DURATION);
                objectMapper.MapColumn(ref _ecsubsnum, Columns.ECSUBSNUM);
            });
        }

        /// <summary>
        /// Left empty, so no key is generated for this table. ecpurchasenum and seqnum keep
        /// whatever values were set on the object. Compare ecrestriction, which fills its key when
        /// it is zero.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Returns false for every instance of this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get 
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the definition once, from the static initializer of _tableDef. It combines eleven
        /// columns, one index, the table space and this class's type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Every column is declared with IsPrimary and IsIdentity false and MaxNumKey 0.
            // Property holds the backing field's name as a plain string, so renaming a field needs
            // this text changed too; the compiler will not catch a mismatch.
            ColumnDefinition[] columnArray = new ColumnDefinition[]
            {
                new ColumnDefinition("ecpurchasenum", DataType.Integer) { Property = "_ecpurchasenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemamount", DataType.Currency) { Property = "_itemamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ecchargetype", DataType.Integer) { Property = "_ecchargetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ecsubsitemtype", DataType.Integer) { Property = "_ecsubsitemtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ecsubstypenum", DataType.Integer) { Property = "_ecsubstypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ecaccountnum", DataType.Integer) { Property = "_ecaccountnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ectokencount", DataType.Integer) { Property = "_ectokencount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("durationtype", DataType.Integer) { Property = "_durationtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("duration", DataType.Integer) { Property = "_duration", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ecsubsnum", DataType.Integer) { Property = "_ecsubsnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // A unique index over columnArray[0], which is ecpurchasenum. The index selects its
            // column by position, so reordering columnArray changes which column is indexed.
            IndexDefinition[] indexArray = new IndexDefinition[]
            {
                new IndexDefinition("ecpurchasesubshistory1", new ColumnDefinition[] { columnArray[0] }, DbSpace.TableData) { IsUnique = true }
            };

            // Uses TableName, so the table is named after the class. Both the table and its index
            // are placed in DbSpace.TableData, whereas the restriction tables use
            // DbSpace.TableNames.
            TableDefinition tableDefinition = new TableDefinition(TableName, columnArray, indexArray, DbSpace.TableData, typeof(ecpurchasesubshistory), "dranerel");

            return tableDefinition;
        }
    }

    /// @endcond
}
