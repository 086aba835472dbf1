using Meldanix.Data;
using System;

namespace FenteLor
{
	/// <summary>
	/// This class represents the atstep table.
	/// </summary>
	[Serializable]
	public sealed class atstep : DataObject
	{
		// Non-serialized due to unsupported/uncommon fieldtype of Schema in .Net standard
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the table definition behind this object.
		/// </summary>
		/// <returns>The table definition behind this object.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Static properties that return the Column objects for this table.
		/// This is better then having a 2D array holding the name and a 
		/// seperate 2D array holding the type becauase then you are not assuming
		/// that the two will be in sync.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each name passed here must equal a name in initTableDef, because the column is
			/// looked up in the same _tableDef. Reading _tableDef here runs the outer class's
			/// static initialiser first, so these fields never see a null definition.
			/// </summary>
			public static readonly IntegerColumn ATSTEPNUM = DatabaseColumn.Create<IntegerColumn>("atstepnum", _tableDef);
			public static readonly IntegerColumn ATPROGRAMNUM = DatabaseColumn.Create<IntegerColumn>("atprogramnum", _tableDef);
			public static readonly IntegerColumn ATSTEPGROUPNUM = DatabaseColumn.Create<IntegerColumn>("atstepgroupnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			public static readonly IntegerColumn STEPTYPE = DatabaseColumn.Create<IntegerColumn>("steptype", _tableDef);
			public static readonly IntegerColumn AUTOFOLDER = DatabaseColumn.Create<IntegerColumn>("autofolder", _tableDef);
			public static readonly IntegerColumn DATEOPTIONS = DatabaseColumn.Create<IntegerColumn>("dateoptions", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>("processnum", _tableDef);
			public static readonly IntegerColumn TESTONLY = DatabaseColumn.Create<IntegerColumn>("testonly", _tableDef);
			public static readonly IntegerColumn LANGUAGENUM = DatabaseColumn.Create<IntegerColumn>("languagenum", _tableDef);
			public static readonly IntegerColumn ALLITEMSFLAGS = DatabaseColumn.Create<IntegerColumn>("allitemsflags", _tableDef);
			public static readonly IntegerColumn FILEOPTION = DatabaseColumn.Create<IntegerColumn>("fileoption", _tableDef);
			public static readonly IntegerColumn ERROROPTION = DatabaseColumn.Create<IntegerColumn>("erroroption", _tableDef);
			public static readonly IntegerColumn PROMPTOPTION = DatabaseColumn.Create<IntegerColumn>("promptoption", _tableDef);
			public static readonly IntegerColumn RESPONSE1 = DatabaseColumn.Create<IntegerColumn>("response1", _tableDef);
			public static readonly IntegerColumn RESPONSE2 = DatabaseColumn.Create<IntegerColumn>("response2", _tableDef);
			public static readonly IntegerColumn RESPONSE3 = DatabaseColumn.Create<IntegerColumn>("response3", _tableDef);
			public static readonly IntegerColumn BRANCH1 = DatabaseColumn.Create<IntegerColumn>("branch1", _tableDef);
			public static readonly IntegerColumn BRANCH2 = DatabaseColumn.Create<IntegerColumn>("branch2", _tableDef);
			public static readonly IntegerColumn BRANCH3 = DatabaseColumn.Create<IntegerColumn>("branch3", _tableDef);
			public static readonly IntegerColumn STEPNOTILIST = DatabaseColumn.Create<IntegerColumn>("stepnotilist", _tableDef);
			public static readonly IntegerColumn FILENOTILIST = DatabaseColumn.Create<IntegerColumn>("filenotilist", _tableDef);
			public static readonly IntegerColumn ERRORNOTILIST = DatabaseColumn.Create<IntegerColumn>("errornotilist", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn BATCHSOURCETYPE = DatabaseColumn.Create<IntegerColumn>("batchsourcetype", _tableDef);
			public static readonly IntegerColumn BATCHSOURCE = DatabaseColumn.Create<IntegerColumn>("batchsource", _tableDef);
			public static readonly IntegerColumn STATEMENTNUM = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
			public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>("pqueuenum", _tableDef);
			public static readonly IntegerColumn STATEMENTFLAGS = DatabaseColumn.Create<IntegerColumn>("statementflags", _tableDef);
			public static readonly IntegerColumn DISTPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("distprocessnum", _tableDef);
			public static readonly IntegerColumn DISTPRINTQUEUE = DatabaseColumn.Create<IntegerColumn>("distprintqueue", _tableDef);
			public static readonly CharColumn USERPROMPT = DatabaseColumn.Create<CharColumn>("userprompt", _tableDef);
			public static readonly CharColumn ALTERNATEPATH = DatabaseColumn.Create<CharColumn>("alternatepath", _tableDef);
			public static readonly CharColumn ALTERNATEFILENAME = DatabaseColumn.Create<CharColumn>("alternatefilename", _tableDef);
			public static readonly CharColumn DESTPATH = DatabaseColumn.Create<CharColumn>("destpath", _tableDef);
			public static readonly DateTimeColumn PARSEDATE = DatabaseColumn.Create<DateTimeColumn>("parsedate", _tableDef);
			public static readonly DateTimeColumn TODATE = DatabaseColumn.Create<DateTimeColumn>("todate", _tableDef);
			public static readonly DateTimeColumn STARTTIME = DatabaseColumn.Create<DateTimeColumn>("starttime", _tableDef);
			public static readonly IntegerColumn STARTNOTILIST = DatabaseColumn.Create<IntegerColumn>("startnotilist", _tableDef);
			public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);
			public static readonly IntegerColumn EXPORTMGRNUM = DatabaseColumn.Create<IntegerColumn>("exportmgrnum", _tableDef);
			/// <summary>
			/// All lists every column in the same order as the definitions in initTableDef. Add any
			/// new column here as well as in Columns, ColumnNames, the field list,
			/// InitializeColumns and initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(ATSTEPNUM, ATPROGRAMNUM, ATSTEPGROUPNUM,
				SEQNUM, INSTITUTION, STEPTYPE, AUTOFOLDER, DATEOPTIONS, DISKGROUPNUM, PROCESSNUM, TESTONLY,
				LANGUAGENUM, ALLITEMSFLAGS, FILEOPTION, ERROROPTION, PROMPTOPTION, RESPONSE1, RESPONSE2,
				RESPONSE3, BRANCH1, BRANCH2, BRANCH3, STEPNOTILIST, FILENOTILIST, ERRORNOTILIST, FLAGS,
				BATCHSOURCETYPE, BATCHSOURCE, STATEMENTNUM, PQUEUENUM, STATEMENTFLAGS, DISTPROCESSNUM,
				DISTPRINTQUEUE, USERPROMPT, ALTERNATEPATH, ALTERNATEFILENAME, DESTPATH, PARSEDATE, TODATE,
				STARTTIME, STARTNOTILIST, PRINTFORMATNUM, EXPORTMGRNUM);
		}

