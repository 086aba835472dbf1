/*
 * Maps one row of the lbimspocket table, fifteen columns, onto a DataObject, with integer,
 * currency, fixed-length character and date columns each getting a typed property over a private
 * field. initTableDef builds the column list and four indexes once into the static _tableDef,
 * which Columns and GetTableDefinition both read. InitializeColumns hands each private field by
 * reference to the object mapper, so loaded rows fill the fields directly, while edits made
 * through the properties pass through setFieldIfDifferent. SetMaxnumKey gives pocketcutnum a key
 * from the legacy generator only while it is still zero.
 */
using System;
using System.Data;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
	[System.SerializableAttribute()]
	public sealed class lbimspocket : Meldanix.Data.DataObject
	{
		
/// <summary>
/// Filled on the first TableName read with the class name, which is the same text passed to
/// TableDefinition. The two are kept separately, so renaming the class would break the match.
/// </summary>
private static string _tableName;
		
/// <summary>The name of this table.</summary>
public static string TableName {
    
    
    get {
        if ((_tableName == null))  {
            _tableName = typeof(lbimspocket).Name;
        }
        return _tableName;
    }
}

/// <summary>
/// Creating these columns reads _tableDef, which forces the outer static initializer, and with it
/// initTableDef, to run first.
/// </summary>
public static class Columns {
    public static readonly Meldanix.Data.IntegerColumn POCKETCUTNUM = DatabaseColumn.Create<IntegerColumn>("pocketcutnum", _tableDef);
	public static readonly Meldanix.Data.IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
	public static readonly Meldanix.Data.CharColumn POCKETCUTID = DatabaseColumn.Create<CharColumn>("pocketcutid", _tableDef);
	public static readonly Meldanix.Data.IntegerColumn IMSBANKID = DatabaseColumn.Create<IntegerColumn>("imsbankid", _tableDef);
	public static readonly Meldanix.Data.IntegerColumn CHECKCOUNT = DatabaseColumn.Create<IntegerColumn>("checkcount", _tableDef);
	/// <summary>
	/// CHECKTOTAL is the one CurrencyColumn, and it backs the decimal checktotal property.
	/// </summary>
	public static readonly Meldanix.Data.CurrencyColumn CHECKTOTAL = DatabaseColumn.Create<CurrencyColumn>("checktotal", _tableDef);
	public static readonly Meldanix.Data.DateTimeColumn CONSOLIDATIONDATE = DatabaseColumn.Create<DateTimeColumn>("consolidationdate", _tableDef);
	public static readonly Meldanix.Data.IntegerColumn CONSOLIDATIONNUM = DatabaseColumn.Create<IntegerColumn>("consolidationnum", _tableDef);
	public static readonly Meldanix.Data.IntegerColumn CONSOLIDATIONID = DatabaseColumn.Create<IntegerColumn>("consolidationid", _tableDef);
	public static readonly Meldanix.Data.DateTimeColumn CUTDATE = DatabaseColumn.Create<DateTimeColumn>("cutdate", _tableDef);
	public static readonly Meldanix.Data.DateTimeColumn DEPOSITDATE = DatabaseColumn.Create<DateTimeColumn>("depositdate", _tableDef);
	public static readonly Meldanix.Data.IntegerColumn IMSDEPOSITID = DatabaseColumn.Create<IntegerColumn>("imsdepositid", _tableDef);
	public static readonly Meldanix.Data.IntegerColumn IMSDEPOSITNUM = DatabaseColumn.Create<IntegerColumn>("imsdepositnum", _tableDef);
	public static readonly Meldanix.Data.CharColumn P2OPERATORID = DatabaseColumn.Create<CharColumn>("p2operatorid", _tableDef);
	public static readonly Meldanix.Data.IntegerColumn P2STATIONID = DatabaseColumn.Create<IntegerColumn>("p2stationid", _tableDef);
	
    /// <summary>
    /// All holds the fifteen columns in colList order, from POCKETCUTNUM through P2STATIONID.
    /// </summary>
    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {POCKETCUTNUM, LOCKBOXNUM, POCKETCUTID, IMSBANKID, CHECKCOUNT, CHECKTOTAL, CONSOLIDATIONDATE, CONSOLIDATIONNUM, CONSOLIDATIONID, CUTDATE, DEPOSITDATE, IMSDEPOSITID, IMSDEPOSITNUM, P2OPERATORID, P2STATIONID});
}

