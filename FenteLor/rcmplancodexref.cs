namespace FenteLor {
    using Meldanix.Data;


    /// <summary>
    /// Represents the <c>rcmplancodexref</c> table in the database.
    /// </summary>
    [System.Serializable()]
    public sealed class rcmplancodexref : Meldanix.Data.DataObject {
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

        private long _rcmpcxrefnum;

        /// <summary>
        /// The lookup value for RCM Plan Code XRef
        /// </summary>
        public long rcmpcxrefnum {
            get {
                return _rcmpcxrefnum;
            }
            set {
                // Assigning the value the field already holds goes through setFieldIfDifferent, so
                // the record is not marked as changed and an unchanged save writes nothing for
                // this column.
                setFieldIfDifferent(ref _rcmpcxrefnum, value, "rcmpcxrefnum");
            }
        }

        private long _rcmfacilitynum;

        /// <summary>
        /// The facility reference
        /// </summary>
        public long rcmfacilitynum {
            get {
                return _rcmfacilitynum;
            }
            set {
                setFieldIfDifferent(ref _rcmfacilitynum, value, "rcmfacilitynum");
            }
        }

        /// <summary>
        /// New records start with the shared default string rather than null, so a record that
        /// never sets a plan code still maps to a value for the Char(10) column.
        /// </summary>
        private string _rcmplancode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The current plan code assigned
        /// </summary>
        public string rcmplancode {
            get {
                return _rcmplancode;
            }
            set {
                setFieldIfDifferent(ref _rcmplancode, value, "rcmplancode");
            }
        }

        /// <summary>
        /// Holds the code a record moves to; it has the same 10-character limit as rcmplancode, so
        /// any value copied between the two fits either column.
        /// </summary>
        private string _rcmtargetplancode = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The new plan code to transition to
        /// </summary>
        public string rcmtargetplancode {
            get {
                return _rcmtargetplancode;
            }
            set {
                setFieldIfDifferent(ref _rcmtargetplancode, value, "rcmtargetplancode");
            }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the name of the table associated with this data object model.
        /// </summary>
        public static string TableName {
            // The name is taken from the class itself, so renaming this class also renames the
            // table it maps to.
            get {
                // Initialize on demand, reflecting on the class name.
                if (_tableName == null)
                    _tableName = typeof(rcmplancodexref).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the specified database column builder.
        /// </summary>
        /// <param name="builder">The database column builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Each MapColumn call binds a backing field by reference, so loads and saves read and
            // write the private fields directly and skip the property setters and their change
            // tracking.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _rcmpcxrefnum, Columns.RCMPCXREFNUM);
                    objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
                    objectMapper.MapColumn(ref _rcmplancode, Columns.RCMPLANCODE);
                    objectMapper.MapColumn(ref _rcmtargetplancode, Columns.RCMTARGETPLANCODE);
                });
        }

        /// <summary>
        /// Sets the MaxNum/Key fields automatically.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName) {
            // A key is drawn only while the field is still 0, so a record loaded from the table or
            // given a key by the caller keeps it. Calling this twice on a new record draws one
            // key, not two.
            if (this.rcmpcxrefnum == 0)
            {
                // The key comes from the shared legacy counter for this table rather than a
                // database identity, which is why the column is marked IsIdentity = false. Saving
                // with rcmpcxrefnum left at 0 skips this step and stores 0 as the key.
                this.rcmpcxrefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementPlanCodeXRefNum);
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
            var rcmpcxrefnum = new ColumnDefinition(
                 ColumnNames.RCMPCXREFNUM
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_rcmpcxrefnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1210
                };
            var rcmfacilitynum = new ColumnDefinition(
                 ColumnNames.RCMFACILITYNUM
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_rcmfacilitynum",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            // Char with length 10: plan codes longer than 10 characters do not fit this column.
            var rcmplancode = new ColumnDefinition(
                 ColumnNames.RCMPLANCODE
                , Meldanix.Data.DataType.Char
                , 10
                )
                {
                    Property = "_rcmplancode",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var rcmtargetplancode = new ColumnDefinition(
                 ColumnNames.RCMTARGETPLANCODE
                , Meldanix.Data.DataType.Char
                , 10
                )
                {
                    Property = "_rcmtargetplancode",
                    IsPrimary = false,
                    IsIdentity = false,
                };

            // The only index is unique on the key column, so two rows can share a facility and
            // plan code; nothing in this definition prevents duplicate cross-references.
            var indexDefinitions = new IndexDefinition[] {
                new IndexDefinition("rcmplancodexref1", new ColumnDefinition[] {
                     rcmpcxrefnum
                }
                , Meldanix.Data.DbSpace.OnBaseConfig
                ) { IsUnique = true
                }
            };

            // add all columns to array
            var columnDefinitions = new ColumnDefinition[] {
                 rcmpcxrefnum
                , rcmfacilitynum
                , rcmplancode
                , rcmtargetplancode
            };

            // Both the table and its index are placed in the OnBaseConfig area, the same area used
            // by the post status table.
            return new Meldanix.Data.TableDefinition(TableName, columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.OnBaseConfig, typeof(rcmplancodexref), "dranerel");
        }

        /// <summary>
        /// Contains constants defining names for columns associated with this data object model.
        /// </summary>
        public static class ColumnNames {
            public const string RCMPCXREFNUM = "rcmpcxrefnum";
            public const string RCMFACILITYNUM = "rcmfacilitynum";
            public const string RCMPLANCODE = "rcmplancode";
            public const string RCMTARGETPLANCODE = "rcmtargetplancode";
        }

        /// <summary>
        /// Contains columns associated with this data object model.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// These columns are built from _tableDef, which the static field initializer of the
            /// outer class has already created; building them with no table definition yet would
            /// fail.
            /// </summary>
            public static readonly IntegerColumn RCMPCXREFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMPCXREFNUM, _tableDef);
            public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMFACILITYNUM, _tableDef);
            public static readonly CharColumn RCMPLANCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMPLANCODE, _tableDef);
            public static readonly CharColumn RCMTARGETPLANCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMTARGETPLANCODE, _tableDef);
            /// <summary>
            /// Use this constant when specifying that all columns should be returned from a query or other command.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                RCMPCXREFNUM, 
                RCMFACILITYNUM, 
                RCMPLANCODE, 
                RCMTARGETPLANCODE, 
            });
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public rcmplancodexref() : base() {
        }
    }

}
