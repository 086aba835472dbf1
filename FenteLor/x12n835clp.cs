/*
 * Maps one row of the x12n835clp table onto a serializable DataObject, with one property and one
 * backing field per column. A single static TableDefinition describes the columns, their types and
 * widths, the primary key and four indexes. initTableDef builds it once when the type is first
 * used. GetTableDefinition hands that shared definition to the base class, and the nested Columns
 * class builds typed column handles against it. InitializeColumns tells the base class how to
 * reach each backing field by reference. SetMaxnumKey fills clp835num from the legacy key
 * generator only while it is still zero.
 */
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using System;
using System.Data.Common;

namespace FenteLor
{
    /// <summary>
    /// Data object implementation of x12n835clp
    /// </summary>
    [Serializable]
    public sealed class x12n835clp : DataObject
    {
        /// <summary>
        ///  _tableDef - TableDefinition for this table object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region Properties

        /// <summary>
        /// clp835num - CLP835NUM
        /// </summary>
        public long clp835num
        {
            get
            {
                return _clp835num;
            }
            set
            {
                // Passes the backing field by reference together with the column name. That name
                // string must stay identical to the ColumnDefinition name in initTableDef and to
                // the ColumnNames constant, because they are three separate literals that the
                // compiler never compares. SetMaxnumKey also assigns through this setter, so a
                // generated key takes the same path as a caller's assignment.
                setFieldIfDifferent<long>(ref _clp835num, value, "clp835num");
            }
        }

