/*
 * Maps rows of the rimageserver table onto a data object: two short CHAR columns of lengths 4 and
 * 2, plus a BIGINT flags value. initTableDef fills the static _tableDef once. GetTableDefinition
 * returns it, and the typed columns in Columns are created from it. InitializeColumns binds the
 * three backing fields to those columns by reference. Setters report changes through
 * setFieldIfDifferent using the column name. The table has no primary column and no index, and
 * SetMaxnumKey assigns nothing.
 */
namespace FenteLor
{
    /// <summary>For internal use only.</summary>
    [System.Serializable]
    public sealed class rimageserver : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets <see cref="_rimageposerver"/>
        /// </summary>
        public string rimageposerver
        {
            get { return _rimageposerver; }
            // The literal passed here matches ColumnNames.RIMAGEPOSERVER; a column rename has to
            // update both.
            set { setFieldIfDifferent(ref _rimageposerver, value, "rimageposerver"); }
        }
        /// <summary>
        /// Both string fields start as the shared Common.Default string instead of null, so a
        /// freshly built object already holds a value for each CHAR column.
        /// </summary>
        private string _rimageposerver = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets <see cref="_rimagesystemid"/>
        /// </summary>
        public string rimagesystemid
        {
            get { return _rimagesystemid; }
            set { setFieldIfDifferent(ref _rimagesystemid, value, "rimagesystemid"); }
        }
        /// <summary>
        /// Same default as rimageposerver; it stays in place until the property is assigned.
        /// </summary>
        private string _rimagesystemid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets <see cref="_flags"/>
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        private long _flags;

        /// <summary>
        /// Gets the name of the datasource table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is computed once from the type name, which yields rimageserver. Racing
                // first reads store the same value.
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.rimageserver).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each mapping ties a field, by reference, to the typed column of the same name. The
            // captured instance means later calls act on this object's fields.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _rimageposerver, Columns.RIMAGEPOSERVER);
                objectMapper.MapColumn(ref _rimagesystemid, Columns.RIMAGESYSTEMID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because no column has a nonzero MaxNumKey, so there is no key to generate.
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
                new Meldanix.Data.ColumnDefinition("rimageposerver", Meldanix.Data.DataType.CHAR, 4){Property = "_rimageposerver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("rimagesystemid", Meldanix.Data.DataType.CHAR, 2){Property = "_rimagesystemid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.BIGINT){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            // An empty index array is passed and no column is marked primary, so the definition
            // declares no key or index for this table.
            return new Meldanix.Data.TableDefinition(TableName, x, new Meldanix.Data.IndexDefinition[]{}, Meldanix.Data.DbSpace.HshRlTx, typeof(rimageserver), "dranerel");
        }

        /// <summary>The column information for this table.</summary>
        public static class Columns
        {
            /// <summary>Column <see cref="rimageserver.rimageposerver"/></summary>
            public static readonly Meldanix.Data.CharColumn RIMAGEPOSERVER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rimageposerver", _tableDef);
            /// <summary>Column <see cref="rimageserver.rimagesystemid"/></summary>
            public static readonly Meldanix.Data.CharColumn RIMAGESYSTEMID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rimagesystemid", _tableDef);
            /// <summary>Column <see cref="rimageserver.flags"/></summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>All columns in this table.</summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { RIMAGEPOSERVER, RIMAGESYSTEMID, FLAGS });
                }

        /// <summary>The string constants for column names for this table.</summary>
        public static class ColumnNames
        {
            /// <summary>Column <see cref="rimageserver.rimageposerver"/></summary>
            public const string RIMAGEPOSERVER = "rimageposerver";
            /// <summary>Column <see cref="rimageserver.rimagesystemid"/></summary>
            public const string RIMAGESYSTEMID = "rimagesystemid";
            /// <summary>Column <see cref="rimageserver.flags"/></summary>
            public const string FLAGS = "flags";
        }
    }
}
