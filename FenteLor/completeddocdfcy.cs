/*
 * Maps one row of the completeddocdfcy table onto a DataObject with 25 columns: long integers,
 * DateTimes and one string. Each column appears in six parallel places, which must all use the
 * same name string: a public property, a Columns entry, a ColumnNames constant, a backing field, a
 * MapColumn call and a ColumnDefinition. The static initTableDef builds the table definition once.
 * The Columns class creates its typed handles against that definition, and InitializeColumns binds
 * each backing field to its handle. Setters never write fields directly; they route through the
 * base class's setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[System.Serializable()]
	public sealed class completeddocdfcy : DataObject
	{
		#region Table Definition

		/// <summary>
		/// Returns the static _tableDef, so every instance hands back the same definition object,
		/// built once by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Every setter in this region passes its backing field by ref to setFieldIfDifferent,
		/// together with the column name as a string. That string must match ColumnNames and the
		/// name given in initTableDef, so renaming a column means changing it here as well.
		/// </summary>
		public long dfcynum
		{
			get
			{
				return _dfcynum;
			}
			set
			{
				base.setFieldIfDifferent(ref _dfcynum, value, "dfcynum");
			}
		}
		public long dfcytype
		{
			get
			{
				return _dfcytype;
			}
			set
			{
				base.setFieldIfDifferent(ref _dfcytype, value, "dfcytype");
			}
		}
		/// <summary>
		/// The only string property in the class. Its backing field starts from the shared default
		/// string in Common.Default rather than null.
		/// </summary>
		public string dfcymessage
		{
			get
			{
				return _dfcymessage;
			}
			set
			{
				base.setFieldIfDifferent(ref _dfcymessage, value, "dfcymessage");
			}
		}
		public long chtnum
		{
			get
			{
				return _chtnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _chtnum, value, "chtnum");
			}
		}
		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}
		public long pagenum
		{
			get
			{
				return _pagenum;
			}
			set
			{
				base.setFieldIfDifferent(ref _pagenum, value, "pagenum");
			}
		}
		public long notenum
		{
			get
			{
				return _notenum;
			}
			set
			{
				base.setFieldIfDifferent(ref _notenum, value, "notenum");
			}
		}
		public long analystnum
		{
			get
			{
				return _analystnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _analystnum, value, "analystnum");
			}
		}
		/// <summary>
		/// First of five DateTime properties, along with physdecisiondate, datereanalyzed,
		/// resdecisiondate and reviewdate. Each starts from the default DateTime in Common.Default,
		/// while every long property starts at 0.
		/// </summary>
		public DateTime dateadded
		{
			get
			{
				return _dateadded;
			}
			set
			{
				base.setFieldIfDifferent(ref _dateadded, value, "dateadded");
			}
		}
		public long physassignednum
		{
			get
			{
				return _physassignednum;
			}
			set
			{
				base.setFieldIfDifferent(ref _physassignednum, value, "physassignednum");
			}
		}
		public long physcompletednum
		{
			get
			{
				return _physcompletednum;
			}
			set
			{
				base.setFieldIfDifferent(ref _physcompletednum, value, "physcompletednum");
			}
		}
		public DateTime physdecisiondate
		{
			get
			{
				return _physdecisiondate;
			}
			set
			{
				base.setFieldIfDifferent(ref _physdecisiondate, value, "physdecisiondate");
			}
		}
		public long reanalystnum
		{
			get
			{
				return _reanalystnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _reanalystnum, value, "reanalystnum");
			}
		}
		public DateTime datereanalyzed
		{
			get
			{
				return _datereanalyzed;
			}
			set
			{
				base.setFieldIfDifferent(ref _datereanalyzed, value, "datereanalyzed");
			}
		}
		public long resassignednum
		{
			get
			{
				return _resassignednum;
			}
			set
			{
				base.setFieldIfDifferent(ref _resassignednum, value, "resassignednum");
			}
		}
		public long rescompletednum
		{
			get
			{
				return _rescompletednum;
			}
			set
			{
				base.setFieldIfDifferent(ref _rescompletednum, value, "rescompletednum");
			}
		}
		public DateTime resdecisiondate
		{
			get
			{
				return _resdecisiondate;
			}
			set
			{
				base.setFieldIfDifferent(ref _resdecisiondate, value, "resdecisiondate");
			}
		}
		public long delinqlevel
		{
			get
			{
				return _delinqlevel;
			}
			set
			{
				base.setFieldIfDifferent(ref _delinqlevel, value, "delinqlevel");
			}
		}
		/// <summary>
		/// Stored and mapped as a plain long; this class applies no bit masks of its own to it.
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				base.setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		public long reviewstatus
		{
			get
			{
				return _reviewstatus;
			}
			set
			{
				base.setFieldIfDifferent(ref _reviewstatus, value, "reviewstatus");
			}
		}
		public long reviewusernum
		{
			get
			{
				return _reviewusernum;
			}
			set
			{
				base.setFieldIfDifferent(ref _reviewusernum, value, "reviewusernum");
			}
		}
		public DateTime reviewdate
		{
			get
			{
				return _reviewdate;
			}
			set
			{
				base.setFieldIfDifferent(ref _reviewdate, value, "reviewdate");
			}
		}
		public long stat
		{
			get
			{
				return _stat;
			}
			set
			{
				base.setFieldIfDifferent(ref _stat, value, "stat");
			}
		}
		/// <summary>
		/// An ordinary integer column; nothing in this class ties its value to dfcynum or checks
		/// it.
		/// </summary>
		public long resubmitdfcynum
		{
			get
			{
				return _resubmitdfcynum;
			}
			set
			{
				base.setFieldIfDifferent(ref _resubmitdfcynum, value, "resubmitdfcynum");
			}
		}

		#endregion

		#region Table Definition

		/// <summary>
		/// Typed column handles, each created against the outer class's _tableDef. Reading that
		/// static field makes C# run the outer type's static initializer first, so initTableDef has
		/// already assigned _tableDef when these fields are built. initTableDef does not touch
		/// Columns, so there is no initialization cycle.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn DFCYNUM = DatabaseColumn.Create<IntegerColumn>("dfcynum", _tableDef);
			public static readonly IntegerColumn DFCYTYPE = DatabaseColumn.Create<IntegerColumn>("dfcytype", _tableDef);
			public static readonly VarcharColumn DFCYMESSAGE = DatabaseColumn.Create<VarcharColumn>("dfcymessage", _tableDef);
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
			public static readonly IntegerColumn NOTENUM = DatabaseColumn.Create<IntegerColumn>("notenum", _tableDef);
			public static readonly IntegerColumn ANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("analystnum", _tableDef);
			public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
			public static readonly IntegerColumn PHYSASSIGNEDNUM = DatabaseColumn.Create<IntegerColumn>("physassignednum", _tableDef);
			public static readonly IntegerColumn PHYSCOMPLETEDNUM = DatabaseColumn.Create<IntegerColumn>("physcompletednum", _tableDef);
			public static readonly DateTimeColumn PHYSDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>("physdecisiondate", _tableDef);
			public static readonly IntegerColumn REANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("reanalystnum", _tableDef);
			public static readonly DateTimeColumn DATEREANALYZED = DatabaseColumn.Create<DateTimeColumn>("datereanalyzed", _tableDef);
			public static readonly IntegerColumn RESASSIGNEDNUM = DatabaseColumn.Create<IntegerColumn>("resassignednum", _tableDef);
			public static readonly IntegerColumn RESCOMPLETEDNUM = DatabaseColumn.Create<IntegerColumn>("rescompletednum", _tableDef);
			public static readonly DateTimeColumn RESDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>("resdecisiondate", _tableDef);
			public static readonly IntegerColumn DELINQLEVEL = DatabaseColumn.Create<IntegerColumn>("delinqlevel", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn REVIEWSTATUS = DatabaseColumn.Create<IntegerColumn>("reviewstatus", _tableDef);
			public static readonly IntegerColumn REVIEWUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewusernum", _tableDef);
			public static readonly DateTimeColumn REVIEWDATE = DatabaseColumn.Create<DateTimeColumn>("reviewdate", _tableDef);
			public static readonly IntegerColumn STAT = DatabaseColumn.Create<IntegerColumn>("stat", _tableDef);
			public static readonly IntegerColumn RESUBMITDFCYNUM = DatabaseColumn.Create<IntegerColumn>("resubmitdfcynum", _tableDef);
			/// <summary>
			/// Lists the 25 handles in the same order as initTableDef. A column added elsewhere but
			/// left out of this array will not be part of All.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DFCYNUM, DFCYTYPE, DFCYMESSAGE, CHTNUM, ITEMNUM, ITEMTYPENUM, PAGENUM, NOTENUM, ANALYSTNUM, DATEADDED, PHYSASSIGNEDNUM, PHYSCOMPLETEDNUM, PHYSDECISIONDATE, REANALYSTNUM, DATEREANALYZED, RESASSIGNEDNUM, RESCOMPLETEDNUM, RESDECISIONDATE, DELINQLEVEL, FLAGS, REVIEWSTATUS, REVIEWUSERNUM, REVIEWDATE, STAT, RESUBMITDFCYNUM });
		}

		/// <summary>
		/// Compile-time constants equal to the strings used by Columns, the setters and
		/// initTableDef. Because they are const, code in other assemblies has these values baked in
		/// when it compiles, so a rename only reaches such callers after they are rebuilt.
		/// </summary>
		public static class ColumnNames
		{
			public const string DFCYNUM = "dfcynum";
			public const string DFCYTYPE = "dfcytype";
			public const string DFCYMESSAGE = "dfcymessage";
			public const string CHTNUM = "chtnum";
			public const string ITEMNUM = "itemnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string PAGENUM = "pagenum";
			public const string NOTENUM = "notenum";
			public const string ANALYSTNUM = "analystnum";
			public const string DATEADDED = "dateadded";
			public const string PHYSASSIGNEDNUM = "physassignednum";
			public const string PHYSCOMPLETEDNUM = "physcompletednum";
			public const string PHYSDECISIONDATE = "physdecisiondate";
			public const string REANALYSTNUM = "reanalystnum";
			public const string DATEREANALYZED = "datereanalyzed";
			public const string RESASSIGNEDNUM = "resassignednum";
			public const string RESCOMPLETEDNUM = "rescompletednum";
			public const string RESDECISIONDATE = "resdecisiondate";
			public const string DELINQLEVEL = "delinqlevel";
			public const string FLAGS = "flags";
			public const string REVIEWSTATUS = "reviewstatus";
			public const string REVIEWUSERNUM = "reviewusernum";
			public const string REVIEWDATE = "reviewdate";
			public const string STAT = "stat";
			public const string RESUBMITDFCYNUM = "resubmitdfcynum";
		}

		#endregion

		#region Instance Variables

		/// <summary>
		/// The Property value of each ColumnDefinition in initTableDef names one of these fields by
		/// string, for example "_dfcynum". Renaming a field without updating that string breaks the
		/// link between them.
		/// </summary>
		private long _dfcynum;
		private long _dfcytype;
		/// <summary>
		/// Starts from the shared Common.Default string, not null, so a new instance that is never
		/// set still holds that value.
		/// </summary>
		private string _dfcymessage = Common.Default.ONBASE_DEFAULT_STRING;
		private long _chtnum;
		private long _itemnum;
		private long _itemtypenum;
		private long _pagenum;
		private long _notenum;
		private long _analystnum;
		/// <summary>
		/// DateTime fields start from the Common.Default DateTime instead of DateTime.MinValue.
		/// </summary>
		private DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _physassignednum;
		private long _physcompletednum;
		private DateTime _physdecisiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _reanalystnum;
		private DateTime _datereanalyzed = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _resassignednum;
		private long _rescompletednum;
		private DateTime _resdecisiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _delinqlevel;
		private long _flags;
		private long _reviewstatus;
		private long _reviewusernum;
		private DateTime _reviewdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _stat;
		private long _resubmitdfcynum;

		#endregion

		#region Constructors and Static Factories

		/// <summary>
		/// Does no work; a new instance holds only the field defaults above until it is set or
		/// mapped.
		/// </summary>
		public completeddocdfcy()
		{
		}

		#endregion

		#region Table Fields

		/// <summary>
		/// Built once when the type is initialized and shared by all instances, by
		/// GetTableDefinition and by the Columns class.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		/// <summary>
		/// Computed on first read from the type name, which gives "completeddocdfcy", the same text
		/// passed as the table name in initTableDef. Renaming the class would change this value but
		/// not that literal, so the two would then differ.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(completeddocdfcy).Name;
				return _tableName;
			}
		}

		#endregion

		#region Table Initialization

		/// <summary>
		/// Registers a map action with the builder. The lambda captures this instance and passes
		/// each backing field by ref together with its Columns handle, which lets the mapper read
		/// or write that instance's fields directly. The calls follow the same column order as
		/// initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _dfcynum, Columns.DFCYNUM);
				objectMapper.MapColumn(ref _dfcytype, Columns.DFCYTYPE);
				objectMapper.MapColumn(ref _dfcymessage, Columns.DFCYMESSAGE);
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
				objectMapper.MapColumn(ref _notenum, Columns.NOTENUM);
				objectMapper.MapColumn(ref _analystnum, Columns.ANALYSTNUM);
				objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
				objectMapper.MapColumn(ref _physassignednum, Columns.PHYSASSIGNEDNUM);
				objectMapper.MapColumn(ref _physcompletednum, Columns.PHYSCOMPLETEDNUM);
				objectMapper.MapColumn(ref _physdecisiondate, Columns.PHYSDECISIONDATE);
				objectMapper.MapColumn(ref _reanalystnum, Columns.REANALYSTNUM);
				objectMapper.MapColumn(ref _datereanalyzed, Columns.DATEREANALYZED);
				objectMapper.MapColumn(ref _resassignednum, Columns.RESASSIGNEDNUM);
				objectMapper.MapColumn(ref _rescompletednum, Columns.RESCOMPLETEDNUM);
				objectMapper.MapColumn(ref _resdecisiondate, Columns.RESDECISIONDATE);
				objectMapper.MapColumn(ref _delinqlevel, Columns.DELINQLEVEL);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _reviewstatus, Columns.REVIEWSTATUS);
				objectMapper.MapColumn(ref _reviewusernum, Columns.REVIEWUSERNUM);
				objectMapper.MapColumn(ref _reviewdate, Columns.REVIEWDATE);
				objectMapper.MapColumn(ref _stat, Columns.STAT);
				objectMapper.MapColumn(ref _resubmitdfcynum, Columns.RESUBMITDFCYNUM);
			});
		}

		/// <summary>
		/// The body is empty, so for this table the override does nothing with dataSourceName.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{

		}

		/// <summary>
		/// Always false for this table.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds 25 column definitions, each naming its backing field through Property. Only
		/// dfcynum has IsPrimary set, no column is an identity, and MaxNumKey is 0 throughout.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The entries are referenced by position further down, so their order here matters.
			// dfcymessage is the only entry given a size argument, 64000.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[25] {
				new ColumnDefinition("dfcynum", DataType.Integer){
					Property = "_dfcynum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("dfcytype", DataType.Integer){
					Property = "_dfcytype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("dfcymessage", DataType.String, 64000){
					Property = "_dfcymessage",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("chtnum", DataType.Integer){
					Property = "_chtnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("itemnum", DataType.Integer){
					Property = "_itemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("itemtypenum", DataType.Integer){
					Property = "_itemtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("pagenum", DataType.Integer){
					Property = "_pagenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("notenum", DataType.Integer){
					Property = "_notenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("analystnum", DataType.Integer){
					Property = "_analystnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("dateadded", DataType.DateTime){
					Property = "_dateadded",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("physassignednum", DataType.Integer){
					Property = "_physassignednum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("physcompletednum", DataType.Integer){
					Property = "_physcompletednum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("physdecisiondate", DataType.DateTime){
					Property = "_physdecisiondate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("reanalystnum", DataType.Integer){
					Property = "_reanalystnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("datereanalyzed", DataType.DateTime){
					Property = "_datereanalyzed",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("resassignednum", DataType.Integer){
					Property = "_resassignednum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("rescompletednum", DataType.Integer){
					Property = "_rescompletednum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("resdecisiondate", DataType.DateTime){
					Property = "_resdecisiondate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("delinqlevel", DataType.Integer){
					Property = "_delinqlevel",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("flags", DataType.Integer){
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("reviewstatus", DataType.Integer){
					Property = "_reviewstatus",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("reviewusernum", DataType.Integer){
					Property = "_reviewusernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("reviewdate", DataType.DateTime){
					Property = "_reviewdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("stat", DataType.Integer){
					Property = "_stat",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
				,new ColumnDefinition("resubmitdfcynum", DataType.Integer){
					Property = "_resubmitdfcynum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0}
			};
			// The indexes pick columns by array position: [10] is physassignednum, [3] is chtnum
			// and [4] is itemnum (each paired with [1], dfcytype), and [0] is dfcynum. Inserting a
			// column shifts these without any error. For example, adding one at the start would
			// make [10] point to dateadded.
			IndexDefinition[] indexDefinitions = new IndexDefinition[4] {
				new IndexDefinition("completeddocdfcy2", new ColumnDefinition[]{
					columnDefinitions[10]}, DbSpace.Data)
				,new IndexDefinition("completeddocdfcy3", new ColumnDefinition[]{
					columnDefinitions[3]
					, columnDefinitions[1]}, DbSpace.Data)
				,new IndexDefinition("completeddocdfcy4", new ColumnDefinition[]{
					columnDefinitions[4]
					, columnDefinitions[1]}, DbSpace.Data)
				,new IndexDefinition("completeddocdfcy6", new ColumnDefinition[]{
					columnDefinitions[0]}, DbSpace.Data)
			};
			// Passes the table name, both arrays, DbSpace.Data, this type and the string
			// "dranerel". The table name literal must stay equal to what TableName returns.
			return new TableDefinition("completeddocdfcy", columnDefinitions, indexDefinitions, DbSpace.Data, typeof(completeddocdfcy), "dranerel");
		}

		#endregion
	}
}
