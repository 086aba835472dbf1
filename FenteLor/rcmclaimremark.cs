/*
 * Maps one row of the rcmclaimremark table to eleven fields: integer links and priorities, two
 * ten-character codes, two currency amounts and a nullamounts integer. Unlike the two status
 * tables, this one has a primary key, rcmclaimrmknum. That key is marked in initTableDef with a
 * nonzero MaxNumKey and backed by a unique index. SetMaxnumKey fills the key from KeyGenerator
 * only while it is still 0. As in the other classes, one TableDefinition backs Columns and
 * GetTableDefinition, setters go through setFieldIfDifferent, and InitializeColumns binds each
 * field by reference. The table and its indexes live in DbSpace.Temp, while rcmclaimpostingstatus
 * and rcmclaimrmkvalstatus use DbSpace.Document.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;

using FenteLor;

namespace FenteLor
{
    [Serializable]
    public sealed class rcmclaimremark : DataObject 
{
        /// <summary>
        /// Column handles created against _tableDef, which the outer type's static initializer sets
        /// before any of these fields is read. REMARKCODE and POSTEDRMKCODE are CharColumn and the
        /// two amounts are CurrencyColumn, matching the DataType each gets in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMCLAIMRMKNUM = DatabaseColumn.Create<IntegerColumn>("rcmclaimrmknum", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>("rcmeobchecknum", _tableDef);
            public static readonly IntegerColumn RCMCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("rcmclaimnum", _tableDef);
            public static readonly CharColumn REMARKCODE = DatabaseColumn.Create<CharColumn>("remarkcode", _tableDef);
            public static readonly IntegerColumn RMKARCHIVEPRIORITY = DatabaseColumn.Create<IntegerColumn>("rmkarchivepriority", _tableDef);
            public static readonly IntegerColumn RMKPOSTINGPRIORITY = DatabaseColumn.Create<IntegerColumn>("rmkpostingpriority", _tableDef);
            public static readonly CurrencyColumn RMKAMOUNT = DatabaseColumn.Create<CurrencyColumn>("rmkamount", _tableDef);
            public static readonly CharColumn POSTEDRMKCODE = DatabaseColumn.Create<CharColumn>("postedrmkcode", _tableDef);
            public static readonly CurrencyColumn POSTEDRMKAMOUNT = DatabaseColumn.Create<CurrencyColumn>("postedrmkamount", _tableDef);
            public static readonly IntegerColumn NULLAMOUNTS = DatabaseColumn.Create<IntegerColumn>("nullamounts", _tableDef);

            /// <summary>
            /// Order matches the ColumnDefinition array passed to TableDefinition, with the key
            /// column first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                RCMCLAIMRMKNUM,
                BATCHNUM,
                RCMEOBCHECKNUM,
                RCMCLAIMNUM,
                REMARKCODE,
                RMKARCHIVEPRIORITY,
                RMKPOSTINGPRIORITY,
                RMKAMOUNT,
                POSTEDRMKCODE,
                POSTEDRMKAMOUNT,
                NULLAMOUNTS
            });
        }
        /// <summary>
        /// String constants equal to the names used in Columns, the setters and initTableDef. They
        /// are not derived from those, so a renamed column has to be changed in each place.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMCLAIMRMKNUM = "rcmclaimrmknum";
            public const string BATCHNUM = "batchnum";
            public const string RCMEOBCHECKNUM = "rcmeobchecknum";
            public const string RCMCLAIMNUM = "rcmclaimnum";
            public const string REMARKCODE = "remarkcode";
            public const string RMKARCHIVEPRIORITY = "rmkarchivepriority";
            public const string RMKPOSTINGPRIORITY = "rmkpostingpriority";
            public const string RMKAMOUNT = "rmkamount";
            public const string POSTEDRMKCODE = "postedrmkcode";
            public const string POSTEDRMKAMOUNT = "postedrmkamount";
            public const string NULLAMOUNTS = "nullamounts";
        }

        #region Private Variables
        /// <summary>
        /// Primary key value. 0 means not yet assigned, which is the only state in which
        /// SetMaxnumKey replaces it.
        /// </summary>
        private long _rcmclaimrmknum;
        private long _batchnum;
        private long _rcmeobchecknum;
        private long _rcmclaimnum;
        /// <summary>
        /// String fields start at the shared default string rather than null, so a new object whose
        /// remarkcode is never set still carries that value.
        /// </summary>
        private string _remarkcode = Common.Default.ONBASE_DEFAULT_STRING;
        private long _rmkarchivepriority;
        private long _rmkpostingpriority;
        /// <summary>
        /// Amounts are decimal to match the Currency data type of their columns in initTableDef.
        /// </summary>
        private decimal _rmkamount;
        /// <summary>
        /// Starts at the same default as _remarkcode. The posted code is kept beside the original
        /// code, and each is limited to 10 characters by its column definition.
        /// </summary>
        private string _postedrmkcode = Common.Default.ONBASE_DEFAULT_STRING;
        private decimal _postedrmkamount;
        private long _nullamounts;
        private static string _tableName;

        #endregion

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #region Public Properties
        public long rcmclaimrmknum
        {
            get
            {
                return _rcmclaimrmknum;
            }
            set
            {
                // Goes through setFieldIfDifferent like every other setter, so a key assigned by
                // SetMaxnumKey takes the same path as any other column change.
                setFieldIfDifferent(ref _rcmclaimrmknum, value, "rcmclaimrmknum");
            }
        }
        public long batchnum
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
        public long rcmeobchecknum
        {
            get
            {
                return _rcmeobchecknum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmeobchecknum, value, "rcmeobchecknum");
            }
        }
        public long rcmclaimnum
        {
            get
            {
                return _rcmclaimnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmclaimnum, value, "rcmclaimnum");
            }
        }
        public string remarkcode
        {
            get
            {
                return _remarkcode;
            }
            set
            {
                // The value is passed as is. The 10-character limit is declared on the column in
                // initTableDef and is not checked here.
                setFieldIfDifferent(ref _remarkcode, value, "remarkcode");

            }
        }
        public long rmkarchivepriority
        {
            get
            {
                return _rmkarchivepriority;
            }
            set
            {
                setFieldIfDifferent(ref _rmkarchivepriority, value, "rmkarchivepriority");
            }
        }
        public long rmkpostingpriority
        {
            get
            {
                return _rmkpostingpriority;
            }
            set
            {
                setFieldIfDifferent(ref _rmkpostingpriority, value, "rmkpostingpriority");
            }
        }
        public decimal rmkamount
        {
            get
            {
                return _rmkamount;
            }
            set
            {
                setFieldIfDifferent(ref _rmkamount, value, "rmkamount");
            }
        }
        public string postedrmkcode
        {
            get
            {
                return _postedrmkcode;
            }
            set
            {
                setFieldIfDifferent(ref _postedrmkcode, value, "postedrmkcode");

            }
        }
        public decimal postedrmkamount
        {
            get
            {
                return _postedrmkamount;
            }
            set
            {
                setFieldIfDifferent(ref _postedrmkamount, value, "postedrmkamount");
            }
        }
        public long nullamounts
        {
            get
            {
                return _nullamounts;
            }
            set
            {
                setFieldIfDifferent(ref _nullamounts, value, "nullamounts");
            }
        }
        #endregion

        #region Public Constructors
        public rcmclaimremark() : base()
        {
        }
        #endregion
        /// <summary>
        /// Lazily caches the CLR type name, the same text as the table name given to
        /// TableDefinition. Concurrent first calls compute the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmclaimremark).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds all eleven fields by reference to their Columns entries, in the same order as All.
        /// The key column is mapped like the rest, with no special handling here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmclaimrmknum, rcmclaimremark.Columns.RCMCLAIMRMKNUM);
                objectMapper.MapColumn(ref _batchnum, rcmclaimremark.Columns.BATCHNUM);
                objectMapper.MapColumn(ref _rcmeobchecknum, rcmclaimremark.Columns.RCMEOBCHECKNUM);
                objectMapper.MapColumn(ref _rcmclaimnum, rcmclaimremark.Columns.RCMCLAIMNUM);
                objectMapper.MapColumn(ref _remarkcode, rcmclaimremark.Columns.REMARKCODE);
                objectMapper.MapColumn(ref _rmkarchivepriority, rcmclaimremark.Columns.RMKARCHIVEPRIORITY);
                objectMapper.MapColumn(ref _rmkpostingpriority, rcmclaimremark.Columns.RMKPOSTINGPRIORITY);
                objectMapper.MapColumn(ref _rmkamount, rcmclaimremark.Columns.RMKAMOUNT);
                objectMapper.MapColumn(ref _postedrmkcode, rcmclaimremark.Columns.POSTEDRMKCODE);
                objectMapper.MapColumn(ref _postedrmkamount, rcmclaimremark.Columns.POSTEDRMKAMOUNT);
                objectMapper.MapColumn(ref _nullamounts, rcmclaimremark.Columns.NULLAMOUNTS);
            });
        }

        /// <summary>
        /// Generates a key only when rcmclaimrmknum is 0, so calling this twice, or on a row that
        /// already has a key, keeps the existing value. Example: a new object holds 0 and receives
        /// whatever GenerateLegacyKey returns for this data source and the claim remark legacy key.
        /// An object whose key is 42 stays at 42.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (rcmclaimrmknum == 0) { rcmclaimrmknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementClaimRemarkNum); };
            
        }

        /// <summary>
        /// Returns false, as in the other two tables, even though this table does get its key
        /// through SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds eleven column definitions. Only rcmclaimrmknumColumn is primary, and it is the
        /// only one with a nonzero MaxNumKey; the rest use 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var rcmclaimrmknumColumn = new ColumnDefinition("rcmclaimrmknum", DataType.Int);
            rcmclaimrmknumColumn.Property = "_rcmclaimrmknum";
            rcmclaimrmknumColumn.IsPrimary = true;
            rcmclaimrmknumColumn.IsIdentity = false;
            rcmclaimrmknumColumn.MaxNumKey = 1020;
            var batchnumColumn = new ColumnDefinition("batchnum", DataType.Int);
            batchnumColumn.Property = "_batchnum";
            batchnumColumn.IsPrimary = false;
            batchnumColumn.IsIdentity = false;
            batchnumColumn.MaxNumKey = 0;
            var rcmeobchecknumColumn = new ColumnDefinition("rcmeobchecknum", DataType.Int);
            rcmeobchecknumColumn.Property = "_rcmeobchecknum";
            rcmeobchecknumColumn.IsPrimary = false;
            rcmeobchecknumColumn.IsIdentity = false;
            rcmeobchecknumColumn.MaxNumKey = 0;
            var rcmclaimnumColumn = new ColumnDefinition("rcmclaimnum", DataType.Int);
            rcmclaimnumColumn.Property = "_rcmclaimnum";
            rcmclaimnumColumn.IsPrimary = false;
            rcmclaimnumColumn.IsIdentity = false;
            rcmclaimnumColumn.MaxNumKey = 0;
            // Char columns take a length: 10 here and for postedrmkcode, so a remark code longer
            // than ten characters does not fit the column.
            var remarkcodeColumn = new ColumnDefinition("remarkcode", DataType.Char, 10);
            remarkcodeColumn.Property = "_remarkcode";
            remarkcodeColumn.IsPrimary = false;
            remarkcodeColumn.IsIdentity = false;
            remarkcodeColumn.MaxNumKey = 0;
            // The local variable is named rmkarchiveprityColumn, but the column name and Property
            // string both spell rmkarchivepriority in full, matching the field and the Columns
            // entry.
            var rmkarchiveprityColumn = new ColumnDefinition("rmkarchivepriority", DataType.Int);
            rmkarchiveprityColumn.Property = "_rmkarchivepriority";
            rmkarchiveprityColumn.IsPrimary = false;
            rmkarchiveprityColumn.IsIdentity = false;
            rmkarchiveprityColumn.MaxNumKey = 0;
            var rmkpostingpriorityColumn = new ColumnDefinition("rmkpostingpriority", DataType.Int);
            rmkpostingpriorityColumn.Property = "_rmkpostingpriority";
            rmkpostingpriorityColumn.IsPrimary = false;
            rmkpostingpriorityColumn.IsIdentity = false;
            rmkpostingpriorityColumn.MaxNumKey = 0;
            // Currency column, paired with the decimal _rmkamount field and the CurrencyColumn
            // handle.
            var rmkamountColumn = new ColumnDefinition("rmkamount", DataType.Currency);
            rmkamountColumn.Property = "_rmkamount";
            rmkamountColumn.IsPrimary = false;
            rmkamountColumn.IsIdentity = false;
            rmkamountColumn.MaxNumKey = 0;
            var postedrmkcodeColumn = new ColumnDefinition("postedrmkcode", DataType.Char, 10);
            postedrmkcodeColumn.Property = "_postedrmkcode";
            postedrmkcodeColumn.IsPrimary = false;
            postedrmkcodeColumn.IsIdentity = false;
            postedrmkcodeColumn.MaxNumKey = 0;
            var postedrmkamountColumn = new ColumnDefinition("postedrmkamount", DataType.Currency);
            postedrmkamountColumn.Property = "_postedrmkamount";
            postedrmkamountColumn.IsPrimary = false;
            postedrmkamountColumn.IsIdentity = false;
            postedrmkamountColumn.MaxNumKey = 0;
            // An Int column like the two priorities. This class only stores and maps it, with no
            // logic of its own around the value.
            var nullamountsColumn = new ColumnDefinition("nullamounts", DataType.Int);
            nullamountsColumn.Property = "_nullamounts";
            nullamountsColumn.IsPrimary = false;
            nullamountsColumn.IsIdentity = false;
            nullamountsColumn.MaxNumKey = 0;
            // The index on rcmclaimrmknum is the only one declared unique, matching its role as
            // primary key. batchnum, rcmclaimnum and remarkcode get plain single-column indexes,
            // and rcmeobchecknum gets none.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("rcmclaimremark1",
                    new ColumnDefinition[] { rcmclaimrmknumColumn }, DbSpace.Temp){IsUnique = true},
                new IndexDefinition("rcmclaimremark2",
                    new ColumnDefinition[] { batchnumColumn }, DbSpace.Temp),
                new IndexDefinition("rcmclaimremark3",
                    new ColumnDefinition[] { rcmclaimnumColumn }, DbSpace.Temp),
                new IndexDefinition("rcmclaimremark4",
                    new ColumnDefinition[] { remarkcodeColumn }, DbSpace.Temp),
            };
            // The table and all four indexes are placed in DbSpace.Temp, and the column array
            // order is the order All uses.
            return new TableDefinition("rcmclaimremark",
                new ColumnDefinition[] { rcmclaimrmknumColumn,batchnumColumn,rcmeobchecknumColumn,rcmclaimnumColumn,remarkcodeColumn,rmkarchiveprityColumn,rmkpostingpriorityColumn,rmkamountColumn,postedrmkcodeColumn,postedrmkamountColumn,nullamountsColumn},
                indexes, DbSpace.Temp, typeof(rcmclaimremark), "dranerel");
        }
        
    }
}