        /// <summary>
        /// batchnum - BATCHNUM
        /// </summary>
        public long batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                // The same column name and long type appear as batchnum in x12n835cur. Here the
                // column has its own index, x12n835clp4, which is not marked unique.
                setFieldIfDifferent<long>(ref _batchnum, value, "batchnum");
            }
        }

        /// <summary>
        /// st835num - ST835NUM
        /// </summary>
        public long st835num
        {
            get
            {
                return _st835num;
            }
            set
            {
                // st835num is covered by index x12n835clp2 in initTableDef, and a column of the
                // same name and type exists in x12n835cur.
                setFieldIfDifferent<long>(ref _st835num, value, "st835num");
            }
        }

        /// <summary>
        /// lx835num - LX835NUM
        /// </summary>
        public long lx835num
        {
            get
            {
                return _lx835num;
            }
            set
            {
                // lx835num is indexed by x12n835clp3. Unlike batchnum, st835num, segposition and
                // setposition, it has no column of the same name in x12n835cur.
                setFieldIfDifferent<long>(ref _lx835num, value, "lx835num");
            }
        }

        /// <summary>
        /// loopid - LOOPID
        /// </summary>
        public string loopid
        {
            get
            {
                return _loopid;
            }
            set
            {
                // The setter does no length check, and the column is declared CHAR with width 5 in
                // initTableDef.
                setFieldIfDifferent<string>(ref _loopid, value, "loopid");
            }
        }

        /// <summary>
        /// segposition - SEGPOSITION
        /// </summary>
        public long segposition
        {
            get
            {
                return _segposition;
            }
            set
            {
                // Neither segposition nor setposition has an index in initTableDef, so they are
                // plain long columns read and written through the map action.
                setFieldIfDifferent<long>(ref _segposition, value, "segposition");
            }
        }

        /// <summary>
        /// setposition - SETPOSITION
        /// </summary>
        public long setposition
        {
            get
            {
                return _setposition;
            }
            set
            {
                setFieldIfDifferent<long>(ref _setposition, value, "setposition");
            }
        }

        /// <summary>
        /// clp01patientctlnum - CLP01PATIENTCTLNUM
        /// </summary>
        public string clp01patientctlnum
        {
            get
            {
                return _clp01patientctlnum;
            }
            set
            {
                // Stored as CHAR with width 38, and the setter passes any string on unchanged.
                setFieldIfDifferent<string>(ref _clp01patientctlnum, value, "clp01patientctlnum");
            }
        }

        /// <summary>
        /// clp02statuscode - CLP02STATUSCODE
        /// </summary>
        public string clp02statuscode
        {
            get
            {
                return _clp02statuscode;
            }
            set
            {
                // Declared CHAR with width 2, the same width as clp06claimtype and
                // clp08facilitycode.
                setFieldIfDifferent<string>(ref _clp02statuscode, value, "clp02statuscode");
            }
        }

        /// <summary>
        /// clp03totalcharges - CLP03TOTALCHARGES
        /// </summary>
        public decimal clp03totalcharges
        {
            get
            {
                return _clp03totalcharges;
            }
            set
            {
                // Held as decimal and mapped to a CurrencyColumn, so an amount such as 125.50
                // keeps its exact cents in memory instead of picking up binary floating-point
                // rounding. The same holds for clp04paidamount and clp05patientresp.
                setFieldIfDifferent<decimal>(ref _clp03totalcharges, value, "clp03totalcharges");
            }
        }

        /// <summary>
        /// clp04paidamount - CLP04PAIDAMOUNT
        /// </summary>
        public decimal clp04paidamount
        {
            get
            {
                return _clp04paidamount;
            }
            set
            {
                setFieldIfDifferent<decimal>(ref _clp04paidamount, value, "clp04paidamount");
            }
        }

        /// <summary>
        /// clp05patientresp - CLP05PATIENTRESP
        /// </summary>
        public decimal clp05patientresp
        {
            get
            {
                return _clp05patientresp;
            }
            set
            {
                setFieldIfDifferent<decimal>(ref _clp05patientresp, value, "clp05patientresp");
            }
        }

        /// <summary>
        /// clp06claimtype - CLP06CLAIMTYPE
        /// </summary>
        public string clp06claimtype
        {
            get
            {
                return _clp06claimtype;
            }
            set
            {
                setFieldIfDifferent<string>(ref _clp06claimtype, value, "clp06claimtype");
            }
        }

        /// <summary>
        /// clp07payerctlnum - CLP07PAYERCTLNUM
        /// </summary>
        public string clp07payerctlnum
        {
            get
            {
                return _clp07payerctlnum;
            }
            set
            {
                // At width 50 this is the widest CHAR column in the table definition.
                setFieldIfDifferent<string>(ref _clp07payerctlnum, value, "clp07payerctlnum");
            }
        }

        /// <summary>
        /// clp08facilitycode - CLP08FACILITYCODE
        /// </summary>
        public string clp08facilitycode
        {
            get
            {
                return _clp08facilitycode;
            }
            set
            {
                setFieldIfDifferent<string>(ref _clp08facilitycode, value, "clp08facilitycode");
            }
        }

        /// <summary>
        /// clp09frequencycode - CLP09FREQUENCYCODE
        /// </summary>
        public string clp09frequencycode
        {
            get
            {
                return _clp09frequencycode;
            }
            set
            {
                // Declared CHAR with width 1, the narrowest column in the table definition.
                setFieldIfDifferent<string>(ref _clp09frequencycode, value, "clp09frequencycode");
            }
        }

        /// <summary>
        /// clp11drgcode - CLP11DRGCODE
        /// </summary>
        public string clp11drgcode
        {
            get
            {
                return _clp11drgcode;
            }
            set
            {
                setFieldIfDifferent<string>(ref _clp11drgcode, value, "clp11drgcode");
            }
        }

        /// <summary>
        /// clp12drgweight - CLP12DRGWEIGHT
        /// </summary>
        public string clp12drgweight
        {
            get
            {
                return _clp12drgweight;
            }
            set
            {
                // Named like a number but declared CHAR with width 15, so the property is a string
                // and this class does no numeric parsing or formatting on it.
                setFieldIfDifferent<string>(ref _clp12drgweight, value, "clp12drgweight");
            }
        }

        /// <summary>
        /// clp13percent - CLP13PERCENT
        /// </summary>
        public string clp13percent
        {
            get
            {
                return _clp13percent;
            }
            set
            {
                // Also a CHAR column, width 10, kept as a string exactly as assigned.
                setFieldIfDifferent<string>(ref _clp13percent, value, "clp13percent");
            }
        }
        #endregion

        // Field Members
        private long _clp835num;
        /// <summary>
        /// Numeric fields start at the language default 0. For _clp835num, declared just above,
        /// that 0 is the value SetMaxnumKey treats as having no key yet.
        /// </summary>
        private long _batchnum;
        private long _st835num;
        private long _lx835num;
        /// <summary>
        /// String fields start at the shared ONBASE_DEFAULT_STRING instead of null. Instance field
        /// initializers run before the base constructor, so these defaults are already set while
        /// DataObject's constructor runs.
        /// </summary>
        private string _loopid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _segposition;
        private long _setposition;
        private string _clp01patientctlnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clp02statuscode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private decimal _clp03totalcharges;
        private decimal _clp04paidamount;
        private decimal _clp05patientresp;
        private string _clp06claimtype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clp07payerctlnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clp08facilitycode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clp09frequencycode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clp11drgcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clp12drgweight = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clp13percent = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Cache for TableName; it stays null until the first read of that property.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// GetTableDefinition - retrieve table definition that defines this data object.
        /// </summary>
        /// <returns>table definition defining this data object</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, so every instance hands back the same
            // reference.
            return _tableDef;
        }

        /// <summary>
        /// static column accessor class
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading x12n835clp._tableDef from this nested class first runs x12n835clp's static
            /// initializer, so the definition exists before these handles are created. Each name
            /// passed here must match a ColumnDefinition name in initTableDef.
            /// </summary>
            public static readonly IntegerColumn CLP835NUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("clp835num", x12n835clp._tableDef);
            public static readonly IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("batchnum", x12n835clp._tableDef);
            public static readonly IntegerColumn ST835NUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("st835num", x12n835clp._tableDef);
            public static readonly IntegerColumn LX835NUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("lx835num", x12n835clp._tableDef);
            public static readonly CharColumn LOOPID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("loopid", x12n835clp._tableDef);
            public static readonly IntegerColumn SEGPOSITION = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("segposition", x12n835clp._tableDef);
            public static readonly IntegerColumn SETPOSITION = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("setposition", x12n835clp._tableDef);
            public static readonly CharColumn CLP01PATIENTCTLNUM = Meldanix.Data.DatabaseColumn.Create<CharColumn>("clp01patientctlnum", x12n835clp._tableDef);
            public static readonly CharColumn CLP02STATUSCODE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("clp02statuscode", x12n835clp._tableDef);
            public static readonly CurrencyColumn CLP03TOTALCHARGES = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("clp03totalcharges", x12n835clp._tableDef);
            public static readonly CurrencyColumn CLP04PAIDAMOUNT = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("clp04paidamount", x12n835clp._tableDef);
            public static readonly CurrencyColumn CLP05PATIENTRESP = Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>("clp05patientresp", x12n835clp._tableDef);
            public static readonly CharColumn CLP06CLAIMTYPE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("clp06claimtype", x12n835clp._tableDef);
            public static readonly CharColumn CLP07PAYERCTLNUM = Meldanix.Data.DatabaseColumn.Create<CharColumn>("clp07payerctlnum", x12n835clp._tableDef);
            public static readonly CharColumn CLP08FACILITYCODE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("clp08facilitycode", x12n835clp._tableDef);
            public static readonly CharColumn CLP09FREQUENCYCODE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("clp09frequencycode", x12n835clp._tableDef);
            public static readonly CharColumn CLP11DRGCODE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("clp11drgcode", x12n835clp._tableDef);
            public static readonly CharColumn CLP12DRGWEIGHT = Meldanix.Data.DatabaseColumn.Create<CharColumn>("clp12drgweight", x12n835clp._tableDef);
            public static readonly CharColumn CLP13PERCENT = Meldanix.Data.DatabaseColumn.Create<CharColumn>("clp13percent", x12n835clp._tableDef);
            /// <summary>
            /// Static initializers run in textual order, so All must stay below the individual
            /// column fields; placed above them, it would capture null entries. The array lists the
            /// columns in the same order as the columns array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[]
				{CLP835NUM,
				BATCHNUM,
				ST835NUM,
				LX835NUM,
				LOOPID,
				SEGPOSITION,
				SETPOSITION,
				CLP01PATIENTCTLNUM,
				CLP02STATUSCODE,
				CLP03TOTALCHARGES,
				CLP04PAIDAMOUNT,
				CLP05PATIENTRESP,
				CLP06CLAIMTYPE,
				CLP07PAYERCTLNUM,
				CLP08FACILITYCODE,
				CLP09FREQUENCYCODE,
				CLP11DRGCODE,
				CLP12DRGWEIGHT,
				CLP13PERCENT});
        }

        /// <summary>
        /// static column name class
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants, so assemblies that use them copy the values in
            /// when built, and changing one here requires rebuilding those callers. They repeat the
            /// literals in Columns, the property setters and initTableDef, and nothing ties those
            /// copies together.
            /// </summary>
            public const string CLP835NUM = "clp835num";
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string LX835NUM = "lx835num";
            public const string LOOPID = "loopid";
            public const string SEGPOSITION = "segposition";
            public const string SETPOSITION = "setposition";
            public const string CLP01PATIENTCTLNUM = "clp01patientctlnum";
            public const string CLP02STATUSCODE = "clp02statuscode";
            public const string CLP03TOTALCHARGES = "clp03totalcharges";
            public const string CLP04PAIDAMOUNT = "clp04paidamount";
            public const string CLP05PATIENTRESP = "clp05patientresp";
            public const string CLP06CLAIMTYPE = "clp06claimtype";
            public const string CLP07PAYERCTLNUM = "clp07payerctlnum";
            public const string CLP08FACILITYCODE = "clp08facilitycode";
            public const string CLP09FREQUENCYCODE = "clp09frequencycode";
            public const string CLP11DRGCODE = "clp11drgcode";
            public const string CLP12DRGWEIGHT = "clp12drgweight";
            public const string CLP13PERCENT = "clp13percent";
        }

        /// <summary>
        /// Gets the name of the database table associated with this data type.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed lazily from the runtime type name, giving "x12n835clp". That is the
                // same text as the literal table name passed in initTableDef, but renaming the
                // class would change this value and not that literal. Concurrent first reads may
                // each assign it, but they store equal strings.
                if (_tableName == null)
                {
                    _tableName = typeof(x12n835clp).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Method used by the base DataObject for this object type to initialize columns.
        /// </summary>
        /// <param name="builder">DatabaseColumnBuilder used by the base DataObject</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a lambda rather than mapping at once. The lambda captures this instance
            // and passes each backing field by reference, so whenever the base class invokes it,
            // the fields are read or filled directly without going through the property setters.
            // Each field's type pairs with its handle type: long with IntegerColumn, string with
            // CharColumn and decimal with CurrencyColumn.
            builder.SetMapAction((objectMapper) =>
            {
                // Adding a column means changing seven places together: a property, a backing
                // field, a Columns handle and its entry in All, a ColumnNames constant, a
                // MapColumn line here and a ColumnDefinition in initTableDef.
                objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
                objectMapper.MapColumn(ref _lx835num, Columns.LX835NUM);
                objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
                objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
                objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
                objectMapper.MapColumn(ref _clp01patientctlnum, Columns.CLP01PATIENTCTLNUM);
                objectMapper.MapColumn(ref _clp02statuscode, Columns.CLP02STATUSCODE);
                objectMapper.MapColumn(ref _clp03totalcharges, Columns.CLP03TOTALCHARGES);
                objectMapper.MapColumn(ref _clp04paidamount, Columns.CLP04PAIDAMOUNT);
                objectMapper.MapColumn(ref _clp05patientresp, Columns.CLP05PATIENTRESP);
                objectMapper.MapColumn(ref _clp06claimtype, Columns.CLP06CLAIMTYPE);
                objectMapper.MapColumn(ref _clp07payerctlnum, Columns.CLP07PAYERCTLNUM);
                objectMapper.MapColumn(ref _clp08facilitycode, Columns.CLP08FACILITYCODE);
                objectMapper.MapColumn(ref _clp09frequencycode, Columns.CLP09FREQUENCYCODE);
                objectMapper.MapColumn(ref _clp11drgcode, Columns.CLP11DRGCODE);
                objectMapper.MapColumn(ref _clp12drgweight, Columns.CLP12DRGWEIGHT);
                objectMapper.MapColumn(ref _clp13percent, Columns.CLP13PERCENT);
            });
        }

        /// <summary>
        /// This method will set the max. number key for the object, if there is one.
        /// </summary>
        /// <param name="dataSourceName">The db name to be used if searching</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the long default, so a newly constructed object qualifies. Any nonzero
            // clp835num, whether loaded or set by a caller, is left alone. For example, on a new
            // object with clp835num 0, a first call stores the generated key; a second call finds
            // it nonzero and changes nothing.
            if (this.clp835num == 0)
            {
                // Assigns through the property rather than _clp835num, so the new key passes
                // through setFieldIfDifferent like any other assignment. dataSourceName is handed
                // on without any check here.
                this.clp835num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CLP835Num);
            }
        }

        /// <summary>
        /// Rather than using the AD keying mechanism we'll try to return false
        /// so that we can using the new keys if possible or the old keys if necessary.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Constant for every instance; it does not look at clp835num or any other state.
            get { return false; }
        }

        /// <summary>
        /// initTableDef - create a TableDefinition object for this class.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The order of this array matters. The index definitions below pick columns by
            // position, and the same order is used in Columns.All and in the MapColumn calls.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                        new ColumnDefinition("clp835num",
                                              DataType.INTEGER) 
                        { 
                            // Property names the backing field as a plain string, so renaming a
                            // field still compiles but leaves this entry naming a field that no
                            // longer exists. clp835num is the only column marked primary and the
                            // only one with a nonzero MaxNumKey. Every column has IsIdentity
                            // false.
                            Property = "_clp835num",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 1006,
                        },
                        new ColumnDefinition("batchnum",
                                              DataType.INTEGER) 
                        { 
                            Property = "_batchnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("st835num",
                                              DataType.INTEGER) 
                        { 
                            Property = "_st835num",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("lx835num",
                                              DataType.INTEGER) 
                        { 
                            Property = "_lx835num",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("loopid",
                                              DataType.CHAR,
                                              5) 
                        { 
                            Property = "_loopid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("segposition",
                                              DataType.INTEGER) 
                        { 
                            Property = "_segposition",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("setposition",
                                              DataType.INTEGER) 
                        { 
                            Property = "_setposition",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp01patientctlnum",
                                              DataType.CHAR,
                                              38) 
                        { 
                            Property = "_clp01patientctlnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp02statuscode",
                                              DataType.CHAR,
                                              2) 
                        { 
                            Property = "_clp02statuscode",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp03totalcharges",
                                              DataType.CURRENCY) 
                        { 
                            Property = "_clp03totalcharges",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp04paidamount",
                                              DataType.CURRENCY) 
                        { 
                            Property = "_clp04paidamount",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp05patientresp",
                                              DataType.CURRENCY) 
                        { 
                            Property = "_clp05patientresp",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp06claimtype",
                                              DataType.CHAR,
                                              2) 
                        { 
                            Property = "_clp06claimtype",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp07payerctlnum",
                                              DataType.CHAR,
                                              50) 
                        { 
                            Property = "_clp07payerctlnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp08facilitycode",
                                              DataType.CHAR,
                                              2) 
                        { 
                            Property = "_clp08facilitycode",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp09frequencycode",
                                              DataType.CHAR,
                                              1) 
                        { 
                            Property = "_clp09frequencycode",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp11drgcode",
                                              DataType.CHAR,
                                              4) 
                        { 
                            Property = "_clp11drgcode",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp12drgweight",
                                              DataType.CHAR,
                                              15) 
                        { 
                            Property = "_clp12drgweight",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
                        new ColumnDefinition("clp13percent",
                                              DataType.CHAR,
                                              10) 
                        { 
                            Property = "_clp13percent",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0,
                        },
            };
            // Positions refer to the columns array above: 0 is clp835num, 2 is st835num, 3 is
            // lx835num and 1 is batchnum. Only x12n835clp1, on the primary key, is marked unique.
            // Reordering the columns array would silently move these indexes onto other columns.
            IndexDefinition[] indexes = new IndexDefinition[] {
                        new IndexDefinition("x12n835clp1", new ColumnDefinition[] {columns[0]}) { IsUnique = true,},
                        new IndexDefinition("x12n835clp2", new ColumnDefinition[] {columns[2]}),
                        new IndexDefinition("x12n835clp3", new ColumnDefinition[] {columns[3]}),
                        new IndexDefinition("x12n835clp4", new ColumnDefinition[] {columns[1]}),
            };
            // The table name, its index space and the owner string "dranerel" are fixed here for this
            // table.
            TableDefinition table = new TableDefinition(
                "x12n835clp",
                columns, indexes,
                DbSpace.DEFAULT_INDEX,
                typeof(x12n835clp),
                "dranerel");
            // Each call builds a fresh TableDefinition. The instance the class actually uses is
            // the one stored in _tableDef by its static initializer, which GetTableDefinition
            // returns.
            return (table);
        }

        /// <summary>
        /// Constructor for x12n835clp
        /// </summary>
        public x12n835clp()
            : base()
        {
        }
    }
}
