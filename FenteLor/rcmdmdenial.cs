/*
 * Maps rows of the rcmdmdenial table, which has eight integer columns and one date column, to
 * objects with change-tracked properties. The static definition built by initTableDef marks
 * rcmdmdenialnum as the only primary-key column and puts a unique index on it, plus indexes on
 * rcmclaimnum and rcmbasedenialnum. Columns derives typed column objects from that shared
 * definition, and InitializeColumns binds each private field to its column by reference.
 * SetMaxnumKey fills the primary key from KeyGenerator only while it is still zero.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using Meldanix.Data.SqlServer;

    [Serializable()]
    public sealed class rcmdmdenial : Meldanix.Data.DataObject
    {

        // Fields
        private long _rcmdmdenialnum;
        private long _rcmdmctgmstnum;
        private long _rcmclaimnum;
        private long _rcmrmkrefnum;
        private long _rcmdmversionnumber;
        /// <summary>
        /// Starts at the shared default date, so a new object that never sets it holds that default
        /// instead of default(DateTime).
        /// </summary>
        private System.DateTime _closeddate = FenteLor.Common.Default.BELVIZA_DEFAULT_DATETIME;
        private long _rcmbasedenialnum;
        private long _flags;
        private long _rcmdmrmkrtoexpnum;
        /// <summary>
        /// Built once by initTableDef during static initialization and read by the Columns
        /// initializers, so initTableDef must not reference Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = rcmdmdenial.initTableDef();
        private static string _tableName;

        /// <summary>
        /// This method returns the static TableDefinition object for the class.
        /// </summary>
        /// <returns>The TableDefinition of the class.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns this same static definition, so the primary-key and index
            // settings from initTableDef apply to all objects of the class.
            return _tableDef;
        }

        // Properties
        public long rcmdmdenialnum
        {
            get
            {
                return this._rcmdmdenialnum;
            }
            set
            {
                // Setting the key through this property, as SetMaxnumKey does, goes through
                // setFieldIfDifferent like any other field change rather than writing the field
                // directly.
                this.setFieldIfDifferent<long>(ref this._rcmdmdenialnum, value, "rcmdmdenialnum");
            }
        }

        public long rcmdmctgmstnum
        {
            get
            {
                return this._rcmdmctgmstnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._rcmdmctgmstnum, value, "rcmdmctgmstnum");
            }
        }

        public long rcmclaimnum
        {
            get
            {
                return this._rcmclaimnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._rcmclaimnum, value, "rcmclaimnum");
            }
        }

        public long rcmrmkrefnum
        {
            get
            {
                return this._rcmrmkrefnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._rcmrmkrefnum, value, "rcmrmkrefnum");
            }
        }

        public long rcmdmversionnumber
        {
            get
            {
                return this._rcmdmversionnumber;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._rcmdmversionnumber, value, "rcmdmversionnumber");
            }
        }

        public System.DateTime closeddate
        {
            get
            {
                return this._closeddate;
            }
            set
            {
                this.setFieldIfDifferent<System.DateTime>(ref this._closeddate, value, "closeddate");
            }
        }

        public long rcmbasedenialnum
        {
            get
            {
                return this._rcmbasedenialnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._rcmbasedenialnum, value, "rcmbasedenialnum");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        public long rcmdmrmkrtoexpnum
        {
            get
            {
                return this._rcmdmrmkrtoexpnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._rcmdmrmkrtoexpnum, value, "rcmdmrmkrtoexpnum");
            }
        }

        /// <summary>
        /// The table name corresponding to this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // Caches the class name, which equals the table name passed in initTableDef.
                    _tableName = typeof(rcmdmdenial).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the fields by ref in the same order as the definition array; the delegate
            // captures this instance, so each object maps its own fields.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._rcmdmdenialnum, Columns.RCMDMDENIALNUM);
                objectMapper.MapColumn(ref this._rcmdmctgmstnum, Columns.RCMDMCTGMSTNUM);
                objectMapper.MapColumn(ref this._rcmclaimnum, Columns.RCMCLAIMNUM);
                objectMapper.MapColumn(ref this._rcmrmkrefnum, Columns.RCMRMKREFNUM);
                objectMapper.MapColumn(ref this._rcmdmversionnumber, Columns.RCMDMVERSIONNUMBER);
                // closeddate is the only DateTime column and uses a DateTimeColumn; the rest are
                // IntegerColumn values backed by long fields.
                objectMapper.MapColumn(ref this._closeddate, Columns.CLOSEDDATE);
                objectMapper.MapColumn(ref this._rcmbasedenialnum, Columns.RCMBASEDENIALNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._rcmdmrmkrtoexpnum, Columns.RCMDMRMKRTOEXPNUM);
            });
        }

        /// <summary>
        /// This method sets the MAXNUM.TAPEINDEX from the ADCU database that matches the given data source name to
        /// the key that is given to each table row in the database.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source in ADCU that maps to the applicable MAXNUM</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key yet: a new object with rcmdmdenialnum 0 gets a generated value,
            // while one already holding, say, 57 keeps 57, so a second call does nothing once a
            // nonzero key is set.
            if ((this.rcmdmdenialnum == 0))
            {
                // dataSourceName is passed through unchanged together with the LegacyKeys entry
                // for this table's key, and the result is stored through the property setter.
                this.rcmdmdenialnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementDenialManagementDenialNum);
            }
        }

        /// <summary>
        /// States whether or not this object requires key generation that is not performed by the DataEngine.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returns false even though SetMaxnumKey generates keys here, so this flag is
                // false both here and in classes whose SetMaxnumKey is empty.
                return false;
            }
        }


        /// <summary>
        /// <para>This initalizes the table definition.</para>
        /// </summary>
        /// <returns>Returns a table definition </returns>
        internal static TableDefinition initTableDef()
        {
            // Nine columns in fixed positions: 0 is the key, and 2 (rcmclaimnum) and 6
            // (rcmbasedenialnum) are the other positions reused for indexes below.
            ColumnDefinition[] _columns = new ColumnDefinition[] { new ColumnDefinition("rcmdmdenialnum", DataType.Integer), new ColumnDefinition("rcmdmctgmstnum", DataType.Integer), new ColumnDefinition("rcmclaimnum", DataType.Integer), new ColumnDefinition("rcmrmkrefnum", DataType.Integer), new ColumnDefinition("rcmdmversionnumber", DataType.Integer), new ColumnDefinition("closeddate", DataType.DateTime), new ColumnDefinition("rcmbasedenialnum", DataType.Integer), new ColumnDefinition("flags", DataType.Integer), new ColumnDefinition("rcmdmrmkrtoexpnum", DataType.Integer) };
            _columns[0].Property = "_rcmdmdenialnum";
            // The only primary column; it is not an identity column, so its value comes from
            // SetMaxnumKey or from the caller rather than from the database.
            _columns[0].IsPrimary = true;
            _columns[0].IsIdentity = false;
            // The only nonzero MaxNumKey in the table, set on the same column that SetMaxnumKey
            // fills; all other columns use 0.
            _columns[0].MaxNumKey = 1234;
            _columns[1].Property = "_rcmdmctgmstnum";
            _columns[1].IsPrimary = false;
            _columns[1].IsIdentity = false;
            _columns[1].MaxNumKey = 0;
            _columns[2].Property = "_rcmclaimnum";
            _columns[2].IsPrimary = false;
            _columns[2].IsIdentity = false;
            _columns[2].MaxNumKey = 0;
            _columns[3].Property = "_rcmrmkrefnum";
            _columns[3].IsPrimary = false;
            _columns[3].IsIdentity = false;
            _columns[3].MaxNumKey = 0;
            _columns[4].Property = "_rcmdmversionnumber";
            _columns[4].IsPrimary = false;
            _columns[4].IsIdentity = false;
            _columns[4].MaxNumKey = 0;
            _columns[5].Property = "_closeddate";
            _columns[5].IsPrimary = false;
            _columns[5].IsIdentity = false;
            _columns[5].MaxNumKey = 0;
            _columns[6].Property = "_rcmbasedenialnum";
            _columns[6].IsPrimary = false;
            _columns[6].IsIdentity = false;
            _columns[6].MaxNumKey = 0;
            _columns[7].Property = "_flags";
            _columns[7].IsPrimary = false;
            _columns[7].IsIdentity = false;
            _columns[7].MaxNumKey = 0;
            _columns[8].Property = "_rcmdmrmkrtoexpnum";
            _columns[8].IsPrimary = false;
            _columns[8].IsIdentity = false;
            _columns[8].MaxNumKey = 0;
            // Three single-column indexes: position 0 for the key, 2 for rcmclaimnum and 6 for
            // rcmbasedenialnum; reordering the columns array changes which columns these positions
            // pick up.
            IndexDefinition[] _indexes = new IndexDefinition[] { new IndexDefinition("rcmdmdenial1", new ColumnDefinition[] { _columns[0] }, DbSpace.application), new IndexDefinition("rcmdmdenial2", new ColumnDefinition[] { _columns[2] }, DbSpace.application), new IndexDefinition("rcmdmdenial3", new ColumnDefinition[] { _columns[6] }, DbSpace.application) };
            // Only the first index, on the primary key, is marked unique here; the claim and
            // base-denial indexes are left without IsUnique set.
            _indexes[0].IsUnique = true;
            // Unlike rcmdetailvalstatus, this table has a primary key and a unique index, but it
            // goes into the same application space under the dranerel schema name.
            return new TableDefinition("rcmdmdenial", _columns, _indexes, DbSpace.application, typeof(rcmdmdenial), "dranerel");
        }


        /// <summary>
        /// This creates a class of database column files for RCMDMDENIAL.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Reading rcmdmdenial._tableDef here forces the outer type's static initialization
            /// first, so these columns always find the finished definition.
            /// </summary>
            public static readonly IntegerColumn RCMDMDENIALNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmdenialnum", rcmdmdenial._tableDef);

            public static readonly IntegerColumn RCMDMCTGMSTNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmctgmstnum", rcmdmdenial._tableDef);

            public static readonly IntegerColumn RCMCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("rcmclaimnum", rcmdmdenial._tableDef);

            public static readonly IntegerColumn RCMRMKREFNUM = DatabaseColumn.Create<IntegerColumn>("rcmrmkrefnum", rcmdmdenial._tableDef);

            public static readonly IntegerColumn RCMDMVERSIONNUMBER = DatabaseColumn.Create<IntegerColumn>("rcmdmversionnumber", rcmdmdenial._tableDef);

            public static readonly DateTimeColumn CLOSEDDATE = DatabaseColumn.Create<DateTimeColumn>("closeddate", rcmdmdenial._tableDef);

            public static readonly IntegerColumn RCMBASEDENIALNUM = DatabaseColumn.Create<IntegerColumn>("rcmbasedenialnum", rcmdmdenial._tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", rcmdmdenial._tableDef);

            public static readonly IntegerColumn RCMDMRMKRTOEXPNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmrmkrtoexpnum", rcmdmdenial._tableDef);

            /// <summary>
            /// Lists the nine columns in the same order as the definition array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMDMDENIALNUM, RCMDMCTGMSTNUM, RCMCLAIMNUM, RCMRMKREFNUM, RCMDMVERSIONNUMBER, CLOSEDDATE, RCMBASEDENIALNUM, FLAGS, RCMDMRMKRTOEXPNUM });
        }


        /// <summary>
        /// This class contains strings that map to the column names in the 
        /// Object Service tables.
        /// </summary>
        public static class ColumnNames
        {


            /// <summary>
            /// Compile-time constants with the same values as the column names in initTableDef and
            /// Columns.
            /// </summary>
            public const string RCMDMDENIALNUM = "rcmdmdenialnum";

            public const string RCMDMCTGMSTNUM = "rcmdmctgmstnum";

            public const string RCMCLAIMNUM = "rcmclaimnum";

            public const string RCMRMKREFNUM = "rcmrmkrefnum";

            public const string RCMDMVERSIONNUMBER = "rcmdmversionnumber";

            public const string CLOSEDDATE = "closeddate";

            public const string RCMBASEDENIALNUM = "rcmbasedenialnum";

            public const string FLAGS = "flags";

            public const string RCMDMRMKRTOEXPNUM = "rcmdmrmkrtoexpnum";
        }
    }
}
