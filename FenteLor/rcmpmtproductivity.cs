/*
 * Maps one row of the rcmpmtproductivity table onto a DataObject with twelve columns: batchnum,
 * usernum, beginningqueue and destinationqueue as integers, two timestamps, and six counters for
 * claims and detail rows. During type initialization initTableDef builds a single shared
 * TableDefinition, reading TableName on the way. The nested Columns class then creates typed
 * column objects bound to that definition. InitializeColumns pairs each private field, by ref,
 * with its column so the data layer can fill and read them, while the public setters route changes
 * through setFieldIfDifferent. No column is primary or carries a MaxNumKey, so SetMaxnumKey does
 * nothing and the row is stored under the OnBaseData space.
 */
namespace FenteLor {
    using Meldanix.Data;

    /// <summary>
    /// Represents the <c>rcmpmtproductivity</c> table in the database.
    /// </summary>
    [System.Serializable()]
    public sealed class rcmpmtproductivity : Meldanix.Data.DataObject {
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
            // Every instance returns the same static definition, built once when the type is
            // initialized, so all rows share one column list, index and data space.
            return _tableDef;
        }

        /// <summary>
        /// The mapper in InitializeColumns writes this backing field directly by ref, so loads do
        /// not pass through the property setter; only code that assigns the public property goes
        /// through setFieldIfDifferent.
        /// </summary>
        private long _batchnum;

        /// <summary>
        /// The batch ID assigned to this queue record
        /// </summary>
        public long batchnum {
            get {
                return _batchnum;
            }
            set {
                // The name passed here is the same text as ColumnNames.BATCHNUM; each setter in
                // this class passes its own column name, so renaming a column means changing this
                // literal as well as the constant.
                setFieldIfDifferent(ref _batchnum, value, "batchnum");
            }
        }

        private long _usernum;

        /// <summary>
        /// The user number
        /// </summary>
        public long usernum {
            get {
                return _usernum;
            }
            set {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// Both queue values are plain longs; nothing in this class checks that they name existing
        /// queues or that the destination differs from the start.
        /// </summary>
        private long _beginningqueue;

        /// <summary>
        /// The starting timeQueue of this batch
        /// </summary>
        public long beginningqueue {
            get {
                return _beginningqueue;
            }
            set {
                setFieldIfDifferent(ref _beginningqueue, value, "beginningqueue");
            }
        }

        /// <summary>
        /// Starts at the shared default date constant rather than default(DateTime), so a new row
        /// that never has this set is written with whatever Common.Default.ONBASE_DEFAULT_DATETIME
        /// holds.
        /// </summary>
        private System.DateTime _datetimein = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Timestamp of assigning the batch
        /// </summary>
        public System.DateTime datetimein {
            get {
                return _datetimein;
            }
            set {
                setFieldIfDifferent(ref _datetimein, value, "datetimein");
            }
        }

        /// <summary>
        /// Uses the same default as datetimein; no code here requires datetimeout to come after
        /// datetimein.
        /// </summary>
        private System.DateTime _datetimeout = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Time stamp of moving document from one TimeQueue to the next
        /// </summary>
        public System.DateTime datetimeout {
            get {
                return _datetimeout;
            }
            set {
                setFieldIfDifferent(ref _datetimeout, value, "datetimeout");
            }
        }

        private long _destinationqueue;

        /// <summary>
        /// The QueueNumber that the user is moving this batch into
        /// </summary>
        public long destinationqueue {
            get {
                return _destinationqueue;
            }
            set {
                setFieldIfDifferent(ref _destinationqueue, value, "destinationqueue");
            }
        }

        /// <summary>
        /// The six counters start at zero, and no setter rejects negative values or keeps edited or
        /// deleted counts within the created counts.
        /// </summary>
        private long _numberclaimscreated;

        /// <summary>
        /// # of claims created for this batch
        /// </summary>
        public long numberclaimscreated {
            get {
                return _numberclaimscreated;
            }
            set {
                setFieldIfDifferent(ref _numberclaimscreated, value, "numberclaimscreated");
            }
        }

        private long _numberclaimsedited;

        /// <summary>
        /// # of claims edited in this batch
        /// </summary>
        public long numberclaimsedited {
            get {
                return _numberclaimsedited;
            }
            set {
                setFieldIfDifferent(ref _numberclaimsedited, value, "numberclaimsedited");
            }
        }

        private long _numberclaimsdeleted;

        /// <summary>
        /// # of claims deleted from this batch
        /// </summary>
        public long numberclaimsdeleted {
            get {
                return _numberclaimsdeleted;
            }
            set {
                setFieldIfDifferent(ref _numberclaimsdeleted, value, "numberclaimsdeleted");
            }
        }

        private long _numberdetailscreated;

        /// <summary>
        /// # of detail rows created for this batch
        /// </summary>
        public long numberdetailscreated {
            get {
                return _numberdetailscreated;
            }
            set {
                setFieldIfDifferent(ref _numberdetailscreated, value, "numberdetailscreated");
            }
        }

        private long _numberdetailsedited;

        /// <summary>
        /// # of detail rows edited in this batch
        /// </summary>
        public long numberdetailsedited {
            get {
                return _numberdetailsedited;
            }
            set {
                setFieldIfDifferent(ref _numberdetailsedited, value, "numberdetailsedited");
            }
        }

        private long _numberdetailsdeleted;

        /// <summary>
        /// # of detail rows deleted from this batch
        /// </summary>
        public long numberdetailsdeleted {
            get {
                return _numberdetailsdeleted;
            }
            set {
                setFieldIfDifferent(ref _numberdetailsdeleted, value, "numberdetailsdeleted");
            }
        }

        /// <summary>
        /// Has no initializer, so static construction never resets it; this lets the first read of
        /// TableName, made inside initTableDef while _tableDef is being built, fill the cache
        /// safely.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gets the name of the table associated with this data object model.
        /// </summary>
        public static string TableName {
            get {
                // Initialize on demand, reflecting on the class name.
                if (_tableName == null)
                    _tableName = typeof(rcmpmtproductivity).Name;
                // Yields the class name, rcmpmtproductivity, so renaming the class would change
                // the table name passed to the TableDefinition.
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the specified database column builder.
        /// </summary>
        /// <param name="builder">The database column builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The lambda captures this instance, so each MapColumn call receives a reference to
            // this object's own field; the twelve calls follow the same order as columnDefinitions
            // and Columns.All.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _beginningqueue, Columns.BEGINNINGQUEUE);
                    // The two DateTime fields pair with DateTimeColumn entries, and every other
                    // field is a long paired with an IntegerColumn; a field and column of
                    // different kinds would not line up.
                    objectMapper.MapColumn(ref _datetimein, Columns.DATETIMEIN);
                    objectMapper.MapColumn(ref _datetimeout, Columns.DATETIMEOUT);
                    objectMapper.MapColumn(ref _destinationqueue, Columns.DESTINATIONQUEUE);
                    objectMapper.MapColumn(ref _numberclaimscreated, Columns.NUMBERCLAIMSCREATED);
                    objectMapper.MapColumn(ref _numberclaimsedited, Columns.NUMBERCLAIMSEDITED);
                    objectMapper.MapColumn(ref _numberclaimsdeleted, Columns.NUMBERCLAIMSDELETED);
                    objectMapper.MapColumn(ref _numberdetailscreated, Columns.NUMBERDETAILSCREATED);
                    objectMapper.MapColumn(ref _numberdetailsedited, Columns.NUMBERDETAILSEDITED);
                    objectMapper.MapColumn(ref _numberdetailsdeleted, Columns.NUMBERDETAILSDELETED);
                });
        }

        /// <summary>
        /// Sets the MaxNum/Key fields automatically.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName) {
            // no max nums in this table;
            return;
        }

