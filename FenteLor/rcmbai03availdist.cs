/*
 * Represents one row of the rcmbai03availdist table as a DataObject holding a primary key, two
 * numeric references, a day count and a decimal amount stored as a currency column. As in
 * rcmbai03, a static TableDefinition from initTableDef is shared by GetTableDefinition, the
 * Columns handles and the field mapping in InitializeColumns. Setters report changes through
 * setFieldIfDifferent, and SetMaxnumKey draws the primary key from the legacy key generator only
 * while it is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

    [Serializable]
    public sealed class rcmbai03availdist : DataObject {

        /// <summary>
        /// Primary key; a 0 value marks it as not yet assigned.
        /// </summary>
        private long _baiavaildist03num;
        private long _rcmbai03tcdtlnum;
        private long _rcmbai01num;
        private long _baiavaildays;
        /// <summary>
        /// Decimal in memory, declared as DataType.Currency in the table definition and mapped
        /// through a CurrencyColumn.
        /// </summary>
        private decimal _baiavailamt;
        [NonSerialized]
        private  static TableDefinition _tableDef = initTableDef();
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Each setter passes the value and its column name to setFieldIfDifferent.
        /// </summary>
        public long baiavaildist03num { get { return _baiavaildist03num; } set { setFieldIfDifferent(ref _baiavaildist03num, value, "baiavaildist03num"); } }
        public long rcmbai03tcdtlnum { get { return _rcmbai03tcdtlnum; } set { setFieldIfDifferent(ref _rcmbai03tcdtlnum, value, "rcmbai03tcdtlnum"); } }
        public long rcmbai01num { get { return _rcmbai01num; } set { setFieldIfDifferent(ref _rcmbai01num, value, "rcmbai01num"); } }
        public long baiavaildays { get { return _baiavaildays; } set { setFieldIfDifferent(ref _baiavaildays, value, "baiavaildays"); } }
        public decimal baiavailamt { get { return _baiavailamt; } set { setFieldIfDifferent(ref _baiavailamt, value, "baiavailamt"); } }
        private static string _tableName;
        public static string TableName {
            // Cached on first read; yields "rcmbai03availdist", matching the table name passed to
            // TableDefinition.
            get { if (_tableName == null) { _tableName = typeof(rcmbai03availdist).Name; } return _tableName; }
        }

        /// <summary>
        /// All lists the five handles in column-definition order.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn BAIAVAILDIST03NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BAIAVAILDIST03NUM, _tableDef);
            public static readonly IntegerColumn RCMBAI03TCDTLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAI03TCDTLNUM, _tableDef);
            public static readonly IntegerColumn RCMBAI01NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAI01NUM, _tableDef);
            public static readonly IntegerColumn BAIAVAILDAYS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BAIAVAILDAYS, _tableDef);
            public static readonly CurrencyColumn BAIAVAILAMT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.BAIAVAILAMT, _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
                BAIAVAILDIST03NUM,
                RCMBAI03TCDTLNUM,
                RCMBAI01NUM,
                BAIAVAILDAYS,
                BAIAVAILAMT
            });
        }

        public static class ColumnNames {
            public const string BAIAVAILDIST03NUM = "baiavaildist03num";
            public const string RCMBAI03TCDTLNUM = "rcmbai03tcdtlnum";
            public const string RCMBAI01NUM = "rcmbai01num";
            public const string BAIAVAILDAYS = "baiavaildays";
            public const string BAIAVAILAMT = "baiavailamt";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Fields are passed by ref, so mapped values land directly in the fields rather than
			// going through the setters.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _baiavaildist03num, rcmbai03availdist.Columns.BAIAVAILDIST03NUM);
                objectMapper.MapColumn(ref _rcmbai03tcdtlnum, rcmbai03availdist.Columns.RCMBAI03TCDTLNUM);
                objectMapper.MapColumn(ref _rcmbai01num, rcmbai03availdist.Columns.RCMBAI01NUM);
                objectMapper.MapColumn(ref _baiavaildays, rcmbai03availdist.Columns.BAIAVAILDAYS);
                objectMapper.MapColumn(ref _baiavailamt, rcmbai03availdist.Columns.BAIAVAILAMT);
			});
        }

        public override void SetMaxnumKey(String dataSourceName) {
            // Only an unassigned key of 0 is replaced: a fresh object receives a generated key,
            // while one already holding a key keeps it across repeated calls.
            if (this.baiavaildist03num == 0) {
                // Uses its own LegacyKeys entry, separate from the one rcmbai03 uses.
                this.baiavaildist03num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BankAdministrationInstituteAvailableDist03Num);
            }
        }

        /// <summary>
        /// Returns false, marking this type as using standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
			get {
                return false;
            }
        }

        internal static TableDefinition initTableDef() {
            // Five columns in field order; only slot 0 is primary and has a nonzero MaxNumKey.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[5];
            columnDefinitions[0] = new ColumnDefinition("baiavaildist03num", DataType.Number);
            columnDefinitions[0].Property = "_baiavaildist03num";
            columnDefinitions[0].IsPrimary = true;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 1071;
            columnDefinitions[1] = new ColumnDefinition("rcmbai03tcdtlnum", DataType.Number);
            columnDefinitions[1].Property = "_rcmbai03tcdtlnum";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new ColumnDefinition("rcmbai01num", DataType.Number);
            columnDefinitions[2].Property = "_rcmbai01num";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            // baiavaildays and baiavailamt are not part of any index.
            columnDefinitions[3] = new ColumnDefinition("baiavaildays", DataType.Number);
            columnDefinitions[3].Property = "_baiavaildays";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0;
            columnDefinitions[4] = new ColumnDefinition("baiavailamt", DataType.Currency);
            columnDefinitions[4].Property = "_baiavailamt";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0;

            IndexDefinition[] indexDefinitions = new IndexDefinition[3];
            // The first index is unique on the primary key; the second and third cover
            // rcmbai03tcdtlnum and rcmbai01num and leave IsUnique unset.
            indexDefinitions[0] = new IndexDefinition("rcmbai03availdist1", new ColumnDefinition[]{ columnDefinitions[0] }, DbSpace.Default);
            indexDefinitions[0].IsUnique = true;
            indexDefinitions[1] = new IndexDefinition("rcmbai03availdist2", new ColumnDefinition[]{ columnDefinitions[1] }, DbSpace.Default);
            indexDefinitions[2] = new IndexDefinition("rcmbai03availdist3", new ColumnDefinition[]{ columnDefinitions[2] }, DbSpace.Default);

            // Follows the same table-name, type and DbSpace pattern as rcmbai03, with its own
            // table name.
            return new TableDefinition("rcmbai03availdist", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(rcmbai03availdist), "dranerel");
        }
    }
}
