using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    // POCO data type inherits from the DataObject abstract class.
    // This indicates the object is a normal POCO with its own independent table.
    [Serializable()]
    public sealed class aacompinstaudit : DataObject
    {
        // Default values --------------------------------------------------
        #region Default values

        private string _instancename = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Strings and DateTimes start at the shared defaults rather than null or
        /// DateTime.MinValue. The long fields below start at 0.
        /// </summary>
        private string _location = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _lastheartbeat = Common.Default.ONBASE_DEFAULT_DATETIME;

        #endregion


        // Constructors ----------------------------------------------------
        #region Constructors

        /// Initializes a new instance of the <see cref="aacompinstaudit"/> class.
        public aacompinstaudit()
            : base()
        {
        }

        #endregion

        // Private fields --------------------------------------------------
        #region Private fields

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled lazily by TableName. Concurrent first reads may both assign it, but both write
        /// the same value.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Each long field here is mapped to an INT column in initTableDef. Values outside the INT
        /// range are not checked at this level.
        /// </summary>
        private long _masterauditnum;
        private long _aacompinstnum;
        private long _aacomponentnum;
        private long _instancestatus;
        private long _appservercompinstnum;
        private long _dbconnectiontype;
        private long _locationtype;
        private long _aadbconnectnum;
        private long _communicationflags;
        private long _heartbeatsec;
        private long _flags;

        #endregion

        // Public properties -----------------------------------------------
        #region Public properties

        /// Get the backing TableDefinition object for the _aacompinstaudit data type.
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, built once when the type is first
            // touched.
            return _tableDef;
        }

        /// Gets or sets the masterauditnum.
        /// masterauditnum mapped to table column 'masterauditnum'.
        public long masterauditnum
        {
            get
            {
                return _masterauditnum;
            }
            set
            {
                // The string argument must equal the column name in initTableDef and ColumnNames.
                // A mismatch is not caught by the compiler.
                setFieldIfDifferent(ref _masterauditnum, value, "masterauditnum");
            }
        }

        /// Gets or sets the aacompinstnum.
        /// aacompinstnum mapped to table column 'aacompinstnum'.
        public long aacompinstnum
        {
            get
            {
                return _aacompinstnum;
            }
            set
            {
                setFieldIfDifferent(ref _aacompinstnum, value, "aacompinstnum");
            }
        }

        /// Gets or sets the aacomponentnum.
        /// aacomponentnum mapped to table column 'aacomponentnum'.
        public long aacomponentnum
        {
            get
            {
                return _aacomponentnum;
            }
            set
            {
                setFieldIfDifferent(ref _aacomponentnum, value, "aacomponentnum");
            }
        }

        /// Gets or sets the instancename.
        /// instancename mapped to table column 'instancename'.
        public string instancename
        {
            get
            {
                return _instancename;
            }
            set
            {
                // A null value is passed through as is; only the initial value uses the default
                // string.
                setFieldIfDifferent(ref _instancename, value, "instancename");
            }
        }

        /// Gets or sets the instancestatus.
        /// instancestatus mapped to table column 'instancestatus'.
        public long instancestatus
        {
            get
            {
                return _instancestatus;
            }
            set
            {
                setFieldIfDifferent(ref _instancestatus, value, "instancestatus");
            }
        }

        /// Gets or sets the appservercompinstnum.
        /// appservercompinstnum mapped to table column 'appservercompinstnum'.
        public long appservercompinstnum
        {
            get
            {
                return _appservercompinstnum;
            }
            set
            {
                setFieldIfDifferent(ref _appservercompinstnum, value, "appservercompinstnum");
            }
        }

        /// Gets or sets the dbconnectiontype.
        /// dbconnectiontype mapped to table column 'dbconnectiontype'.
        public long dbconnectiontype
        {
            get
            {
                return _dbconnectiontype;
            }
            set
            {
                setFieldIfDifferent(ref _dbconnectiontype, value, "dbconnectiontype");
            }
        }

        /// Gets or sets the location.
        /// location mapped to table column 'location'.
        public string location
        {
            get
            {
                return _location;
            }
            set
            {
                setFieldIfDifferent(ref _location, value, "location");
            }
        }

        /// Gets or sets the locationtype.
        /// locationtype mapped to table column 'locationtype'.
        public long locationtype
        {
            get
            {
                return _locationtype;
            }
            set
            {
                setFieldIfDifferent(ref _locationtype, value, "locationtype");
            }
        }

        /// Gets or sets the aadbconnectnum.
        /// aadbconnectnum mapped to table column 'aadbconnectnum'.
        public long aadbconnectnum
        {
            get
            {
                return _aadbconnectnum;
            }
            set
            {
                setFieldIfDifferent(ref _aadbconnectnum, value, "aadbconnectnum");
            }
        }

        /// Gets or sets the communicationflags.
        /// communicationflags mapped to table column 'communicationflags'.
        public long communicationflags
        {
            get
            {
                return _communicationflags;
            }
            set
            {
                setFieldIfDifferent(ref _communicationflags, value, "communicationflags");
            }
        }

        /// Gets or sets the heartbeatsec.
        /// heartbeatsec mapped to table column 'heartbeatsec'.
        public long heartbeatsec
        {
            get
            {
                return _heartbeatsec;
            }
            set
            {
                setFieldIfDifferent(ref _heartbeatsec, value, "heartbeatsec");
            }
        }

        /// Gets or sets the lastheartbeat.
        /// lastheartbeat mapped to table column 'lastheartbeat'.
        public DateTime lastheartbeat
        {
            get
            {
                return _lastheartbeat;
            }
            set
            {
                // An unset heartbeat keeps the shared default DateTime, not DateTime.MinValue.
                setFieldIfDifferent(ref _lastheartbeat, value, "lastheartbeat");
            }
        }

        /// Gets or sets the flags.
        /// flags mapped to table column 'flags'.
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

        /// Gets the name of the table that the _aacompinstaudit data type is mapped to.
        public static string TableName
        {
            get
            {
                // The name comes from the class name, so it matches "aacompinstaudit" in
                // initTableDef only while the two are spelled the same.
                if (_tableName == null)
                    _tableName = typeof(aacompinstaudit).Name;
                return _tableName;
            }
        }

        #endregion

        // Database mapping ------------------------------------------------
        #region Database mapping

        /// Method to initialize the column mapping collection.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Create the column mapping collection
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Each field is passed by ref, so the mapper reads and writes the backing field
                // directly, bypassing setFieldIfDifferent. Keep this list in step with Columns and
                // the column definitions.
                objectMapper.MapColumn(ref _masterauditnum, Columns.MASTERAUDITNUM);
                objectMapper.MapColumn(ref _aacompinstnum, Columns.AACOMPINSTNUM);
                objectMapper.MapColumn(ref _aacomponentnum, Columns.AACOMPONENTNUM);
                objectMapper.MapColumn(ref _instancename, Columns.INSTANCENAME);
                objectMapper.MapColumn(ref _instancestatus, Columns.INSTANCESTATUS);
                objectMapper.MapColumn(ref _appservercompinstnum, Columns.APPSERVERCOMPINSTNUM);
                objectMapper.MapColumn(ref _dbconnectiontype, Columns.DBCONNECTIONTYPE);
                objectMapper.MapColumn(ref _location, Columns.LOCATION);
                objectMapper.MapColumn(ref _locationtype, Columns.LOCATIONTYPE);
                objectMapper.MapColumn(ref _aadbconnectnum, Columns.AADBCONNECTNUM);
                objectMapper.MapColumn(ref _communicationflags, Columns.COMMUNICATIONFLAGS);
                objectMapper.MapColumn(ref _heartbeatsec, Columns.HEARTBEATSEC);
                objectMapper.MapColumn(ref _lastheartbeat, Columns.LASTHEARTBEAT);
                // Adding a column means adding it here, in initTableDef, in Columns, in
                // Columns.All and in ColumnNames.
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Method to set the MaxNumKey values for the data type.
        /// </summary>
        /// <param name="dataSourceName">The name of the target datasource.
        /// This must either be a key to an enabled datasource element
        /// in the configuration, or null to indicate the default datasource.</param>
        /// <remarks>
        /// This method is an extension point which allows a data type to provide its
        /// own implementation logic for how it sets MaxNumKey columns. If the key generation
        /// in the Data Access layer is sufficient, you will not have to override this method.
        /// If you do need your own custom logic, you can still call the base class implementation
        /// in addition to your new code if you want the default logic to also be performed.
        /// </remarks>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        /// <summary>
        /// Property indicating whether the data type uses non-standard key generation.
        /// </summary>
        /// <returns>True if the data type uses non-standard key generation. False otherwise.</returns>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // With this false and SetMaxnumKey empty, no key is generated for this table.
                // masterauditnum must be supplied by the caller before saving.
                return false;
            }
        }

        /// <summary>
        /// Initialize the table definition for this data type.
        /// </summary>
        /// <remarks>Called once - from the static initializer - when we are building the _tableDef.</remarks>
        internal static TableDefinition initTableDef()
        {
            // Create the columns that make up the table
            ColumnDefinition[] colDefs = new ColumnDefinition[]
            {
                new ColumnDefinition("masterauditnum", DataType.INT) 
                {
                     // Property names the private field by its exact spelling, so renaming a field
                     // without updating this string breaks the mapping. No column here is primary,
                     // and every MaxNumKey is 0.
                     Property = "_masterauditnum",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("aacompinstnum", DataType.INT) 
                {
                     Property = "_aacompinstnum",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("aacomponentnum", DataType.INT) 
                {
                     Property = "_aacomponentnum",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("instancename", DataType.CHAR, 255) 
                {
                     Property = "_instancename",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("instancestatus", DataType.INT) 
                {
                     Property = "_instancestatus",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("appservercompinstnum", DataType.INT) 
                {
                     Property = "_appservercompinstnum",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("dbconnectiontype", DataType.INT) 
                {
                     Property = "_dbconnectiontype",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("location", DataType.VARCHAR, 64000) 
                {
                     Property = "_location",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("locationtype", DataType.INT) 
                {
                     Property = "_locationtype",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("aadbconnectnum", DataType.INT) 
                {
                     Property = "_aadbconnectnum",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("communicationflags", DataType.INT) 
                {
                     Property = "_communicationflags",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("heartbeatsec", DataType.INT) 
                {
                     Property = "_heartbeatsec",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("lastheartbeat", DataType.DATETIME) 
                {
                     Property = "_lastheartbeat",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.INT) 
                {
                     Property = "_flags",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
            };

            // Create the indexes for the table
            IndexDefinition[] indDefs = new IndexDefinition[]
            {
                new IndexDefinition("aacompinstaudit1", new ColumnDefinition[] { colDefs[0] }, DbSpace.PermanentData) { IsUnique = true },
                new IndexDefinition("aacompinstaudit2", new ColumnDefinition[] { colDefs[1] }, DbSpace.PermanentData),
                new IndexDefinition("aacompinstaudit3", new ColumnDefinition[] { colDefs[2] }, DbSpace.PermanentData)
            };

            // Create the table definition
            // The index definitions pick columns by array position: 0 is masterauditnum, 1 is
            // aacompinstnum and 2 is aacomponentnum. Reordering colDefs silently moves the
            // indexes. Only masterauditnum is unique, so duplicate values there fail at the
            // database, while instance and component numbers may repeat across audit rows.
            return new TableDefinition("aacompinstaudit", colDefs, indDefs, DbSpace.PermanentData, typeof(aacompinstaudit), "dranerel");
        }

        /// Columns for the table.
        public static class Columns
        {
            /// <summary>
            /// These read _tableDef, so they depend on the outer static initializer having run.
            /// Referencing _tableDef from here triggers it first.
            /// </summary>
            public static readonly IntegerColumn MASTERAUDITNUM = DatabaseColumn.Create<IntegerColumn>("masterauditnum", _tableDef);
            public static readonly IntegerColumn AACOMPINSTNUM = DatabaseColumn.Create<IntegerColumn>("aacompinstnum", _tableDef);
            public static readonly IntegerColumn AACOMPONENTNUM = DatabaseColumn.Create<IntegerColumn>("aacomponentnum", _tableDef);
            public static readonly CharColumn INSTANCENAME = DatabaseColumn.Create<CharColumn>("instancename", _tableDef);
            public static readonly IntegerColumn INSTANCESTATUS = DatabaseColumn.Create<IntegerColumn>("instancestatus", _tableDef);
            public static readonly IntegerColumn APPSERVERCOMPINSTNUM = DatabaseColumn.Create<IntegerColumn>("appservercompinstnum", _tableDef);
            public static readonly IntegerColumn DBCONNECTIONTYPE = DatabaseColumn.Create<IntegerColumn>("dbconnectiontype", _tableDef);
            public static readonly VarcharColumn LOCATION = DatabaseColumn.Create<VarcharColumn>("location", _tableDef);
            public static readonly IntegerColumn LOCATIONTYPE = DatabaseColumn.Create<IntegerColumn>("locationtype", _tableDef);
            public static readonly IntegerColumn AADBCONNECTNUM = DatabaseColumn.Create<IntegerColumn>("aadbconnectnum", _tableDef);
            public static readonly IntegerColumn COMMUNICATIONFLAGS = DatabaseColumn.Create<IntegerColumn>("communicationflags", _tableDef);
            public static readonly IntegerColumn HEARTBEATSEC = DatabaseColumn.Create<IntegerColumn>("heartbeatsec", _tableDef);
            public static readonly DateTimeColumn LASTHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>("lastheartbeat", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as colDefs and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                MASTERAUDITNUM,
                AACOMPINSTNUM,
                AACOMPONENTNUM,
                INSTANCENAME,
                INSTANCESTATUS,
                APPSERVERCOMPINSTNUM,
                DBCONNECTIONTYPE,
                LOCATION,
                LOCATIONTYPE,
                AADBCONNECTNUM,
                COMMUNICATIONFLAGS,
                HEARTBEATSEC,
                LASTHEARTBEAT,
                FLAGS });
        }

        /// Column names for the table.
        public static class ColumnNames
        {
            /// <summary>
            /// These constants duplicate the literal names used above. Changing one place alone
            /// makes lookups by name fail.
            /// </summary>
            public const string MASTERAUDITNUM = "masterauditnum";
            public const string AACOMPINSTNUM = "aacompinstnum";
            public const string AACOMPONENTNUM = "aacomponentnum";
            public const string INSTANCENAME = "instancename";
            public const string INSTANCESTATUS = "instancestatus";
            public const string APPSERVERCOMPINSTNUM = "appservercompinstnum";
            public const string DBCONNECTIONTYPE = "dbconnectiontype";
            public const string LOCATION = "location";
            public const string LOCATIONTYPE = "locationtype";
            public const string AADBCONNECTNUM = "aadbconnectnum";
            public const string COMMUNICATIONFLAGS = "communicationflags";
            public const string HEARTBEATSEC = "heartbeatsec";
            public const string LASTHEARTBEAT = "lastheartbeat";
            public const string FLAGS = "flags";
        }

        #endregion
    }
}
