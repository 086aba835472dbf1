/*
 * Maps rows of the rolestable table onto a data object. The row has a BIGINT role number, a CHAR
 * name of length 60 and three further BIGINT columns. initTableDef builds the definition once into
 * the static _tableDef, which GetTableDefinition returns and Columns builds its typed columns
 * from. InitializeColumns binds all five backing fields by reference. rolenum is the primary
 * column and the only one with a nonzero MaxNumKey. SetMaxnumKey fills rolenum from KeyGenerator
 * when it is still 0, so it must run before an insert relies on the number.
 */
namespace FenteLor
{
    /// <summary>For internal use only.</summary>
    [System.Serializable]
    public sealed class rolestable : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets <see cref="_rolenum"/>
        /// </summary>
        public long rolenum
        {
            get { return _rolenum; }
            // The column name passed here matches ColumnNames.ROLENUM, and SetMaxnumKey writes
            // through this setter, so generated keys are reported the same way as manual changes.
            set { setFieldIfDifferent(ref _rolenum, value, "rolenum"); }
        }
        private long _rolenum;

        /// <summary>
        /// Gets or sets <see cref="_rolename"/>
        /// </summary>
        public string rolename
        {
            get { return _rolename; }
            set { setFieldIfDifferent(ref _rolename, value, "rolename"); }
        }
        /// <summary>
        /// rolename starts as the shared Common.Default string rather than null.
        /// </summary>
        private string _rolename = Common.Default.ONBASE_DEFAULT_STRING;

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
        /// Gets or sets <see cref="_rolesource"/>
        /// </summary>
        public long rolesource
        {
            get { return _rolesource; }
            set { setFieldIfDifferent(ref _rolesource, value, "rolesource"); }
        }
        private long _rolesource;

        /// <summary>
        /// Gets or sets <see cref="_rolesourceid"/>
        /// </summary>
        public long rolesourceid
        {
            get { return _rolesourceid; }
            set { setFieldIfDifferent(ref _rolesourceid, value, "rolesourceid"); }
        }
        private long _rolesourceid;

        /// <summary>
        /// Gets the name of the datasource table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is cached on first read from the type name, which gives rolestable.
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.rolestable).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The five mappings follow the definition order in initTableDef and the order of
            // Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _rolenum, Columns.ROLENUM);
                objectMapper.MapColumn(ref _rolename, Columns.ROLENAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _rolesource, Columns.ROLESOURCE);
                objectMapper.MapColumn(ref _rolesourceid, Columns.ROLESOURCEID);
            });
        }

        /// <summary>
        /// rolenum is filled only while it still holds 0, the default for long. For example, a new
        /// object with rolenum 0 gets whatever GenerateLegacyKey returns for dataSourceName and
        /// LegacyKeys.RoleNum, while an object already holding 17 keeps 17.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (rolenum == 0)
            {
                // The key is assigned through the property rather than the field, so the change
                // passes through setFieldIfDifferent.
                rolenum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.RoleNum);
            }
        }
        /// <summary>
        /// This returns false even though the table fills its own key in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        [System.NonSerialized()]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // rolenum is the only primary column and the only one with a nonzero MaxNumKey, which
            // matches the key filled in by SetMaxnumKey. rolename is limited to 60 characters.
            Meldanix.Data.ColumnDefinition[] x = {
                new Meldanix.Data.ColumnDefinition("rolenum", Meldanix.Data.DataType.BIGINT){Property = "_rolenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 243},
                new Meldanix.Data.ColumnDefinition("rolename", Meldanix.Data.DataType.CHAR, 60){Property = "_rolename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.BIGINT){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("rolesource", Meldanix.Data.DataType.BIGINT){Property = "_rolesource", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("rolesourceid", Meldanix.Data.DataType.BIGINT){Property = "_rolesourceid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            // One single-column index, rolestable1, is defined on rolenum (x[0]).
            Meldanix.Data.IndexDefinition[] index = {
                new Meldanix.Data.IndexDefinition("rolestable1", new[] { x[0] }, Meldanix.Data.DbSpace.HshRlTx),
            };
            return new Meldanix.Data.TableDefinition(TableName, x, index, Meldanix.Data.DbSpace.HshRlTx, typeof(rolestable), "dranerel");
        }

        /// <summary>The column information for this table.</summary>
        public static class Columns
        {
            /// <summary>Column <see cref="rolestable.rolenum"/></summary>
            public static readonly Meldanix.Data.IntegerColumn ROLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rolenum", _tableDef);
            /// <summary>Column <see cref="rolestable.rolename"/></summary>
            public static readonly Meldanix.Data.CharColumn ROLENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rolename", _tableDef);
            /// <summary>Column <see cref="rolestable.flags"/></summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>Column <see cref="rolestable.rolesource"/></summary>
            public static readonly Meldanix.Data.IntegerColumn ROLESOURCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rolesource", _tableDef);
            /// <summary>Column <see cref="rolestable.rolesourceid"/></summary>
            public static readonly Meldanix.Data.IntegerColumn ROLESOURCEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rolesourceid", _tableDef);
            /// <summary>All columns in this table.</summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ROLENUM, ROLENAME, FLAGS, ROLESOURCE, ROLESOURCEID });
                }

        /// <summary>The string constants for column names for this table.</summary>
        public static class ColumnNames
        {
            /// <summary>Column <see cref="rolestable.rolenum"/></summary>
            public const string ROLENUM = "rolenum";
            /// <summary>Column <see cref="rolestable.rolename"/></summary>
            public const string ROLENAME = "rolename";
            /// <summary>Column <see cref="rolestable.flags"/></summary>
            public const string FLAGS = "flags";
            /// <summary>Column <see cref="rolestable.rolesource"/></summary>
            public const string ROLESOURCE = "rolesource";
            /// <summary>Column <see cref="rolestable.rolesourceid"/></summary>
            public const string ROLESOURCEID = "rolesourceid";
        }
    }
}
