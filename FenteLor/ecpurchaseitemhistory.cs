/*
 * Maps rows of the ecpurchaseitemhistory table, nine numeric columns, onto a serializable
 * DataObject in the same way as ecpurchasehistory. A static TableDefinition comes from
 * initTableDef, typed Columns descriptors are bound to it, and a map action pairs those
 * descriptors with private fields by reference. Here SetMaxnumKey is empty, so ecpurchasenum, the
 * only primary column, is never generated by this class. It keeps whatever value the caller sets,
 * or zero on a new object.
 */
namespace FenteLor;

using Meldanix.Data;

[global::System.SerializableAttribute()]
public sealed class ecpurchaseitemhistory : DataObject {

	[System.NonSerializedAttribute()]
	private static TableDefinition _tableDef = initTableDef();

	protected internal override TableDefinition GetTableDefinition() {
		return _tableDef;
	}

	/// <summary>
	/// Each initializer reads ecpurchaseitemhistory._tableDef, which runs the outer class's static
	/// initialization first, so the definition exists before any descriptor is created. The name
	/// strings must match those in initTableDef and ColumnNames.
	/// </summary>
	public static class Columns {
		public static readonly IntegerColumn ECPURCHASENUM = DatabaseColumn.Create<IntegerColumn>("ecpurchasenum", ecpurchaseitemhistory._tableDef);
		public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", ecpurchaseitemhistory._tableDef);
		public static readonly CurrencyColumn ITEMAMOUNT = DatabaseColumn.Create<CurrencyColumn>("itemamount", ecpurchaseitemhistory._tableDef);
		public static readonly IntegerColumn ECCHARGETYPE = DatabaseColumn.Create<IntegerColumn>("ecchargetype", ecpurchaseitemhistory._tableDef);
		public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", ecpurchaseitemhistory._tableDef);
		public static readonly IntegerColumn PAGESTART = DatabaseColumn.Create<IntegerColumn>("pagestart", ecpurchaseitemhistory._tableDef);
		public static readonly IntegerColumn PAGEEND = DatabaseColumn.Create<IntegerColumn>("pageend", ecpurchaseitemhistory._tableDef);
		public static readonly IntegerColumn ACTION1NUM = DatabaseColumn.Create<IntegerColumn>("action1num", ecpurchaseitemhistory._tableDef);
		public static readonly IntegerColumn ACTION2NUM = DatabaseColumn.Create<IntegerColumn>("action2num", ecpurchaseitemhistory._tableDef);
		/// <summary>
		/// Same order as the column array passed to the TableDefinition in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			ECPURCHASENUM,
			SEQNUM,
			ITEMAMOUNT,
			ECCHARGETYPE,
			ITEMNUM,
			PAGESTART,
			PAGEEND,
			ACTION1NUM,
			ACTION2NUM
		});
	}

	/// <summary>
	/// The same nine column names as compile-time constants, for places where a constant is
	/// required.
	/// </summary>
	public static class ColumnNames {
		public const string ECPURCHASENUM = "ecpurchasenum";
		public const string SEQNUM = "seqnum";
		public const string ITEMAMOUNT = "itemamount";
		public const string ECCHARGETYPE = "ecchargetype";
		public const string ITEMNUM = "itemnum";
		public const string PAGESTART = "pagestart";
		public const string PAGEEND = "pageend";
		public const string ACTION1NUM = "action1num";
		public const string ACTION2NUM = "action2num";
	}

	/// <summary>
	/// None of the backing fields in this class has an initializer, so a new instance starts with 0
	/// in every long field and 0m in itemamount.
	/// </summary>
	private long _ecpurchasenum;

	public long ecpurchasenum {
		get {
			return _ecpurchasenum;
		}
		set {
			base.setFieldIfDifferent(ref this._ecpurchasenum, value, nameof(ecpurchasenum));
		}
	}

	private long _seqnum;

	public long seqnum {
		get {
			return _seqnum;
		}
		set {
			base.setFieldIfDifferent(ref this._seqnum, value, nameof(seqnum));
		}
	}

	/// <summary>
	/// decimal matches the Currency data type declared for itemamount in initTableDef.
	/// </summary>
	private decimal _itemamount;

	public decimal itemamount {
		get {
			return _itemamount;
		}
		set {
			base.setFieldIfDifferent(ref this._itemamount, value, nameof(itemamount));
		}
	}

	private long _ecchargetype;

	public long ecchargetype {
		get {
			return _ecchargetype;
		}
		set {
			base.setFieldIfDifferent(ref this._ecchargetype, value, nameof(ecchargetype));
		}
	}

	private long _itemnum;

	public long itemnum {
		get {
			return _itemnum;
		}
		set {
			base.setFieldIfDifferent(ref this._itemnum, value, nameof(itemnum));
		}
	}

	/// <summary>
	/// pagestart and pageend are independent longs; nothing in this class requires pagestart to be
	/// less than or equal to pageend.
	/// </summary>
	private long _pagestart;

	public long pagestart {
		get {
			return _pagestart;
		}
		set {
			base.setFieldIfDifferent(ref this._pagestart, value, nameof(pagestart));
		}
	}

	private long _pageend;

	public long pageend {
		get {
			return _pageend;
		}
		set {
			base.setFieldIfDifferent(ref this._pageend, value, nameof(pageend));
		}
	}

	private long _action1num;

	public long action1num {
		get {
			return _action1num;
		}
		set {
			base.setFieldIfDifferent(ref this._action1num, value, nameof(action1num));
		}
	}

	private long _action2num;

	public long action2num {
		get {
			return _action2num;
		}
		set {
			base.setFieldIfDifferent(ref this._action2num, value, nameof(action2num));
		}
	}

	private static string _tableName;

	/// <summary>
	/// Computed lazily from the class name, giving "ecpurchaseitemhistory", the same text as the
	/// literal in initTableDef only while the class keeps that name.
	/// </summary>
	public static string TableName {
		get {
			if ((_tableName == null)) {
				_tableName = typeof(ecpurchaseitemhistory).Name;
			}
			return _tableName;
		}
	}

	/// <summary>
	/// The lambda captures this instance, so each MapColumn call receives a ref to this object's
	/// own field paired with its typed column. The field and column types must agree: long with
	/// IntegerColumn and decimal with CurrencyColumn.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper =>
		{
			objectMapper.MapColumn(ref _ecpurchasenum, ecpurchaseitemhistory.Columns.ECPURCHASENUM);
			objectMapper.MapColumn(ref _seqnum, ecpurchaseitemhistory.Columns.SEQNUM);
			objectMapper.MapColumn(ref _itemamount, ecpurchaseitemhistory.Columns.ITEMAMOUNT);
			objectMapper.MapColumn(ref _ecchargetype, ecpurchaseitemhistory.Columns.ECCHARGETYPE);
			objectMapper.MapColumn(ref _itemnum, ecpurchaseitemhistory.Columns.ITEMNUM);
			objectMapper.MapColumn(ref _pagestart, ecpurchaseitemhistory.Columns.PAGESTART);
			objectMapper.MapColumn(ref _pageend, ecpurchaseitemhistory.Columns.PAGEEND);
			objectMapper.MapColumn(ref _action1num, ecpurchaseitemhistory.Columns.ACTION1NUM);
			objectMapper.MapColumn(ref _action2num, ecpurchaseitemhistory.Columns.ACTION2NUM);
		});
	}

	/// <summary>
	/// Empty, so no key is generated here. ecpurchasenum stays 0 on a new object unless the caller
	/// assigns it.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get {
			return false;
		}
	}

	#region "TableDefinition initialization"
	/// <summary>
	/// Called by the initializer of _tableDef. The Property strings name the private backing
	/// fields, so renaming a field also means changing its string here.
	/// </summary>
	internal static TableDefinition initTableDef() {
		global::Meldanix.Data.ColumnDefinition colECPURCHASENUM = new global::Meldanix.Data.ColumnDefinition("ecpurchasenum", global::Meldanix.Data.DataType.Int);
		colECPURCHASENUM.Property = "_ecpurchasenum";
		// ecpurchasenum is the only column marked IsPrimary, and unlike the purchase number in
		// ecpurchasehistory its MaxNumKey is 0L. seqnum is not marked primary and appears in no
		// index.
		colECPURCHASENUM.IsPrimary = true;
		colECPURCHASENUM.IsIdentity = false;
		colECPURCHASENUM.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colSEQNUM = new global::Meldanix.Data.ColumnDefinition("seqnum", global::Meldanix.Data.DataType.Int);
		colSEQNUM.Property = "_seqnum";
		colSEQNUM.IsPrimary = false;
		colSEQNUM.IsIdentity = false;
		colSEQNUM.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colITEMAMOUNT = new global::Meldanix.Data.ColumnDefinition("itemamount", global::Meldanix.Data.DataType.Currency);
		colITEMAMOUNT.Property = "_itemamount";
		colITEMAMOUNT.IsPrimary = false;
		colITEMAMOUNT.IsIdentity = false;
		colITEMAMOUNT.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colECCHARGETYPE = new global::Meldanix.Data.ColumnDefinition("ecchargetype", global::Meldanix.Data.DataType.Int);
		colECCHARGETYPE.Property = "_ecchargetype";
		colECCHARGETYPE.IsPrimary = false;
		colECCHARGETYPE.IsIdentity = false;
		colECCHARGETYPE.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colITEMNUM = new global::Meldanix.Data.ColumnDefinition("itemnum", global::Meldanix.Data.DataType.Int);
		colITEMNUM.Property = "_itemnum";
		colITEMNUM.IsPrimary = false;
		colITEMNUM.IsIdentity = false;
		colITEMNUM.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colPAGESTART = new global::Meldanix.Data.ColumnDefinition("pagestart", global::Meldanix.Data.DataType.Int);
		colPAGESTART.Property = "_pagestart";
		colPAGESTART.IsPrimary = false;
		colPAGESTART.IsIdentity = false;
		colPAGESTART.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colPAGEEND = new global::Meldanix.Data.ColumnDefinition("pageend", global::Meldanix.Data.DataType.Int);
		colPAGEEND.Property = "_pageend";
		colPAGEEND.IsPrimary = false;
		colPAGEEND.IsIdentity = false;
		colPAGEEND.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colACTION1NUM = new global::Meldanix.Data.ColumnDefinition("action1num", global::Meldanix.Data.DataType.Int);
		colACTION1NUM.Property = "_action1num";
		colACTION1NUM.IsPrimary = false;
		colACTION1NUM.IsIdentity = false;
		colACTION1NUM.MaxNumKey = 0L;
		
		global::Meldanix.Data.ColumnDefinition colACTION2NUM = new global::Meldanix.Data.ColumnDefinition("action2num", global::Meldanix.Data.DataType.Int);
		colACTION2NUM.Property = "_action2num";
		colACTION2NUM.IsPrimary = false;
		colACTION2NUM.IsIdentity = false;
		colACTION2NUM.MaxNumKey = 0L;
		
		// The single index covers only ecpurchasenum.
		global::Meldanix.Data.IndexDefinition Index1 = new global::Meldanix.Data.IndexDefinition("ecpurchaseitemhistory1", new global::Meldanix.Data.ColumnDefinition[] {
						colECPURCHASENUM}, global::Meldanix.Data.DbSpace.INDEX);
		
		// The column order here matches Columns.All, and the type argument ties the definition
		// back to this class.
		global::Meldanix.Data.TableDefinition tableDef = new global::Meldanix.Data.TableDefinition("ecpurchaseitemhistory", new global::Meldanix.Data.ColumnDefinition[] {
						colECPURCHASENUM,
						colSEQNUM,
						colITEMAMOUNT,
						colECCHARGETYPE,
						colITEMNUM,
						colPAGESTART,
						colPAGEEND,
						colACTION1NUM,
						colACTION2NUM}, new global::Meldanix.Data.IndexDefinition[] {
						Index1}, Meldanix.Data.DbSpace.INDEX, typeof(ecpurchaseitemhistory), "dranerel");
		
		return tableDef;
	}
	#endregion
}
