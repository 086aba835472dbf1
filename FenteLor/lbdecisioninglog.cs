/*
 * Maps one row of the lbdecisioninglog table to a serializable object. Each of its fifteen columns
 * lives in a private field behind a property whose setter passes the value and column name to
 * setFieldIfDifferent. A static TableDefinition, built once by initTableDef, gives column types,
 * widths, the primary key and two indexes, and the nested Columns descriptors are created against
 * that same definition. InitializeColumns binds each backing field by reference to its descriptor,
 * so the fields, Columns, ColumnNames and the Property strings in initTableDef must all name the
 * same fifteen columns. SetMaxnumKey fills the primary key from the legacy key generator only
 * while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// lbdecisioninglog table for IntelliCheck and IntelliCheckRAS.
	/// </summary>
	[Serializable]
	public sealed class lbdecisioninglog : DataObject
	{
		#region Properties

		/// <summary>
		/// Primary key for this table. Unique ID of every row. 
		/// Foreign key to Exceptinfo.DecisionLogNum, LBAdjLineData.DecisionLogNum, LogisticData.DecisionLogNum, and Transactions.DecisionLogNum.
		/// </summary>
		public long decisionlognum {
			get {
				return _decisionlognum;
			}
			set {
                // The column name passed here must match the name used in Columns, ColumnNames and
                // initTableDef, and every setter below follows this same pattern.
                this.setFieldIfDifferent(ref this._decisionlognum, value, "decisionlognum");
			}
		}

		/// <summary>
		/// Row's insertion date.
		/// </summary>
		public System.DateTime logdate {
			get {
				return _logdate;
			}
			set {
				this.setFieldIfDifferent(ref this._logdate, value, "logdate");
			}
		}

		/// <summary>
		/// Capture date of the item that generated the decision.
		/// </summary>
		public System.DateTime depositdate {
			get {
				return _depositdate;
			}
			set {
				this.setFieldIfDifferent(ref this._depositdate, value, "depositdate");
			}
		}

		/// <summary>
		/// Exception ID, related to exceptinfo table.
		/// </summary>
		public long exceptinfonum {
			get {
				return _exceptinfonum;
			}
			set {
				this.setFieldIfDifferent(ref this._exceptinfonum, value, "exceptinfonum");
			}
		}

		/// <summary>
		/// The decisioning user. 
		/// </summary>
		public string externaluserid {
			get {
				return _externaluserid;
			}
			set {
				this.setFieldIfDifferent(ref this._externaluserid, value, "externaluserid");
			}
		}

		/// <summary>
		/// Legacy LTA actions.
		/// </summary>
		public long actionnum {
			get {
				return _actionnum;
			}
			set {
				this.setFieldIfDifferent(ref this._actionnum, value, "actionnum");
			}
		}

		/// <summary>
		/// Lockbox number from Item data record.
		/// </summary>
		public long lockboxnum {
			get {
				return _lockboxnum;
			}
			set {
				this.setFieldIfDifferent(ref this._lockboxnum, value, "lockboxnum");
			}
		}

		/// <summary>
		/// Batch number from Item data record.
		/// </summary>
		public string alphaisbatchnum {
			get {
				return _alphaisbatchnum;
			}
			set {
				this.setFieldIfDifferent(ref this._alphaisbatchnum, value, "alphaisbatchnum");
			}
		}

		/// <summary>
		/// Transaction number from Item data record
		/// </summary>
		public long transactionnum {
			get {
				return _transactionnum;
			}
			set {
				this.setFieldIfDifferent(ref this._transactionnum, value, "transactionnum");
			}
		}

		/// <summary>
		/// Item type from Item data record
		/// </summary>
		public long itemtypenum {
			get {
				return _itemtypenum;
			}
			set {
				this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
			}
		}

		/// <summary>
		/// Item number from Item data record
		/// </summary>
		public long itemnum {
			get {
				return _itemnum;
			}
			set {
				this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
			}
		}

		/// <summary>
		/// Item data record number, legacy LTA zero padded format
		/// </summary>
		public long seqnum {
			get {
				return _seqnum;
			}
			set {
				this.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
			}
		}

		/// <summary>
		/// New LTA only
		/// </summary>
		public long keytypenum {
			get {
				return _keytypenum;
			}
			set {
				this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
			}
		}

		/// <summary>
		/// Introduced in Enterprise Edition Update 3.
		/// </summary>
		public string lbvalue1 {
			get {
				return _lbvalue1;
			}
			set {
				this.setFieldIfDifferent(ref this._lbvalue1, value, "lbvalue1");
			}
		}


		/// <summary>
		/// Introduced in Enterprise Edition Update 3.
		/// </summary>
		public string lbvalue2 {
			get {
				return _lbvalue2;
			}
			set {
				this.setFieldIfDifferent(ref this._lbvalue2, value, "lbvalue2");
			}
		}

		/// <summary>
		/// Typed column descriptors, each created against _tableDef. These initializers read the
		/// outer class's static field, so the outer type's static initializer, and with it
		/// initTableDef, has run before any descriptor is built.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each name string must match a ColumnDefinition name in initTableDef, and the
			/// descriptor type follows that definition's DataType: IntegerColumn for Integer,
			/// DateTimeColumn for DateTime and CharColumn for Char.
			/// </summary>
			public static readonly IntegerColumn DECISIONLOGNUM = DatabaseColumn.Create<IntegerColumn>("decisionlognum", _tableDef);
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			public static readonly DateTimeColumn DEPOSITDATE = DatabaseColumn.Create<DateTimeColumn>("depositdate", _tableDef);
			public static readonly IntegerColumn EXCEPTINFONUM = DatabaseColumn.Create<IntegerColumn>("exceptinfonum", _tableDef);
			public static readonly CharColumn EXTERNALUSERID = DatabaseColumn.Create<CharColumn>("externaluserid", _tableDef);
			public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
			public static readonly CharColumn ALPHAISBATCHNUM = DatabaseColumn.Create<CharColumn>("alphaisbatchnum", _tableDef);
			public static readonly IntegerColumn TRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("transactionnum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn LBVALUE1 = DatabaseColumn.Create<CharColumn>("lbvalue1", _tableDef);
			public static readonly CharColumn LBVALUE2 = DatabaseColumn.Create<CharColumn>("lbvalue2", _tableDef);
			/// <summary>
			/// Lists all fifteen descriptors in the same order as the columns array in
			/// initTableDef. A new column has to be added here as well as to the mapper and the
			/// definition.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DECISIONLOGNUM, LOGDATE, DEPOSITDATE, EXCEPTINFONUM, EXTERNALUSERID, ACTIONNUM, LOCKBOXNUM, ALPHAISBATCHNUM, TRANSACTIONNUM, ITEMTYPENUM, ITEMNUM, SEQNUM, KEYTYPENUM, LBVALUE1, LBVALUE2 });
		}

		/// <summary>
		/// Holds the same fifteen names as compile-time string constants, for places that need a
		/// constant, such as switch labels or attribute arguments.
		/// </summary>
		public static class ColumnNames
		{
			public const string DECISIONLOGNUM = "decisionlognum";
			public const string LOGDATE = "logdate";
			public const string DEPOSITDATE = "depositdate";
			public const string EXCEPTINFONUM = "exceptinfonum";
			public const string EXTERNALUSERID = "externaluserid";
			public const string ACTIONNUM = "actionnum";
			public const string LOCKBOXNUM = "lockboxnum";
			public const string ALPHAISBATCHNUM = "alphaisbatchnum";
			public const string TRANSACTIONNUM = "transactionnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string ITEMNUM = "itemnum";
			public const string SEQNUM = "seqnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string LBVALUE1 = "lbvalue1";
			public const string LBVALUE2 = "lbvalue2";
		}

		public static string TableName
		{
			get
			{
				// Computed on first read and then cached in _tableName. The value is the class
				// name, lbdecisioninglog, which matches the table name given to TableDefinition;
				// renaming the class would change this value but not the definition.
				if (_tableName == null)
				{
					_tableName = typeof(lbdecisioninglog).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#region Member Variables

		/// <summary>
		/// Built once when the type is initialized and shared by every instance. GetTableDefinition
		/// returns it, and the Columns descriptors are created against it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// A new row starts with key 0, which SetMaxnumKey treats as unassigned. The other numeric
		/// fields also start at 0.
		/// </summary>
		private long _decisionlognum = 0;
		/// <summary>
		/// Dates and strings start from the shared values in FenteLor.Common.Default rather than
		/// from the language defaults.
		/// </summary>
		private System.DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime _depositdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _exceptinfonum = 0;
		private string _externaluserid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _actionnum = 0;
		private long _lockboxnum = 0;
		private string _alphaisbatchnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _transactionnum = 0;
		private long _itemtypenum = 0;
		private long _itemnum = 0;
		private long _seqnum = 0;
		private long _keytypenum = 0;
		private string _lbvalue1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _lbvalue2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		#endregion

		#region Constructor

		public lbdecisioninglog()
			: base()
		{
		}

		#endregion
		#region methods

		/// <summary>
		/// Returns the shared static definition, so every instance reports the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Registers a callback that binds each private field by reference to its typed descriptor.
		/// The binding is to the fields themselves, not to the properties and their setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The order mirrors the columns array in initTableDef; a column left out here has
				// no field bound to it.
				objectMapper.MapColumn(ref this._decisionlognum, Columns.DECISIONLOGNUM);
				objectMapper.MapColumn(ref this._logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref this._depositdate, Columns.DEPOSITDATE);
				objectMapper.MapColumn(ref this._exceptinfonum, Columns.EXCEPTINFONUM);
				objectMapper.MapColumn(ref this._externaluserid, Columns.EXTERNALUSERID);
				objectMapper.MapColumn(ref this._actionnum, Columns.ACTIONNUM);
				objectMapper.MapColumn(ref this._lockboxnum, Columns.LOCKBOXNUM);
				objectMapper.MapColumn(ref this._alphaisbatchnum, Columns.ALPHAISBATCHNUM);
				objectMapper.MapColumn(ref this._transactionnum, Columns.TRANSACTIONNUM);
				objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._lbvalue1, Columns.LBVALUE1);
				objectMapper.MapColumn(ref this._lbvalue2, Columns.LBVALUE2);

			});
		}

		/// <summary>
		/// Assigns the primary key from KeyGenerator.GenerateLegacyKey, using the DecisionLogNum
		/// legacy key and the given data source name, but only while the key is 0. A caller that
		/// has already set decisionlognum keeps that value, and a second call does not draw another
		/// key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (decisionlognum == 0)
			{
				// Assigns through the property, so the new key goes through setFieldIfDifferent
				// like any other change.
				decisionlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DecisionLogNum);
			}
		}

		/// <summary>
		/// Fixed at false for this table; SetMaxnumKey is the only place in this class that assigns
		/// a key.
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
		/// Builds fifteen column definitions whose Property strings name the private backing
		/// fields, then two indexes that refer to columns by their position in the array.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[15];
			columns[0] = new ColumnDefinition("decisionlognum", DataType.Integer);
			// This string must equal the backing field's name exactly, so it has to be kept in
			// step when a field is renamed.
			columns[0].Property = "_decisionlognum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// Only the primary key column has a nonzero MaxNumKey; every other column sets it to
			// 0.
			columns[0].MaxNumKey = 309;
			columns[1] = new ColumnDefinition("logdate", DataType.DateTime);
			columns[1].Property = "_logdate";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("depositdate", DataType.DateTime);
			columns[2].Property = "_depositdate";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("exceptinfonum", DataType.Integer);
			columns[3].Property = "_exceptinfonum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			// Char columns take a width as the third argument: 30 here, 20 for alphaisbatchnum,
			// and 250 for lbvalue1 and lbvalue2.
			columns[4] = new ColumnDefinition("externaluserid", DataType.Char, 30);
			columns[4].Property = "_externaluserid";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("actionnum", DataType.Integer);
			columns[5].Property = "_actionnum";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("lockboxnum", DataType.Integer);
			columns[6].Property = "_lockboxnum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("alphaisbatchnum", DataType.Char, 20);
			columns[7].Property = "_alphaisbatchnum";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("transactionnum", DataType.Integer);
			columns[8].Property = "_transactionnum";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("itemtypenum", DataType.Integer);
			columns[9].Property = "_itemtypenum";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition("itemnum", DataType.Integer);
			columns[10].Property = "_itemnum";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new ColumnDefinition("seqnum", DataType.Integer);
			columns[11].Property = "_seqnum";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			columns[12] = new ColumnDefinition("keytypenum", DataType.Integer);
			columns[12].Property = "_keytypenum";
			columns[12].IsPrimary = false;
			columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
			columns[13] = new ColumnDefinition("lbvalue1", DataType.Char, 250);
			columns[13].Property = "_lbvalue1";
			columns[13].IsPrimary = false;
			columns[13].IsIdentity = false;
			columns[13].MaxNumKey = 0;
			columns[14] = new ColumnDefinition("lbvalue2", DataType.Char, 250);
			columns[14].Property = "_lbvalue2";
			columns[14].IsPrimary = false;
			columns[14].IsIdentity = false;
			columns[14].MaxNumKey = 0;
			// Indexes take ColumnDefinition objects from the array above by position, so
			// reordering that array changes which columns each index covers.
			IndexDefinition[] indexes = new IndexDefinition[2];
			// Single-column index on the primary key, decisionlognum.
			indexes[0] = new IndexDefinition("lbdecisioninglog1", new ColumnDefinition[] {
						columns[0]}, DbSpace.Default);
			// Composite index over depositdate, lockboxnum, alphaisbatchnum, transactionnum,
			// itemnum, keytypenum and logdate, in that order. Under ordinary index rules, queries
			// that filter on a leading part of this list, starting with depositdate, can use it.
			indexes[1] = new IndexDefinition("lbdecisioninglog2", new ColumnDefinition[] {
						columns[2],
						columns[6],
						columns[7],
						columns[8],
						columns[10],
						columns[12],
						columns[1]}, DbSpace.Default);
			// The table is placed in the default space and belongs to the "dranerel" schema.
			return new TableDefinition("lbdecisioninglog", columns, indexes, DbSpace.Default, typeof(lbdecisioninglog), "dranerel");
		}
		#endregion

	}

}
