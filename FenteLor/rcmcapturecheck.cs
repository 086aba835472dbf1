using System;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// This class represents a single record in rcmcapturecheck and its associated column definitions.
	/// </summary>
	[Serializable]
	public sealed class rcmcapturecheck : DataObject {
		/// <summary>
		/// The date and string fields start from the shared schema defaults rather than from the
		/// CLR defaults, so an unset value matches what other tables store for "no value".
		/// </summary>
		private System.DateTime _checkdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _checknumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _accountnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _eobroutingnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Gets this table's definition
		/// </summary>
		/// <returns>Meldanix.Data.TableDefinition describing the DataObject</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Constructors 

		/// <summary>
		/// Create a new rcmcapturecheck.
		/// </summary>
		public rcmcapturecheck() : base()
		{
		}

		#endregion

		#region Public Properties 

		/// <summary>
		/// The table definition is shared by every instance and rebuilt by the static initializer,
		/// so it is kept out of serialized records.
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// rcmcapchecknum maps to the rcmcapchecknum column in the database.
		/// 
		/// Column Type: Integer
		/// Required: True
		/// Max Num Key Type: 1104 (LegacyKeys.RevenueCycleManagementCaptureCheckNum)
		/// </summary>
		public long rcmcapchecknum
		{
			get {
				return this._rcmcapchecknum;
			}
			set { 
				// Setting the key only through this setter lets the base class record the change
				// by column name. An unchanged value leaves the record unmarked.
				this.setFieldIfDifferent(ref this._rcmcapchecknum, value, "rcmcapchecknum");
			}
		}
		private long _rcmcapchecknum;

		/// <summary>
		/// payoritemnum maps to the payoritemnum column in the database.
		/// 
		/// Column Type: Integer
		/// </summary>
		public long payoritemnum
		{
			get {
				return this._payoritemnum;
			}
			set { 
				this.setFieldIfDifferent(ref this._payoritemnum, value, "payoritemnum");
			}
		}
		private long _payoritemnum;

		/// <summary>
		/// batchnum maps to the batchnum column in the database.
		/// 
		/// Column Type: Integer
		/// </summary>
		public long batchnum
		{
			get {
				return this._batchnum;
			}
			set { 
				this.setFieldIfDifferent(ref this._batchnum, value, "batchnum");
			}
		}
		private long _batchnum;

		/// <summary>
		/// itemnum maps to the itemnum column in the database.
		/// 
		/// Column Type: Integer
		/// </summary>
		public long itemnum
		{
			get {
				return this._itemnum;
			}
			set { 
				this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
			}
		}
		private long _itemnum;

		/// <summary>
		/// checkamount maps to the checkamount column in the database.
		/// 
		/// Column Type: Currency
		/// </summary>
		public decimal checkamount
		{
			get {
				return this._checkamount;
			}
			set { 
				this.setFieldIfDifferent(ref this._checkamount, value, "checkamount");
			}
		}
		private decimal _checkamount;

		/// <summary>
		/// checkdate maps to the checkdate column in the database.
		/// 
		/// Column Type: DateTime
		/// </summary>
		public System.DateTime checkdate
		{
			get {
				return this._checkdate;
			}
			set { 
				this.setFieldIfDifferent(ref this._checkdate, value, "checkdate");
			}
		}
		/// <summary>
		/// checknumber maps to the checknumber column in the database.
		/// 
		/// Column Type: Char
		/// Column Size: 50
		/// </summary>
		public string checknumber
		{
			get {
				return this._checknumber;
			}
			set { 
				this.setFieldIfDifferent(ref this._checknumber, value, "checknumber");
			}
		}
		/// <summary>
		/// accountnumber maps to the accountnumber column in the database.
		/// 
		/// Column Type: Char
		/// Column Size: 50
		/// </summary>
		public string accountnumber
		{
			get {
				return this._accountnumber;
			}
			set { 
				this.setFieldIfDifferent(ref this._accountnumber, value, "accountnumber");
			}
		}
		/// <summary>
		/// eobroutingnumber maps to the eobroutingnumber column in the database.
		/// 
		/// Column Type: Char
		/// Column Size: 50
		/// </summary>
		public string eobroutingnumber
		{
			get {
				return this._eobroutingnumber;
			}
			set { 
				this.setFieldIfDifferent(ref this._eobroutingnumber, value, "eobroutingnumber");
			}
		}
		/// <summary>
		/// checkpagenum maps to the checkpagenum column in the database.
		/// 
		/// Column Type: Integer
		/// </summary>
		public long checkpagenum
		{
			get {
				return this._checkpagenum;
			}
			set { 
				this.setFieldIfDifferent(ref this._checkpagenum, value, "checkpagenum");
			}
		}
		private long _checkpagenum;

		/// <summary>
		/// checkpagecount maps to the checkpagecount column in the database.
		/// 
		/// Column Type: Integer
		/// </summary>
		public long checkpagecount
		{
			get {
				return this._checkpagecount;
			}
			set { 
				this.setFieldIfDifferent(ref this._checkpagecount, value, "checkpagecount");
			}
		}
		private long _checkpagecount;

		/// <summary>
		/// originalitemnum maps to the originalitemnum column in the database.
		/// 
		/// Column Type: Integer
		/// </summary>
		public long originalitemnum
		{
			get {
				return this._originalitemnum;
			}
			set { 
				this.setFieldIfDifferent(ref this._originalitemnum, value, "originalitemnum");
			}
		}
		private long _originalitemnum;

		/// <summary>
		/// originalpagenum maps to the originalpagenum column in the database.
		/// 
		/// Column Type: Integer
		/// </summary>
		public long originalpagenum
		{
			get {
				return this._originalpagenum;
			}
			set { 
				this.setFieldIfDifferent(ref this._originalpagenum, value, "originalpagenum");
			}
		}
		private long _originalpagenum;

		#endregion

		#region Table/Columns 

		public static class Columns
		{
			/// <summary>
			/// Each column object is bound to the shared table definition, so the names passed here
			/// must match the names given to the ColumnDefinition objects in initTableDef.
			/// </summary>
			public static readonly IntegerColumn RCMCAPCHECKNUM = DatabaseColumn.Create<IntegerColumn>("rcmcapchecknum", _tableDef);
			public static readonly IntegerColumn PAYORITEMNUM = DatabaseColumn.Create<IntegerColumn>("payoritemnum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly CurrencyColumn CHECKAMOUNT = DatabaseColumn.Create<CurrencyColumn>("checkamount", _tableDef);
			public static readonly DateTimeColumn CHECKDATE = DatabaseColumn.Create<DateTimeColumn>("checkdate", _tableDef);
			public static readonly CharColumn CHECKNUMBER = DatabaseColumn.Create<CharColumn>("checknumber", _tableDef);
			public static readonly CharColumn ACCOUNTNUMBER = DatabaseColumn.Create<CharColumn>("accountnumber", _tableDef);
			public static readonly CharColumn EOBROUTINGNUMBER = DatabaseColumn.Create<CharColumn>("eobroutingnumber", _tableDef);
			public static readonly IntegerColumn CHECKPAGENUM = DatabaseColumn.Create<IntegerColumn>("checkpagenum", _tableDef);
			public static readonly IntegerColumn CHECKPAGECOUNT = DatabaseColumn.Create<IntegerColumn>("checkpagecount", _tableDef);
			public static readonly IntegerColumn ORIGINALITEMNUM = DatabaseColumn.Create<IntegerColumn>("originalitemnum", _tableDef);
			public static readonly IntegerColumn ORIGINALPAGENUM = DatabaseColumn.Create<IntegerColumn>("originalpagenum", _tableDef);
			/// <summary>
			/// The order here follows the field order in initTableDef and InitializeColumns; keep
			/// all three lists in step when a column is added or removed.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{RCMCAPCHECKNUM, PAYORITEMNUM, BATCHNUM, ITEMNUM, CHECKAMOUNT, CHECKDATE, CHECKNUMBER, ACCOUNTNUMBER, EOBROUTINGNUMBER, CHECKPAGENUM, CHECKPAGECOUNT, ORIGINALITEMNUM, ORIGINALPAGENUM});
		}

		public static class ColumnNames
		{
			public const string RCMCAPCHECKNUM = "rcmcapchecknum";
			public const string PAYORITEMNUM = "payoritemnum";
			public const string BATCHNUM = "batchnum";
			public const string ITEMNUM = "itemnum";
			public const string CHECKAMOUNT = "checkamount";
			public const string CHECKDATE = "checkdate";
			public const string CHECKNUMBER = "checknumber";
			public const string ACCOUNTNUMBER = "accountnumber";
			public const string EOBROUTINGNUMBER = "eobroutingnumber";
			public const string CHECKPAGENUM = "checkpagenum";
			public const string CHECKPAGECOUNT = "checkpagecount";
			public const string ORIGINALITEMNUM = "originalitemnum";
			public const string ORIGINALPAGENUM = "originalpagenum";
		}

		private static string _tableName;

		/// <summary>
		/// Gets the name of this table in the database.
		/// </summary>
		public static string TableName {
			get {
				// The name is taken from the class name, so renaming the class changes the table
				// name this property reports, even though initTableDef passes the literal
				// "rcmcapturecheck".
				if (_tableName == null) {
					_tableName = typeof(rcmcapturecheck).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds each backing field by reference to its column, so loading a row
			// writes straight into the fields and bypasses setFieldIfDifferent. Every persisted
			// field needs an entry here, or it keeps its default after a load.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._rcmcapchecknum, Columns.RCMCAPCHECKNUM);
				objectMapper.MapColumn(ref this._payoritemnum, Columns.PAYORITEMNUM);
				objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._checkamount, Columns.CHECKAMOUNT);
				objectMapper.MapColumn(ref this._checkdate, Columns.CHECKDATE);
				objectMapper.MapColumn(ref this._checknumber, Columns.CHECKNUMBER);
				objectMapper.MapColumn(ref this._accountnumber, Columns.ACCOUNTNUMBER);
				objectMapper.MapColumn(ref this._eobroutingnumber, Columns.EOBROUTINGNUMBER);
				objectMapper.MapColumn(ref this._checkpagenum, Columns.CHECKPAGENUM);
				objectMapper.MapColumn(ref this._checkpagecount, Columns.CHECKPAGECOUNT);
				objectMapper.MapColumn(ref this._originalitemnum, Columns.ORIGINALITEMNUM);
				objectMapper.MapColumn(ref this._originalpagenum, Columns.ORIGINALPAGENUM);
			});
		}

		/// <summary>
		/// Indicates whether or not this DataObject defines special behavior to generate or recycle primary keys.
		/// </summary>
		public override Boolean UseNonStandardKeyGeneration {
			get {
				// Returning false leaves key assignment to SetMaxnumKey and the legacy generator.
				return false;
			}
		}

		/// <summary>
		/// Assigns a new primary key value from the legacy key generator when none is set.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source in which the maxnum resides.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key of 0 means none has been assigned yet, so a nonzero value set by the caller is
			// kept and the generator is not consulted. A record that already holds a real key is
			// never renumbered by a second call.
			if (this.rcmcapchecknum == 0)
			{
				// Draws the next value for key type 1104 from the maxnum store in the named data
				// source. This must match the MaxNumKey declared on the primary column in
				// initTableDef, or keys would come from another counter and could collide.
				this.rcmcapchecknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementCaptureCheckNum);
			}

		}

		internal static TableDefinition initTableDef()
		{

			ColumnDefinition rcmcapchecknum_col = new ColumnDefinition("rcmcapchecknum", DataType.Integer);
			rcmcapchecknum_col.Property = "_rcmcapchecknum";
			// This is the sole primary column. It is not an identity column, so the database does
			// not fill it on insert; SetMaxnumKey must assign it first.
			rcmcapchecknum_col.IsPrimary = true;
			rcmcapchecknum_col.IsIdentity = false;
			// 1104 selects the legacy counter that SetMaxnumKey uses. A MaxNumKey of 0 on the
			// other columns means they draw no generated keys.
			rcmcapchecknum_col.MaxNumKey = 1104;

			ColumnDefinition payoritemnum_col = new ColumnDefinition("payoritemnum", DataType.Integer);
			payoritemnum_col.Property = "_payoritemnum";
			payoritemnum_col.IsPrimary = false;
			payoritemnum_col.IsIdentity = false;
			payoritemnum_col.MaxNumKey = 0;

			ColumnDefinition batchnum_col = new ColumnDefinition("batchnum", DataType.Integer);
			batchnum_col.Property = "_batchnum";
			batchnum_col.IsPrimary = false;
			batchnum_col.IsIdentity = false;
			batchnum_col.MaxNumKey = 0;

			ColumnDefinition itemnum_col = new ColumnDefinition("itemnum", DataType.Integer);
			itemnum_col.Property = "_itemnum";
			itemnum_col.IsPrimary = false;
			itemnum_col.IsIdentity = false;
			itemnum_col.MaxNumKey = 0;

			ColumnDefinition checkamount_col = new ColumnDefinition("checkamount", DataType.Currency);
			checkamount_col.Property = "_checkamount";
			checkamount_col.IsPrimary = false;
			checkamount_col.IsIdentity = false;
			checkamount_col.MaxNumKey = 0;

			ColumnDefinition checkdate_col = new ColumnDefinition("checkdate", DataType.DateTime);
			checkdate_col.Property = "_checkdate";
			checkdate_col.IsPrimary = false;
			checkdate_col.IsIdentity = false;
			checkdate_col.MaxNumKey = 0;

			// The check, account and routing numbers are stored as 50-character Char columns, so
			// leading zeros and non-digit characters survive.
			ColumnDefinition checknumber_col = new ColumnDefinition("checknumber", DataType.Char, 50);
			checknumber_col.Property = "_checknumber";
			checknumber_col.IsPrimary = false;
			checknumber_col.IsIdentity = false;
			checknumber_col.MaxNumKey = 0;

			ColumnDefinition accountnumber_col = new ColumnDefinition("accountnumber", DataType.Char, 50);
			accountnumber_col.Property = "_accountnumber";
			accountnumber_col.IsPrimary = false;
			accountnumber_col.IsIdentity = false;
			accountnumber_col.MaxNumKey = 0;

			ColumnDefinition eobroutingnumber_col = new ColumnDefinition("eobroutingnumber", DataType.Char, 50);
			eobroutingnumber_col.Property = "_eobroutingnumber";
			eobroutingnumber_col.IsPrimary = false;
			eobroutingnumber_col.IsIdentity = false;
			eobroutingnumber_col.MaxNumKey = 0;

			ColumnDefinition checkpagenum_col = new ColumnDefinition("checkpagenum", DataType.Integer);
			checkpagenum_col.Property = "_checkpagenum";
			checkpagenum_col.IsPrimary = false;
			checkpagenum_col.IsIdentity = false;
			checkpagenum_col.MaxNumKey = 0;

			ColumnDefinition checkpagecount_col = new ColumnDefinition("checkpagecount", DataType.Integer);
			checkpagecount_col.Property = "_checkpagecount";
			checkpagecount_col.IsPrimary = false;
			checkpagecount_col.IsIdentity = false;
			checkpagecount_col.MaxNumKey = 0;

			ColumnDefinition originalitemnum_col = new ColumnDefinition("originalitemnum", DataType.Integer);
			originalitemnum_col.Property = "_originalitemnum";
			originalitemnum_col.IsPrimary = false;
			originalitemnum_col.IsIdentity = false;
			originalitemnum_col.MaxNumKey = 0;

			ColumnDefinition originalpagenum_col = new ColumnDefinition("originalpagenum", DataType.Integer);
			originalpagenum_col.Property = "_originalpagenum";
			originalpagenum_col.IsPrimary = false;
			originalpagenum_col.IsIdentity = false;
			originalpagenum_col.MaxNumKey = 0;

			// The unique index on the primary column rejects a duplicate key that has the same
			// value as an existing row. The other three indexes allow repeats, because many checks
			// may share a batch, item or page.
			IndexDefinition rcmcapturecheck1 = new IndexDefinition("rcmcapturecheck1", new ColumnDefinition[]{rcmcapchecknum_col}, DbSpace.Data);
			rcmcapturecheck1.IsUnique = true;
			IndexDefinition rcmcapturecheck2 = new IndexDefinition("rcmcapturecheck2", new ColumnDefinition[]{batchnum_col}, DbSpace.Data);
			IndexDefinition rcmcapturecheck3 = new IndexDefinition("rcmcapturecheck3", new ColumnDefinition[]{itemnum_col}, DbSpace.Data);
			IndexDefinition rcmcapturecheck4 = new IndexDefinition("rcmcapturecheck4", new ColumnDefinition[]{checkpagenum_col}, DbSpace.Data);

			// The column array sets the table's column order, and the last argument names the
			// schema owner the table belongs to.
			return new TableDefinition("rcmcapturecheck", new ColumnDefinition[]
			{rcmcapchecknum_col,payoritemnum_col,batchnum_col,itemnum_col,checkamount_col,checkdate_col,checknumber_col,accountnumber_col,eobroutingnumber_col,checkpagenum_col,checkpagecount_col,originalitemnum_col,originalpagenum_col}, 	new IndexDefinition[]{rcmcapturecheck1, rcmcapturecheck2, rcmcapturecheck3, rcmcapturecheck4}, DbSpace.Data, typeof(rcmcapturecheck), "dranerel");
		}

		#endregion
	}
}
