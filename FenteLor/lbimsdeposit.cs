/*
 * Defines the serializable row object for the lbimsdeposit table, holding thirteen column values
 * in private fields behind public properties whose setters all call the base class's
 * setFieldIfDifferent with the column name. A single static TableDefinition, built by initTableDef
 * when the type is first initialized, describes the columns, the primary key and three indexes.
 * The nested Columns class creates typed column objects against that definition. InitializeColumns
 * ties each backing field to one of those objects through a map action. SetMaxnumKey fills in
 * depositnum from the legacy key generator only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{

    /// <summary>
    /// Marked serializable so the instance fields travel with the object; the static table
    /// definition is shared per type and is not part of an instance's state.
    /// </summary>
    [Serializable]
    public sealed class lbimsdeposit : DataObject
    {
        private long _depositnum;
        private long _lockboxnum;
        private long _imsbankid;
        /// <summary>
        /// The two date fields and bankdda start at the shared defaults from
        /// FenteLor.Common.Default rather than DateTime.MinValue or null, so a new unsaved object
        /// already holds those values in every mapped column.
        /// </summary>
        private System.DateTime _depositdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _imsdepositid;
        private long _imsdepositnum;
        private long _checkcount;
        private decimal _checktotal;
        private long _pocketcount;
        private System.DateTime _consolidationdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _consolidationnum;
        private long _consolidationid;
        private string _bankdda = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Built once during static initialization, before any Columns member can be read; the
        /// Columns fields pass this reference to DatabaseColumn.Create, so it must be non-null by
        /// then.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Starts null and is filled on first read of TableName.
        /// </summary>
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long depositnum 
        {
            get { return _depositnum; }
            // Every setter in this class follows this pattern, passing the backing field by
            // reference with the column name string, which must match the name used in Columns and
            // initTableDef.
            set { base.setFieldIfDifferent(ref _depositnum, value, "depositnum"); }
        }
        public long lockboxnum 
        {
            get { return _lockboxnum; }
            set { base.setFieldIfDifferent(ref _lockboxnum, value, "lockboxnum"); }
        }
        public long imsbankid 
        {
            get { return _imsbankid; }
            set { base.setFieldIfDifferent(ref _imsbankid, value, "imsbankid"); }
        }
        public DateTime depositdate 
        {
            get { return _depositdate; }
            set { base.setFieldIfDifferent(ref _depositdate, value, "depositdate"); }
        }
        public long imsdepositid 
        {
            get { return _imsdepositid; }
            set { base.setFieldIfDifferent(ref _imsdepositid, value, "imsdepositid"); }
        }
        public long imsdepositnum 
        {
            get { return _imsdepositnum; }
            set { base.setFieldIfDifferent(ref _imsdepositnum, value, "imsdepositnum"); }
        }
        public long checkcount 
        {
            get { return _checkcount; }
            set { base.setFieldIfDifferent(ref _checkcount, value, "checkcount"); }
        }
        public decimal checktotal 
        {
            get { return _checktotal; }
            set { base.setFieldIfDifferent(ref _checktotal, value, "checktotal"); }
        }
        public long pocketcount 
        {
            get { return _pocketcount; }
            set { base.setFieldIfDifferent(ref _pocketcount, value, "pocketcount"); }
        }
        public DateTime consolidationdate 
        {
            get { return _consolidationdate; }
            set { base.setFieldIfDifferent(ref _consolidationdate, value, "consolidationdate"); }
        }
        public long consolidationnum 
        {
            get { return _consolidationnum; }
            set { base.setFieldIfDifferent(ref _consolidationnum, value, "consolidationnum"); }
        }
        public long consolidationid 
        {
            get { return _consolidationid; }
            set { base.setFieldIfDifferent(ref _consolidationid, value, "consolidationid"); }
        }
        public string bankdda 
        {
            get { return _bankdda; }
            set { base.setFieldIfDifferent(ref _bankdda, value, "bankdda"); }
        }

        /// <summary>
        /// Typed column objects for building queries, each created with the same name string as its
        /// ColumnDefinition and bound to _tableDef; the type of each object follows the DataType in
        /// initTableDef, for example Currency for checktotal and Char for bankdda.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DEPOSITNUM = DatabaseColumn.Create<IntegerColumn>("depositnum", _tableDef);
            public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
            public static readonly IntegerColumn IMSBANKID = DatabaseColumn.Create<IntegerColumn>("imsbankid", _tableDef);
            public static readonly DateTimeColumn DEPOSITDATE = DatabaseColumn.Create<DateTimeColumn>("depositdate", _tableDef);
            public static readonly IntegerColumn IMSDEPOSITID = DatabaseColumn.Create<IntegerColumn>("imsdepositid", _tableDef);
            public static readonly IntegerColumn IMSDEPOSITNUM = DatabaseColumn.Create<IntegerColumn>("imsdepositnum", _tableDef);
            public static readonly IntegerColumn CHECKCOUNT = DatabaseColumn.Create<IntegerColumn>("checkcount", _tableDef);
            public static readonly CurrencyColumn CHECKTOTAL = DatabaseColumn.Create<CurrencyColumn>("checktotal", _tableDef);
            public static readonly IntegerColumn POCKETCOUNT = DatabaseColumn.Create<IntegerColumn>("pocketcount", _tableDef);
            public static readonly DateTimeColumn CONSOLIDATIONDATE = DatabaseColumn.Create<DateTimeColumn>("consolidationdate", _tableDef);
            public static readonly IntegerColumn CONSOLIDATIONNUM = DatabaseColumn.Create<IntegerColumn>("consolidationnum", _tableDef);
            public static readonly IntegerColumn CONSOLIDATIONID = DatabaseColumn.Create<IntegerColumn>("consolidationid", _tableDef);
            public static readonly CharColumn BANKDDA = DatabaseColumn.Create<CharColumn>("bankdda", _tableDef);
            /// <summary>
            /// Lists all thirteen columns in the same order as the field declarations and the
            /// ColumnDefinition array, so a new column must be added here as well as in the other
            /// two places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DEPOSITNUM, LOCKBOXNUM, IMSBANKID, DEPOSITDATE, IMSDEPOSITID, IMSDEPOSITNUM, CHECKCOUNT, CHECKTOTAL, POCKETCOUNT, CONSOLIDATIONDATE, CONSOLIDATIONNUM, CONSOLIDATIONID, BANKDDA });
        }

        /// <summary>
        /// Plain string constants for code that needs a column name at compile time; each must stay
        /// equal to the matching string in Columns, the property setters and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string DEPOSITNUM = "depositnum";
            public const string LOCKBOXNUM = "lockboxnum";
            public const string IMSBANKID = "imsbankid";
            public const string DEPOSITDATE = "depositdate";
            public const string IMSDEPOSITID = "imsdepositid";
            public const string IMSDEPOSITNUM = "imsdepositnum";
            public const string CHECKCOUNT = "checkcount";
            public const string CHECKTOTAL = "checktotal";
            public const string POCKETCOUNT = "pocketcount";
            public const string CONSOLIDATIONDATE = "consolidationdate";
            public const string CONSOLIDATIONNUM = "consolidationnum";
            public const string CONSOLIDATIONID = "consolidationid";
            public const string BANKDDA = "bankdda";

        }

        public static string TableName
        {
            get
            {
                // Two threads racing here both compute and store the same type name, so the result
                // does not depend on which write lands last.
                if (_tableName == null)
                {
                    _tableName = typeof(lbimsdeposit).Name;
                }

                return _tableName;
            }

        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action receives each backing field by reference, so the mapper reads or
            // writes the fields directly without going through the property setters; each field is
            // paired with the column whose name matches it.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _depositnum, Columns.DEPOSITNUM);
                objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref _imsbankid, Columns.IMSBANKID);
                objectMapper.MapColumn(ref _depositdate, Columns.DEPOSITDATE);
                objectMapper.MapColumn(ref _imsdepositid, Columns.IMSDEPOSITID);
                objectMapper.MapColumn(ref _imsdepositnum, Columns.IMSDEPOSITNUM);
                objectMapper.MapColumn(ref _checkcount, Columns.CHECKCOUNT);
                objectMapper.MapColumn(ref _checktotal, Columns.CHECKTOTAL);
                objectMapper.MapColumn(ref _pocketcount, Columns.POCKETCOUNT);
                objectMapper.MapColumn(ref _consolidationdate, Columns.CONSOLIDATIONDATE);
                objectMapper.MapColumn(ref _consolidationnum, Columns.CONSOLIDATIONNUM);
                objectMapper.MapColumn(ref _consolidationid, Columns.CONSOLIDATIONID);
                objectMapper.MapColumn(ref _bankdda, Columns.BANKDDA);
            });
        }
        /// <summary>
        /// Assigns a primary key only when none is set, so an object that already has a nonzero
        /// depositnum keeps it across repeated calls.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (depositnum == 0)
            {
                // The new key comes from KeyGenerator.GenerateLegacyKey for the given data source
                // under LegacyKeys.BankNum and is assigned through the property, so it passes
                // through setFieldIfDifferent like any other write.
                depositnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BankNum);
            }
        }

        /// <summary>
        /// Returns false so the base class treats this type's key generation as the standard kind
        /// rather than a custom one.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Needs no body, because every field is set by its initializer or left at its type
        /// default, with zero for the numbers and checktotal.
        /// </summary>
        public lbimsdeposit()
        {
        }

        internal static TableDefinition initTableDef()
        {
            // Each entry names the column, its database type and the private field it backs
            // through Property. Only depositnum is primary, and it is not an identity column, so
            // the key has to be assigned in code, as SetMaxnumKey does. bankdda is the only sized
            // column, at a length of 20.
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("depositnum", DataType.Int) { Property = "_depositnum" , IsPrimary = true , IsIdentity = false , MaxNumKey = 258 }, 
                new ColumnDefinition("lockboxnum", DataType.Int) { Property = "_lockboxnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("imsbankid", DataType.Int) { Property = "_imsbankid" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("depositdate", DataType.DateTime) { Property = "_depositdate" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("imsdepositid", DataType.Int) { Property = "_imsdepositid" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("imsdepositnum", DataType.Int) { Property = "_imsdepositnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("checkcount", DataType.Int) { Property = "_checkcount" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("checktotal", DataType.Currency) { Property = "_checktotal" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("pocketcount", DataType.Int) { Property = "_pocketcount" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("consolidationdate", DataType.DateTime) { Property = "_consolidationdate" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("consolidationnum", DataType.Int) { Property = "_consolidationnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("consolidationid", DataType.Int) { Property = "_consolidationid" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
                new ColumnDefinition("bankdda", DataType.Char, 20) { Property = "_bankdda" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 }, 
            };

            // Indexes refer to columns by array position, so the array order above matters. For
            // example, columns[1] is lockboxnum, columns[3] is depositdate and columns[7] is
            // checktotal. All three indexes lead with lockboxnum and depositdate and differ only
            // in their third column: checktotal, imsdepositid and imsdepositnum in turn.
            // Reordering the array would silently change which columns each index covers.
            IndexDefinition[] indices =
            {
                new IndexDefinition("lbimsdeposit1" , new ColumnDefinition[] { columns[1] , columns[3] , columns[7] }, DbSpace.DataTables)
      ,
                new IndexDefinition("lbimsdeposit2" , new ColumnDefinition[] { columns[1] , columns[3] , columns[4] }, DbSpace.DataTables)
      ,
                new IndexDefinition("lbimsdeposit3" , new ColumnDefinition[] { columns[1] , columns[3] , columns[5] }, DbSpace.DataTables)
      ,
            };

            // Combines the columns and indexes into the single definition shared by every
            // instance, naming the table, its storage space and the mapped CLR type.
            return new TableDefinition("lbimsdeposit", columns, indices, DbSpace.DataTables, typeof(lbimsdeposit), "dranerel");
        }
    }
}
