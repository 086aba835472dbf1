/*
 * Defines the gidetailproc row type for the Meldanix.Data mapper. initTableDef builds a static
 * TableDefinition with five columns and two indexes, and the nested Columns class creates typed
 * columns against it. An instance keeps one row in private fields, exposed through properties that
 * write via setFieldIfDifferent. InitializeColumns gives the mapper a lambda that binds each field
 * to its column. SetMaxnumKey draws gidetailprocnum from the GIDetailProcNum legacy counter only
 * while it is zero.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    /// <summary>
    /// Maps the gidetailproc table: detailed procedure entries grouped by procedure type, with
    /// seqnum for ordering.
    /// </summary>
    [Serializable]
    public sealed class gidetailproc : DataObject
    {
        /// <summary>
        /// Hands back the static definition shared by all instances instead of building a new one
        /// on each call.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
          return _tableDef;
        }
        public static class ColumnNames
        {
            public const string GIDETAILPROCNUM = "gidetailprocnum";
            public const string GIPROCTYPENUM = "giproctypenum";
            public const string DETAILPROCEDURE = "detailprocedure";
            public const string FLAGS = "flags";
            public const string SEQNUM = "seqnum";
        }
        /// <summary>
        /// Reading _tableDef here triggers gidetailproc's type initialiser, so initTableDef has run
        /// before any column object is created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn GIDETAILPROCNUM = DatabaseColumn.Create<IntegerColumn>("gidetailprocnum",_tableDef);
            public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>("giproctypenum",_tableDef);
            /// <summary>
            /// detailprocedure is a CHAR column of 100 characters.
            /// </summary>
            public static readonly CharColumn DETAILPROCEDURE = DatabaseColumn.Create<CharColumn>("detailprocedure",_tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum",_tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(GIDETAILPROCNUM,GIPROCTYPENUM,DETAILPROCEDURE,FLAGS,SEQNUM);
        }
        /// <summary>
        /// Static and shared by all instances; initTableDef builds it once per process.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Stays zero until SetMaxnumKey or a mapped load fills it, and zero is the signal
        /// SetMaxnumKey checks.
        /// </summary>
        private long _gidetailprocnum;
        private long _giproctypenum;
        private string _detailprocedure = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _seqnum;
        /// <summary>
        /// Setters pass the field by reference with its column name, which must match the matching
        /// ColumnNames constant.
        /// </summary>
        public long gidetailprocnum
        {
            get { return _gidetailprocnum; }
            set { setFieldIfDifferent(ref _gidetailprocnum, value, "gidetailprocnum"); }
        }
        public long giproctypenum
        {
            get { return _giproctypenum; }
            set { setFieldIfDifferent(ref _giproctypenum, value, "giproctypenum"); }
        }
        public string detailprocedure
        {
            get { return _detailprocedure; }
            set { setFieldIfDifferent(ref _detailprocedure, value, "detailprocedure"); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        private static string _tableName;

        /// <summary>
        /// Caches typeof(gidetailproc).Name on first read; that text matches the table name passed
        /// to TableDefinition in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null)
                {
                    _tableName = typeof(gidetailproc).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound by reference to its Columns entry in column-array order. Adding
            // a column means adding a field, a property, a line here, a Columns entry and a
            // ColumnDefinition.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
              objectMapper.MapColumn(ref _gidetailprocnum, Columns.GIDETAILPROCNUM);
              objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
              objectMapper.MapColumn(ref _detailprocedure, Columns.DETAILPROCEDURE);
              objectMapper.MapColumn(ref _flags, Columns.FLAGS);
              objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

    public override void SetMaxnumKey(string dataSourceName)
    {
        // Zero means the key is not yet assigned, so a key only comes from the GIDetailProcNum
        // counter for a record that has none.
        if (gidetailprocnum == 0)
        {gidetailprocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIDetailProcNum);}
    }
    public override bool UseNonStandardKeyGeneration { get { return false; } }
        /// <summary>
        /// Each Property string names a private backing field and must be changed along with it.
        /// </summary>
        internal static TableDefinition initTableDef() 
        {
            ColumnDefinition gidetailprocnum = new ColumnDefinition("gidetailprocnum",Meldanix.Data.DataType.INTEGER) { Property="_gidetailprocnum", IsPrimary=true, IsIdentity=false, MaxNumKey=693};
            ColumnDefinition giproctypenum = new ColumnDefinition("giproctypenum",Meldanix.Data.DataType.INTEGER) { Property="_giproctypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition detailprocedure = new ColumnDefinition("detailprocedure",Meldanix.Data.DataType.CHAR, 100) { Property="_detailprocedure", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition flags = new ColumnDefinition("flags",Meldanix.Data.DataType.INTEGER) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            // seqnum is a plain integer with no counter, so its ordering values come from whoever
            // fills the record.
            ColumnDefinition seqnum = new ColumnDefinition("seqnum",Meldanix.Data.DataType.INTEGER) { Property="_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            // Unique index on the key guards against duplicate ids, because the key comes from a
            // counter rather than a database identity column.
            IndexDefinition gidetailproc1 = new IndexDefinition("gidetailproc1", new [] {gidetailprocnum}, DbSpace.Liquibase) { IsUnique=true};
            // Non-unique index on giproctypenum for fetching the detail procedures of one
            // procedure type; seqnum is not part of it.
            IndexDefinition gidetailproc2 = new IndexDefinition("gidetailproc2", new [] {giproctypenum}, DbSpace.Liquibase);

            // Five columns in mapping order and both indexes, all placed in DbSpace.Liquibase like
            // gicondition.
            return new TableDefinition("gidetailproc", new [] {gidetailprocnum,giproctypenum,detailprocedure,flags,seqnum}, new [] {gidetailproc1,gidetailproc2}, DbSpace.Liquibase, typeof(gidetailproc), "dranerel");
        }
        /// <summary>
        /// A new record starts with zeroed numbers and with the default string in detailprocedure.
        /// </summary>
        public gidetailproc()
        {
        }
    }
}
