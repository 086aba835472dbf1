using System;
using Meldanix.Data;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class contains all the ColumnName constants and a C# model class
	/// for the diststats table
	/// </summary>
	[Serializable()]
	public sealed class diststats : DataObject
	{
	#region Table Description

		/// <summary>
		/// This returns the statically-created TableDefinition of this table
		/// </summary>
		/// <returns>The fully-filled TableDefinition </returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the single definition built once per type, so every instance shares the same
			// column and index objects.
			return _tableDef;
		}

		/// <summary>
		/// For the jobnum column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long jobnum
		{
			get { return _jobnum; }
			// The setter goes through setFieldIfDifferent with the matching column name, so a new
			// property must pass its own ColumnNames constant or the change is recorded against
			// the wrong column.
			set { setFieldIfDifferent(ref _jobnum, value, ColumnNames.JOBNUM); }
		}

		/// <summary>
		/// For the institution column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long institution
		{
			get { return _institution; }
			set { setFieldIfDifferent(ref _institution, value, ColumnNames.INSTITUTION); }
		}

		/// <summary>
		/// For the batchnum column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM); }
		}
		/// <summary>
		/// These fields have no initializer, so a new row starts with zero for the job, institution
		/// and batch numbers until they are set.
		/// </summary>
		private long _jobnum;
		private long _institution;
		private long _batchnum;
		
		/// <summary>
		/// For the parsefilename column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public string parsefilename
		{
			get { return _parsefilename; }
			set { setFieldIfDifferent(ref _parsefilename, value, ColumnNames.PARSEFILENAME); }
		}
		/// <summary>
		/// The string and date fields start from the shared defaults rather than null or
		/// DateTime.MinValue, so an unset column is written with the same value as elsewhere in the
		/// schema.
		/// </summary>
		private string _parsefilename = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// For the datestarted column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public DateTime datestarted
		{
			get { return _datestarted; }
			set { setFieldIfDifferent(ref _datestarted, value, ColumnNames.DATESTARTED); }
		}
		private DateTime _datestarted = Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// For the dateended column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public DateTime dateended
		{
			get { return _dateended; }
			set { setFieldIfDifferent(ref _dateended, value, ColumnNames.DATEENDED); }
		}
		private DateTime _dateended = Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// For the totalemails column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long totalemails
		{
			get { return _totalemails; }
			set { setFieldIfDifferent(ref _totalemails, value, ColumnNames.TOTALEMAILS); }
		}
		/// <summary>
		/// The counters start at zero, so a row saved before any totals are set records zero
		/// deliveries of each kind.
		/// </summary>
		private long _totalemails;

		/// <summary>
		/// For the totalnotifications column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long totalnotifications
		{
			get { return _totalnotifications; }
			set { setFieldIfDifferent(ref _totalnotifications, value, ColumnNames.TOTALNOTIFICATIONS); }
		}
		private long _totalnotifications;

		/// <summary>
		/// For the totalautocds column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long totalautocds
		{
			get { return _totalautocds; }
			set { setFieldIfDifferent(ref _totalautocds, value, ColumnNames.TOTALAUTOCDS); }
		}
		private long _totalautocds;

		/// <summary>
		/// For the totalprinted column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long totalprinted
		{
			get { return _totalprinted; }
			set { setFieldIfDifferent(ref _totalprinted, value, ColumnNames.TOTALPRINTED); }
		}
		private long _totalprinted;

		/// <summary>
		/// For the totalfaxed column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long totalfaxed
		{
			get { return _totalfaxed; }
			set { setFieldIfDifferent(ref _totalfaxed, value, ColumnNames.TOTALFAXED); }
		}
		private long _totalfaxed;

		/// <summary>
		/// For the pqueuename column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public string pqueuename
		{
			get { return _pqueuename; }
			set { setFieldIfDifferent(ref _pqueuename, value, ColumnNames.PQUEUENAME); }
		}
		private string _pqueuename = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// For the distprocess column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public string distprocess
		{
			get { return _distprocess; }
			set { setFieldIfDifferent(ref _distprocess, value, ColumnNames.DISTPROCESS); }
		}
		private string _distprocess = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// For the atstepexecnum column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long atstepexecnum
		{
			get { return _atstepexecnum; }
			set { setFieldIfDifferent(ref _atstepexecnum, value, ColumnNames.ATSTEPEXECNUM); }
		}
		private long _atstepexecnum;

		/// <summary>
		/// For the status column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent(ref _status, value, ColumnNames.STATUS); }
		}
		private long _status;
		/// <summary>
		/// This class contains the names of all the columns in the table, for easy
		/// testing against a result set
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These names must match the names given to ColumnDefinition in initTableDef, because
			/// Columns looks them up by name in _tableDef.
			/// </summary>
			public const string JOBNUM = "jobnum";
			public const string INSTITUTION = "institution";
			public const string BATCHNUM = "batchnum";
			public const string PARSEFILENAME = "parsefilename";
			public const string DATESTARTED = "datestarted";
			public const string DATEENDED = "dateended";
			public const string TOTALEMAILS = "totalemails";
			public const string TOTALNOTIFICATIONS = "totalnotifications";
			public const string TOTALAUTOCDS = "totalautocds";
			public const string TOTALPRINTED = "totalprinted";
			public const string TOTALFAXED = "totalfaxed";
			public const string PQUEUENAME = "pqueuename";
			public const string DISTPROCESS = "distprocess";
			public const string ATSTEPEXECNUM = "atstepexecnum";
			public const string STATUS = "status";
		}

		/// <summary>
		/// This class contains an instance of each column in the table definition,
		/// allowing for easy use in select or update queries
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reading any member here first runs the static initializer of diststats, so _tableDef
			/// is already built when these lookups run. initTableDef must therefore use ColumnNames
			/// only and never Columns, or it would read _tableDef while it is still null.
			/// </summary>
			public static readonly IntegerColumn JOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.JOBNUM, _tableDef);
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
			/// <summary>
			/// The column classes mirror the DataType in initTableDef: Numeric uses IntegerColumn,
			/// Char uses CharColumn and DateTime uses DateTimeColumn. Changing one side without the
			/// other gives a column object of the wrong kind.
			/// </summary>
			public static readonly CharColumn PARSEFILENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PARSEFILENAME, _tableDef);
			public static readonly DateTimeColumn DATESTARTED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATESTARTED, _tableDef);
			public static readonly DateTimeColumn DATEENDED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEENDED, _tableDef);
			public static readonly IntegerColumn TOTALEMAILS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOTALEMAILS, _tableDef);
			public static readonly IntegerColumn TOTALNOTIFICATIONS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOTALNOTIFICATIONS, _tableDef);
			public static readonly IntegerColumn TOTALAUTOCDS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOTALAUTOCDS, _tableDef);
			public static readonly IntegerColumn TOTALPRINTED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOTALPRINTED, _tableDef);
			public static readonly IntegerColumn TOTALFAXED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOTALFAXED, _tableDef);
			public static readonly CharColumn PQUEUENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PQUEUENAME, _tableDef);
			public static readonly CharColumn DISTPROCESS = DatabaseColumn.Create<CharColumn>(ColumnNames.DISTPROCESS, _tableDef);
			public static readonly IntegerColumn ATSTEPEXECNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ATSTEPEXECNUM, _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
			
			/// <summary>
			/// All lists every column in the same order as the cols array. A new column has to be
			/// added here as well as in initTableDef and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ JOBNUM, INSTITUTION, BATCHNUM, PARSEFILENAME, DATESTARTED, DATEENDED, TOTALEMAILS, TOTALNOTIFICATIONS, TOTALAUTOCDS, TOTALPRINTED, TOTALFAXED, PQUEUENAME, DISTPROCESS, ATSTEPEXECNUM, STATUS });
		}

		/// <summary>
		/// This will get the name of the table that this instance represents. It will be
		/// a statically-stored value. Therefore this class can be fully referenced if the
		/// name of the table is needed without creating an instance of this class
		/// </summary>
		public static string TableName
		{
			get
			{
				// The first call caches the class name. Concurrent first calls each compute the
				// same string, so the cached value does not depend on which call stores it.
				if (_tableName == null) _tableName = typeof(diststats).Name;
				// This is the C# type name. It equals the "diststats" passed to TableDefinition
				// only while the class keeps that name.
				return _tableName;
			}
		}
		private static string _tableName;
	/// <summary>
		/// This method sets the action that maps each database column
		/// to its backing field
		/// </summary>
		/// <param name="builder">The DatabaseColumnBuilder that receives the map action</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The action receives each field by ref, so the mapper reads and writes the backing
			// fields directly and bypasses setFieldIfDifferent. Every column in the table needs a
			// line here, and a field left out is never loaded or saved.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _jobnum, Columns.JOBNUM);
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _parsefilename, Columns.PARSEFILENAME);
				objectMapper.MapColumn(ref _datestarted, Columns.DATESTARTED);
				objectMapper.MapColumn(ref _dateended, Columns.DATEENDED);
				objectMapper.MapColumn(ref _totalemails, Columns.TOTALEMAILS);
				objectMapper.MapColumn(ref _totalnotifications, Columns.TOTALNOTIFICATIONS);
				objectMapper.MapColumn(ref _totalautocds, Columns.TOTALAUTOCDS);
				objectMapper.MapColumn(ref _totalprinted, Columns.TOTALPRINTED);
				objectMapper.MapColumn(ref _totalfaxed, Columns.TOTALFAXED);
				objectMapper.MapColumn(ref _pqueuename, Columns.PQUEUENAME);
				objectMapper.MapColumn(ref _distprocess, Columns.DISTPROCESS);
				objectMapper.MapColumn(ref _atstepexecnum, Columns.ATSTEPEXECNUM);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
			});
		}

	/// <summary>
		/// This table has no generated key column, so no key value is generated here.
		/// </summary>
		/// <param name="dataSourceName">The name of the datasource - used internally for distribution jobs</param>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}

		/// <summary>
		/// No ColumnDefinition here sets IsPrimary, IsIdentity or a nonzero MaxNumKey, so there is
		/// no key to generate by either path. This stays false alongside the empty SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Init

		/// <summary>
		/// This function is called statically when the type is constructed, since the TableDefinition
		/// needs to have a static location
		/// </summary>
		/// <returns>The created TableDefinition</returns>
		internal static TableDefinition initTableDef()
		{
			// The position of each entry matters because the index below picks columns by array
			// index. Inserting or reordering a column silently changes what diststats1 covers. The
			// Property strings must match the backing field names exactly.
			ColumnDefinition[] cols = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.JOBNUM, DataType.Integer) { Property = "_jobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.INSTITUTION, DataType.Integer) { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.BATCHNUM, DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.PARSEFILENAME, DataType.Char, 100)
			{
				Property = "_parsefilename",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
				new ColumnDefinition(ColumnNames.DATESTARTED, DataType.DateTime) { Property = "_datestarted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.DATEENDED, DataType.DateTime) { Property = "_dateended", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.TOTALEMAILS, DataType.Integer) { Property = "_totalemails", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.TOTALNOTIFICATIONS, DataType.Integer) { Property = "_totalnotifications", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.TOTALAUTOCDS, DataType.Integer) { Property = "_totalautocds", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.TOTALPRINTED, DataType.Integer) { Property = "_totalprinted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.TOTALFAXED, DataType.Integer) { Property = "_totalfaxed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.PQUEUENAME, DataType.Char, 250)
			{
				Property = "_pqueuename",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
				new ColumnDefinition(ColumnNames.DISTPROCESS, DataType.Char, 250)
			{
				Property = "_distprocess",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
				new ColumnDefinition(ColumnNames.ATSTEPEXECNUM, DataType.Integer) { Property = "_atstepexecnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.STATUS, DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// cols[13] is atstepexecnum and cols[0] is jobnum, so diststats1 is keyed on
			// atstepexecnum first, then jobnum.
			IndexDefinition[] indices = new IndexDefinition[]
			{
				new IndexDefinition("diststats1", new ColumnDefinition[] { cols[13], cols[0] }, DbSpace.Metadata)
			};
			// The table and its index are both placed in DbSpace.Metadata, and the table name
			// literal must stay equal to ColumnNames' owning table as used by TableName.
			return new TableDefinition("diststats", cols, indices, DbSpace.Metadata, typeof(diststats), @"dranerel");
		}
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// The parameterless constructor
		/// </summary>
		public diststats() : base()
		{
		}

	#endregion 
	}
}
