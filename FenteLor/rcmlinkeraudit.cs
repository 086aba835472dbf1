/*
 * Maps one row of the rcmlinkeraudit table to an object. Thirteen private fields hold the row,
 * public properties read them and route writes through setFieldIfDifferent, and InitializeColumns
 * hands the same fields by reference to the framework's mapper. The table layout is built once in
 * initTableDef and kept in a static field. GetTableDefinition returns that field for every
 * instance, and the nested Columns class reads it to create its typed column objects. Before an
 * insert, SetMaxnumKey fills the primary key from a legacy key generator while it is still zero.
 * Each column name appears as a literal in ColumnNames, Columns, the property setters and
 * initTableDef, and these copies must agree.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;

namespace FenteLor
{
    [Serializable]
    public sealed partial class rcmlinkeraudit : DataObject
    {
        #region PRIVATES
        /// <summary>
        /// Primary key value. It stays 0 until a caller or SetMaxnumKey assigns one, and 0 is the
        /// value SetMaxnumKey treats as needing a generated key.
        /// </summary>
        private long _rcmlinkerauditnum;
        /// <summary>
        /// The long fields map to Integer columns. Of these, only batchnum, rcmclaimnum and
        /// rcmtransactiontype get secondary indexes in initTableDef, and rcmdetailnum has none.
        /// </summary>
        private long _batchnum;
        private long _rcmclaimnum;
        private long _rcmdetailnum;
        private long _rcmtransactiontype;
        /// <summary>
        /// Each string field maps to a Char column whose width is declared in initTableDef: code
        /// 16, description 30, linker version 20, updated value 80, host batch number 20 and plan
        /// 10.
        /// </summary>
        private string _rcmtransactioncode;
        private DateTime _rcmtransactiondate;
        /// <summary>
        /// Stored in a Currency column. The constructor does not set it, so a new object starts at
        /// 0.
        /// </summary>
        private decimal _rcmtransactionamount;
        private string _rcmtransactiondesc;
        private string _rcmlinkerversion;
        private string _rcmupdatedvalue;
        private string _rcmhostbatchnumber;
        private string _rcmtransactionplan;

        /// <summary>
        /// Built once when the type is initialised and shared by every instance and by the nested
        /// Columns class. The runtime runs this initialiser before any static field of the class is
        /// read, so the Columns initialisers see a non-null definition.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region constructor

        /// <summary>
        /// This constructor sets the fields to their default values. All Non-Nullable 
        /// fields will be non-null.
        /// </summary>
        public rcmlinkeraudit() : base ()
        {
            // Only the string and DateTime fields get framework defaults here. The long and
            // decimal fields keep the language default of 0, which for the key means SetMaxnumKey
            // will generate one later.
            _rcmtransactioncode = Common.Default.ONBASE_DEFAULT_STRING;
            _rcmtransactiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
            _rcmtransactiondesc = Common.Default.ONBASE_DEFAULT_STRING;
            _rcmlinkerversion = Common.Default.ONBASE_DEFAULT_STRING;
            _rcmupdatedvalue = Common.Default.ONBASE_DEFAULT_STRING;
            _rcmhostbatchnumber = Common.Default.ONBASE_DEFAULT_STRING;
            _rcmtransactionplan = Common.Default.ONBASE_DEFAULT_STRING;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the single shared static definition, so every instance reports the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        public long rcmlinkerauditnum
        {
            get { return _rcmlinkerauditnum; }
            // Every setter passes its column name as a literal. Each literal must match the
            // ColumnNames constant and the name used in initTableDef.
            set { setFieldIfDifferent(ref _rcmlinkerauditnum, value, "rcmlinkerauditnum"); }
        }

        public long batchnum
        {
            get { return _batchnum; }
            set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
        }

        public long rcmclaimnum
        {
            get { return _rcmclaimnum; }
            set { setFieldIfDifferent(ref _rcmclaimnum, value, "rcmclaimnum"); }
        }

        public long rcmdetailnum
        {
            get { return _rcmdetailnum; }
            set { setFieldIfDifferent(ref _rcmdetailnum, value, "rcmdetailnum"); }
        }

        public long rcmtransactiontype
        {
            get { return _rcmtransactiontype; }
            set { setFieldIfDifferent(ref _rcmtransactiontype, value, "rcmtransactiontype"); }
        }

        public string rcmtransactioncode
        {
            get { return _rcmtransactioncode; }
            set { setFieldIfDifferent(ref _rcmtransactioncode, value, "rcmtransactioncode"); }
        }

        public DateTime rcmtransactiondate
        {
            get { return _rcmtransactiondate; }
            set { setFieldIfDifferent(ref _rcmtransactiondate, value, "rcmtransactiondate"); }
        }

        public decimal rcmtransactionamount
        {
            get { return _rcmtransactionamount; }
            set { setFieldIfDifferent(ref _rcmtransactionamount, value, "rcmtransactionamount"); }
        }

        public string rcmtransactiondesc
        {
            get { return _rcmtransactiondesc; }
            set { setFieldIfDifferent(ref _rcmtransactiondesc, value, "rcmtransactiondesc"); }
        }

        public string rcmlinkerversion
        {
            get { return _rcmlinkerversion; }
            set { setFieldIfDifferent(ref _rcmlinkerversion, value, "rcmlinkerversion"); }
        }

        public string rcmupdatedvalue
        {
            get { return _rcmupdatedvalue; }
            set { setFieldIfDifferent(ref _rcmupdatedvalue, value, "rcmupdatedvalue"); }
        }

        public string rcmhostbatchnumber
        {
            get { return _rcmhostbatchnumber; }
            set { setFieldIfDifferent(ref _rcmhostbatchnumber, value, "rcmhostbatchnumber"); }
        }

        public string rcmtransactionplan
        {
            get { return _rcmtransactionplan; }
            set { setFieldIfDifferent(ref _rcmtransactionplan, value, "rcmtransactionplan"); }
        }

        #endregion

        #region TABLE STUFF
#pragma warning disable 0109
        /// <summary>
        /// Warning 0109 is raised when new hides no inherited member. It is switched off just
        /// around this property.
        /// </summary>
        public new static string TableName
        {
            // The value is computed on first read and then cached. typeof(rcmlinkeraudit).Name
            // gives "rcmlinkeraudit", the same name passed to TableDefinition below. If two
            // threads race here, both store the same string.
            get { return _tableName ?? (_tableName = typeof(rcmlinkeraudit).Name); }
        }
#pragma warning restore 0109
        private static string _tableName;

        /// <summary>
        /// Plain string constants for the column names, for code that needs a name rather than a
        /// typed column object.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMLINKERAUDITNUM = "rcmlinkerauditnum";
            public const string BATCHNUM = "batchnum";
            public const string RCMCLAIMNUM = "rcmclaimnum";
            public const string RCMDETAILNUM = "rcmdetailnum";
            public const string RCMTRANSACTIONTYPE = "rcmtransactiontype";
            public const string RCMTRANSACTIONCODE = "rcmtransactioncode";
            public const string RCMTRANSACTIONDATE = "rcmtransactiondate";
            public const string RCMTRANSACTIONAMOUNT = "rcmtransactionamount";
            public const string RCMTRANSACTIONDESC = "rcmtransactiondesc";
            public const string RCMLINKERVERSION = "rcmlinkerversion";
            public const string RCMUPDATEDVALUE = "rcmupdatedvalue";
            public const string RCMHOSTBATCHNUMBER = "rcmhostbatchnumber";
            public const string RCMTRANSACTIONPLAN = "rcmtransactionplan";
        }

        /// <summary>
        /// Typed column objects bound to the shared table definition. Each type (integer, char,
        /// date-time or currency) follows the DataType given to that column in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMLINKERAUDITNUM = DatabaseColumn.Create<IntegerColumn>("rcmlinkerauditnum", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn RCMCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("rcmclaimnum", _tableDef);
            public static readonly IntegerColumn RCMDETAILNUM = DatabaseColumn.Create<IntegerColumn>("rcmdetailnum", _tableDef);
            public static readonly IntegerColumn RCMTRANSACTIONTYPE = DatabaseColumn.Create<IntegerColumn>("rcmtransactiontype", _tableDef);
            public static readonly CharColumn RCMTRANSACTIONCODE = DatabaseColumn.Create<CharColumn>("rcmtransactioncode", _tableDef);
            public static readonly DateTimeColumn RCMTRANSACTIONDATE = DatabaseColumn.Create<DateTimeColumn>("rcmtransactiondate", _tableDef);
            public static readonly CurrencyColumn RCMTRANSACTIONAMOUNT = DatabaseColumn.Create<CurrencyColumn>("rcmtransactionamount", _tableDef);
            public static readonly CharColumn RCMTRANSACTIONDESC = DatabaseColumn.Create<CharColumn>("rcmtransactiondesc", _tableDef);
            public static readonly CharColumn RCMLINKERVERSION = DatabaseColumn.Create<CharColumn>("rcmlinkerversion", _tableDef);
            public static readonly CharColumn RCMUPDATEDVALUE = DatabaseColumn.Create<CharColumn>("rcmupdatedvalue", _tableDef);
            public static readonly CharColumn RCMHOSTBATCHNUMBER = DatabaseColumn.Create<CharColumn>("rcmhostbatchnumber", _tableDef);
            public static readonly CharColumn RCMTRANSACTIONPLAN = DatabaseColumn.Create<CharColumn>("rcmtransactionplan", _tableDef);

            /// <summary>
            /// Lists all thirteen columns in the same order as the mapper and the table definition.
            /// A new column has to be added to this list, the mapper and initTableDef together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                RCMLINKERAUDITNUM, BATCHNUM, RCMCLAIMNUM, RCMDETAILNUM, RCMTRANSACTIONTYPE, RCMTRANSACTIONCODE, RCMTRANSACTIONDATE, RCMTRANSACTIONAMOUNT, RCMTRANSACTIONDESC, RCMLINKERVERSION, RCMUPDATEDVALUE, RCMHOSTBATCHNUMBER, RCMTRANSACTIONPLAN
            });
        }

        /// <summary>
        /// Registers a mapping action instead of copying any values now. The mapper receives each
        /// backing field by reference, so values it moves bypass the property setters and
        /// setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _rcmlinkerauditnum, Columns.RCMLINKERAUDITNUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _rcmclaimnum, Columns.RCMCLAIMNUM);
                objectMapper.MapColumn(ref _rcmdetailnum, Columns.RCMDETAILNUM);
                objectMapper.MapColumn(ref _rcmtransactiontype, Columns.RCMTRANSACTIONTYPE);
                objectMapper.MapColumn(ref _rcmtransactioncode, Columns.RCMTRANSACTIONCODE);
                objectMapper.MapColumn(ref _rcmtransactiondate, Columns.RCMTRANSACTIONDATE);
                objectMapper.MapColumn(ref _rcmtransactionamount, Columns.RCMTRANSACTIONAMOUNT);
                objectMapper.MapColumn(ref _rcmtransactiondesc, Columns.RCMTRANSACTIONDESC);
                objectMapper.MapColumn(ref _rcmlinkerversion, Columns.RCMLINKERVERSION);
                objectMapper.MapColumn(ref _rcmupdatedvalue, Columns.RCMUPDATEDVALUE);
                objectMapper.MapColumn(ref _rcmhostbatchnumber, Columns.RCMHOSTBATCHNUMBER);
                objectMapper.MapColumn(ref _rcmtransactionplan, Columns.RCMTRANSACTIONPLAN);
            });
        }

        /// <summary>
        /// This method will set the instance level maxnum key for an inserted row.
        /// </summary>
        /// <param name="dataSourceName">The data source to execute statements.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Fills the key only while it is unset. A new object has rcmlinkerauditnum 0 and gets
            // a generated value, while an object whose key was set to 42 keeps 42. Because the
            // test is an equality check, a negative value also counts as set.
            if (this.rcmlinkerauditnum==0)
                rcmlinkerauditnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementLinkerAuditNum);

        }

        public override bool UseNonStandardKeyGeneration
        {
            // Fixed at false for this table.
            get { return false; }
        }

        /// <summary>
        /// Describes the table. Each column gets its database name, the name of the private field
        /// it binds to, its primary and identity flags, and a MaxNumKey value. The only caller
        /// shown is the static field initialiser, so this runs once.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition rcmlinkerauditnumColumn = new ColumnDefinition("rcmlinkerauditnum", DataType.Integer);
            // Property holds the private field's name as a string, so renaming the field means
            // updating this literal too.
            rcmlinkerauditnumColumn.Property = "_rcmlinkerauditnum";
            // The key is primary but not marked as identity, and its value is supplied by
            // SetMaxnumKey.
            rcmlinkerauditnumColumn.IsPrimary = true;
            rcmlinkerauditnumColumn.IsIdentity = false;
            // Only the key column carries a nonzero MaxNumKey, and every other column sets 0.
            rcmlinkerauditnumColumn.MaxNumKey = 1217;

            ColumnDefinition batchnumColumn = new ColumnDefinition("batchnum", DataType.Integer);
            batchnumColumn.Property = "_batchnum";
            batchnumColumn.IsPrimary = false;
            batchnumColumn.IsIdentity = false;
            batchnumColumn.MaxNumKey = 0;

            ColumnDefinition rcmclaimnumColumn = new ColumnDefinition("rcmclaimnum", DataType.Integer);
            rcmclaimnumColumn.Property = "_rcmclaimnum";
            rcmclaimnumColumn.IsPrimary = false;
            rcmclaimnumColumn.IsIdentity = false;
            rcmclaimnumColumn.MaxNumKey = 0;

            ColumnDefinition rcmdetailnumColumn = new ColumnDefinition("rcmdetailnum", DataType.Integer);
            rcmdetailnumColumn.Property = "_rcmdetailnum";
            rcmdetailnumColumn.IsPrimary = false;
            rcmdetailnumColumn.IsIdentity = false;
            rcmdetailnumColumn.MaxNumKey = 0;

            ColumnDefinition rcmtransactiontypeColumn = new ColumnDefinition("rcmtransactiontype", DataType.Integer);
            rcmtransactiontypeColumn.Property = "_rcmtransactiontype";
            rcmtransactiontypeColumn.IsPrimary = false;
            rcmtransactiontypeColumn.IsIdentity = false;
            rcmtransactiontypeColumn.MaxNumKey = 0;

            // The third argument is the character width, 16 for this column.
            ColumnDefinition rcmtransactioncodeColumn = new ColumnDefinition("rcmtransactioncode", DataType.Char, 16);
            rcmtransactioncodeColumn.Property = "_rcmtransactioncode";
            rcmtransactioncodeColumn.IsPrimary = false;
            rcmtransactioncodeColumn.IsIdentity = false;
            rcmtransactioncodeColumn.MaxNumKey = 0;

            ColumnDefinition rcmtransactiondateColumn = new ColumnDefinition("rcmtransactiondate", DataType.DateTime);
            rcmtransactiondateColumn.Property = "_rcmtransactiondate";
            rcmtransactiondateColumn.IsPrimary = false;
            rcmtransactiondateColumn.IsIdentity = false;
            rcmtransactiondateColumn.MaxNumKey = 0;

            ColumnDefinition rcmtransactionamountColumn = new ColumnDefinition("rcmtransactionamount", DataType.Currency);
            rcmtransactionamountColumn.Property = "_rcmtransactionamount";
            rcmtransactionamountColumn.IsPrimary = false;
            rcmtransactionamountColumn.IsIdentity = false;
            rcmtransactionamountColumn.MaxNumKey = 0;

            ColumnDefinition rcmtransactiondescColumn = new ColumnDefinition("rcmtransactiondesc", DataType.Char, 30);
            rcmtransactiondescColumn.Property = "_rcmtransactiondesc";
            rcmtransactiondescColumn.IsPrimary = false;
            rcmtransactiondescColumn.IsIdentity = false;
            rcmtransactiondescColumn.MaxNumKey = 0;

            ColumnDefinition rcmlinkerversionColumn = new ColumnDefinition("rcmlinkerversion", DataType.Char, 20);
            rcmlinkerversionColumn.Property = "_rcmlinkerversion";
            rcmlinkerversionColumn.IsPrimary = false;
            rcmlinkerversionColumn.IsIdentity = false;
            rcmlinkerversionColumn.MaxNumKey = 0;

            ColumnDefinition rcmupdatedvalueColumn = new ColumnDefinition("rcmupdatedvalue", DataType.Char, 80);
            rcmupdatedvalueColumn.Property = "_rcmupdatedvalue";
            rcmupdatedvalueColumn.IsPrimary = false;
            rcmupdatedvalueColumn.IsIdentity = false;
            rcmupdatedvalueColumn.MaxNumKey = 0;

            ColumnDefinition rcmhostbatchnumberColumn = new ColumnDefinition("rcmhostbatchnumber", DataType.Char, 20);
            rcmhostbatchnumberColumn.Property = "_rcmhostbatchnumber";
            rcmhostbatchnumberColumn.IsPrimary = false;
            rcmhostbatchnumberColumn.IsIdentity = false;
            rcmhostbatchnumberColumn.MaxNumKey = 0;

            ColumnDefinition rcmtransactionplanColumn = new ColumnDefinition("rcmtransactionplan", DataType.Char, 10);
            rcmtransactionplanColumn.Property = "_rcmtransactionplan";
            rcmtransactionplanColumn.IsPrimary = false;
            rcmtransactionplanColumn.IsIdentity = false;
            rcmtransactionplanColumn.MaxNumKey = 0;

            // Defines a unique index on the key and non-unique indexes on batchnum, rcmclaimnum
            // and rcmtransactiontype. All four indexes sit in DbSpace.OnCore, the same space as
            // the table.
            IndexDefinition[] indexes = new IndexDefinition[] { 
                new IndexDefinition("rcmlinkeraudit1", new ColumnDefinition[] { rcmlinkerauditnumColumn }, DbSpace.OnCore) { IsUnique = true},
                new IndexDefinition("rcmlinkeraudit2", new ColumnDefinition[] { batchnumColumn }, DbSpace.OnCore),
                new IndexDefinition("rcmlinkeraudit3", new ColumnDefinition[] { rcmclaimnumColumn }, DbSpace.OnCore),
                new IndexDefinition("rcmlinkeraudit4", new ColumnDefinition[] { rcmtransactiontypeColumn }, DbSpace.OnCore)
            };

            // The column order here matches Columns.All and the mapper.
            return new TableDefinition("rcmlinkeraudit", new ColumnDefinition[] {
                rcmlinkerauditnumColumn, batchnumColumn, rcmclaimnumColumn, rcmdetailnumColumn, rcmtransactiontypeColumn, rcmtransactioncodeColumn, 
                rcmtransactiondateColumn, rcmtransactionamountColumn, rcmtransactiondescColumn, rcmlinkerversionColumn, rcmupdatedvalueColumn, 
                rcmhostbatchnumberColumn, rcmtransactionplanColumn
            }, indexes, DbSpace.OnCore, typeof(rcmlinkeraudit), "dranerel");
        }
        #endregion
    }
}
