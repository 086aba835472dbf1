/*
 * Maps rows of the rptadmindashboard table onto a data object with four BIGINT columns, each held
 * in a long field. initTableDef builds the definition once into the static _tableDef.
 * GetTableDefinition returns it, and the typed columns in Columns are created from it.
 * InitializeColumns binds the four backing fields by reference to those columns. Each setter
 * reports changes through setFieldIfDifferent with the column name. No column is primary, none has
 * a nonzero MaxNumKey, and no index is declared, so SetMaxnumKey has nothing to do.
 */
namespace FenteLor
{
    /// <summary>For internal use only.</summary>
    [System.Serializable]
    public sealed class rptadmindashboard : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets <see cref="_dashboardnum"/>
        /// </summary>
        public long dashboardnum
        {
            get { return _dashboardnum; }
            // The name passed here matches ColumnNames.DASHBOARDNUM, so a column rename has to
            // update both strings.
            set { setFieldIfDifferent(ref _dashboardnum, value, "dashboardnum"); }
        }
        private long _dashboardnum;

        /// <summary>
        /// Gets or sets <see cref="_dashboardtype"/>
        /// </summary>
        public long dashboardtype
        {
            get { return _dashboardtype; }
            // The four setters share the same pattern: the backing field goes by reference and the
            // column name goes as a literal.
            set { setFieldIfDifferent(ref _dashboardtype, value, "dashboardtype"); }
        }
        private long _dashboardtype;

        /// <summary>
        /// Gets or sets <see cref="_obversion"/>
        /// </summary>
        public long obversion
        {
            get { return _obversion; }
            set { setFieldIfDifferent(ref _obversion, value, "obversion"); }
        }
        private long _obversion;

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
                // The name is cached on first read from the type name, which yields
                // rptadmindashboard. Concurrent first reads store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.rptadmindashboard).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, and the four mappings follow the order of the
            // definitions in initTableDef and of Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _dashboardnum, Columns.DASHBOARDNUM);
                objectMapper.MapColumn(ref _dashboardtype, Columns.DASHBOARDTYPE);
                objectMapper.MapColumn(ref _obversion, Columns.OBVERSION);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because every MaxNumKey is 0, so dashboardnum is never generated here and keeps
        /// whatever the caller assigns, 0 by default.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// This is fixed at false, as in the other tables in this set.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        [System.NonSerialized()]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // All four columns are BIGINT with IsPrimary false, so the definition marks no column
            // as identifying a row.
            Meldanix.Data.ColumnDefinition[] x = {
                new Meldanix.Data.ColumnDefinition("dashboardnum", Meldanix.Data.DataType.BIGINT){Property = "_dashboardnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("dashboardtype", Meldanix.Data.DataType.BIGINT){Property = "_dashboardtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("obversion", Meldanix.Data.DataType.BIGINT){Property = "_obversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.BIGINT){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            // An empty index array is passed, so the table declares no index at all.
            return new Meldanix.Data.TableDefinition(TableName, x, new Meldanix.Data.IndexDefinition[]{}, Meldanix.Data.DbSpace.HshRlTx, typeof(rptadmindashboard), "dranerel");
        }

        /// <summary>The column information for this table.</summary>
        public static class Columns
        {
            /// <summary>Column <see cref="rptadmindashboard.dashboardnum"/></summary>
            public static readonly Meldanix.Data.IntegerColumn DASHBOARDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dashboardnum", _tableDef);
            /// <summary>Column <see cref="rptadmindashboard.dashboardtype"/></summary>
            public static readonly Meldanix.Data.IntegerColumn DASHBOARDTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dashboardtype", _tableDef);
            /// <summary>Column <see cref="rptadmindashboard.obversion"/></summary>
            public static readonly Meldanix.Data.IntegerColumn OBVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("obversion", _tableDef);
            /// <summary>Column <see cref="rptadmindashboard.flags"/></summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>All columns in this table.</summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { DASHBOARDNUM, DASHBOARDTYPE, OBVERSION, FLAGS });
                }

        /// <summary>The string constants for column names for this table.</summary>
        public static class ColumnNames
        {
            /// <summary>Column <see cref="rptadmindashboard.dashboardnum"/></summary>
            public const string DASHBOARDNUM = "dashboardnum";
            /// <summary>Column <see cref="rptadmindashboard.dashboardtype"/></summary>
            public const string DASHBOARDTYPE = "dashboardtype";
            /// <summary>Column <see cref="rptadmindashboard.obversion"/></summary>
            public const string OBVERSION = "obversion";
            /// <summary>Column <see cref="rptadmindashboard.flags"/></summary>
            public const string FLAGS = "flags";
        }
    }
}
