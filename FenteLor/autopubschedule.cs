/*
 * Maps one row of the autopubschedule table onto a serializable DataObject, with one private field
 * per column covering scheduling, delivery, FTP, preprocessing and crypto-related values. Each
 * public property returns its field directly and writes through the base class's
 * setFieldIfDifferent, passing the column name as a string. The static initTableDef builds one
 * shared TableDefinition; GetTableDefinition returns it, and the nested Columns class uses it to
 * create typed column handles. InitializeColumns binds each field by reference to its handle, and
 * SetMaxnumKey fills in the primary key only when none is set.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
	[Serializable()]
	public sealed class autopubschedule : DataObject {
		/// <summary>
		/// Primary key of the row. It starts at 0 on a new instance, and SetMaxnumKey treats 0 as
		/// "no key assigned yet".
		/// </summary>
		private long  _schedordernum;
		/// <summary>
		/// String fields start at Default.ONBASE_DEFAULT_STRING. The constructor does not change
		/// them, so a new instance holds that value in every char column until a setter or the
		/// mapper assigns one.
		/// </summary>
		private String  _schedordername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Long fields have no initializer and so start at 0. Each maps to a DataType.Integer
		/// column in initTableDef.
		/// </summary>
		private long  _autopubordernum;
		private long  _pubfrequency;
		private long  _pubdelay;
		/// <summary>
		/// DateTime fields start at Default.ONBASE_DEFAULT_DATETIME. They map to DateTime columns
		/// and DateTimeColumn handles.
		/// </summary>
		private DateTime  _timeofday = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long  _usernum;
		private long  _numbercopies;
		private long  _envelopenum;
		private long  _institution;
		private DateTime  _lastintervaldate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long  _flags;
		private long  _bulkfileflags;
		private long  _formatnum;
		/// <summary>
		/// Limited to 30 characters by its ColumnDefinition. The setter passes values on without
		/// checking their length, as do all the string setters here.
		/// </summary>
		private String  _ftpserver = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long  _ftpport;
		private String  _ftpusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private String  _ftppassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private String  _ftpfilepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long  _ftpflags;
		private String  _preprocesspath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private String  _preprocparams = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long  _preprocreturn;
		private long  _preprocreturnop;
		private long  _ytdinitialmonth;
		private String  _sitecode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private String  _jobpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long  _defaultdate;
		/// <summary>
		/// Kept as a plain char column of up to 255 characters next to cryptotype. No code in this
		/// class reads either value to transform another field; both are stored and returned as
		/// given.
		/// </summary>
		private String  _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long  _cryptotype;
		/// <summary>
		/// Cache behind TableName. It stays null until the getter first runs.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Every instance returns the same static definition built once by initTableDef. Anything
		/// that alters that object affects all instances at once.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// All properties follow one pattern: the getter returns the backing field, and the setter
		/// hands the field by ref, the new value and the column name to setFieldIfDifferent. The
		/// name string must match the ColumnNames constant and the ColumnDefinition name.
		/// </summary>
		public long schedordernum {
			get
			{
				return _schedordernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _schedordernum, value, "schedordernum");
			}
		}

		/// <summary>
		/// Limited to 100 characters. This is the column covered by the second index,
		/// autopubschedule2.
		/// </summary>
		public string schedordername {
			get
			{
				return _schedordername;
			}
			set
			{
				setFieldIfDifferent<string>(ref _schedordername, value, "schedordername");
			}
		}

		public long autopubordernum {
			get
			{
				return _autopubordernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _autopubordernum, value, "autopubordernum");
			}
		}

		public long pubfrequency {
			get
			{
				return _pubfrequency;
			}
			set
			{
				setFieldIfDifferent<long>(ref _pubfrequency, value, "pubfrequency");
			}
		}

		public long pubdelay {
			get
			{
				return _pubdelay;
			}
			set
			{
				setFieldIfDifferent<long>(ref _pubdelay, value, "pubdelay");
			}
		}

		/// <summary>
		/// Held as a full DateTime, mapped to a DateTime column and a DateTimeColumn handle.
		/// </summary>
		public System.DateTime timeofday {
			get
			{
				return _timeofday;
			}
			set
			{
				setFieldIfDifferent<System.DateTime>(ref _timeofday, value, "timeofday");
			}
		}

		public long usernum {
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _usernum, value, "usernum");
			}
		}

		public long numbercopies {
			get
			{
				return _numbercopies;
			}
			set
			{
				setFieldIfDifferent<long>(ref _numbercopies, value, "numbercopies");
			}
		}

		public long envelopenum {
			get
			{
				return _envelopenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _envelopenum, value, "envelopenum");
			}
		}

		public long institution {
			get
			{
				return _institution;
			}
			set
			{
				setFieldIfDifferent<long>(ref _institution, value, "institution");
			}
		}

		public System.DateTime lastintervaldate {
			get
			{
				return _lastintervaldate;
			}
			set
			{
				setFieldIfDifferent<System.DateTime>(ref _lastintervaldate, value, "lastintervaldate");
			}
		}

		public long flags {
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}

		public long bulkfileflags {
			get
			{
				return _bulkfileflags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _bulkfileflags, value, "bulkfileflags");
			}
		}

		public long formatnum {
			get
			{
				return _formatnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _formatnum, value, "formatnum");
			}
		}

		public string ftpserver {
			get
			{
				return _ftpserver;
			}
			set
			{
				setFieldIfDifferent<string>(ref _ftpserver, value, "ftpserver");
			}
		}

		public long ftpport {
			get
			{
				return _ftpport;
			}
			set
			{
				setFieldIfDifferent<long>(ref _ftpport, value, "ftpport");
			}
		}

		public string ftpusername {
			get
			{
				return _ftpusername;
			}
			set
			{
				setFieldIfDifferent<string>(ref _ftpusername, value, "ftpusername");
			}
		}

		public string ftppassword {
			get
			{
				return _ftppassword;
			}
			set
			{
				setFieldIfDifferent<string>(ref _ftppassword, value, "ftppassword");
			}
		}

		public string ftpfilepath {
			get
			{
				return _ftpfilepath;
			}
			set
			{
				setFieldIfDifferent<string>(ref _ftpfilepath, value, "ftpfilepath");
			}
		}

		public long ftpflags {
			get
			{
				return _ftpflags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _ftpflags, value, "ftpflags");
			}
		}

		public string preprocesspath {
			get
			{
				return _preprocesspath;
			}
			set
			{
				setFieldIfDifferent<string>(ref _preprocesspath, value, "preprocesspath");
			}
		}

		public string preprocparams {
			get
			{
				return _preprocparams;
			}
			set
			{
				setFieldIfDifferent<string>(ref _preprocparams, value, "preprocparams");
			}
		}

		public long preprocreturn {
			get
			{
				return _preprocreturn;
			}
			set
			{
				setFieldIfDifferent<long>(ref _preprocreturn, value, "preprocreturn");
			}
		}

		public long preprocreturnop {
			get
			{
				return _preprocreturnop;
			}
			set
			{
				setFieldIfDifferent<long>(ref _preprocreturnop, value, "preprocreturnop");
			}
		}

		public long ytdinitialmonth {
			get
			{
				return _ytdinitialmonth;
			}
			set
			{
				setFieldIfDifferent<long>(ref _ytdinitialmonth, value, "ytdinitialmonth");
			}
		}

		public string sitecode {
			get
			{
				return _sitecode;
			}
			set
			{
				setFieldIfDifferent<string>(ref _sitecode, value, "sitecode");
			}
		}

		public string jobpassword {
			get
			{
				return _jobpassword;
			}
			set
			{
				setFieldIfDifferent<string>(ref _jobpassword, value, "jobpassword");
			}
		}

		/// <summary>
		/// Despite the name, this is a long mapped to an Integer column, not a DateTime column.
		/// </summary>
		public long defaultdate {
			get
			{
				return _defaultdate;
			}
			set
			{
				setFieldIfDifferent<long>(ref _defaultdate, value, "defaultdate");
			}
		}

		public string initvectordata {
			get
			{
				return _initvectordata;
			}
			set
			{
				setFieldIfDifferent<string>(ref _initvectordata, value, "initvectordata");
			}
		}

		public long cryptotype {
			get
			{
				return _cryptotype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _cryptotype, value, "cryptotype");
			}
		}

		/// <summary>
		/// Assigns nothing beyond the field initializers. schedordernum stays 0 until it is set
		/// directly or SetMaxnumKey generates a key.
		/// </summary>
		public autopubschedule () {
		}

		/// <summary>
		/// Returns the class name. It is the same "autopubschedule" string used as the
		/// TableDefinition name, but taken from the type, so renaming the class changes this value
		/// and not the definition.
		/// </summary>
		public static string TableName
		{
			get {
				// On the first call the name is computed and cached; later calls return the cached
				// string. If two threads both find null, each writes the same value.
				if (_tableName == null) { 
					_tableName = typeof(autopubschedule).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Registers, rather than runs, the field-to-column binding. The base class decides when
		/// the action is invoked.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// The lambda captures this instance, so every MapColumn call in it works on this
			// object's own fields.
			builder.SetMapAction(objectMapper => {
				// Passing the field by ref lets the mapper read or assign the field itself rather
				// than going through the property setter. Each entry pairs a field with the
				// Columns handle of the same name, so a mismatched pair would move data into the
				// wrong field.
				objectMapper.MapColumn(ref _schedordernum, Columns.SCHEDORDERNUM);
				objectMapper.MapColumn(ref _schedordername, Columns.SCHEDORDERNAME);
				objectMapper.MapColumn(ref _autopubordernum, Columns.AUTOPUBORDERNUM);
				objectMapper.MapColumn(ref _pubfrequency, Columns.PUBFREQUENCY);
				objectMapper.MapColumn(ref _pubdelay, Columns.PUBDELAY);
				objectMapper.MapColumn(ref _timeofday, Columns.TIMEOFDAY);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _numbercopies, Columns.NUMBERCOPIES);
				objectMapper.MapColumn(ref _envelopenum, Columns.ENVELOPENUM);
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
				objectMapper.MapColumn(ref _lastintervaldate, Columns.LASTINTERVALDATE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _bulkfileflags, Columns.BULKFILEFLAGS);
				objectMapper.MapColumn(ref _formatnum, Columns.FORMATNUM);
				objectMapper.MapColumn(ref _ftpserver, Columns.FTPSERVER);
				objectMapper.MapColumn(ref _ftpport, Columns.FTPPORT);
				objectMapper.MapColumn(ref _ftpusername, Columns.FTPUSERNAME);
				objectMapper.MapColumn(ref _ftppassword, Columns.FTPPASSWORD);
				objectMapper.MapColumn(ref _ftpfilepath, Columns.FTPFILEPATH);
				objectMapper.MapColumn(ref _ftpflags, Columns.FTPFLAGS);
				objectMapper.MapColumn(ref _preprocesspath, Columns.PREPROCESSPATH);
				objectMapper.MapColumn(ref _preprocparams, Columns.PREPROCPARAMS);
				objectMapper.MapColumn(ref _preprocreturn, Columns.PREPROCRETURN);
				objectMapper.MapColumn(ref _preprocreturnop, Columns.PREPROCRETURNOP);
				objectMapper.MapColumn(ref _ytdinitialmonth, Columns.YTDINITIALMONTH);
				objectMapper.MapColumn(ref _sitecode, Columns.SITECODE);
				objectMapper.MapColumn(ref _jobpassword, Columns.JOBPASSWORD);
				objectMapper.MapColumn(ref _defaultdate, Columns.DEFAULTDATE);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
				objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
			});
		}
		/// <summary>
		/// Assigns a primary key for the given data source when the row has none. Rows that already
		/// hold a key are left untouched.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// Only a zero key is replaced. For example, a new instance with schedordernum 0 gets a
			// generated key, while one already holding 42 keeps 42. Once a nonzero key is stored,
			// further calls do nothing.
			if (this.schedordernum == 0) {
				// The key comes from KeyGenerator.GenerateLegacyKey for this data source and
				// LegacyKeys.AutoPubSchedule. It is written through the property, so it goes
				// through setFieldIfDifferent like any other change.
				this.schedordernum = KeyGenerator.GenerateLegacyKey (dataSourceName, LegacyKeys.AutoPubSchedule);
			}
		}
		public override bool UseNonStandardKeyGeneration { get {return false; }}


		/// <summary>
		/// Runs initTableDef once when the type is initialized. Because Columns reads _tableDef,
		/// touching any Columns handle first completes this class's static initialization, so the
		/// handles never see a missing definition.
		/// </summary>
		[NonSerialized()]
		static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Builds the schema: thirty columns, two single-column indexes and the table itself. The
		/// Property values name the private fields, so renaming a field requires changing its
		/// string here as well.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// Array order matters, because the indexes below pick columns by position. Only
			// schedordernum is primary and only it has a nonzero MaxNumKey. No column is an
			// identity column, so keys come from SetMaxnumKey rather than from the database.
			ColumnDefinition[] columns = new ColumnDefinition[] { 
				new ColumnDefinition("schedordernum", DataType.Integer) { Property = "_schedordernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 115}, 
				new ColumnDefinition("schedordername", DataType.Char, 100) { Property = "_schedordername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("autopubordernum", DataType.Integer) { Property = "_autopubordernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("pubfrequency", DataType.Integer) { Property = "_pubfrequency", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("pubdelay", DataType.Integer) { Property = "_pubdelay", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("timeofday", DataType.DateTime) { Property = "_timeofday", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("numbercopies", DataType.Integer) { Property = "_numbercopies", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("envelopenum", DataType.Integer) { Property = "_envelopenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("institution", DataType.Integer) { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("lastintervaldate", DataType.DateTime) { Property = "_lastintervaldate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("bulkfileflags", DataType.Integer) { Property = "_bulkfileflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("formatnum", DataType.Integer) { Property = "_formatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("ftpserver", DataType.Char, 30) { Property = "_ftpserver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("ftpport", DataType.Integer) { Property = "_ftpport", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("ftpusername", DataType.Char, 30) { Property = "_ftpusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("ftppassword", DataType.Char, 255) { Property = "_ftppassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("ftpfilepath", DataType.Char, 255) { Property = "_ftpfilepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("ftpflags", DataType.Integer) { Property = "_ftpflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("preprocesspath", DataType.Char, 255) { Property = "_preprocesspath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("preprocparams", DataType.Char, 128) { Property = "_preprocparams", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("preprocreturn", DataType.Integer) { Property = "_preprocreturn", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("preprocreturnop", DataType.Integer) { Property = "_preprocreturnop", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("ytdinitialmonth", DataType.Integer) { Property = "_ytdinitialmonth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("sitecode", DataType.Char, 10) { Property = "_sitecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("jobpassword", DataType.Char, 255) { Property = "_jobpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("defaultdate", DataType.Integer) { Property = "_defaultdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("initvectordata", DataType.Char, 255) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
				new ColumnDefinition("cryptotype", DataType.Integer) { Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};
			// autopubschedule1 covers columns[0] (schedordernum) and autopubschedule2 covers
			// columns[1] (schedordername). Inserting a column at the front of the array would
			// shift both indexes onto different columns.
			IndexDefinition[] indexes = {
				new IndexDefinition("autopubschedule1", new [] { columns[0] }, DbSpace.Tables), 
				new IndexDefinition("autopubschedule2", new [] { columns[1] }, DbSpace.Tables)
			};
			// The table lives in the tables space under the schema owner "dranerel"; the index
			// definitions above are placed in the same space.
			return new TableDefinition("autopubschedule", columns, indexes, DbSpace.Tables, typeof(autopubschedule), schemaName: "dranerel");
		}

		/// <summary>
		/// Typed handles, one per column, each created from its ColumnNames constant and the shared
		/// _tableDef. InitializeColumns pairs them with the fields.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// The handle type follows the field type: IntegerColumn for long fields, CharColumn
			/// for string fields and DateTimeColumn for DateTime fields.
			/// </summary>
			public readonly static IntegerColumn SCHEDORDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDORDERNUM, _tableDef);
			public readonly static CharColumn SCHEDORDERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SCHEDORDERNAME, _tableDef);
			public readonly static IntegerColumn AUTOPUBORDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AUTOPUBORDERNUM, _tableDef);
			public readonly static IntegerColumn PUBFREQUENCY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PUBFREQUENCY, _tableDef);
			public readonly static IntegerColumn PUBDELAY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PUBDELAY, _tableDef);
			public readonly static DateTimeColumn TIMEOFDAY = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.TIMEOFDAY, _tableDef);
			public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public readonly static IntegerColumn NUMBERCOPIES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMBERCOPIES, _tableDef);
			public readonly static IntegerColumn ENVELOPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ENVELOPENUM, _tableDef);
			public readonly static IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
			public readonly static DateTimeColumn LASTINTERVALDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTINTERVALDATE, _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public readonly static IntegerColumn BULKFILEFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BULKFILEFLAGS, _tableDef);
			public readonly static IntegerColumn FORMATNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FORMATNUM, _tableDef);
			public readonly static CharColumn FTPSERVER = DatabaseColumn.Create<CharColumn>(ColumnNames.FTPSERVER, _tableDef);
			public readonly static IntegerColumn FTPPORT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FTPPORT, _tableDef);
			public readonly static CharColumn FTPUSERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.FTPUSERNAME, _tableDef);
			public readonly static CharColumn FTPPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.FTPPASSWORD, _tableDef);
			public readonly static CharColumn FTPFILEPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.FTPFILEPATH, _tableDef);
			public readonly static IntegerColumn FTPFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FTPFLAGS, _tableDef);
			public readonly static CharColumn PREPROCESSPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.PREPROCESSPATH, _tableDef);
			public readonly static CharColumn PREPROCPARAMS = DatabaseColumn.Create<CharColumn>(ColumnNames.PREPROCPARAMS, _tableDef);
			public readonly static IntegerColumn PREPROCRETURN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PREPROCRETURN, _tableDef);
			public readonly static IntegerColumn PREPROCRETURNOP = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PREPROCRETURNOP, _tableDef);
			public readonly static IntegerColumn YTDINITIALMONTH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.YTDINITIALMONTH, _tableDef);
			public readonly static CharColumn SITECODE = DatabaseColumn.Create<CharColumn>(ColumnNames.SITECODE, _tableDef);
			public readonly static CharColumn JOBPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.JOBPASSWORD, _tableDef);
			public readonly static IntegerColumn DEFAULTDATE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFAULTDATE, _tableDef);
			public readonly static CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);
			public readonly static IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE, _tableDef);
			
			/// <summary>
			/// Must stay after the individual handles, because static initializers run in textual
			/// order; declared earlier, the array would hold nulls. Its order matches the
			/// ColumnDefinition array and the map action.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCHEDORDERNUM, SCHEDORDERNAME, AUTOPUBORDERNUM, PUBFREQUENCY, PUBDELAY, TIMEOFDAY, USERNUM, NUMBERCOPIES, ENVELOPENUM, INSTITUTION, LASTINTERVALDATE, FLAGS, BULKFILEFLAGS, FORMATNUM, FTPSERVER, FTPPORT, FTPUSERNAME, FTPPASSWORD, FTPFILEPATH, FTPFLAGS, PREPROCESSPATH, PREPROCPARAMS, PREPROCRETURN, PREPROCRETURNOP, YTDINITIALMONTH, SITECODE, JOBPASSWORD, DEFAULTDATE, INITVECTORDATA, CRYPTOTYPE });
		}

		/// <summary>
		/// Compile-time names identical to the literals in the ColumnDefinitions and property
		/// setters. Changing a constant here does not update those literals, so the three places
		/// must change together.
		/// </summary>
		public static class ColumnNames {
            public const string SCHEDORDERNUM = "schedordernum";
            public const string SCHEDORDERNAME = "schedordername";
            public const string AUTOPUBORDERNUM = "autopubordernum";
            public const string PUBFREQUENCY = "pubfrequency";
            public const string PUBDELAY = "pubdelay";
            public const string TIMEOFDAY = "timeofday";
            public const string USERNUM = "usernum";
            public const string NUMBERCOPIES = "numbercopies";
            public const string ENVELOPENUM = "envelopenum";
            public const string INSTITUTION = "institution";
            public const string LASTINTERVALDATE = "lastintervaldate";
            public const string FLAGS = "flags";
            public const string BULKFILEFLAGS = "bulkfileflags";
            public const string FORMATNUM = "formatnum";
            public const string FTPSERVER = "ftpserver";
            public const string FTPPORT = "ftpport";
            public const string FTPUSERNAME = "ftpusername";
            public const string FTPPASSWORD = "ftppassword";
            public const string FTPFILEPATH = "ftpfilepath";
            public const string FTPFLAGS = "ftpflags";
            public const string PREPROCESSPATH = "preprocesspath";
            public const string PREPROCPARAMS = "preprocparams";
            public const string PREPROCRETURN = "preprocreturn";
            public const string PREPROCRETURNOP = "preprocreturnop";
            public const string YTDINITIALMONTH = "ytdinitialmonth";
            public const string SITECODE = "sitecode";
            public const string JOBPASSWORD = "jobpassword";
            public const string DEFAULTDATE = "defaultdate";
            public const string INITVECTORDATA = "initvectordata";
            public const string CRYPTOTYPE = "cryptotype";
		}

	}
}
