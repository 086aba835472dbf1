using System;
using Meldanix.Data;
using System.Collections.Generic;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.ADCU;
using System.Collections;

namespace FenteLor
{
	#region mrreviewqueue
	[Serializable]
	public sealed class mrreviewqueue : DataObject
	{
		/// <summary>
		/// The Columns fields below are built from this definition. It must therefore be created by
		/// initTableDef before any column object is, which the static initializer of this class
		/// guarantees.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();


		/// <summary>
		/// Column definitions for the mrreviewqueue table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The primary key - ID for the MR Review Queue
			/// </summary>
			public static readonly IntegerColumn MRREVIEWQUEUENUM = DatabaseColumn.Create<IntegerColumn>("mrreviewqueuenum", _tableDef);
			/// <summary>
			/// Name for the MR Review Queue.  Must be unique
			/// </summary>
			public static readonly CharColumn MRREVIEWQUEUENAME = DatabaseColumn.Create<CharColumn>("mrreviewqueuename", _tableDef);
			/// <summary>
			/// Description for the review queue
			/// </summary>
			public static readonly CharColumn MRREVIEWQUEUEDESC = DatabaseColumn.Create<CharColumn>("mrreviewqueuedesc", _tableDef);
			/// <summary>
			/// Standard Flags bitmap
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All columns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(MRREVIEWQUEUENUM
					, MRREVIEWQUEUENAME
					, MRREVIEWQUEUEDESC
					, FLAGS
					);
		}

		/// <summary>
		/// Column names for the mrreviewqueue table.
		/// </summary>
		public static class ColumnNames
		{
			public const string MRREVIEWQUEUENUM = "mrreviewqueuenum";
			public const string MRREVIEWQUEUENAME = "mrreviewqueuename";
			public const string MRREVIEWQUEUEDESC = "mrreviewqueuedesc";
			public const string FLAGS = "flags";
		}

		#region Constructors

		/// <summary>
		/// This constructor exists to support the .Net serialization/deserialization mechanics and should not be
		/// used directly for any other purpose.
		/// </summary>
		public mrreviewqueue()
		{
		}

		#endregion
		/// <summary>
		/// Established Table Definition
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _mrreviewqueuenum;
		/// <summary>
		/// The primary key - ID for the MR Review Queue
		/// </summary>
		public long mrreviewqueuenum
		{
			get
			{
				return _mrreviewqueuenum;
			}
			set
			{
				setFieldIfDifferent(ref _mrreviewqueuenum, value, "mrreviewqueuenum");
			}
		}
		/// <summary>
		/// Starts at the shared default string instead of null, so a new record that was never
		/// filled in still maps a value for these columns.
		/// </summary>
		private string _mrreviewqueuename = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Name for the MR Review Queue.  Must be unique
		/// </summary>
		public string mrreviewqueuename
		{
			get
			{
				return _mrreviewqueuename;
			}
			set
			{
				setFieldIfDifferent(ref _mrreviewqueuename, value, "mrreviewqueuename");
			}
		}
		private string _mrreviewqueuedesc = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Description for the review queue
		/// </summary>
		public string mrreviewqueuedesc
		{
			get
			{
				return _mrreviewqueuedesc;
			}
			set
			{
				setFieldIfDifferent(ref _mrreviewqueuedesc, value, "mrreviewqueuedesc");
			}
		}
		private long _flags;
		/// <summary>
		/// Standard Flags bitmap
		/// </summary>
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

