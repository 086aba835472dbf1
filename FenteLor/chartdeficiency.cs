/*
 * Maps one row of the chartdeficiency database table onto a serializable object for the
 * Meldanix.Data layer. One static TableDefinition, built once by initTableDef, describes the 29
 * columns and four indexes. Every instance shares it, and so do the typed column descriptors in
 * Columns. Each property reads and writes a private backing field, routing writes through
 * setFieldIfDifferent. InitializeColumns binds those same fields by reference to their column
 * descriptors for the object mapper. A new row gets its primary key from SetMaxnumKey, which asks
 * the key generator for a value only while dfcynum is still zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Summary description for chartdeficiency.
	/// </summary>
	[Serializable]
	public sealed class chartdeficiency : DataObject
	{
		/// <summary>
		/// Typed descriptors, one per column, each created from its name and the shared _tableDef.
		/// Because these initializers read _tableDef, first touching Columns also runs the outer
		/// class's static initialization. That means initTableDef has already run before any
		/// descriptor is built.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The string passed here is the database column name. It matches both the ColumnNames
			/// constant and the name given in initTableDef, so a rename has to be made in all three
			/// places.
			/// </summary>
			public static readonly IntegerColumn DFCYNUM = DatabaseColumn.Create<IntegerColumn>("dfcynum", _tableDef);
			public static readonly IntegerColumn DFCYTYPE = DatabaseColumn.Create<IntegerColumn>("dfcytype", _tableDef);
			public static readonly IntegerColumn DFCYSTATUS = DatabaseColumn.Create<IntegerColumn>("dfcystatus", _tableDef);
			public static readonly VarcharColumn DFCYMESSAGE = DatabaseColumn.Create<VarcharColumn>("dfcymessage", _tableDef);
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public static readonly IntegerColumn ANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("analystnum", _tableDef);
			public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
			public static readonly IntegerColumn PHYSASSIGNEDNUM = DatabaseColumn.Create<IntegerColumn>("physassignednum", _tableDef);
			public static readonly IntegerColumn PHYSCOMPLETEDNUM = DatabaseColumn.Create<IntegerColumn>("physcompletednum", _tableDef);
			public static readonly DateTimeColumn PHYSDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>("physdecisiondate", _tableDef);
			public static readonly IntegerColumn REANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("reanalystnum", _tableDef);
			public static readonly DateTimeColumn DATEREANALYZED = DatabaseColumn.Create<DateTimeColumn>("datereanalyzed", _tableDef);
			public static readonly CharColumn REJECTREASON = DatabaseColumn.Create<CharColumn>("rejectreason", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn DELINQLEVEL = DatabaseColumn.Create<IntegerColumn>("delinqlevel", _tableDef);
			public static readonly IntegerColumn HOURSTILLSUSPEN = DatabaseColumn.Create<IntegerColumn>("hourstillsuspen", _tableDef);
			public static readonly IntegerColumn RESASSIGNEDNUM = DatabaseColumn.Create<IntegerColumn>("resassignednum", _tableDef);
			public static readonly IntegerColumn RESCOMPLETEDNUM = DatabaseColumn.Create<IntegerColumn>("rescompletednum", _tableDef);
			public static readonly DateTimeColumn RESDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>("resdecisiondate", _tableDef);
			public static readonly DateTimeColumn PROCEDUREDATE = DatabaseColumn.Create<DateTimeColumn>("proceduredate", _tableDef);
			public static readonly IntegerColumn EXTDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("extdoctypenum", _tableDef);
			public static readonly IntegerColumn REVIEWSTATUS = DatabaseColumn.Create<IntegerColumn>("reviewstatus", _tableDef);
			public static readonly IntegerColumn REVIEWUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewusernum", _tableDef);
			public static readonly DateTimeColumn REVIEWDATE = DatabaseColumn.Create<DateTimeColumn>("reviewdate", _tableDef);
			public static readonly IntegerColumn STAT = DatabaseColumn.Create<IntegerColumn>("stat", _tableDef);
			public static readonly IntegerColumn JOBID = DatabaseColumn.Create<IntegerColumn>("jobid", _tableDef);
			public static readonly CharColumn DICTATIONJOBID = DatabaseColumn.Create<CharColumn>("dictationjobid", _tableDef);
			public static readonly IntegerColumn RESUBMITDFCYNUM = DatabaseColumn.Create<IntegerColumn>("resubmitdfcynum", _tableDef);
			/// <summary>
			/// The cast to IEnumerable&lt;DatabaseColumn&gt; selects the Create overload that
			/// accepts a sequence and yields an AllColumns value. The array lists all 29
			/// descriptors in the same order as the column definitions in initTableDef and the
			/// MapColumn calls in InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { DFCYNUM, DFCYTYPE, DFCYSTATUS, DFCYMESSAGE, CHTNUM, ANALYSTNUM, DATEADDED, PHYSASSIGNEDNUM, PHYSCOMPLETEDNUM, PHYSDECISIONDATE, REANALYSTNUM, DATEREANALYZED, REJECTREASON, ITEMTYPENUM, FLAGS, DELINQLEVEL, HOURSTILLSUSPEN, RESASSIGNEDNUM, RESCOMPLETEDNUM, RESDECISIONDATE, PROCEDUREDATE, EXTDOCTYPENUM, REVIEWSTATUS, REVIEWUSERNUM, REVIEWDATE, STAT, JOBID, DICTATIONJOBID, RESUBMITDFCYNUM });
		}

		/// <summary>
		/// Plain string constants for the same column names. Being const, they can appear in switch
		/// labels and attribute arguments. Their values are copied into any calling assembly when
		/// it is compiled, so a changed name needs those callers rebuilt.
		/// </summary>
		public static class ColumnNames
		{
			public const string DFCYNUM = "dfcynum";
			public const string DFCYTYPE = "dfcytype";
			public const string DFCYSTATUS = "dfcystatus";
			public const string DFCYMESSAGE = "dfcymessage";
			public const string CHTNUM = "chtnum";
			public const string ANALYSTNUM = "analystnum";
			public const string DATEADDED = "dateadded";
			public const string PHYSASSIGNEDNUM = "physassignednum";
			public const string PHYSCOMPLETEDNUM = "physcompletednum";
			public const string PHYSDECISIONDATE = "physdecisiondate";
			public const string REANALYSTNUM = "reanalystnum";
			public const string DATEREANALYZED = "datereanalyzed";
			public const string REJECTREASON = "rejectreason";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string FLAGS = "flags";
			public const string DELINQLEVEL = "delinqlevel";
			public const string HOURSTILLSUSPEN = "hourstillsuspen";
			public const string RESASSIGNEDNUM = "resassignednum";
			public const string RESCOMPLETEDNUM = "rescompletednum";
			public const string RESDECISIONDATE = "resdecisiondate";
			public const string PROCEDUREDATE = "proceduredate";
			public const string EXTDOCTYPENUM = "extdoctypenum";
			public const string REVIEWSTATUS = "reviewstatus";
			public const string REVIEWUSERNUM = "reviewusernum";
			public const string REVIEWDATE = "reviewdate";
			public const string STAT = "stat";
			public const string JOBID = "jobid";
			public const string DICTATIONJOBID = "dictationjobid";
			public const string RESUBMITDFCYNUM = "resubmitdfcynum";
		}

		/// <summary>
		/// Integer-typed columns are held as long. With no initializer they start at 0, and a zero
		/// _dfcynum is what SetMaxnumKey treats as a row that has no key yet.
		/// </summary>
		private long _dfcynum;
		private long _dfcytype;
		private long _dfcystatus;
		private long _chtnum;
		private long _analystnum;
		private long _physassignednum;
		private long _physcompletednum;
		private long _reanalystnum;
		private long _itemtypenum;
		private long _flags;
		private long _delinqlevel;
		private long _hourstillsuspen;
		private long _resassignednum;
		private long _rescompletednum;
		private long _extdoctypenum;
		private long _reviewstatus;
		private long _reviewusernum;
		private long _stat;
		private long _jobid;
		private long _resubmitdfcynum;
		/// <summary>
		/// Stays null until the first read of TableName fills it; later reads reuse the stored
		/// string.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Returns the one static definition, so every instance reports the same table layout and
		/// no per-instance copy is built.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// An maxnum based key
		/// <para>MaxNumKey = 180</para> 
		/// </summary>
		public long dfcynum
		{
			get { return _dfcynum; }
			// Writes go through setFieldIfDifferent with the column name. SetMaxnumKey assigns
			// generated keys through this same setter rather than writing the field directly.
			set { setFieldIfDifferent(ref _dfcynum, value, "dfcynum"); }
		}

		/// <summary>
		/// Type of deficiency
		/// </summary>
		public long dfcytype
		{
			get { return _dfcytype; }
			// dfcytype is the trailing column of both chartdeficiency3 and chartdeficiency5.
			set { setFieldIfDifferent(ref _dfcytype, value, "dfcytype"); }
		}

		/// <summary>
		/// Status of deficiency, new, pending, completed, reject, deleted, etc
		/// </summary>
		public long dfcystatus
		{
			get { return _dfcystatus; }
			// dfcystatus has its own index, chartdeficiency4, and is the second column of
			// chartdeficiency3. A filter by status alone, or by chart and status, therefore
			// matches an index.
			set { setFieldIfDifferent(ref _dfcystatus, value, "dfcystatus"); }
		}

		/// <summary>
		/// <para>Default Value = &quot;dranerel.Common.Const.ONBASE_DEFAULT_STRING&quot;</para> 
		/// </summary>
		public string dfcymessage
		{
			get { return _dfcymessage; }
			// A new object starts here with Common.Default.ONBASE_DEFAULT_STRING, set by the
			// initializer further down, not with null. The column is a Varchar of length 64000.
			set { setFieldIfDifferent(ref _dfcymessage, value, "dfcymessage"); }
		}

		public long chtnum
		{
			get { return _chtnum; }
			// chtnum is the leading column of chartdeficiency3, ahead of dfcystatus,
			// physassignednum and dfcytype.
			set { setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
		}

		/// <summary>
		/// analyst who flagged the chart
		/// </summary>
		public long analystnum
		{
			get { return _analystnum; }
			set { setFieldIfDifferent(ref _analystnum, value, "analystnum"); }
		}

		/// <summary>
		/// date chart query added to the system
		/// <para>Default Value = &quot;dranerel.Common.Const.ONBASE_DEFAULT_DATETIME&quot;</para> 
		/// </summary>
		public DateTime dateadded
		{
			get { return _dateadded; }
			// DateTime is a value type and cannot be null. An unset date therefore holds
			// Common.Default.ONBASE_DEFAULT_DATETIME from the initializer below, so a test for "no
			// date recorded" has to compare against that default.
			set { setFieldIfDifferent(ref _dateadded, value, "dateadded"); }
		}

		/// <summary>
		/// physician assigned to the chart query
		/// </summary>
		public long physassignednum
		{
			get { return _physassignednum; }
			// physassignednum leads index chartdeficiency5, with dfcytype after it, and is the
			// third column of chartdeficiency3.
			set { setFieldIfDifferent(ref _physassignednum, value, "physassignednum"); }
		}

		/// <summary>
		/// The number of the physician who made the decision
		/// <para>Default Value = &quot;0&quot;</para> 
		/// </summary>
		public long physcompletednum
		{
			get { return _physcompletednum; }
			// Like the other long fields, this starts at 0 on a new object, which matches the
			// documented default.
			set { setFieldIfDifferent(ref _physcompletednum, value, "physcompletednum"); }
		}

		/// <summary>
		/// date of the physician decision
		/// <para>Default Value = &quot;dranerel.Common.Const.ONBASE_DEFAULT_DATETIME&quot;</para> 
		/// </summary>
		public DateTime physdecisiondate
		{
			get { return _physdecisiondate; }
			// Starts at ONBASE_DEFAULT_DATETIME like the other date columns. Nothing in this class
			// sets it when physcompletednum changes.
			set { setFieldIfDifferent(ref _physdecisiondate, value, "physdecisiondate"); }
		}

		/// <summary>
		/// nonphysician analyst assigned to reanalyze chart query
		/// </summary>
		public long reanalystnum
		{
			get { return _reanalystnum; }
			set { setFieldIfDifferent(ref _reanalystnum, value, "reanalystnum"); }
		}

		/// <summary>
		/// date chart query was reanalyzed by the nonphysician analyst
		/// <para>Default Value = &quot;dranerel.Common.Const.ONBASE_DEFAULT_DATETIME&quot;</para> 
		/// </summary>
		public DateTime datereanalyzed
		{
			get { return _datereanalyzed; }
			set { setFieldIfDifferent(ref _datereanalyzed, value, "datereanalyzed"); }
		}

		/// <summary>
		/// Full description of reason why the nonphysician analyst rejected the physicians decision
		/// <para>Default Value = &quot;dranerel.Common.Const.ONBASE_DEFAULT_STRING&quot;</para> 
		/// </summary>
		public string rejectreason
		{
			get { return _rejectreason; }
			// Stored in a Char column whose length, written as 500 / 2 in initTableDef, comes to
			// 250.
			set { setFieldIfDifferent(ref _rejectreason, value, "rejectreason"); }
		}

		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

		public long flags
		{
			get { return _flags; }
			// No bit values for flags are defined in this class; the setter stores whatever long
			// it is given.
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// level of delinquency (different activies can have different levels)
		/// </summary>
		public long delinqlevel
		{
			get { return _delinqlevel; }
			set { setFieldIfDifferent(ref _delinqlevel, value, "delinqlevel"); }
		}

		/// <summary>
		/// handy when we want a count of charts that are still suspense after x hours.
		/// </summary>
		public long hourstillsuspen
		{
			get { return _hourstillsuspen; }
			// The value is stored as given; nothing in this class computes or updates it from the
			// dates.
			set { setFieldIfDifferent(ref _hourstillsuspen, value, "hourstillsuspen"); }
		}

		/// <summary>
		/// nonphysician analyst assigned to resolve chart query
		/// </summary>
		public long resassignednum
		{
			get { return _resassignednum; }
			set { setFieldIfDifferent(ref _resassignednum, value, "resassignednum"); }
		}

		/// <summary>
		/// nonphysician analyst who completed the chart query
		/// </summary>
		public long rescompletednum
		{
			get { return _rescompletednum; }
			// Set independently of resassignednum; this class does not copy one into the other.
			set { setFieldIfDifferent(ref _rescompletednum, value, "rescompletednum"); }
		}

		/// <summary>
		/// date the chart query was completed by nonphysician analyst
		/// <para>Default Value = &quot;dranerel.Common.Const.ONBASE_DEFAULT_DATETIME&quot;</para> 
		/// </summary>
		public DateTime resdecisiondate
		{
			get { return _resdecisiondate; }
			set { setFieldIfDifferent(ref _resdecisiondate, value, "resdecisiondate"); }
		}

		/// <summary>
		/// date the physician resolved the chart deficiency
		/// <para>Default Value = &quot;dranerel.Common.Const.ONBASE_DEFAULT_DATETIME&quot;</para> 
		/// </summary>
		public DateTime proceduredate
		{
			get { return _proceduredate; }
			set { setFieldIfDifferent(ref _proceduredate, value, "proceduredate"); }
		}

		/// <summary>
		/// onbase doctype of the document uploaded from external system for this deficiency
		/// </summary>
		public long extdoctypenum
		{
			get { return _extdoctypenum; }
			set { setFieldIfDifferent(ref _extdoctypenum, value, "extdoctypenum"); }
		}

		/// <summary>
		/// 0 = none, 1 = pending, 2 = resolved
		/// </summary>
		public long reviewstatus
		{
			get { return _reviewstatus; }
			// The setter accepts any long, and the 0, 1, 2 meanings in the summary are not checked
			// here.
			set { setFieldIfDifferent(ref _reviewstatus, value, "reviewstatus"); }
		}

		/// <summary>
		/// user number of final reviewer
		/// </summary>
		public long reviewusernum
		{
			get { return _reviewusernum; }
			set { setFieldIfDifferent(ref _reviewusernum, value, "reviewusernum"); }
		}

		/// <summary>
		/// date date review was marked complete
		/// <para>Default Value = &quot;dranerel.Common.Const.ONBASE_DEFAULT_DATETIME&quot;</para> 
		/// </summary>
		public DateTime reviewdate
		{
			get { return _reviewdate; }
			set { setFieldIfDifferent(ref _reviewdate, value, "reviewdate"); }
		}

		public long stat
		{
			get { return _stat; }
			// stat has a column of its own, separate from dfcystatus and reviewstatus, and is not
			// part of any index.
			set { setFieldIfDifferent(ref _stat, value, "stat"); }
		}

		/// <summary>
		/// job number associated with the chart query when imported from file
		/// </summary>
		public long jobid
		{
			get { return _jobid; }
			// jobid is an integer column, while dictationjobid is a Char column of length 20, so
			// identifiers from the two sources are stored in different forms.
			set { setFieldIfDifferent(ref _jobid, value, "jobid"); }
		}

		/// <summary>
		/// job number associated with the chart query when imported from dictation system
		/// <para>Default Value = &quot;dranerel.Common.Const.ONBASE_DEFAULT_STRING&quot;</para> 
		/// </summary>
		public string dictationjobid
		{
			get { return _dictationjobid; }
			set { setFieldIfDifferent(ref _dictationjobid, value, "dictationjobid"); }
		}

		public long resubmitdfcynum
		{
			get { return _resubmitdfcynum; }
			// A plain long column with no index and a MaxNumKey of 0; SetMaxnumKey never fills it.
			set { setFieldIfDifferent(ref _resubmitdfcynum, value, "resubmitdfcynum"); }
		}

		/// <summary>
		/// Lazily caches the class name via nameof, which equals "chartdeficiency", the same
		/// literal passed as the table name in initTableDef. Renaming the class would change this
		/// value but not that literal.
		/// </summary>
		public static string TableName { get { return _tableName ?? (_tableName = nameof(chartdeficiency)); } }

		/// <summary>
		/// Registers one map action with the builder. Each MapColumn call passes a backing field by
		/// reference alongside its descriptor, so the mapper can read or write the field directly
		/// rather than through the property setters. Adding a column touches this class in six
		/// places: a field, a property, a Columns entry, a ColumnNames entry, a ColumnDefinition,
		/// and a MapColumn call here.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _dfcynum, Columns.DFCYNUM);
				objectMapper.MapColumn(ref _dfcytype, Columns.DFCYTYPE);
				objectMapper.MapColumn(ref _dfcystatus, Columns.DFCYSTATUS);
				objectMapper.MapColumn(ref _dfcymessage, Columns.DFCYMESSAGE);
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref _analystnum, Columns.ANALYSTNUM);
				objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
				objectMapper.MapColumn(ref _physassignednum, Columns.PHYSASSIGNEDNUM);
				objectMapper.MapColumn(ref _physcompletednum, Columns.PHYSCOMPLETEDNUM);
				objectMapper.MapColumn(ref _physdecisiondate, Columns.PHYSDECISIONDATE);
				objectMapper.MapColumn(ref _reanalystnum, Columns.REANALYSTNUM);
				objectMapper.MapColumn(ref _datereanalyzed, Columns.DATEREANALYZED);
				objectMapper.MapColumn(ref _rejectreason, Columns.REJECTREASON);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _delinqlevel, Columns.DELINQLEVEL);
				objectMapper.MapColumn(ref _hourstillsuspen, Columns.HOURSTILLSUSPEN);
				objectMapper.MapColumn(ref _resassignednum, Columns.RESASSIGNEDNUM);
				objectMapper.MapColumn(ref _rescompletednum, Columns.RESCOMPLETEDNUM);
				objectMapper.MapColumn(ref _resdecisiondate, Columns.RESDECISIONDATE);
				objectMapper.MapColumn(ref _proceduredate, Columns.PROCEDUREDATE);
				objectMapper.MapColumn(ref _extdoctypenum, Columns.EXTDOCTYPENUM);
				objectMapper.MapColumn(ref _reviewstatus, Columns.REVIEWSTATUS);
				objectMapper.MapColumn(ref _reviewusernum, Columns.REVIEWUSERNUM);
				objectMapper.MapColumn(ref _reviewdate, Columns.REVIEWDATE);
				objectMapper.MapColumn(ref _stat, Columns.STAT);
				objectMapper.MapColumn(ref _jobid, Columns.JOBID);
				objectMapper.MapColumn(ref _dictationjobid, Columns.DICTATIONJOBID);
				objectMapper.MapColumn(ref _resubmitdfcynum, Columns.RESUBMITDFCYNUM);
			});
		}

		/// <summary>
		/// These instance field initializers run on every construction, before any constructor
		/// body, even though they are written after the methods. The string and DateTime columns
		/// start from Common.Default values, while the long columns start at 0.
		/// </summary>
		private string _dfcymessage = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _physdecisiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _datereanalyzed = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _rejectreason = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _resdecisiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _proceduredate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _reviewdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _dictationjobid = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Built once when the class is first initialized, then shared by all instances and by the
		/// Columns descriptors.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Builds the schema in three steps: one ColumnDefinition per column with its backing field
		/// name in Property, then the indexes over those definitions, then the TableDefinition that
		/// ties them to this type. Each call returns a fresh object; the shared copy is the one
		/// stored in _tableDef.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			#region initialize columns:
			ColumnDefinition col1 = new ColumnDefinition("dfcynum", DataType.Integer);
			// Property names the private backing field, with its underscore, not the public
			// property.
			col1.Property = "_dfcynum";
			// dfcynum is the primary key and not an identity column, so SetMaxnumKey supplies its
			// value. It is the only column here with a non-zero MaxNumKey.
			col1.IsPrimary = true;
			col1.IsIdentity = false;
			col1.MaxNumKey = 180;

			ColumnDefinition col2 = new ColumnDefinition("dfcytype", DataType.Integer);
			col2.Property = "_dfcytype";
			col2.IsPrimary = false;
			col2.IsIdentity = false;
			col2.MaxNumKey = 0;

			ColumnDefinition col3 = new ColumnDefinition("dfcystatus", DataType.Integer);
			col3.Property = "_dfcystatus";
			col3.IsPrimary = false;
			col3.IsIdentity = false;
			col3.MaxNumKey = 0;

			// Varchar with length 64000, the largest size in this table.
			ColumnDefinition col4 = new ColumnDefinition("dfcymessage", DataType.Varchar, 64000);
			col4.Property = "_dfcymessage";
			col4.IsPrimary = false;
			col4.IsIdentity = false;
			col4.MaxNumKey = 0;

			ColumnDefinition col5 = new ColumnDefinition("chtnum", DataType.Integer);
			col5.Property = "_chtnum";
			col5.IsPrimary = false;
			col5.IsIdentity = false;
			col5.MaxNumKey = 0;

			ColumnDefinition col6 = new ColumnDefinition("analystnum", DataType.Integer);
			col6.Property = "_analystnum";
			col6.IsPrimary = false;
			col6.IsIdentity = false;
			col6.MaxNumKey = 0;

			ColumnDefinition col7 = new ColumnDefinition("dateadded", DataType.DateTime);
			col7.Property = "_dateadded";
			col7.IsPrimary = false;
			col7.IsIdentity = false;
			col7.MaxNumKey = 0;

			ColumnDefinition col8 = new ColumnDefinition("physassignednum", DataType.Integer);
			col8.Property = "_physassignednum";
			col8.IsPrimary = false;
			col8.IsIdentity = false;
			col8.MaxNumKey = 0;

			ColumnDefinition col9 = new ColumnDefinition("physcompletednum", DataType.Integer);
			col9.Property = "_physcompletednum";
			col9.IsPrimary = false;
			col9.IsIdentity = false;
			col9.MaxNumKey = 0;

			ColumnDefinition col10 = new ColumnDefinition("physdecisiondate", DataType.DateTime);
			col10.Property = "_physdecisiondate";
			col10.IsPrimary = false;
			col10.IsIdentity = false;
			col10.MaxNumKey = 0;

			ColumnDefinition col11 = new ColumnDefinition("reanalystnum", DataType.Integer);
			col11.Property = "_reanalystnum";
			col11.IsPrimary = false;
			col11.IsIdentity = false;
			col11.MaxNumKey = 0;

			ColumnDefinition col12 = new ColumnDefinition("datereanalyzed", DataType.DateTime);
			col12.Property = "_datereanalyzed";
			col12.IsPrimary = false;
			col12.IsIdentity = false;
			col12.MaxNumKey = 0;

			// 500 / 2 is integer division evaluated at compile time, giving a Char length of 250.
			ColumnDefinition col13 = new ColumnDefinition("rejectreason", DataType.Char, 500 / 2);
			col13.Property = "_rejectreason";
			col13.IsPrimary = false;
			col13.IsIdentity = false;
			col13.MaxNumKey = 0;

			ColumnDefinition col14 = new ColumnDefinition("itemtypenum", DataType.Integer);
			col14.Property = "_itemtypenum";
			col14.IsPrimary = false;
			col14.IsIdentity = false;
			col14.MaxNumKey = 0;

			ColumnDefinition col15 = new ColumnDefinition("flags", DataType.Integer);
			col15.Property = "_flags";
			col15.IsPrimary = false;
			col15.IsIdentity = false;
			col15.MaxNumKey = 0;

			ColumnDefinition col16 = new ColumnDefinition("delinqlevel", DataType.Integer);
			col16.Property = "_delinqlevel";
			col16.IsPrimary = false;
			col16.IsIdentity = false;
			col16.MaxNumKey = 0;

			ColumnDefinition col17 = new ColumnDefinition("hourstillsuspen", DataType.Integer);
			col17.Property = "_hourstillsuspen";
			col17.IsPrimary = false;
			col17.IsIdentity = false;
			col17.MaxNumKey = 0;

			ColumnDefinition col18 = new ColumnDefinition("resassignednum", DataType.Integer);
			col18.Property = "_resassignednum";
			col18.IsPrimary = false;
			col18.IsIdentity = false;
			col18.MaxNumKey = 0;

			ColumnDefinition col19 = new ColumnDefinition("rescompletednum", DataType.Integer);
			col19.Property = "_rescompletednum";
			col19.IsPrimary = false;
			col19.IsIdentity = false;
			col19.MaxNumKey = 0;

			ColumnDefinition col20 = new ColumnDefinition("resdecisiondate", DataType.DateTime);
			col20.Property = "_resdecisiondate";
			col20.IsPrimary = false;
			col20.IsIdentity = false;
			col20.MaxNumKey = 0;

			ColumnDefinition col21 = new ColumnDefinition("proceduredate", DataType.DateTime);
			col21.Property = "_proceduredate";
			col21.IsPrimary = false;
			col21.IsIdentity = false;
			col21.MaxNumKey = 0;

			ColumnDefinition col22 = new ColumnDefinition("extdoctypenum", DataType.Integer);
			col22.Property = "_extdoctypenum";
			col22.IsPrimary = false;
			col22.IsIdentity = false;
			col22.MaxNumKey = 0;

			ColumnDefinition col23 = new ColumnDefinition("reviewstatus", DataType.Integer);
			col23.Property = "_reviewstatus";
			col23.IsPrimary = false;
			col23.IsIdentity = false;
			col23.MaxNumKey = 0;

			ColumnDefinition col24 = new ColumnDefinition("reviewusernum", DataType.Integer);
			col24.Property = "_reviewusernum";
			col24.IsPrimary = false;
			col24.IsIdentity = false;
			col24.MaxNumKey = 0;

			ColumnDefinition col25 = new ColumnDefinition("reviewdate", DataType.DateTime);
			col25.Property = "_reviewdate";
			col25.IsPrimary = false;
			col25.IsIdentity = false;
			col25.MaxNumKey = 0;

			ColumnDefinition col26 = new ColumnDefinition("stat", DataType.Integer);
			col26.Property = "_stat";
			col26.IsPrimary = false;
			col26.IsIdentity = false;
			col26.MaxNumKey = 0;

			ColumnDefinition col27 = new ColumnDefinition("jobid", DataType.Integer);
			col27.Property = "_jobid";
			col27.IsPrimary = false;
			col27.IsIdentity = false;
			col27.MaxNumKey = 0;

			// Fixed Char of length 20, unlike jobid, which is an integer column.
			ColumnDefinition col28 = new ColumnDefinition("dictationjobid", DataType.Char, 20);
			col28.Property = "_dictationjobid";
			col28.IsPrimary = false;
			col28.IsIdentity = false;
			col28.MaxNumKey = 0;

			ColumnDefinition col29 = new ColumnDefinition("resubmitdfcynum", DataType.Integer);
			col29.Property = "_resubmitdfcynum";
			col29.IsPrimary = false;
			col29.IsIdentity = false;
			col29.MaxNumKey = 0;

			#endregion

			#region initialize indexes:
			// chartdeficiency1 covers only the primary key column; all four indexes are placed in
			// DbSpace.Data.
			IndexDefinition idx1 = new IndexDefinition("chartdeficiency1", new ColumnDefinition[] { col1 }, DbSpace.Data);
			// The column order is chtnum, dfcystatus, physassignednum, dfcytype. A lookup that
			// supplies the leading columns, such as chtnum alone or chtnum with dfcystatus, fits
			// this index. One starting from physassignednum fits chartdeficiency5 instead.
			IndexDefinition idx3 = new IndexDefinition("chartdeficiency3", new ColumnDefinition[] { col5, col3, col8, col2 }, DbSpace.Data);
			IndexDefinition idx4 = new IndexDefinition("chartdeficiency4", new ColumnDefinition[] { col3 }, DbSpace.Data);
			IndexDefinition idx5 = new IndexDefinition("chartdeficiency5", new ColumnDefinition[] { col8, col2 }, DbSpace.Data);

			#endregion

			// The column array lists col1 through col29 in declaration order, and the four indexes
			// are attached here. The table name literal, typeof(chartdeficiency) and the
			// "dranerel" argument are passed as given.
			return new TableDefinition("chartdeficiency", new ColumnDefinition[] { col1, col2, col3, col4, col5, col6, col7, col8, col9, col10, col11, col12, col13, col14, col15, col16, col17, col18, col19, col20, col21, col22, col23, col24, col25, col26, col27, col28, col29 }, new IndexDefinition[] { idx1, idx3, idx4, idx5 }, DbSpace.Data, typeof(chartdeficiency), "dranerel");
		}

		/// <summary>
		/// Gives a new row its key: when dfcynum is 0, it asks KeyGenerator.GenerateLegacyKey for a
		/// value under LegacyKeys.DfcyNum from the named data source. An object that already holds
		/// a key, for example 42 after loading, keeps it. Once a non-zero key has been assigned, a
		/// second call does not request another.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is the default of the long field, so it stands for "no key yet". A caller that
			// wants a generated key must leave dfcynum at 0 before this call.
			if (dfcynum == 0)
			{
				dfcynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DfcyNum);
			}
		}

		/// <summary>
		/// Reports false for non-standard key generation; the key for this table comes from
		/// SetMaxnumKey above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
	}
}
