using Meldanix.Data;
using System;
using Common = FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class addresslog : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Column object definitions for the table
        /// </summary>
        public static class Columns
        {
        	/// <summary>
        	/// Column definition object for addresslognum.
        	/// </summary>
        	public static readonly Meldanix.Data.IntegerColumn ADDRESSLOGNUM = DatabaseColumn.Create<IntegerColumn>("addresslognum", _tableDef);
        	/// <summary>
        	/// Column definition object for addressnum.
        	/// </summary>
        	public static readonly Meldanix.Data.IntegerColumn ADDRESSNUM = DatabaseColumn.Create<IntegerColumn>("addressnum", _tableDef);
        	/// <summary>
        	/// Column definition object for logdate.
        	/// </summary>
        	public static readonly Meldanix.Data.DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
        	/// <summary>
        	/// Column definition object for changecolumn.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn CHANGECOLUMN = DatabaseColumn.Create<CharColumn>("changecolumn", _tableDef);
        	/// <summary>
        	/// Column definition object for oldvalue.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn OLDVALUE = DatabaseColumn.Create<CharColumn>("oldvalue", _tableDef);
        	/// <summary>
        	/// Column definition object for newvalue.
        	/// </summary>
        	public static readonly Meldanix.Data.CharColumn NEWVALUE = DatabaseColumn.Create<CharColumn>("newvalue", _tableDef);
        	/// <summary>
        	/// Column definition object for changeusernum.
        	/// </summary>
        	public static readonly Meldanix.Data.IntegerColumn CHANGEUSERNUM = DatabaseColumn.Create<IntegerColumn>("changeusernum", _tableDef);
        	/// <summary>
        	/// Column definition object for changeinitiator.
        	/// </summary>
        	public static readonly Meldanix.Data.IntegerColumn CHANGEINITIATOR = DatabaseColumn.Create<IntegerColumn>("changeinitiator", _tableDef);
            /// <summary>
            /// Column definition object contextual object for all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
                { 
                	ADDRESSLOGNUM, ADDRESSNUM, LOGDATE, CHANGECOLUMN, OLDVALUE, NEWVALUE, CHANGEUSERNUM, CHANGEINITIATOR
                }
            );
        }
        /// <summary>
        /// Column name constants. Potentially useful for building object filters to limit columns retrieved.
        /// </summary>
        public static class ColumnNames
        {
        	/// <summary>
        	/// The column name constant for addresslognum
        	/// </summary>
        	public const string ADDRESSLOGNUM = "addresslognum";
        	/// <summary>
        	/// The column name constant for addressnum
        	/// </summary>
        	public const string ADDRESSNUM = "addressnum";
        	/// <summary>
        	/// The column name constant for logdate
        	/// </summary>
        	public const string LOGDATE = "logdate";
        	/// <summary>
        	/// The column name constant for changecolumn
        	/// </summary>
        	public const string CHANGECOLUMN = "changecolumn";
        	/// <summary>
        	/// The column name constant for oldvalue
        	/// </summary>
        	public const string OLDVALUE = "oldvalue";
        	/// <summary>
        	/// The column name constant for newvalue
        	/// </summary>
        	public const string NEWVALUE = "newvalue";
        	/// <summary>
        	/// The column name constant for changeusernum
        	/// </summary>
        	public const string CHANGEUSERNUM = "changeusernum";
        	/// <summary>
        	/// The column name constant for changeinitiator
        	/// </summary>
        	public const string CHANGEINITIATOR = "changeinitiator";
        }

        private long _addresslognum;
        private long _addressnum;
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _changecolumn = Common.Default.ONBASE_DEFAULT_STRING;
        private string _oldvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private string _newvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private long _changeusernum;
        private long _changeinitiator;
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
        /// Gets or sets the value for column addresslognum. 
        /// </summary>
        public long addresslognum
        {
            get
            {
                return _addresslognum;
            }
            set
            {
                setFieldIfDifferent(ref _addresslognum, value, "addresslognum");
            }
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
        /// Gets or sets the value for column logdate. 
        /// </summary>
        public DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                setFieldIfDifferent(ref _logdate, value, "logdate");
            }
        }
        /// <summary>
        /// Gets or sets the value for column changecolumn. 
        /// </summary>
        public string changecolumn
        {
            get
            {
                return _changecolumn;
            }
            set
            {
                setFieldIfDifferent(ref _changecolumn, value, "changecolumn");
            }
        }
        /// <summary>
        /// Gets or sets the value for column oldvalue. 
        /// </summary>
        public string oldvalue
        {
            get
            {
                return _oldvalue;
            }
            set
            {
                setFieldIfDifferent(ref _oldvalue, value, "oldvalue");
            }
        }
        /// <summary>
        /// Gets or sets the value for column newvalue. 
        /// </summary>
        public string newvalue
        {
            get
            {
                return _newvalue;
            }
            set
            {
                setFieldIfDifferent(ref _newvalue, value, "newvalue");
            }
        }
        /// <summary>
        /// Gets or sets the value for column changeusernum. 
        /// </summary>
        public long changeusernum
        {
            get
            {
                return _changeusernum;
            }
            set
            {
                setFieldIfDifferent(ref _changeusernum, value, "changeusernum");
            }
        }
        /// <summary>
        /// Gets or sets the value for column changeinitiator. 
        /// </summary>
        public long changeinitiator
        {
            get
            {
                return _changeinitiator;
            }
            set
            {
                setFieldIfDifferent(ref _changeinitiator, value, "changeinitiator");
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
                    _tableName = typeof(addresslog).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _addresslognum, addresslog.Columns.ADDRESSLOGNUM);
            	objectMapper.MapColumn(ref _addressnum, addresslog.Columns.ADDRESSNUM);
            	objectMapper.MapColumn(ref _logdate, addresslog.Columns.LOGDATE);
            	objectMapper.MapColumn(ref _changecolumn, addresslog.Columns.CHANGECOLUMN);
            	objectMapper.MapColumn(ref _oldvalue, addresslog.Columns.OLDVALUE);
            	objectMapper.MapColumn(ref _newvalue, addresslog.Columns.NEWVALUE);
            	objectMapper.MapColumn(ref _changeusernum, addresslog.Columns.CHANGEUSERNUM);
            	objectMapper.MapColumn(ref _changeinitiator, addresslog.Columns.CHANGEINITIATOR);
            });
        }

        /// <summary>
        /// Sets the maxnum key for the object, if appropriate
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        	if(addresslognum == 0)
        	{
        		this.addresslognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AddressLogNum);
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
            return new TableDefinition("addresslog",
                new ColumnDefinition[]
                    {
                        new ColumnDefinition("addresslognum", DataType.Integer) 
                        { 
                        	Property = "_addresslognum",
                        	IsPrimary = true,
                        	IsIdentity = false,
                        	MaxNumKey = 210
                        },
                        new ColumnDefinition("addressnum", DataType.Integer) 
                        { 
                        	Property = "_addressnum",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("logdate", DataType.DateTime) 
                        { 
                        	Property = "_logdate",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("changecolumn", DataType.CharFixed, 30L) 
                        { 
                        	Property = "_changecolumn",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("oldvalue", DataType.CharFixed, 255L) 
                        { 
                        	Property = "_oldvalue",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("newvalue", DataType.CharFixed, 250L) 
                        { 
                        	Property = "_newvalue",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("changeusernum", DataType.Integer) 
                        { 
                        	Property = "_changeusernum",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        },
                        new ColumnDefinition("changeinitiator", DataType.Integer) 
                        { 
                        	Property = "_changeinitiator",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        }
                    },
                new IndexDefinition[]
                    {
                     /* None */
                    },
                DbSpace.Audit, typeof(addresslog), "dranerel"
            );
        }
        
        #region Constructors
        public addresslog()
        {
        }
        #endregion // Constructors
    }
}