/// <summary>The name of all columns in this table.</summary>
public static class ColumnNames {
	/// <summary>
	/// Each constant must equal the name used in Columns, in initTableDef and in the matching
	/// setter call. Otherwise the layers would refer to different columns.
	/// </summary>
	public const string POCKETCUTNUM = "pocketcutnum";
	public const string LOCKBOXNUM = "lockboxnum";
	public const string POCKETCUTID = "pocketcutid";
	public const string IMSBANKID = "imsbankid";
	public const string CHECKCOUNT = "checkcount";
	public const string CHECKTOTAL = "checktotal";
	public const string CONSOLIDATIONDATE = "consolidationdate";
	public const string CONSOLIDATIONNUM = "consolidationnum";
	public const string CONSOLIDATIONID = "consolidationid";
	public const string CUTDATE = "cutdate";
	public const string DEPOSITDATE = "depositdate";
	public const string IMSDEPOSITID = "imsdepositid";
	public const string IMSDEPOSITNUM = "imsdepositnum";
	public const string P2OPERATORID = "p2operatorid";
	public const string P2STATIONID = "p2stationid";
}


/// <summary>Get the table definition for this table object</summary>
protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
{
	// Returns the shared static definition, so every instance reports the same object.
	return _tableDef;
}


/// <summary>POCKETCUTNUM</summary>
public long pocketcutnum
{
	get
	{
		return _pocketcutnum;
	}
	set
	{
		// Like every setter here, this passes the field by reference together with its column name
		// to setFieldIfDifferent. The name string must stay in step with ColumnNames.POCKETCUTNUM.
		base.setFieldIfDifferent(ref _pocketcutnum, value, "pocketcutnum");
	}
}
/// <summary>
/// Zero is the unassigned state that SetMaxnumKey checks before it generates a key.
/// </summary>
private long _pocketcutnum;


/// <summary>LOCKBOXNUM</summary>
public long lockboxnum
{
	get
	{
		return _lockboxnum;
	}
	set
	{
		base.setFieldIfDifferent(ref _lockboxnum, value, "lockboxnum");
	}
}
private long _lockboxnum;


/// <summary>POCKETCUTID</summary>
public string pocketcutid
{
	get
	{
		return _pocketcutid;
	}
	set
	{
		base.setFieldIfDifferent(ref _pocketcutid, value, "pocketcutid");
	}
}
/// <summary>
/// String fields start at Common.Default.ONBASE_DEFAULT_STRING. This column is Char with length 11
/// in initTableDef.
/// </summary>
private string _pocketcutid = Common.Default.ONBASE_DEFAULT_STRING;


/// <summary>IMSBANKID</summary>
public long imsbankid
{
	get
	{
		return _imsbankid;
	}
	set
	{
		base.setFieldIfDifferent(ref _imsbankid, value, "imsbankid");
	}
}
private long _imsbankid;


/// <summary>CHECKCOUNT</summary>
public long checkcount
{
	get
	{
		return _checkcount;
	}
	set
	{
		base.setFieldIfDifferent(ref _checkcount, value, "checkcount");
	}
}
private long _checkcount;


/// <summary>CHECKTOTAL</summary>
public decimal checktotal
{
	get
	{
		return _checktotal;
	}
	set
	{
		base.setFieldIfDifferent(ref _checktotal, value, "checktotal");
	}
}
/// <summary>
/// A decimal, to match the Currency column type; it starts at 0.
/// </summary>
private decimal _checktotal;


/// <summary>CONSOLIDATIONDATE</summary>
public System.DateTime consolidationdate
{
	get
	{
		return _consolidationdate;
	}
	set
	{
		base.setFieldIfDifferent(ref _consolidationdate, value, "consolidationdate");
	}
}
/// <summary>
/// Every date field in this class starts at Common.Default.ONBASE_DEFAULT_DATETIME, not at
/// DateTime's default.
/// </summary>
private System.DateTime _consolidationdate = Common.Default.ONBASE_DEFAULT_DATETIME;


/// <summary>CONSOLIDATIONNUM</summary>
public long consolidationnum
{
	get
	{
		return _consolidationnum;
	}
	set
	{
		base.setFieldIfDifferent(ref _consolidationnum, value, "consolidationnum");
	}
}
private long _consolidationnum;


/// <summary>CONSOLIDATIONID</summary>
public long consolidationid
{
	get
	{
		return _consolidationid;
	}
	set
	{
		base.setFieldIfDifferent(ref _consolidationid, value, "consolidationid");
	}
}
private long _consolidationid;


/// <summary>CUTDATE</summary>
public System.DateTime cutdate
{
	get
	{
		return _cutdate;
	}
	set
	{
		base.setFieldIfDifferent(ref _cutdate, value, "cutdate");
	}
}
private System.DateTime _cutdate = Common.Default.ONBASE_DEFAULT_DATETIME;


/// <summary>DEPOSITDATE</summary>
public System.DateTime depositdate
{
	get
	{
		return _depositdate;
	}
	set
	{
		base.setFieldIfDifferent(ref _depositdate, value, "depositdate");
	}
}
private System.DateTime _depositdate = Common.Default.ONBASE_DEFAULT_DATETIME;


