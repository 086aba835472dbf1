using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// This class represents a row in the 'acordservice' table. 
    /// </summary>
    [Serializable]
    public sealed class acordservice : DataObject
    {
        /// <summary>
        /// The column definitions in Columns read this field, so it must be assigned before Columns
        /// is first used. Accessing Columns runs this class's static initializer first, so keep
        /// _tableDef a static field initializer rather than moving it into a constructor or lazy
        /// getter.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        
        #region Initialization
        
        /// <summary>
        /// Simple definitions that are used to reference table columns in import/export custom serializers.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// This column holds the acordservice number value.
            /// </summary>
            public static readonly IntegerColumn ACORDSERVICENUM = DatabaseColumn.Create<IntegerColumn>("acordservicenum", _tableDef);
            
            /// <summary>
            /// This column holds the acordservice name value.
            /// </summary>
            public static readonly CharColumn ACORDSERVICENAME = DatabaseColumn.Create<CharColumn>("acordservicename", _tableDef);

            /// <summary>
            /// This column holds the table number value for the vendor company.
            /// </summary>
            public static readonly IntegerColumn ACORDVENDORNUM = DatabaseColumn.Create<IntegerColumn>("acordvendornum", _tableDef);

            /// <summary>
            /// This column holds the request template item number for this service.
            /// </summary>
            public static readonly IntegerColumn REQTMPLITEMNUM = DatabaseColumn.Create<IntegerColumn>("reqtmplitemnum", _tableDef);

            /// <summary>
            /// This column holds the respone template item number for this service.
            /// </summary>
            public static readonly IntegerColumn RESPTMPLITEMNUM = DatabaseColumn.Create<IntegerColumn>("resptmplitemnum", _tableDef);

            /// <summary>
            /// This column holds the item type number for outbound ACORD requests.
            /// </summary>
            public static readonly IntegerColumn REQITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("reqitemtypenum", _tableDef);

            /// <summary>
            /// This column holds the item type number for inbound ACORD messages.
            /// </summary>
            public static readonly IntegerColumn RESPITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("respitemtypenum", _tableDef);

            /// <summary>
            /// This column holds the item type number for embedded xml documents.
            /// </summary>
            public static readonly IntegerColumn EMBEDITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("embeditemtypenum", _tableDef);

            /// <summary>
            /// This column holds the AL3 version the service XML uses.
            /// </summary>
            public static readonly CharColumn VERSION = DatabaseColumn.Create<CharColumn>("version", _tableDef);

            /// <summary>
            /// This column holds the u r l value.
            /// </summary>
            public static readonly CharColumn PRIMARYURL = DatabaseColumn.Create<CharColumn>("primaryurl", _tableDef);

            /// <summary>
            /// This column holds the u r l value.
            /// </summary>
            public static readonly CharColumn SECONDARYURL = DatabaseColumn.Create<CharColumn>("secondaryurl", _tableDef);

            /// <summary>
            /// This column holds the acordservice soap flags.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// This column holds the acordservice soap method.
            /// </summary>
            public static readonly CharColumn REQMETHOD = DatabaseColumn.Create<CharColumn>("reqmethod", _tableDef);

            /// <summary>
            /// This column holds the acordservice soap method.
            /// </summary>
            public static readonly CharColumn RESPMETHOD = DatabaseColumn.Create<CharColumn>("respmethod", _tableDef);

            /// <summary>
            /// This column holds the WSDL URL value.
            /// </summary>
            public static readonly CharColumn WSDLURL = DatabaseColumn.Create<CharColumn>("wsdlurl", _tableDef);

            /// <summary>
            /// This column holds the URL the Acord service sends responses back to.
            /// </summary>
            public static readonly CharColumn RESPURL = DatabaseColumn.Create<CharColumn>("respurl", _tableDef);

            /// <summary>
            /// This column holds the streqtmpitemnum value.
            /// </summary>
            public static readonly IntegerColumn STREQTMPITEMNUM = DatabaseColumn.Create<IntegerColumn>("streqtmpitemnum", _tableDef);

            /// <summary>
            /// This column holds the strsptmpitemnum value.
            /// </summary>
            public static readonly IntegerColumn STRSPTMPITEMNUM = DatabaseColumn.Create<IntegerColumn>("strsptmpitemnum", _tableDef);

            /// <summary>
            /// A list of all <see cref="DatabaseColumn" />.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ACORDSERVICENUM, ACORDSERVICENAME, ACORDVENDORNUM, REQTMPLITEMNUM, RESPTMPLITEMNUM, REQITEMTYPENUM, RESPITEMTYPENUM, EMBEDITEMTYPENUM, VERSION, PRIMARYURL, SECONDARYURL, FLAGS, REQMETHOD, RESPMETHOD, WSDLURL, RESPURL, STREQTMPITEMNUM, STRSPTMPITEMNUM });
        }

        /// <summary>
        /// Simple names that are used to reference table columns in import/export custom serializers.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The acordservice number column name.
            /// </summary>
            public const string ACORDSERVICENUM = "acordservicenum";
            
            /// <summary>
            /// The acordservice name column name.
            /// </summary>
            public const string ACORDSERVICENAME = "acordservicename";

            /// <summary>
            /// The table number value for the vendor company column name.
            /// </summary>
            public const string ACORDVENDORNUM = "acordvendornum";

            /// <summary>
            /// The request template item number for this service column name.
            /// </summary>
            public const string REQTMPLITEMNUM = "reqtmplitemnum";

            /// <summary>
            /// The respone template item number for this service column name.
            /// </summary>
            public const string RESPTMPLITEMNUM = "resptmplitemnum";

            /// <summary>
            /// The item type number for outbound ACORD requests column name.
            /// </summary>
            public const string REQITEMTYPENUM = "reqitemtypenum";

            /// <summary>
            /// The item type number for inbound ACORD messages column name.
            /// </summary>
            public const string RESPITEMTYPENUM = "respitemtypenum";

            /// <summary>
            /// The item type number for embedded xml documents column name.
            /// </summary>
            public const string EMBEDITEMTYPENUM = "embeditemtypenum";

            /// <summary>
            /// The AL3 version the service XML uses column name.
            /// </summary>
            public const string VERSION = "version";

            /// <summary>
            /// The u r l column name.
            /// </summary>
            public const string PRIMARYURL = "primaryurl";

            /// <summary>
            /// The u r l column name.
            /// </summary>
            public const string SECONDARYURL = "secondaryurl";

            /// <summary>
            /// The acordservice soap flags column name.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// The acordservice soap method column name.
            /// </summary>
            public const string REQMETHOD = "reqmethod";

            /// <summary>
            /// The acordservice soap method column name.
            /// </summary>
            public const string RESPMETHOD = "respmethod";

            /// <summary>
            /// The WSDL URL column name.
            /// </summary>
            public const string WSDLURL = "wsdlurl";

            /// <summary>
            /// The URL the Acord service sends responses back to column name.
            /// </summary>
            public const string RESPURL = "respurl";

            /// <summary>
            /// The streqtmpitemnum column name.
            /// </summary>
            public const string STREQTMPITEMNUM = "streqtmpitemnum";

            /// <summary>
            /// The strsptmpitemnum column name.
            /// </summary>
            public const string STRSPTMPITEMNUM = "strsptmpitemnum";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="acordservice"/> class.
        /// </summary>
        public acordservice()
        {}

        /// <summary>
        /// Gets the <see cref="TableDefinition"/> of this <see cref="DataObject"/>.
        /// </summary>
        /// <returns>The <see cref="TableDefinition"/> of this row.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same shared definition, so any change made to it through
            // one row affects all acordservice rows.
            return _tableDef;
        }

        /// <summary>
        /// Builds the schema for the acordservice table once per process. The Property strings must
        /// match the private field names below exactly, and the column names must match those in
        /// Columns and ColumnNames, or the two will not line up.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // This is the only key column in the table. It is not an identity column, so the
            // database never fills it in; SetMaxnumKey assigns it when it is still 0. MaxNumKey is
            // nonzero only on this column in all three tables.
            ColumnDefinition columnacordservicenum = new ColumnDefinition("acordservicenum", DataType.Integer)
            {
                Property = "_acordservicenum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 385,
            };
            // The width here, and the widths given for the other text columns (20, 100 and 255),
            // set the largest value each column is defined to hold. A longer value set on the
            // property is not checked anywhere in this class.
            ColumnDefinition columnacordservicename = new ColumnDefinition("acordservicename", DataType.Char, 50)
            {
                Property = "_acordservicename",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnacordvendornum = new ColumnDefinition("acordvendornum", DataType.Integer)
            {
                Property = "_acordvendornum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnreqtmplitemnum = new ColumnDefinition("reqtmplitemnum", DataType.Integer)
            {
                Property = "_reqtmplitemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnresptmplitemnum = new ColumnDefinition("resptmplitemnum", DataType.Integer)
            {
                Property = "_resptmplitemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnreqitemtypenum = new ColumnDefinition("reqitemtypenum", DataType.Integer)
            {
                Property = "_reqitemtypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnrespitemtypenum = new ColumnDefinition("respitemtypenum", DataType.Integer)
            {
                Property = "_respitemtypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnembeditemtypenum = new ColumnDefinition("embeditemtypenum", DataType.Integer)
            {
                Property = "_embeditemtypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // The version column is defined with a width of only 20 characters.
            ColumnDefinition columnversion = new ColumnDefinition("version", DataType.Char, 20)
            {
                Property = "_version",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // The three URL columns and respurl are each defined with a width of 255.
            ColumnDefinition columnprimaryurl = new ColumnDefinition("primaryurl", DataType.Char, 255)
            {
                Property = "_primaryurl",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnsecondaryurl = new ColumnDefinition("secondaryurl", DataType.Char, 255)
            {
                Property = "_secondaryurl",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnflags = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Both method names are defined with a width of 100.
            ColumnDefinition columnreqmethod = new ColumnDefinition("reqmethod", DataType.Char, 100)
            {
                Property = "_reqmethod",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnrespmethod = new ColumnDefinition("respmethod", DataType.Char, 100)
            {
                Property = "_respmethod",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnwsdlurl = new ColumnDefinition("wsdlurl", DataType.Char, 255)
            {
                Property = "_wsdlurl",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnrespurl = new ColumnDefinition("respurl", DataType.Char, 255)
            {
                Property = "_respurl",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnstreqtmpitemnum = new ColumnDefinition("streqtmpitemnum", DataType.Integer)
            {
                Property = "_streqtmpitemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition columnstrsptmpitemnum = new ColumnDefinition("strsptmpitemnum", DataType.Integer)
            {
                Property = "_strsptmpitemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // A unique index on the key alone, so two rows with the same acordservicenum cannot
            // both be stored.
            IndexDefinition indxacordservice1 = new IndexDefinition("acordservice1", new ColumnDefinition[] {columnacordservicenum}, DbSpace.Data)
            {
                // The unique flag is set only on this index; the acordservicecfg index is not
                // unique.
                IsUnique = true,
            };
            // The column array fixes the column order in the table. The type argument ties this
            // definition to this row class.
            return new TableDefinition("acordservice", new ColumnDefinition[] {columnacordservicenum, columnacordservicename, columnacordvendornum, columnreqtmplitemnum, columnresptmplitemnum, columnreqitemtypenum, columnrespitemtypenum, columnembeditemtypenum, columnversion, columnprimaryurl, columnsecondaryurl, columnflags, columnreqmethod, columnrespmethod, columnwsdlurl, columnrespurl, columnstreqtmpitemnum, columnstrsptmpitemnum }, new IndexDefinition[] {indxacordservice1}, DbSpace.Data, typeof(acordservice), "dranerel");
        }

        /// <seealso cref="DataObject.InitializeColumns"/>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is mapped by ref, so the mapper reads and writes the private fields
            // directly and skips the property setters and their change tracking. Every column in
            // the definition needs exactly one line here. A field and its column must share a
            // type, long for IntegerColumn and string for CharColumn.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _acordservicenum, Columns.ACORDSERVICENUM);
                                     objectMapper.MapColumn(ref _acordservicename, Columns.ACORDSERVICENAME);
                                     objectMapper.MapColumn(ref _acordvendornum, Columns.ACORDVENDORNUM);
                                     objectMapper.MapColumn(ref _reqtmplitemnum, Columns.REQTMPLITEMNUM);
                                     objectMapper.MapColumn(ref _resptmplitemnum, Columns.RESPTMPLITEMNUM);
                                     objectMapper.MapColumn(ref _reqitemtypenum, Columns.REQITEMTYPENUM);
                                     objectMapper.MapColumn(ref _respitemtypenum, Columns.RESPITEMTYPENUM);
                                     objectMapper.MapColumn(ref _embeditemtypenum, Columns.EMBEDITEMTYPENUM);
                                     objectMapper.MapColumn(ref _version, Columns.VERSION);
                                     objectMapper.MapColumn(ref _primaryurl, Columns.PRIMARYURL);
                                     objectMapper.MapColumn(ref _secondaryurl, Columns.SECONDARYURL);
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                     objectMapper.MapColumn(ref _reqmethod, Columns.REQMETHOD);
                                     objectMapper.MapColumn(ref _respmethod, Columns.RESPMETHOD);
                                     objectMapper.MapColumn(ref _wsdlurl, Columns.WSDLURL);
                                     objectMapper.MapColumn(ref _respurl, Columns.RESPURL);
                                     objectMapper.MapColumn(ref _streqtmpitemnum, Columns.STREQTMPITEMNUM);
                                     objectMapper.MapColumn(ref _strsptmpitemnum, Columns.STRSPTMPITEMNUM);
                                 });

        }
        #endregion
        
        #region Properties
        
        /// <summary>
        /// A value of 0 means no key has been assigned yet; SetMaxnumKey relies on that.
        /// </summary>
        private long _acordservicenum;
        /// <summary>
        /// Strings start at the shared default string rather than null, so a new row that is never
        /// assigned still has a value for every text column.
        /// </summary>
        private string _acordservicename = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The numeric reference columns start at 0 until they are set.
        /// </summary>
        private long _acordvendornum;
        private long _reqtmplitemnum;
        private long _resptmplitemnum;
        private long _reqitemtypenum;
        private long _respitemtypenum;
        private long _embeditemtypenum;
        private string _version = Default.ONBASE_DEFAULT_STRING;
        private string _primaryurl = Default.ONBASE_DEFAULT_STRING;
        private string _secondaryurl = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The flags are kept as a single long, with no bit meanings defined in this class.
        /// </summary>
        private long _flags;
        private string _reqmethod = Default.ONBASE_DEFAULT_STRING;
        private string _respmethod = Default.ONBASE_DEFAULT_STRING;
        private string _wsdlurl = Default.ONBASE_DEFAULT_STRING;
        private string _respurl = Default.ONBASE_DEFAULT_STRING;
        private long _streqtmpitemnum;
        private long _strsptmpitemnum;
        
        /// <summary>
        /// Gets or sets the acordservice number column.
        /// </summary>
        /// <value>
        /// A long that represents the acordservice number column.
        /// </value>
        public long acordservicenum
        {
            get { return _acordservicenum; }
            // Setting the value through the base helper records the change only when the value
            // actually differs. The name argument must stay equal to the property name.
            set { base.setFieldIfDifferent(ref _acordservicenum, value, "acordservicenum"); }
        }
        
        /// <summary>
        /// Gets or sets the acordservice name column.
        /// </summary>
        /// <value>
        /// A string that represents the acordservice name column.
        /// </value>
        public string acordservicename
        {
            get { return _acordservicename; }
            // The same change-only rule applies to every string setter below, and the name passed
            // must equal the property name each time.
            set { base.setFieldIfDifferent(ref _acordservicename, value, "acordservicename"); }
        }
        
        /// <summary>
        /// Gets or sets the table number value for the vendor company column.
        /// </summary>
        /// <value>
        /// A long that represents the table number value for the vendor company column.
        /// </value>
        public long acordvendornum
        {
            get { return _acordvendornum; }
            set { base.setFieldIfDifferent(ref _acordvendornum, value, "acordvendornum"); }
        }
        
        /// <summary>
        /// Gets or sets the request template item number for this service column.
        /// </summary>
        /// <value>
        /// A long that represents the request template item number for this service column.
        /// </value>
        public long reqtmplitemnum
        {
            get { return _reqtmplitemnum; }
            set { base.setFieldIfDifferent(ref _reqtmplitemnum, value, "reqtmplitemnum"); }
        }
        
        /// <summary>
        /// Gets or sets the respone template item number for this service column.
        /// </summary>
        /// <value>
        /// A long that represents the respone template item number for this service column.
        /// </value>
        public long resptmplitemnum
        {
            get { return _resptmplitemnum; }
            set { base.setFieldIfDifferent(ref _resptmplitemnum, value, "resptmplitemnum"); }
        }
        
        /// <summary>
        /// Gets or sets the item type number for outbound ACORD requests column.
        /// </summary>
        /// <value>
        /// A long that represents the item type number for outbound ACORD requests column.
        /// </value>
        public long reqitemtypenum
        {
            get { return _reqitemtypenum; }
            set { base.setFieldIfDifferent(ref _reqitemtypenum, value, "reqitemtypenum"); }
        }
        
        /// <summary>
        /// Gets or sets the item type number for inbound ACORD messages column.
        /// </summary>
        /// <value>
        /// A long that represents the item type number for inbound ACORD messages column.
        /// </value>
        public long respitemtypenum
        {
            get { return _respitemtypenum; }
            set { base.setFieldIfDifferent(ref _respitemtypenum, value, "respitemtypenum"); }
        }
        
        /// <summary>
        /// Gets or sets the item type number for embedded xml documents column.
        /// </summary>
        /// <value>
        /// A long that represents the item type number for embedded xml documents column.
        /// </value>
        public long embeditemtypenum
        {
            get { return _embeditemtypenum; }
            set { base.setFieldIfDifferent(ref _embeditemtypenum, value, "embeditemtypenum"); }
        }
        
        /// <summary>
        /// Gets or sets the AL3 version the service XML uses column.
        /// </summary>
        /// <value>
        /// A string that represents the AL3 version the service XML uses column.
        /// </value>
        public string version
        {
            get { return _version; }
            set { base.setFieldIfDifferent(ref _version, value, "version"); }
        }
        
        /// <summary>
        /// Gets or sets the u r l column.
        /// </summary>
        /// <value>
        /// A string that represents the u r l column.
        /// </value>
        public string primaryurl
        {
            get { return _primaryurl; }
            set { base.setFieldIfDifferent(ref _primaryurl, value, "primaryurl"); }
        }
        
        /// <summary>
        /// Gets or sets the u r l column.
        /// </summary>
        /// <value>
        /// A string that represents the u r l column.
        /// </value>
        public string secondaryurl
        {
            get { return _secondaryurl; }
            set { base.setFieldIfDifferent(ref _secondaryurl, value, "secondaryurl"); }
        }
        
        /// <summary>
        /// Gets or sets the acordservice soap flags column.
        /// </summary>
        /// <value>
        /// A long that represents the acordservice soap flags column.
        /// </value>
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        /// <summary>
        /// Gets or sets the acordservice soap method column.
        /// </summary>
        /// <value>
        /// A string that represents the acordservice soap method column.
        /// </value>
        public string reqmethod
        {
            get { return _reqmethod; }
            set { base.setFieldIfDifferent(ref _reqmethod, value, "reqmethod"); }
        }
        
        /// <summary>
        /// Gets or sets the acordservice soap method column.
        /// </summary>
        /// <value>
        /// A string that represents the acordservice soap method column.
        /// </value>
        public string respmethod
        {
            get { return _respmethod; }
            set { base.setFieldIfDifferent(ref _respmethod, value, "respmethod"); }
        }
        
        /// <summary>
        /// Gets or sets the WSDL URL column.
        /// </summary>
        /// <value>
        /// A string that represents the WSDL URL column.
        /// </value>
        public string wsdlurl
        {
            get { return _wsdlurl; }
            set { base.setFieldIfDifferent(ref _wsdlurl, value, "wsdlurl"); }
        }
        
        /// <summary>
        /// Gets or sets the URL the Acord service sends responses back to column.
        /// </summary>
        /// <value>
        /// A string that represents the URL the Acord service sends responses back to column.
        /// </value>
        public string respurl
        {
            get { return _respurl; }
            set { base.setFieldIfDifferent(ref _respurl, value, "respurl"); }
        }
        
        /// <summary>
        /// Gets or sets the streqtmpitemnum column.
        /// </summary>
        /// <value>
        /// A long that represents the streqtmpitemnum column.
        /// </value>
        public long streqtmpitemnum
        {
            get { return _streqtmpitemnum; }
            set { base.setFieldIfDifferent(ref _streqtmpitemnum, value, "streqtmpitemnum"); }
        }
        
        /// <summary>
        /// Gets or sets the strsptmpitemnum column.
        /// </summary>
        /// <value>
        /// A long that represents the strsptmpitemnum column.
        /// </value>
        public long strsptmpitemnum
        {
            get { return _strsptmpitemnum; }
            set { base.setFieldIfDifferent(ref _strsptmpitemnum, value, "strsptmpitemnum"); }
        }

        /// <summary>
        /// Gets the physical name of the table that this data object represents.
        /// </summary>
        /// <value>
        /// The name of the table that this data object represents.
        /// </value>
        public static string TableName
        {
            get
            {
                // The name is worked out on first use. If two threads race on that first read,
                // both write the same string, so the result is the same either way.
                if (_tableName == null)
                {
                    // The table name comes from the class name, which matches the "acordservice"
                    // name in the table definition. Renaming the class would change this value and
                    // break that match.
                    _tableName = typeof(acordservice).Name;
                }
                return _tableName;
            }
        }
        
        private static string _tableName;
        #endregion
        
        /// <summary>
        /// Sets the maximum MAXNUM primary key for a given data source.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source to create keys against.</param>
        /// <remarks>
        /// Implementations that do not use <see cref="KeyGenerator"/> for key generation are expected to use the 'MAXNUM' table to determine the PK for new records.
        /// Using the passed in <see paramref="dataSourceName"/>, determine the maximum exsting MAXNUM in the database for given this table's primary key and set this object's primary key column(s).
        /// Example: MAXNUM+1 
        /// </remarks>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is generated only when the row has none, so a key that is already set is never
            // replaced. Calling this again on the same row keeps the key it already has.
            if(acordservicenum == 0)
            {
                // The key comes from the shared legacy key generator for the named data source. It
                // is not taken from a MAX over this table.
                acordservicenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExtEventUrlNum);
            }
        }
        
        /// <summary>
        /// Returns false, so rows of this table use the standard key generation path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    }
    
}
