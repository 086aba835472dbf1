/*
 * Maps the eplansubtype table onto a serializable DataObject; its rows hold a numeric subtype key,
 * a name, an integer flags value and a text tag. initTableDef builds the schema once into the
 * static _tableDef, which the nested Columns class reads when it first initializes.
 * InitializeColumns then pairs each private field with its typed column by reference. Property
 * setters forward every write to setFieldIfDifferent with the column's name. SetMaxnumKey gives a
 * new subtype its key only while the key is still zero.
 */
using Meldanix.Data;

namespace FenteLor
{
    // ReSharper disable once InconsistentNaming
    [System.Serializable]
    public sealed class eplansubtype : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn EPSUBTYPENUM = DatabaseColumn.Create<IntegerColumn>("epsubtypenum", _tableDef);
            public static readonly CharColumn EPSUBTYPENAME = DatabaseColumn.Create<CharColumn>("epsubtypename", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn EPSUBTYPETAG = DatabaseColumn.Create<CharColumn>("epsubtypetag", _tableDef);
            /// <summary>
            /// All lists the four columns in the same order as initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(EPSUBTYPENUM, EPSUBTYPENAME, FLAGS, EPSUBTYPETAG);            
        }        

        public static class ColumnNames
        {
            /// <summary>
            /// These are plain string copies of the column names; keep them spelled exactly as in
            /// Columns and initTableDef.
            /// </summary>
            public const string EPSUBTYPENUM = "epsubtypenum";
            public const string EPSUBTYPENAME = "epsubtypename";
            public const string FLAGS = "flags";
            public const string EPSUBTYPETAG = "epsubtypetag";
        }        

        private long _epsubtypenum;
        private string _epsubtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// flags is stored as a single integer, and this class gives no meaning to its individual
        /// bits.
        /// </summary>
        private long _flags;
        /// <summary>
        /// Text fields start at the shared default string rather than null.
        /// </summary>
        private string _epsubtypetag = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        /// <summary>
        /// Gets the TableDefinition for this DataObject.
        /// </summary>
        /// <returns>TableDefinition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {            
            return _tableDef;
        }
        public eplansubtype()
        {
        }

        [System.NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();

        public long epsubtypenum
        {
            get { return _epsubtypenum; }
            set { setFieldIfDifferent(ref _epsubtypenum, value, "epsubtypenum"); }
        }

        ///<summary>
        ///subtype name 
        ///</summary>
        public string epsubtypename
        {
            get { return _epsubtypename; }
            set { setFieldIfDifferent(ref _epsubtypename, value, "epsubtypename"); }
        }

        public long flags
        {
            get { return _flags; }
            // Like every setter here, this goes through setFieldIfDifferent and passes the column
            // name as the last argument.
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        ///<summary>
        ///subtype tag 
        ///</summary>
        public string epsubtypetag
        {
            get { return _epsubtypetag; }
            set { setFieldIfDifferent(ref _epsubtypetag, value, "epsubtypetag"); }
        }
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The value is cached after the first read; the class name equals the table
                    // name in initTableDef.
                    _tableName = typeof(eplansubtype).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _epsubtypenum, Columns.EPSUBTYPENUM);
                objectMapper.MapColumn(ref _epsubtypename, Columns.EPSUBTYPENAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _epsubtypetag, Columns.EPSUBTYPETAG);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new subtype with epsubtypenum 0 receives a key from KeyGenerator for
            // LegacyKeys.EPSubTypeNum. One loaded with 3 keeps 3, so a repeat call leaves the key
            // unchanged.
            if (epsubtypenum == 0)
            {
                epsubtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPSubTypeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var epsubtypenumDef = new Meldanix.Data.ColumnDefinition("epsubtypenum", Meldanix.Data.DataType.Integer);
            epsubtypenumDef.Property = "_epsubtypenum";
            epsubtypenumDef.IsPrimary = true;
            epsubtypenumDef.IsIdentity = false;
            // The key column alone gets a nonzero MaxNumKey; all three other columns set 0.
            epsubtypenumDef.MaxNumKey = 634;

            var epsubtypenameDef = new Meldanix.Data.ColumnDefinition("epsubtypename", Meldanix.Data.DataType.Char, 64);
            epsubtypenameDef.Property = "_epsubtypename";
            epsubtypenameDef.IsPrimary = false;
            epsubtypenameDef.IsIdentity = false;
            epsubtypenameDef.MaxNumKey = 0;

            var flagsDef = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            flagsDef.Property = "_flags";
            flagsDef.IsPrimary = false;
            flagsDef.IsIdentity = false;
            flagsDef.MaxNumKey = 0;

            // The tag is capped at 50 characters and the name at 64.
            var epsubtypetagDef = new Meldanix.Data.ColumnDefinition("epsubtypetag", Meldanix.Data.DataType.Char, 50);
            epsubtypetagDef.Property = "_epsubtypetag";
            epsubtypetagDef.IsPrimary = false;
            epsubtypetagDef.IsIdentity = false;
            epsubtypetagDef.MaxNumKey = 0;


            // This unique index covers the key only and sits in TABLEIDX like the table. The
            // TableDefinition column array fixes the schema order.
            var index0 = new Meldanix.Data.IndexDefinition("eplansubtype1", new Meldanix.Data.ColumnDefinition[] { epsubtypenumDef }, Meldanix.Data.DbSpace.TABLEIDX);
            index0.IsUnique = true;
            return new Meldanix.Data.TableDefinition("eplansubtype", new Meldanix.Data.ColumnDefinition[] { epsubtypenumDef, epsubtypenameDef, flagsDef, epsubtypetagDef }, new Meldanix.Data.IndexDefinition[] { index0 }, Meldanix.Data.DbSpace.TABLEIDX, typeof(FenteLor.eplansubtype), "dranerel");
        }
    }
}