/// <summary>IMSDEPOSITID</summary>
public long imsdepositid
{
	get
	{
		return _imsdepositid;
	}
	set
	{
		base.setFieldIfDifferent(ref _imsdepositid, value, "imsdepositid");
	}
}
private long _imsdepositid;


/// <summary>IMSDEPOSITNUM</summary>
public long imsdepositnum
{
	get
	{
		return _imsdepositnum;
	}
	set
	{
		base.setFieldIfDifferent(ref _imsdepositnum, value, "imsdepositnum");
	}
}
private long _imsdepositnum;


/// <summary>P2OPERATORID</summary>
public string p2operatorid
{
	get
	{
		return _p2operatorid;
	}
	set
	{
		base.setFieldIfDifferent(ref _p2operatorid, value, "p2operatorid");
	}
}
/// <summary>
/// Starts at the shared default string; its column is Char with length 12.
/// </summary>
private string _p2operatorid = Common.Default.ONBASE_DEFAULT_STRING;


/// <summary>P2STATIONID</summary>
public long p2stationid
{
	get
	{
		return _p2stationid;
	}
	set
	{
		base.setFieldIfDifferent(ref _p2stationid, value, "p2stationid");
	}
}
private long _p2stationid;


/// <summary>Initializes column mapping and sets the map action.</summary>
protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
	// The mapper binds the private fields, not the properties, so values read from the database
	// skip setFieldIfDifferent. The order follows colList.
	builder.SetMapAction((objectMapper) => {
								objectMapper.MapColumn(ref this._pocketcutnum, Columns.POCKETCUTNUM);
								objectMapper.MapColumn(ref this._lockboxnum, Columns.LOCKBOXNUM);
								objectMapper.MapColumn(ref this._pocketcutid, Columns.POCKETCUTID);
								objectMapper.MapColumn(ref this._imsbankid, Columns.IMSBANKID);
								objectMapper.MapColumn(ref this._checkcount, Columns.CHECKCOUNT);
								objectMapper.MapColumn(ref this._checktotal, Columns.CHECKTOTAL);
								objectMapper.MapColumn(ref this._consolidationdate, Columns.CONSOLIDATIONDATE);
								objectMapper.MapColumn(ref this._consolidationnum, Columns.CONSOLIDATIONNUM);
								objectMapper.MapColumn(ref this._consolidationid, Columns.CONSOLIDATIONID);
								objectMapper.MapColumn(ref this._cutdate, Columns.CUTDATE);
								objectMapper.MapColumn(ref this._depositdate, Columns.DEPOSITDATE);
								objectMapper.MapColumn(ref this._imsdepositid, Columns.IMSDEPOSITID);
								objectMapper.MapColumn(ref this._imsdepositnum, Columns.IMSDEPOSITNUM);
								objectMapper.MapColumn(ref this._p2operatorid, Columns.P2OPERATORID);
								objectMapper.MapColumn(ref this._p2stationid, Columns.P2STATIONID);
							}
							);
}


