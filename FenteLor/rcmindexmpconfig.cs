/*
 * Three sealed DataObject classes each map one database table. Private fields hold the column
 * values, and property setters route writes through setFieldIfDifferent. InitializeColumns binds
 * each field by reference to its entry in the nested Columns class. Each class builds a static
 * TableDefinition in initTableDef when the type is initialized, and its Columns entries are
 * created against that same definition. The column name strings in initTableDef,
 * InitializeColumns, Columns and ColumnNames must therefore stay identical. Only rcminsuranceco
 * generates its own key value; the other two classes leave SetMaxnumKey empty.
 */
using System;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

#pragma warning disable 1591

namespace FenteLor {
	/// <summary>
	/// Holds four integer settings with no key. Every column has IsPrimary false and the table gets
	/// no indexes, so no column identifies a row and there is nothing for SetMaxnumKey to fill.
	/// </summary>
	[Serializable]
	public sealed class rcmindexmpconfig : DataObject {
		
		/// <summary>
		/// The mapper receives these fields by reference in InitializeColumns, so anything it
		/// writes lands directly on the field without passing through the property setters below.
		/// </summary>
		private long _rcmqueuenum;
		private long _deteailsvisible;
		private long _patientviewervisible;
		private long _copydatesofservice;
		[NonSerialized()]
		private static TableDefinition _tableDef = rcmindexmpconfig.initTableDef();
		private static string _tableName;
		/// <summary>
		/// Every instance returns the same static definition, so a change to the schema means
		/// changing initTableDef, not per-object state.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		public long rcmqueuenum {
			get {
				return _rcmqueuenum;
			}
			set {
				// The third argument has the same text as ColumnNames.RCMQUEUENUM, and the same
				// pairing holds for every setter in this document. Keep them in step when renaming
				// a column.
				this.setFieldIfDifferent<long>(ref _rcmqueuenum, value, "rcmqueuenum");
			}
		}
		
		public long deteailsvisible {
			get {
				return _deteailsvisible;
			}
			set {
				this.setFieldIfDifferent<long>(ref _deteailsvisible, value, "deteailsvisible");
			}
		}
		
		public long patientviewervisible {
			get {
				return _patientviewervisible;
			}
			set {
				this.setFieldIfDifferent<long>(ref _patientviewervisible, value, "patientviewervisible");
			}
		}
		
		public long copydatesofservice {
			get {
				return _copydatesofservice;
			}
			set {
				this.setFieldIfDifferent<long>(ref _copydatesofservice, value, "copydatesofservice");
			}
		}
		