        /// <summary>
        /// Gets the value indicating that non standard key generation should be used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use non standard key generation]; otherwise, <c>false</c>.
        /// </value>
        public override bool UseNonStandardKeyGeneration {
            // Standard key generation is reported, yet this table has no primary column and no
            // MaxNumKey, so SetMaxnumKey leaves every field exactly as the caller set it before
            // saving.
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
            var batchnum = new ColumnDefinition(
                 ColumnNames.BATCHNUM
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_batchnum",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            // Like every column in this definition, usernum is not primary, so the table has no
            // primary key column; the other two tables in this namespace mark their number column
            // primary with a MaxNumKey.
            var usernum = new ColumnDefinition(
                 ColumnNames.USERNUM
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var beginningqueue = new ColumnDefinition(
                 ColumnNames.BEGINNINGQUEUE
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_beginningqueue",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            // DateTime columns take no length argument, whereas the Char columns in the other
            // tables pass one (10 or 128).
            var datetimein = new ColumnDefinition(
                 ColumnNames.DATETIMEIN
                , Meldanix.Data.DataType.DateTime
                )
                {
                    Property = "_datetimein",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var datetimeout = new ColumnDefinition(
                 ColumnNames.DATETIMEOUT
                , Meldanix.Data.DataType.DateTime
                )
                {
                    Property = "_datetimeout",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var destinationqueue = new ColumnDefinition(
                 ColumnNames.DESTINATIONQUEUE
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_destinationqueue",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var numberclaimscreated = new ColumnDefinition(
                 ColumnNames.NUMBERCLAIMSCREATED
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_numberclaimscreated",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var numberclaimsedited = new ColumnDefinition(
                 ColumnNames.NUMBERCLAIMSEDITED
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_numberclaimsedited",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var numberclaimsdeleted = new ColumnDefinition(
                 ColumnNames.NUMBERCLAIMSDELETED
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_numberclaimsdeleted",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var numberdetailscreated = new ColumnDefinition(
                 ColumnNames.NUMBERDETAILSCREATED
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_numberdetailscreated",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var numberdetailsedited = new ColumnDefinition(
                 ColumnNames.NUMBERDETAILSEDITED
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_numberdetailsedited",
                    IsPrimary = false,
                    IsIdentity = false,
                };
            var numberdetailsdeleted = new ColumnDefinition(
                 ColumnNames.NUMBERDETAILSDELETED
                , Meldanix.Data.DataType.Integer
                )
                {
                    Property = "_numberdetailsdeleted",
                    IsPrimary = false,
                    IsIdentity = false,
                };

            // The only index covers usernum, then datetimein, then datetimeout, so it leads with
            // the user column. Unlike the single-column indexes of the two config tables, it does
            // not set IsUnique and sits in OnBaseData rather than OnBaseConfig.
            var indexDefinitions = new IndexDefinition[] {
                new IndexDefinition("rcmpmtproductivity1", new ColumnDefinition[] {
                     usernum
                    , datetimein
                    , datetimeout
                }
                , Meldanix.Data.DbSpace.OnBaseData
                ) 
            };

            // add all columns to array
            var columnDefinitions = new ColumnDefinition[] {
                 batchnum
                , usernum
                , beginningqueue
                , datetimein
                , datetimeout
                , destinationqueue
                , numberclaimscreated
                , numberclaimsedited
                , numberclaimsdeleted
                , numberdetailscreated
                , numberdetailsedited
                , numberdetailsdeleted
            };

            // The data space passed here, OnBaseData, is the same as the index's, and the schema
            // string "dranerel" is shared with the other two tables; the Type argument ties the
            // definition back to this class.
            return new Meldanix.Data.TableDefinition(TableName, columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.OnBaseData, typeof(rcmpmtproductivity), "dranerel");
        }

        /// <summary>
        /// Contains constants defining names for columns associated with this data object model.
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These constants are the literal column names used by the ColumnDefinitions, the
            /// Columns entries and, as repeated text, the property setters.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            public const string USERNUM = "usernum";
            public const string BEGINNINGQUEUE = "beginningqueue";
            public const string DATETIMEIN = "datetimein";
            public const string DATETIMEOUT = "datetimeout";
            public const string DESTINATIONQUEUE = "destinationqueue";
            public const string NUMBERCLAIMSCREATED = "numberclaimscreated";
            public const string NUMBERCLAIMSEDITED = "numberclaimsedited";
            public const string NUMBERCLAIMSDELETED = "numberclaimsdeleted";
            public const string NUMBERDETAILSCREATED = "numberdetailscreated";
            public const string NUMBERDETAILSEDITED = "numberdetailsedited";
            public const string NUMBERDETAILSDELETED = "numberdetailsdeleted";
        }

        /// <summary>
        /// Contains columns associated with this data object model.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Reading _tableDef from this nested class makes sure the outer class's static
            /// initialization has finished first, so the definition exists before any column object
            /// is created from it.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly IntegerColumn BEGINNINGQUEUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BEGINNINGQUEUE, _tableDef);
            /// <summary>
            /// The two timestamp columns are DateTimeColumn and the other ten are IntegerColumn,
            /// matching the DataType given to each in initTableDef.
            /// </summary>
            public static readonly DateTimeColumn DATETIMEIN = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATETIMEIN, _tableDef);
            public static readonly DateTimeColumn DATETIMEOUT = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATETIMEOUT, _tableDef);
            public static readonly IntegerColumn DESTINATIONQUEUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DESTINATIONQUEUE, _tableDef);
            public static readonly IntegerColumn NUMBERCLAIMSCREATED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMBERCLAIMSCREATED, _tableDef);
            public static readonly IntegerColumn NUMBERCLAIMSEDITED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMBERCLAIMSEDITED, _tableDef);
            public static readonly IntegerColumn NUMBERCLAIMSDELETED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMBERCLAIMSDELETED, _tableDef);
            public static readonly IntegerColumn NUMBERDETAILSCREATED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMBERDETAILSCREATED, _tableDef);
            public static readonly IntegerColumn NUMBERDETAILSEDITED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMBERDETAILSEDITED, _tableDef);
            public static readonly IntegerColumn NUMBERDETAILSDELETED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMBERDETAILSDELETED, _tableDef);
            /// <summary>
            /// Use this constant when specifying that all columns should be returned from a query or other command.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                BATCHNUM, 
                USERNUM, 
                BEGINNINGQUEUE, 
                DATETIMEIN, 
                DATETIMEOUT, 
                DESTINATIONQUEUE, 
                NUMBERCLAIMSCREATED, 
                NUMBERCLAIMSEDITED, 
                NUMBERCLAIMSDELETED, 
                NUMBERDETAILSCREATED, 
                NUMBERDETAILSEDITED, 
                NUMBERDETAILSDELETED, 
            });
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public rcmpmtproductivity() : base() {
        }
    }

}
