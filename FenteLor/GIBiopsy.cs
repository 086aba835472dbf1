/*
 * Maps one row of the gibiopsy table to a serializable DataObject. Ten private fields hold the
 * column values; the public properties read those fields directly and write them through the base
 * class's setFieldIfDifferent along with the column name. InitializeColumns binds each field by
 * reference to its typed column so the mapper can fill it or read it. The static definition built
 * by initTableDef is the one schema source, and both GetTableDefinition and the typed Columns hand
 * it out. SetMaxnumKey fills the primary key from the key generator only while that key is still
 * zero.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable]
    public sealed class gibiopsy : DataObject
    {
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same schema object
        /// instead of building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
          return _tableDef;
        }
        /// <summary>
        /// Plain string constants for the column names. Each one has to stay equal to the name
        /// given to the matching ColumnDefinition in initTableDef, because nothing in the code ties
        /// the two together.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIBIOPSYNUM = "gibiopsynum";
            public const string GIPATHOLOGYNUM = "gipathologynum";
            public const string GIFINDTYPENUM = "gifindtypenum";
            public const string GIFINDINGNUM = "gifindingnum";
            public const string SPECIMENDESC = "specimendesc";
            public const string CLINICALHISTORY = "clinicalhistory";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
            public const string GIQUANTITY = "giquantity";
            public const string GIBIOPSYPRIORITY = "gibiopsypriority";
        }
        /// <summary>
        /// Typed column handles bound to _tableDef. Reading _tableDef from this nested class runs
        /// gibiopsy's static initializer first, so initTableDef has finished before any handle is
        /// created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn GIBIOPSYNUM = DatabaseColumn.Create<IntegerColumn>("gibiopsynum",_tableDef);
            public static readonly IntegerColumn GIPATHOLOGYNUM = DatabaseColumn.Create<IntegerColumn>("gipathologynum",_tableDef);
            public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>("gifindtypenum",_tableDef);
            public static readonly IntegerColumn GIFINDINGNUM = DatabaseColumn.Create<IntegerColumn>("gifindingnum",_tableDef);
            public static readonly VarcharColumn SPECIMENDESC = DatabaseColumn.Create<VarcharColumn>("specimendesc",_tableDef);
            public static readonly CharColumn CLINICALHISTORY = DatabaseColumn.Create<CharColumn>("clinicalhistory",_tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum",_tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
            public static readonly IntegerColumn GIQUANTITY = DatabaseColumn.Create<IntegerColumn>("giquantity",_tableDef);
            public static readonly CharColumn GIBIOPSYPRIORITY = DatabaseColumn.Create<CharColumn>("gibiopsypriority",_tableDef);
            /// <summary>
            /// All bundles the ten handles in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(GIBIOPSYNUM,GIPATHOLOGYNUM,GIFINDTYPENUM,GIFINDINGNUM,SPECIMENDESC,CLINICALHISTORY,SEQNUM,FLAGS,GIQUANTITY,GIBIOPSYPRIORITY);
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _gibiopsynum;
        private long _gipathologynum;
        private long _gifindtypenum;
        private long _gifindingnum;
        /// <summary>
        /// String fields start at the shared default string rather than null, and the long fields
        /// start at zero. A zero gibiopsynum is what SetMaxnumKey reads as "no key yet".
        /// </summary>
        private string _specimendesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clinicalhistory = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _seqnum;
        private long _flags;
        private long _giquantity;
        private string _gibiopsypriority = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public long gibiopsynum
        {
            get { return _gibiopsynum; }
            // Each setter passes its backing field by reference, plus the column name spelled as
            // in ColumnNames, to the base class helper.
            set { setFieldIfDifferent(ref _gibiopsynum, value, "gibiopsynum"); }
        }
        public long gipathologynum
        {
            get { return _gipathologynum; }
            set { setFieldIfDifferent(ref _gipathologynum, value, "gipathologynum"); }
        }
        public long gifindtypenum
        {
            get { return _gifindtypenum; }
            set { setFieldIfDifferent(ref _gifindtypenum, value, "gifindtypenum"); }
        }
        public long gifindingnum
        {
            get { return _gifindingnum; }
            set { setFieldIfDifferent(ref _gifindingnum, value, "gifindingnum"); }
        }
        public string specimendesc
        {
            get { return _specimendesc; }
            set { setFieldIfDifferent(ref _specimendesc, value, "specimendesc"); }
        }
        public string clinicalhistory
        {
            get { return _clinicalhistory; }
            set { setFieldIfDifferent(ref _clinicalhistory, value, "clinicalhistory"); }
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
        public long giquantity
        {
            get { return _giquantity; }
            set { setFieldIfDifferent(ref _giquantity, value, "giquantity"); }
        }
        public string gibiopsypriority
        {
            get { return _gibiopsypriority; }
            set { setFieldIfDifferent(ref _gibiopsypriority, value, "gibiopsypriority"); }
        }

        private static string _tableName;

        /// <summary>
        /// Computed lazily from the class name, which gives "gibiopsy", the same text as the table
        /// name in initTableDef. Renaming the class would change this value but not the definition.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null)
                {
                    _tableName = typeof(gibiopsy).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers a callback instead of mapping right away. The mapper receives each backing
        /// field by reference, so it can read a value and also write a loaded value straight into
        /// the field, bypassing the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
              objectMapper.MapColumn(ref _gibiopsynum, Columns.GIBIOPSYNUM);
              objectMapper.MapColumn(ref _gipathologynum, Columns.GIPATHOLOGYNUM);
              objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
              objectMapper.MapColumn(ref _gifindingnum, Columns.GIFINDINGNUM);
              objectMapper.MapColumn(ref _specimendesc, Columns.SPECIMENDESC);
              objectMapper.MapColumn(ref _clinicalhistory, Columns.CLINICALHISTORY);
              objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
              objectMapper.MapColumn(ref _flags, Columns.FLAGS);
              objectMapper.MapColumn(ref _giquantity, Columns.GIQUANTITY);
              objectMapper.MapColumn(ref _gibiopsypriority, Columns.GIBIOPSYPRIORITY);
            });
        }

    public override void SetMaxnumKey(string dataSourceName)
    {
        // Only a zero key is replaced. A new object with gibiopsynum 0 gets a generated key, while
        // one already holding, say, 42 keeps it. Calling this twice therefore does not issue a
        // second key.
        if (gibiopsynum == 0)
        {gibiopsynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIBiopsyNum);}
    }
    public override bool UseNonStandardKeyGeneration { get { return false; } }
        internal static TableDefinition initTableDef() 
        {
            // gibiopsynum is the only primary column and the only one with a nonzero MaxNumKey.
            // Property names the private field as a string, so renaming _gibiopsynum or any other
            // backing field needs the matching Property text changed too.
            ColumnDefinition gibiopsynum = new ColumnDefinition("gibiopsynum",Meldanix.Data.DataType.INTEGER) { Property="_gibiopsynum", IsPrimary=true, IsIdentity=false, MaxNumKey=784};
            ColumnDefinition gipathologynum = new ColumnDefinition("gipathologynum",Meldanix.Data.DataType.INTEGER) { Property="_gipathologynum", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition gifindtypenum = new ColumnDefinition("gifindtypenum",Meldanix.Data.DataType.INTEGER) { Property="_gifindtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition gifindingnum = new ColumnDefinition("gifindingnum",Meldanix.Data.DataType.INTEGER) { Property="_gifindingnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            // Text widths are fixed here: specimendesc is VARCHAR up to 64000, clinicalhistory is
            // CHAR 255 and gibiopsypriority is CHAR 20.
            ColumnDefinition specimendesc = new ColumnDefinition("specimendesc",Meldanix.Data.DataType.VARCHAR, 64000) { Property="_specimendesc", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition clinicalhistory = new ColumnDefinition("clinicalhistory",Meldanix.Data.DataType.CHAR, 255) { Property="_clinicalhistory", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition seqnum = new ColumnDefinition("seqnum",Meldanix.Data.DataType.INTEGER) { Property="_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition flags = new ColumnDefinition("flags",Meldanix.Data.DataType.INTEGER) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition giquantity = new ColumnDefinition("giquantity",Meldanix.Data.DataType.INTEGER) { Property="_giquantity", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            ColumnDefinition gibiopsypriority = new ColumnDefinition("gibiopsypriority",Meldanix.Data.DataType.CHAR, 20) { Property="_gibiopsypriority", IsPrimary=false, IsIdentity=false, MaxNumKey=0};
            // gibiopsy1 makes gibiopsynum unique. gibiopsy2 is non-unique and keyed on
            // gipathologynum then seqnum, so the index allows many rows to share one pathology
            // number.
            IndexDefinition gibiopsy1 = new IndexDefinition("gibiopsy1", new [] {gibiopsynum}, DbSpace.SCHEMA) { IsUnique=true};
            IndexDefinition gibiopsy2 = new IndexDefinition("gibiopsy2", new [] {gipathologynum,seqnum}, DbSpace.SCHEMA);

            // The column order in this array is the same order repeated in Columns.All and in the
            // map action.
            return new TableDefinition("gibiopsy", new [] {gibiopsynum,gipathologynum,gifindtypenum,gifindingnum,specimendesc,clinicalhistory,seqnum,flags,giquantity,gibiopsypriority}, new [] {gibiopsy1,gibiopsy2}, DbSpace.SCHEMA, typeof(gibiopsy), "dranerel");
        }
        public gibiopsy()
        {
        }
    }
}
