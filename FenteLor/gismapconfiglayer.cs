/*
 * Represents one row of the gismapconfiglayer table as a serializable data object with sixteen
 * columns. Each column is held in a private field and exposed through a property whose setter
 * hands the field, the new value and the column name to the base class's setFieldIfDifferent. The
 * static table definition built by initTableDef is created when the type initializes, and the
 * Columns descriptors and GetTableDefinition share it. InitializeColumns registers a map action
 * that binds each column to its backing field by reference. SetMaxnumKey fills the primary key
 * from the legacy key generator only while it is still zero.
 */
using Meldanix.Data;
using Meldanix.Security;
using System;
using System.Collections.Generic;

namespace FenteLor{
	[Serializable]
	public sealed class gismapconfiglayer : DataObject
	{
		/// <summary>
		/// Returns the single static definition shared by all instances instead of building one per
		/// call.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Primary key column; SetMaxnumKey treats a value of zero as not yet assigned.
		/// </summary>
		public long gismapcfglayernum {
			get { 
				return _gismapcfglayernum;
			}
			set { 
				setFieldIfDifferent<long>(ref _gismapcfglayernum, value, "gismapcfglayernum");
			}
		}
		/// <summary>
		/// Covered by the second index, gismapconfiglayer2, which is not flagged unique here, so
		/// several rows can share one value.
		/// </summary>
		public long gismapconfignum {
			get { 
				return _gismapconfignum;
			}
			set { 
				setFieldIfDifferent<long>(ref _gismapconfignum, value, "gismapconfignum");
			}
		}
		public long servicetype {
			get { 
				return _servicetype;
			}
			set { 
				setFieldIfDifferent<long>(ref _servicetype, value, "servicetype");
			}
		}
		public long serviceauthtype {
			get { 
				return _serviceauthtype;
			}
			set { 
				setFieldIfDifferent<long>(ref _serviceauthtype, value, "serviceauthtype");
			}
		}
		public string querywhereclause {
			get { 
				return _querywhereclause;
			}
			set { 
				setFieldIfDifferent<string>(ref _querywhereclause, value, "querywhereclause");
			}
		}
		public string queryoutfields {
			get { 
				return _queryoutfields;
			}
			set { 
				setFieldIfDifferent<string>(ref _queryoutfields, value, "queryoutfields");
			}
		}
		public string servicedisplayname {
			get { 
				return _servicedisplayname;
			}
			set { 
				setFieldIfDifferent<string>(ref _servicedisplayname, value, "servicedisplayname");
			}
		}
		public long layeropacity {
			get { 
				return _layeropacity;
			}
			set { 
				setFieldIfDifferent<long>(ref _layeropacity, value, "layeropacity");
			}
		}
		/// <summary>
		/// Declared as a 200-character column in initTableDef; the setter itself does not limit the
		/// length of the value.
		/// </summary>
		public string serviceuri {
			get { 
				return _serviceuri;
			}
			set { 
				setFieldIfDifferent<string>(ref _serviceuri, value, "serviceuri");
			}
		}
		public string loginclientid {
			get { 
				return _loginclientid;
			}
			set { 
				setFieldIfDifferent<string>(ref _loginclientid, value, "loginclientid");
			}
		}
		/// <summary>
		/// Stored and mapped as a plain string like the other text columns; nothing in this class
		/// transforms the value on get or set.
		/// </summary>
		public string passwordsecure {
			get { 
				return _passwordsecure;
			}
			set { 
				setFieldIfDifferent<string>(ref _passwordsecure, value, "passwordsecure");
			}
		}
		public string serviceredirecturi {
			get { 
				return _serviceredirecturi;
			}
			set { 
				setFieldIfDifferent<string>(ref _serviceredirecturi, value, "serviceredirecturi");
			}
		}
		public string querydateformat {
			get { 
				return _querydateformat;
			}
			set { 
				setFieldIfDifferent<string>(ref _querydateformat, value, "querydateformat");
			}
		}
		public long flags {
			get { 
				return _flags;
			}
			set { 
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// Declared 255 characters wide, the widest text column in this table.
		/// </summary>
		public string initvectordata {
			get { 
				return _initvectordata;
			}
			set { 
				setFieldIfDifferent<string>(ref _initvectordata, value, "initvectordata");
			}
		}
		public long cryptotype {
			get { 
				return _cryptotype;
			}
			set { 
				setFieldIfDifferent<long>(ref _cryptotype, value, "cryptotype");
			}
		}
	/// <summary>
	/// Computed from the class name on first read and cached in _tableName; the result equals the
	/// table name passed to TableDefinition in initTableDef, so renaming the class would make the
	/// two disagree.
	/// </summary>
	public static string TableName
	{
		get 
		{
			if (_tableName == null)
			{
				_tableName = typeof(gismapconfiglayer).Name;
			}
			return _tableName;
		}
	}
		private long _gismapcfglayernum;
		private long _gismapconfignum;
		private long _servicetype;
		private long _serviceauthtype;
		/// <summary>
		/// String fields start at the shared default string constant rather than null, while the
		/// long fields start at zero.
		/// </summary>
		private string _querywhereclause = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _queryoutfields = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _servicedisplayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _layeropacity;
		private string _serviceuri = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _loginclientid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _passwordsecure = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _serviceredirecturi = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _querydateformat = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _cryptotype;
		private static string _tableName;
		/// <summary>
		/// Column descriptors are created against _tableDef; reading any of them first runs the
		/// outer class's type initializer, so _tableDef is already built when DatabaseColumn.Create
		/// receives it.
		/// </summary>
		public static class Columns
		{
		public static readonly IntegerColumn GISMAPCFGLAYERNUM = DatabaseColumn.Create<IntegerColumn>("gismapcfglayernum", _tableDef);
		public static readonly IntegerColumn GISMAPCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("gismapconfignum", _tableDef);
		public static readonly IntegerColumn SERVICETYPE = DatabaseColumn.Create<IntegerColumn>("servicetype", _tableDef);
		public static readonly IntegerColumn SERVICEAUTHTYPE = DatabaseColumn.Create<IntegerColumn>("serviceauthtype", _tableDef);
		public static readonly CharColumn QUERYWHERECLAUSE = DatabaseColumn.Create<CharColumn>("querywhereclause", _tableDef);
		public static readonly CharColumn QUERYOUTFIELDS = DatabaseColumn.Create<CharColumn>("queryoutfields", _tableDef);
		public static readonly CharColumn SERVICEDISPLAYNAME = DatabaseColumn.Create<CharColumn>("servicedisplayname", _tableDef);
		public static readonly IntegerColumn LAYEROPACITY = DatabaseColumn.Create<IntegerColumn>("layeropacity", _tableDef);
		public static readonly CharColumn SERVICEURI = DatabaseColumn.Create<CharColumn>("serviceuri", _tableDef);
		public static readonly CharColumn LOGINCLIENTID = DatabaseColumn.Create<CharColumn>("loginclientid", _tableDef);
		public static readonly CharColumn PASSWORDSECURE = DatabaseColumn.Create<CharColumn>("passwordsecure", _tableDef);
		public static readonly CharColumn SERVICEREDIRECTURI = DatabaseColumn.Create<CharColumn>("serviceredirecturi", _tableDef);
		public static readonly CharColumn QUERYDATEFORMAT = DatabaseColumn.Create<CharColumn>("querydateformat", _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
		public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
		/// <summary>
		/// All lists every column in the same order as initTableDef and the map action, so a new
		/// column must be added here as well as above to be part of All.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { GISMAPCFGLAYERNUM, GISMAPCONFIGNUM, SERVICETYPE, SERVICEAUTHTYPE, QUERYWHERECLAUSE, QUERYOUTFIELDS, SERVICEDISPLAYNAME, LAYEROPACITY, SERVICEURI, LOGINCLIENTID, PASSWORDSECURE, SERVICEREDIRECTURI, QUERYDATEFORMAT, FLAGS, INITVECTORDATA, CRYPTOTYPE });
		}

		/// <summary>
		/// Compile-time constants with the same text as the names given to Columns and
		/// ColumnDefinition, usable where a constant is required, such as attribute arguments or
		/// switch labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string GISMAPCFGLAYERNUM = "gismapcfglayernum";
			public const string GISMAPCONFIGNUM = "gismapconfignum";
			public const string SERVICETYPE = "servicetype";
			public const string SERVICEAUTHTYPE = "serviceauthtype";
			public const string QUERYWHERECLAUSE = "querywhereclause";
			public const string QUERYOUTFIELDS = "queryoutfields";
			public const string SERVICEDISPLAYNAME = "servicedisplayname";
			public const string LAYEROPACITY = "layeropacity";
			public const string SERVICEURI = "serviceuri";
			public const string LOGINCLIENTID = "loginclientid";
			public const string PASSWORDSECURE = "passwordsecure";
			public const string SERVICEREDIRECTURI = "serviceredirecturi";
			public const string QUERYDATEFORMAT = "querydateformat";
			public const string FLAGS = "flags";
			public const string INITVECTORDATA = "initvectordata";
			public const string CRYPTOTYPE = "cryptotype";

		}
	/// <summary>
	/// Registers a delegate instead of mapping at once; the delegate uses this instance's fields,
	/// so whenever the mapper invokes it, it reads or writes this object.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
		{
			// Fields are passed by ref, so the mapper goes around the property setters and their
			// calls to setFieldIfDifferent.
			objectMapper.MapColumn(ref _gismapcfglayernum, Columns.GISMAPCFGLAYERNUM);
			objectMapper.MapColumn(ref _gismapconfignum, Columns.GISMAPCONFIGNUM);
			objectMapper.MapColumn(ref _servicetype, Columns.SERVICETYPE);
			objectMapper.MapColumn(ref _serviceauthtype, Columns.SERVICEAUTHTYPE);
			objectMapper.MapColumn(ref _querywhereclause, Columns.QUERYWHERECLAUSE);
			objectMapper.MapColumn(ref _queryoutfields, Columns.QUERYOUTFIELDS);
			objectMapper.MapColumn(ref _servicedisplayname, Columns.SERVICEDISPLAYNAME);
			objectMapper.MapColumn(ref _layeropacity, Columns.LAYEROPACITY);
			objectMapper.MapColumn(ref _serviceuri, Columns.SERVICEURI);
			objectMapper.MapColumn(ref _loginclientid, Columns.LOGINCLIENTID);
			objectMapper.MapColumn(ref _passwordsecure, Columns.PASSWORDSECURE);
			objectMapper.MapColumn(ref _serviceredirecturi, Columns.SERVICEREDIRECTURI);
			objectMapper.MapColumn(ref _querydateformat, Columns.QUERYDATEFORMAT);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
			objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
		});
	}

