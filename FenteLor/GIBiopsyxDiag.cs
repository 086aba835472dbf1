/*
 * Maps rows of the gibiopsyxdiag table, each pairing a gibiopsynum with a diagnum plus a seqnum
 * and flags. It follows the same pattern as gibiopsy: private long fields, properties that write
 * through setFieldIfDifferent, a map action binding each field to its typed column, and one static
 * table definition. Unlike gibiopsy, no column is primary and SetMaxnumKey does nothing, so every
 * value, gibiopsynum included, comes only from the caller or the mapper.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable]
    public sealed class gibiopsyxdiag : DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
          return _tableDef;
        }
        public static class ColumnNames
        {
            public const string GIBIOPSYNUM = "gibiopsynum";
            public const string DIAGNUM = "diagnum";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Accessing these handles forces the outer type's static initializer to run, so _tableDef
        /// is ready before DatabaseColumn.Create reads it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn GIBIOPSYNUM = DatabaseColumn.Create<IntegerColumn>("gibiopsynum",_tableDef);
            public static readonly IntegerColumn DIAGNUM = DatabaseColumn.Create<IntegerColumn>("diagnum",_tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum",_tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(GIBIOPSYNUM,DIAGNUM,SEQNUM,FLAGS);
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _gibiopsynum;
        private long _diagnum;
        private long _seqnum;
        private long _flags;
        /// <summary>
        /// All four fields default to zero. No default string is needed because the table has no
        /// text columns.
        /// </summary>
        public long gibiopsynum
        {
            get { return _gibiopsynum; }
            set { setFieldIfDifferent(ref _gibiopsynum, value, "gibiopsynum"); }
        }
        public long diagnum
        {
            get { return _diagnum; }
            set { setFieldIfDifferent(ref _diagnum, value, "diagnum"); }
        }
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private static string _tableName;

        public static string TableName {
            get {
                if (_tableName == null)
                {
                    // Yields "gibiopsyxdiag", matching the table name passed in initTableDef.
                    _tableName = typeof(gibiopsyxdiag).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Binds the four fields by reference in table order. Loaded values land in the fields
        /// directly, not through the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
              objectMapper.MapColumn(ref _gibiopsynum, Columns.GIBIOPSYNUM);
              objectMapper.MapColumn(ref _diagnum, Columns.DIAGNUM);
              objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
              objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

    /// <summary>
    /// Empty: no key is generated for this table, so a zero gibiopsynum stays zero unless something
    /// assigns it.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    public override bool UseNonStandardKeyGeneration { get { return false; } }
        internal static TableDefinition initTableDef() 
        {
            // Here gibiopsynum is neither primary nor given a MaxNumKey, unlike the same-named
            // column in gibiopsy.
            ColumnDefinition gibiopsynum = new ColumnDefinition("gibiopsynum",Meldanix.Data.DataType.INTEGER) { Property="_gibiopsynum", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition diagnum = new ColumnDefinition("diagnum",Meldanix.Data.DataType.INTEGER) { Property="_diagnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition seqnum = new ColumnDefinition("seqnum",Meldanix.Data.DataType.INTEGER) { Property="_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition flags = new ColumnDefinition("flags",Meldanix.Data.DataType.INTEGER) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            // The only index is non-unique on gibiopsynum, so it allows several rows for one
            // gibiopsynum. Nothing in the definition prevents a gibiopsynum and diagnum pair from
            // repeating.
            IndexDefinition gibiopsyxdiag1 = new IndexDefinition("gibiopsyxdiag1", new [] {gibiopsynum}, DbSpace.SCHEMA);

            return new TableDefinition("gibiopsyxdiag", new [] {gibiopsynum,diagnum,seqnum,flags}, new [] {gibiopsyxdiag1}, DbSpace.SCHEMA, typeof(gibiopsyxdiag), "dranerel");
        }
        public gibiopsyxdiag()
        {
        }
    }
}
