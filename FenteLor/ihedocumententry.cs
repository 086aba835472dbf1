using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Class used as both a logical representation of a record in the 'iheDocumentEntry' table and also as the physical access to that table.
	/// </summary>
	/// 
	/// <remarks>
	/// To instantiate a new object in memory, which upon calling <see cref="DataAccessBase{T}.Add(T)">Add</see> will create a new record in the database, use the following:
	/// 
	/// <code>
	/// 	var iheregistryobjnum = new <see cref="FenteLor.ihedocumententry"/>();
	/// </code>
	/// 
	/// To access an object that exists in the database, use the following:
	/// 
	/// <code>
	/// 	var iheregistryobjnum = <see cref="FenteLor.ihedocumententry.Provider">Provider</see>.<see cref="DataProvider{TDataObject}.Get(long)">Get</see>(<see cref="iheregistryobjnum"/>);
	/// </code>
	/// 
	/// Additionally, multiple objects exist in the database:
	/// 
	/// <code>
	/// 	var iheregistryobjnums = <see cref="FenteLor.ihedocumententry.Provider">Provider</see>.<see cref="DataProvider{TDataObject}.GetAll">GetAll</see>();
	/// </code>
	/// 
	/// This class also provides a set of <see cref="DatabaseColumn">table columns</see>, which may be used with <see cref="IDataValue"/> objects in
	/// more complex queries.  For example:
	/// 
	/// <code>
	/// var results = provider.FindData(Columns.FLDYOURCOLUMN &lt; 100);
	/// </code>
	/// 
	/// This query will only return rows of iheDocumentEntry whose FldYourColumn value is less than 100.
	/// </remarks>
	[Serializable]
	public sealed class ihedocumententry : DataObject
	{
		/// <summary>
		/// String fields start at the shared default string and DateTime fields at the shared
		/// default date rather than null or DateTime.MinValue, so a new entry holds those defaults
		/// until set. Numeric fields start at 0, which for the key means "not yet assigned".
		/// </summary>
		private long _iheregistryobjnum;
		private long _ihecommunitynum;
		private string _iheentryuuid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _iheuniqueid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ihelogicalid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ihepatientid = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _creationdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _startdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _stopdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _iherepositoryuniqueid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ihehash = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ihelanguagecode = Common.Default.ONBASE_DEFAULT_STRING;

		public long iheregistryobjnum
		{
			get { return _iheregistryobjnum; }
			// All setters go through setFieldIfDifferent rather than assigning the field, so the
			// base class sees each change. Writing a backing field directly from inside this class
			// bypasses that.
			set { setFieldIfDifferent(ref _iheregistryobjnum, value); }
		}

		public long ihecommunitynum
		{
			get { return _ihecommunitynum; }
			set { setFieldIfDifferent(ref _ihecommunitynum, value); }
		}

		public string iheentryuuid
		{
			get { return _iheentryuuid; }
			set { setFieldIfDifferent(ref _iheentryuuid, value); }
		}

		
		public string iheuniqueid
		{
			get { return _iheuniqueid; }
			set { setFieldIfDifferent(ref _iheuniqueid, value); }
		}

		
		public string ihelogicalid
		{
			get { return _ihelogicalid; }
			set { setFieldIfDifferent(ref _ihelogicalid, value); }
		}

		
		private long _iheversion;
		
		public long iheversion
		{
			get { return _iheversion; }
			set { setFieldIfDifferent(ref _iheversion, value); }
		}
		
		public string ihepatientid
		{
			get { return _ihepatientid; }
			set { setFieldIfDifferent(ref _ihepatientid, value); }
		}

		private long _ihedocavailability;
		private long _iheavailabilitystatus;
		private long _ihelimitedmetadata;
		private long _iheobjecttype;
		
		public long ihedocavailability
		{
			get { return _ihedocavailability; }
			set { setFieldIfDifferent(ref _ihedocavailability, value); }
		}

		public long iheavailabilitystatus
		{
			get { return _iheavailabilitystatus; }
			set { setFieldIfDifferent(ref _iheavailabilitystatus, value); }
		}

		public long ihelimitedmetadata
		{
			get { return _ihelimitedmetadata; }
			set { setFieldIfDifferent(ref _ihelimitedmetadata, value); }
		}

		public long iheobjecttype
		{
			get { return _iheobjecttype; }
			set { setFieldIfDifferent(ref _iheobjecttype, value); }
		}
		
		public DateTime creationdate
		{
			get { return _creationdate; }
			set { setFieldIfDifferent(ref _creationdate, value); }
		}

		
		public DateTime startdate
		{
			get { return _startdate; }
			set { setFieldIfDifferent(ref _startdate, value); }
		}

		
		public DateTime stopdate
		{
			get { return _stopdate; }
			set { setFieldIfDifferent(ref _stopdate, value); }
		}

		
		public string iherepositoryuniqueid
		{
			get { return _iherepositoryuniqueid; }
			set { setFieldIfDifferent(ref _iherepositoryuniqueid, value); }
		}

		
		public string ihehash
		{
			get { return _ihehash; }
			set { setFieldIfDifferent(ref _ihehash, value); }
		}

		private long _ihesize;
		private long _ihemimetypenum;
		private long _iheclasscodenum;
		private long _iheformatcodenum;
		private long _ihefacilitytypecodenum;
		private long _ihepracticecodenum;
		private long _ihetypecodenum;
		
		public long ihesize
		{
			get { return _ihesize; }
			set { setFieldIfDifferent(ref _ihesize, value); }
		}

		public long ihemimetypenum
		{
			get { return _ihemimetypenum; }
			set { setFieldIfDifferent(ref _ihemimetypenum, value); }
		}

		public long iheclasscodenum
		{
			get { return _iheclasscodenum; }
			set { setFieldIfDifferent(ref _iheclasscodenum, value); }
		}

		public long iheformatcodenum
		{
			get { return _iheformatcodenum; }
			set { setFieldIfDifferent(ref _iheformatcodenum, value); }
		}

		public long ihefacilitytypecodenum
		{
			get { return _ihefacilitytypecodenum; }
			set { setFieldIfDifferent(ref _ihefacilitytypecodenum, value); }
		}

		public long ihepracticecodenum
		{
			get { return _ihepracticecodenum; }
			set { setFieldIfDifferent(ref _ihepracticecodenum, value); }
		}

		public long ihetypecodenum
		{
			get { return _ihetypecodenum; }
			set { setFieldIfDifferent(ref _ihetypecodenum, value); }
		}
		
		public string ihelanguagecode
		{
			get { return _ihelanguagecode; }
			set { setFieldIfDifferent(ref _ihelanguagecode, value); }
		}

		private long _flags;
		
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value); }
		}
		
		/// <summary>
		/// Derived lazily from the class name, giving "ihedocumententry", which matches the name
		/// passed to TableDefinition. Renaming the class changes this value but not the definition,
		/// so the two would diverge.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Not locked; two threads may both compute the name, but they store the same
				// string.
				if (_tableName == null)
				{
					_tableName = typeof(ihedocumententry).Name; 
				}
				return _tableName;
			}
		}
		
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(mapColumns);

			// Each field is bound to its column by reference, so loaded values land directly in
			// the backing fields without going through the property setters. Every column in
			// initTableDef has one line here; a column added there but not here is never read or
			// written.
			void mapColumns(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _iheregistryobjnum, Columns.IHEREGISTRYOBJNUM);
				objectMapper.MapColumn(ref _ihecommunitynum, Columns.IHECOMMUNITYNUM);
				objectMapper.MapColumn(ref _iheentryuuid, Columns.IHEENTRYUUID);
				objectMapper.MapColumn(ref _iheuniqueid, Columns.IHEUNIQUEID);
				objectMapper.MapColumn(ref _ihelogicalid, Columns.IHELOGICALID);
				objectMapper.MapColumn(ref _iheversion, Columns.IHEVERSION);
				objectMapper.MapColumn(ref _ihepatientid, Columns.IHEPATIENTID);
				objectMapper.MapColumn(ref _ihedocavailability, Columns.IHEDOCAVAILABILITY);
				objectMapper.MapColumn(ref _iheavailabilitystatus, Columns.IHEAVAILABILITYSTATUS);
				objectMapper.MapColumn(ref _ihelimitedmetadata, Columns.IHELIMITEDMETADATA);
				objectMapper.MapColumn(ref _iheobjecttype, Columns.IHEOBJECTTYPE);
				objectMapper.MapColumn(ref _creationdate, Columns.CREATIONDATE);
				objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
				objectMapper.MapColumn(ref _stopdate, Columns.STOPDATE);
				objectMapper.MapColumn(ref _iherepositoryuniqueid, Columns.IHEREPOSITORYUNIQUEID);
				objectMapper.MapColumn(ref _ihehash, Columns.IHEHASH);
				objectMapper.MapColumn(ref _ihesize, Columns.IHESIZE);
				objectMapper.MapColumn(ref _ihemimetypenum, Columns.IHEMIMETYPENUM);
				objectMapper.MapColumn(ref _iheclasscodenum, Columns.IHECLASSCODENUM);
				objectMapper.MapColumn(ref _iheformatcodenum, Columns.IHEFORMATCODENUM);
				objectMapper.MapColumn(ref _ihefacilitytypecodenum, Columns.IHEFACILITYTYPECODENUM);
				objectMapper.MapColumn(ref _ihepracticecodenum, Columns.IHEPRACTICECODENUM);
				objectMapper.MapColumn(ref _ihetypecodenum, Columns.IHETYPECODENUM);
				objectMapper.MapColumn(ref _ihelanguagecode, Columns.IHELANGUAGECODE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			}
		}
		
		/// <summary>
		/// Assigns a primary key only when none is set yet, so a caller-supplied or already loaded
		/// nonzero key is never replaced. Zero is the "unassigned" marker here, so a row can never
		/// be saved with 0 as its key through this path. The new value comes from the legacy key
		/// generator for the named data source, keyed by LegacyKeys.IHERegistryObjectNum; the
		/// generated value is written through the property, so it goes through setFieldIfDifferent
		/// like any other change.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
			if(iheregistryobjnum == 0)
			{
				iheregistryobjnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHERegistryObjectNum);
			}
		}

		/// <summary>
		/// Keys for this table come from SetMaxnumKey's legacy generator, not from a non-standard
		/// scheme.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Builds the schema once per process, through the static _tableDef initializer. Each
		/// column's Property string must name the backing field exactly, for example "_ihehash" for
		/// _ihehash. Renaming a field without updating that string breaks the link between the
		/// definition and the field.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Column: 'iheRegistryObjNum' IS PRIMARY
			var columndef0 = new ColumnDefinition("iheregistryobjnum", DataType.LongInt);
			columndef0.Property = "_iheregistryobjnum";
			columndef0.IsPrimary = true;
			columndef0.IsIdentity = false;
			// Only the primary column carries a nonzero MaxNumKey; every other column here sets it
			// to 0.
			columndef0.MaxNumKey = 1277;

			// Column: 'iheCommunityNum'
			var columndef1 = new ColumnDefinition("ihecommunitynum", DataType.LongInt);
			columndef1.Property = "_ihecommunitynum";
			columndef1.IsPrimary = false;
			columndef1.IsIdentity = false;
			columndef1.MaxNumKey = 0;

			// Column: 'iheEntryUUID'
			var columndef2 = new ColumnDefinition("iheentryuuid", DataType.Char, 80);
			columndef2.Property = "_iheentryuuid";
			columndef2.IsPrimary = false;
			columndef2.IsIdentity = false;
			columndef2.MaxNumKey = 0;

			// Column: 'iheUniqueId'
			var columndef3 = new ColumnDefinition("iheuniqueid", DataType.Char, 80);
			columndef3.Property = "_iheuniqueid";
			columndef3.IsPrimary = false;
			columndef3.IsIdentity = false;
			columndef3.MaxNumKey = 0;

			// Column: 'iheLogicalId'
			var columndef4 = new ColumnDefinition("ihelogicalid", DataType.Char, 80);
			columndef4.Property = "_ihelogicalid";
			columndef4.IsPrimary = false;
			columndef4.IsIdentity = false;
			columndef4.MaxNumKey = 0;

			// Column: 'iheVersion'
			var columndef5 = new ColumnDefinition("iheversion", DataType.LongInt);
			columndef5.Property = "_iheversion";
			columndef5.IsPrimary = false;
			columndef5.IsIdentity = false;
			columndef5.MaxNumKey = 0;

			// Column: 'ihePatientId'
			var columndef6 = new ColumnDefinition("ihepatientid", DataType.Char, 20);
			columndef6.Property = "_ihepatientid";
			columndef6.IsPrimary = false;
			columndef6.IsIdentity = false;
			columndef6.MaxNumKey = 0;

			// Column: 'iheDocAvailability'
			var columndef7 = new ColumnDefinition("ihedocavailability", DataType.LongInt);
			columndef7.Property = "_ihedocavailability";
			columndef7.IsPrimary = false;
			columndef7.IsIdentity = false;
			columndef7.MaxNumKey = 0;

			// Column: 'iheAvailabilityStatus'
			var columndef8 = new ColumnDefinition("iheavailabilitystatus", DataType.LongInt);
			columndef8.Property = "_iheavailabilitystatus";
			columndef8.IsPrimary = false;
			columndef8.IsIdentity = false;
			columndef8.MaxNumKey = 0;

			// Column: 'iheLimitedMetadata'
			var columndef9 = new ColumnDefinition("ihelimitedmetadata", DataType.LongInt);
			columndef9.Property = "_ihelimitedmetadata";
			columndef9.IsPrimary = false;
			columndef9.IsIdentity = false;
			columndef9.MaxNumKey = 0;

			// Column: 'iheObjectType'
			var columndef10 = new ColumnDefinition("iheobjecttype", DataType.LongInt);
			columndef10.Property = "_iheobjecttype";
			columndef10.IsPrimary = false;
			columndef10.IsIdentity = false;
			columndef10.MaxNumKey = 0;

			// Column: 'creationDate'
			var columndef11 = new ColumnDefinition("creationdate", DataType.DateTime);
			columndef11.Property = "_creationdate";
			columndef11.IsPrimary = false;
			columndef11.IsIdentity = false;
			columndef11.MaxNumKey = 0;

			// Column: 'startDate'
			var columndef12 = new ColumnDefinition("startdate", DataType.DateTime);
			columndef12.Property = "_startdate";
			columndef12.IsPrimary = false;
			columndef12.IsIdentity = false;
			columndef12.MaxNumKey = 0;

			// Column: 'stopDate'
			var columndef13 = new ColumnDefinition("stopdate", DataType.DateTime);
			columndef13.Property = "_stopdate";
			columndef13.IsPrimary = false;
			columndef13.IsIdentity = false;
			columndef13.MaxNumKey = 0;

			// Column: 'iheRepositoryUniqueId'
			var columndef14 = new ColumnDefinition("iherepositoryuniqueid", DataType.Char, 80);
			columndef14.Property = "_iherepositoryuniqueid";
			columndef14.IsPrimary = false;
			columndef14.IsIdentity = false;
			columndef14.MaxNumKey = 0;

			// Column: 'iheHash'
			var columndef15 = new ColumnDefinition("ihehash", DataType.Char, 44);
			columndef15.Property = "_ihehash";
			columndef15.IsPrimary = false;
			columndef15.IsIdentity = false;
			columndef15.MaxNumKey = 0;

			// Column: 'iheSize'
			var columndef16 = new ColumnDefinition("ihesize", DataType.LongInt);
			columndef16.Property = "_ihesize";
			columndef16.IsPrimary = false;
			columndef16.IsIdentity = false;
			columndef16.MaxNumKey = 0;

			// Column: 'iheMimeTypeNum'
			var columndef17 = new ColumnDefinition("ihemimetypenum", DataType.LongInt);
			columndef17.Property = "_ihemimetypenum";
			columndef17.IsPrimary = false;
			columndef17.IsIdentity = false;
			columndef17.MaxNumKey = 0;

			// Column: 'iheClassCodeNum'
			var columndef18 = new ColumnDefinition("iheclasscodenum", DataType.LongInt);
			columndef18.Property = "_iheclasscodenum";
			columndef18.IsPrimary = false;
			columndef18.IsIdentity = false;
			columndef18.MaxNumKey = 0;

			// Column: 'iheFormatCodeNum'
			var columndef19 = new ColumnDefinition("iheformatcodenum", DataType.LongInt);
			columndef19.Property = "_iheformatcodenum";
			columndef19.IsPrimary = false;
			columndef19.IsIdentity = false;
			columndef19.MaxNumKey = 0;

			// Column: 'iheFacilityTypeCodeNum'
			var columndef20 = new ColumnDefinition("ihefacilitytypecodenum", DataType.LongInt);
			columndef20.Property = "_ihefacilitytypecodenum";
			columndef20.IsPrimary = false;
			columndef20.IsIdentity = false;
			columndef20.MaxNumKey = 0;

			// Column: 'ihePracticeCodeNum'
			var columndef21 = new ColumnDefinition("ihepracticecodenum", DataType.LongInt);
			columndef21.Property = "_ihepracticecodenum";
			columndef21.IsPrimary = false;
			columndef21.IsIdentity = false;
			columndef21.MaxNumKey = 0;

			// Column: 'iheTypeCodeNum'
			var columndef22 = new ColumnDefinition("ihetypecodenum", DataType.LongInt);
			columndef22.Property = "_ihetypecodenum";
			columndef22.IsPrimary = false;
			columndef22.IsIdentity = false;
			columndef22.MaxNumKey = 0;

			// Column: 'iheLanguageCode'
			var columndef23 = new ColumnDefinition("ihelanguagecode", DataType.Char, 42);
			columndef23.Property = "_ihelanguagecode";
			columndef23.IsPrimary = false;
			columndef23.IsIdentity = false;
			columndef23.MaxNumKey = 0;

			// Column: 'flags'
			var columndef24 = new ColumnDefinition("flags", DataType.LongInt);
			columndef24.Property = "_flags";
			columndef24.IsPrimary = false;
			columndef24.IsIdentity = false;
			columndef24.MaxNumKey = 0;
			

			// Index 1 enforces that the registry object number is unique, and index 3 enforces the
			// same for the entry UUID, so two rows can never share either value. The unique id
			// index is not unique, so several rows may carry the same iheuniqueid.
			var indexdefs = new IndexDefinition[]
			{
				new IndexDefinition("ihedocumententry1", new[] { columndef0 }, DbSpace.Data) { IsUnique = true },
				new IndexDefinition("ihedocumententry2", new[] { columndef3 }, DbSpace.Data),
				new IndexDefinition("ihedocumententry3", new[] { columndef2 }, DbSpace.Data) { IsUnique = true },
			};

			// Order here is the declared column order of the table and matches the order of
			// Columns.All.
			var coldefs = new ColumnDefinition[]
			{
				columndef0,
				columndef1,
				columndef2,
				columndef3,
				columndef4,
				columndef5,
				columndef6,
				columndef7,
				columndef8,
				columndef9,
				columndef10,
				columndef11,
				columndef12,
				columndef13,
				columndef14,
				columndef15,
				columndef16,
				columndef17,
				columndef18,
				columndef19,
				columndef20,
				columndef21,
				columndef22,
				columndef23,
				columndef24
			};

	        // The table name string, the column list and the index list are built together here.
	        // Column names must match the strings used in Columns and ColumnNames and in
	        // mapColumns, or lookups by name will not find the definition.
			return new TableDefinition("ihedocumententry", coldefs, indexdefs, DbSpace.Data, typeof(ihedocumententry), "dranerel");
		}

		/// <summary>
		/// Initialized when the type is first used. The Columns fields below read _tableDef, so
		/// initTableDef must not touch Columns, or it would see fields that are still null.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Constructs a new <see cref='ihedocumententry'/>.
		/// </summary>
		public ihedocumententry()
		{ }

		#region "Database Columns"
		/// <summary>
		/// A set of <see cref="DatabaseColumn">database columns</see> that may be used when searching 
		/// for data with an <c>ihedocumententry</c> <see cref="DataProvider{TDataObject}">provider</see>.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Represents the <c>iheRegistryObjNum</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEREGISTRYOBJNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);

			/// <summary>
			/// Represents the <c>iheCommunityNum</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHECOMMUNITYNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ihecommunitynum", _tableDef);

			/// <summary>
			/// Represents the <c>iheEntryUUID</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly CharColumn IHEENTRYUUID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("iheentryuuid", _tableDef);

			/// <summary>
			/// Represents the <c>iheUniqueId</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly CharColumn IHEUNIQUEID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("iheuniqueid", _tableDef);

			/// <summary>
			/// Represents the <c>iheLogicalId</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly CharColumn IHELOGICALID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ihelogicalid", _tableDef);

			/// <summary>
			/// Represents the <c>iheVersion</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEVERSION = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iheversion", _tableDef);

			/// <summary>
			/// Represents the <c>ihePatientId</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly CharColumn IHEPATIENTID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ihepatientid", _tableDef);

			/// <summary>
			/// Represents the <c>iheDocAvailability</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEDOCAVAILABILITY = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ihedocavailability", _tableDef);

			/// <summary>
			/// Represents the <c>iheAvailabilityStatus</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEAVAILABILITYSTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iheavailabilitystatus", _tableDef);

			/// <summary>
			/// Represents the <c>iheLimitedMetadata</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHELIMITEDMETADATA = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ihelimitedmetadata", _tableDef);

			/// <summary>
			/// Represents the <c>iheObjectType</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEOBJECTTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iheobjecttype", _tableDef);

			/// <summary>
			/// Represents the <c>creationDate</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly DateTimeColumn CREATIONDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("creationdate", _tableDef);

			/// <summary>
			/// Represents the <c>startDate</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly DateTimeColumn STARTDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("startdate", _tableDef);

			/// <summary>
			/// Represents the <c>stopDate</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly DateTimeColumn STOPDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("stopdate", _tableDef);

			/// <summary>
			/// Represents the <c>iheRepositoryUniqueId</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly CharColumn IHEREPOSITORYUNIQUEID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("iherepositoryuniqueid", _tableDef);

			/// <summary>
			/// Represents the <c>iheHash</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly CharColumn IHEHASH = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ihehash", _tableDef);

			/// <summary>
			/// Represents the <c>iheSize</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHESIZE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ihesize", _tableDef);

			/// <summary>
			/// Represents the <c>iheMimeTypeNum</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEMIMETYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ihemimetypenum", _tableDef);

			/// <summary>
			/// Represents the <c>iheClassCodeNum</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHECLASSCODENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iheclasscodenum", _tableDef);

			/// <summary>
			/// Represents the <c>iheFormatCodeNum</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEFORMATCODENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iheformatcodenum", _tableDef);

			/// <summary>
			/// Represents the <c>iheFacilityTypeCodeNum</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEFACILITYTYPECODENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ihefacilitytypecodenum", _tableDef);

			/// <summary>
			/// Represents the <c>ihePracticeCodeNum</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEPRACTICECODENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ihepracticecodenum", _tableDef);

			/// <summary>
			/// Represents the <c>iheTypeCodeNum</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn IHETYPECODENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ihetypecodenum", _tableDef);

			/// <summary>
			/// Represents the <c>iheLanguageCode</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly CharColumn IHELANGUAGECODE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ihelanguagecode", _tableDef);

			/// <summary>
			/// Represents the <c>flags</c> column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Represents all of the columns in the <c>ihedocumententry</c> table.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { IHEREGISTRYOBJNUM, IHECOMMUNITYNUM, IHEENTRYUUID, IHEUNIQUEID, IHELOGICALID, IHEVERSION, IHEPATIENTID, IHEDOCAVAILABILITY, IHEAVAILABILITYSTATUS, IHELIMITEDMETADATA, IHEOBJECTTYPE, CREATIONDATE, STARTDATE, STOPDATE, IHEREPOSITORYUNIQUEID, IHEHASH, IHESIZE, IHEMIMETYPENUM, IHECLASSCODENUM, IHEFORMATCODENUM, IHEFACILITYTYPECODENUM, IHEPRACTICECODENUM, IHETYPECODENUM, IHELANGUAGECODE, FLAGS });

		}
	
		/// <summary>
		/// A set of column names that may be used when performing low-level database operations
		/// on table <c>ihedocumententry</c> through a <see cref="QueryEngine"/>.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Represents the "iheRegistryObjNum" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";

			/// <summary>
			/// Represents the "iheCommunityNum" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHECOMMUNITYNUM = "ihecommunitynum";

			/// <summary>
			/// Represents the "iheEntryUUID" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEENTRYUUID = "iheentryuuid";

			/// <summary>
			/// Represents the "iheUniqueId" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEUNIQUEID = "iheuniqueid";

			/// <summary>
			/// Represents the "iheLogicalId" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHELOGICALID = "ihelogicalid";

			/// <summary>
			/// Represents the "iheVersion" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEVERSION = "iheversion";

			/// <summary>
			/// Represents the "ihePatientId" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEPATIENTID = "ihepatientid";

			/// <summary>
			/// Represents the "iheDocAvailability" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEDOCAVAILABILITY = "ihedocavailability";

			/// <summary>
			/// Represents the "iheAvailabilityStatus" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEAVAILABILITYSTATUS = "iheavailabilitystatus";

			/// <summary>
			/// Represents the "iheLimitedMetadata" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHELIMITEDMETADATA = "ihelimitedmetadata";

			/// <summary>
			/// Represents the "iheObjectType" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEOBJECTTYPE = "iheobjecttype";

			/// <summary>
			/// Represents the "creationDate" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string CREATIONDATE = "creationdate";

			/// <summary>
			/// Represents the "startDate" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string STARTDATE = "startdate";

			/// <summary>
			/// Represents the "stopDate" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string STOPDATE = "stopdate";

			/// <summary>
			/// Represents the "iheRepositoryUniqueId" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEREPOSITORYUNIQUEID = "iherepositoryuniqueid";

			/// <summary>
			/// Represents the "iheHash" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEHASH = "ihehash";

			/// <summary>
			/// Represents the "iheSize" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHESIZE = "ihesize";

			/// <summary>
			/// Represents the "iheMimeTypeNum" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEMIMETYPENUM = "ihemimetypenum";

			/// <summary>
			/// Represents the "iheClassCodeNum" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHECLASSCODENUM = "iheclasscodenum";

			/// <summary>
			/// Represents the "iheFormatCodeNum" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEFORMATCODENUM = "iheformatcodenum";

			/// <summary>
			/// Represents the "iheFacilityTypeCodeNum" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEFACILITYTYPECODENUM = "ihefacilitytypecodenum";

			/// <summary>
			/// Represents the "ihePracticeCodeNum" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHEPRACTICECODENUM = "ihepracticecodenum";

			/// <summary>
			/// Represents the "iheTypeCodeNum" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHETYPECODENUM = "ihetypecodenum";

			/// <summary>
			/// Represents the "iheLanguageCode" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string IHELANGUAGECODE = "ihelanguagecode";

			/// <summary>
			/// Represents the "flags" column
			/// in the <c>ihedocumententry</c> table.
			/// </summary>
			public const string FLAGS = "flags";
		}		
	    #endregion
	}
}