		/// <summary>
		/// Static properties that return the table name and column names 
		/// for this table.  This is better then having a 2D array holding
		/// the name and a seperate 2D array holding the type becauase then
		/// you are not assuming that the two will be in sync.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These constants are the keys the property setters pass for change tracking. Each
			/// must stay identical to the matching name in Columns and in initTableDef, or a change
			/// is recorded against a column that does not exist.
			/// </summary>
			public const string ATSTEPNUM = "atstepnum";
			public const string ATPROGRAMNUM = "atprogramnum";
			public const string ATSTEPGROUPNUM = "atstepgroupnum";
			public const string SEQNUM = "seqnum";
			public const string INSTITUTION = "institution";
			public const string STEPTYPE = "steptype";
			public const string AUTOFOLDER = "autofolder";
			public const string DATEOPTIONS = "dateoptions";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string PROCESSNUM = "processnum";
			public const string TESTONLY = "testonly";
			public const string LANGUAGENUM = "languagenum";
			public const string ALLITEMSFLAGS = "allitemsflags";
			public const string FILEOPTION = "fileoption";
			public const string ERROROPTION = "erroroption";
			public const string PROMPTOPTION = "promptoption";
			public const string RESPONSE1 = "response1";
			public const string RESPONSE2 = "response2";
			public const string RESPONSE3 = "response3";
			public const string BRANCH1 = "branch1";
			public const string BRANCH2 = "branch2";
			public const string BRANCH3 = "branch3";
			public const string STEPNOTILIST = "stepnotilist";
			public const string FILENOTILIST = "filenotilist";
			public const string ERRORNOTILIST = "errornotilist";
			public const string FLAGS = "flags";
			public const string BATCHSOURCETYPE = "batchsourcetype";
			public const string BATCHSOURCE = "batchsource";
			public const string STATEMENTNUM = "statementnum";
			public const string PQUEUENUM = "pqueuenum";
			public const string STATEMENTFLAGS = "statementflags";
			public const string DISTPROCESSNUM = "distprocessnum";
			public const string DISTPRINTQUEUE = "distprintqueue";
			public const string USERPROMPT = "userprompt";
			public const string ALTERNATEPATH = "alternatepath";
			public const string ALTERNATEFILENAME = "alternatefilename";
			public const string DESTPATH = "destpath";
			public const string PARSEDATE = "parsedate";
			public const string TODATE = "todate";
			public const string STARTTIME = "starttime";
			public const string STARTNOTILIST = "startnotilist";
			public const string PRINTFORMATNUM = "printformatnum";
			public const string EXPORTMGRNUM = "exportmgrnum";
		}

