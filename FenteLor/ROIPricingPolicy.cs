/*
 * Defines the roipricingpolicy data object, a four-column MASTER table holding a numbered pricing
 * policy with a name, a description and flags. One static definition is built during type
 * initialization, and Columns creates typed handles from it. InitializeColumns then binds each
 * handle to its backing field by reference. The two text columns are CHAR with lengths 50 and 200,
 * and both start from the same default, set in field initializers at the end of the class.
 * SetMaxnumKey draws pricingpolicynum from the legacy generator only while that number is zero.
 */
namespace FenteLor
{
    /// <summary>
    /// Data object that maps to the roipricingpolicy table.
    /// </summary>
    [System.Serializable]
    public sealed class roipricingpolicy : Meldanix.Data.DataObject
    {

        #region Database Schema

        #region Properties

        /// <summary>
        /// Backing fields for the numeric columns. The two string fields are declared after the
        /// schema region, together with their defaults.
        /// </summary>
        private long _pricingpolicynum;
        private long _flags;
        private static string _tableName;

        #endregion

        #region Database Methods
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Fields

        public long pricingpolicynum
        {
            get
            {
                return _pricingpolicynum;
            }
            set
            {
                setFieldIfDifferent(ref _pricingpolicynum, value, "pricingpolicynum");
            }
        }

        public string pricingpolicyname
        {
            get
            {
                return _pricingpolicyname;
            }
            set
            {
                // Both string setters use the same helper with their column names, which must
                // equal the ColumnNames constants.
                setFieldIfDifferent(ref _pricingpolicyname, value, "pricingpolicyname");
            }
        }

        public string pricingpolicydesc
        {
            get
            {
                return _pricingpolicydesc;
            }
            set
            {
                setFieldIfDifferent(ref _pricingpolicydesc, value, "pricingpolicydesc");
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

        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // Cached on first read. nameof yields roipricingpolicy, the table name used in
                    // initTableDef.
                    _tableName = nameof(roipricingpolicy);
                }
                return _tableName;
            }
        }

        #endregion

        #region Table and Columns

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn PRICINGPOLICYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pricingpolicynum", _tableDef);
            /// <summary>
            /// The name and description handles are CharColumn, matching their CHAR definitions.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn PRICINGPOLICYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("pricingpolicyname", _tableDef);
            public static readonly Meldanix.Data.CharColumn PRICINGPOLICYDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("pricingpolicydesc", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(PRICINGPOLICYNUM, PRICINGPOLICYNAME, PRICINGPOLICYDESC, FLAGS);
        }

        public static class ColumnNames
        {
            public const string PRICINGPOLICYNUM = "pricingpolicynum";
            public const string PRICINGPOLICYNAME = "pricingpolicyname";
            public const string PRICINGPOLICYDESC = "pricingpolicydesc";
            public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Maps the four fields by reference, in definition order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _pricingpolicynum, Columns.PRICINGPOLICYNUM);
                objectMapper.MapColumn(ref _pricingpolicyname, Columns.PRICINGPOLICYNAME);
                objectMapper.MapColumn(ref _pricingpolicydesc, Columns.PRICINGPOLICYDESC);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion

        #region Keys

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A policy created with pricingpolicynum 0 receives a generated key. One already
            // numbered, say 7, keeps its number, so repeated calls draw no further key.
            if(pricingpolicynum == 0)
            {
                pricingpolicynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PricingPolicyNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        #endregion

        #region Schema Init

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var columns = new Meldanix.Data.ColumnDefinition[4];
            columns[0] = new Meldanix.Data.ColumnDefinition("pricingpolicynum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_pricingpolicynum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary column has a nonzero MaxNumKey.
            columns[0].MaxNumKey = 851L;

            // The name is declared as CHAR 50, and the description below as CHAR 200.
            columns[1] = new Meldanix.Data.ColumnDefinition("pricingpolicyname", Meldanix.Data.DataType.CHAR, 50L);
            columns[1].Property = "_pricingpolicyname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0L;

            columns[2] = new Meldanix.Data.ColumnDefinition("pricingpolicydesc", Meldanix.Data.DataType.CHAR, 200L);
            columns[2].Property = "_pricingpolicydesc";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0L;

            columns[3] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0L;

            // A single unique index on pricingpolicynum. The name and description are not indexed.
            var indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("roipricingpolicy1", new[] { columns[0] }, Meldanix.Data.DbSpace.MASTER);
            indexes[0].IsUnique = true;

            return new Meldanix.Data.TableDefinition("roipricingpolicy", columns, indexes, Meldanix.Data.DbSpace.MASTER, typeof(roipricingpolicy), "dranerel");
        }

        /// <summary>
        /// Created during type initialization, so Columns sees it already built.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #endregion

        #endregion

        /// <summary>
        /// Default for the name, applied to each instance before the constructor body runs.
        /// </summary>
        private string _pricingpolicyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The description gets the same default as the name.
        /// </summary>
        private string _pricingpolicydesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Creates a new instance of <see cref="roipricingpolicy"/> using default property values.
        /// </summary>
        public roipricingpolicy()
        {
        }

    }
}
