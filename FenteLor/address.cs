using Meldanix.Data;
using System;
using Common = FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class address : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Column object definitions for the table
        /// </summary>
        public static class Columns
        {
        	/// <summary>
        	/// Column definition object for addressnum.
        	/// </summary>
        	public static readonly Meldanix.Data.IntegerColumn ADDRESSNUM = DatabaseColumn.Create<IntegerColumn>("addressnum", _tableDef);
        	/// <summary>
        	/// Column definition object for vrstate.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn VRSTATE = DatabaseColumn.Create<CharColumn>("vrstate", _tableDef);
        	/// <summary>
        	/// Column definition object for vrcity.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn VRCITY = DatabaseColumn.Create<CharColumn>("vrcity", _tableDef);
        	/// <summary>
        	/// Column definition object for housenumber.
        	/// </summary>
        	public static readonly Meldanix.Data.IntegerColumn HOUSENUMBER = DatabaseColumn.Create<IntegerColumn>("housenumber", _tableDef);
        	/// <summary>
        	/// Column definition object for apartmentnumber.
        	/// </summary>
        	public static readonly Meldanix.Data.IntegerColumn APARTMENTNUMBER = DatabaseColumn.Create<IntegerColumn>("apartmentnumber", _tableDef);
        	/// <summary>
        	/// Column definition object for lotnumber.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn LOTNUMBER = DatabaseColumn.Create<CharColumn>("lotnumber", _tableDef);
        	/// <summary>
        	/// Column definition object for streetnum.
        	/// </summary>
        	public static readonly Meldanix.Data.IntegerColumn STREETNUM = DatabaseColumn.Create<IntegerColumn>("streetnum", _tableDef);
        	/// <summary>
        	/// Column definition object for zipcode.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn ZIPCODE = DatabaseColumn.Create<CharColumn>("zipcode", _tableDef);
        	/// <summary>
        	/// Column definition object for vrcountry.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn VRCOUNTRY = DatabaseColumn.Create<CharColumn>("vrcountry", _tableDef);
        	/// <summary>
        	/// Column definition object for countrypostalcode.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn COUNTRYPOSTALCODE = DatabaseColumn.Create<CharColumn>("countrypostalcode", _tableDef);
        	/// <summary>
        	/// Column definition object for latitude.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn LATITUDE = DatabaseColumn.Create<CharColumn>("latitude", _tableDef);
        	/// <summary>
        	/// Column definition object for longitude.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn LONGITUDE = DatabaseColumn.Create<CharColumn>("longitude", _tableDef);
        	/// <summary>
        	/// Column definition object for carrierroutecode.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn CARRIERROUTECODE = DatabaseColumn.Create<CharColumn>("carrierroutecode", _tableDef);
        	/// <summary>
        	/// Column definition object for address1.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>("address1", _tableDef);
        	/// <summary>
        	/// Column definition object for address2.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn ADDRESS2 = DatabaseColumn.Create<CharColumn>("address2", _tableDef);
        	/// <summary>
        	/// Column definition object for address3.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn ADDRESS3 = DatabaseColumn.Create<CharColumn>("address3", _tableDef);
        	/// <summary>
        	/// Column definition object for address4.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn ADDRESS4 = DatabaseColumn.Create<CharColumn>("address4", _tableDef);
        	/// <summary>
        	/// Column definition object for address5.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn ADDRESS5 = DatabaseColumn.Create<CharColumn>("address5", _tableDef);
        	/// <summary>
        	/// Column definition object for addressflags.
        	/// </summary>
        	public static readonly Meldanix.Data.IntegerColumn ADDRESSFLAGS = DatabaseColumn.Create<IntegerColumn>("addressflags", _tableDef);
            /// <summary>
            /// Column definition object contextual object for all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
                { 
                	ADDRESSNUM, VRSTATE, VRCITY, HOUSENUMBER, APARTMENTNUMBER, LOTNUMBER, STREETNUM, ZIPCODE, VRCOUNTRY, COUNTRYPOSTALCODE, LATITUDE, LONGITUDE, CARRIERROUTECODE, ADDRESS1, ADDRESS2, ADDRESS3, ADDRESS4, ADDRESS5, ADDRESSFLAGS
                }
            );
        }
        /// <summary>
        /// Column name constants. Potentially useful for building object filters to limit columns retrieved.
        /// </summary>
        public static class ColumnNames
        {
        	/// <summary>
        	/// The column name constant for addressnum
        	/// </summary>
        	public const string ADDRESSNUM = "addressnum";
        	/// <summary>
        	/// The column name constant for vrstate
        	/// </summary>
        	public const string VRSTATE = "vrstate";
        	/// <summary>
        	/// The column name constant for vrcity
        	/// </summary>
        	public const string VRCITY = "vrcity";
        	/// <summary>
        	/// The column name constant for housenumber
        	/// </summary>
        	public const string HOUSENUMBER = "housenumber";
        	/// <summary>
        	/// The column name constant for apartmentnumber
        	/// </summary>
        	public const string APARTMENTNUMBER = "apartmentnumber";
        	/// <summary>
        	/// The column name constant for lotnumber
        	/// </summary>
        	public const string LOTNUMBER = "lotnumber";
        	/// <summary>
        	/// The column name constant for streetnum
        	/// </summary>
        	public const string STREETNUM = "streetnum";
        	/// <summary>
        	/// The column name constant for zipcode
        	/// </summary>
        	public const string ZIPCODE = "zipcode";
        	/// <summary>
        	/// The column name constant for vrcountry
        	/// </summary>
        	public const string VRCOUNTRY = "vrcountry";
        	/// <summary>
        	/// The column name constant for countrypostalcode
        	/// </summary>
        	public const string COUNTRYPOSTALCODE = "countrypostalcode";
        	/// <summary>
        	/// The column name constant for latitude
        	/// </summary>
        	public const string LATITUDE = "latitude";
        	/// <summary>
        	/// The column name constant for longitude
        	/// </summary>
        	public const string LONGITUDE = "longitude";
        	/// <summary>
        	/// The column name constant for carrierroutecode
        	/// </summary>
        	public const string CARRIERROUTECODE = "carrierroutecode";
        	/// <summary>
        	/// The column name constant for address1
        	/// </summary>
        	public const string ADDRESS1 = "address1";
        	/// <summary>
        	/// The column name constant for address2
        	/// </summary>
        	public const string ADDRESS2 = "address2";
        	/// <summary>
        	/// The column name constant for address3
        	/// </summary>
        	public const string ADDRESS3 = "address3";
        	/// <summary>
        	/// The column name constant for address4
        	/// </summary>
        	public const string ADDRESS4 = "address4";
        	/// <summary>
        	/// The column name constant for address5
        	/// </summary>
        	public const string ADDRESS5 = "address5";
        	/// <summary>
        	/// The column name constant for addressflags
        	/// </summary>
        	public const string ADDRESSFLAGS = "addressflags";
        }

        private long _addressnum;
        private string _vrstate = Common.Default.ONBASE_DEFAULT_STRING;
        private string _vrcity = Common.Default.ONBASE_DEFAULT_STRING;
        private long _housenumber;
        private long _apartmentnumber;
        private string _lotnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private long _streetnum;
        private string _zipcode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _vrcountry = Common.Default.ONBASE_DEFAULT_STRING;
        private string _countrypostalcode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _latitude = Common.Default.ONBASE_DEFAULT_STRING;
        private string _longitude = Common.Default.ONBASE_DEFAULT_STRING;
        private string _carrierroutecode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _address1 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _address2 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _address3 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _address4 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _address5 = Common.Default.ONBASE_DEFAULT_STRING;
        private long _addressflags;
        private static string _tableName;
        
        /// <summary>
        /// Gets the underlying table definition
        /// </summary>
        /// <returns>The underlying table definition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Gets or sets the value for column addressnum. 
        /// </summary>
        public long addressnum
        {
            get
            {
                return _addressnum;
            }
            set
            {
                setFieldIfDifferent(ref _addressnum, value, "addressnum");
            }
        }
        /// <summary>
        /// Gets or sets the value for column vrstate. 
        /// </summary>
        public string vrstate
        {
            get
            {
                return _vrstate;
            }
            set
            {
                setFieldIfDifferent(ref _vrstate, value, "vrstate");
            }
        }
        /// <summary>
        /// Gets or sets the value for column vrcity. 
        /// </summary>
        public string vrcity
        {
            get
            {
                return _vrcity;
            }
            set
            {
                setFieldIfDifferent(ref _vrcity, value, "vrcity");
            }
        }
        /// <summary>
        /// Gets or sets the value for column housenumber. 
        /// </summary>
        public long housenumber
        {
            get
            {
                return _housenumber;
            }
            set
            {
                setFieldIfDifferent(ref _housenumber, value, "housenumber");
            }
        }
        /// <summary>
        /// Gets or sets the value for column apartmentnumber. 
        /// </summary>
        public long apartmentnumber
        {
            get
            {
                return _apartmentnumber;
            }
            set
            {
                setFieldIfDifferent(ref _apartmentnumber, value, "apartmentnumber");
            }
        }
        /// <summary>
        /// Gets or sets the value for column lotnumber. 
        /// </summary>
        public string lotnumber
        {
            get
            {
                return _lotnumber;
            }
            set
            {
                setFieldIfDifferent(ref _lotnumber, value, "lotnumber");
            }
        }
        /// <summary>
        /// Gets or sets the value for column streetnum. 
        /// </summary>
        public long streetnum
        {
            get
            {
                return _streetnum;
            }
            set
            {
                setFieldIfDifferent(ref _streetnum, value, "streetnum");
            }
        }
        /// <summary>
        /// Gets or sets the value for column zipcode. 
        /// </summary>
        public string zipcode
        {
            get
            {
                return _zipcode;
            }
            set
            {
                setFieldIfDifferent(ref _zipcode, value, "zipcode");
            }
        }
        /// <summary>
        /// Gets or sets the value for column vrcountry. 
        /// </summary>
        public string vrcountry
        {
            get
            {
                return _vrcountry;
            }
            set
            {
                setFieldIfDifferent(ref _vrcountry, value, "vrcountry");
            }
        }
        /// <summary>
        /// Gets or sets the value for column countrypostalcode. 
        /// </summary>
        public string countrypostalcode
        {
            get
            {
                return _countrypostalcode;
            }
            set
            {
                setFieldIfDifferent(ref _countrypostalcode, value, "countrypostalcode");
            }
        }
        /// <summary>
        /// Gets or sets the value for column latitude. 
        /// </summary>
        public string latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                setFieldIfDifferent(ref _latitude, value, "latitude");
            }
        }
        /// <summary>
        /// Gets or sets the value for column longitude. 
        /// </summary>
        public string longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                setFieldIfDifferent(ref _longitude, value, "longitude");
            }
        }
        /// <summary>
        /// Gets or sets the value for column carrierroutecode. 
        /// </summary>
        public string carrierroutecode
        {
            get
            {
                return _carrierroutecode;
            }
            set
            {
                setFieldIfDifferent(ref _carrierroutecode, value, "carrierroutecode");
            }
        }
        /// <summary>
        /// Gets or sets the value for column address1. 
        /// </summary>
        public string address1
        {
            get
            {
                return _address1;
            }
            set
            {
                setFieldIfDifferent(ref _address1, value, "address1");
            }
        }
        /// <summary>
        /// Gets or sets the value for column address2. 
        /// </summary>
        public string address2
        {
            get
            {
                return _address2;
            }
            set
            {
                setFieldIfDifferent(ref _address2, value, "address2");
            }
        }
        /// <summary>
        /// Gets or sets the value for column address3. 
        /// </summary>
        public string address3
        {
            get
            {
                return _address3;
            }
            set
            {
                setFieldIfDifferent(ref _address3, value, "address3");
            }
        }
        /// <summary>
        /// Gets or sets the value for column address4. 
        /// </summary>
        public string address4
        {
            get
            {
                return _address4;
            }
            set
            {
                setFieldIfDifferent(ref _address4, value, "address4");
            }
        }
        /// <summary>
        /// Gets or sets the value for column address5. 
        /// </summary>
        public string address5
        {
            get
            {
                return _address5;
            }
            set
            {
                setFieldIfDifferent(ref _address5, value, "address5");
            }
        }
        /// <summary>
        /// Gets or sets the value for column addressflags. 
        /// </summary>
        public long addressflags
        {
            get
            {
                return _addressflags;
            }
            set
            {
                setFieldIfDifferent(ref _addressflags, value, "addressflags");
            }
        }
        
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Gets the name of the table in the database.
        /// </summary>
        /// <value>The name of the table in the database.</value>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    _tableName = typeof(address).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _addressnum, address.Columns.ADDRESSNUM);
            	objectMapper.MapColumn(ref _vrstate, address.Columns.VRSTATE);
            	objectMapper.MapColumn(ref _vrcity, address.Columns.VRCITY);
            	objectMapper.MapColumn(ref _housenumber, address.Columns.HOUSENUMBER);
            	objectMapper.MapColumn(ref _apartmentnumber, address.Columns.APARTMENTNUMBER);
            	objectMapper.MapColumn(ref _lotnumber, address.Columns.LOTNUMBER);
            	objectMapper.MapColumn(ref _streetnum, address.Columns.STREETNUM);
            	objectMapper.MapColumn(ref _zipcode, address.Columns.ZIPCODE);
            	objectMapper.MapColumn(ref _vrcountry, address.Columns.VRCOUNTRY);
            	objectMapper.MapColumn(ref _countrypostalcode, address.Columns.COUNTRYPOSTALCODE);
            	objectMapper.MapColumn(ref _latitude, address.Columns.LATITUDE);
            	objectMapper.MapColumn(ref _longitude, address.Columns.LONGITUDE);
            	objectMapper.MapColumn(ref _carrierroutecode, address.Columns.CARRIERROUTECODE);
            	objectMapper.MapColumn(ref _address1, address.Columns.ADDRESS1);
            	objectMapper.MapColumn(ref _address2, address.Columns.ADDRESS2);
            	objectMapper.MapColumn(ref _address3, address.Columns.ADDRESS3);
            	objectMapper.MapColumn(ref _address4, address.Columns.ADDRESS4);
            	objectMapper.MapColumn(ref _address5, address.Columns.ADDRESS5);
            	objectMapper.MapColumn(ref _addressflags, address.Columns.ADDRESSFLAGS);
            });
        }

        /// <summary>
        /// Sets the maxnum key for the object, if appropriate
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        	if(addressnum == 0)
        	{
        		this.addressnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AddressNum);
        	}
        }

        public override bool UseNonStandardKeyGeneration
        {
        	get
        	{
        		return false;
        	}
        }
        internal static TableDefinition initTableDef()
        {
            return new TableDefinition("address",
                new ColumnDefinition[]
                    {
                        new ColumnDefinition("addressnum", DataType.Integer) 
                        { 
                        	Property = "_addressnum",
                        	IsPrimary = true,
                        	IsIdentity = false,
                        	MaxNumKey = 209
                        },
                        new ColumnDefinition("vrstate", DataType.CharFixed, 50L) 
                        { 
                        	Property = "_vrstate",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("vrcity", DataType.CharFixed, 50L) 
                        { 
                        	Property = "_vrcity",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("housenumber", DataType.Integer) 
                        { 
                        	Property = "_housenumber",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("apartmentnumber", DataType.Integer) 
                        { 
                        	Property = "_apartmentnumber",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("lotnumber", DataType.CharFixed, 20L) 
                        { 
                        	Property = "_lotnumber",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("streetnum", DataType.Integer) 
                        { 
                        	Property = "_streetnum",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("zipcode", DataType.CharFixed, 10L) 
                        { 
                        	Property = "_zipcode",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("vrcountry", DataType.CharFixed, 50L) 
                        { 
                        	Property = "_vrcountry",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("countrypostalcode", DataType.CharFixed, 10L) 
                        { 
                        	Property = "_countrypostalcode",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("latitude", DataType.CharFixed, 20L) 
                        { 
                        	Property = "_latitude",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("longitude", DataType.CharFixed, 20L) 
                        { 
                        	Property = "_longitude",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("carrierroutecode", DataType.CharFixed, 20L) 
                        { 
                        	Property = "_carrierroutecode",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("address1", DataType.CharFixed, 80L) 
                        { 
                        	Property = "_address1",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("address2", DataType.CharFixed, 80L) 
                        { 
                        	Property = "_address2",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("address3", DataType.CharFixed, 80L) 
                        { 
                        	Property = "_address3",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("address4", DataType.CharFixed, 80L) 
                        { 
                        	Property = "_address4",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("address5", DataType.CharFixed, 80L) 
                        { 
                        	Property = "_address5",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("addressflags", DataType.Integer) 
                        { 
                        	Property = "_addressflags",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        }
                    },
                new IndexDefinition[]
                    {
                     /* None */
                    },
                DbSpace.Table, typeof(address), "dranerel"
            );
        }
        
        #region Constructors
        public address()
        {
        }
        #endregion // Constructors
    }
}