		/// <summary>
		/// The long fields start at 0. For _atstepnum, 0 means "no key yet", which is what
		/// SetMaxnumKey tests before drawing a new key.
		/// </summary>
		private long _atstepnum;
		private long _atprogramnum;
		private long _atstepgroupnum;
		private long _seqnum;
		private long _institution;
		private long _steptype;
		private long _autofolder;
		private long _dateoptions;
		private long _diskgroupnum;
		private long _processnum;
		private long _testonly;
		private long _languagenum;
		private long _allitemsflags;
		private long _fileoption;
		private long _erroroption;
		private long _promptoption;
		private long _response1;
		private long _response2;
		private long _response3;
		private long _branch1;
		private long _branch2;
		private long _branch3;
		private long _stepnotilist;
		private long _filenotilist;
		private long _errornotilist;
		private long _flags;
		private long _batchsourcetype;
		private long _batchsource;
		private long _statementnum;
		private long _pqueuenum;
		private long _statementflags;
		private long _distprocessnum;
		private long _distprintqueue;
		/// <summary>
		/// Text and date fields start from the shared defaults rather than null or
		/// DateTime.MinValue, so an unset field is written as the system's default value.
		/// </summary>
		private string _userprompt = Common.Default.ONBASE_DEFAULT_STRING;
		private string _alternatepath = Common.Default.ONBASE_DEFAULT_STRING;
		private string _alternatefilename = Common.Default.ONBASE_DEFAULT_STRING;
		private string _destpath = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _parsedate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _todate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _starttime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _startnotilist;
		private long _printformatnum;
		private long _exportmgrnum;

		public atstep() { }

		/// <summary>
		/// Public property to access the atstepnum value.
		/// </summary>
		public long atstepnum
		{
			get { return _atstepnum; }
			// Every setter goes through setFieldIfDifferent with its column name, so the new value
			// is tracked for that column. Writing to the backing field directly would skip this.
			set { setFieldIfDifferent(ref _atstepnum, value, ColumnNames.ATSTEPNUM); }
		}

