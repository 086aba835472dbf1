using System;
using Meldanix.Data;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class contains all the ColumnName constants and a C# model class
	/// for the processstats table
	/// </summary>
	[Serializable()]
	public sealed class processstats : DataObject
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
		/// For the batchnum column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long batchnum
		{
			get { return _batchnum; }
			// The setter passes its own ColumnNames constant to setFieldIfDifferent. A mismatched
			// constant records the change against another column.
			set { setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM); }
		}
		/// <summary>
		/// The numeric fields have no initializer and start at zero, and the two dates start from
		/// the shared default rather than DateTime.MinValue.
		/// </summary>
		private long _batchnum;

		/// <summary>
		/// For the institution column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long institution
		{
			get { return _institution; }
			set { setFieldIfDifferent(ref _institution, value, ColumnNames.INSTITUTION); }
		}
		private long _institution;

		/// <summary>
		/// For the parsefilenum column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long parsefilenum
		{
			get { return _parsefilenum; }
			set { setFieldIfDifferent(ref _parsefilenum, value, ColumnNames.PARSEFILENUM); }
		}
		private long _parsefilenum;

		/// <summary>
		/// For the parsingmethod column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long parsingmethod
		{
			get { return _parsingmethod; }
			set { setFieldIfDifferent(ref _parsingmethod, value, ColumnNames.PARSINGMETHOD); }
		}
		private long _parsingmethod;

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
		/// For the totaldocuments column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long totaldocuments
		{
			get { return _totaldocuments; }
			set { setFieldIfDifferent(ref _totaldocuments, value, ColumnNames.TOTALDOCUMENTS); }
		}
		private long _totaldocuments;

		/// <summary>
		/// For the totalunidentified column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long totalunidentified
		{
			get { return _totalunidentified; }
			set { setFieldIfDifferent(ref _totalunidentified, value, ColumnNames.TOTALUNIDENTIFIED); }
		}
		private long _totalunidentified;

		/// <summary>
		/// For the totalpages column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long totalpages
		{
			get { return _totalpages; }
			set { setFieldIfDifferent(ref _totalpages, value, ColumnNames.TOTALPAGES); }
		}
		private long _totalpages;

		/// <summary>
		/// For the errorflag column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long errorflag
		{
			get { return _errorflag; }
			set { setFieldIfDifferent(ref _errorflag, value, ColumnNames.ERRORFLAG); }
		}
		private long _errorflag;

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
		/// For the numsuccesses column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long numsuccesses
		{
			get { return _numsuccesses; }
			set { setFieldIfDifferent(ref _numsuccesses, value, ColumnNames.NUMSUCCESSES); }
		}
		private long _numsuccesses;

		/// <summary>
		/// For the numfailures column, this holds the value of the row that this instance
		/// is associated with
		/// </summary>
		public long numfailures
		{
			get { return _numfailures; }
			set { setFieldIfDifferent(ref _numfailures, value, ColumnNames.NUMFAILURES); }
		}
		private long _numfailures;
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
			public const string BATCHNUM = "batchnum";
			public const string INSTITUTION = "institution";
			public const string PARSEFILENUM = "parsefilenum";
			public const string PARSINGMETHOD = "parsingmethod";
			public const string DATEENDED = "dateended";
			public const string TOTALDOCUMENTS = "totaldocuments";
			public const string TOTALUNIDENTIFIED = "totalunidentified";
			public const string TOTALPAGES = "totalpages";
			public const string ERRORFLAG = "errorflag";
			public const string ATSTEPEXECNUM = "atstepexecnum";
			public const string STATUS = "status";
			public const string DATESTARTED = "datestarted";
			public const string NUMSUCCESSES = "numsuccesses";
			public const string NUMFAILURES = "numfailures";
		}

		/// <summary>
		/// This class contains an instance of each column in the table definition,
		/// allowing for easy use in select or update queries
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Touching this class first runs the static initializer of processstats, so _tableDef
			/// exists before these lookups. initTableDef must not reference Columns, since
			/// _tableDef would still be null at that point.
			/// </summary>
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARSEFILENUM, _tableDef);
			public static readonly IntegerColumn PARSINGMETHOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARSINGMETHOD, _tableDef);
			public static readonly DateTimeColumn DATEENDED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEENDED, _tableDef);
			public static readonly IntegerColumn TOTALDOCUMENTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOTALDOCUMENTS, _tableDef);
			public static readonly IntegerColumn TOTALUNIDENTIFIED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOTALUNIDENTIFIED, _tableDef);
			public static readonly IntegerColumn TOTALPAGES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TOTALPAGES, _tableDef);
			public static readonly IntegerColumn ERRORFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ERRORFLAG, _tableDef);
			public static readonly IntegerColumn ATSTEPEXECNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ATSTEPEXECNUM, _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
			public static readonly DateTimeColumn DATESTARTED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATESTARTED, _tableDef);
			public static readonly IntegerColumn NUMSUCCESSES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMSUCCESSES, _tableDef);
			public static readonly IntegerColumn NUMFAILURES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMFAILURES, _tableDef);
			
			/// <summary>
			/// All follows the cols order in initTableDef. A new column must be added here, in
			/// initTableDef and in the map action together.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ BATCHNUM, INSTITUTION, PARSEFILENUM, PARSINGMETHOD, DATEENDED, TOTALDOCUMENTS, TOTALUNIDENTIFIED, TOTALPAGES, ERRORFLAG, ATSTEPEXECNUM, STATUS, DATESTARTED, NUMSUCCESSES, NUMFAILURES });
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
				// The first call caches the class name. Concurrent first calls each store the same
				// string.
				if (_tableName == null) _tableName = typeof(processstats).Name;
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
			// Fields are mapped by ref, so loading and saving skip setFieldIfDifferent. Any column
			// without a line here is never read or written.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
				objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
				objectMapper.MapColumn(ref _parsingmethod, Columns.PARSINGMETHOD);
				objectMapper.MapColumn(ref _dateended, Columns.DATEENDED);
				objectMapper.MapColumn(ref _totaldocuments, Columns.TOTALDOCUMENTS);
				objectMapper.MapColumn(ref _totalunidentified, Columns.TOTALUNIDENTIFIED);
				objectMapper.MapColumn(ref _totalpages, Columns.TOTALPAGES);
				objectMapper.MapColumn(ref _errorflag, Columns.ERRORFLAG);
				objectMapper.MapColumn(ref _atstepexecnum, Columns.ATSTEPEXECNUM);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _datestarted, Columns.DATESTARTED);
				objectMapper.MapColumn(ref _numsuccesses, Columns.NUMSUCCESSES);
				objectMapper.MapColumn(ref _numfailures, Columns.NUMFAILURES);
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
		/// No column is primary, identity or has a nonzero MaxNumKey, so no key is generated. This
		/// matches the empty SetMaxnumKey.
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
			// Array positions are referenced by the indexes below, so reordering or inserting
			// entries changes which columns they cover. Property strings must match the field
			// names.
			ColumnDefinition[] cols = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.BATCHNUM, DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.INSTITUTION, DataType.Integer) { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.PARSEFILENUM, DataType.Integer) { Property = "_parsefilenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.PARSINGMETHOD, DataType.Integer) { Property = "_parsingmethod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.DATEENDED, DataType.DateTime) { Property = "_dateended", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.TOTALDOCUMENTS, DataType.Integer) { Property = "_totaldocuments", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.TOTALUNIDENTIFIED, DataType.Integer) { Property = "_totalunidentified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.TOTALPAGES, DataType.Integer) { Property = "_totalpages", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ERRORFLAG, DataType.Integer) { Property = "_errorflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ATSTEPEXECNUM, DataType.Integer) { Property = "_atstepexecnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.STATUS, DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.DATESTARTED, DataType.DateTime) { Property = "_datestarted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.NUMSUCCESSES, DataType.Integer) { Property = "_numsuccesses", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.NUMFAILURES, DataType.Integer) { Property = "_numfailures", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// cols[9] is atstepexecnum, and cols[4], cols[3], cols[1] and cols[2] are dateended,
			// parsingmethod, institution and parsefilenum, in that key order.
			IndexDefinition[] indices = new IndexDefinition[]
			{
				new IndexDefinition("processstats2", new ColumnDefinition[] { cols[9] }, DbSpace.Temp),
				new IndexDefinition("processstats3", new ColumnDefinition[] { cols[4], cols[3], cols[1], cols[2] }, DbSpace.Temp)
			};
			// Unlike diststats, this table and both its indexes live in DbSpace.Temp.
			return new TableDefinition("processstats", cols, indices, DbSpace.Temp, typeof(processstats), @"dranerel");
		}
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// The parameterless constructor
		/// </summary>
		public processstats() : base()
		{
		}

	#endregion 
	}
}
