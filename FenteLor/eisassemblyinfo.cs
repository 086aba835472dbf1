using System; 
using Meldanix.Data; 
using FenteLor; 
using FenteLor.Common; 
namespace FenteLor {
    [Serializable()] 
    public sealed class eisassemblyinfo: DataObject {
        #region Fields 
        private long _eisassemblynum; 
        private string _eisassemblyname = Common.Default.ONBASE_DEFAULT_STRING; 
        private long _datatype; 
        private long _obblobnum; 
        private string _hashcode = Common.Default.ONBASE_DEFAULT_STRING; 
        #endregion 
        #region Constructor, destructor 
        public eisassemblyinfo() { 
        } 
        #endregion 
        [NonSerialized()]
        static TableDefinition _tableDef = initTableDef(); 
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        } 
        #region Public properties
        public long eisassemblynum { 
            get { 
                return _eisassemblynum; 
            } 
            set { 
                setFieldIfDifferent(ref _eisassemblynum, value, "eisassemblynum"); 
            } 
        } 
        public string eisassemblyname { 
            get { 
                return _eisassemblyname; 
            } 
            set { 
                setFieldIfDifferent(ref _eisassemblyname, value, "eisassemblyname"); 
            } 
        } 
        public long datatype { 
            get { 
                return _datatype; 
            } 
            set { 
                setFieldIfDifferent(ref _datatype, value, "datatype"); 
            } 
        } 
        public long obblobnum { 
            get { 
                return _obblobnum; 
            } 
            set { 
                setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); 
            } 
        } 
        public string hashcode { 
            get { 
                return _hashcode; 
            } 
            set { 
                setFieldIfDifferent(ref _hashcode, value, "hashcode"); 
            } 
        }
        private static string _tableName; 
        public static string TableName { 
            get { 
                if (_tableName == null) { 
                    _tableName = typeof(eisassemblyinfo).Name; 
                } 
                return _tableName; 
            } 
        }
        #endregion 

        public static class Columns
        {
            public static readonly IntegerColumn EISASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>("eisassemblynum", _tableDef);
            public static readonly CharColumn EISASSEMBLYNAME = DatabaseColumn.Create<CharColumn>("eisassemblyname", _tableDef);
            public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>("datatype", _tableDef);
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly CharColumn HASHCODE = DatabaseColumn.Create<CharColumn>("hashcode", _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { EISASSEMBLYNUM, EISASSEMBLYNAME, DATATYPE, OBBLOBNUM, HASHCODE });
        }
        public static class ColumnNames
        {
            public const string EISASSEMBLYNUM = "eisassemblynum";
            public const string EISASSEMBLYNAME = "eisassemblyname";
            public const string DATATYPE = "datatype";
            public const string OBBLOBNUM = "obblobnum";
            public const string HASHCODE = "hashcode";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _eisassemblynum, Columns.EISASSEMBLYNUM);
                objectMapper.MapColumn(ref _eisassemblyname, Columns.EISASSEMBLYNAME);
                objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _hashcode, Columns.HASHCODE);
            }
            );
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (eisassemblynum == 0)
            {
                eisassemblynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISAssemblyNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] fields = new ColumnDefinition[] { 
                    new ColumnDefinition("eisassemblynum", DataType.INTEGER) { Property = "_eisassemblynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 737}, 
                    new ColumnDefinition("eisassemblyname", DataType.CHAR, 100) { Property = "_eisassemblyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                    new ColumnDefinition("datatype", DataType.INTEGER) { Property = "_datatype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                    new ColumnDefinition("obblobnum", DataType.INTEGER) { Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                    new ColumnDefinition("hashcode", DataType.CHAR, 100) { Property = "_hashcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
            }; 
            IndexDefinition[] indexes = new IndexDefinition[] { 
                    new IndexDefinition("eisassemblyinfo1", new ColumnDefinition[] { fields[0] }, DbSpace.HISTORICAL) { IsUnique = true }, 
            }; 
            return new TableDefinition("eisassemblyinfo", fields, indexes, DbSpace.HISTORICAL, typeof(eisassemblyinfo), "dranerel");
        }
    } 
}
