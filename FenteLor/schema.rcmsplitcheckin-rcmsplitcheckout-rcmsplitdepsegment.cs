/*
 * Defines three serializable row classes, rcmsplitcheckin, rcmsplitcheckout and
 * rcmsplitdepsegment, each mapping one database table through the DataObject base class. Each
 * class builds its TableDefinition once, in initTableDef, when its statics are initialized. The
 * nested Columns handles are created against that definition, and InitializeColumns binds each
 * private field to its handle. Property setters forward every change to the base
 * setFieldIfDifferent with the column name. SetMaxnumKey fills the primary key from KeyGenerator
 * only while the key is still zero, so it must run before a new row is stored if that row is to
 * get a generated key.
 */
namespace FenteLor {
	using System;
	using System.Collections.Generic;
	using Meldanix.Data;
	using FenteLor.Common;
	using Microsoft.Extensions.Logging;
	/// <summary>
	/// Row of the rcmsplitcheckin table with nine columns; splitcheckinnum is the primary key, and
	/// the other fields are plain values with no constraint beyond their column type and length.
	/// </summary>
	[Serializable()]
	public sealed class rcmsplitcheckin : DataObject {
		/// <summary>
		/// Primary key. Zero is the unassigned state that SetMaxnumKey tests for, so a new instance
		/// keeps zero until a key is generated or set.
		/// </summary>
		private long _splitcheckinnum;
		private long _splitfileinnum;
		private long _batchnum;
		/// <summary>
		/// String fields start at the shared Default.ONBASE_DEFAULT_STRING rather than null, so
		/// reading one on a fresh instance returns that default.
		/// </summary>
		private string _taxid = Default.ONBASE_DEFAULT_STRING;
		private string _providerno = Default.ONBASE_DEFAULT_STRING;
		private string _checknumber = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The date starts at the shared default date instead of DateTime's zero value.
		/// </summary>
		private System.DateTime _checkdate = Default.ONBASE_DEFAULT_DATETIME;
		private decimal _checkamount;
		private long _claimcount;
		/// <summary>
		/// One table definition for the whole type, built by initTableDef during static
		/// initialization and shared by every instance and by the Columns handles.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		public rcmsplitcheckin() {
		}
		/// <summary>
		/// Typed column handles looked up in _tableDef by name. Touching any of them first runs the
		/// outer class's static initialization, so _tableDef is already built. For the same reason,
		/// initTableDef must not read Columns, or these handles would see a null definition.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn SPLITCHECKINNUM = DatabaseColumn.Create<IntegerColumn>("splitcheckinnum", _tableDef);
			public static readonly IntegerColumn SPLITFILEINNUM = DatabaseColumn.Create<IntegerColumn>("splitfileinnum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly CharColumn TAXID = DatabaseColumn.Create<CharColumn>("taxid", _tableDef);
			public static readonly CharColumn PROVIDERNO = DatabaseColumn.Create<CharColumn>("providerno", _tableDef);
			public static readonly CharColumn CHECKNUMBER = DatabaseColumn.Create<CharColumn>("checknumber", _tableDef);
			public static readonly DateTimeColumn CHECKDATE = DatabaseColumn.Create<DateTimeColumn>("checkdate", _tableDef);
			public static readonly CurrencyColumn CHECKAMOUNT = DatabaseColumn.Create<CurrencyColumn>("checkamount", _tableDef);
			public static readonly IntegerColumn CLAIMCOUNT = DatabaseColumn.Create<IntegerColumn>("claimcount", _tableDef);
			/// <summary>
			/// All repeats the nine handles in the same order as the cols array in initTableDef and
			/// the map calls in InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> {
				SPLITCHECKINNUM,
				SPLITFILEINNUM,
				BATCHNUM,
				TAXID,
				PROVIDERNO,
				CHECKNUMBER,
				CHECKDATE,
				CHECKAMOUNT,
				CLAIMCOUNT});
		}
		/// <summary>
		/// Raw column names as compile-time constants for places that need a constant string. Each
		/// must equal the name used in initTableDef and Columns.
		/// </summary>
		public static class ColumnNames {
			public const string SPLITCHECKINNUM ="splitcheckinnum";
			public const string SPLITFILEINNUM ="splitfileinnum";
			public const string BATCHNUM ="batchnum";
			public const string TAXID ="taxid";
			public const string PROVIDERNO ="providerno";
			public const string CHECKNUMBER ="checknumber";
			public const string CHECKDATE ="checkdate";
			public const string CHECKAMOUNT ="checkamount";
			public const string CLAIMCOUNT ="claimcount";
		}
		/// <summary>
		/// Hands back the shared static definition itself, so a change made to it would affect
		/// every instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		/// <summary>
		/// Every setter passes the backing field by ref, the new value and the column name to
		/// setFieldIfDifferent. The name string has to match the column in initTableDef.
		/// </summary>
		public long splitcheckinnum {
			get {
				return this._splitcheckinnum;
			}
			set {
				base.setFieldIfDifferent(ref this._splitcheckinnum, value, "splitcheckinnum");
			}
		}
		public long splitfileinnum {
			get {
				return this._splitfileinnum;
			}
			set {
				base.setFieldIfDifferent(ref this._splitfileinnum, value, "splitfileinnum");
			}
		}
		public long batchnum {
			get {
				return this._batchnum;
			}
			set {
				base.setFieldIfDifferent(ref this._batchnum, value, "batchnum");
			}
		}
		public string taxid {
			get {
				return this._taxid;
			}
			set {
				base.setFieldIfDifferent(ref this._taxid, value, "taxid");
			}
		}
		public string providerno {
			get {
				return this._providerno;
			}
			set {
				base.setFieldIfDifferent(ref this._providerno, value, "providerno");
			}
		}
		public string checknumber {
			get {
				return this._checknumber;
			}
			set {
				base.setFieldIfDifferent(ref this._checknumber, value, "checknumber");
			}
		}
		public System.DateTime checkdate {
			get {
				return this._checkdate;
			}
			set {
				base.setFieldIfDifferent(ref this._checkdate, value, "checkdate");
			}
		}
		/// <summary>
		/// A decimal property mapped to a column declared as DataType.Currency.
		/// </summary>
		public decimal checkamount {
			get {
				return this._checkamount;
			}
			set {
				base.setFieldIfDifferent(ref this._checkamount, value, "checkamount");
			}
		}
		public long claimcount {
			get {
				return this._claimcount;
			}
			set {
				base.setFieldIfDifferent(ref this._claimcount, value, "claimcount");
			}
		}
		/// <summary>
		/// Cache for TableName; null until the first read.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Filled lazily from the CLR type's Name, which gives "rcmsplitcheckin" and matches the
		/// table name passed in initTableDef. Renaming the class would change this value but not
		/// the definition.
		/// </summary>
		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(rcmsplitcheckin).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// The mapper receives each private field by ref, so loading and saving read and write the
		/// fields directly without going through the property setters. Each field is paired with
		/// the handle of the same column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(((objectMapper) => {
				objectMapper.MapColumn(ref _splitcheckinnum, Columns.SPLITCHECKINNUM);
				objectMapper.MapColumn(ref _splitfileinnum, Columns.SPLITFILEINNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _taxid, Columns.TAXID);
				objectMapper.MapColumn(ref _providerno, Columns.PROVIDERNO);
				objectMapper.MapColumn(ref _checknumber, Columns.CHECKNUMBER);
				objectMapper.MapColumn(ref _checkdate, Columns.CHECKDATE);
				objectMapper.MapColumn(ref _checkamount, Columns.CHECKAMOUNT);
				objectMapper.MapColumn(ref _claimcount, Columns.CLAIMCOUNT);
			}));
		}
		/// <summary>
		/// Example: a new row with splitcheckinnum 0 gets the number returned by GenerateLegacyKey,
		/// written through the property setter. A row already holding 57 is left alone, so calling
		/// this twice uses only one generated key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if ((this.splitcheckinnum == 0)) {
				long tmpNum;
				tmpNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationSplitCheckInNum);
				this.splitcheckinnum = tmpNum;
			}
		}
		/// <summary>
		/// Always false for this class; the key comes from the SetMaxnumKey path above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		/// <summary>
		/// Builds the nine column definitions in a fixed order. Property names the backing field
		/// each column maps to, so renaming a field means updating that string too.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] cols = new ColumnDefinition[9];
			// The only primary column. It is not an identity column, so the database does not fill
			// it; SetMaxnumKey must supply it. It is also the only column with a nonzero
			// MaxNumKey.
			cols[0] = new ColumnDefinition("splitcheckinnum", DataType.Integer);
			cols[0].Property = "_splitcheckinnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 1203;
			cols[1] = new ColumnDefinition("splitfileinnum", DataType.Integer);
			cols[1].Property = "_splitfileinnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("batchnum", DataType.Integer);
			cols[2].Property = "_batchnum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			// Char columns carry a maximum length: 80 for taxid and providerno, 50 for
			// checknumber.
			cols[3] = new ColumnDefinition("taxid", DataType.Char, 80);
			cols[3].Property = "_taxid";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("providerno", DataType.Char, 80);
			cols[4].Property = "_providerno";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition("checknumber", DataType.Char, 50);
			cols[5].Property = "_checknumber";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6] = new ColumnDefinition("checkdate", DataType.DateTime);
			cols[6].Property = "_checkdate";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7] = new ColumnDefinition("checkamount", DataType.Currency);
			cols[7].Property = "_checkamount";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			cols[8] = new ColumnDefinition("claimcount", DataType.Integer);
			cols[8].Property = "_claimcount";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			// Three single-column indexes: a unique one on the primary key, and non-unique ones on
			// splitfileinnum and batchnum.
			IndexDefinition[] idxs = new IndexDefinition[3];
			idxs[0] = new IndexDefinition("rcmsplitcheckin1", new ColumnDefinition[] { cols[0] }, DbSpace.Tables);
			idxs[0].IsUnique = true;
			idxs[1] = new IndexDefinition("rcmsplitcheckin2", new ColumnDefinition[] { cols[1] }, DbSpace.Tables);
			idxs[2] = new IndexDefinition("rcmsplitcheckin3", new ColumnDefinition[] { cols[2] }, DbSpace.Tables);
			// The table and its indexes are both placed in DbSpace.Tables, and the definition is
			// tied to this CLR type.
			return new TableDefinition("rcmsplitcheckin", cols, idxs, DbSpace.Tables, typeof(rcmsplitcheckin), "dranerel");
		}
	}

	/// <summary>
	/// Row of the rcmsplitcheckout table. It has the same value columns as rcmsplitcheckin, its own
	/// key splitcheckoutnum, splitfileoutnum in place of splitfileinnum, and an extra
	/// splitcheckinnum column.
	/// </summary>
	[Serializable()]
	public sealed class rcmsplitcheckout : DataObject {
		/// <summary>
		/// The definition is declared here before the instance fields; that order only matters
		/// among static fields, and _tableName has no initializer, so building _tableDef first
		/// still holds.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private long _splitcheckoutnum;
		private long _splitfileoutnum;
		private long _batchnum;
		private string _taxid = Default.ONBASE_DEFAULT_STRING;
		private string _providerno = Default.ONBASE_DEFAULT_STRING;
		private string _checknumber = Default.ONBASE_DEFAULT_STRING;
		private System.DateTime _checkdate = Default.ONBASE_DEFAULT_DATETIME;
		private decimal _checkamount;
		private long _claimcount;
		/// <summary>
		/// Holds a splitcheckinnum value, the same column name as rcmsplitcheckin's key. The
		/// definition below puts no index or key generation on it, so it is set only by callers or
		/// by loading.
		/// </summary>
		private long _splitcheckinnum;
		public rcmsplitcheckout() {
		}
		/// <summary>
		/// Handles resolve against this class's own _tableDef, so SPLITCHECKINNUM here is a
		/// different handle from rcmsplitcheckin.Columns.SPLITCHECKINNUM.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn SPLITCHECKOUTNUM = DatabaseColumn.Create<IntegerColumn>("splitcheckoutnum", _tableDef);
			public static readonly IntegerColumn SPLITFILEOUTNUM = DatabaseColumn.Create<IntegerColumn>("splitfileoutnum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly CharColumn TAXID = DatabaseColumn.Create<CharColumn>("taxid", _tableDef);
			public static readonly CharColumn PROVIDERNO = DatabaseColumn.Create<CharColumn>("providerno", _tableDef);
			public static readonly CharColumn CHECKNUMBER = DatabaseColumn.Create<CharColumn>("checknumber", _tableDef);
			public static readonly DateTimeColumn CHECKDATE = DatabaseColumn.Create<DateTimeColumn>("checkdate", _tableDef);
			public static readonly CurrencyColumn CHECKAMOUNT = DatabaseColumn.Create<CurrencyColumn>("checkamount", _tableDef);
			public static readonly IntegerColumn CLAIMCOUNT = DatabaseColumn.Create<IntegerColumn>("claimcount", _tableDef);
			public static readonly IntegerColumn SPLITCHECKINNUM = DatabaseColumn.Create<IntegerColumn>("splitcheckinnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> {
				SPLITCHECKOUTNUM,
				SPLITFILEOUTNUM,
				BATCHNUM,
				TAXID,
				PROVIDERNO,
				CHECKNUMBER,
				CHECKDATE,
				CHECKAMOUNT,
				CLAIMCOUNT,
				SPLITCHECKINNUM});
		}
		public static class ColumnNames {
			public const string SPLITCHECKOUTNUM ="splitcheckoutnum";
			public const string SPLITFILEOUTNUM ="splitfileoutnum";
			public const string BATCHNUM ="batchnum";
			public const string TAXID ="taxid";
			public const string PROVIDERNO ="providerno";
			public const string CHECKNUMBER ="checknumber";
			public const string CHECKDATE ="checkdate";
			public const string CHECKAMOUNT ="checkamount";
			public const string CLAIMCOUNT ="claimcount";
			public const string SPLITCHECKINNUM ="splitcheckinnum";
		}
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public long splitcheckoutnum {
			get {
				return this._splitcheckoutnum;
			}
			set {
				base.setFieldIfDifferent(ref this._splitcheckoutnum, value, "splitcheckoutnum");
			}
		}
		public long splitfileoutnum {
			get {
				return this._splitfileoutnum;
			}
			set {
				base.setFieldIfDifferent(ref this._splitfileoutnum, value, "splitfileoutnum");
			}
		}
		public long batchnum {
			get {
				return this._batchnum;
			}
			set {
				base.setFieldIfDifferent(ref this._batchnum, value, "batchnum");
			}
		}
		public string taxid {
			get {
				return this._taxid;
			}
			set {
				base.setFieldIfDifferent(ref this._taxid, value, "taxid");
			}
		}
		public string providerno {
			get {
				return this._providerno;
			}
			set {
				base.setFieldIfDifferent(ref this._providerno, value, "providerno");
			}
		}
		public string checknumber {
			get {
				return this._checknumber;
			}
			set {
				base.setFieldIfDifferent(ref this._checknumber, value, "checknumber");
			}
		}
		public System.DateTime checkdate {
			get {
				return this._checkdate;
			}
			set {
				base.setFieldIfDifferent(ref this._checkdate, value, "checkdate");
			}
		}
		public decimal checkamount {
			get {
				return this._checkamount;
			}
			set {
				base.setFieldIfDifferent(ref this._checkamount, value, "checkamount");
			}
		}
		public long claimcount {
			get {
				return this._claimcount;
			}
			set {
				base.setFieldIfDifferent(ref this._claimcount, value, "claimcount");
			}
		}
		/// <summary>
		/// The setter is not involved in key generation; SetMaxnumKey in this class fills only
		/// splitcheckoutnum.
		/// </summary>
		public long splitcheckinnum {
			get {
				return this._splitcheckinnum;
			}
			set {
				base.setFieldIfDifferent(ref this._splitcheckinnum, value, "splitcheckinnum");
			}
		}
		private static string _tableName;
		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(rcmsplitcheckout).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Ten fields mapped in the same order as the cols array, with splitcheckinnum last.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(((objectMapper) => {
				objectMapper.MapColumn(ref _splitcheckoutnum, Columns.SPLITCHECKOUTNUM);
				objectMapper.MapColumn(ref _splitfileoutnum, Columns.SPLITFILEOUTNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _taxid, Columns.TAXID);
				objectMapper.MapColumn(ref _providerno, Columns.PROVIDERNO);
				objectMapper.MapColumn(ref _checknumber, Columns.CHECKNUMBER);
				objectMapper.MapColumn(ref _checkdate, Columns.CHECKDATE);
				objectMapper.MapColumn(ref _checkamount, Columns.CHECKAMOUNT);
				objectMapper.MapColumn(ref _claimcount, Columns.CLAIMCOUNT);
				objectMapper.MapColumn(ref _splitcheckinnum, Columns.SPLITCHECKINNUM);
			}));
		}
		/// <summary>
		/// Same rule as the check-in row: a key is generated only while splitcheckoutnum is zero,
		/// using its own legacy key entry, so the check-out and check-in keys come from separate
		/// sequences.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if ((this.splitcheckoutnum == 0)) {
				long tmpNum;
				tmpNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationSplitCheckOutNum);
				this.splitcheckoutnum = tmpNum;
			}
		}
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		/// <summary>
		/// Ten columns. The first nine match rcmsplitcheckin in type and length, apart from the key
		/// and file column names.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] cols = new ColumnDefinition[10];
			cols[0] = new ColumnDefinition("splitcheckoutnum", DataType.Integer);
			cols[0].Property = "_splitcheckoutnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 1204;
			cols[1] = new ColumnDefinition("splitfileoutnum", DataType.Integer);
			cols[1].Property = "_splitfileoutnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("batchnum", DataType.Integer);
			cols[2].Property = "_batchnum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("taxid", DataType.Char, 80);
			cols[3].Property = "_taxid";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("providerno", DataType.Char, 80);
			cols[4].Property = "_providerno";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition("checknumber", DataType.Char, 50);
			cols[5].Property = "_checknumber";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6] = new ColumnDefinition("checkdate", DataType.DateTime);
			cols[6].Property = "_checkdate";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7] = new ColumnDefinition("checkamount", DataType.Currency);
			cols[7].Property = "_checkamount";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			cols[8] = new ColumnDefinition("claimcount", DataType.Integer);
			cols[8].Property = "_claimcount";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			// Added as a plain non-key integer column with MaxNumKey 0.
			cols[9] = new ColumnDefinition("splitcheckinnum", DataType.Integer);
			cols[9].Property = "_splitcheckinnum";
			cols[9].IsPrimary = false;
			cols[9].IsIdentity = false;
			cols[9].MaxNumKey = 0;
			// Indexes cover the key (unique), splitfileoutnum and batchnum; splitcheckinnum is not
			// indexed.
			IndexDefinition[] idxs = new IndexDefinition[3];
			idxs[0] = new IndexDefinition("rcmsplitcheckout1", new ColumnDefinition[] { cols[0] }, DbSpace.Tables);
			idxs[0].IsUnique = true;
			idxs[1] = new IndexDefinition("rcmsplitcheckout2", new ColumnDefinition[] { cols[1] }, DbSpace.Tables);
			idxs[2] = new IndexDefinition("rcmsplitcheckout3", new ColumnDefinition[] { cols[2] }, DbSpace.Tables);
			return new TableDefinition("rcmsplitcheckout", cols, idxs, DbSpace.Tables, typeof(rcmsplitcheckout), "dranerel");
		}
	}
	/// <summary>
	/// Row of the rcmsplitdepsegment table: a numbered, named entry holding three integer
	/// references and a string value, with rcmsplitdepsegnum as its key.
	/// </summary>
	[Serializable()]
	public sealed class rcmsplitdepsegment : DataObject {
		/// <summary>
		/// Primary key; zero means unassigned and triggers generation in SetMaxnumKey.
		/// </summary>
		private long _rcmsplitdepsegnum;
		private string _rcmsplitdepsegname = Default.ONBASE_DEFAULT_STRING;
		private long _tablenumber;
		private long _columnnumber;
		private long _depcolumnnumber;
		/// <summary>
		/// Stored in a Char column of length 255, the widest in this file.
		/// </summary>
		private string _depvalue = Default.ONBASE_DEFAULT_STRING;
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		public rcmsplitdepsegment() {
		}
		public static class Columns {
			public static readonly IntegerColumn RCMSPLITDEPSEGNUM = DatabaseColumn.Create<IntegerColumn>("rcmsplitdepsegnum", _tableDef);
			public static readonly CharColumn RCMSPLITDEPSEGNAME = DatabaseColumn.Create<CharColumn>("rcmsplitdepsegname", _tableDef);
			public static readonly IntegerColumn TABLENUMBER = DatabaseColumn.Create<IntegerColumn>("tablenumber", _tableDef);
			public static readonly IntegerColumn COLUMNNUMBER = DatabaseColumn.Create<IntegerColumn>("columnnumber", _tableDef);
			public static readonly IntegerColumn DEPCOLUMNNUMBER = DatabaseColumn.Create<IntegerColumn>("depcolumnnumber", _tableDef);
			public static readonly CharColumn DEPVALUE = DatabaseColumn.Create<CharColumn>("depvalue", _tableDef);
			/// <summary>
			/// The six handles are listed in the same order as initTableDef and the map calls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> {
				RCMSPLITDEPSEGNUM,
				RCMSPLITDEPSEGNAME,
				TABLENUMBER,
				COLUMNNUMBER,
				DEPCOLUMNNUMBER,
				DEPVALUE});
		}
		public static class ColumnNames {
			public const string RCMSPLITDEPSEGNUM ="rcmsplitdepsegnum";
			public const string RCMSPLITDEPSEGNAME ="rcmsplitdepsegname";
			public const string TABLENUMBER ="tablenumber";
			public const string COLUMNNUMBER ="columnnumber";
			public const string DEPCOLUMNNUMBER ="depcolumnnumber";
			public const string DEPVALUE ="depvalue";
		}
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public long rcmsplitdepsegnum {
			get {
				return this._rcmsplitdepsegnum;
			}
			set {
				base.setFieldIfDifferent(ref this._rcmsplitdepsegnum, value, "rcmsplitdepsegnum");
			}
		}
		public string rcmsplitdepsegname {
			get {
				return this._rcmsplitdepsegname;
			}
			set {
				base.setFieldIfDifferent(ref this._rcmsplitdepsegname, value, "rcmsplitdepsegname");
			}
		}
		public long tablenumber {
			get {
				return this._tablenumber;
			}
			set {
				base.setFieldIfDifferent(ref this._tablenumber, value, "tablenumber");
			}
		}
		public long columnnumber {
			get {
				return this._columnnumber;
			}
			set {
				base.setFieldIfDifferent(ref this._columnnumber, value, "columnnumber");
			}
		}
		public long depcolumnnumber {
			get {
				return this._depcolumnnumber;
			}
			set {
				base.setFieldIfDifferent(ref this._depcolumnnumber, value, "depcolumnnumber");
			}
		}
		public string depvalue {
			get {
				return this._depvalue;
			}
			set {
				base.setFieldIfDifferent(ref this._depvalue, value, "depvalue");
			}
		}
		/// <summary>
		/// Lazily cached type name, "rcmsplitdepsegment", the same string given to the
		/// TableDefinition.
		/// </summary>
		private static string _tableName;
		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(rcmsplitdepsegment).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(((objectMapper) => {
				objectMapper.MapColumn(ref _rcmsplitdepsegnum, Columns.RCMSPLITDEPSEGNUM);
				objectMapper.MapColumn(ref _rcmsplitdepsegname, Columns.RCMSPLITDEPSEGNAME);
				objectMapper.MapColumn(ref _tablenumber, Columns.TABLENUMBER);
				objectMapper.MapColumn(ref _columnnumber, Columns.COLUMNNUMBER);
				objectMapper.MapColumn(ref _depcolumnnumber, Columns.DEPCOLUMNNUMBER);
				objectMapper.MapColumn(ref _depvalue, Columns.DEPVALUE);
			}));
		}
		/// <summary>
		/// Example: rcmsplitdepsegnum 0 gets a key from the
		/// RevenueCycleManagementSplitDepsegmentNum entry; any nonzero value is kept.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if ((this.rcmsplitdepsegnum == 0)) {
				long tmpNum;
				tmpNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementSplitDepsegmentNum);
				this.rcmsplitdepsegnum = tmpNum;
			}
		}
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		/// <summary>
		/// Six columns: the key, a 50-character name, three integer number columns and the
		/// 255-character depvalue.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] cols = new ColumnDefinition[6];
			cols[0] = new ColumnDefinition("rcmsplitdepsegnum", DataType.Integer);
			cols[0].Property = "_rcmsplitdepsegnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 1196;
			cols[1] = new ColumnDefinition("rcmsplitdepsegname", DataType.Char, 50);
			cols[1].Property = "_rcmsplitdepsegname";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("tablenumber", DataType.Integer);
			cols[2].Property = "_tablenumber";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("columnnumber", DataType.Integer);
			cols[3].Property = "_columnnumber";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("depcolumnnumber", DataType.Integer);
			cols[4].Property = "_depcolumnnumber";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition("depvalue", DataType.Char, 255);
			cols[5].Property = "_depvalue";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			// Only the unique key index exists. Unlike the two tables above, both the index and
			// the table are placed in DbSpace.Indexes.
			IndexDefinition[] idxs = new IndexDefinition[1];
			idxs[0] = new IndexDefinition("rcmsplitdepsegment1", new ColumnDefinition[] { cols[0] }, DbSpace.Indexes);
			idxs[0].IsUnique = true;
			return new TableDefinition("rcmsplitdepsegment", cols, idxs, DbSpace.Indexes, typeof(rcmsplitdepsegment), "dranerel");
		}
	}
}
