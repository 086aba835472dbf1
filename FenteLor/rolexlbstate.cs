/*
 * Maps rows of the rolexlbstate table onto a data object that pairs a role number with a state
 * number, plus a flags value; all three are BIGINT. initTableDef builds the definition once into
 * the static _tableDef. GetTableDefinition returns it, and Columns creates its typed columns from
 * it. InitializeColumns binds the three backing fields by reference. Setters pass each change to
 * setFieldIfDifferent with the column name. rolenum and statenum are both primary, but neither has
 * a MaxNumKey, so the caller supplies both values.
 */
namespace FenteLor
{
    /// <summary>For internal use only.</summary>
    [System.Serializable]
    public sealed class rolexlbstate : Meldanix.Data.DataObject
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
            // The literal passed here matches ColumnNames.ROLENUM; both strings must change
            // together.
            set { setFieldIfDifferent(ref _rolenum, value, "rolenum"); }
        }
        private long _rolenum;

        /// <summary>
        /// Gets or sets <see cref="_statenum"/>
        /// </summary>
        public long statenum
        {
            get { return _statenum; }
            set { setFieldIfDifferent(ref _statenum, value, "statenum"); }
        }
        private long _statenum;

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
                if (_tableName == null)
                {
                    // The name is cached on first read as the type name, which gives rolexlbstate.
                    _tableName = typeof(FenteLor.rolexlbstate).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // rolenum, statenum and flags are mapped in the same order as the definitions and
            // Columns.All. The captured instance ties each call to this object's fields.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _rolenum, Columns.ROLENUM);
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because both primary columns have MaxNumKey 0, so rolenum and statenum keep
        /// whatever the caller assigns, which is 0 if never set.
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
            // Both rolenum and statenum are marked primary, which makes the key the pair of the
            // two; flags is not part of it.
            Meldanix.Data.ColumnDefinition[] x = {
                new Meldanix.Data.ColumnDefinition("rolenum", Meldanix.Data.DataType.BIGINT){Property = "_rolenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("statenum", Meldanix.Data.DataType.BIGINT){Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.BIGINT){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            // Two separate single-column indexes are defined, one on rolenum and one on statenum,
            // rather than one composite index over the pair.
            Meldanix.Data.IndexDefinition[] index = {
                new Meldanix.Data.IndexDefinition("rolexlbstate1", new[] { x[0] }, Meldanix.Data.DbSpace.HshRlTx),
                new Meldanix.Data.IndexDefinition("rolexlbstate2", new[] { x[1] }, Meldanix.Data.DbSpace.HshRlTx),
            };
            return new Meldanix.Data.TableDefinition(TableName, x, index, Meldanix.Data.DbSpace.HshRlTx, typeof(rolexlbstate), "dranerel");
        }

        /// <summary>The column information for this table.</summary>
        public static class Columns
        {
            /// <summary>Column <see cref="rolexlbstate.rolenum"/></summary>
            public static readonly Meldanix.Data.IntegerColumn ROLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rolenum", _tableDef);
            /// <summary>Column <see cref="rolexlbstate.statenum"/></summary>
            public static readonly Meldanix.Data.IntegerColumn STATENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("statenum", _tableDef);
            /// <summary>Column <see cref="rolexlbstate.flags"/></summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>All columns in this table.</summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ROLENUM, STATENUM, FLAGS });
                }

        /// <summary>The string constants for column names for this table.</summary>
        public static class ColumnNames
        {
            /// <summary>Column <see cref="rolexlbstate.rolenum"/></summary>
            public const string ROLENUM = "rolenum";
            /// <summary>Column <see cref="rolexlbstate.statenum"/></summary>
            public const string STATENUM = "statenum";
            /// <summary>Column <see cref="rolexlbstate.flags"/></summary>
            public const string FLAGS = "flags";
        }
    }
}
