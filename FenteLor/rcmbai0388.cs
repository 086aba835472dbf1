/*
 * Maps one row of the rcmbai0388 table onto a serializable DataObject with six columns: a
 * generated primary key, two numeric reference columns, a record code and two text fields. A
 * static TableDefinition built once by initTableDef supplies column types, widths and indexes. The
 * nested Columns class wraps that same definition for queries, and InitializeColumns binds each
 * backing field to its column, so all three must agree. SetMaxnumKey fills the primary key from a
 * per-data-source legacy counter only while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

    [Serializable]
    public sealed class rcmbai0388 : DataObject {

        private long _rcmbai0388num;
        private long _rcmbai01num;
        private long _rcmbai03num;
        private long _bairecordcode;
        /// <summary>
        /// Text fields start at the shared default rather than null, so a row built in code and
        /// never given text still carries that default in baitext and bairawtxt.
        /// </summary>
        private string _baitext = Default.ONBASE_DEFAULT_STRING;
        private string _bairawtxt = Default.ONBASE_DEFAULT_STRING;
        [NonSerialized]
        private  static TableDefinition _tableDef = initTableDef();
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Each setter passes its backing field by reference together with a column name literal
        /// that matches ColumnNames, so renaming a column means editing both places.
        /// </summary>
        public long rcmbai0388num { get { return _rcmbai0388num; } set { setFieldIfDifferent(ref _rcmbai0388num, value, "rcmbai0388num"); } }
        public long rcmbai01num { get { return _rcmbai01num; } set { setFieldIfDifferent(ref _rcmbai01num, value, "rcmbai01num"); } }
        public long rcmbai03num { get { return _rcmbai03num; } set { setFieldIfDifferent(ref _rcmbai03num, value, "rcmbai03num"); } }
        public long bairecordcode { get { return _bairecordcode; } set { setFieldIfDifferent(ref _bairecordcode, value, "bairecordcode"); } }
        public string baitext { get { return _baitext; } set { setFieldIfDifferent(ref _baitext, value, "baitext"); } }
        public string bairawtxt { get { return _bairawtxt; } set { setFieldIfDifferent(ref _bairawtxt, value, "bairawtxt"); } }
        private static string _tableName;
        public static string TableName {
            // The name comes from the type, so it equals the "rcmbai0388" passed to
            // TableDefinition only while the class keeps that name.
            get { if (_tableName == null) { _tableName = typeof(rcmbai0388).Name; } return _tableName; }
        }

        /// <summary>
        /// Each column is created from its name and the shared table definition. All lists the six
        /// columns in the same order as initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn RCMBAI0388NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAI0388NUM, _tableDef);
            public static readonly IntegerColumn RCMBAI01NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAI01NUM, _tableDef);
            public static readonly IntegerColumn RCMBAI03NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAI03NUM, _tableDef);
            public static readonly IntegerColumn BAIRECORDCODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BAIRECORDCODE, _tableDef);
            public static readonly CharColumn BAITEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.BAITEXT, _tableDef);
            public static readonly CharColumn BAIRAWTXT = DatabaseColumn.Create<CharColumn>(ColumnNames.BAIRAWTXT, _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
                RCMBAI0388NUM,
                RCMBAI01NUM,
                RCMBAI03NUM,
                BAIRECORDCODE,
                BAITEXT,
                BAIRAWTXT
            });
        }

        public static class ColumnNames {
            public const string RCMBAI0388NUM = "rcmbai0388num";
            public const string RCMBAI01NUM = "rcmbai01num";
            public const string RCMBAI03NUM = "rcmbai03num";
            public const string BAIRECORDCODE = "bairecordcode";
            public const string BAITEXT = "baitext";
            public const string BAIRAWTXT = "bairawtxt";
        }

        /// <summary>
        /// Fields are bound in the same order as the column definitions. A new field needs a line
        /// here as well as a ColumnDefinition and a Columns entry, or it is neither loaded nor
        /// saved.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _rcmbai0388num, rcmbai0388.Columns.RCMBAI0388NUM);
                objectMapper.MapColumn(ref _rcmbai01num, rcmbai0388.Columns.RCMBAI01NUM);
                objectMapper.MapColumn(ref _rcmbai03num, rcmbai0388.Columns.RCMBAI03NUM);
                objectMapper.MapColumn(ref _bairecordcode, rcmbai0388.Columns.BAIRECORDCODE);
                objectMapper.MapColumn(ref _baitext, rcmbai0388.Columns.BAITEXT);
                objectMapper.MapColumn(ref _bairawtxt, rcmbai0388.Columns.BAIRAWTXT);
			});
        }

        public override void SetMaxnumKey(String dataSourceName) {
            // Only an unkeyed row, one whose key is zero, draws a number. Repeated calls leave an
            // assigned key unchanged.
            if (this.rcmbai0388num == 0) {
                // This counter is separate from the one used by rcmbai03, so keys in the two
                // tables overlap in value and are not interchangeable.
                this.rcmbai0388num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementBankAdministrationInstitute0388Num);
            }
        }

        /// <summary>
        /// False selects the path in which the key comes from SetMaxnumKey and the legacy counter,
        /// and no column in initTableDef is marked IsIdentity.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
			get {
                return false;
            }
        }

        internal static TableDefinition initTableDef() {
            // Array size, column positions and index references below must stay consistent; the
            // index definitions point into this array by position.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[6];
            columnDefinitions[0] = new ColumnDefinition("rcmbai0388num", DataType.Number);
            columnDefinitions[0].Property = "_rcmbai0388num";
            columnDefinitions[0].IsPrimary = true;
            columnDefinitions[0].IsIdentity = false;
            // Primary key counter binding; rcmbai03 uses 1068 and the availability table uses
            // 1071.
            columnDefinitions[0].MaxNumKey = 1070;
            // rcmbai01num and rcmbai03num have MaxNumKey 0, so nothing here generates them and the
            // caller has to set them; a row left unset stores zero.
            columnDefinitions[1] = new ColumnDefinition("rcmbai01num", DataType.Number);
            columnDefinitions[1].Property = "_rcmbai01num";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new ColumnDefinition("rcmbai03num", DataType.Number);
            columnDefinitions[2].Property = "_rcmbai03num";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            // bairecordcode gets no index below, so a search by record code alone is not served by
            // one.
            columnDefinitions[3] = new ColumnDefinition("bairecordcode", DataType.Number);
            columnDefinitions[3].Property = "_bairecordcode";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0;
            // Both the parsed text and the raw line are capped at 255 characters each.
            columnDefinitions[4] = new ColumnDefinition("baitext", DataType.Char, 255);
            columnDefinitions[4].Property = "_baitext";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0;
            columnDefinitions[5] = new ColumnDefinition("bairawtxt", DataType.Char, 255);
            columnDefinitions[5].Property = "_bairawtxt";
            columnDefinitions[5].IsPrimary = false;
            columnDefinitions[5].IsIdentity = false;
            columnDefinitions[5].MaxNumKey = 0;

            // Only the key and the two reference columns are indexed. bairecordcode, baitext and
            // bairawtxt have no index.
            IndexDefinition[] indexDefinitions = new IndexDefinition[3];
            // The unique index guards the primary key. Indexes 2 and 3 support lookups by
            // rcmbai01num and by rcmbai03num respectively.
            indexDefinitions[0] = new IndexDefinition("rcmbai03881", new ColumnDefinition[]{ columnDefinitions[0] }, DbSpace.Default);
            indexDefinitions[0].IsUnique = true;
            indexDefinitions[1] = new IndexDefinition("rcmbai03882", new ColumnDefinition[]{ columnDefinitions[1] }, DbSpace.Default);
            indexDefinitions[2] = new IndexDefinition("rcmbai03883", new ColumnDefinition[]{ columnDefinitions[2] }, DbSpace.Default);

            // The table name is given as a literal, separate from TableName, and the last
            // argument, "dranerel", is the same one used by rcmbai03 and rcmbai03availdist.
            return new TableDefinition("rcmbai0388", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(rcmbai0388), "dranerel");
        }
    }
}
