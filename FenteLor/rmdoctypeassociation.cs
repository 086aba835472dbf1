/*
 * Maps one row of the rmdoctypeassociation table onto an object with one string field and ten long
 * fields. A static table definition is built first, Columns entries are created from it, and
 * InitializeColumns gives the mapper a lambda that binds each field by reference. Setters record
 * changes through setFieldIfDifferent with explicit type arguments. Unlike the other table
 * classes, the definition declares no indexes and uses DbSpace.None, and the class has an explicit
 * empty constructor.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A WorkView document type association of an object: document type, keyword or keyset mapping and order.
	/// </summary>
	[System.Serializable()]
	public sealed class rmdoctypeassociation : DataObject
	{
		/// <summary>
		/// Primary key column; the definition marks it IsPrimary but, unlike the other tables,
		/// builds no index over it.
		/// </summary>
		private long _doctypeassocid;
		private long _rmobjectkey;
		private long _associationtype;
		/// <summary>
		/// On a new object, before anything is assigned, rmname holds the shared default string
		/// rather than null.
		/// </summary>
		private string _rmname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _itemtypenum;
		private long _keytypenum;
		private long _keysettablenum;
		private long _keymapid;
		private long _ufformnum;
		private long _sequenceid;
		private long _flags;
		/// <summary>
		/// Declared without an initializer; as a static reference field it still starts as null,
		/// which is the value TableName tests for.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Set in the static initializer; the Columns entries below name _tableDef without
		/// qualification, which the nested class resolves to this outer static field.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DOCTYPEASSOCID = DatabaseColumn.Create<IntegerColumn>("doctypeassocid", _tableDef);
			public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>("rmobjectkey", _tableDef);
			public static readonly IntegerColumn ASSOCIATIONTYPE = DatabaseColumn.Create<IntegerColumn>("associationtype", _tableDef);
			public static readonly CharColumn RMNAME = DatabaseColumn.Create<CharColumn>("rmname", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
			public static readonly IntegerColumn KEYMAPID = DatabaseColumn.Create<IntegerColumn>("keymapid", _tableDef);
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the eleven columns in the same order as the ColumnDefinition array, from
			/// doctypeassocid to flags.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOCTYPEASSOCID, RMOBJECTKEY, ASSOCIATIONTYPE, RMNAME, ITEMTYPENUM, KEYTYPENUM, KEYSETTABLENUM, KEYMAPID, UFFORMNUM, SEQUENCEID, FLAGS });
		}

		public static class ColumnNames
		{
			public const string DOCTYPEASSOCID = "doctypeassocid";
			public const string RMOBJECTKEY = "rmobjectkey";
			public const string ASSOCIATIONTYPE = "associationtype";
			public const string RMNAME = "rmname";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string KEYSETTABLENUM = "keysettablenum";
			public const string KEYMAPID = "keymapid";
			public const string UFFORMNUM = "ufformnum";
			public const string SEQUENCEID = "sequenceid";
			public const string FLAGS = "flags";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// The setters pass the type argument explicitly, as in setFieldIfDifferent&lt;long&gt;; this
	/// is the same call the other classes make with the type inferred from the field.
	/// </summary>
	public long doctypeassocid {
		get { return _doctypeassocid; }
		set { setFieldIfDifferent<long>(ref _doctypeassocid, value, "doctypeassocid"); }
	}
	public long rmobjectkey {
		get { return _rmobjectkey; }
		set { setFieldIfDifferent<long>(ref _rmobjectkey, value, "rmobjectkey"); }
	}
	public long associationtype {
		get { return _associationtype; }
		set { setFieldIfDifferent<long>(ref _associationtype, value, "associationtype"); }
	}
	public string rmname {
		get { return _rmname; }
		set { setFieldIfDifferent<string>(ref _rmname, value, "rmname"); }
	}
	public long itemtypenum {
		get { return _itemtypenum; }
		set { setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); }
	}
	public long keytypenum {
		get { return _keytypenum; }
		set { setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum"); }
	}
	public long keysettablenum {
		get { return _keysettablenum; }
		set { setFieldIfDifferent<long>(ref _keysettablenum, value, "keysettablenum"); }
	}
	public long keymapid {
		get { return _keymapid; }
		set { setFieldIfDifferent<long>(ref _keymapid, value, "keymapid"); }
	}
	public long ufformnum {
		get { return _ufformnum; }
		set { setFieldIfDifferent<long>(ref _ufformnum, value, "ufformnum"); }
	}
	public long sequenceid {
		get { return _sequenceid; }
		set { setFieldIfDifferent<long>(ref _sequenceid, value, "sequenceid"); }
	}
	public long flags {
		get { return _flags; }
		set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
	}

	public static string TableName {
		// Caches typeof(rmdoctypeassociation).Name on first read; the value matches the table name
		// in initTableDef only while class and table share a name.
		get { if (_tableName  == null) {_tableName = typeof(rmdoctypeassociation).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// A lambda here instead of an anonymous delegate; both produce the same delegate,
		// capturing this so each ref refers to the fields of the object being mapped.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _doctypeassocid, Columns.DOCTYPEASSOCID);
			objectMapper.MapColumn(ref _rmobjectkey, Columns.RMOBJECTKEY);
			objectMapper.MapColumn(ref _associationtype, Columns.ASSOCIATIONTYPE);
			objectMapper.MapColumn(ref _rmname, Columns.RMNAME);
			objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
			objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
			objectMapper.MapColumn(ref _keymapid, Columns.KEYMAPID);
			objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
			objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

	/// <summary>
	/// Empty: keys of this table come from its rmkey counter (non-standard key generation).
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return true; }
	}

	internal static TableDefinition initTableDef() {
		// The compiler checks the size 11 against the number of initializers, so adding a column
		// means raising the size too; the trailing comma after the last entry is allowed and adds
		// no element.
		var columns = new ColumnDefinition[11] {
				new ColumnDefinition("doctypeassocid",DataType.Integer) {Property = "_doctypeassocid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("rmobjectkey",DataType.Integer) {Property = "_rmobjectkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("associationtype",DataType.Integer) {Property = "_associationtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("rmname",DataType.Char,255) {Property = "_rmname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itemtypenum",DataType.Integer) {Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("keytypenum",DataType.Integer) {Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("keysettablenum",DataType.Integer) {Property = "_keysettablenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("keymapid",DataType.Integer) {Property = "_keymapid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("ufformnum",DataType.Integer) {Property = "_ufformnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("sequenceid",DataType.Integer) {Property = "_sequenceid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags",DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// An empty IndexDefinition array means the table gets no indexes, and DbSpace.None
		// replaces the DbSpace.USER that the other three tables use.
		return new TableDefinition("rmdoctypeassociation", columns, new IndexDefinition[0], DbSpace.None, typeof(rmdoctypeassociation), "dranerel");
	}

	/// <summary>
	/// The body is empty; field initializers such as the default rmname still run before it, so a
	/// new object starts in the same state as with an implicit constructor.
	/// </summary>
	public rmdoctypeassociation() {
	}
  }
}
