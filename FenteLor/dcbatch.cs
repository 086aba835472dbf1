/*
 * Maps one row of the dcbatch table onto a DataObject: fourteen private fields hold the row, and
 * each public property writes through setFieldIfDifferent with its column name. The schema is
 * spelled out in several places that must agree. ColumnNames holds the column strings, and
 * initTableDef builds the static TableDefinition from them, with types, widths, key flags and one
 * index. Columns builds typed column objects against that same definition, and InitializeColumns
 * binds each field by reference to its Columns entry. SetMaxnumKey fills dcbatchnum from
 * KeyGenerator only while it is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;
using Meldanix.Types;

namespace FenteLor
{

#pragma warning disable CA1707  // disable underscore-in-name checking
#pragma warning disable CS1591  // disable missing XML documentation warning
#pragma warning disable CA1716  // disable lanaguage keyword warning

/**
 * Contains data stored in the dcbatch table.
 * 
 * Table Description from DataDictionary:
 * Stores doc composition batch requests.
 * 
 */ 

[Serializable]
public sealed class dcbatch : DataObject
{
	#region Column Members
	/// <summary>
	/// The numeric fields start at 0, which SetMaxnumKey reads as "no key yet" for _dcbatchnum. The
	/// two strings and the DateTime start at the shared defaults from Default rather than null.
	/// </summary>
	private long _dcbatchnum;
	private long _itemnum;
	private long _objectid;
	private string _xmldata = Default.ONBASE_DEFAULT_STRING;
	private long _dctemplatenum;
	private long _itemtypenum;
	private System.DateTime _requesttime = Default.ONBASE_DEFAULT_DATETIME;
	private long _flags;
	private long _ownerid;
	private long _status;
	private long _dcerrcount;
	private string _dcerrmessage = Default.ONBASE_DEFAULT_STRING;
	private long _itemrevisionnum;
	private long _lcnum;

	/**
	 * auto generated primary key (on column: dcbatchnum) (datafile: seg1) (pk# 36, key from: 304)*
	 * 
	 * dcbatchnum value from (datafile: seg1) (column width: 4) (column header: dcbatchnum)
	 */
	public long dcbatchnum
	{
		get => _dcbatchnum;
		// The setter passes the field by ref to the base class instead of assigning it, along with
		// a literal equal to ColumnNames.DCBATCHNUM. Every property below does the same, and the
		// compiler does not compare these literals with the constants, so a renamed column needs
		// both updated.
		set => setFieldIfDifferent(ref _dcbatchnum, value, "dcbatchnum");
	}

	/**
	 * itemnum value from (datafile: seg1) (column width: 4) (column header: itemnum)
	 */
	public long itemnum
	{
		get => _itemnum;
		set => setFieldIfDifferent(ref _itemnum, value, "itemnum");
	}

	/**
	 * objectid value from (datafile: seg1) (column width: 4) (column header: objectid)
	 */
	public long objectid
	{
		get => _objectid;
		set => setFieldIfDifferent(ref _objectid, value, "objectid");
	}

	/**
	 * xmldata value from (datafile: seg1) (column width: 64000) (column header: xmldata)
	 */
	public string xmldata
	{
		get => _xmldata;
		set => setFieldIfDifferent(ref _xmldata, value, "xmldata");
	}

	/**
	 * dctemplatenum value from (datafile: seg1) (column width: 4) (column header: dctemplatenum)
	 */
	public long dctemplatenum
	{
		get => _dctemplatenum;
		set => setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum");
	}

	/**
	 * itemtypenum value from (datafile: seg1) (column width: 4) (column header: itemtypenum)
	 */
	public long itemtypenum
	{
		get => _itemtypenum;
		set => setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
	}

	/**
	 * requesttime value from (datafile: seg1) (column width: 8) (column header: requesttime)
	 */
	public System.DateTime requesttime
	{
		get => _requesttime;
		set => setFieldIfDifferent(ref _requesttime, value, "requesttime");
	}

	/**
	 * flags value from (datafile: seg1) (column width: 4) (column header: flags)
	 */
	public long flags
	{
		get => _flags;
		set => setFieldIfDifferent(ref _flags, value, "flags");
	}

