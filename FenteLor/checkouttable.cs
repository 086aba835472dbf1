/*
 * Maps one row of the checkouttable table to an object with eight backing fields, each exposed as
 * a property and tied to its column by reference in InitializeColumns. initTableDef builds a
 * single TableDefinition, held in _tableDef and returned by GetTableDefinition, and the Columns
 * fields are created against that same definition for queries. itemnum is the only primary column,
 * and nothing in this class generates a value for it.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A persistent document checkout: who holds it, since when, where and under which lock GUID.
	/// </summary>
	[System.Serializable()]
	public sealed class checkouttable : DataObject
	{
		private long _itemnum;
		private long _usernum;
		/// <summary>
		/// String fields start at the common default string and the date at the common default
		/// date, so a new object holds the shared defaults in any column the caller leaves unset;
		/// numeric fields start at 0.
		/// </summary>
		private string _guid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _checkouttype;
		private DateTime _checkoutdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _checkoutpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _checkoutcomment = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _registernum;
		/// <summary>
		/// Filled on the first read of TableName; concurrent first reads all store the same type
		/// name.
		/// </summary>
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Typed column handles bound by name to _tableDef for building queries; each name matches
		/// one in initTableDef, and All lists the eight in definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly CharColumn GUID = DatabaseColumn.Create<CharColumn>("guid", _tableDef);
			public static readonly IntegerColumn CHECKOUTTYPE = DatabaseColumn.Create<IntegerColumn>("checkouttype", _tableDef);
			public static readonly DateTimeColumn CHECKOUTDATE = DatabaseColumn.Create<DateTimeColumn>("checkoutdate", _tableDef);
			public static readonly CharColumn CHECKOUTPATH = DatabaseColumn.Create<CharColumn>("checkoutpath", _tableDef);
			public static readonly CharColumn CHECKOUTCOMMENT = DatabaseColumn.Create<CharColumn>("checkoutcomment", _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, USERNUM, GUID, CHECKOUTTYPE, CHECKOUTDATE, CHECKOUTPATH, CHECKOUTCOMMENT, REGISTERNUM });
		}

		/// <summary>
		/// The same eight names as plain string constants, for code that needs a name rather than a
		/// column object.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string USERNUM = "usernum";
			public const string GUID = "guid";
			public const string CHECKOUTTYPE = "checkouttype";
			public const string CHECKOUTDATE = "checkoutdate";
			public const string CHECKOUTPATH = "checkoutpath";
			public const string CHECKOUTCOMMENT = "checkoutcomment";
			public const string REGISTERNUM = "registernum";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long itemnum {
		get { return _itemnum; }
		// Each setter hands the write to setFieldIfDifferent with the backing field by reference
		// and its column name, so change tracking stays in the base class.
		set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
	}
	public long usernum {
		get { return _usernum; }
		set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
	}
	/// <summary>
	/// No length check here, although guid is defined as Char 32 in initTableDef.
	/// </summary>
	public string guid {
		get { return _guid; }
		set { setFieldIfDifferent<string>(ref _guid, value, "guid"); }
	}
	public long checkouttype {
		get { return _checkouttype; }
		set { setFieldIfDifferent<long>(ref _checkouttype, value, "checkouttype"); }
	}
	public DateTime checkoutdate {
		get { return _checkoutdate; }
		set { setFieldIfDifferent<DateTime>(ref _checkoutdate, value, "checkoutdate"); }
	}
	public string checkoutpath {
		get { return _checkoutpath; }
		set { setFieldIfDifferent<string>(ref _checkoutpath, value, "checkoutpath"); }
	}
	public string checkoutcomment {
		get { return _checkoutcomment; }
		set { setFieldIfDifferent<string>(ref _checkoutcomment, value, "checkoutcomment"); }
	}
	public long registernum {
		get { return _registernum; }
		set { setFieldIfDifferent<long>(ref _registernum, value, "registernum"); }
	}

	public static string TableName {
		// Returns "checkouttable", the type's own name, which is also the name given to the
		// TableDefinition.
		get { if (_tableName  == null) {_tableName = typeof(checkouttable).Name; } return _tableName; }
	}

	/// <summary>
	/// Pairs each backing field by reference with its column, in definition order; a field left out
	/// of this list has no column tied to it.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			objectMapper.MapColumn(ref _guid, Columns.GUID);
			objectMapper.MapColumn(ref _checkouttype, Columns.CHECKOUTTYPE);
			objectMapper.MapColumn(ref _checkoutdate, Columns.CHECKOUTDATE);
			objectMapper.MapColumn(ref _checkoutpath, Columns.CHECKOUTPATH);
			objectMapper.MapColumn(ref _checkoutcomment, Columns.CHECKOUTCOMMENT);
			objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
		});
	}

	/// <summary>
	/// Empty: the key columns are given by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	/// <summary>
	/// Standard key handling; since SetMaxnumKey does nothing, no key is drawn for itemnum.
	/// </summary>
	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	internal static TableDefinition initTableDef() {
		// itemnum is primary but neither identity nor MaxNumKey-backed; string widths are 32 for
		// guid and 255 for both checkoutpath and checkoutcomment.
		var columns = new ColumnDefinition[8] {
				new ColumnDefinition("itemnum",DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("usernum",DataType.Integer) {Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("guid",DataType.Char,32) {Property = "_guid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("checkouttype",DataType.Integer) {Property = "_checkouttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("checkoutdate",DataType.DateTime) {Property = "_checkoutdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("checkoutpath",DataType.Char,255) {Property = "_checkoutpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("checkoutcomment",DataType.Char,255) {Property = "_checkoutcomment", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("registernum",DataType.Integer) {Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No indexes and DbSpace.None, unlike the other tables here, which place theirs in IDX,
		// HYPERSTORE or USER.
		return new TableDefinition("checkouttable", columns, new IndexDefinition[0], DbSpace.None, typeof(checkouttable), "dranerel");
	}

	/// <summary>
	/// Leaves every field at its initializer value: 0 for numbers and the common defaults for the
	/// strings and the date.
	/// </summary>
	public checkouttable() {
	}
  }
}
