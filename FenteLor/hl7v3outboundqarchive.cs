/*
 * Maps one row of the hl7v3outboundqarchive table onto a serializable DataObject with fifteen
 * fields: seven integer columns, five 50-character text columns and three date columns. The static
 * initTableDef builds the schema once into _tableDef, which GetTableDefinition returns and from
 * which every handle in Columns is created by name. InitializeColumns then binds those handles to
 * the private backing fields by reference, so the mapper reads and writes the fields directly.
 * Property setters go through setFieldIfDifferent with the column's name, and SetMaxnumKey fills
 * the primary key from the legacy key generator only while that key is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
public sealed class hl7v3outboundqarchive : DataObject
{
  /// <summary>
  /// Returns the shared static schema, so every instance reports the same TableDefinition, built
  /// once by initTableDef.
  /// </summary>
  protected internal override TableDefinition GetTableDefinition()
  {
    return _tableDef;
  }
  /// <summary>
  /// Primary key of the row; it starts at 0, and that zero is what SetMaxnumKey treats as not yet
  /// assigned.
  /// </summary>
  public long hl7v3obqarchivnum
  {
    get { return _hl7v3obqarchivnum; }
    // Each setter passes the lowercase column name with the new value; that string is the same
    // name used in Columns, ColumnNames and initTableDef, so renaming a column means changing it
    // in every one of those places.
    set { setFieldIfDifferent(ref _hl7v3obqarchivnum, value, "hl7v3obqarchivnum"); }
  }
  public long hl7v3outboundqnum
  {
    get { return _hl7v3outboundqnum; }
    set { setFieldIfDifferent(ref _hl7v3outboundqnum, value, "hl7v3outboundqnum"); }
  }
  public long hl7v3batchqnum
  {
    get { return _hl7v3batchqnum; }
    set { setFieldIfDifferent(ref _hl7v3batchqnum, value, "hl7v3batchqnum"); }
  }
  public long hl7v3triggerqnum
  {
    get { return _hl7v3triggerqnum; }
    set { setFieldIfDifferent(ref _hl7v3triggerqnum, value, "hl7v3triggerqnum"); }
  }
  /// <summary>
  /// Declared in initTableDef as a Char column of length 50; the property itself does no length
  /// check.
  /// </summary>
  public string hl7v3messageid
  {
    get { return _hl7v3messageid; }
    set { setFieldIfDifferent(ref _hl7v3messageid, value, "hl7v3messageid"); }
  }
  public long hl7v3statuscode
  {
    get { return _hl7v3statuscode; }
    set { setFieldIfDifferent(ref _hl7v3statuscode, value, "hl7v3statuscode"); }
  }
  public long hl7v3destnum
  {
    get { return _hl7v3destnum; }
    set { setFieldIfDifferent(ref _hl7v3destnum, value, "hl7v3destnum"); }
  }
  public long retrycount
  {
    get { return _retrycount; }
    set { setFieldIfDifferent(ref _retrycount, value, "retrycount"); }
  }
  public string hl7v3checksum
  {
    get { return _hl7v3checksum; }
    set { setFieldIfDifferent(ref _hl7v3checksum, value, "hl7v3checksum"); }
  }
  /// <summary>
  /// Date fields start at the shared default date constant from FenteLor.Common.Default rather than
  /// at the zero value of DateTime, so a new object carries that default until a value is set or
  /// loaded.
  /// </summary>
  public DateTime createddate
  {
    get { return _createddate; }
    set { setFieldIfDifferent(ref _createddate, value, "createddate"); }
  }
  public string createdappname
  {
    get { return _createdappname; }
    set { setFieldIfDifferent(ref _createdappname, value, "createdappname"); }
  }
  public DateTime updateddate
  {
    get { return _updateddate; }
    set { setFieldIfDifferent(ref _updateddate, value, "updateddate"); }
  }
  public string updatedappname
  {
    get { return _updatedappname; }
    set { setFieldIfDifferent(ref _updatedappname, value, "updatedappname"); }
  }
  public DateTime archiveddate
  {
    get { return _archiveddate; }
    set { setFieldIfDifferent(ref _archiveddate, value, "archiveddate"); }
  }
  public string archivedappname
  {
    get { return _archivedappname; }
    set { setFieldIfDifferent(ref _archivedappname, value, "archivedappname"); }
  }
  /// <summary>
  /// Only the string and date fields get explicit initial values from the shared defaults; the long
  /// fields declared further down take the language default of 0.
  /// </summary>
  private string _hl7v3messageid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  private string _hl7v3checksum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  private DateTime _createddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
  private string _createdappname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  private DateTime _updateddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
  private string _updatedappname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  private DateTime _archiveddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
  private string _archivedappname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

  
  /// <summary>
  /// Leaves every field at its initializer value, so the primary key stays 0 until SetMaxnumKey
  /// runs or a caller sets it.
  /// </summary>
  public hl7v3outboundqarchive ()
  {
  }

 /// <summary>
 /// Typed column handles for building queries, each created against _tableDef by column name; these
 /// initializers read a static field of the outer class, which runs that class's static
 /// initialization first, so _tableDef is already built when they execute.
 /// </summary>
 public static class Columns
 {
  public static readonly IntegerColumn HL7V3OBQARCHIVNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3obqarchivnum", _tableDef);
  public static readonly IntegerColumn HL7V3OUTBOUNDQNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3outboundqnum", _tableDef);
  public static readonly IntegerColumn HL7V3BATCHQNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3batchqnum", _tableDef);
  public static readonly IntegerColumn HL7V3TRIGGERQNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3triggerqnum", _tableDef);
  public static readonly CharColumn HL7V3MESSAGEID = DatabaseColumn.Create<CharColumn>("hl7v3messageid", _tableDef);
  public static readonly IntegerColumn HL7V3STATUSCODE = DatabaseColumn.Create<IntegerColumn>("hl7v3statuscode", _tableDef);
  public static readonly IntegerColumn HL7V3DESTNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3destnum", _tableDef);
  public static readonly IntegerColumn RETRYCOUNT = DatabaseColumn.Create<IntegerColumn>("retrycount", _tableDef);
  public static readonly CharColumn HL7V3CHECKSUM = DatabaseColumn.Create<CharColumn>("hl7v3checksum", _tableDef);
  public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
  public static readonly CharColumn CREATEDAPPNAME = DatabaseColumn.Create<CharColumn>("createdappname", _tableDef);
  public static readonly DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>("updateddate", _tableDef);
  public static readonly CharColumn UPDATEDAPPNAME = DatabaseColumn.Create<CharColumn>("updatedappname", _tableDef);
  public static readonly DateTimeColumn ARCHIVEDDATE = DatabaseColumn.Create<DateTimeColumn>("archiveddate", _tableDef);
  public static readonly CharColumn ARCHIVEDAPPNAME = DatabaseColumn.Create<CharColumn>("archivedappname", _tableDef);

/// <summary>
/// Lists all fifteen handles in the same order as the cols array in initTableDef and the MapColumn
/// calls in InitializeColumns.
/// </summary>
public static readonly AllColumns All = DatabaseColumn.Create(
  HL7V3OBQARCHIVNUM,
  HL7V3OUTBOUNDQNUM,
  HL7V3BATCHQNUM,
  HL7V3TRIGGERQNUM,
  HL7V3MESSAGEID,
  HL7V3STATUSCODE,
  HL7V3DESTNUM,
  RETRYCOUNT,
  HL7V3CHECKSUM,
  CREATEDDATE,
  CREATEDAPPNAME,
  UPDATEDDATE,
  UPDATEDAPPNAME,
  ARCHIVEDDATE,
  ARCHIVEDAPPNAME);
 }

 /// <summary>
 /// Compile-time string constants for the same column names, for code that needs a plain name
 /// rather than a column handle.
 /// </summary>
 public static class ColumnNames
 {
	  public const string HL7V3OBQARCHIVNUM = "hl7v3obqarchivnum";
	  public const string HL7V3OUTBOUNDQNUM = "hl7v3outboundqnum";
	  public const string HL7V3BATCHQNUM = "hl7v3batchqnum";
	  public const string HL7V3TRIGGERQNUM = "hl7v3triggerqnum";
	  public const string HL7V3MESSAGEID = "hl7v3messageid";
	  public const string HL7V3STATUSCODE = "hl7v3statuscode";
	  public const string HL7V3DESTNUM = "hl7v3destnum";
	  public const string RETRYCOUNT = "retrycount";
	  public const string HL7V3CHECKSUM = "hl7v3checksum";
	  public const string CREATEDDATE = "createddate";
	  public const string CREATEDAPPNAME = "createdappname";
	  public const string UPDATEDDATE = "updateddate";
	  public const string UPDATEDAPPNAME = "updatedappname";
	  public const string ARCHIVEDDATE = "archiveddate";
	  public const string ARCHIVEDAPPNAME = "archivedappname";
}


 // Private Members

 
 
  private long _hl7v3obqarchivnum;
  /// <summary>
  /// Like _hl7v3obqarchivnum just above, these integer fields have no initializer and start at 0.
  /// </summary>
  private long _hl7v3outboundqnum;
  private long _hl7v3batchqnum;
  private long _hl7v3triggerqnum;
  private long _hl7v3statuscode;
  private long _hl7v3destnum;
  private long _retrycount;


 /// <summary>
 /// Built once when the type's static fields initialize, then shared by every instance and by the
 /// Columns handles.
 /// </summary>
 [NonSerialized]
 private static TableDefinition _tableDef = initTableDef();


 /// <summary>
 /// Filled on the first read of TableName from the class's own type name, hl7v3outboundqarchive,
 /// which is the same string initTableDef passes as the table name; later reads return the cached
 /// value.
 /// </summary>
 private static string _tableName; 
 public static string TableName 
 { 
	get 
	{ 
		if (_tableName == null) 
		{ 
			_tableName = typeof(FenteLor.hl7v3outboundqarchive).Name; 
		} 
		return _tableName; 
	} 
 } 
 
 /// <summary>
 /// Registers a map action rather than mapping at once; each MapColumn call hands over a backing
 /// field by reference with its column handle, so the mapper reads and writes the field itself and
 /// does not pass through the property setters or setFieldIfDifferent.
 /// </summary>
 protected override void InitializeColumns(DatabaseColumnBuilder builder) 
 { 
  builder.SetMapAction(objectMapper => 
  { 
	objectMapper.MapColumn(ref _hl7v3obqarchivnum, Columns.HL7V3OBQARCHIVNUM);
	objectMapper.MapColumn(ref _hl7v3outboundqnum, Columns.HL7V3OUTBOUNDQNUM);
	objectMapper.MapColumn(ref _hl7v3batchqnum, Columns.HL7V3BATCHQNUM);
	objectMapper.MapColumn(ref _hl7v3triggerqnum, Columns.HL7V3TRIGGERQNUM);
	objectMapper.MapColumn(ref _hl7v3messageid, Columns.HL7V3MESSAGEID);
	objectMapper.MapColumn(ref _hl7v3statuscode, Columns.HL7V3STATUSCODE);
	objectMapper.MapColumn(ref _hl7v3destnum, Columns.HL7V3DESTNUM);
	objectMapper.MapColumn(ref _retrycount, Columns.RETRYCOUNT);
	objectMapper.MapColumn(ref _hl7v3checksum, Columns.HL7V3CHECKSUM);
	objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
	objectMapper.MapColumn(ref _createdappname, Columns.CREATEDAPPNAME);
	objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
	objectMapper.MapColumn(ref _updatedappname, Columns.UPDATEDAPPNAME);
	objectMapper.MapColumn(ref _archiveddate, Columns.ARCHIVEDDATE);
	objectMapper.MapColumn(ref _archivedappname, Columns.ARCHIVEDAPPNAME);
  }); 
 } 
 
 /// <summary>
 /// Generates a key only while hl7v3obqarchivnum is 0: a new object gets the next value for
 /// LegacyKeys.HL7v3ObQArchivNum from dataSourceName, while an object that already has a key,
 /// loaded or set by a caller, keeps it, so a second call assigns nothing new. The assignment goes
 /// through the property and therefore through setFieldIfDifferent.
 /// </summary>
 public override void SetMaxnumKey(string dataSourceName)
 {
	if (hl7v3obqarchivnum == 0)
	{
		hl7v3obqarchivnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3ObQArchivNum);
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
    // Fifteen entries, one per column, in the same order as Columns.All and the MapColumn calls;
    // each Property string names the private backing field that holds that column's value.
    ColumnDefinition[] cols = new ColumnDefinition[15];
    cols[0] = new ColumnDefinition("hl7v3obqarchivnum", DataType.Integer);
    cols[0].Property = "_hl7v3obqarchivnum";
    cols[0].IsPrimary = true;
    cols[0].IsIdentity = false;
    // Only the primary key column gets a nonzero MaxNumKey; every other column sets it to 0.
    cols[0].MaxNumKey = 660;
    cols[1] = new ColumnDefinition("hl7v3outboundqnum", DataType.Integer);
    cols[1].Property = "_hl7v3outboundqnum";
    cols[1].IsPrimary = false;
    cols[1].IsIdentity = false;
    cols[1].MaxNumKey = 0;
    cols[2] = new ColumnDefinition("hl7v3batchqnum", DataType.Integer);
    cols[2].Property = "_hl7v3batchqnum";
    cols[2].IsPrimary = false;
    cols[2].IsIdentity = false;
    cols[2].MaxNumKey = 0;
    cols[3] = new ColumnDefinition("hl7v3triggerqnum", DataType.Integer);
    cols[3].Property = "_hl7v3triggerqnum";
    cols[3].IsPrimary = false;
    cols[3].IsIdentity = false;
    cols[3].MaxNumKey = 0;
    // Char columns in this table are all declared with length 50, while integer and date columns
    // take no length.
    cols[4] = new ColumnDefinition("hl7v3messageid", DataType.Char, 50);
    cols[4].Property = "_hl7v3messageid";
    cols[4].IsPrimary = false;
    cols[4].IsIdentity = false;
    cols[4].MaxNumKey = 0;
    cols[5] = new ColumnDefinition("hl7v3statuscode", DataType.Integer);
    cols[5].Property = "_hl7v3statuscode";
    cols[5].IsPrimary = false;
    cols[5].IsIdentity = false;
    cols[5].MaxNumKey = 0;
    cols[6] = new ColumnDefinition("hl7v3destnum", DataType.Integer);
    cols[6].Property = "_hl7v3destnum";
    cols[6].IsPrimary = false;
    cols[6].IsIdentity = false;
    cols[6].MaxNumKey = 0;
    cols[7] = new ColumnDefinition("retrycount", DataType.Integer);
    cols[7].Property = "_retrycount";
    cols[7].IsPrimary = false;
    cols[7].IsIdentity = false;
    cols[7].MaxNumKey = 0;
    cols[8] = new ColumnDefinition("hl7v3checksum", DataType.Char, 50);
    cols[8].Property = "_hl7v3checksum";
    cols[8].IsPrimary = false;
    cols[8].IsIdentity = false;
    cols[8].MaxNumKey = 0;
    cols[9] = new ColumnDefinition("createddate", DataType.DateTime);
    cols[9].Property = "_createddate";
    cols[9].IsPrimary = false;
    cols[9].IsIdentity = false;
    cols[9].MaxNumKey = 0;
    cols[10] = new ColumnDefinition("createdappname", DataType.Char, 50);
    cols[10].Property = "_createdappname";
    cols[10].IsPrimary = false;
    cols[10].IsIdentity = false;
    cols[10].MaxNumKey = 0;
    cols[11] = new ColumnDefinition("updateddate", DataType.DateTime);
    cols[11].Property = "_updateddate";
    cols[11].IsPrimary = false;
    cols[11].IsIdentity = false;
    cols[11].MaxNumKey = 0;
    cols[12] = new ColumnDefinition("updatedappname", DataType.Char, 50);
    cols[12].Property = "_updatedappname";
    cols[12].IsPrimary = false;
    cols[12].IsIdentity = false;
    cols[12].MaxNumKey = 0;
    cols[13] = new ColumnDefinition("archiveddate", DataType.DateTime);
    cols[13].Property = "_archiveddate";
    cols[13].IsPrimary = false;
    cols[13].IsIdentity = false;
    cols[13].MaxNumKey = 0;
    cols[14] = new ColumnDefinition("archivedappname", DataType.Char, 50);
    cols[14].Property = "_archivedappname";
    cols[14].IsPrimary = false;
    cols[14].IsIdentity = false;
    cols[14].MaxNumKey = 0;

    // A single unique index covering only the primary key column, placed in DbSpace.Data like the
    // table.
    IndexDefinition[] ind = new IndexDefinition[1];
    ind[0] = new IndexDefinition("hl7v3outboundqarchive1", new ColumnDefinition[]{cols[0]}, DbSpace.Data);
    ind[0].IsUnique = true;

    // Binds the table name hl7v3outboundqarchive, the column and index arrays, DbSpace.Data and
    // this class's type into one definition.
    return new TableDefinition("hl7v3outboundqarchive", cols, ind, DbSpace.Data, typeof(FenteLor.hl7v3outboundqarchive), "dranerel");
 }
}
}
