/*
 * Defines the roipagecost data object, a four-column MASTER table keyed by stateid. Each row holds
 * an integer maxcostperpage, flags, and a roiflatfee stored as CURRENCY. The schema, typed column
 * handles and field map follow the same pattern as the other row classes, with one static
 * definition shared by all instances. Unlike the batch, template and pricing classes, this one
 * generates no key. SetMaxnumKey does nothing, so stateid stays whatever the caller assigns, which
 * is 0 by default.
 */
namespace FenteLor
{
    /// <summary>
    /// Data object that maps to the roipagecost table.
    /// </summary>
    [System.Serializable]
    public sealed class roipagecost : Meldanix.Data.DataObject
    {

        #region Database Schema

        #region Properties

        private long _stateid;
        private long _maxcostperpage;
        private long _flags;
        /// <summary>
        /// roiflatfee is a decimal, the C# type paired here with the CURRENCY column.
        /// maxcostperpage, by contrast, is a plain long mapped to INTEGER.
        /// </summary>
        private decimal _roiflatfee;
        private static string _tableName;

        #endregion

        #region Database Methods
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, so every instance returns the same object.
            return _tableDef;
        }
        #endregion

        #region Fields

        public long stateid
        {
            get
            {
                return _stateid;
            }
            set
            {
                setFieldIfDifferent(ref _stateid, value, "stateid");
            }
        }

        public long maxcostperpage
        {
            get
            {
                return _maxcostperpage;
            }
            set
            {
                setFieldIfDifferent(ref _maxcostperpage, value, "maxcostperpage");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public decimal roiflatfee
        {
            get
            {
                return _roiflatfee;
            }
            set
            {
                // Decimal writes use the same named-setter helper as the other columns. The name
                // must equal ColumnNames.ROIFLATFEE.
                setFieldIfDifferent(ref _roiflatfee, value, "roiflatfee");
            }
        }

        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    _tableName = nameof(roipagecost);
                }
                return _tableName;
            }
        }

        #endregion

        #region Table and Columns

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn STATEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("stateid", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MAXCOSTPERPAGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxcostperpage", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// ROIFLATFEE is the only CurrencyColumn handle, matching DataType.CURRENCY in
            /// initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.CurrencyColumn ROIFLATFEE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("roiflatfee", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(STATEID, MAXCOSTPERPAGE, FLAGS, ROIFLATFEE);
        }

        public static class ColumnNames
        {
            public const string STATEID = "stateid";
            public const string MAXCOSTPERPAGE = "maxcostperpage";
            public const string FLAGS = "flags";
            public const string ROIFLATFEE = "roiflatfee";
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Binds all four backing fields by reference, in definition order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _stateid, Columns.STATEID);
                objectMapper.MapColumn(ref _maxcostperpage, Columns.MAXCOSTPERPAGE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _roiflatfee, Columns.ROIFLATFEE);
            });
        }

        #endregion

        #region Keys

        /// <summary>
        /// Leaves stateid untouched, because no legacy key is generated for this table. A new
        /// object keeps stateid 0 unless the caller sets it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        #endregion

        #region Schema Init

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Four definitions, in the same order as Columns.All and the map action.
            var columns = new Meldanix.Data.ColumnDefinition[4];
            columns[0] = new Meldanix.Data.ColumnDefinition("stateid", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_stateid";
            // stateid is the primary column, but unlike the keys in the batch, template and
            // pricing classes, its MaxNumKey is 0. This is consistent with SetMaxnumKey generating
            // nothing.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0L;

            columns[1] = new Meldanix.Data.ColumnDefinition("maxcostperpage", Meldanix.Data.DataType.INTEGER);
            columns[1].Property = "_maxcostperpage";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0L;

            columns[2] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0L;

            // CURRENCY definition for the flat fee. It takes no length argument, unlike the CHAR
            // columns in the template and pricing tables.
            columns[3] = new Meldanix.Data.ColumnDefinition("roiflatfee", Meldanix.Data.DataType.CURRENCY);
            columns[3].Property = "_roiflatfee";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0L;

            // An empty index array: no index is declared for this table, not even on the primary
            // column stateid.
            var indexes = new Meldanix.Data.IndexDefinition[0];

            return new Meldanix.Data.TableDefinition("roipagecost", columns, indexes, Meldanix.Data.DbSpace.MASTER, typeof(roipagecost), "dranerel");
        }

        /// <summary>
        /// Built during type initialization and read by both Columns and GetTableDefinition.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #endregion

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="roipagecost"/> using default property values.
        /// </summary>
        public roipagecost()
        {
        }

    }
}
