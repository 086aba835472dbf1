using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    // POCO data type inherits from the DataObject abstract class.
    // This indicates the object is a normal POCO with its own independent table.
    [Serializable()]
    public sealed class aacomponent : DataObject
    {
        // Default values --------------------------------------------------
        #region Default values

        private string _componentversion = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Defaults apply only to new instances. Loaded rows overwrite them through the map action.
        /// </summary>
        private string _location = Common.Default.ONBASE_DEFAULT_STRING;
        private string _primaryconfigfile = Common.Default.ONBASE_DEFAULT_STRING;
        private string _secondaryconfigfile = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Both dates start at the shared default, so an unsaved component shows that value until a
        /// real date is set.
        /// </summary>
        private DateTime _firstdeployed = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _effectivefrom = Common.Default.ONBASE_DEFAULT_DATETIME;

        #endregion


        // Constructors ----------------------------------------------------
        #region Constructors

        /// Initializes a new instance of the <see cref="aacomponent"/> class.
        public aacomponent()
            : base()
        {
        }

        #endregion

        // Private fields --------------------------------------------------
        #region Private fields

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Lazily cached class name. It matches the "aacomponent" table name only while the class
        /// keeps that name.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// aacomponentnum is the primary key. A value of 0 means no key has been assigned yet (see
        /// SetMaxnumKey).
        /// </summary>
        private long _aacomponentnum;
        private long _componenttype;
        private long _componentstatus;
        private long _aahostnum;
        private long _locationtype;
        private long _flags;

        #endregion

        // Public properties -----------------------------------------------
        #region Public properties

        /// Get the backing TableDefinition object for the _aacomponent data type.
        protected internal override TableDefinition GetTableDefinition()
        {
            // The same static definition is shared by all instances.
            return _tableDef;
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
                // The column-name string must match initTableDef and ColumnNames exactly.
                setFieldIfDifferent(ref _aacomponentnum, value, "aacomponentnum");
            }
        }

        /// Gets or sets the componenttype.
        /// componenttype mapped to table column 'componenttype'.
        public long componenttype
        {
            get
            {
                return _componenttype;
            }
            set
            {
                setFieldIfDifferent(ref _componenttype, value, "componenttype");
            }
        }

        /// Gets or sets the componentversion.
        /// componentversion mapped to table column 'componentversion'.
        public string componentversion
        {
            get
            {
                return _componentversion;
            }
            set
            {
                setFieldIfDifferent(ref _componentversion, value, "componentversion");
            }
        }

        /// Gets or sets the componentstatus.
        /// componentstatus mapped to table column 'componentstatus'.
        public long componentstatus
        {
            get
            {
                return _componentstatus;
            }
            set
            {
                setFieldIfDifferent(ref _componentstatus, value, "componentstatus");
            }
        }

        /// Gets or sets the aahostnum.
        /// aahostnum mapped to table column 'aahostnum'.
        public long aahostnum
        {
            get
            {
                return _aahostnum;
            }
            set
            {
                setFieldIfDifferent(ref _aahostnum, value, "aahostnum");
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

        /// Gets or sets the primaryconfigfile.
        /// primaryconfigfile mapped to table column 'primaryconfigfile'.
        public string primaryconfigfile
        {
            get
            {
                return _primaryconfigfile;
            }
            set
            {
                setFieldIfDifferent(ref _primaryconfigfile, value, "primaryconfigfile");
            }
        }

        /// Gets or sets the secondaryconfigfile.
        /// secondaryconfigfile mapped to table column 'secondaryconfigfile'.
        public string secondaryconfigfile
        {
            get
            {
                return _secondaryconfigfile;
            }
            set
            {
                setFieldIfDifferent(ref _secondaryconfigfile, value, "secondaryconfigfile");
            }
        }

        /// Gets or sets the firstdeployed.
        /// firstdeployed mapped to table column 'firstdeployed'.
        public DateTime firstdeployed
        {
            get
            {
                return _firstdeployed;
            }
            set
            {
                setFieldIfDifferent(ref _firstdeployed, value, "firstdeployed");
            }
        }

        /// Gets or sets the effectivefrom.
        /// effectivefrom mapped to table column 'effectivefrom'.
        public DateTime effectivefrom
        {
            get
            {
                return _effectivefrom;
            }
            set
            {
                setFieldIfDifferent(ref _effectivefrom, value, "effectivefrom");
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

        /// Gets the name of the table that the _aacomponent data type is mapped to.
        public static string TableName
        {
            get
            {
                // Not synchronized, but concurrent first reads write the same string.
                if (_tableName == null)
                    _tableName = typeof(aacomponent).Name;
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
                // Fields are bound by ref in the same order as Columns.All. Keep the three lists
                // aligned when adding or removing a column.
                objectMapper.MapColumn(ref _aacomponentnum, Columns.AACOMPONENTNUM);
                objectMapper.MapColumn(ref _componenttype, Columns.COMPONENTTYPE);
                objectMapper.MapColumn(ref _componentversion, Columns.COMPONENTVERSION);
                objectMapper.MapColumn(ref _componentstatus, Columns.COMPONENTSTATUS);
                objectMapper.MapColumn(ref _aahostnum, Columns.AAHOSTNUM);
                objectMapper.MapColumn(ref _location, Columns.LOCATION);
                objectMapper.MapColumn(ref _locationtype, Columns.LOCATIONTYPE);
                objectMapper.MapColumn(ref _primaryconfigfile, Columns.PRIMARYCONFIGFILE);
                objectMapper.MapColumn(ref _secondaryconfigfile, Columns.SECONDARYCONFIGFILE);
                objectMapper.MapColumn(ref _firstdeployed, Columns.FIRSTDEPLOYED);
                objectMapper.MapColumn(ref _effectivefrom, Columns.EFFECTIVEFROM);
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
            // Zero is treated as "no key yet". A caller-supplied nonzero key is kept, and calling
            // this again after a key is set does not draw a new one. A genuine key of 0 could
            // never be stored this way.
            if (this.aacomponentnum == 0)
            {
                // The key comes from the legacy generator for the AdvancedAdminComponentNum
                // counter on the named datasource, where null means the default datasource. Any
                // exception from the generator propagates and leaves aacomponentnum at 0.
                // The assignment goes through the property, so setFieldIfDifferent records the new
                // value like any other change.
                this.aacomponentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AdvancedAdminComponentNum);
            }
        }

        /// <summary>
        /// Property indicating whether the data type uses non-standard key generation.
        /// </summary>
        /// <returns>True if the data type uses non-standard key generation. False otherwise.</returns>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // False means the legacy-key path in SetMaxnumKey is the only key assignment shown
                // for this type.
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
                new ColumnDefinition("aacomponentnum", DataType.INT) 
                {
                     // The primary key is not an identity column, so the database does not fill
                     // it. It relies on SetMaxnumKey before insert, and MaxNumKey 1318 ties this
                     // column to that key counter.
                     Property = "_aacomponentnum",
                     IsPrimary = true,
                     IsIdentity = false
                      ,MaxNumKey = 1318
                },
                new ColumnDefinition("componenttype", DataType.INT) 
                {
                     Property = "_componenttype",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("componentversion", DataType.CHAR, 50) 
                {
                     Property = "_componentversion",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("componentstatus", DataType.INT) 
                {
                     Property = "_componentstatus",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("aahostnum", DataType.INT) 
                {
                     Property = "_aahostnum",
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
                new ColumnDefinition("primaryconfigfile", DataType.CHAR, 255) 
                {
                     Property = "_primaryconfigfile",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("secondaryconfigfile", DataType.CHAR, 255) 
                {
                     Property = "_secondaryconfigfile",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("firstdeployed", DataType.DATETIME) 
                {
                     Property = "_firstdeployed",
                     IsPrimary = false,
                     IsIdentity = false
                      ,MaxNumKey = 0
                },
                new ColumnDefinition("effectivefrom", DataType.DATETIME) 
                {
                     Property = "_effectivefrom",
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
                new IndexDefinition("aacomponent1", new ColumnDefinition[] { colDefs[0] }, DbSpace.PermanentData) { IsUnique = true },
                new IndexDefinition("aacomponent2", new ColumnDefinition[] { colDefs[2], colDefs[1] }, DbSpace.PermanentData)
            };

            // Create the table definition
            // Indexes refer to colDefs by position: 0 is aacomponentnum, 1 is componenttype and 2
            // is componentversion. aacomponent2 lists version before type, so that column order is
            // part of the index. Reordering colDefs changes which columns are indexed. Only
            // aacomponent1 is unique, so two components with the same version and type are
            // allowed.
            return new TableDefinition("aacomponent", colDefs, indDefs, DbSpace.PermanentData, typeof(aacomponent), "dranerel");
        }

        /// Columns for the table.
        public static class Columns
        {
            /// <summary>
            /// These depend on _tableDef already being built. The reference here forces the outer
            /// static initializer to run first.
            /// </summary>
            public static readonly IntegerColumn AACOMPONENTNUM = DatabaseColumn.Create<IntegerColumn>("aacomponentnum", _tableDef);
            public static readonly IntegerColumn COMPONENTTYPE = DatabaseColumn.Create<IntegerColumn>("componenttype", _tableDef);
            public static readonly CharColumn COMPONENTVERSION = DatabaseColumn.Create<CharColumn>("componentversion", _tableDef);
            public static readonly IntegerColumn COMPONENTSTATUS = DatabaseColumn.Create<IntegerColumn>("componentstatus", _tableDef);
            public static readonly IntegerColumn AAHOSTNUM = DatabaseColumn.Create<IntegerColumn>("aahostnum", _tableDef);
            public static readonly VarcharColumn LOCATION = DatabaseColumn.Create<VarcharColumn>("location", _tableDef);
            public static readonly IntegerColumn LOCATIONTYPE = DatabaseColumn.Create<IntegerColumn>("locationtype", _tableDef);
            public static readonly CharColumn PRIMARYCONFIGFILE = DatabaseColumn.Create<CharColumn>("primaryconfigfile", _tableDef);
            public static readonly CharColumn SECONDARYCONFIGFILE = DatabaseColumn.Create<CharColumn>("secondaryconfigfile", _tableDef);
            public static readonly DateTimeColumn FIRSTDEPLOYED = DatabaseColumn.Create<DateTimeColumn>("firstdeployed", _tableDef);
            public static readonly DateTimeColumn EFFECTIVEFROM = DatabaseColumn.Create<DateTimeColumn>("effectivefrom", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All must list the same columns as the definitions above, in the same order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                AACOMPONENTNUM,
                COMPONENTTYPE,
                COMPONENTVERSION,
                COMPONENTSTATUS,
                AAHOSTNUM,
                LOCATION,
                LOCATIONTYPE,
                PRIMARYCONFIGFILE,
                SECONDARYCONFIGFILE,
                FIRSTDEPLOYED,
                EFFECTIVEFROM,
                FLAGS });
        }

        /// Column names for the table.
        public static class ColumnNames
        {
            /// <summary>
            /// The literal names here are repeated in initTableDef, Columns and the property
            /// setters. All copies must change together.
            /// </summary>
            public const string AACOMPONENTNUM = "aacomponentnum";
            public const string COMPONENTTYPE = "componenttype";
            public const string COMPONENTVERSION = "componentversion";
            public const string COMPONENTSTATUS = "componentstatus";
            public const string AAHOSTNUM = "aahostnum";
            public const string LOCATION = "location";
            public const string LOCATIONTYPE = "locationtype";
            public const string PRIMARYCONFIGFILE = "primaryconfigfile";
            public const string SECONDARYCONFIGFILE = "secondaryconfigfile";
            public const string FIRSTDEPLOYED = "firstdeployed";
            public const string EFFECTIVEFROM = "effectivefrom";
            public const string FLAGS = "flags";
        }

        #endregion
    }
}
