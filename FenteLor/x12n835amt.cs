/*
 * Maps one row of an amount table onto the DataObject base. Each row holds the batchnum, st835num,
 * clp835num and svc835num numbers that place it, a loop id, segment and set positions, a
 * three-character qualifier code and a currency amount. A static definition from initTableDef
 * lists nine columns and four single-column indexes. The nested Columns objects are created
 * against that definition, and InitializeColumns binds each private field to its column. Setters
 * go through setFieldIfDifferent with the column name rather than writing the field directly.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class x12n835amt : DataObject
    {
        [NonSerialized]
        static private TableDefinition _tableDef = initTableDef();

        private Int64 _batchnum;
        private Int64 _st835num;
        private Int64 _clp835num;
        private Int64 _svc835num;
        /// <summary>
        /// String fields start at the shared default string rather than null, while the integer and
        /// decimal fields start at zero.
        /// </summary>
        private String _loopid = Common.Default.ONBASE_DEFAULT_STRING;
        private Int64 _segposition;
        private Int64 _setposition;
        private String _amt01amountqcode = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Held as Decimal and mapped to a Currency column, so the amount never passes through
        /// binary floating point in this class.
        /// </summary>
        private Decimal _amt02suppamt;

        #region OnBase Data Layer Section

        public static class Columns
        {
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
            public static readonly IntegerColumn CLP835NUM = DatabaseColumn.Create<IntegerColumn>("clp835num", _tableDef);
            public static readonly IntegerColumn SVC835NUM = DatabaseColumn.Create<IntegerColumn>("svc835num", _tableDef);
            /// <summary>
            /// LOOPID and AMT01AMOUNTQCODE are CharColumn objects that match the Char columns of
            /// width 5 and 3 declared in initTableDef.
            /// </summary>
            public static readonly CharColumn LOOPID = DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
            public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
            public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
            public static readonly CharColumn AMT01AMOUNTQCODE = DatabaseColumn.Create<CharColumn>("amt01amountqcode", _tableDef);
            public static readonly CurrencyColumn AMT02SUPPAMT = DatabaseColumn.Create<CurrencyColumn>("amt02suppamt", _tableDef);

            /// <summary>
            /// Lists all nine columns in definition order. A column added to the table must also be
            /// added here, to ColumnNames, to InitializeColumns and to initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM, ST835NUM, CLP835NUM, SVC835NUM, LOOPID, SEGPOSITION, SETPOSITION, AMT01AMOUNTQCODE, AMT02SUPPAMT });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Plain constants for places that need a compile-time string. They must match the
            /// names passed to Columns and initTableDef.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string CLP835NUM = "clp835num";
            public const string SVC835NUM = "svc835num";
            public const string LOOPID = "loopid";
            public const string SEGPOSITION = "segposition";
            public const string SETPOSITION = "setposition";
            public const string AMT01AMOUNTQCODE = "amt01amountqcode";
            public const string AMT02SUPPAMT = "amt02suppamt";
        }


        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
 
        public Int64 batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                setFieldIfDifferent(ref _batchnum, value, "batchnum");
            }
        }

        public Int64 st835num
        {
            get
            {
                return _st835num;
            }
            set
            {
                setFieldIfDifferent(ref _st835num, value, "st835num");
            }
        }

        public Int64 clp835num
        {
            get
            {
                return _clp835num;
            }
            set
            {
                setFieldIfDifferent(ref _clp835num, value, "clp835num");
            }
        }

        public Int64 svc835num
        {
            get
            {
                return _svc835num;
            }
            set
            {
                setFieldIfDifferent(ref _svc835num, value, "svc835num");
            }
        }

        public String loopid
        {
            get
            {
                return _loopid;
            }
            set
            {
                // No length check happens here, although the column definition gives loopid a
                // width of 5.
                setFieldIfDifferent(ref _loopid, value, "loopid");
            }
        }

        public Int64 segposition
        {
            get
            {
                return _segposition;
            }
            set
            {
                setFieldIfDifferent(ref _segposition, value, "segposition");
            }
        }

        public Int64 setposition
        {
            get
            {
                return _setposition;
            }
            set
            {
                setFieldIfDifferent(ref _setposition, value, "setposition");
            }
        }

        public String amt01amountqcode
        {
            get
            {
                return _amt01amountqcode;
            }
            set
            {
                // The matching column is three characters wide.
                setFieldIfDifferent(ref _amt01amountqcode, value, "amt01amountqcode");
            }
        }

        public Decimal amt02suppamt
        {
            get
            {
                return _amt02suppamt;
            }
            set
            {
                setFieldIfDifferent(ref _amt02suppamt, value, "amt02suppamt");
            }
        }

        private static String _tableName;
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Filled lazily from the type name, which matches the table name given in
                    // initTableDef. A race between threads only stores the same string twice.
                    _tableName = typeof(x12n835amt).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Each field is passed by ref, which gives the mapper access to the field itself
                // rather than a copy of its value. The order follows the definition array.
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
                objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
                objectMapper.MapColumn(ref _svc835num, Columns.SVC835NUM);
                objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
                objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
                objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
                objectMapper.MapColumn(ref _amt01amountqcode, Columns.AMT01AMOUNTQCODE);
                objectMapper.MapColumn(ref _amt02suppamt, Columns.AMT02SUPPAMT);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // No maxnum keys in table definition. - No more to do.
        }

        /// <summary>
        /// Paired with the empty SetMaxnumKey: every column in initTableDef has MaxNumKey 0, and
        /// none is primary or identity.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns filled in below. The index
            // definitions take entries by position, so reordering this array changes which columns
            // are indexed.
            ColumnDefinition[] columnsList = new ColumnDefinition[9];
            columnsList[0] = new ColumnDefinition("batchnum", DataType.Integer)
            {
                Property = "_batchnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            columnsList[1] = new ColumnDefinition("st835num", DataType.Integer)
            {
                Property = "_st835num",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            columnsList[2] = new ColumnDefinition("clp835num", DataType.Integer)
            {
                Property = "_clp835num",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            columnsList[3] = new ColumnDefinition("svc835num", DataType.Integer)
            {
                Property = "_svc835num",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            // Char columns carry an explicit width as the third argument: 5 here and 3 for
            // amt01amountqcode.
            columnsList[4] = new ColumnDefinition("loopid", DataType.Char, 5L)
            {
                Property = "_loopid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            columnsList[5] = new ColumnDefinition("segposition", DataType.Integer)
            {
                Property = "_segposition",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            columnsList[6] = new ColumnDefinition("setposition", DataType.Integer)
            {
                Property = "_setposition",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            columnsList[7] = new ColumnDefinition("amt01amountqcode", DataType.Char, 3L)
            {
                Property = "_amt01amountqcode",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            // Mapped from the Decimal field. Unlike the Char columns, no width is given.
            columnsList[8] = new ColumnDefinition("amt02suppamt", DataType.Currency)
            {
                Property = "_amt02suppamt",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            // Creates four single-column indexes: x12n835amt1 on st835num (position 1),
            // x12n835amt2 on clp835num (2), x12n835amt3 on svc835num (3) and x12n835amt4 on
            // batchnum (0). None of them covers loopid, the positions or the amount.
            IndexDefinition[] indexesList = new IndexDefinition[4];
            indexesList[0] = new IndexDefinition("x12n835amt1", new ColumnDefinition[] { columnsList[1] }, DbSpace.System);

            indexesList[1] = new IndexDefinition("x12n835amt2", new ColumnDefinition[] { columnsList[2] }, DbSpace.System);

            indexesList[2] = new IndexDefinition("x12n835amt3", new ColumnDefinition[] { columnsList[3] }, DbSpace.System);

            indexesList[3] = new IndexDefinition("x12n835amt4", new ColumnDefinition[] { columnsList[0] }, DbSpace.System);

            // Unlike the worklist link table, both this table and its indexes are placed in the
            // System space. The owner is "dranerel".
            return new TableDefinition("x12n835amt", columnsList, indexesList, DbSpace.System, typeof(x12n835amt), "dranerel");
        }

        public x12n835amt()
        {
        }
    }

}
