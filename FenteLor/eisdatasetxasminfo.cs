/*
 * Describes one row of the eisdatasetxasminfo table as a serializable DataObject with three
 * integer columns: keytypenum, eisassemblynum and flags. A single static TableDefinition is built
 * once by initTableDef. GetTableDefinition hands it to the framework, and it also backs every
 * entry of the nested Columns class. InitializeColumns ties each private field to its column, and
 * the public setters pass changes to setFieldIfDifferent with the column name. No column is marked
 * primary, so SetMaxnumKey has no key to fill.
 */
using System; 
using Meldanix.Data; 
using FenteLor; 
using FenteLor.Common; 
namespace FenteLor {
    [Serializable()] 
    public sealed class eisdatasetxasminfo: DataObject {
        #region Fields 
        private long _keytypenum; 
        private long _eisassemblynum; 
        private long _flags; 
        #endregion 
        #region Constructor, destructor 
        public eisdatasetxasminfo() { 
        }
        #endregion 
        [NonSerialized()]
        static TableDefinition _tableDef = initTableDef(); 
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        } 
        #region Public properties
        public long keytypenum { 
            get { 
                return _keytypenum; 
            } 
            set { 
                setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); 
            } 
        } 
        public long eisassemblynum { 
            get { 
                return _eisassemblynum; 
            } 
            set { 
                setFieldIfDifferent(ref _eisassemblynum, value, "eisassemblynum"); 
            } 
        } 
        public long flags { 
            get { 
                return _flags; 
            } 
            set { 
                setFieldIfDifferent(ref _flags, value, "flags"); 
            } 
        }
        private static string _tableName; 
        public static string TableName { 
            get { 
                // The first call caches the CLR type name, which equals the "eisdatasetxasminfo"
                // table name given to TableDefinition.
                if (_tableName == null) { 
                    _tableName = typeof(eisdatasetxasminfo).Name; 
                } 
                return _tableName; 
            } 
        }
        #endregion 

        public static class Columns
        {
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn EISASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>("eisassemblynum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { KEYTYPENUM, EISASSEMBLYNUM, FLAGS });
        }
        public static class ColumnNames
        {
            public const string KEYTYPENUM = "keytypenum";
            public const string EISASSEMBLYNUM = "eisassemblynum";
            public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _eisassemblynum, Columns.EISASSEMBLYNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            }
            );
        }
        /// <summary>
        /// Empty because no column here sets IsPrimary, so there is no key for KeyGenerator to
        /// assign.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            // Each Property string repeats a private field's name. Each column name is also
            // repeated in Columns, ColumnNames and the setters, so a rename has to change every
            // copy.
            ColumnDefinition[] fields = new ColumnDefinition[] { 
                    new ColumnDefinition("keytypenum", DataType.INTEGER) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                    new ColumnDefinition("eisassemblynum", DataType.INTEGER) { Property = "_eisassemblynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                    new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
            }; 
            // Indexes keytypenum alone, in the HISTORICAL space like the table itself. Unlike the
            // other tables in this document, it does not set IsUnique.
            IndexDefinition[] indexes = new IndexDefinition[] { 
                    new IndexDefinition("eisdatasetxasminfo1", new ColumnDefinition[] { fields[0] }, DbSpace.HISTORICAL), 
            }; 
            return new TableDefinition("eisdatasetxasminfo", fields, indexes, DbSpace.HISTORICAL, typeof(eisdatasetxasminfo), "dranerel");
        }
    } 
}
