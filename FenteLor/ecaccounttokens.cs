/*
 * Maps rows of the ecaccounttokens table to an object holding a store number, an account number
 * and an available token count. The layout matches ecaccountsubs. initTableDef builds the schema
 * once at type initialization, Columns and ColumnNames expose the same names, and
 * InitializeColumns binds each private field to its column through a mapper callback. Unlike
 * ecaccountsubs, rows are keyed by a store and account pair, the index puts account first, and it
 * is not marked unique.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// DataObject Class for Table ecaccounttokens. This class cannot be inherited.
    /// </summary>
    [Serializable]
    public sealed class ecaccounttokens : DataObject
    {
        /// <summary>
        /// Built in the static initializer so the handles in Columns, which read this field, always
        /// get a finished definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            public static readonly IntegerColumn ECSTORENUM = DatabaseColumn.Create<IntegerColumn>("ecstorenum", _tableDef);
            public static readonly IntegerColumn ECACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("ecaccountnum", _tableDef);
            public static readonly IntegerColumn DLTOKENSAVAIL = DatabaseColumn.Create<IntegerColumn>("dltokensavail", _tableDef);
            /// <summary>
            /// All lists three columns in schema order: store, account, tokens.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECSTORENUM, ECACCOUNTNUM, DLTOKENSAVAIL });
        }

        public static class ColumnNames
        {
            public const string ECSTORENUM = "ecstorenum";
            public const string ECACCOUNTNUM = "ecaccountnum";
            public const string DLTOKENSAVAIL = "dltokensavail";
        }

        private long _ecstorenum;

        public long ecstorenum
        {
            get { return _ecstorenum; }
            // The column name string must match the ColumnNames constant and the definition in
            // initTableDef.
            set { setFieldIfDifferent(ref _ecstorenum, value, "ecstorenum"); }
        }

        private long _ecaccountnum;

        public long ecaccountnum
        {
            get { return _ecaccountnum; }
            set { setFieldIfDifferent(ref _ecaccountnum, value, "ecaccountnum"); }
        }

        private long _dltokensavail;

        public long dltokensavail
        {
            get { return _dltokensavail; }
            set { setFieldIfDifferent(ref _dltokensavail, value, "dltokensavail"); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(ecaccounttokens).Name;
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by reference, so mapping bypasses the setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _ecstorenum, Columns.ECSTORENUM);
                objectMapper.MapColumn(ref _ecaccountnum, Columns.ECACCOUNTNUM);
                objectMapper.MapColumn(ref _dltokensavail, Columns.DLTOKENSAVAIL);
            });
        }

        /// <summary>
        /// No key is generated, so ecstorenum and ecaccountnum both stay 0 unless assigned.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition col0 = new ColumnDefinition("ecstorenum", DataType.INTEGER);
            ColumnDefinition col1 = new ColumnDefinition("ecaccountnum", DataType.INTEGER);
            ColumnDefinition col2 = new ColumnDefinition("dltokensavail", DataType.INTEGER);
            col0.Property = "_ecstorenum";
            col0.IsPrimary = false;
            col0.IsIdentity = false;
            col0.MaxNumKey = 0;
            col1.Property = "_ecaccountnum";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;
            col2.Property = "_dltokensavail";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;

            // The index lists ecaccountnum before ecstorenum, so it orders rows by account, then
            // by store. For example, rows for store 2 with account 5 and store 1 with account 5
            // sit together under account 5. IsUnique is left unset, unlike ecaccountsubs1.
            IndexDefinition idx0 = new IndexDefinition("ecaccounttokens1", new ColumnDefinition[] { col1, col0 }, DbSpace.SMALL);
            // Both the index and the table use SMALL space, where ecaccountsubs uses LARGE.
            return new TableDefinition("ecaccounttokens", new ColumnDefinition[] { col0, col1, col2 }, new IndexDefinition[] { idx0 }, DbSpace.SMALL, typeof(FenteLor.ecaccounttokens), "dranerel");
        }
    }
}