		public static string TableName {
			get {
				// Lazily caches the CLR type name, which matches the table name string passed to
				// TableDefinition in initTableDef. Renaming the class would change this value but
				// not the definition. Two threads reading it first at the same time each store the
				// same string, so either write leaves the same result.
				if ((_tableName == null)) {
					_tableName = typeof(rcmindexmpconfig).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action pairs each backing field with its Columns entry in the column order
			// of initTableDef. Adding a column needs a field, a property, a ColumnDefinition, a
			// MapColumn call, a Columns entry, an All entry and a ColumnNames constant.
			builder.SetMapAction(
				(objectMapper) => 
				{
					objectMapper.MapColumn(ref this._rcmqueuenum, Columns.RCMQUEUENUM);
					objectMapper.MapColumn(ref this._deteailsvisible, Columns.DETEAILSVISIBLE);
					objectMapper.MapColumn(ref this._patientviewervisible, Columns.PATIENTVIEWERVISIBLE);
					objectMapper.MapColumn(ref this._copydatesofservice, Columns.COPYDATESOFSERVICE);
				});
		}

		/// <summary>
		/// Empty because no column here is primary or counter-backed. Compare rcminsuranceco, which
		/// fills its key in this method.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		#region Schema Table Definition
		internal static TableDefinition initTableDef() {
			// The array length must equal the number of columns filled in below. Each
			// ColumnDefinition carries the database column name, and Property names the backing
			// field it belongs to.
			ColumnDefinition[] tmpColumns = new ColumnDefinition[4];
			tmpColumns[0] = new ColumnDefinition("rcmqueuenum", DataType.Integer);
			tmpColumns[0].Property = "_rcmqueuenum";
			tmpColumns[0].IsPrimary = false;
			tmpColumns[0].IsIdentity = false;
			// Every column here has MaxNumKey 0. This differs from the key column of
			// rcminsuranceco, whose nonzero value goes with the key generation in that class's
			// SetMaxnumKey.
			tmpColumns[0].MaxNumKey = 0;
			tmpColumns[1] = new ColumnDefinition("deteailsvisible", DataType.Integer);
			tmpColumns[1].Property = "_deteailsvisible";
			tmpColumns[1].IsPrimary = false;
			tmpColumns[1].IsIdentity = false;
			tmpColumns[1].MaxNumKey = 0;
			tmpColumns[2] = new ColumnDefinition("patientviewervisible", DataType.Integer);
			tmpColumns[2].Property = "_patientviewervisible";
			tmpColumns[2].IsPrimary = false;
			tmpColumns[2].IsIdentity = false;
			tmpColumns[2].MaxNumKey = 0;
			tmpColumns[3] = new ColumnDefinition("copydatesofservice", DataType.Integer);
			tmpColumns[3].Property = "_copydatesofservice";
			tmpColumns[3].IsPrimary = false;
			tmpColumns[3].IsIdentity = false;
			tmpColumns[3].MaxNumKey = 0;
			// The empty IndexDefinition array gives this table no indexes. The final string
			// argument is the same in all three table definitions in this document.
			return new TableDefinition("rcmindexmpconfig", tmpColumns, new IndexDefinition[0], DbSpace.None, typeof(rcmindexmpconfig), "dranerel");
		}
		
		#endregion

		#region Column Access Helper Objects
		/// <summary>
		/// Reading any field here first runs the outer class's static initializer. As a result,
		/// _tableDef is already built when DatabaseColumn.Create receives it.
		/// </summary>
		public static class Columns {
			
			public readonly static IntegerColumn RCMQUEUENUM = DatabaseColumn.Create<IntegerColumn>("rcmqueuenum", _tableDef);
			
			public readonly static IntegerColumn DETEAILSVISIBLE = DatabaseColumn.Create<IntegerColumn>("deteailsvisible", _tableDef);
			
			public readonly static IntegerColumn PATIENTVIEWERVISIBLE = DatabaseColumn.Create<IntegerColumn>("patientviewervisible", _tableDef);
			
			public readonly static IntegerColumn COPYDATESOFSERVICE = DatabaseColumn.Create<IntegerColumn>("copydatesofservice", _tableDef);
			
			/// <summary>
			/// Lists the four columns in initTableDef order. A column mapped above but left out of
			/// this call would be missing from the All set.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(RCMQUEUENUM, DETEAILSVISIBLE, PATIENTVIEWERVISIBLE, COPYDATESOFSERVICE);
		}
		
		/// <summary>
		/// Compile-time constants with the same text as the column names. They can be used where C#
		/// requires a constant expression, such as attribute arguments or switch labels, which the
		/// Columns objects cannot.
		/// </summary>
		public static class ColumnNames {
			
			public const string RCMQUEUENUM = "rcmqueuenum";
			
			public const string DETEAILSVISIBLE = "deteailsvisible";
			
			public const string PATIENTVIEWERVISIBLE = "patientviewervisible";
			
			public const string COPYDATESOFSERVICE = "copydatesofservice";
		}
		#endregion

	}
}
namespace FenteLor {
	
	/// <summary>
	/// This is an autogenerated class containing fields from table rcminsuranceco.
	/// </summary>
	[Serializable]
	public sealed class rcminsuranceco : DataObject {
		