		private static string _tableName;
		/// <summary>
		/// The database table name that this DataObject can be used with.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The table name is taken from the class name, so renaming the class changes
					// the table this object maps to. If two threads race here they both compute
					// the same value, so the outcome is harmless.
					_tableName = typeof(mrreviewqueue).Name;
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Initialize the column mapping in the object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is mapped by ref to its column. The ref field and the Columns entry must
			// name the same column, or values will land in the wrong field.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _mrreviewqueuenum, Columns.MRREVIEWQUEUENUM);
				objectMapper.MapColumn(ref _mrreviewqueuename, Columns.MRREVIEWQUEUENAME);
				objectMapper.MapColumn(ref _mrreviewqueuedesc, Columns.MRREVIEWQUEUEDESC);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});

		}

		/// <summary>
		/// Sets legacy max num key fields
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key of 0 means the record has not been given one yet. A nonzero key is left as it
			// is, so calling this twice, or calling it on a loaded record, never consumes a second
			// legacy key.
			if (mrreviewqueuenum == 0)
			{
				// Going through the property rather than the field lets setFieldIfDifferent see
				// the new key the same way it sees any other edit.
				mrreviewqueuenum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRReviewQueueNum);
			}
		}

		/// <summary>
		/// True if this class uses a non-standard primary key generation algorithm.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
			// The string given as Property must match the private field name exactly, so renaming
			// _mrreviewqueuenum without updating it breaks the link between this column and its
			// field. MaxNumKey appears only on the primary key column, and it is the column that
			// SetMaxnumKey fills in.
			var columnDef0 = new ColumnDefinition("mrreviewqueuenum", DataType.INTEGER)
					{
						Property = "_mrreviewqueuenum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 685,
					};

			// The name is limited to 100 characters and the description to 255. Callers should
			// keep values within these sizes.
			var columnDef1 = new ColumnDefinition("mrreviewqueuename", DataType.CHAR, 100)
					{
						Property = "_mrreviewqueuename",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef2 = new ColumnDefinition("mrreviewqueuedesc", DataType.CHAR, 255)
					{
						Property = "_mrreviewqueuedesc",
						IsPrimary = false,
						IsIdentity = false,
					};

			// The flags are held in a long on the object but declared as an INTEGER column. Keep
			// the stored bits within the range of that column type.
			var columnDef3 = new ColumnDefinition("flags", DataType.INTEGER)
					{
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
					};



			// This unique index on the key is the only uniqueness rule declared here. Queue names
			// are not covered by any index, so nothing in this definition enforces that they are
			// unique.
			var indexDef0 = new IndexDefinition("mrreviewqueue1", new ColumnDefinition[]{ columnDef0 }, DbSpace.Internal)
					{
						IsUnique = true,
					};

			// The column order here matches Columns.All and the mapping order in
			// InitializeColumns. Keep all three in step when adding or removing a column.
			return new TableDefinition("mrreviewqueue", new ColumnDefinition[]
					{ columnDef0
					, columnDef1
					, columnDef2
					, columnDef3
					}, new IndexDefinition[]{ indexDef0 }, DbSpace.Internal, typeof(mrreviewqueue), "dranerel");
		}

	}
	#endregion

	#region mrreviewqueuexitemtype
	[Serializable]
	public sealed class mrreviewqueuexitemtype : DataObject
	{
		/// <summary>
		/// Must be initialized before the Columns fields that read it, as in mrreviewqueue.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();


		/// <summary>
		/// Column definitions for the mrreviewqueuexitemtype table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// FK to the MR Review Queue Table
			/// </summary>
			public static readonly IntegerColumn MRREVIEWQUEUENUM = DatabaseColumn.Create<IntegerColumn>("mrreviewqueuenum", _tableDef);
			/// <summary>
			/// FK to the MR Review Queue Table
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
			/// Standard Flags bitmap
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All columns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(MRREVIEWQUEUENUM
					, ITEMTYPENUM
					, FLAGS
					);
		}

		/// <summary>
		/// Column names for the mrreviewqueuexitemtype table.
		/// </summary>
		public static class ColumnNames
		{
			public const string MRREVIEWQUEUENUM = "mrreviewqueuenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string FLAGS = "flags";
		}

		#region Constructors

		/// <summary>
		/// This constructor exists to support the .Net serialization/deserialization mechanics and should not be
		/// used directly for any other purpose.
		/// </summary>
		public mrreviewqueuexitemtype()
		{
		}

		#endregion
		/// <summary>
		/// Established Table Definition
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _mrreviewqueuenum;
		/// <summary>
		/// FK to the MR Review Queue Table
		/// </summary>
		public long mrreviewqueuenum
		{
			get
			{
				return _mrreviewqueuenum;
			}
			set
			{
				setFieldIfDifferent(ref _mrreviewqueuenum, value, "mrreviewqueuenum");
			}
		}
		private long _itemtypenum;
		/// <summary>
		/// FK to the MR Review Queue Table
		/// </summary>
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}
		private long _flags;
		/// <summary>
		/// Standard Flags bitmap
		/// </summary>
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

		private static string _tableName;
		/// <summary>
		/// The database table name that this DataObject can be used with.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The table name is the class name, so renaming the class changes the table it
					// maps to.
					_tableName = typeof(mrreviewqueuexitemtype).Name;
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Initialize the column mapping in the object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _mrreviewqueuenum, Columns.MRREVIEWQUEUENUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});

		}

		/// <summary>
		/// Sets legacy max num key fields
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// True if this class uses a non-standard primary key generation algorithm.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
			// This link table declares no primary key column. That is why SetMaxnumKey below does
			// nothing and no legacy key is generated for it.
			var columnDef0 = new ColumnDefinition("mrreviewqueuenum", DataType.INTEGER)
					{
						Property = "_mrreviewqueuenum",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef1 = new ColumnDefinition("itemtypenum", DataType.INTEGER)
					{
						Property = "_itemtypenum",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef2 = new ColumnDefinition("flags", DataType.INTEGER)
					{
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
					};



			// This index on mrreviewqueuenum alone is not unique. It speeds up listing the item
			// types for one queue, but it does not stop the same queue and item type pair from
			// being stored twice.
			var indexDef0 = new IndexDefinition("mrreviewqueuexitemtype1", new ColumnDefinition[]{ columnDef0 }, DbSpace.Internal);

			// Column order matches Columns.All and the mapping order in InitializeColumns.
			return new TableDefinition("mrreviewqueuexitemtype", new ColumnDefinition[]
					{ columnDef0
					, columnDef1
					, columnDef2
					}, new IndexDefinition[]{ indexDef0 }, DbSpace.Internal, typeof(mrreviewqueuexitemtype), "dranerel");
		}

	}
	#endregion

	#region mrusercharthold
	[Serializable]
	public sealed class mrusercharthold : DataObject
	{
		/// <summary>
		/// Must be initialized before the Columns fields that read it, as in mrreviewqueue.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();


		/// <summary>
		/// Column definitions for the mrusercharthold table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The Primary Key - A record from this table determines that a given user has a given charts placed on hold
			/// </summary>
			public static readonly IntegerColumn USERCHTHOLDNUM = DatabaseColumn.Create<IntegerColumn>("userchtholdnum", _tableDef);
			/// <summary>
			/// FK to the 'chtchart' table
			/// </summary>
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			/// <summary>
			/// FK to the 'userucc' table
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			/// <summary>
			/// What type of hold is this.  On the web client a chart can be placed on hold by the coder or the QA reviewer.
			/// </summary>
			public static readonly IntegerColumn HOLDTYPE = DatabaseColumn.Create<IntegerColumn>("holdtype", _tableDef);
			/// <summary>
			/// The Date and Time associated with this User hold
			/// </summary>
			public static readonly DateTimeColumn HOLDDATE = DatabaseColumn.Create<DateTimeColumn>("holddate", _tableDef);
			/// <summary>
			/// Type of work queue used during coding ata given state for a given coding entity and coding type.
			/// </summary>
			public static readonly IntegerColumn QUEUETYPE = DatabaseColumn.Create<IntegerColumn>("queuetype", _tableDef);
			/// <summary>
			/// FK to the 'hspstate' table.  Contains the state of the account when a chart is saved in a given coding queue. 
			/// </summary>
			public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
			/// <summary>
			/// FK to the 'mrcodingqueue' table.  Contains the work queue used during coding at a given state for a given coding entity and coding type.
			/// </summary>
			public static readonly IntegerColumn CODINGQUEUENUM = DatabaseColumn.Create<IntegerColumn>("codingqueuenum", _tableDef);
			/// <summary>
			/// FK to the 'userdfcy' table.  Contains the deficiency associated with the hold when the holdtype = Reviewer Hold
			/// </summary>
			public static readonly IntegerColumn DFCYNUM = DatabaseColumn.Create<IntegerColumn>("dfcynum", _tableDef);
			/// <summary>
			/// Reserved for future use.  What process is associated with placing this hold when holdtype = CDI Hold. Ex. CDI Escalation or CDI Question
			/// </summary>
			public static readonly IntegerColumn CHTCORRECTIONNUM = DatabaseColumn.Create<IntegerColumn>("chtcorrectionnum", _tableDef);
			/// <summary>
			/// FK to a thread of UserCharts with the same holdtype. Reserved for future use.  Used with holdtype = CDI Hold to link all Charts in the same Escalation or Question Process
			/// </summary>
			public static readonly IntegerColumn CODINGNOTENUM = DatabaseColumn.Create<IntegerColumn>("codingnotenum", _tableDef);
			/// <summary>
			/// Optional reason that the chart was placed on hold
			/// </summary>
			public static readonly CharColumn REASONTEXT = DatabaseColumn.Create<CharColumn>("reasontext", _tableDef);
			/// <summary>
			/// Indicates that this is the current hold on a chart by a given user
			/// </summary>
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			/// <summary>
			/// Standard Flag Bitmap
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Reserved for future use. 
			/// </summary>
			public static readonly DateTimeColumn COMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>("completeddate", _tableDef);

			/// <summary>
			/// All columns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(USERCHTHOLDNUM
					, CHTNUM
					, USERNUM
					, HOLDTYPE
					, HOLDDATE
					, QUEUETYPE
					, STATENUM
					, CODINGQUEUENUM
					, DFCYNUM
					, CHTCORRECTIONNUM
					, CODINGNOTENUM
					, REASONTEXT
					, STATUS
					, FLAGS
					, COMPLETEDDATE
					);
		}

		/// <summary>
		/// Column names for the mrusercharthold table.
		/// </summary>
		public static class ColumnNames
		{
			public const string USERCHTHOLDNUM = "userchtholdnum";
			public const string CHTNUM = "chtnum";
			public const string USERNUM = "usernum";
			public const string HOLDTYPE = "holdtype";
			public const string HOLDDATE = "holddate";
			public const string QUEUETYPE = "queuetype";
			public const string STATENUM = "statenum";
			public const string CODINGQUEUENUM = "codingqueuenum";
			public const string DFCYNUM = "dfcynum";
			public const string CHTCORRECTIONNUM = "chtcorrectionnum";
			public const string CODINGNOTENUM = "codingnotenum";
			public const string REASONTEXT = "reasontext";
			public const string STATUS = "status";
			public const string FLAGS = "flags";
			public const string COMPLETEDDATE = "completeddate";
		}

		#region Constructors

		/// <summary>
		/// This constructor exists to support the .Net serialization/deserialization mechanics and should not be
		/// used directly for any other purpose.
		/// </summary>
		public mrusercharthold()
		{
		}

		#endregion
		/// <summary>
		/// Established Table Definition
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _userchtholdnum;
		/// <summary>
		/// The Primary Key - A record from this table determines that a given user has a given charts placed on hold
		/// </summary>
		public long userchtholdnum
		{
			get
			{
				return _userchtholdnum;
			}
			set
			{
				setFieldIfDifferent(ref _userchtholdnum, value, "userchtholdnum");
			}
		}
		private long _chtnum;
		/// <summary>
		/// FK to the 'chtchart' table
		/// </summary>
		public long chtnum
		{
			get
			{
				return _chtnum;
			}
			set
			{
				setFieldIfDifferent(ref _chtnum, value, "chtnum");
			}
		}
		private long _usernum;
		/// <summary>
		/// FK to the 'userucc' table
		/// </summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
		private long _holdtype;
		/// <summary>
		/// What type of hold is this.  On the web client a chart can be placed on hold by the coder or the QA reviewer.
		/// </summary>
		public long holdtype
		{
			get
			{
				return _holdtype;
			}
			set
			{
				setFieldIfDifferent(ref _holdtype, value, "holdtype");
			}
		}
		/// <summary>
		/// Both date fields start at the shared default date rather than DateTime.MinValue. Treat
		/// that value, not MinValue, as meaning that no date was set.
		/// </summary>
		private DateTime _holddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// The Date and Time associated with this User hold
		/// </summary>
		public DateTime holddate
		{
			get
			{
				return _holddate;
			}
			set
			{
				setFieldIfDifferent(ref _holddate, value, "holddate");
			}
		}
		private long _queuetype;
		/// <summary>
		/// Type of work queue used during coding ata given state for a given coding entity and coding type.
		/// </summary>
		public long queuetype
		{
			get
			{
				return _queuetype;
			}
			set
			{
				setFieldIfDifferent(ref _queuetype, value, "queuetype");
			}
		}
		private long _statenum;
		/// <summary>
		/// FK to the 'hspstate' table.  Contains the state of the account when a chart is saved in a given coding queue. 
		/// </summary>
		public long statenum
		{
			get
			{
				return _statenum;
			}
			set
			{
				setFieldIfDifferent(ref _statenum, value, "statenum");
			}
		}
		private long _codingqueuenum;
		/// <summary>
		/// FK to the 'mrcodingqueue' table.  Contains the work queue used during coding at a given state for a given coding entity and coding type.
		/// </summary>
		public long codingqueuenum
		{
			get
			{
				return _codingqueuenum;
			}
			set
			{
				setFieldIfDifferent(ref _codingqueuenum, value, "codingqueuenum");
			}
		}
		private long _dfcynum;
		/// <summary>
		/// FK to the 'userdfcy' table.  Contains the deficiency associated with the hold when the holdtype = Reviewer Hold
		/// </summary>
		public long dfcynum
		{
			get
			{
				return _dfcynum;
			}
			set
			{
				setFieldIfDifferent(ref _dfcynum, value, "dfcynum");
			}
		}
		private long _chtcorrectionnum;
		/// <summary>
		/// Reserved for future use.  What process is associated with placing this hold when holdtype = CDI Hold. Ex. CDI Escalation or CDI Question
		/// </summary>
		public long chtcorrectionnum
		{
			get
			{
				return _chtcorrectionnum;
			}
			set
			{
				setFieldIfDifferent(ref _chtcorrectionnum, value, "chtcorrectionnum");
			}
		}
		private long _codingnotenum;
		/// <summary>
		/// FK to a thread of UserCharts with the same holdtype. Reserved for future use.  Used with holdtype = CDI Hold to link all Charts in the same Escalation or Question Process
		/// </summary>
		public long codingnotenum
		{
			get
			{
				return _codingnotenum;
			}
			set
			{
				setFieldIfDifferent(ref _codingnotenum, value, "codingnotenum");
			}
		}
		private string _reasontext = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Optional reason that the chart was placed on hold
		/// </summary>
		public string reasontext
		{
			get
			{
				return _reasontext;
			}
			set
			{
				setFieldIfDifferent(ref _reasontext, value, "reasontext");
			}
		}
		private long _status;
		/// <summary>
		/// Indicates that this is the current hold on a chart by a given user
		/// </summary>
		public long status
		{
			get
			{
				return _status;
			}
			set
			{
				setFieldIfDifferent(ref _status, value, "status");
			}
		}
		private long _flags;
		/// <summary>
		/// Standard Flag Bitmap
		/// </summary>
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
		private DateTime _completeddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Reserved for future use. 
		/// </summary>
		public DateTime completeddate
		{
			get
			{
				return _completeddate;
			}
			set
			{
				setFieldIfDifferent(ref _completeddate, value, "completeddate");
			}
		}

		private static string _tableName;
		/// <summary>
		/// The database table name that this DataObject can be used with.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The table name is the class name, so renaming the class changes the table it
					// maps to.
					_tableName = typeof(mrusercharthold).Name;
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Initialize the column mapping in the object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapping order follows the column order in initTableDef. Keep the two in step.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _userchtholdnum, Columns.USERCHTHOLDNUM);
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _holdtype, Columns.HOLDTYPE);
				objectMapper.MapColumn(ref _holddate, Columns.HOLDDATE);
				objectMapper.MapColumn(ref _queuetype, Columns.QUEUETYPE);
				objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
				objectMapper.MapColumn(ref _codingqueuenum, Columns.CODINGQUEUENUM);
				objectMapper.MapColumn(ref _dfcynum, Columns.DFCYNUM);
				objectMapper.MapColumn(ref _chtcorrectionnum, Columns.CHTCORRECTIONNUM);
				objectMapper.MapColumn(ref _codingnotenum, Columns.CODINGNOTENUM);
				objectMapper.MapColumn(ref _reasontext, Columns.REASONTEXT);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _completeddate, Columns.COMPLETEDDATE);
			});

		}

		/// <summary>
		/// Sets legacy max num key fields
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key of 0 means the record has not been given one yet, so a record that already has
			// a key keeps it, and repeated calls do not consume more legacy keys.
			if (userchtholdnum == 0)
			{
				userchtholdnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UserChtHoldNum);
			}
		}

		/// <summary>
		/// True if this class uses a non-standard primary key generation algorithm.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
			// The primary key is filled from the legacy key generator, not by the database, since
			// IsIdentity is false. It is the only column that carries MaxNumKey.
			var columnDef0 = new ColumnDefinition("userchtholdnum", DataType.INTEGER)
					{
						Property = "_userchtholdnum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 714,
					};

			var columnDef1 = new ColumnDefinition("chtnum", DataType.INTEGER)
					{
						Property = "_chtnum",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef2 = new ColumnDefinition("usernum", DataType.INTEGER)
					{
						Property = "_usernum",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef3 = new ColumnDefinition("holdtype", DataType.INTEGER)
					{
						Property = "_holdtype",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef4 = new ColumnDefinition("holddate", DataType.DATETIME)
					{
						Property = "_holddate",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef5 = new ColumnDefinition("queuetype", DataType.INTEGER)
					{
						Property = "_queuetype",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef6 = new ColumnDefinition("statenum", DataType.INTEGER)
					{
						Property = "_statenum",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef7 = new ColumnDefinition("codingqueuenum", DataType.INTEGER)
					{
						Property = "_codingqueuenum",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef8 = new ColumnDefinition("dfcynum", DataType.INTEGER)
					{
						Property = "_dfcynum",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef9 = new ColumnDefinition("chtcorrectionnum", DataType.INTEGER)
					{
						Property = "_chtcorrectionnum",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef10 = new ColumnDefinition("codingnotenum", DataType.INTEGER)
					{
						Property = "_codingnotenum",
						IsPrimary = false,
						IsIdentity = false,
					};

			// The reason text is optional but is limited to 255 characters.
			var columnDef11 = new ColumnDefinition("reasontext", DataType.CHAR, 255)
					{
						Property = "_reasontext",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef12 = new ColumnDefinition("status", DataType.INTEGER)
					{
						Property = "_status",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef13 = new ColumnDefinition("flags", DataType.INTEGER)
					{
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef14 = new ColumnDefinition("completeddate", DataType.DATETIME)
					{
						Property = "_completeddate",
						IsPrimary = false,
						IsIdentity = false,
					};



			// Unlike the other tables in this file, both the table and all of its indexes are
			// placed in DbSpace.Indexes.
			var indexDef0 = new IndexDefinition("mrusercharthold1", new ColumnDefinition[]{ columnDef0 }, DbSpace.Indexes)
					{
						IsUnique = true,
					};
			// This index covers queuetype then status (columnDef5, columnDef12). Lookups only
			// benefit when they filter on queuetype first.
			var indexDef1 = new IndexDefinition("mrusercharthold2", new ColumnDefinition[]{ columnDef5, columnDef12 }, DbSpace.Indexes);
			// This index covers usernum then chtnum (columnDef2, columnDef1). It is not unique, so
			// one user can hold several rows for the same chart, and status marks which of them is
			// current.
			var indexDef2 = new IndexDefinition("mrusercharthold3", new ColumnDefinition[]{ columnDef2, columnDef1 }, DbSpace.Indexes);
			// This index covers usernum, queuetype and status, which suits finding one user's
			// current holds within a queue type.
			var indexDef3 = new IndexDefinition("mrusercharthold4", new ColumnDefinition[]{ columnDef2, columnDef5, columnDef12 }, DbSpace.Indexes);
			// This index covers chtnum, usernum and queuetype, with the chart leading. Reordering
			// the entries changes which queries can use it.
			var indexDef4 = new IndexDefinition("mrusercharthold5", new ColumnDefinition[]{ columnDef1, columnDef2, columnDef5 }, DbSpace.Indexes);

			// The order of the array elements matches Columns.All and the mapping order in
			// InitializeColumns, and the column defs are referenced by their position in the index
			// definitions above. Inserting a column shifts the numbering, so check every index
			// when doing so.
			var returnValue = new TableDefinition("mrusercharthold", new ColumnDefinition[]
					{ columnDef0
					, columnDef1
					, columnDef2
					, columnDef3
					, columnDef4
					, columnDef5
					, columnDef6
					, columnDef7
					, columnDef8
					, columnDef9
					, columnDef10
					, columnDef11
					, columnDef12
					, columnDef13
					, columnDef14
					}, new IndexDefinition[]{ indexDef0, indexDef1, indexDef2, indexDef3, indexDef4 }, DbSpace.Indexes, typeof(mrusercharthold), "dranerel");
			return returnValue;
		}

	}
	#endregion

	#region mrusergxconfcode
	[Serializable]
	public sealed class mrusergxconfcode : DataObject
	{
		/// <summary>
		/// Must be initialized before the Columns fields that read it, as in mrreviewqueue.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();


		/// <summary>
		/// Column definitions for the mrusergxconfcode table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// FK to the mrconfcode table
			/// </summary>
			public static readonly IntegerColumn CONFCODENUM = DatabaseColumn.Create<IntegerColumn>("confcodenum", _tableDef);
			/// <summary>
			/// FK to the userugr table
			/// </summary>
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			/// <summary>
			/// Standard Flags bitmap
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All columns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(CONFCODENUM
					, USERGROUPNUM
					, FLAGS
					);
		}

		/// <summary>
		/// Column names for the mrusergxconfcode table.
		/// </summary>
		public static class ColumnNames
		{
			public const string CONFCODENUM = "confcodenum";
			public const string USERGROUPNUM = "usergroupnum";
			public const string FLAGS = "flags";
		}

		#region Constructors

		/// <summary>
		/// This constructor exists to support the .Net serialization/deserialization mechanics and should not be
		/// used directly for any other purpose.
		/// </summary>
		public mrusergxconfcode()
		{
		}

		#endregion
		/// <summary>
		/// Established Table Definition
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _confcodenum;
		/// <summary>
		/// FK to the mrconfcode table
		/// </summary>
		public long confcodenum
		{
			get
			{
				return _confcodenum;
			}
			set
			{
				setFieldIfDifferent(ref _confcodenum, value, "confcodenum");
			}
		}
		private long _usergroupnum;
		/// <summary>
		/// FK to the userugr table
		/// </summary>
		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
			}
		}
		private long _flags;
		/// <summary>
		/// Standard Flags bitmap
		/// </summary>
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

		private static string _tableName;
		/// <summary>
		/// The database table name that this DataObject can be used with.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The table name is the class name, so renaming the class changes the table it
					// maps to.
					_tableName = typeof(mrusergxconfcode).Name;
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Initialize the column mapping in the object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _confcodenum, Columns.CONFCODENUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});

		}

		/// <summary>
		/// Sets legacy max num key fields
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// True if this class uses a non-standard primary key generation algorithm.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		/// <summary>
		/// This link table between confidentiality codes and user groups has no primary key column,
		/// so SetMaxnumKey is empty.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columnDef0 = new ColumnDefinition("confcodenum", DataType.INTEGER)
					{
						Property = "_confcodenum",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef1 = new ColumnDefinition("usergroupnum", DataType.INTEGER)
					{
						Property = "_usergroupnum",
						IsPrimary = false,
						IsIdentity = false,
					};

			var columnDef2 = new ColumnDefinition("flags", DataType.INTEGER)
					{
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
					};



			// The only index is on usergroupnum, and it is not unique. Lookups by user group are
			// covered, lookups by confcodenum alone are not, and duplicate code and group pairs
			// are not prevented here.
			var indexDef0 = new IndexDefinition("mrusergxconfcode1", new ColumnDefinition[]{ columnDef1 }, DbSpace.Internal);

			// Column order matches Columns.All and the mapping order in InitializeColumns.
			return new TableDefinition("mrusergxconfcode", new ColumnDefinition[]
					{ columnDef0
					, columnDef1
					, columnDef2
					}, new IndexDefinition[]{ indexDef0 }, DbSpace.Internal, typeof(mrusergxconfcode), "dranerel");
		}

	}
	#endregion
}
