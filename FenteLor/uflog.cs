/*
 * Holds one row of the uflog table as a serializable data object with fourteen columns: numeric
 * keys, three fixed-length string keys, an action code, old and new string values, user and
 * register numbers, and a log date. Each property setter passes its value and column name to
 * setFieldIfDifferent. InitializeColumns ties each backing field to its Columns entry for the
 * object mapper. The table layout and indexes are built once, when the class is statically
 * initialized, by initTableDef. SetMaxnumKey fills in the primary key only while it is still zero.
 */
using System;

using Meldanix.Data;

namespace FenteLor {
	[Serializable]
	public sealed class uflog : DataObject {
		#region TableDefintion
		/// <summary>
		/// Returns the one static definition shared by every instance, so each uflog describes the
		/// same table.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		#endregion

		#region Columns
		/// <summary>
		/// Starts at 0, and SetMaxnumKey reads 0 as "no key assigned yet".
		/// </summary>
		private long _uflognum;
		/// <summary>
		/// The setter passes ColumnNames.UFLOGNUM, so that constant must stay equal to the column
		/// name used in Columns and initTableDef.
		/// </summary>
		public long uflognum { get { return _uflognum; } set { setFieldIfDifferent(ref _uflognum, value, ColumnNames.UFLOGNUM); } }
		private long _ufformnum;
		public long ufformnum { get { return _ufformnum; } set { setFieldIfDifferent(ref _ufformnum, value, ColumnNames.UFFORMNUM); } }
		private long _formrevnum;
		public long formrevnum { get { return _formrevnum; } set { setFieldIfDifferent(ref _formrevnum, value, ColumnNames.FORMREVNUM); } }
		private long _itemnum;
		public long itemnum { get { return _itemnum; } set { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); } }
		private long _docrevnum;
		public long docrevnum { get { return _docrevnum; } set { setFieldIfDifferent(ref _docrevnum, value, ColumnNames.DOCREVNUM); } }
		/// <summary>
		/// The string fields and logdate start from the Common.Default values instead of null, so
		/// an unset field is never a null reference; the long fields start at 0.
		/// </summary>
		private string _ufparentkey = Common.Default.ONBASE_DEFAULT_STRING;
		public string ufparentkey { get { return _ufparentkey; } set { setFieldIfDifferent(ref _ufparentkey, value, ColumnNames.UFPARENTKEY); } }
		private string _ufinstancekey = Common.Default.ONBASE_DEFAULT_STRING;
		public string ufinstancekey { get { return _ufinstancekey; } set { setFieldIfDifferent(ref _ufinstancekey, value, ColumnNames.UFINSTANCEKEY); } }
		private string _uffieldkey = Common.Default.ONBASE_DEFAULT_STRING;
		public string uffieldkey { get { return _uffieldkey; } set { setFieldIfDifferent(ref _uffieldkey, value, ColumnNames.UFFIELDKEY); } }
		private long _action;
		public long action { get { return _action; } set { setFieldIfDifferent(ref _action, value, ColumnNames.ACTION); } }
		private string _oldvalue = Common.Default.ONBASE_DEFAULT_STRING;
		public string oldvalue { get { return _oldvalue; } set { setFieldIfDifferent(ref _oldvalue, value, ColumnNames.OLDVALUE); } }
		private string _newvalue = Common.Default.ONBASE_DEFAULT_STRING;
		public string newvalue { get { return _newvalue; } set { setFieldIfDifferent(ref _newvalue, value, ColumnNames.NEWVALUE); } }
		private long _usernum;
		public long usernum { get { return _usernum; } set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); } }
		private long _registernum;
		public long registernum { get { return _registernum; } set { setFieldIfDifferent(ref _registernum, value, ColumnNames.REGISTERNUM); } }
		private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime logdate { get { return _logdate; } set { setFieldIfDifferent(ref _logdate, value, ColumnNames.LOGDATE); } }
		#endregion
		/// <summary>
		/// Typed column handles for building queries against this table; each is registered with
		/// _tableDef. initTableDef never touches this class, so creating these handles cannot loop
		/// back into building the table definition.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn UFLOGNUM = DatabaseColumn.Create<IntegerColumn>("uflognum", _tableDef);
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
			public static readonly IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly CharColumn UFPARENTKEY = DatabaseColumn.Create<CharColumn>("ufparentkey", _tableDef);
			public static readonly CharColumn UFINSTANCEKEY = DatabaseColumn.Create<CharColumn>("ufinstancekey", _tableDef);
			public static readonly CharColumn UFFIELDKEY = DatabaseColumn.Create<CharColumn>("uffieldkey", _tableDef);
			public static readonly IntegerColumn ACTION = DatabaseColumn.Create<IntegerColumn>("action", _tableDef);
			public static readonly CharColumn OLDVALUE = DatabaseColumn.Create<CharColumn>("oldvalue", _tableDef);
			public static readonly CharColumn NEWVALUE = DatabaseColumn.Create<CharColumn>("newvalue", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			/// <summary>
			/// Lists the fourteen columns in the same order as the backing fields, the ColumnNames
			/// constants, the mapper calls and colDefs; a column added elsewhere must be added here
			/// too.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				UFLOGNUM,
				UFFORMNUM,
				FORMREVNUM,
				ITEMNUM,
				DOCREVNUM,
				UFPARENTKEY,
				UFINSTANCEKEY,
				UFFIELDKEY,
				ACTION,
				OLDVALUE,
				NEWVALUE,
				USERNUM,
				REGISTERNUM,
				LOGDATE
			);
		}
		
		/// <summary>
		/// Plain string constants, usable where a compile-time value is required, such as attribute
		/// arguments or switch cases; each must match its column name in initTableDef.
		/// </summary>
		public static class ColumnNames {
			public const string UFLOGNUM = "uflognum";
			public const string UFFORMNUM = "ufformnum";
			public const string FORMREVNUM = "formrevnum";
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string UFPARENTKEY = "ufparentkey";
			public const string UFINSTANCEKEY = "ufinstancekey";
			public const string UFFIELDKEY = "uffieldkey";
			public const string ACTION = "action";
			public const string OLDVALUE = "oldvalue";
			public const string NEWVALUE = "newvalue";
			public const string USERNUM = "usernum";
			public const string REGISTERNUM = "registernum";
			public const string LOGDATE = "logdate";
		}
		/// <summary>
		/// Filled on first read of TableName and reused after that.
		/// </summary>
		private static string _tableName;
		public static string TableName {
			get {
				// If two threads read TableName for the first time at once, both may assign it,
				// but they assign the same value, typeof(uflog).Name, which is "uflog".
				if (null == _tableName) {
					_tableName = typeof(uflog).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers a delegate instead of mapping right away; the mapper invokes it with each
		/// field passed by ref, so it reads and writes the private fields directly.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Mapping writes the backing fields without going through the property setters, so
			// setFieldIfDifferent does not run for loaded values.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _uflognum, Columns.UFLOGNUM);
				objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
				objectMapper.MapColumn(ref _formrevnum, Columns.FORMREVNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
				objectMapper.MapColumn(ref _ufparentkey, Columns.UFPARENTKEY);
				objectMapper.MapColumn(ref _ufinstancekey, Columns.UFINSTANCEKEY);
				objectMapper.MapColumn(ref _uffieldkey, Columns.UFFIELDKEY);
				objectMapper.MapColumn(ref _action, Columns.ACTION);
				objectMapper.MapColumn(ref _oldvalue, Columns.OLDVALUE);
				objectMapper.MapColumn(ref _newvalue, Columns.NEWVALUE);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
			});
		}
		/// <summary>
		/// Assigns a new primary key from the legacy key generator for the named data source.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName) {
			// Only a zero key is replaced. A new row with uflognum 0 gets a generated number,
			// while a row whose uflognum is already 42 keeps 42, so calling this again does not
			// change an existing key.
			if (this.uflognum == 0) {
				this.uflognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFLogNum);
			}
		}
		/// <summary>
		/// Returning false leaves key generation on the standard path, which for this table is the
		/// SetMaxnumKey override above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		/// <summary>
		/// The definition is built once when the type is initialized, and every instance and every
		/// Columns handle share it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Builds column definitions, indexes and table metadata; it depends on nothing but its own
		/// literals.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// Each Property string names the private backing field for its column. Only uflognum
			// is marked as primary, and only it has a nonzero MaxNumKey. The string columns are
			// fixed-length with widths of 75, 255 and 250.
			var colDefs = new ColumnDefinition[] {
				new ColumnDefinition("uflognum", DataType.Int64) {Property = "_uflognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 644},
				new ColumnDefinition("ufformnum", DataType.Int64) {Property = "_ufformnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("formrevnum", DataType.Int64) {Property = "_formrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itemnum", DataType.Int64) {Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("docrevnum", DataType.Int64) {Property = "_docrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("ufparentkey", DataType.StringFixedLength, 75) {Property = "_ufparentkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("ufinstancekey", DataType.StringFixedLength, 75) {Property = "_ufinstancekey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("uffieldkey", DataType.StringFixedLength, 75) {Property = "_uffieldkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("action", DataType.Int64) {Property = "_action", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("oldvalue", DataType.StringFixedLength, 255) {Property = "_oldvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("newvalue", DataType.StringFixedLength, 250) {Property = "_newvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("usernum", DataType.Int64) {Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("registernum", DataType.Int64) {Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("logdate", DataType.DateTime) {Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};
			// The indexes refer to columns by position in colDefs: 0 is uflognum, which gets the
			// unique index, and 3 is itemnum, which gets a non-unique one. If colDefs is
			// reordered, these positions must be updated.
			var indexDefs = new IndexDefinition[] {
				new IndexDefinition("uflog1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Bitmap) {IsUnique = true},
				new IndexDefinition("uflog2", new ColumnDefinition[] { colDefs[3] }, DbSpace.Bitmap)
			};
			// The table name passed here is "uflog", the same value TableName returns, and
			// typeof(uflog) ties the definition to this class.
			return new TableDefinition("uflog", colDefs, indexDefs, DbSpace.Bitmap, typeof(uflog), "dranerel");
		}
	}
}
