/*
 * Maps one row of the hl7v3template table onto a serializable DataObject with eleven fields: five
 * integer columns, five 50-character text columns and one date column. The static initTableDef
 * builds the schema once into _tableDef, which GetTableDefinition returns and from which every
 * handle in Columns is created by name. InitializeColumns binds those handles to the private
 * backing fields by reference, so loading and saving touch the fields directly. Setters go through
 * setFieldIfDifferent, and SetMaxnumKey assigns the primary key from the legacy key generator only
 * while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
public sealed class hl7v3template : DataObject
{
  /// <summary>
  /// Returns the shared static schema, so all instances report the same definition.
  /// </summary>
  protected internal override TableDefinition GetTableDefinition()
  {
    return _tableDef;
  }
  /// <summary>
  /// Primary key; starts at 0, the value SetMaxnumKey treats as unassigned.
  /// </summary>
  public long hl7v3templatenum
  {
    get { return _hl7v3templatenum; }
    // Each setter passes the column name that Columns, ColumnNames and initTableDef also use, so a
    // rename has to change all of them together.
    set { setFieldIfDifferent(ref _hl7v3templatenum, value, "hl7v3templatenum"); }
  }
  public string hl7v3name
  {
    get { return _hl7v3name; }
    set { setFieldIfDifferent(ref _hl7v3name, value, "hl7v3name"); }
  }
  public long hl7v3interactnum
  {
    get { return _hl7v3interactnum; }
    set { setFieldIfDifferent(ref _hl7v3interactnum, value, "hl7v3interactnum"); }
  }
  /// <summary>
  /// The three filter fields and hl7v3templatetype are Char columns of length 50 in initTableDef;
  /// the properties do not check length.
  /// </summary>
  public string hl7v3sendingfacfilter
  {
    get { return _hl7v3sendingfacfilter; }
    set { setFieldIfDifferent(ref _hl7v3sendingfacfilter, value, "hl7v3sendingfacfilter"); }
  }
  public string hl7v3sendingappfilter
  {
    get { return _hl7v3sendingappfilter; }
    set { setFieldIfDifferent(ref _hl7v3sendingappfilter, value, "hl7v3sendingappfilter"); }
  }
  public string hl7v3channeltypefilter
  {
    get { return _hl7v3channeltypefilter; }
    set { setFieldIfDifferent(ref _hl7v3channeltypefilter, value, "hl7v3channeltypefilter"); }
  }
  /// <summary>
  /// Stored as a plain integer column; the class itself applies no rule to its values.
  /// </summary>
  public long isactive
  {
    get { return _isactive; }
    set { setFieldIfDifferent(ref _isactive, value, "isactive"); }
  }
  public string hl7v3templatetype
  {
    get { return _hl7v3templatetype; }
    set { setFieldIfDifferent(ref _hl7v3templatetype, value, "hl7v3templatetype"); }
  }
  public long flags
  {
    get { return _flags; }
    set { setFieldIfDifferent(ref _flags, value, "flags"); }
  }
  public DateTime lastmodifieddate
  {
    get { return _lastmodifieddate; }
    set { setFieldIfDifferent(ref _lastmodifieddate, value, "lastmodifieddate"); }
  }
  public long lastmodifieduser
  {
    get { return _lastmodifieduser; }
    set { setFieldIfDifferent(ref _lastmodifieduser, value, "lastmodifieduser"); }
  }
  /// <summary>
  /// Only string and date fields get initial values from the shared defaults; the long fields below
  /// start at the language default of 0.
  /// </summary>
  private string _hl7v3name = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  private string _hl7v3sendingfacfilter = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  private string _hl7v3sendingappfilter = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  private string _hl7v3channeltypefilter = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  private string _hl7v3templatetype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  private DateTime _lastmodifieddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

  
  /// <summary>
  /// Leaves every field at its initializer value, with the key at 0 until SetMaxnumKey or a caller
  /// sets it.
  /// </summary>
  public hl7v3template ()
  {
  }

 /// <summary>
 /// Column handles created against _tableDef; reading one first runs the outer class's static
 /// initialization, so _tableDef exists before these initializers use it.
 /// </summary>
 public static class Columns
 {
  public static readonly IntegerColumn HL7V3TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("hl7v3templatenum", _tableDef);
  public static readonly CharColumn HL7V3NAME = DatabaseColumn.Create<CharColumn>("hl7v3name", _tableDef);
  public static readonly IntegerColumn HL7V3INTERACTNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3interactnum", _tableDef);
  public static readonly CharColumn HL7V3SENDINGFACFILTER = DatabaseColumn.Create<CharColumn>("hl7v3sendingfacfilter", _tableDef);
  public static readonly CharColumn HL7V3SENDINGAPPFILTER = DatabaseColumn.Create<CharColumn>("hl7v3sendingappfilter", _tableDef);
  public static readonly CharColumn HL7V3CHANNELTYPEFILTER = DatabaseColumn.Create<CharColumn>("hl7v3channeltypefilter", _tableDef);
  public static readonly IntegerColumn ISACTIVE = DatabaseColumn.Create<IntegerColumn>("isactive", _tableDef);
  public static readonly CharColumn HL7V3TEMPLATETYPE = DatabaseColumn.Create<CharColumn>("hl7v3templatetype", _tableDef);
  public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
  public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);
  public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", _tableDef);

/// <summary>
/// All eleven handles, in the same order as the cols array and the MapColumn calls.
/// </summary>
public static readonly AllColumns All = DatabaseColumn.Create(
  HL7V3TEMPLATENUM,
  HL7V3NAME,
  HL7V3INTERACTNUM,
  HL7V3SENDINGFACFILTER,
  HL7V3SENDINGAPPFILTER,
  HL7V3CHANNELTYPEFILTER,
  ISACTIVE,
  HL7V3TEMPLATETYPE,
  FLAGS,
  LASTMODIFIEDDATE,
  LASTMODIFIEDUSER);
 }

 /// <summary>
 /// String constants of the same column names for code that needs names rather than handles.
 /// </summary>
 public static class ColumnNames
 {
	  public const string HL7V3TEMPLATENUM = "hl7v3templatenum";
	  public const string HL7V3NAME = "hl7v3name";
	  public const string HL7V3INTERACTNUM = "hl7v3interactnum";
	  public const string HL7V3SENDINGFACFILTER = "hl7v3sendingfacfilter";
	  public const string HL7V3SENDINGAPPFILTER = "hl7v3sendingappfilter";
	  public const string HL7V3CHANNELTYPEFILTER = "hl7v3channeltypefilter";
	  public const string ISACTIVE = "isactive";
	  public const string HL7V3TEMPLATETYPE = "hl7v3templatetype";
	  public const string FLAGS = "flags";
	  public const string LASTMODIFIEDDATE = "lastmodifieddate";
	  public const string LASTMODIFIEDUSER = "lastmodifieduser";
}


 // Private Members

 
 
  private long _hl7v3templatenum;
  /// <summary>
  /// Like _hl7v3templatenum above, these have no initializer and begin at 0.
  /// </summary>
  private long _hl7v3interactnum;
  private long _isactive;
  private long _flags;
  private long _lastmodifieduser;


 /// <summary>
 /// Built once when the type's static fields initialize and shared by every instance and by
 /// Columns.
 /// </summary>
 [NonSerialized]
 private static TableDefinition _tableDef = initTableDef();


 /// <summary>
 /// Cached on the first read of TableName from the type name hl7v3template, matching the table name
 /// in initTableDef.
 /// </summary>
 private static string _tableName; 
 public static string TableName 
 { 
	get 
	{ 
		if (_tableName == null) 
		{ 
			_tableName = typeof(FenteLor.hl7v3template).Name; 
		} 
		return _tableName; 
	} 
 } 
 
 /// <summary>
 /// The map action links each backing field by reference to its column handle, so the mapper writes
 /// fields without going through setFieldIfDifferent.
 /// </summary>
 protected override void InitializeColumns(DatabaseColumnBuilder builder) 
 { 
  builder.SetMapAction(objectMapper => 
  { 
	objectMapper.MapColumn(ref _hl7v3templatenum, Columns.HL7V3TEMPLATENUM);
	objectMapper.MapColumn(ref _hl7v3name, Columns.HL7V3NAME);
	objectMapper.MapColumn(ref _hl7v3interactnum, Columns.HL7V3INTERACTNUM);
	objectMapper.MapColumn(ref _hl7v3sendingfacfilter, Columns.HL7V3SENDINGFACFILTER);
	objectMapper.MapColumn(ref _hl7v3sendingappfilter, Columns.HL7V3SENDINGAPPFILTER);
	objectMapper.MapColumn(ref _hl7v3channeltypefilter, Columns.HL7V3CHANNELTYPEFILTER);
	objectMapper.MapColumn(ref _isactive, Columns.ISACTIVE);
	objectMapper.MapColumn(ref _hl7v3templatetype, Columns.HL7V3TEMPLATETYPE);
	objectMapper.MapColumn(ref _flags, Columns.FLAGS);
	objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
	objectMapper.MapColumn(ref _lastmodifieduser, Columns.LASTMODIFIEDUSER);
  }); 
 } 
 
 /// <summary>
 /// Assigns a key from LegacyKeys.HL7v3TemplateNum for dataSourceName only when hl7v3templatenum is
 /// 0; a loaded or caller-set key is kept, and repeated calls generate nothing further.
 /// </summary>
 public override void SetMaxnumKey(string dataSourceName)
 {
	if (hl7v3templatenum == 0)
	{
		hl7v3templatenum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3TemplateNum);
	}
 }  
  
 /// <summary>
 /// Always false for this type.
 /// </summary>
 public override bool UseNonStandardKeyGeneration
 {
	 get
	 {
		 return false;
	 }
 }
 

 // Initialize the TableDefinition for this object
 internal static TableDefinition initTableDef()
 {
    // Eleven entries in the same order as Columns.All and InitializeColumns; each Property string
    // names the backing field for that column.
    ColumnDefinition[] cols = new ColumnDefinition[11];
    cols[0] = new ColumnDefinition("hl7v3templatenum", DataType.Integer);
    cols[0].Property = "_hl7v3templatenum";
    cols[0].IsPrimary = true;
    cols[0].IsIdentity = false;
    // Only the primary key column has a nonzero MaxNumKey; all other columns use 0.
    cols[0].MaxNumKey = 624;
    cols[1] = new ColumnDefinition("hl7v3name", DataType.Char, 50);
    cols[1].Property = "_hl7v3name";
    cols[1].IsPrimary = false;
    cols[1].IsIdentity = false;
    cols[1].MaxNumKey = 0;
    cols[2] = new ColumnDefinition("hl7v3interactnum", DataType.Integer);
    cols[2].Property = "_hl7v3interactnum";
    cols[2].IsPrimary = false;
    cols[2].IsIdentity = false;
    cols[2].MaxNumKey = 0;
    cols[3] = new ColumnDefinition("hl7v3sendingfacfilter", DataType.Char, 50);
    cols[3].Property = "_hl7v3sendingfacfilter";
    cols[3].IsPrimary = false;
    cols[3].IsIdentity = false;
    cols[3].MaxNumKey = 0;
    cols[4] = new ColumnDefinition("hl7v3sendingappfilter", DataType.Char, 50);
    cols[4].Property = "_hl7v3sendingappfilter";
    cols[4].IsPrimary = false;
    cols[4].IsIdentity = false;
    cols[4].MaxNumKey = 0;
    cols[5] = new ColumnDefinition("hl7v3channeltypefilter", DataType.Char, 50);
    cols[5].Property = "_hl7v3channeltypefilter";
    cols[5].IsPrimary = false;
    cols[5].IsIdentity = false;
    cols[5].MaxNumKey = 0;
    cols[6] = new ColumnDefinition("isactive", DataType.Integer);
    cols[6].Property = "_isactive";
    cols[6].IsPrimary = false;
    cols[6].IsIdentity = false;
    cols[6].MaxNumKey = 0;
    cols[7] = new ColumnDefinition("hl7v3templatetype", DataType.Char, 50);
    cols[7].Property = "_hl7v3templatetype";
    cols[7].IsPrimary = false;
    cols[7].IsIdentity = false;
    cols[7].MaxNumKey = 0;
    cols[8] = new ColumnDefinition("flags", DataType.Integer);
    cols[8].Property = "_flags";
    cols[8].IsPrimary = false;
    cols[8].IsIdentity = false;
    cols[8].MaxNumKey = 0;
    cols[9] = new ColumnDefinition("lastmodifieddate", DataType.DateTime);
    cols[9].Property = "_lastmodifieddate";
    cols[9].IsPrimary = false;
    cols[9].IsIdentity = false;
    cols[9].MaxNumKey = 0;
    cols[10] = new ColumnDefinition("lastmodifieduser", DataType.Integer);
    cols[10].Property = "_lastmodifieduser";
    cols[10].IsPrimary = false;
    cols[10].IsIdentity = false;
    cols[10].MaxNumKey = 0;

    // One unique index on the primary key column alone, placed in DbSpace.HL7_V3 rather than
    // DbSpace.Data.
    IndexDefinition[] ind = new IndexDefinition[1];
    ind[0] = new IndexDefinition("hl7v3template1", new ColumnDefinition[]{cols[0]}, DbSpace.HL7_V3);
    ind[0].IsUnique = true;

    // Ties the table name, columns, index, DbSpace.HL7_V3 and this class's type into one
    // definition.
    return new TableDefinition("hl7v3template", cols, ind, DbSpace.HL7_V3, typeof(FenteLor.hl7v3template), "dranerel");
 }
}
}