public override void SetMaxnumKey(string dataSourceName)
{
                    
	// Only a zero pocketcutnum gets a new key, so an object that already carries a nonzero key
	// keeps it when this is called again.
	if (this.pocketcutnum == 0) {
		this.pocketcutnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PocketCutNum);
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
	                      // The array size, 15, must equal the number of columns filled in below.
	                      // The index definitions pick their entries by position in this array.
	                      ColumnDefinition[] colList = new ColumnDefinition[15];
						colList[0] = new ColumnDefinition("pocketcutnum", DataType.Integer);
							colList[0].Property = "_pocketcutnum";
							// pocketcutnum is the sole primary key and is not an identity column,
							// so new rows depend on SetMaxnumKey for its value.
							colList[0].IsPrimary = true;
							colList[0].IsIdentity = false;
							// MaxNumKey is nonzero only on this key column; every other column
							// sets it to 0.
							colList[0].MaxNumKey = 257;
												colList[1] = new ColumnDefinition("lockboxnum", DataType.Integer);
							colList[1].Property = "_lockboxnum";
							colList[1].IsPrimary = false;
							colList[1].IsIdentity = false;
							colList[1].MaxNumKey = 0;
												// The third argument gives the Char length: 11 here,
												// and 12 for p2operatorid further down.
												colList[2] = new ColumnDefinition("pocketcutid", DataType.Char, 11);
							colList[2].Property = "_pocketcutid";
							colList[2].IsPrimary = false;
							colList[2].IsIdentity = false;
							colList[2].MaxNumKey = 0;
												colList[3] = new ColumnDefinition("imsbankid", DataType.Integer);
							colList[3].Property = "_imsbankid";
							colList[3].IsPrimary = false;
							colList[3].IsIdentity = false;
							colList[3].MaxNumKey = 0;
												colList[4] = new ColumnDefinition("checkcount", DataType.Integer);
							colList[4].Property = "_checkcount";
							colList[4].IsPrimary = false;
							colList[4].IsIdentity = false;
							colList[4].MaxNumKey = 0;
												// Currency, matching the decimal field and the
												// CurrencyColumn in Columns.
												colList[5] = new ColumnDefinition("checktotal", DataType.Currency);
							colList[5].Property = "_checktotal";
							colList[5].IsPrimary = false;
							colList[5].IsIdentity = false;
							colList[5].MaxNumKey = 0;
												colList[6] = new ColumnDefinition("consolidationdate", DataType.DateTime);
							colList[6].Property = "_consolidationdate";
							colList[6].IsPrimary = false;
							colList[6].IsIdentity = false;
							colList[6].MaxNumKey = 0;
												colList[7] = new ColumnDefinition("consolidationnum", DataType.Integer);
							colList[7].Property = "_consolidationnum";
							colList[7].IsPrimary = false;
							colList[7].IsIdentity = false;
							colList[7].MaxNumKey = 0;
												colList[8] = new ColumnDefinition("consolidationid", DataType.Integer);
							colList[8].Property = "_consolidationid";
							colList[8].IsPrimary = false;
							colList[8].IsIdentity = false;
							colList[8].MaxNumKey = 0;
												colList[9] = new ColumnDefinition("cutdate", DataType.DateTime);
							colList[9].Property = "_cutdate";
							colList[9].IsPrimary = false;
							colList[9].IsIdentity = false;
							colList[9].MaxNumKey = 0;
												colList[10] = new ColumnDefinition("depositdate", DataType.DateTime);
							colList[10].Property = "_depositdate";
							colList[10].IsPrimary = false;
							colList[10].IsIdentity = false;
							colList[10].MaxNumKey = 0;
												colList[11] = new ColumnDefinition("imsdepositid", DataType.Integer);
							colList[11].Property = "_imsdepositid";
							colList[11].IsPrimary = false;
							colList[11].IsIdentity = false;
							colList[11].MaxNumKey = 0;
												colList[12] = new ColumnDefinition("imsdepositnum", DataType.Integer);
							colList[12].Property = "_imsdepositnum";
							colList[12].IsPrimary = false;
							colList[12].IsIdentity = false;
							colList[12].MaxNumKey = 0;
												colList[13] = new ColumnDefinition("p2operatorid", DataType.Char, 12);
							colList[13].Property = "_p2operatorid";
							colList[13].IsPrimary = false;
							colList[13].IsIdentity = false;
							colList[13].MaxNumKey = 0;
												colList[14] = new ColumnDefinition("p2stationid", DataType.Integer);
							colList[14].Property = "_p2stationid";
							colList[14].IsPrimary = false;
							colList[14].IsIdentity = false;
							colList[14].MaxNumKey = 0;
												// All four indexes start with colList[1], which is
												// lockboxnum, then colList[10], which is
												// depositdate. They differ only in their third
												// column.
												IndexDefinition[] idxList=  new Meldanix.Data.IndexDefinition[4];
												// The third column, colList[5], is checktotal.
												idxList[0] = new IndexDefinition("lbimspocket1",  new ColumnDefinition[] {colList[1], colList[10], colList[5]}, DbSpace.Data);
												// The third column, colList[2], is pocketcutid.
												idxList[1] = new IndexDefinition("lbimspocket2",  new ColumnDefinition[] {colList[1], colList[10], colList[2]}, DbSpace.Data);
												// The third column, colList[11], is imsdepositid.
												idxList[2] = new IndexDefinition("lbimspocket3",  new ColumnDefinition[] {colList[1], colList[10], colList[11]}, DbSpace.Data);
												// The third column, colList[7], is consolidationnum.
												// Inserting or moving an entry in colList would
												// shift these positions and change what each index
												// covers.
												idxList[3] = new IndexDefinition("lbimspocket4",  new ColumnDefinition[] {colList[1], colList[10], colList[7]}, DbSpace.Data);
			
	// Unlike lbimsnotifysched, this table and its indexes go in DbSpace.Data.
	return new TableDefinition ("lbimspocket", colList, idxList, DbSpace.Data , typeof(lbimspocket) , "dranerel");
	#pragma warning restore CS0612, CS0618
}

/// <summary>
/// Static, so every instance shares this one definition, built by initTableDef when the class is
/// initialized.
/// </summary>
[NonSerializedAttribute()]
private static Meldanix.Data.TableDefinition _tableDef = initTableDef();


///<summary>Initializes a new instance of the <see cref="lbimspocket" />class</summary>
public lbimspocket()
{
}

	}
}
