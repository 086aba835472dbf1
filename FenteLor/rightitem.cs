/*
 * Maps rows of the rightitem table onto a data object with a BIGINT item number and a CHAR key
 * value of length 250. initTableDef builds the column definitions once into the static _tableDef.
 * GetTableDefinition returns that definition, and Columns creates its typed columns from it.
 * InitializeColumns binds both backing fields to those columns, and each setter passes its field
 * and name to setFieldIfDifferent. The table has no primary column, no index and no generated key.
 */
namespace FenteLor
{
    /// <summary>For internal use only.</summary>
    [System.Serializable]
    public sealed class rightitem : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets <see cref="_itemnum"/>
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        private long _itemnum;

        /// <summary>
        /// Gets or sets <see cref="_keyvaluechar"/>
        /// </summary>
        public string keyvaluechar
        {
            get { return _keyvaluechar; }
            // The name passed here equals ColumnNames.KEYVALUECHAR, so both strings must change
            // together.
            set { setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar"); }
        }
        /// <summary>
        /// The field starts as the shared Common.Default string rather than null, so a new object
        /// carries that value until it is assigned.
        /// </summary>
        private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets the name of the datasource table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is cached on first read as the type name, which gives rightitem.
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.rightitem).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // itemnum is mapped before keyvaluechar, the same order used by the column definitions
            // and Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
            });
        }

        /// <summary>
        /// Nothing is generated here because both MaxNumKey values in initTableDef are 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        [System.NonSerialized()]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] x = {
                new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.BIGINT){Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("keyvaluechar", Meldanix.Data.DataType.CHAR, 250){Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            // An empty index array and DbSpace.Seq are passed here, while the other tables in this
            // set use DbSpace.HshRlTx.
            return new Meldanix.Data.TableDefinition(TableName, x, new Meldanix.Data.IndexDefinition[]{}, Meldanix.Data.DbSpace.Seq, typeof(rightitem), "dranerel");
        }

        /// <summary>The column information for this table.</summary>
        public static class Columns
        {
            /// <summary>Column <see cref="rightitem.itemnum"/></summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            /// <summary>Column <see cref="rightitem.keyvaluechar"/></summary>
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", _tableDef);
            /// <summary>All columns in this table.</summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ITEMNUM, KEYVALUECHAR });
                }

        /// <summary>The string constants for column names for this table.</summary>
        public static class ColumnNames
        {
            /// <summary>Column <see cref="rightitem.itemnum"/></summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>Column <see cref="rightitem.keyvaluechar"/></summary>
            public const string KEYVALUECHAR = "keyvaluechar";
        }
    }
}
