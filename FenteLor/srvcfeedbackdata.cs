/*
 * Maps one row of the srvcfeedbackdata table, which holds a request text, a count, a last-called
 * time and a hash string, and describes that table for the data framework. It follows the pattern
 * of the other table classes: initTableDef's static definition serves GetTableDefinition and
 * Columns, InitializeColumns binds fields by reference, and setters pass through
 * setFieldIfDifferent. The table and its one index sit in the Log space, and that index covers the
 * hash rather than the long request text. SetMaxnumKey is empty.
 */
namespace FenteLor
{
    [System.Serializable()]
    public sealed class srvcfeedbackdata : Meldanix.Data.DataObject
    {
        #region Data Object Abstract Methods

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Starts from Common.Default's string default and maps to a VARCHAR of up to 64000. The
        /// index in initTableDef is on srvcrequesthash instead of this column.
        /// </summary>
        private string _srvcrequest = Common.Default.ONBASE_DEFAULT_STRING;
        public string srvcrequest
        {
            get
            {
                return _srvcrequest;
            }

            set
            {
                setFieldIfDifferent(ref _srvcrequest, value, nameof(srvcrequest));
            }
        }

        /// <summary>
        /// A plain stored number. Nothing in this class increments it; it changes only when
        /// assigned.
        /// </summary>
        private long _srvccount = 0;
        public long srvccount
        {
            get
            {
                return _srvccount;
            }

            set
            {
                setFieldIfDifferent(ref _srvccount, value, nameof(srvccount));
            }
        }

        /// <summary>
        /// Starts at Common.Default's date-time default and maps to a DATETIME column.
        /// </summary>
        private System.DateTime _lastcalled = Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime lastcalled
        {
            get
            {
                return _lastcalled;
            }

            set
            {
                setFieldIfDifferent(ref _lastcalled, value, nameof(lastcalled));
            }
        }

        /// <summary>
        /// Maps to CHAR 255 and is the only column covered by the index srvcfeedbackdata1.
        /// </summary>
        private string _srvcrequesthash = Common.Default.ONBASE_DEFAULT_STRING;
        public string srvcrequesthash
        {
            get
            {
                return _srvcrequesthash;
            }

            set
            {
                setFieldIfDifferent(ref _srvcrequesthash, value, nameof(srvcrequesthash));
            }
        }

        #endregion

        #region Constructors

        public srvcfeedbackdata()
        {
        }

        #endregion

        #region Public Properties

        // The name of the table 
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    _tableName = typeof( srvcfeedbackdata ).Name;
                }

                return _tableName;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Four MapColumn calls in column order. The DateTime field is bound to a DateTimeColumn,
        /// the strings to VARCHAR and CHAR columns.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            var setTableMappings = new System.Action<Meldanix.Data.IDataObjectMapper>(objectMapper =>
            {
                objectMapper.MapColumn(ref _srvcrequest, Columns.SRVCREQUEST);

                objectMapper.MapColumn(ref _srvccount, Columns.SRVCCOUNT);

                objectMapper.MapColumn(ref _lastcalled, Columns.LASTCALLED);

                objectMapper.MapColumn(ref _srvcrequesthash, Columns.SRVCREQUESTHASH);
            });

            builder.SetMapAction(setTableMappings);
        }

        /// <summary>
        /// Empty: no column is primary or has a nonzero MaxNumKey, so no key is generated for this
        /// table.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Type Definition

        /// <summary>
        /// Four columns. The index refers to columns[3], the hash, by position, so inserting a
        /// column before it would silently move the index to another column.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition( "srvcrequest", Meldanix.Data.DataType.VARCHAR, 64000 )
                {
                    Property = "_srvcrequest",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },

                new Meldanix.Data.ColumnDefinition( "srvccount", Meldanix.Data.DataType.INT )
                {
                    Property = "_srvccount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },

                new Meldanix.Data.ColumnDefinition( "lastcalled", Meldanix.Data.DataType.DATETIME )
                {
                    Property = "_lastcalled",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },

                new Meldanix.Data.ColumnDefinition( "srvcrequesthash", Meldanix.Data.DataType.CHAR, 255 )
                {
                    Property = "_srvcrequesthash",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },
            };

            // The index is non-unique, so this definition allows two rows with the same hash. Like
            // the table, it is placed in the Log space.
            var indices = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition( "srvcfeedbackdata1", new[] { columns[3] }, Meldanix.Data.DbSpace.Log )
                {
                },
            };

            // Log space here, where the two sqredirect tables use the Data space.
            return new Meldanix.Data.TableDefinition( "srvcfeedbackdata", columns, indices, Meldanix.Data.DbSpace.Log, typeof( srvcfeedbackdata ), "dranerel" );
        }

        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Class to provide easy access to database columns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column classes follow the declared data types: VarcharColumn for the VARCHAR
            /// request, IntegerColumn for the count, DateTimeColumn for lastcalled and CharColumn
            /// for the CHAR hash.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn SRVCREQUEST = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("srvcrequest", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SRVCCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("srvccount", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LASTCALLED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastcalled", _tableDef);
            public static readonly Meldanix.Data.CharColumn SRVCREQUESTHASH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("srvcrequesthash", _tableDef);

            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { SRVCREQUEST, SRVCCOUNT, LASTCALLED, SRVCREQUESTHASH });
        }

        /// <summary>
        /// Class to provide easy access to database columns.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time string constants matching the four column names in initTableDef.
            /// </summary>
            public const string SRVCREQUEST = "srvcrequest";
            public const string SRVCCOUNT = "srvccount";
            public const string LASTCALLED = "lastcalled";
            public const string SRVCREQUESTHASH = "srvcrequesthash";
        }

        #endregion

    }
}