		#region KeyGenerator
		/// <summary>
		/// Example: a new object has gismapcfglayernum 0, so the first call asks KeyGenerator for a
		/// key under LegacyKeys.GISMapConfigLayerNum for dataSourceName and assigns it through the
		/// property; a second call, or a call on a row whose key is already 42, leaves the key
		/// unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (gismapcfglayernum == 0)
			{
				gismapcfglayernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISMapConfigLayerNum);
			}
		}

		/// <summary>
		/// Fixed at false for every instance of this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion
		#region TableDefinition
		/// <summary>
		/// Assigned during type initialization, which runs before any instance is created, so
		/// GetTableDefinition and InitializeColumns find it already built.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Order in this array matters: the indexes below refer to columns[0] and columns[1] by
		/// position, so inserting a definition ahead of them would move the indexes onto other
		/// columns.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("gismapcfglayernum", DataType.Integer){ Property = "_gismapcfglayernum", IsPrimary = true, MaxNumKey = 1143},new ColumnDefinition("gismapconfignum", DataType.Integer){ Property = "_gismapconfignum"},new ColumnDefinition("servicetype", DataType.Integer){ Property = "_servicetype"},new ColumnDefinition("serviceauthtype", DataType.Integer){ Property = "_serviceauthtype"},new ColumnDefinition("querywhereclause", DataType.Char, 80L){ Property = "_querywhereclause"},new ColumnDefinition("queryoutfields", DataType.Char, 80L){ Property = "_queryoutfields"},new ColumnDefinition("servicedisplayname", DataType.Char, 80L){ Property = "_servicedisplayname"},new ColumnDefinition("layeropacity", DataType.Integer){ Property = "_layeropacity"},new ColumnDefinition("serviceuri", DataType.Char, 200L){ Property = "_serviceuri"},new ColumnDefinition("loginclientid", DataType.Char, 60L){ Property = "_loginclientid"},new ColumnDefinition("passwordsecure", DataType.Char, 80L){ Property = "_passwordsecure"},new ColumnDefinition("serviceredirecturi", DataType.Char, 80L){ Property = "_serviceredirecturi"},new ColumnDefinition("querydateformat", DataType.Char, 30L){ Property = "_querydateformat"},new ColumnDefinition("flags", DataType.Integer){ Property = "_flags"},new ColumnDefinition("initvectordata", DataType.Char, 255L){ Property = "_initvectordata"},new ColumnDefinition("cryptotype", DataType.Integer){ Property = "_cryptotype"}
			};
			// gismapconfiglayer1 is unique on the primary key column; gismapconfiglayer2 covers
			// gismapconfignum and is not flagged unique; both are placed in the EcmIndex space
			// while the table uses EcmTable.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("gismapconfiglayer1", new ColumnDefinition[] { columns[0]}, DbSpace.EcmIndex) { IsUnique = true},new IndexDefinition("gismapconfiglayer2", new ColumnDefinition[] { columns[1]}, DbSpace.EcmIndex) 
			};
			// The table name given here must stay equal to the class name that TableName returns;
			// the final argument is passed through exactly as written.
			return new TableDefinition("gismapconfiglayer", columns, indexes, DbSpace.EcmTable, typeof(gismapconfiglayer), "dranerel");
		}
		#endregion
	}
}
