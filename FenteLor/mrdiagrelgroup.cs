/*
 * Maps a row of mrdiagrelgroup: a numeric key diagrelgroupnum, a diagrelgroup code of up to 20
 * characters, and a description of up to 255. It is the only table here without a flags column. As
 * in mrcustomholdreason, the key column is primary with a unique index. SetMaxnumKey assigns that
 * key from KeyGenerator while it is zero. initTableDef builds the definition once per type,
 * Columns binds to it, and InitializeColumns maps the three fields by reference.
 */
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [global::System.Serializable]
    public sealed class mrdiagrelgroup : DataObject
    {
        private long _diagrelgroupnum;
        /// <summary>
        /// Both text fields start at the shared default string from Default rather than null.
        /// </summary>
        private string _diagrelgroup = Default.ONBASE_DEFAULT_STRING;
        private string _diagrelgroupdesc = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Stays null until TableName is first read, then holds the class name.
        /// </summary>
        private static string _tableName;

        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long diagrelgroupnum
        {
            get { return _diagrelgroupnum; }
            set { setFieldIfDifferent(ref _diagrelgroupnum, value, "diagrelgroupnum"); }
        }

        public string diagrelgroup
        {
            get { return _diagrelgroup; }
            set { setFieldIfDifferent(ref _diagrelgroup, value, "diagrelgroup"); }
        }

        public string diagrelgroupdesc
        {
            get { return _diagrelgroupdesc; }
            set { setFieldIfDifferent(ref _diagrelgroupdesc, value, "diagrelgroupdesc"); }
        }
    
        /// <summary>
        /// Gets the name of the table (value is "mrdiagrelgroup"). This table is under the dranerel schema.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mrdiagrelgroup).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Declaration of database columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// First use of Columns reads _tableDef and so triggers the outer static initializer,
            /// which must already have built the definition.
            /// </summary>
            public static readonly IntegerColumn DIAGRELGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diagrelgroupnum", _tableDef);
            public static readonly CharColumn DIAGRELGROUP = DatabaseColumn.Create<CharColumn>("diagrelgroup", _tableDef);
            public static readonly CharColumn DIAGRELGROUPDESC = DatabaseColumn.Create<CharColumn>("diagrelgroupdesc", _tableDef);

            /// <summary>
            /// All mirrors the column order c_53, c_54, c_55 used in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DIAGRELGROUPNUM, DIAGRELGROUP, DIAGRELGROUPDESC });
        }

        /// <summary>
        /// Declaration of column names for this table
        /// </summary>
        public static class ColumnNames
        {
            public const string DIAGRELGROUPNUM = "diagrelgroupnum";
            public const string DIAGRELGROUP = "diagrelgroup";
            public const string DIAGRELGROUPDESC = "diagrelgroupdesc";
        }

        protected sealed override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, so the mapper reads and fills them without going through
            // the setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _diagrelgroupnum, Columns.DIAGRELGROUPNUM);
                objectMapper.MapColumn(ref _diagrelgroup, Columns.DIAGRELGROUP);
                objectMapper.MapColumn(ref _diagrelgroupdesc, Columns.DIAGRELGROUPDESC);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero marks a key that has not been assigned. A new object with diagrelgroupnum 0
            // gets a generated value, while one already holding 7 is left unchanged.
            if (diagrelgroupnum == 0)
            {
                // Setting the property rather than the field sends the generated key through
                // setFieldIfDifferent.
                diagrelgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DiagRelGroupNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            // Literals are used instead of Columns, because Columns would read _tableDef, which is
            // still null during this call.
            const string i_53 = "diagrelgroupnum";
            const string i_54 = "diagrelgroup";
            const string i_55 = "diagrelgroupdesc";

            // This is the only primary column and the only one with a MaxNumKey, matching the key
            // that SetMaxnumKey fills.
            ColumnDefinition c_53 = new ColumnDefinition(i_53, DataType.INTEGER) { Property = "_diagrelgroupnum", IsPrimary = true, MaxNumKey = 532 };

            // diagrelgroup is limited to 20 characters and diagrelgroupdesc to 255; the string
            // setters do not check these limits.
            ColumnDefinition c_54 = new ColumnDefinition(i_54, DataType.CHAR, 20) { Property = "_diagrelgroup" };

            ColumnDefinition c_55 = new ColumnDefinition(i_55, DataType.CHAR, 255) { Property = "_diagrelgroupdesc" };
        
            // Unlike the other tables, this table and its indexes use DbSpace.MR instead of
            // DRANEREL. The unique index enforces one row per diagrelgroupnum; the second index on
            // diagrelgroup is not unique, so codes may repeat.
            IndexDefinition[] indexDefs = {

                new IndexDefinition("mrdiagrelgroup1", new[] { c_53 }, DbSpace.MR) { IsUnique = true },

                new IndexDefinition("mrdiagrelgroup3", new[] { c_54 }, DbSpace.MR),
            };

            // The table still belongs to the dranerel schema even though its storage space is MR.
            return new TableDefinition("mrdiagrelgroup", new[] { c_53, c_54, c_55 }, indexDefs, DbSpace.MR, typeof(mrdiagrelgroup), "dranerel");
        }

        /// <summary>
        /// The static initializer that calls initTableDef runs once per type, so every instance and
        /// the Columns fields share this one definition.
        /// </summary>
        [global::System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
