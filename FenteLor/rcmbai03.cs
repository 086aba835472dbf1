/*
 * Represents one row of the rcmbai03 table as a DataObject with eight columns: five numbers (the
 * primary key, rcmbai02num, rcmbai01num, bairecordcode and rcmtwbanknum) and three fixed-length
 * character fields. A single static TableDefinition built by initTableDef describes the columns,
 * primary key and indexes. GetTableDefinition returns that definition, the Columns handles are
 * created against it, and the map action in InitializeColumns binds each column to its backing
 * field. Property setters pass each change to setFieldIfDifferent along with the column name.
 * SetMaxnumKey fills the primary key from the legacy key generator only when no key has been set
 * yet.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

    [Serializable]
    public sealed class rcmbai03 : DataObject {

        /// <summary>
        /// Primary key; 0 means no key has been assigned yet, and SetMaxnumKey tests for that
        /// before generating one.
        /// </summary>
        private long _rcmbai03num;
        private long _rcmbai02num;
        private long _rcmbai01num;
        private long _bairecordcode;
        /// <summary>
        /// The three string fields start at Default.ONBASE_DEFAULT_STRING instead of null, so a new
        /// row carries that value until it is set.
        /// </summary>
        private string _baicustacctno = Default.ONBASE_DEFAULT_STRING;
        private string _baicurrencycode = Default.ONBASE_DEFAULT_STRING;
        private string _bairawtxt = Default.ONBASE_DEFAULT_STRING;
        [NonSerialized]
        private  static TableDefinition _tableDef = initTableDef();
        private long _rcmtwbanknum;
        
        /// <summary>
        /// Hands the framework the shared definition rather than building one per instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Each setter passes the new value and the column's name, the same text as the ColumnNames
        /// constant, to setFieldIfDifferent.
        /// </summary>
        public long rcmbai03num { get { return _rcmbai03num; } set { setFieldIfDifferent(ref _rcmbai03num, value, "rcmbai03num"); } }
        public long rcmbai02num { get { return _rcmbai02num; } set { setFieldIfDifferent(ref _rcmbai02num, value, "rcmbai02num"); } }
        public long rcmbai01num { get { return _rcmbai01num; } set { setFieldIfDifferent(ref _rcmbai01num, value, "rcmbai01num"); } }
        public long bairecordcode { get { return _bairecordcode; } set { setFieldIfDifferent(ref _bairecordcode, value, "bairecordcode"); } }
        public string baicustacctno { get { return _baicustacctno; } set { setFieldIfDifferent(ref _baicustacctno, value, "baicustacctno"); } }
        public string baicurrencycode { get { return _baicurrencycode; } set { setFieldIfDifferent(ref _baicurrencycode, value, "baicurrencycode"); } }
        public string bairawtxt { get { return _bairawtxt; } set { setFieldIfDifferent(ref _bairawtxt, value, "bairawtxt"); } }
        public long rcmtwbanknum { get { return _rcmtwbanknum; } set { setFieldIfDifferent(ref _rcmtwbanknum, value, "rcmtwbanknum"); } }
        private static string _tableName;
        public static string TableName {
            // Computed from the type name on first read and cached; it yields "rcmbai03", the same
            // text initTableDef uses as the table name.
            get { if (_tableName == null) { _tableName = typeof(rcmbai03).Name; } return _tableName; }
        }

        /// <summary>
        /// Typed column handles bound to _tableDef; All lists them in the same order as the column
        /// definitions.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn RCMBAI03NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAI03NUM, _tableDef);
            public static readonly IntegerColumn RCMBAI02NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAI02NUM, _tableDef);
            public static readonly IntegerColumn RCMBAI01NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAI01NUM, _tableDef);
            public static readonly IntegerColumn BAIRECORDCODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BAIRECORDCODE, _tableDef);
            public static readonly CharColumn BAICUSTACCTNO = DatabaseColumn.Create<CharColumn>(ColumnNames.BAICUSTACCTNO, _tableDef);
            public static readonly CharColumn BAICURRENCYCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.BAICURRENCYCODE, _tableDef);
            public static readonly CharColumn BAIRAWTXT = DatabaseColumn.Create<CharColumn>(ColumnNames.BAIRAWTXT, _tableDef);
            public static readonly IntegerColumn RCMTWBANKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWBANKNUM, _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
                RCMBAI03NUM,
                RCMBAI02NUM,
                RCMBAI01NUM,
                BAIRECORDCODE,
                BAICUSTACCTNO,
                BAICURRENCYCODE,
                BAIRAWTXT,
                RCMTWBANKNUM
            });
        }

        /// <summary>
        /// Column names as constants; each matches both the property name and the name given to its
        /// ColumnDefinition.
        /// </summary>
        public static class ColumnNames {
            public const string RCMBAI03NUM = "rcmbai03num";
            public const string RCMBAI02NUM = "rcmbai02num";
            public const string RCMBAI01NUM = "rcmbai01num";
            public const string BAIRECORDCODE = "bairecordcode";
            public const string BAICUSTACCTNO = "baicustacctno";
            public const string BAICURRENCYCODE = "baicurrencycode";
            public const string BAIRAWTXT = "bairawtxt";
            public const string RCMTWBANKNUM = "rcmtwbanknum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// The mapper receives each backing field by ref, so values it reads in go straight
			// into the fields without passing through the property setters or setFieldIfDifferent.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _rcmbai03num, rcmbai03.Columns.RCMBAI03NUM);
                objectMapper.MapColumn(ref _rcmbai02num, rcmbai03.Columns.RCMBAI02NUM);
                objectMapper.MapColumn(ref _rcmbai01num, rcmbai03.Columns.RCMBAI01NUM);
                objectMapper.MapColumn(ref _bairecordcode, rcmbai03.Columns.BAIRECORDCODE);
                objectMapper.MapColumn(ref _baicustacctno, rcmbai03.Columns.BAICUSTACCTNO);
                objectMapper.MapColumn(ref _baicurrencycode, rcmbai03.Columns.BAICURRENCYCODE);
                objectMapper.MapColumn(ref _bairawtxt, rcmbai03.Columns.BAIRAWTXT);
                objectMapper.MapColumn(ref _rcmtwbanknum, rcmbai03.Columns.RCMTWBANKNUM);
			});
        }

        public override void SetMaxnumKey(String dataSourceName) {
            // Generates a key only while the primary key is still 0: a new object gets one from
            // KeyGenerator, an object already holding, say, 42 keeps it, and a second call does
            // not replace a key generated by the first.
            if (this.rcmbai03num == 0) {
                // The assignment uses the property, so the new key goes through
                // setFieldIfDifferent like any other change.
                this.rcmbai03num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementBankAdministrationInstitute3Num);
            }
        }

        /// <summary>
        /// Returns false, so this type reports standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
			get {
                return false;
            }
        }

        internal static TableDefinition initTableDef() {
            // Column slots 0 to 7 follow the order of the private fields, and each Property string
            // names the backing field that holds that column.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[8];
            columnDefinitions[0] = new ColumnDefinition("rcmbai03num", DataType.Number);
            columnDefinitions[0].Property = "_rcmbai03num";
            // Only slot 0 is primary, and only it has a nonzero MaxNumKey; every other column sets
            // MaxNumKey to 0.
            columnDefinitions[0].IsPrimary = true;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 1068;
            columnDefinitions[1] = new ColumnDefinition("rcmbai02num", DataType.Number);
            columnDefinitions[1].Property = "_rcmbai02num";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new ColumnDefinition("rcmbai01num", DataType.Number);
            columnDefinitions[2].Property = "_rcmbai01num";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            columnDefinitions[3] = new ColumnDefinition("bairecordcode", DataType.Number);
            columnDefinitions[3].Property = "_bairecordcode";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0;
            // Character columns carry fixed lengths: 20 here, 10 for baicurrencycode and 255 for
            // bairawtxt.
            columnDefinitions[4] = new ColumnDefinition("baicustacctno", DataType.Char, 20);
            columnDefinitions[4].Property = "_baicustacctno";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0;
            columnDefinitions[5] = new ColumnDefinition("baicurrencycode", DataType.Char, 10);
            columnDefinitions[5].Property = "_baicurrencycode";
            columnDefinitions[5].IsPrimary = false;
            columnDefinitions[5].IsIdentity = false;
            columnDefinitions[5].MaxNumKey = 0;
            columnDefinitions[6] = new ColumnDefinition("bairawtxt", DataType.Char, 255);
            columnDefinitions[6].Property = "_bairawtxt";
            columnDefinitions[6].IsPrimary = false;
            columnDefinitions[6].IsIdentity = false;
            columnDefinitions[6].MaxNumKey = 0;
            columnDefinitions[7] = new ColumnDefinition("rcmtwbanknum", DataType.Number);
            columnDefinitions[7].Property = "_rcmtwbanknum";
            columnDefinitions[7].IsPrimary = false;
            columnDefinitions[7].IsIdentity = false;
            columnDefinitions[7].MaxNumKey = 0;

            IndexDefinition[] indexDefinitions = new IndexDefinition[4];
            // The unique index covers the primary key alone; the other three are single-column
            // indexes on rcmbai02num, rcmbai01num and rcmtwbanknum (slot 7) that leave IsUnique
            // unset.
            indexDefinitions[0] = new IndexDefinition("rcmbai031", new ColumnDefinition[]{ columnDefinitions[0] }, DbSpace.Default);
            indexDefinitions[0].IsUnique = true;
            indexDefinitions[1] = new IndexDefinition("rcmbai032", new ColumnDefinition[]{ columnDefinitions[1] }, DbSpace.Default);
            indexDefinitions[2] = new IndexDefinition("rcmbai033", new ColumnDefinition[]{ columnDefinitions[2] }, DbSpace.Default);
            indexDefinitions[3] = new IndexDefinition("rcmbai034", new ColumnDefinition[]{ columnDefinitions[7] }, DbSpace.Default);

            // Ties the columns and indexes to the rcmbai03 table name and the rcmbai03 type, in
            // the default DbSpace.
            return new TableDefinition("rcmbai03", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(rcmbai03), "dranerel");
        }
    }
}
