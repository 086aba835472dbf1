namespace FenteLor {
    using Meldanix.Data;

    /// <summary>
    /// Represents the <c>rcmpoststatusmaster</c> table in the database.
    /// </summary>
    [System.Serializable()]
    public sealed class rcmpoststatusmaster : Meldanix.Data.DataObject {
        /// <summary>
        /// A static initializer for this class that sets up the <see cref="TableDefinition"/>.
        /// </summary>
        /// <returns>
        /// The initializer.
        /// </returns>
        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the column definitions for this data object model.
        /// </summary>
        /// <returns>The table definition</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        private long _rcmpoststatnum;

        /// <summary>
        /// The lookup value for the post status
        /// </summary>
        public long rcmpoststatnum {
            get {
                return _rcmpoststatnum;
            }
            set {
                setFieldIfDifferent(ref _rcmpoststatnum, value, "rcmpoststatnum");
            }
        }

        /// <summary>
        /// All four text fields start at the shared default string and are stored as Char(128).
        /// Longer text does not fit.
        /// </summary>
        private string _rcmpoststatusid = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Post status ID
        /// </summary>
        public string rcmpoststatusid {
            get {
                return _rcmpoststatusid;
            }
            set {
                setFieldIfDifferent(ref _rcmpoststatusid, value, "rcmpoststatusid");
            }
        }

        private string _rcmerrormsg = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Brief description
        /// </summary>
        public string rcmerrormsg {
            get {
                return _rcmerrormsg;
            }
            set {
                setFieldIfDifferent(ref _rcmerrormsg, value, "rcmerrormsg");
            }
        }

        private string _rcmdescription = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Long description
        /// </summary>
        public string rcmdescription {
            get {
                return _rcmdescription;
            }
            set {
                setFieldIfDifferent(ref _rcmdescription, value, "rcmdescription");
            }
        }

        /// <summary>
        /// Has the same summary as rcmerrormsg, but the two are separate columns with separate
        /// values.
        /// </summary>
        private string _rcmerrormsgov = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Brief description
        /// </summary>
        public string rcmerrormsgov {
            get {
                return _rcmerrormsgov;
            }
            set {
                setFieldIfDifferent(ref _rcmerrormsgov, value, "rcmerrormsgov");
            }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the name of the table associated with this data object model.
        /// </summary>
        public static string TableName {
            get {
                // Initialize on demand, reflecting on the class name.
                if (_tableName == null)
                    _tableName = typeof(rcmpoststatusmaster).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the specified database column builder.
        /// </summary>
        /// <param name="builder">The database column builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _rcmpoststatnum, Columns.RCMPOSTSTATNUM);
                    objectMapper.MapColumn(ref _rcmpoststatusid, Columns.RCMPOSTSTATUSID);
                    objectMapper.MapColumn(ref _rcmerrormsg, Columns.RCMERRORMSG);
                    objectMapper.MapColumn(ref _rcmdescription, Columns.RCMDESCRIPTION);
                    objectMapper.MapColumn(ref _rcmerrormsgov, Columns.RCMERRORMSGOV);
                });
        }

        /// <summary>
        /// Sets the MaxNum/Key fields automatically.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName) {
            // Only a record whose key is still 0 gets a new number, so saving an existing status
            // again keeps its key.
            if (this.rcmpoststatnum == 0)
            {
                // Numbers come from the legacy counter for post statuses, separate from the
                // cross-reference counter, so keys in the two tables can overlap.
                this.rcmpoststatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementPostStatusNum);
            }
        }

        /// <summary>
        /// Gets the value indicating that non standard key generation should be used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use non standard key generation]; otherwise, <c>false</c>.
        /// </value>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Creates the table definition for this table.
        /// </summary>
        /// <returns>The table definition.</returns>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // columns definitions
            var rcmpoststatnum = new ColumnDefinition(
                 ColumnNames.RCMPOSTSTATNUM
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_rcmpoststatnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1189
                };
            // rcmpoststatusid is not indexed or unique here, so two rows may share a status ID,
            // and lookups by it are not indexed.
            var rcmpoststatusid = new ColumnDefinition(
                 ColumnNames.RCMPOSTSTATUSID
                , Meldanix.Data.DataType.Char
                , 128
                )
                {
                    Property = "_rcmpoststatusid",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var rcmerrormsg = new ColumnDefinition(
                 ColumnNames.RCMERRORMSG
                , Meldanix.Data.DataType.Char
                , 128
                )
                {
                    Property = "_rcmerrormsg",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var rcmdescription = new ColumnDefinition(
                 ColumnNames.RCMDESCRIPTION
                , Meldanix.Data.DataType.Char
                , 128
                )
                {
                    Property = "_rcmdescription",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var rcmerrormsgov = new ColumnDefinition(
                 ColumnNames.RCMERRORMSGOV
                , Meldanix.Data.DataType.Char
                , 128
                )
                {
                    Property = "_rcmerrormsgov",
                    IsPrimary = false,
                    IsIdentity = false,
                };

            // The unique index covers only the generated key, in the OnBaseConfig area along with
            // the table.
            var indexDefinitions = new IndexDefinition[] {
                new IndexDefinition("rcmpoststatusmaster1", new ColumnDefinition[] {
                     rcmpoststatnum
                }
                , Meldanix.Data.DbSpace.OnBaseConfig
                ) { IsUnique = true
                }
            };

            // add all columns to array
            var columnDefinitions = new ColumnDefinition[] {
                 rcmpoststatnum
                , rcmpoststatusid
                , rcmerrormsg
                , rcmdescription
                , rcmerrormsgov
            };

            // Schema "dranerel" and the OnBaseConfig area match the plan code cross-reference table.
            return new Meldanix.Data.TableDefinition(TableName, columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.OnBaseConfig, typeof(rcmpoststatusmaster), "dranerel");
        }

        /// <summary>
        /// Contains constants defining names for columns associated with this data object model.
        /// </summary>
        public static class ColumnNames {
            public const string RCMPOSTSTATNUM = "rcmpoststatnum";
            public const string RCMPOSTSTATUSID = "rcmpoststatusid";
            public const string RCMERRORMSG = "rcmerrormsg";
            public const string RCMDESCRIPTION = "rcmdescription";
            public const string RCMERRORMSGOV = "rcmerrormsgov";
        }

        /// <summary>
        /// Contains columns associated with this data object model.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// These are built from _tableDef during type initialization, after initTableDef has
            /// returned.
            /// </summary>
            public static readonly IntegerColumn RCMPOSTSTATNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMPOSTSTATNUM, _tableDef);
            public static readonly CharColumn RCMPOSTSTATUSID = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMPOSTSTATUSID, _tableDef);
            public static readonly CharColumn RCMERRORMSG = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMERRORMSG, _tableDef);
            public static readonly CharColumn RCMDESCRIPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMDESCRIPTION, _tableDef);
            public static readonly CharColumn RCMERRORMSGOV = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMERRORMSGOV, _tableDef);
            /// <summary>
            /// Use this constant when specifying that all columns should be returned from a query or other command.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                RCMPOSTSTATNUM, 
                RCMPOSTSTATUSID, 
                RCMERRORMSG, 
                RCMDESCRIPTION, 
                RCMERRORMSGOV, 
            });
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public rcmpoststatusmaster() : base() {
        }
    }

}