		private long _rcminsuranceconum;
		/// <summary>
		/// String columns start at the shared default from Common.Default instead of null, so a new
		/// record that is never filled in holds that default in each string column.
		/// </summary>
		private string _rcminsuranceconame = Common.Default.ONBASE_DEFAULT_STRING;
		private string _insurancecoshortname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rcmdetailposting;
		private string _rcminsurancecourl = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rcmqualifydenials;
		private string _rcmidcodequalifier = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmpayeridentifier = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rcmcontactinfonum;
		private long _rcmpayornum;
		private long _active;
		[NonSerialized()]
		private static TableDefinition _tableDef = rcminsuranceco.initTableDef();
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		/// <summary>
		/// Zero marks a record that has no key yet. SetMaxnumKey assigns a key only while this
		/// value is 0.
		/// </summary>
		public long rcminsuranceconum {
			get {
				return _rcminsuranceconum;
			}
			set {
				this.setFieldIfDifferent<long>(ref _rcminsuranceconum, value, "rcminsuranceconum");
			}
		}
		
		public string rcminsuranceconame {
			get {
				return _rcminsuranceconame;
			}
			set {
				this.setFieldIfDifferent<string>(ref _rcminsuranceconame, value, "rcminsuranceconame");
			}
		}
		
		public string insurancecoshortname {
			get {
				return _insurancecoshortname;
			}
			set {
				this.setFieldIfDifferent<string>(ref _insurancecoshortname, value, "insurancecoshortname");
			}
		}
		
		public long rcmdetailposting {
			get {
				return _rcmdetailposting;
			}
			set {
				this.setFieldIfDifferent<long>(ref _rcmdetailposting, value, "rcmdetailposting");
			}
		}
		
		public string rcminsurancecourl {
			get {
				return _rcminsurancecourl;
			}
			set {
				this.setFieldIfDifferent<string>(ref _rcminsurancecourl, value, "rcminsurancecourl");
			}
		}
		
		public long rcmqualifydenials {
			get {
				return _rcmqualifydenials;
			}
			set {
				this.setFieldIfDifferent<long>(ref _rcmqualifydenials, value, "rcmqualifydenials");
			}
		}
		
		public string rcmidcodequalifier {
			get {
				return _rcmidcodequalifier;
			}
			set {
				this.setFieldIfDifferent<string>(ref _rcmidcodequalifier, value, "rcmidcodequalifier");
			}
		}
		
		public string rcmpayeridentifier {
			get {
				return _rcmpayeridentifier;
			}
			set {
				this.setFieldIfDifferent<string>(ref _rcmpayeridentifier, value, "rcmpayeridentifier");
			}
		}
		
		public long rcmcontactinfonum {
			get {
				return _rcmcontactinfonum;
			}
			set {
				this.setFieldIfDifferent<long>(ref _rcmcontactinfonum, value, "rcmcontactinfonum");
			}
		}
		
		public long rcmpayornum {
			get {
				return _rcmpayornum;
			}
			set {
				this.setFieldIfDifferent<long>(ref _rcmpayornum, value, "rcmpayornum");
			}
		}
		
		public long active {
			get {
				return _active;
			}
			set {
				this.setFieldIfDifferent<long>(ref _active, value, "active");
			}
		}
		
		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(rcminsuranceco).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Maps all eleven fields in table order. The key column is mapped like any other field, so
		/// a loaded record arrives with its key already set and SetMaxnumKey leaves it alone.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				(objectMapper) => 
				{
					objectMapper.MapColumn(ref this._rcminsuranceconum, Columns.RCMINSURANCECONUM);
					objectMapper.MapColumn(ref this._rcminsuranceconame, Columns.RCMINSURANCECONAME);
					objectMapper.MapColumn(ref this._insurancecoshortname, Columns.INSURANCECOSHORTNAME);
					objectMapper.MapColumn(ref this._rcmdetailposting, Columns.RCMDETAILPOSTING);
					objectMapper.MapColumn(ref this._rcminsurancecourl, Columns.RCMINSURANCECOURL);
					objectMapper.MapColumn(ref this._rcmqualifydenials, Columns.RCMQUALIFYDENIALS);
					objectMapper.MapColumn(ref this._rcmidcodequalifier, Columns.RCMIDCODEQUALIFIER);
					objectMapper.MapColumn(ref this._rcmpayeridentifier, Columns.RCMPAYERIDENTIFIER);
					objectMapper.MapColumn(ref this._rcmcontactinfonum, Columns.RCMCONTACTINFONUM);
					objectMapper.MapColumn(ref this._rcmpayornum, Columns.RCMPAYORNUM);
					objectMapper.MapColumn(ref this._active, Columns.ACTIVE);
				});
		}

