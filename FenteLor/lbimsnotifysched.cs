/*
 * Maps one row of the lbimsnotifysched table, six columns, onto a DataObject with one typed
 * property over a private field per column. The static _tableDef, built once by initTableDef,
 * holds the column and index layout that Columns and GetTableDefinition both read.
 * InitializeColumns hands each private field by reference to the object mapper, so loaded rows
 * fill the fields directly, while edits made through the properties pass through
 * setFieldIfDifferent. SetMaxnumKey fills imsschednum from the legacy key generator only while it
 * is still zero.
 */
using System;
using System.Data;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
	[System.SerializableAttribute()]
	public sealed class lbimsnotifysched : Meldanix.Data.DataObject
	{
		
/// <summary>
/// Filled on the first TableName read with the class name. That name is separate from the literal
/// "lbimsnotifysched" passed to TableDefinition in initTableDef, so renaming the class would make
/// the two differ.
/// </summary>
private static string _tableName;
		
/// <summary>The name of this table.</summary>
public static string TableName {
    
    
    get {
        if ((_tableName == null))  {
            _tableName = typeof(lbimsnotifysched).Name;
        }
        return _tableName;
    }
}

/// <summary>
/// Each column is created against _tableDef. Reading that static field runs the outer class's
/// static initializer first, so initTableDef has finished before any column here exists.
/// </summary>
public static class Columns {
    public static readonly Meldanix.Data.IntegerColumn IMSSCHEDNUM = DatabaseColumn.Create<IntegerColumn>("imsschednum", _tableDef);
	public static readonly Meldanix.Data.IntegerColumn IMSNOTIFYNUM = DatabaseColumn.Create<IntegerColumn>("imsnotifynum", _tableDef);
	public static readonly Meldanix.Data.DateTimeColumn FROMDATE = DatabaseColumn.Create<DateTimeColumn>("fromdate", _tableDef);
	public static readonly Meldanix.Data.DateTimeColumn TODATE = DatabaseColumn.Create<DateTimeColumn>("todate", _tableDef);
	public static readonly Meldanix.Data.DateTimeColumn PROCESSINGDATE = DatabaseColumn.Create<DateTimeColumn>("processingdate", _tableDef);
	public static readonly Meldanix.Data.IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
	
    /// <summary>
    /// Lists the six columns in the same order as colList in initTableDef.
    /// </summary>
    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {IMSSCHEDNUM, IMSNOTIFYNUM, FROMDATE, TODATE, PROCESSINGDATE, STATUS});
}

/// <summary>The name of all columns in this table.</summary>
public static class ColumnNames {
	/// <summary>
	/// These strings must match the names in Columns, in initTableDef and in each setter's third
	/// argument. Renaming a column means changing it in all four places.
	/// </summary>
	public const string IMSSCHEDNUM = "imsschednum";
	public const string IMSNOTIFYNUM = "imsnotifynum";
	public const string FROMDATE = "fromdate";
	public const string TODATE = "todate";
	public const string PROCESSINGDATE = "processingdate";
	public const string STATUS = "status";
}


/// <summary>Get the table definition for this table object</summary>
protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
{
	return _tableDef;
}


/// <summary>IMSSCHEDNUM</summary>
public long imsschednum
{
	get
	{
		return _imsschednum;
	}
	set
	{
		// The column name goes in as a plain string, so it has to stay equal to
		// ColumnNames.IMSSCHEDNUM.
		base.setFieldIfDifferent(ref _imsschednum, value, "imsschednum");
	}
}
/// <summary>
/// Zero means no key has been assigned yet, and SetMaxnumKey relies on that.
/// </summary>
private long _imsschednum;


/// <summary>IMSNOTIFYNUM</summary>
public long imsnotifynum
{
	get
	{
		return _imsnotifynum;
	}
	set
	{
		base.setFieldIfDifferent(ref _imsnotifynum, value, "imsnotifynum");
	}
}
private long _imsnotifynum;


/// <summary>FROMDATE</summary>
public System.DateTime fromdate
{
	get
	{
		return _fromdate;
	}
	set
	{
		base.setFieldIfDifferent(ref _fromdate, value, "fromdate");
	}
}
/// <summary>
/// Date fields start at Common.Default.ONBASE_DEFAULT_DATETIME rather than DateTime's own default,
/// so an unset date on a new object holds that shared value.
/// </summary>
private System.DateTime _fromdate = Common.Default.ONBASE_DEFAULT_DATETIME;


/// <summary>TODATE</summary>
public System.DateTime todate
{
	get
	{
		return _todate;
	}
	set
	{
		base.setFieldIfDifferent(ref _todate, value, "todate");
	}
}
private System.DateTime _todate = Common.Default.ONBASE_DEFAULT_DATETIME;