	/**
	 * The ID of the user/resource placing the request
	 * 
	 * ownerid value from (datafile: seg1) (column width: 4) (column header: ownerid)
	 */
	public long ownerid
	{
		get => _ownerid;
		set => setFieldIfDifferent(ref _ownerid, value, "ownerid");
	}

	/**
	 * status value from (datafile: seg1) (column width: 4) (column header: status)
	 */
	public long status
	{
		get => _status;
		set => setFieldIfDifferent(ref _status, value, "status");
	}

	/**
	 * dcerrcount value from (datafile: seg1) (column width: 4) (column header: dcerrcount)
	 */
	public long dcerrcount
	{
		get => _dcerrcount;
		set => setFieldIfDifferent(ref _dcerrcount, value, "dcerrcount");
	}

	/**
	 * dcerrmessage value from (datafile: seg1) (column width: 255) (column header: dcerrmessage)
	 */
	public string dcerrmessage
	{
		get => _dcerrmessage;
		set => setFieldIfDifferent(ref _dcerrmessage, value, "dcerrmessage");
	}

	/**
	 * itemrevisionnum value from (datafile: seg1) (column width: 4) (column header: itemrevisionnum)
	 */
	public long itemrevisionnum
	{
		get => _itemrevisionnum;
		set => setFieldIfDifferent(ref _itemrevisionnum, value, "itemrevisionnum");
	}

	/**
	 * lcnum value from (datafile: seg1) (column width: 4) (column header: lcnum)
	 */
	public long lcnum
	{
		get => _lcnum;
		set => setFieldIfDifferent(ref _lcnum, value, "lcnum");
	}
	#endregion
	
	#region Additional Members
	/// <summary>
	/// Holds the cached result of TableName and stays null until the first read.
	/// </summary>
	private static string _tableName;

	public static string TableName
	{
		get
		{
			// The first read stores typeof(dcbatch).Name, which is "dcbatch" and matches the
			// literal passed to TableDefinition in initTableDef. Renaming the class would change
			// this value but not that literal.
			if (_tableName == null)
			{
				_tableName = typeof(dcbatch).Name;
			}
			return _tableName;
		}
	}

	protected internal override TableDefinition GetTableDefinition()
	{
		// Hands back the single static definition built by initTableDef, so every instance shares
		// the same object.
		return _tableDef;
	}
	#endregion

	#region Schema methods
	/// <summary>
	/// Registers a mapping action rather than mapping at once; the action binds each backing field
	/// by ref to its typed column, in the same order as columnDefs. A new column needs a MapColumn
	/// line here as well as entries in ColumnNames, Columns and initTableDef.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(objectMapper =>
		{
			objectMapper.MapColumn(ref _dcbatchnum, Columns.DCBATCHNUM);
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
			objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
			objectMapper.MapColumn(ref _xmldata, Columns.XMLDATA);
			objectMapper.MapColumn(ref _dctemplatenum, Columns.DCTEMPLATENUM);
			objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			objectMapper.MapColumn(ref _requesttime, Columns.REQUESTTIME);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			objectMapper.MapColumn(ref _ownerid, Columns.OWNERID);
			objectMapper.MapColumn(ref _status, Columns.STATUS);
			objectMapper.MapColumn(ref _dcerrcount, Columns.DCERRCOUNT);
			objectMapper.MapColumn(ref _dcerrmessage, Columns.DCERRMESSAGE);
			objectMapper.MapColumn(ref _itemrevisionnum, Columns.ITEMREVISIONNUM);
			objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
		});
	}

	/// <summary>
	/// These are const values, so they are compiled into their callers and can be read while
	/// _tableDef is being built without touching Columns.
	/// </summary>
	public static class ColumnNames
	{
		public const string DCBATCHNUM = "dcbatchnum";
		public const string ITEMNUM = "itemnum";
		public const string OBJECTID = "objectid";
		public const string XMLDATA = "xmldata";
		public const string DCTEMPLATENUM = "dctemplatenum";
		public const string ITEMTYPENUM = "itemtypenum";
		public const string REQUESTTIME = "requesttime";
		public const string FLAGS = "flags";
		public const string OWNERID = "ownerid";
		public const string STATUS = "status";
		public const string DCERRCOUNT = "dcerrcount";
		public const string DCERRMESSAGE = "dcerrmessage";
		public const string ITEMREVISIONNUM = "itemrevisionnum";
		public const string LCNUM = "lcnum";

	}