		/// <summary>
		/// Example: a new record still at 0 gets the next value from the legacy counter. A record
		/// whose key is already 57 is left unchanged, so calling this twice draws only one key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if ((this.rcminsuranceconum == 0)) {
				// The key comes from the named legacy counter, not from an identity column. This
				// matches IsIdentity = false and MaxNumKey = 970 on the primary key column in
				// initTableDef.
				// This goes through the property setter rather than the field, so
				// setFieldIfDifferent records the change in the same way as any other column edit.
				this.rcminsuranceconum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementInsurnaceCompanyNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		#region Schema Table Definition
		internal static TableDefinition initTableDef() {
			// The Char lengths 60, 16, 255, 2 and 80 give the declared widths of the five string
			// columns. The Integer columns take no length.
			ColumnDefinition[] tmpColumns = new ColumnDefinition[11];
			tmpColumns[0] = new ColumnDefinition("rcminsuranceconum", DataType.Integer);
			tmpColumns[0].Property = "_rcminsuranceconum";
			// This is the table's only primary key column. It is not an identity column, so its
			// value comes from SetMaxnumKey or from the caller, not from the database.
			tmpColumns[0].IsPrimary = true;
			tmpColumns[0].IsIdentity = false;
			tmpColumns[0].MaxNumKey = 970;
			tmpColumns[1] = new ColumnDefinition("rcminsuranceconame", DataType.Char, 60);
			tmpColumns[1].Property = "_rcminsuranceconame";
			tmpColumns[1].IsPrimary = false;
			tmpColumns[1].IsIdentity = false;
			tmpColumns[1].MaxNumKey = 0;
			tmpColumns[2] = new ColumnDefinition("insurancecoshortname", DataType.Char, 16);
			tmpColumns[2].Property = "_insurancecoshortname";
			tmpColumns[2].IsPrimary = false;
			tmpColumns[2].IsIdentity = false;
			tmpColumns[2].MaxNumKey = 0;
			tmpColumns[3] = new ColumnDefinition("rcmdetailposting", DataType.Integer);
			tmpColumns[3].Property = "_rcmdetailposting";
			tmpColumns[3].IsPrimary = false;
			tmpColumns[3].IsIdentity = false;
			tmpColumns[3].MaxNumKey = 0;
			tmpColumns[4] = new ColumnDefinition("rcminsurancecourl", DataType.Char, 255);
			tmpColumns[4].Property = "_rcminsurancecourl";
			tmpColumns[4].IsPrimary = false;
			tmpColumns[4].IsIdentity = false;
			tmpColumns[4].MaxNumKey = 0;
			tmpColumns[5] = new ColumnDefinition("rcmqualifydenials", DataType.Integer);
			tmpColumns[5].Property = "_rcmqualifydenials";
			tmpColumns[5].IsPrimary = false;
			tmpColumns[5].IsIdentity = false;
			tmpColumns[5].MaxNumKey = 0;
			tmpColumns[6] = new ColumnDefinition("rcmidcodequalifier", DataType.Char, 2);
			tmpColumns[6].Property = "_rcmidcodequalifier";
			tmpColumns[6].IsPrimary = false;
			tmpColumns[6].IsIdentity = false;
			tmpColumns[6].MaxNumKey = 0;
			tmpColumns[7] = new ColumnDefinition("rcmpayeridentifier", DataType.Char, 80);
			tmpColumns[7].Property = "_rcmpayeridentifier";
			tmpColumns[7].IsPrimary = false;
			tmpColumns[7].IsIdentity = false;
			tmpColumns[7].MaxNumKey = 0;
			tmpColumns[8] = new ColumnDefinition("rcmcontactinfonum", DataType.Integer);
			tmpColumns[8].Property = "_rcmcontactinfonum";
			tmpColumns[8].IsPrimary = false;
			tmpColumns[8].IsIdentity = false;
			tmpColumns[8].MaxNumKey = 0;
			tmpColumns[9] = new ColumnDefinition("rcmpayornum", DataType.Integer);
			tmpColumns[9].Property = "_rcmpayornum";
			tmpColumns[9].IsPrimary = false;
			tmpColumns[9].IsIdentity = false;
			tmpColumns[9].MaxNumKey = 0;
			tmpColumns[10] = new ColumnDefinition("active", DataType.Integer);
			tmpColumns[10].Property = "_active";
			tmpColumns[10].IsPrimary = false;
			tmpColumns[10].IsIdentity = false;
			tmpColumns[10].MaxNumKey = 0;
			// Two index definitions: one unique index on the key and one on the name column.
			IndexDefinition[] tmpIndexes = new IndexDefinition[2];
			IndexDefinition tmpIndex1 = new IndexDefinition("rcminsuranceco1", new ColumnDefinition[] {
                            tmpColumns[0]}, DbSpace.None);
			// Uniqueness is set only on the key index, so no two rows can share an
			// rcminsuranceconum value.
			tmpIndex1.IsUnique = true;
			tmpIndexes[0] = tmpIndex1;
			// This index covers only rcminsuranceconame, and IsUnique is not set on it here.
			tmpIndexes[1] = new IndexDefinition("rcminsuranceco2", new ColumnDefinition[] {
                            tmpColumns[1]}, DbSpace.None);
			return new TableDefinition("rcminsuranceco", tmpColumns, tmpIndexes, DbSpace.None, typeof(rcminsuranceco), "dranerel");
		}
		
