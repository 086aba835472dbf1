/*
 * Defines the gicondition record type for the Meldanix.Data mapper. initTableDef builds one static
 * TableDefinition with six columns and two indexes, and the nested Columns class creates typed
 * column objects against that definition. Each instance holds one row in private fields, and its
 * public properties write through setFieldIfDifferent. InitializeColumns gives the mapper a lambda
 * that binds each field by reference to its column. Before a save, SetMaxnumKey fills
 * giconditionnum from the GIConditionNum legacy counter, but only while it is still zero.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    /// <summary>
    /// Maps the gicondition table: conditions grouped under an expression by giexpressionnum, each
    /// with a type, a key and a value.
    /// </summary>
    [Serializable]
    public sealed class gicondition : DataObject
    {
        /// <summary>
        /// Returns the one shared definition built by initTableDef during type initialisation, so
        /// every instance reports the same columns and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
          return _tableDef;
        }
        /// <summary>
        /// Plain name constants for code that needs a column name as a string; each must stay equal
        /// to the name used in initTableDef and in the Columns entries.
        /// </summary>
        public static class ColumnNames
        {
            public const string GICONDITIONNUM = "giconditionnum";
            public const string GIEXPRESSIONNUM = "giexpressionnum";
            public const string CONDITIONKEY = "conditionkey";
            public const string FLAGS = "flags";
            public const string GICONDITIONTYPE = "giconditiontype";
            public const string GICONDITIONVALUE = "giconditionvalue";
        }
        /// <summary>
        /// Reading _tableDef from this nested class forces gicondition's static initialisation
        /// first, so the definition exists before any column object is created against it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn GICONDITIONNUM = DatabaseColumn.Create<IntegerColumn>("giconditionnum",_tableDef);
            public static readonly IntegerColumn GIEXPRESSIONNUM = DatabaseColumn.Create<IntegerColumn>("giexpressionnum",_tableDef);
            /// <summary>
            /// conditionkey and giconditionvalue are CHAR columns of 50 characters.
            /// </summary>
            public static readonly CharColumn CONDITIONKEY = DatabaseColumn.Create<CharColumn>("conditionkey",_tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
            public static readonly IntegerColumn GICONDITIONTYPE = DatabaseColumn.Create<IntegerColumn>("giconditiontype",_tableDef);
            public static readonly CharColumn GICONDITIONVALUE = DatabaseColumn.Create<CharColumn>("giconditionvalue",_tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(GICONDITIONNUM,GIEXPRESSIONNUM,CONDITIONKEY,FLAGS,GICONDITIONTYPE,GICONDITIONVALUE);
        }
        /// <summary>
        /// Built once per process by the type initialiser and shared by every instance; static
        /// fields are not part of an instance's serialised state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Zero until a stored row is mapped in or SetMaxnumKey assigns a key; SetMaxnumKey reads
        /// zero as unassigned.
        /// </summary>
        private long _giconditionnum;
        private long _giexpressionnum;
        private string _conditionkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _giconditiontype;
        private string _giconditionvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Each setter passes its backing field by reference together with the column name, so that
        /// string must match ColumnNames exactly.
        /// </summary>
        public long giconditionnum
        {
            get { return _giconditionnum; }
            set { setFieldIfDifferent(ref _giconditionnum, value, "giconditionnum"); }
        }
        public long giexpressionnum
        {
            get { return _giexpressionnum; }
            set { setFieldIfDifferent(ref _giexpressionnum, value, "giexpressionnum"); }
        }
        public string conditionkey
        {
            get { return _conditionkey; }
            set { setFieldIfDifferent(ref _conditionkey, value, "conditionkey"); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        public long giconditiontype
        {
            get { return _giconditiontype; }
            set { setFieldIfDifferent(ref _giconditiontype, value, "giconditiontype"); }
        }
        public string giconditionvalue
        {
            get { return _giconditionvalue; }
            set { setFieldIfDifferent(ref _giconditionvalue, value, "giconditionvalue"); }
        }

        private static string _tableName;

        /// <summary>
        /// Caches the class name on first read; it is the same text as the table name given to
        /// TableDefinition, so renaming the class would change what this returns.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null)
                {
                    _tableName = typeof(gicondition).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and binds each private field by reference to its
            // typed column, in the same order as the column array in initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
              objectMapper.MapColumn(ref _giconditionnum, Columns.GICONDITIONNUM);
              objectMapper.MapColumn(ref _giexpressionnum, Columns.GIEXPRESSIONNUM);
              objectMapper.MapColumn(ref _conditionkey, Columns.CONDITIONKEY);
              objectMapper.MapColumn(ref _flags, Columns.FLAGS);
              objectMapper.MapColumn(ref _giconditiontype, Columns.GICONDITIONTYPE);
              objectMapper.MapColumn(ref _giconditionvalue, Columns.GICONDITIONVALUE);
            });
        }

    /// <summary>
    /// dataSourceName is only passed on to KeyGenerator.GenerateLegacyKey along with the
    /// GIConditionNum counter.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        // Zero means the key is not yet assigned; a condition that already has a key keeps it when
        // saved again.
        if (giconditionnum == 0)
        {giconditionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIConditionNum);}
    }
    public override bool UseNonStandardKeyGeneration { get { return false; } }
        /// <summary>
        /// Each Property string names a private backing field, so renaming that field means
        /// changing the string here too.
        /// </summary>
        internal static TableDefinition initTableDef() 
        {
            // The primary key is fed by the legacy counter given in MaxNumKey, not by a database
            // identity column.
            ColumnDefinition giconditionnum = new ColumnDefinition("giconditionnum",Meldanix.Data.DataType.INTEGER) { Property="_giconditionnum", IsPrimary=true, IsIdentity=false, MaxNumKey=755};
            // giexpressionnum has no counter, so nothing in this type assigns it; it holds
            // whatever expression number the record is given.
            ColumnDefinition giexpressionnum = new ColumnDefinition("giexpressionnum",Meldanix.Data.DataType.INTEGER) { Property="_giexpressionnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition conditionkey = new ColumnDefinition("conditionkey",Meldanix.Data.DataType.CHAR, 50) { Property="_conditionkey", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition flags = new ColumnDefinition("flags",Meldanix.Data.DataType.INTEGER) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition giconditiontype = new ColumnDefinition("giconditiontype",Meldanix.Data.DataType.INTEGER) { Property="_giconditiontype", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition giconditionvalue = new ColumnDefinition("giconditionvalue",Meldanix.Data.DataType.CHAR, 50) { Property="_giconditionvalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            // Unlike the biopsy tables, this table and its indexes are placed in DbSpace.Liquibase
            // rather than DbSpace.SCHEMA.
            IndexDefinition gicondition1 = new IndexDefinition("gicondition1", new [] {giconditionnum}, DbSpace.Liquibase) { IsUnique=true};
            // Non-unique index on giexpressionnum so that all conditions of one expression can be
            // fetched together.
            IndexDefinition gicondition2 = new IndexDefinition("gicondition2", new [] {giexpressionnum}, DbSpace.Liquibase);

            // Registers all six columns in mapping order and both indexes, ties the definition to
            // this type, and passes the dranerel string.
            return new TableDefinition("gicondition", new [] {giconditionnum,giexpressionnum,conditionkey,flags,giconditiontype,giconditionvalue}, new [] {gicondition1,gicondition2}, DbSpace.Liquibase, typeof(gicondition), "dranerel");
        }
        /// <summary>
        /// A new instance has every long field at zero and both CHAR fields at the default string,
        /// ready for SetMaxnumKey to give it a key.
        /// </summary>
        public gicondition()
        {
        }
    }
}
