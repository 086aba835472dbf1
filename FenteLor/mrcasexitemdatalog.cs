using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of mrcasexitemdatalog, a log entry for an action on a case and item link, keyed
    /// by mrcasexidlognum.
    /// </summary>
    [Serializable]
	public sealed class mrcasexitemdatalog : Meldanix.Data.DataObject
	{
    
		private long _mrcasexidlognum;
        /// <summary>
        /// The mrcasexidlognum column's get and set accessor methods.
        /// </summary>
        public long mrcasexidlognum
		{
			get { return _mrcasexidlognum; }
			set
			{
				base.setFieldIfDifferent(ref _mrcasexidlognum, value, "mrcasexidlognum");
			}
		}

		private long _itemnum;
        /// <summary>
        /// The itemnum column's get and set accessor methods.
        /// </summary>
        public long itemnum
		{
			get { return _itemnum; }
			set
			{
				base.setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}

		private long _casenum;
        /// <summary>
        /// The casenum column's get and set accessor methods.
        /// </summary>
        public long casenum
		{
			get { return _casenum; }
			set
			{
				base.setFieldIfDifferent(ref _casenum, value, "casenum");
			}
		}

		private long _actionnum;
        /// <summary>
        /// The actionnum column's get and set accessor methods.
        /// </summary>
        public long actionnum
		{
			get { return _actionnum; }
			set
			{
				base.setFieldIfDifferent(ref _actionnum, value, "actionnum");
			}
		}

		private long _subactionnum;
        /// <summary>
        /// The subactionnum column's get and set accessor methods.
        /// </summary>
        public long subactionnum
		{
			get { return _subactionnum; }
			set
			{
				base.setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
			}
		}

		/// <summary>
		/// The log date starts at the library default DateTime rather than DateTime.MinValue, so an
		/// unset date writes the library's default value.
		/// </summary>
		private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// The logdate column's get and set accessor methods.
        /// </summary>
        public DateTime logdate
		{
			get { return _logdate; }
			set
			{
				base.setFieldIfDifferent(ref _logdate, value, "logdate");
			}
		}

		private long _usernum;
        /// <summary>
        /// The usernum column's get and set accessor methods.
        /// </summary>
        public long usernum
		{
			get { return _usernum; }
			set
			{
				base.setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}

		/// <summary>
		/// The message starts at the library default string, not null, so an unset message still
		/// writes a value.
		/// </summary>
		private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The messagetext column's get and set accessor methods.
        /// </summary>
        public string messagetext
		{
			get { return _messagetext; }
			set
			{
				base.setFieldIfDifferent(ref _messagetext, value, "messagetext");
			}
		}

		private long _registernum;
        /// <summary>
        /// The registernum column's get and set accessor methods.
        /// </summary>
        public long registernum
		{
			get { return _registernum; }
			set
			{
				base.setFieldIfDifferent(ref _registernum, value, "registernum");
			}
		}

		private long _severityflag;
        /// <summary>
        /// The severityflag column's get and set accessor methods.
        /// </summary>
        public long severityflag
		{
			get { return _severityflag; }
			set
			{
				base.setFieldIfDifferent(ref _severityflag, value, "severityflag");
			}
		}

		private long _tracelvl;
        /// <summary>
        /// The tracelvl column's get and set accessor methods.
        /// </summary>
        public long tracelvl
		{
			get { return _tracelvl; }
			set
			{
				base.setFieldIfDifferent(ref _tracelvl, value, "tracelvl");
			}
		}

		private long _flags;
        /// <summary>
        /// The flags column's get and set accessor methods.
        /// </summary>
        public long flags
		{
			get { return _flags; }
			set
			{
				base.setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		/// <summary>
		/// Built once per type. Columns below reads _tableDef, so this field must be initialized
		/// first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
        /// <summary>
        /// The table name in which this object instance is contained.
        /// </summary>
        public static string TableName
        {
			get
			{
				// A race here only writes the same type name twice.
				if (_tableName == null)
				{
					_tableName = typeof(mrcasexitemdatalog).Name;
				}
				return _tableName;
			}
        }

        /// <summary>
        /// Gets the table definition of this data object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
			return _tableDef;
        }

        /// <summary>
        /// Table Column Names.
        /// </summary>
        public static class ColumnNames
        {
			public const string MRCASEXIDLOGNUM = "mrcasexidlognum";
			public const string ITEMNUM = "itemnum";
			public const string CASENUM = "casenum";
			public const string ACTIONNUM = "actionnum";
			public const string SUBACTIONNUM = "subactionnum";
			public const string LOGDATE = "logdate";
			public const string USERNUM = "usernum";
			public const string MESSAGETEXT = "messagetext";
			public const string REGISTERNUM = "registernum";
			public const string SEVERITYFLAG = "severityflag";
			public const string TRACELVL = "tracelvl";
			public const string FLAGS = "flags";
        }
		/// <summary>
        /// Table Columns.
        /// </summary>
		public static class Columns
		{ 
			/// <summary>
			/// mrcasexidlognum.
			/// </summary>
			public static readonly IntegerColumn MRCASEXIDLOGNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("mrcasexidlognum", _tableDef);
			/// <summary>
			/// itemnum.
			/// </summary>
			public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			/// <summary>
			/// casenum.
			/// </summary>
			public static readonly IntegerColumn CASENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("casenum", _tableDef);
			/// <summary>
			/// actionnum.
			/// </summary>
			public static readonly IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			/// <summary>
			/// subactionnum.
			/// </summary>
			public static readonly IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
			/// <summary>
			/// logdate.
			/// </summary>
			public static readonly DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			/// <summary>
			/// usernum.
			/// </summary>
			public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			/// <summary>
			/// messagetext.
			/// </summary>
			public static readonly CharColumn MESSAGETEXT = Meldanix.Data.DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
			/// <summary>
			/// registernum.
			/// </summary>
			public static readonly IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			/// <summary>
			/// severityflag.
			/// </summary>
			public static readonly IntegerColumn SEVERITYFLAG = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
			/// <summary>
			/// tracelvl.
			/// </summary>
			public static readonly IntegerColumn TRACELVL = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
			/// <summary>
			/// flags.
			/// </summary>
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All Columns.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { MRCASEXIDLOGNUM, ITEMNUM, CASENUM, ACTIONNUM, SUBACTIONNUM, LOGDATE, USERNUM, MESSAGETEXT, REGISTERNUM, SEVERITYFLAG, TRACELVL, FLAGS }); 
        }
        /// <summary>
        /// Initializes all columns with the builder.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The order of these calls does not have to follow the columns, but every field must
            // pair with its own column, or a load swaps values.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
            {
				objectMapper.MapColumn(ref _mrcasexidlognum, mrcasexitemdatalog.Columns.MRCASEXIDLOGNUM);
				objectMapper.MapColumn(ref _itemnum, mrcasexitemdatalog.Columns.ITEMNUM);
				objectMapper.MapColumn(ref _casenum, mrcasexitemdatalog.Columns.CASENUM);
				objectMapper.MapColumn(ref _actionnum, mrcasexitemdatalog.Columns.ACTIONNUM);
				objectMapper.MapColumn(ref _subactionnum, mrcasexitemdatalog.Columns.SUBACTIONNUM);
				objectMapper.MapColumn(ref _logdate, mrcasexitemdatalog.Columns.LOGDATE);
				objectMapper.MapColumn(ref _usernum, mrcasexitemdatalog.Columns.USERNUM);
				objectMapper.MapColumn(ref _messagetext, mrcasexitemdatalog.Columns.MESSAGETEXT);
				objectMapper.MapColumn(ref _registernum, mrcasexitemdatalog.Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _severityflag, mrcasexitemdatalog.Columns.SEVERITYFLAG);
				objectMapper.MapColumn(ref _tracelvl, mrcasexitemdatalog.Columns.TRACELVL);
				objectMapper.MapColumn(ref _flags, mrcasexitemdatalog.Columns.FLAGS);
            });
        }
        /// <summary>
        /// Sets the key from mrmaxnums.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// A key is drawn from the legacy counter only while the key is still 0. A key that was
			// already set, for example when a row is copied with its number, is kept.
			if(mrcasexidlognum == 0) {
				// Each call takes a new value from the counter for the given data source. Calling
				// it again on the same object after the key is set does nothing because of the
				// check above.
				this.mrcasexidlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRCaseXIDLogNum);
			}
        }
        
		/// <summary>
        /// indicates if the key uses custom generation, like oservobjectnum
        /// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False keeps standard key generation, and SetMaxnumKey fills the key from the legacy
			// counter.
			get { return false; }
		}

		/// <summary>
		/// Initializes table Definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			string schemaName = "dranerel";
			var columnDefinitions = new ColumnDefinition[]{
				new ColumnDefinition("mrcasexidlognum", Meldanix.Data.DataType.INTEGER) {
					// This column is the single primary key and is not an identity column. Its
					// value comes from the legacy counter named by MaxNumKey, so inserts must call
					// SetMaxnumKey first.
					Property = "_mrcasexidlognum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 918, // mrCaseXIDLogNum
				},
				new ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER) {
					Property = "_itemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("casenum", Meldanix.Data.DataType.INTEGER) {
					Property = "_casenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("actionnum", Meldanix.Data.DataType.INTEGER) {
					Property = "_actionnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("subactionnum", Meldanix.Data.DataType.INTEGER) {
					Property = "_subactionnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("logdate", Meldanix.Data.DataType.DATETIME) {
					Property = "_logdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER) {
					Property = "_usernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("messagetext", Meldanix.Data.DataType.CHAR, 200) {
					Property = "_messagetext",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("registernum", Meldanix.Data.DataType.INTEGER) {
					Property = "_registernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("severityflag", Meldanix.Data.DataType.INTEGER) {
					Property = "_severityflag",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("tracelvl", Meldanix.Data.DataType.INTEGER) {
					Property = "_tracelvl",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				}
			};
			// Positions refer to columnDefinitions: 1 is itemnum, 2 is casenum, 5 and 3 are
			// logdate then actionnum. Reordering the columns above changes these indexes without
			// any error.
			var indexDefinitions = new IndexDefinition[]{
				new IndexDefinition("mrcasexitemdatalog1", new ColumnDefinition[] { columnDefinitions[1]}, DbSpace.DB10) {
				},
				new IndexDefinition("mrcasexitemdatalog2", new ColumnDefinition[] { columnDefinitions[2]}, DbSpace.DB10) {
				},
				new IndexDefinition("mrcasexitemdatalog3", new ColumnDefinition[] { columnDefinitions[5], columnDefinitions[3]}, DbSpace.DB10) {
				},
			};

			// The log table and all its indexes are placed in storage area DB10, apart from the
			// link table in DB1.
			return new TableDefinition("mrcasexitemdatalog", columnDefinitions, indexDefinitions, DbSpace.DB10, typeof(mrcasexitemdatalog), schemaName){
				};
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public mrcasexitemdatalog() : base()
		{
		}
	}
}