		#endregion

		#region Column Access Helper Objects
		public static class Columns {
			
			/// <summary>
			/// CharColumn entries pair with the DataType.Char columns and IntegerColumn entries
			/// with DataType.Integer columns in initTableDef. A type change must be made in both
			/// places and in the field's C# type.
			/// </summary>
			public readonly static IntegerColumn RCMINSURANCECONUM = DatabaseColumn.Create<IntegerColumn>("rcminsuranceconum", _tableDef);
			
			public readonly static CharColumn RCMINSURANCECONAME = DatabaseColumn.Create<CharColumn>("rcminsuranceconame", _tableDef);
			
			public readonly static CharColumn INSURANCECOSHORTNAME = DatabaseColumn.Create<CharColumn>("insurancecoshortname", _tableDef);
			
			public readonly static IntegerColumn RCMDETAILPOSTING = DatabaseColumn.Create<IntegerColumn>("rcmdetailposting", _tableDef);
			
			public readonly static CharColumn RCMINSURANCECOURL = DatabaseColumn.Create<CharColumn>("rcminsurancecourl", _tableDef);
			
			public readonly static IntegerColumn RCMQUALIFYDENIALS = DatabaseColumn.Create<IntegerColumn>("rcmqualifydenials", _tableDef);
			
			public readonly static CharColumn RCMIDCODEQUALIFIER = DatabaseColumn.Create<CharColumn>("rcmidcodequalifier", _tableDef);
			
			public readonly static CharColumn RCMPAYERIDENTIFIER = DatabaseColumn.Create<CharColumn>("rcmpayeridentifier", _tableDef);
			
			public readonly static IntegerColumn RCMCONTACTINFONUM = DatabaseColumn.Create<IntegerColumn>("rcmcontactinfonum", _tableDef);
			
			public readonly static IntegerColumn RCMPAYORNUM = DatabaseColumn.Create<IntegerColumn>("rcmpayornum", _tableDef);
			
			public readonly static IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
			
			/// <summary>
			/// The eleven columns are listed in initTableDef order, starting with the key column.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(RCMINSURANCECONUM, RCMINSURANCECONAME, INSURANCECOSHORTNAME, RCMDETAILPOSTING, RCMINSURANCECOURL, RCMQUALIFYDENIALS, RCMIDCODEQUALIFIER, RCMPAYERIDENTIFIER, RCMCONTACTINFONUM, RCMPAYORNUM, ACTIVE);
		}
		
		public static class ColumnNames {
			
			public const string RCMINSURANCECONUM = "rcminsuranceconum";
			
			public const string RCMINSURANCECONAME = "rcminsuranceconame";
			
