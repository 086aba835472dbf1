/*
 * Maps rows of the rgxapprovalgroup table onto a data object with three BIGINT columns, each held
 * in a long field. initTableDef builds the column and index definitions once into the static
 * _tableDef. GetTableDefinition returns that definition, and every typed column in Columns is
 * created against it. InitializeColumns binds each backing field by reference to its typed column.
 * Each property setter passes its field and the column name to setFieldIfDifferent. No column is
 * marked primary and none has a nonzero MaxNumKey, so the object never generates its own key.
 */
namespace FenteLor
{
    /// <summary>For internal use only.</summary>
    [System.Serializable]
    public sealed class rgxapprovalgroup : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Every instance returns the same shared definition, which is built once during static
        /// initialization rather than for each object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets <see cref="_readinggroupnum"/>
        /// </summary>
        public long readinggroupnum
        {
            get { return _readinggroupnum; }
            // The setter passes the backing field by reference together with the literal column
            // name. That literal equals ColumnNames.READINGGROUPNUM, so renaming a column means
            // changing both strings.
            set { setFieldIfDifferent(ref _readinggroupnum, value, "readinggroupnum"); }
        }
        private long _readinggroupnum;

        /// <summary>
        /// Gets or sets <see cref="_approvalgroupnum"/>
        /// </summary>
        public long approvalgroupnum
        {
            get { return _approvalgroupnum; }
            set { setFieldIfDifferent(ref _approvalgroupnum, value, "approvalgroupnum"); }
        }
        private long _approvalgroupnum;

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
                // The name is computed on first read from the CLR type name, which gives the
                // string rgxapprovalgroup. Concurrent first reads each compute and store that same
                // string.
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.rgxapprovalgroup).Name;
                }
                return _tableName;
            }
        }

        private static string _tableName;

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each later call reads or writes this object's
            // own fields. The three mappings follow the order of the definitions in initTableDef
            // and Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _readinggroupnum, Columns.READINGGROUPNUM);
                objectMapper.MapColumn(ref _approvalgroupnum, Columns.APPROVALGROUPNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because every MaxNumKey in initTableDef is 0, so there is no generated key to
        /// fill in before a save.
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
            // Each Property string names the private backing field that holds the column's value.
            // A field that is renamed without updating its entry here loses its link to the
            // column.
            Meldanix.Data.ColumnDefinition[] x = {
                new Meldanix.Data.ColumnDefinition("readinggroupnum", Meldanix.Data.DataType.BIGINT){Property = "_readinggroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("approvalgroupnum", Meldanix.Data.DataType.BIGINT){Property = "_approvalgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.BIGINT){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            // One composite index covers readinggroupnum and then approvalgroupnum (x[0], x[1])
            // and leaves out flags. The pair is indexed together even though neither column is
            // marked primary.
            Meldanix.Data.IndexDefinition[] index = {
                new Meldanix.Data.IndexDefinition("rgxapprovalgroup1", new[] { x[0], x[1] }, Meldanix.Data.DbSpace.HshRlTx),
            };
            return new Meldanix.Data.TableDefinition(TableName, x, index, Meldanix.Data.DbSpace.HshRlTx, typeof(rgxapprovalgroup), "dranerel");
        }

        /// <summary>The column information for this table.</summary>
        public static class Columns
        {
            /// <summary>Column <see cref="rgxapprovalgroup.readinggroupnum"/></summary>
            public static readonly Meldanix.Data.IntegerColumn READINGGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("readinggroupnum", _tableDef);
            /// <summary>Column <see cref="rgxapprovalgroup.approvalgroupnum"/></summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("approvalgroupnum", _tableDef);
            /// <summary>Column <see cref="rgxapprovalgroup.flags"/></summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>All columns in this table.</summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { READINGGROUPNUM, APPROVALGROUPNUM, FLAGS });
                }

        /// <summary>The string constants for column names for this table.</summary>
        public static class ColumnNames
        {
            /// <summary>Column <see cref="rgxapprovalgroup.readinggroupnum"/></summary>
            public const string READINGGROUPNUM = "readinggroupnum";
            /// <summary>Column <see cref="rgxapprovalgroup.approvalgroupnum"/></summary>
            public const string APPROVALGROUPNUM = "approvalgroupnum";
            /// <summary>Column <see cref="rgxapprovalgroup.flags"/></summary>
            public const string FLAGS = "flags";
        }
    }
}
