/*
 * Maps one row of the rcmbillingtype table (a type number, a name of up to 50 characters and an
 * active flag) onto a DataObject. The static table definition built by initTableDef feeds the
 * Columns descriptors. InitializeColumns ties each private field to its descriptor. SetMaxnumKey
 * fills in the primary key from the legacy key generator while it is still zero.
 */
using System;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor {
[System.Serializable()]
public sealed partial class rcmbillingtype : DataObject {
	#region FIELD CONSTANTS
	/// <summary>
	/// Each descriptor is created against _tableDef, so its name string must match a column name
	/// declared in initTableDef.
	/// </summary>
	public static class Columns {
		public static readonly IntegerColumn RCMBILLINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("rcmbillingtypenum", _tableDef);
		public static readonly CharColumn RCMBILLINGTYPENAME = DatabaseColumn.Create<CharColumn>("rcmbillingtypename", _tableDef);
		public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{RCMBILLINGTYPENUM,RCMBILLINGTYPENAME,ACTIVE});
	}
	/// <summary>
	/// The same column names as compile-time constants, for places where a constant string is
	/// required.
	/// </summary>
	public static class ColumnNames {
		public const string RCMBILLINGTYPENUM = "rcmbillingtypenum";
		public const string RCMBILLINGTYPENAME = "rcmbillingtypename";
		public const string ACTIVE = "active";
	}
	#endregion FIELD CONSTANTS
	#region FIELDS
     /// <summary>
     /// Built once when the type is first used; Columns and GetTableDefinition both read this
     /// single instance.
     /// </summary>
     [System.NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();
	private long _rcmbillingtypenum;
	private string _rcmbillingtypename = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// Stored as a whole number rather than a bool, matching the Integer column; it stays 0 until
	/// set or loaded.
	/// </summary>
	private long _active;
	#endregion FIELDS
	#region CONSTRUCTOR
	public rcmbillingtype() {
	}
	#endregion CONSTRUCTOR
	#region PROPERTIES
	protected internal override TableDefinition GetTableDefinition(){
		return _tableDef;
	}
	
	/// <summary>
	/// RCM Billing Transaction Type Number
	/// </summary>
	/// <value>A 32-bit signed integer.</value>
	/// <remarks>
    /// Unique RCM Billing Transaction Type Number
    /// </remarks>
    							public long rcmbillingtypenum {
									get {
										return _rcmbillingtypenum;
									}
									set {
										// Setters pass the column name as a string literal, so
										// renaming a column means changing this literal too.
										base.setFieldIfDifferent(ref _rcmbillingtypenum, value, "rcmbillingtypenum");
									}
								}/// <summary>
	/// RCM Billing Transaction Type Name
	/// </summary>
	/// <value>A maximum length string with a maximum length of 50 characters.</value>
	/// <remarks>
    /// User-facing name for Billing Transaction Type
    /// </remarks>
    							public string rcmbillingtypename {
									get {
										return _rcmbillingtypename;
									}
									set {
										base.setFieldIfDifferent(ref _rcmbillingtypename, value, "rcmbillingtypename");
									}
								}/// <summary>
	/// Active
	/// </summary>
	/// <value>A 32-bit signed integer.</value>
	/// <remarks>
    /// If this record has active enabled
    /// </remarks>
    							public long active {
									get {
										return _active;
									}
									set {
										base.setFieldIfDifferent(ref _active, value, "active");
									}
								}	/// <summary>
	/// Table Name for this object
	/// </summary>
	public static string TableName {
		get {
		  // Computed on first use and then cached; the class name equals the table name string
		  // passed to TableDefinition in initTableDef.
		  if (_tableName == null)
		  {
			_tableName = typeof (rcmbillingtype).Name;
		  }
		  return _tableName;
		}
	}
	#endregion PROPERTIES

	#region COLUMNMAPPING
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// Each field is handed over by reference, so the mapper works on the backing fields
		// themselves rather than through the property setters.
		builder.SetMapAction((IDataObjectMapper objectMapper) => {
			objectMapper.MapColumn(ref _rcmbillingtypenum, Columns.RCMBILLINGTYPENUM);
			objectMapper.MapColumn(ref _rcmbillingtypename, Columns.RCMBILLINGTYPENAME);
			objectMapper.MapColumn(ref _active, Columns.ACTIVE);
		});
	}
	#endregion

    #region TABLEDEFINITION

    internal static TableDefinition initTableDef(){
		// The primary key is the only column here with a nonzero MaxNumKey and is not marked as
		// identity; SetMaxnumKey is where this class assigns its value.
		ColumnDefinition rcmbillingtypenumColumn = new ColumnDefinition("rcmbillingtypenum", DataType.Integer) {
			Property = "_rcmbillingtypenum",
			IsPrimary = true,
			IsIdentity = false,
			MaxNumKey = 1212
		};

		ColumnDefinition rcmbillingtypenameColumn = new ColumnDefinition("rcmbillingtypename", DataType.VarChar,50L) {
			Property = "_rcmbillingtypename",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition activeColumn = new ColumnDefinition("active", DataType.Integer) {
			Property = "_active",
			IsPrimary = false,
			IsIdentity = false,
			MaxNumKey = 0
		};

		ColumnDefinition[] cols = {
		rcmbillingtypenumColumn,
		rcmbillingtypenameColumn,
		activeColumn	};

		// The single unique index covers the primary key, and both it and the table are placed in
		// DbSpace.Dbe, while the other two tables in this namespace use DbSpace.Data.
		IndexDefinition[] indexes = {
		new IndexDefinition("rcmbillingtype1", new[]{rcmbillingtypenumColumn}, DbSpace.Dbe) {IsUnique = true}	};

		return new TableDefinition("rcmbillingtype", cols, indexes, DbSpace.Dbe, typeof (rcmbillingtype),"dranerel");
	}
	#endregion TABLEDEFINITION

	#region KEYMANAGEMENT
	public override void SetMaxnumKey(string dataSourceName) {
		// Only a zero key is replaced, so a key that is already set or loaded is kept; assigning
		// through the property sends the new value through setFieldIfDifferent.
		if (rcmbillingtypenum == 0) {
            // use legacy MAXNUM key
            this.rcmbillingtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementBillingTypeNum);
		}
	}
	public override bool UseNonStandardKeyGeneration { get{ return false; } }
	#endregion KEYMANAGEMENT

	#region MEMBERS
    private static string _tableName;

    #endregion MEMBERS
}
}