/// <summary>
/// Has one typed column per table column, each created against _tableDef, and each generic type
/// pairs with the DataType in initTableDef: IntegerColumn with INTEGER, VarcharColumn with VARCHAR,
/// CharColumn with CHAR, DateTimeColumn with DATETIME. Reading any member first runs dcbatch's
/// static initialization, so _tableDef is already set.
/// </summary>
public static class Columns
{
	public static readonly IntegerColumn DCBATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DCBATCHNUM, _tableDef);
	public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
	public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
	public static readonly VarcharColumn XMLDATA = DatabaseColumn.Create<VarcharColumn>(ColumnNames.XMLDATA, _tableDef);
	public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DCTEMPLATENUM, _tableDef);
	public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
	public static readonly DateTimeColumn REQUESTTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.REQUESTTIME, _tableDef);
	public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
	public static readonly IntegerColumn OWNERID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OWNERID, _tableDef);
	public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
	public static readonly IntegerColumn DCERRCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DCERRCOUNT, _tableDef);
	public static readonly CharColumn DCERRMESSAGE = DatabaseColumn.Create<CharColumn>(ColumnNames.DCERRMESSAGE, _tableDef);
	public static readonly IntegerColumn ITEMREVISIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMREVISIONNUM, _tableDef);
	public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LCNUM, _tableDef);
	/// <summary>
	/// Lists the columns in columnDefs order. It is declared last because static fields initialize
	/// in text order, and placed earlier it would read column fields that are still null.
	/// </summary>
	public static readonly AllColumns All = DatabaseColumn.Create(DCBATCHNUM, ITEMNUM, OBJECTID, XMLDATA, DCTEMPLATENUM, ITEMTYPENUM, REQUESTTIME, FLAGS, OWNERID, STATUS, DCERRCOUNT, DCERRMESSAGE, ITEMREVISIONNUM, LCNUM);
}
	#endregion
		
	#region Key Generation
	/// <summary>
	/// Generates a key only when dcbatchnum is 0. A row with dcbatchnum 0 gets a number from the
	/// data source named by dataSourceName, while a row already holding 57 keeps 57.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		if (dcbatchnum == 0)
		{
			dcbatchnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DCBatchNum);
		}
	}

	public override bool UseNonStandardKeyGeneration => false;
	#endregion

	#region TableDefinition
	/// <summary>
	/// Builds the schema from ColumnNames constants only, so it does not depend on Columns. Each
	/// slot gets a name, a DataType, a width for the two text columns, and the backing field's name
	/// as text, in the same order as the MapColumn calls and Columns.All.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		// The array is sized to exactly fourteen, so adding a column means growing it and filling
		// the new slot; otherwise that slot stays null.
		ColumnDefinition[] columnDefs = new ColumnDefinition[14];
		columnDefs[0] = new ColumnDefinition(ColumnNames.DCBATCHNUM, DataType.INTEGER);
		// Property names the backing field as plain text, so the compiler will not catch a
		// mismatch after renaming _dcbatchnum.
		columnDefs[0].Property = "_dcbatchnum";
		// This is the only column here marked primary and identity, and the only one with a
		// nonzero MaxNumKey.
		columnDefs[0].IsPrimary = true;
		columnDefs[0].IsIdentity = true;
		columnDefs[0].MaxNumKey = 304;
		columnDefs[1] = new ColumnDefinition(ColumnNames.ITEMNUM, DataType.INTEGER);
		columnDefs[1].Property = "_itemnum";
		columnDefs[1].IsPrimary = false;
		columnDefs[1].IsIdentity = false;
		columnDefs[1].MaxNumKey = 0;
		columnDefs[2] = new ColumnDefinition(ColumnNames.OBJECTID, DataType.INTEGER);
		columnDefs[2].Property = "_objectid";
		columnDefs[2].IsPrimary = false;
		columnDefs[2].IsIdentity = false;
		columnDefs[2].MaxNumKey = 0;
		// The only VARCHAR column, at width 64000, so Columns.XMLDATA is a VarcharColumn.
		columnDefs[3] = new ColumnDefinition(ColumnNames.XMLDATA, DataType.VARCHAR, 64000);
		columnDefs[3].Property = "_xmldata";
		columnDefs[3].IsPrimary = false;
		columnDefs[3].IsIdentity = false;
		columnDefs[3].MaxNumKey = 0;
		columnDefs[4] = new ColumnDefinition(ColumnNames.DCTEMPLATENUM, DataType.INTEGER);
		columnDefs[4].Property = "_dctemplatenum";
		columnDefs[4].IsPrimary = false;
		columnDefs[4].IsIdentity = false;
		columnDefs[4].MaxNumKey = 0;
		columnDefs[5] = new ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.INTEGER);
		columnDefs[5].Property = "_itemtypenum";
		columnDefs[5].IsPrimary = false;
		columnDefs[5].IsIdentity = false;
		columnDefs[5].MaxNumKey = 0;
		columnDefs[6] = new ColumnDefinition(ColumnNames.REQUESTTIME, DataType.DATETIME);
		columnDefs[6].Property = "_requesttime";
		columnDefs[6].IsPrimary = false;
		columnDefs[6].IsIdentity = false;
		columnDefs[6].MaxNumKey = 0;
		columnDefs[7] = new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER);
		columnDefs[7].Property = "_flags";
		columnDefs[7].IsPrimary = false;
		columnDefs[7].IsIdentity = false;
		columnDefs[7].MaxNumKey = 0;
		columnDefs[8] = new ColumnDefinition(ColumnNames.OWNERID, DataType.INTEGER);
		columnDefs[8].Property = "_ownerid";
		columnDefs[8].IsPrimary = false;
		columnDefs[8].IsIdentity = false;
		columnDefs[8].MaxNumKey = 0;
		columnDefs[9] = new ColumnDefinition(ColumnNames.STATUS, DataType.INTEGER);
		columnDefs[9].Property = "_status";
		columnDefs[9].IsPrimary = false;
		columnDefs[9].IsIdentity = false;
		columnDefs[9].MaxNumKey = 0;
		columnDefs[10] = new ColumnDefinition(ColumnNames.DCERRCOUNT, DataType.INTEGER);
		columnDefs[10].Property = "_dcerrcount";
		columnDefs[10].IsPrimary = false;
		columnDefs[10].IsIdentity = false;
		columnDefs[10].MaxNumKey = 0;
		// Uses CHAR at width 255 rather than VARCHAR, which is why Columns.DCERRMESSAGE is a
		// CharColumn.
		columnDefs[11] = new ColumnDefinition(ColumnNames.DCERRMESSAGE, DataType.CHAR, 255);
		columnDefs[11].Property = "_dcerrmessage";
		columnDefs[11].IsPrimary = false;
		columnDefs[11].IsIdentity = false;
		columnDefs[11].MaxNumKey = 0;
		columnDefs[12] = new ColumnDefinition(ColumnNames.ITEMREVISIONNUM, DataType.INTEGER);
		columnDefs[12].Property = "_itemrevisionnum";
		columnDefs[12].IsPrimary = false;
		columnDefs[12].IsIdentity = false;
		columnDefs[12].MaxNumKey = 0;
		columnDefs[13] = new ColumnDefinition(ColumnNames.LCNUM, DataType.INTEGER);
		columnDefs[13].Property = "_lcnum";
		columnDefs[13].IsPrimary = false;
		columnDefs[13].IsIdentity = false;
		columnDefs[13].MaxNumKey = 0;

		// Declares one index, dcbatch1, on the primary key alone and placed in DbSpace.DATA like
		// the table; the other tables here put theirs in DbSpace.INDEX.
		IndexDefinition[] indexDefs = new IndexDefinition[1];
		indexDefs[0] = new IndexDefinition("dcbatch1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.DATA);

		// "dranerel" is passed as the last argument to the table definition, and every table here
		// passes the same value.
		return new TableDefinition("dcbatch", columnDefs, indexDefs, DbSpace.DATA, typeof(dcbatch), "dranerel");
	}

	/// <summary>
	/// Set once when dcbatch initializes; it is the object that GetTableDefinition returns and that
	/// every Columns entry is created against.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	#endregion
}
#pragma warning restore CA1707  // disable underscore-in-name checking
#pragma warning restore CS1591  // disable missing XML documentation warning
#pragma warning restore CA1716  // disable lanaguage keyword warning

}