		/// <summary>
		/// Public property to access the atprogramnum value.
		/// </summary>
		public long atprogramnum
		{
			get { return _atprogramnum; }
			set { setFieldIfDifferent(ref _atprogramnum, value, ColumnNames.ATPROGRAMNUM); }
		}

		/// <summary>
		/// Public property to access the atstepgroupnum value.
		/// </summary>
		public long atstepgroupnum
		{
			get { return _atstepgroupnum; }
			set { setFieldIfDifferent(ref _atstepgroupnum, value, ColumnNames.ATSTEPGROUPNUM); }
		}

		/// <summary>
		/// Public property to access the seqnum value.
		/// </summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
		}

		/// <summary>
		/// Public property to access the institution value.
		/// </summary>
		public long institution
		{
			get { return _institution; }
			set { setFieldIfDifferent(ref _institution, value, ColumnNames.INSTITUTION); }
		}

		/// <summary>
		/// Public property to access the steptype value.
		/// </summary>
		public long steptype
		{
			get { return _steptype; }
			set { setFieldIfDifferent(ref _steptype, value, ColumnNames.STEPTYPE); }
		}

		/// <summary>
		/// Public property to access the autofolder value.
		/// </summary>
		public long autofolder
		{
			get { return _autofolder; }
			set { setFieldIfDifferent(ref _autofolder, value, ColumnNames.AUTOFOLDER); }
		}

		/// <summary>
		/// Public property to access the dateoptions value.
		/// </summary>
		public long dateoptions
		{
			get { return _dateoptions; }
			set { setFieldIfDifferent(ref _dateoptions, value, ColumnNames.DATEOPTIONS); }
		}

		/// <summary>
		/// Public property to access the diskgroupnum value.
		/// </summary>
		public long diskgroupnum
		{
			get { return _diskgroupnum; }
			set { setFieldIfDifferent(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM); }
		}

		/// <summary>
		/// Public property to access the processnum value.
		/// </summary>
		public long processnum
		{
			get { return _processnum; }
			set { setFieldIfDifferent(ref _processnum, value, ColumnNames.PROCESSNUM); }
		}

		/// <summary>
		/// Public property to access the testonly value.
		/// </summary>
		public long testonly
		{
			get { return _testonly; }
			set { setFieldIfDifferent(ref _testonly, value, ColumnNames.TESTONLY); }
		}

		/// <summary>
		/// Public property to access the languagenum value.
		/// </summary>
		public long languagenum
		{
			get { return _languagenum; }
			set { setFieldIfDifferent(ref _languagenum, value, ColumnNames.LANGUAGENUM); }
		}

		/// <summary>
		/// Public property to access the allitemsflags value.
		/// </summary>
		public long allitemsflags
		{
			get { return _allitemsflags; }
			set { setFieldIfDifferent(ref _allitemsflags, value, ColumnNames.ALLITEMSFLAGS); }
		}

		/// <summary>
		/// Public property to access the fileoption value.
		/// </summary>
		public long fileoption
		{
			get { return _fileoption; }
			set { setFieldIfDifferent(ref _fileoption, value, ColumnNames.FILEOPTION); }
		}

		/// <summary>
		/// Public property to access the erroroption value.
		/// </summary>
		public long erroroption
		{
			get { return _erroroption; }
			set { setFieldIfDifferent(ref _erroroption, value, ColumnNames.ERROROPTION); }
		}

		/// <summary>
		/// Public property to access the promptoption value.
		/// </summary>
		public long promptoption
		{
			get { return _promptoption; }
			set { setFieldIfDifferent(ref _promptoption, value, ColumnNames.PROMPTOPTION); }
		}

		/// <summary>
		/// Public property to access the response1 value.
		/// </summary>
		public long response1
		{
			get { return _response1; }
			set { setFieldIfDifferent(ref _response1, value, ColumnNames.RESPONSE1); }
		}

		/// <summary>
		/// Public property to access the response2 value.
		/// </summary>
		public long response2
		{
			get { return _response2; }
			set { setFieldIfDifferent(ref _response2, value, ColumnNames.RESPONSE2); }
		}

		/// <summary>
		/// Public property to access the response3 value.
		/// </summary>
		public long response3
		{
			get { return _response3; }
			set { setFieldIfDifferent(ref _response3, value, ColumnNames.RESPONSE3); }
		}

		/// <summary>
		/// Public property to access the branch1 value.
		/// </summary>
		public long branch1
		{
			get { return _branch1; }
			set { setFieldIfDifferent(ref _branch1, value, ColumnNames.BRANCH1); }
		}

		/// <summary>
		/// Public property to access the branch2 value.
		/// </summary>
		public long branch2
		{
			get { return _branch2; }
			set { setFieldIfDifferent(ref _branch2, value, ColumnNames.BRANCH2); }
		}

		/// <summary>
		/// Public property to access the branch3 value.
		/// </summary>
		public long branch3
		{
			get { return _branch3; }
			set { setFieldIfDifferent(ref _branch3, value, ColumnNames.BRANCH3); }
		}

		/// <summary>
		/// Public property to access the stepnotilist value.
		/// </summary>
		public long stepnotilist
		{
			get { return _stepnotilist; }
			set { setFieldIfDifferent(ref _stepnotilist, value, ColumnNames.STEPNOTILIST); }
		}

		/// <summary>
		/// Public property to access the filenotilist value.
		/// </summary>
		public long filenotilist
		{
			get { return _filenotilist; }
			set { setFieldIfDifferent(ref _filenotilist, value, ColumnNames.FILENOTILIST); }
		}

		/// <summary>
		/// Public property to access the errornotilist value.
		/// </summary>
		public long errornotilist
		{
			get { return _errornotilist; }
			set { setFieldIfDifferent(ref _errornotilist, value, ColumnNames.ERRORNOTILIST); }
		}

		/// <summary>
		/// Public property to access the flags value.
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}

		/// <summary>
		/// Public property to access the batchsourcetype value.
		/// </summary>
		public long batchsourcetype
		{
			get { return _batchsourcetype; }
			set { setFieldIfDifferent(ref _batchsourcetype, value, ColumnNames.BATCHSOURCETYPE); }
		}

		/// <summary>
		/// Public property to access the batchsource value.
		/// </summary>
		public long batchsource
		{
			get { return _batchsource; }
			set { setFieldIfDifferent(ref _batchsource, value, ColumnNames.BATCHSOURCE); }
		}

		/// <summary>
		/// Public property to access the statementnum value.
		/// </summary>
		public long statementnum
		{
			get { return _statementnum; }
			set { setFieldIfDifferent(ref _statementnum, value, ColumnNames.STATEMENTNUM); }
		}

		/// <summary>
		/// Public property to access the pqueuenum value.
		/// </summary>
		public long pqueuenum
		{
			get { return _pqueuenum; }
			set { setFieldIfDifferent(ref _pqueuenum, value, ColumnNames.PQUEUENUM); }
		}

		/// <summary>
		/// Public property to access the statementflags value.
		/// </summary>
		public long statementflags
		{
			get { return _statementflags; }
			set { setFieldIfDifferent(ref _statementflags, value, ColumnNames.STATEMENTFLAGS); }
		}

		/// <summary>
		/// Public property to access the distprocessnum value.
		/// </summary>
		public long distprocessnum
		{
			get { return _distprocessnum; }
			set { setFieldIfDifferent(ref _distprocessnum, value, ColumnNames.DISTPROCESSNUM); }
		}

		/// <summary>
		/// Public property to access the distprintqueue value.
		/// </summary>
		public long distprintqueue
		{
			get { return _distprintqueue; }
			set { setFieldIfDifferent(ref _distprintqueue, value, ColumnNames.DISTPRINTQUEUE); }
		}

		/// <summary>
		/// Public property to access the userprompt value.
		/// </summary>
		public string userprompt
		{
			get { return _userprompt; }
			set { setFieldIfDifferent(ref _userprompt, value, ColumnNames.USERPROMPT); }
		}

		/// <summary>
		/// Public property to access the alternatepath value.
		/// </summary>
		public string alternatepath
		{
			get { return _alternatepath; }
			set { setFieldIfDifferent(ref _alternatepath, value, ColumnNames.ALTERNATEPATH); }
		}

		/// <summary>
		/// Public property to access the alternatefilename value.
		/// </summary>
		public string alternatefilename
		{
			get { return _alternatefilename; }
			set { setFieldIfDifferent(ref _alternatefilename, value, ColumnNames.ALTERNATEFILENAME); }
		}

		/// <summary>
		/// Public property to access the destpath value.
		/// </summary>
		public string destpath
		{
			get { return _destpath; }
			set { setFieldIfDifferent(ref _destpath, value, ColumnNames.DESTPATH); }
		}

		/// <summary>
		/// Public property to access the parsedate value.
		/// </summary>
		public DateTime parsedate
		{
			get { return _parsedate; }
			set { setFieldIfDifferent(ref _parsedate, value, ColumnNames.PARSEDATE); }
		}

		/// <summary>
		/// Public property to access the todate value.
		/// </summary>
		public DateTime todate
		{
			get { return _todate; }
			set { setFieldIfDifferent(ref _todate, value, ColumnNames.TODATE); }
		}

		/// <summary>
		/// Public property to access the starttime value.
		/// </summary>
		public DateTime starttime
		{
			get { return _starttime; }
			set { setFieldIfDifferent(ref _starttime, value, ColumnNames.STARTTIME); }
		}

		/// <summary>
		/// Public property to access the startnotilist value.
		/// </summary>
		public long startnotilist
		{
			get { return _startnotilist; }
			set { setFieldIfDifferent(ref _startnotilist, value, ColumnNames.STARTNOTILIST); }
		}

		/// <summary>
		/// Public property to access the printformatnum value.
		/// </summary>
		public long printformatnum
		{
			get { return _printformatnum; }
			set { setFieldIfDifferent(ref _printformatnum, value, ColumnNames.PRINTFORMATNUM); }
		}

		/// <summary>
		/// Public property to access the exportmgrnum value.
		/// </summary>
		public long exportmgrnum
		{
			get { return _exportmgrnum; }
			set { setFieldIfDifferent(ref _exportmgrnum, value, ColumnNames.EXPORTMGRNUM); }
		}


		private static string _tableName;

		/// <summary>
		/// The name of the table in the database.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The class name doubles as the table name, so renaming the class changes
					// TableName. It must stay equal to the name given in initTableDef ("atstep").
					// If two threads fill the cache at once, both store the same string.
					_tableName = typeof(atstep).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// This method must be overridden in classes that extend DataObject.  It
		/// sets up the objects mapping between the local fields and the columns
		/// in the database.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is bound by reference to its column. A column with no MapColumn line here
			// is not read into or written from this object.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _atstepnum, Columns.ATSTEPNUM);
				objectMapper.MapColumn(ref _atprogramnum, Columns.ATPROGRAMNUM);
				objectMapper.MapColumn(ref _atstepgroupnum, Columns.ATSTEPGROUPNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
				objectMapper.MapColumn(ref _steptype, Columns.STEPTYPE);
				objectMapper.MapColumn(ref _autofolder, Columns.AUTOFOLDER);
				objectMapper.MapColumn(ref _dateoptions, Columns.DATEOPTIONS);
				objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
				objectMapper.MapColumn(ref _processnum, Columns.PROCESSNUM);
				objectMapper.MapColumn(ref _testonly, Columns.TESTONLY);
				objectMapper.MapColumn(ref _languagenum, Columns.LANGUAGENUM);
				objectMapper.MapColumn(ref _allitemsflags, Columns.ALLITEMSFLAGS);
				objectMapper.MapColumn(ref _fileoption, Columns.FILEOPTION);
				objectMapper.MapColumn(ref _erroroption, Columns.ERROROPTION);
				objectMapper.MapColumn(ref _promptoption, Columns.PROMPTOPTION);
				objectMapper.MapColumn(ref _response1, Columns.RESPONSE1);
				objectMapper.MapColumn(ref _response2, Columns.RESPONSE2);
				objectMapper.MapColumn(ref _response3, Columns.RESPONSE3);
				objectMapper.MapColumn(ref _branch1, Columns.BRANCH1);
				objectMapper.MapColumn(ref _branch2, Columns.BRANCH2);
				objectMapper.MapColumn(ref _branch3, Columns.BRANCH3);
				objectMapper.MapColumn(ref _stepnotilist, Columns.STEPNOTILIST);
				objectMapper.MapColumn(ref _filenotilist, Columns.FILENOTILIST);
				objectMapper.MapColumn(ref _errornotilist, Columns.ERRORNOTILIST);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _batchsourcetype, Columns.BATCHSOURCETYPE);
				objectMapper.MapColumn(ref _batchsource, Columns.BATCHSOURCE);
				objectMapper.MapColumn(ref _statementnum, Columns.STATEMENTNUM);
				objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
				objectMapper.MapColumn(ref _statementflags, Columns.STATEMENTFLAGS);
				objectMapper.MapColumn(ref _distprocessnum, Columns.DISTPROCESSNUM);
				objectMapper.MapColumn(ref _distprintqueue, Columns.DISTPRINTQUEUE);
				objectMapper.MapColumn(ref _userprompt, Columns.USERPROMPT);
				objectMapper.MapColumn(ref _alternatepath, Columns.ALTERNATEPATH);
				objectMapper.MapColumn(ref _alternatefilename, Columns.ALTERNATEFILENAME);
				objectMapper.MapColumn(ref _destpath, Columns.DESTPATH);
				objectMapper.MapColumn(ref _parsedate, Columns.PARSEDATE);
				objectMapper.MapColumn(ref _todate, Columns.TODATE);
				objectMapper.MapColumn(ref _starttime, Columns.STARTTIME);
				objectMapper.MapColumn(ref _startnotilist, Columns.STARTNOTILIST);
				objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);
				objectMapper.MapColumn(ref _exportmgrnum, Columns.EXPORTMGRNUM);
			});
		}

		/// <summary>
		/// This method must be overridden by all those data objects using NatveMode's MaxNumKeys
		/// as a database-independent key generation method.
		/// It sets all the primary keys using the database's record tabke.
		/// An easy way to determine whether this method should be used
		/// is the keys' MaxNumKey attribute is not null.
		/// </summary>
		/// <param name="dataSourceName"></param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key is drawn only while atstepnum is still 0, so a loaded row or a caller-chosen
			// key keeps its value. Calling this twice on one object draws only one key.
			if (atstepnum == 0)
			{
				// The key goes through the property rather than the field, so the new primary key
				// is tracked as a change and gets saved. The key series is LegacyKeys.ATStepNum,
				// which lines up with MaxNumKey on the atstepnum column in initTableDef.
				atstepnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ATStepNum);
			}
		}

		/// <summary>
		/// Set this property to true if you want to use your own key generation method.
		/// If you're using SetMaxnumKey to set keys using the database's record table, you
		/// should override this method to return false.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Returning false keeps the standard key path, in which SetMaxnumKey supplies the
				// primary key from the record table.
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// Every Property string must be the exact name of the backing field, and every column
			// name must match Columns and ColumnNames. Only atstepnum is primary, and only it has
			// a nonzero MaxNumKey, which ties it to the legacy key generator. The Char sizes bound
			// the text that fits: 250 for userprompt and destpath, 255 for alternatepath and 61
			// for alternatefilename.
			ColumnDefinition[] cols = new ColumnDefinition[]{ 
			new ColumnDefinition("atstepnum", DataType.Integer) { Property = "_atstepnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 345 },
			new ColumnDefinition("atprogramnum", DataType.Integer) { Property = "_atprogramnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("atstepgroupnum", DataType.Integer) { Property = "_atstepgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("institution", DataType.Integer) { Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("steptype", DataType.Integer) { Property = "_steptype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("autofolder", DataType.Integer) { Property = "_autofolder", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("dateoptions", DataType.Integer) { Property = "_dateoptions", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("diskgroupnum", DataType.Integer) { Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("processnum", DataType.Integer) { Property = "_processnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("testonly", DataType.Integer) { Property = "_testonly", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("languagenum", DataType.Integer) { Property = "_languagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("allitemsflags", DataType.Integer) { Property = "_allitemsflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("fileoption", DataType.Integer) { Property = "_fileoption", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("erroroption", DataType.Integer) { Property = "_erroroption", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("promptoption", DataType.Integer) { Property = "_promptoption", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("response1", DataType.Integer) { Property = "_response1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("response2", DataType.Integer) { Property = "_response2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("response3", DataType.Integer) { Property = "_response3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("branch1", DataType.Integer) { Property = "_branch1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("branch2", DataType.Integer) { Property = "_branch2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("branch3", DataType.Integer) { Property = "_branch3", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("stepnotilist", DataType.Integer) { Property = "_stepnotilist", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("filenotilist", DataType.Integer) { Property = "_filenotilist", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("errornotilist", DataType.Integer) { Property = "_errornotilist", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("batchsourcetype", DataType.Integer) { Property = "_batchsourcetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("batchsource", DataType.Integer) { Property = "_batchsource", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("statementnum", DataType.Integer) { Property = "_statementnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("pqueuenum", DataType.Integer) { Property = "_pqueuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("statementflags", DataType.Integer) { Property = "_statementflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("distprocessnum", DataType.Integer) { Property = "_distprocessnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("distprintqueue", DataType.Integer) { Property = "_distprintqueue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("userprompt", DataType.Char, 250) { Property = "_userprompt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("alternatepath", DataType.Char, 255) { Property = "_alternatepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("alternatefilename", DataType.Char, 61) { Property = "_alternatefilename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("destpath", DataType.Char, 250) { Property = "_destpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("parsedate", DataType.Timestamp) { Property = "_parsedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("todate", DataType.Timestamp) { Property = "_todate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("starttime", DataType.Timestamp) { Property = "_starttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("startnotilist", DataType.Integer) { Property = "_startnotilist", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("printformatnum", DataType.Integer) { Property = "_printformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("exportmgrnum", DataType.Integer) { Property = "_exportmgrnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};

			// The indexes pick columns by their position in cols: 0 is atstepnum, 1 is
			// atprogramnum, 2 is atstepgroupnum and 3 is seqnum. Inserting or reordering entries
			// above these positions silently moves the indexes onto other columns. atstep1 makes
			// the primary key unique. atstep2 covers group plus sequence, and atstep3 covers the
			// program.
			IndexDefinition[] idx = new IndexDefinition[]{
				new IndexDefinition("atstep1", new ColumnDefinition[]{
				cols[0]}, DbSpace.AdminData) { IsUnique = true },
				new IndexDefinition("atstep2", new ColumnDefinition[]{
				cols[2],
				cols[3]}, DbSpace.AdminData),
				new IndexDefinition("atstep3", new ColumnDefinition[]{
				cols[1]}, DbSpace.AdminData)
				};

			// The table name here must match TableName, which comes from the class name. The table
			// and its indexes all live in DbSpace.AdminData.
			return new TableDefinition("atstep", cols, idx, DbSpace.AdminData, typeof(atstep), "dranerel");
		}
	}
}
