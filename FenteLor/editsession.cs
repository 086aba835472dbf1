using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class editsession : DataObject
    {
        #region Members
        /// <summary>
        /// Initialized before the nested Columns class can read it. initTableDef must stay free of
        /// any Columns reference.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _itemnum;
        private string _guid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _tempcacheitemnum;
        private long _usernum;
        private long _status;
        /// <summary>
        /// Uses the shared default date, so an unsaved session always has an expirytime value
        /// rather than DateTime's zero value.
        /// </summary>
        private DateTime _expirytime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private string _accesstoken = Common.Default.ONBASE_DEFAULT_STRING;
        private string _wopilock = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// xwopilock is the only varchar text column here. It holds up to 64000 characters, while
        /// wopilock is a fixed char of 255.
        /// </summary>
        private string _xwopilock = Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;
        #endregion

        #region Columns Class
        /// <summary>
        ///  Functions for retrieving the columns for this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets the column information for the ITEMNUM column.
            /// </summary>
        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            /// Gets the column information for the GUID column.
            /// </summary>
        public static readonly CharColumn GUID = DatabaseColumn.Create<CharColumn>("guid", _tableDef);
            /// <summary>
            /// Gets the column information for the TEMPCACHEITEMNUM column.
            /// </summary>
        public static readonly IntegerColumn TEMPCACHEITEMNUM = DatabaseColumn.Create<IntegerColumn>("tempcacheitemnum", _tableDef);
            /// <summary>
            /// Gets the column information for the USERNUM column.
            /// </summary>
        public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Gets the column information for the STATUS column.
            /// </summary>
        public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            /// <summary>
            /// Gets the column information for the EXPIRYTIME column.
            /// </summary>
        public static readonly DateTimeColumn EXPIRYTIME = DatabaseColumn.Create<DateTimeColumn>("expirytime", _tableDef);
            /// <summary>
            /// Gets the column information for the FLAGS column.
            /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Gets the column information for the ACCESSTOKEN column.
            /// </summary>
        public static readonly CharColumn ACCESSTOKEN = DatabaseColumn.Create<CharColumn>("accesstoken", _tableDef);
            /// <summary>
            /// Gets the column information for the WOPILOCK column.
            /// </summary>
        public static readonly CharColumn WOPILOCK = DatabaseColumn.Create<CharColumn>("wopilock", _tableDef);
            /// <summary>
            /// Gets the column information for the XWOPILOCK column.
            /// </summary>
        public static readonly VarcharColumn XWOPILOCK = DatabaseColumn.Create<VarcharColumn>("xwopilock", _tableDef);

        /// <summary>
        /// All ten columns in declaration order. Keep this in step with initTableDef and
        /// InitializeColumns.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
            ITEMNUM,
            GUID,
            TEMPCACHEITEMNUM,
            USERNUM,
            STATUS,
            EXPIRYTIME,
            FLAGS,
            ACCESSTOKEN,
            WOPILOCK,
            XWOPILOCK
        });
	}

        #endregion

        #region ColumnNames Class
        /// <summary>
        /// Gets the column names for this table.
	    /// </summary>
	    public static class ColumnNames
	    {
		    /// <summary>
		    /// Each constant must match the name given in initTableDef.
		    /// </summary>
		    public const string ITEMNUM = "itemnum";
		    public const string GUID = "guid";
		    public const string TEMPCACHEITEMNUM = "tempcacheitemnum";
		    public const string USERNUM = "usernum";
		    public const string STATUS = "status";
		    public const string EXPIRYTIME = "expirytime";
		    public const string FLAGS = "flags";
		    public const string ACCESSTOKEN = "accesstoken";
		    public const string WOPILOCK = "wopilock";
		    public const string XWOPILOCK = "xwopilock";
	    }

        #endregion

        #region Properties
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the value of the ITEMNUM property.
        /// This property represents values of the ITEMNUM column.
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        /// <summary>
        /// Gets or sets the value of the GUID property.
        /// This property represents values of the GUID column.
        /// </summary>
        public string guid
        {
            get { return _guid; }
            set { setFieldIfDifferent(ref _guid, value, "guid"); }
        }
        /// <summary>
        /// Gets or sets the value of the TEMPCACHEITEMNUM property.
        /// This property represents values of the TEMPCACHEITEMNUM column.
        /// </summary>
        public long tempcacheitemnum
        {
            get { return _tempcacheitemnum; }
            set { setFieldIfDifferent(ref _tempcacheitemnum, value, "tempcacheitemnum"); }
        }
        /// <summary>
        /// Gets or sets the value of the USERNUM property.
        /// This property represents values of the USERNUM column.
        /// </summary>
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        /// <summary>
        /// Gets or sets the value of the STATUS property.
        /// This property represents values of the STATUS column.
        /// </summary>
        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, "status"); }
        }
        /// <summary>
        /// Gets or sets the value of the EXPIRYTIME property.
        /// This property represents values of the EXPIRYTIME column.
        /// </summary>
        public DateTime expirytime
        {
            get { return _expirytime; }
            // Assigning the same DateTime again is not recorded as a change.
            set { setFieldIfDifferent(ref _expirytime, value, "expirytime"); }
        }
        /// <summary>
        /// Gets or sets the value of the FLAGS property.
        /// This property represents values of the FLAGS column.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// Gets or sets the value of the ACCESSTOKEN property.
        /// This property represents values of the ACCESSTOKEN column.
        /// </summary>
        public string accesstoken
        {
            get { return _accesstoken; }
            set { setFieldIfDifferent(ref _accesstoken, value, "accesstoken"); }
        }
        /// <summary>
        /// Gets or sets the value of the WOPILOCK property.
        /// This property represents values of the WOPILOCK column.
        /// </summary>
        public string wopilock
        {
            get { return _wopilock; }
            set { setFieldIfDifferent(ref _wopilock, value, "wopilock"); }
        }
        /// <summary>
        /// Gets or sets the value of the XWOPILOCK property.
        /// This property represents values of the XWOPILOCK column.
        /// </summary>
        public string xwopilock
        {
            get { return _xwopilock; }
            set { setFieldIfDifferent(ref _xwopilock, value, "xwopilock"); }
        }

        public static string TableName
        {
            get
            {
                // A race here only writes the same value twice.
                if (_tableName == null)
                {
                    _tableName = typeof(editsession).Name;
                }
                return _tableName;
            }
        }
        #endregion

        /// <summary>
        /// Initializes the columns for the editsession table
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Ten fields are mapped. A field added to the class also needs a MapColumn line here
            // and an entry in Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _guid, Columns.GUID);
                objectMapper.MapColumn(ref _tempcacheitemnum, Columns.TEMPCACHEITEMNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _expirytime, Columns.EXPIRYTIME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _accesstoken, Columns.ACCESSTOKEN);
                objectMapper.MapColumn(ref _wopilock, Columns.WOPILOCK);
                objectMapper.MapColumn(ref _xwopilock, Columns.XWOPILOCK);
            });
        }

        #region Methods
        /// <summary>
        /// Empty because no column is a primary or generated key. Every value, including itemnum
        /// and usernum, must be set by the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// No column is marked primary. Rows are constrained only by the unique index editsession1.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
                {
                    new ColumnDefinition("itemnum", DataType.Integer)
                    {
                        Property = "_itemnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("guid", DataType.Char, 32)
                    {
                        Property = "_guid",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("tempcacheitemnum", DataType.Integer)
                    {
                        Property = "_tempcacheitemnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("usernum", DataType.Integer)
                    {
                        Property = "_usernum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("status", DataType.Integer)
                    {
                        Property = "_status",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("expirytime", DataType.DateTime)
                    {
                        Property = "_expirytime",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("flags", DataType.Integer)
                    {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("accesstoken", DataType.Char, 50)
                    {
                        Property = "_accesstoken",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("wopilock", DataType.Char, 255)
                    {
                        Property = "_wopilock",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("xwopilock", DataType.Varchar, 64000)
                    {
                        Property = "_xwopilock",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                };
            // The index column lists depend on array positions: columns[3] is usernum, columns[0]
            // is itemnum and columns[5] is expirytime. Reordering the array changes every index.
            var tblDef = new TableDefinition("editsession",
                columns, 
                new IndexDefinition[]
                {
                    new IndexDefinition("editsession1",
                        new ColumnDefinition[] { columns[3], columns[0] }, DbSpace.Data)
                        {
                            // Allows only one session row per usernum and itemnum pair. Inserting
                            // a second row for the same pair fails.
                            IsUnique = true
                        },
                    new IndexDefinition("editsession2",
                        new ColumnDefinition[] { columns[0] }, DbSpace.Data),
                    new IndexDefinition("editsession3",
                        new ColumnDefinition[] { columns[5] }, DbSpace.Data) 
                }, DbSpace.Data, typeof(editsession), "dranerel");
            return tblDef;
        }

        public editsession()
            : base()
        {
        }

    }
}