/// <summary>PROCESSINGDATE</summary>
public System.DateTime processingdate
{
	get
	{
		return _processingdate;
	}
	set
	{
		base.setFieldIfDifferent(ref _processingdate, value, "processingdate");
	}
}
private System.DateTime _processingdate = Common.Default.ONBASE_DEFAULT_DATETIME;


/// <summary>STATUS</summary>
public long status
{
	get
	{
		return _status;
	}
	set
	{
		base.setFieldIfDifferent(ref _status, value, "status");
	}
}
private long _status;


/// <summary>Initializes column mapping and sets the map action.</summary>
protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
	// The mapper takes each private field by reference, so values it loads land in the fields
	// without passing through the property setters.
	builder.SetMapAction((objectMapper) => {
								objectMapper.MapColumn(ref this._imsschednum, Columns.IMSSCHEDNUM);
								objectMapper.MapColumn(ref this._imsnotifynum, Columns.IMSNOTIFYNUM);
								objectMapper.MapColumn(ref this._fromdate, Columns.FROMDATE);
								objectMapper.MapColumn(ref this._todate, Columns.TODATE);
								objectMapper.MapColumn(ref this._processingdate, Columns.PROCESSINGDATE);
								objectMapper.MapColumn(ref this._status, Columns.STATUS);
							}
							);
}


public override void SetMaxnumKey(string dataSourceName)
{
                    
	if (this.imsschednum == 0) {
														// Keys come from the named legacy sequence for the
														// given data source, so each data source numbers its
														// rows independently.
		// Assigned through the property, so the new key goes through setFieldIfDifferent like any
		// other edit.
		this.imsschednum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IMSSchedNum);
	}
}


/// <summary>Whether or not this table should use non standard key generation</summary>
public override bool UseNonStandardKeyGeneration
{
	get
	{
		return false;
	}
}

/// <summary>Initialize the table definition.</summary>
internal static Meldanix.Data.TableDefinition initTableDef()
{
	#pragma warning disable CS0612, CS0618
	                      // Each ColumnDefinition's Property must name the private backing field
	                      // exactly, as in "_imsschednum". The index below picks its columns by
	                      // array position.
	                      ColumnDefinition[] colList = new ColumnDefinition[6];
						colList[0] = new ColumnDefinition("imsschednum", DataType.Integer);
							colList[0].Property = "_imsschednum";
							// imsschednum is the only primary key column and is not an identity
							// column, so its value is set in code by SetMaxnumKey.
							colList[0].IsPrimary = true;
							colList[0].IsIdentity = false;
							// MaxNumKey is nonzero only on this key column; every other column
							// sets it to 0.
							colList[0].MaxNumKey = 261;
												colList[1] = new ColumnDefinition("imsnotifynum", DataType.Integer);
							colList[1].Property = "_imsnotifynum";
							colList[1].IsPrimary = false;
							colList[1].IsIdentity = false;
							colList[1].MaxNumKey = 0;
												colList[2] = new ColumnDefinition("fromdate", DataType.DateTime);
							colList[2].Property = "_fromdate";
							colList[2].IsPrimary = false;
							colList[2].IsIdentity = false;
							colList[2].MaxNumKey = 0;
												colList[3] = new ColumnDefinition("todate", DataType.DateTime);
							colList[3].Property = "_todate";
							colList[3].IsPrimary = false;
							colList[3].IsIdentity = false;
							colList[3].MaxNumKey = 0;
												colList[4] = new ColumnDefinition("processingdate", DataType.DateTime);
							colList[4].Property = "_processingdate";
							colList[4].IsPrimary = false;
							colList[4].IsIdentity = false;
							colList[4].MaxNumKey = 0;
												colList[5] = new ColumnDefinition("status", DataType.Integer);
							colList[5].Property = "_status";
							colList[5].IsPrimary = false;
							colList[5].IsIdentity = false;
							colList[5].MaxNumKey = 0;
												IndexDefinition[] idxList=  new Meldanix.Data.IndexDefinition[1];
												// Covers colList[4] and then colList[5], which are
												// processingdate and status. Reordering colList
												// would change which columns this index covers.
												idxList[0] = new IndexDefinition("lbimsnotifysched1",  new ColumnDefinition[] {colList[4], colList[5]}, DbSpace.Index);
			
	// The table and its index both go in DbSpace.Index.
	return new TableDefinition ("lbimsnotifysched", colList, idxList, DbSpace.Index , typeof(lbimsnotifysched) , "dranerel");
	#pragma warning restore CS0612, CS0618
}

/// <summary>
/// Static, so all instances share one definition, built once when the class is initialized.
/// </summary>
[NonSerializedAttribute()]
private static Meldanix.Data.TableDefinition _tableDef = initTableDef();


///<summary>Initializes a new instance of the <see cref="lbimsnotifysched" />class</summary>
public lbimsnotifysched()
{
}

	}
}