			public const string INSURANCECOSHORTNAME = "insurancecoshortname";
			
			public const string RCMDETAILPOSTING = "rcmdetailposting";
			
			public const string RCMINSURANCECOURL = "rcminsurancecourl";
			
			public const string RCMQUALIFYDENIALS = "rcmqualifydenials";
			
			public const string RCMIDCODEQUALIFIER = "rcmidcodequalifier";
			
			public const string RCMPAYERIDENTIFIER = "rcmpayeridentifier";
			
			public const string RCMCONTACTINFONUM = "rcmcontactinfonum";
			
			public const string RCMPAYORNUM = "rcmpayornum";
			
			public const string ACTIVE = "active";
		}

		#endregion
	}
}
namespace FenteLor {
	
	/// <summary>
	/// Pairs two integer values, and both columns are primary, so the pair together forms the key.
	/// Nothing in this class generates either value.
	/// </summary>
	[Serializable]
	public sealed class rcmlayoutxgroup : DataObject {
		
		private long _rcmuserlosetnum;
		private long _usergroupnum;
		[NonSerialized()]
		private static TableDefinition _tableDef = rcmlayoutxgroup.initTableDef();
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		/// <summary>
		/// Part of the composite key. Changing it on a saved object changes which pair the row
		/// represents.
		/// </summary>
		public long rcmuserlosetnum {
			get {
				return _rcmuserlosetnum;
			}
			set {
				this.setFieldIfDifferent<long>(ref _rcmuserlosetnum, value, "rcmuserlosetnum");
			}
		}
		
		public long usergroupnum {
			get {
				return _usergroupnum;
			}
			set {
				this.setFieldIfDifferent<long>(ref _usergroupnum, value, "usergroupnum");
			}
		}
		
		public static string TableName {
			get {
				if ((_tableName == null)) {
					_tableName = typeof(rcmlayoutxgroup).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				(objectMapper) => 
				{
					objectMapper.MapColumn(ref this._rcmuserlosetnum, Columns.RCMUSERLOSETNUM);
					objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
				});
		}

		/// <summary>
		/// Empty because both key columns have MaxNumKey 0 and are not identity columns. Both
		/// values therefore come from the caller before the object is saved.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		#region Schema Table Definition
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] tmpColumns = new ColumnDefinition[2];
			tmpColumns[0] = new ColumnDefinition("rcmuserlosetnum", DataType.Integer);
			tmpColumns[0].Property = "_rcmuserlosetnum";
			tmpColumns[0].IsPrimary = true;
			tmpColumns[0].IsIdentity = false;
			tmpColumns[0].MaxNumKey = 0;
			tmpColumns[1] = new ColumnDefinition("usergroupnum", DataType.Integer);
			tmpColumns[1].Property = "_usergroupnum";
			// Marking this second column primary too makes the key composite. With no
			// IndexDefinition, the pair is declared only through these two IsPrimary flags.
			tmpColumns[1].IsPrimary = true;
			tmpColumns[1].IsIdentity = false;
			tmpColumns[1].MaxNumKey = 0;
			return new TableDefinition("rcmlayoutxgroup", tmpColumns, new IndexDefinition[0], DbSpace.None, typeof(rcmlayoutxgroup), "dranerel");
		}
		
		#endregion

		#region Column Access Helper Objects
		public static class Columns {
			
			/// <summary>
			/// Like the other Columns classes, reading this field first runs rcmlayoutxgroup's
			/// static initializer, so _tableDef is not null here.
			/// </summary>
			public readonly static IntegerColumn RCMUSERLOSETNUM = DatabaseColumn.Create<IntegerColumn>("rcmuserlosetnum", _tableDef);
			
			public readonly static IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			
			/// <summary>
			/// Lists both key columns in initTableDef order, so the All set covers the full
			/// composite key.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(RCMUSERLOSETNUM, USERGROUPNUM);
		}
		
		public static class ColumnNames {
			
			public const string RCMUSERLOSETNUM = "rcmuserlosetnum";
			
			public const string USERGROUPNUM = "usergroupnum";
		}
		#endregion

	}
}
