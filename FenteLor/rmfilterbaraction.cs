/*
 * Maps rows of the rmfilterbaraction table onto a serializable DataObject with four 64-bit integer
 * columns and no strings. initTableDef builds the schema once into the static _tableDef, which
 * both GetTableDefinition and the Columns initializers read. InitializeColumns binds the four
 * backing fields by reference to their column objects. Properties route writes, with the column
 * name, through setFieldIfDifferent. One of the columns, filterbarid, has the same name as the
 * primary-key column of rmfilterbar.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
[System.Serializable()]
public sealed class rmfilterbaraction : DataObject
{
#pragma warning disable IDE0051 // Remove unused private members
  /// <summary>
  /// Filled once by initTableDef during type initialization. Columns reads it, so first use of
  /// Columns triggers that initialization before any column object exists.
  /// </summary>
  [NonSerialized()]
  private static TableDefinition _tableDef = initTableDef();
#pragma warning restore IDE0051 // Remove unused private members


  /// <summary>
  /// Every instance returns the same shared definition object.
  /// </summary>
  protected internal override TableDefinition GetTableDefinition()
  {
    return _tableDef;
  }

  /// <summary>
  /// Gets and sets the filterbaractionid property.
  /// </summary>
  public Int64 filterbaractionid
  {
    get { return this._filterbaractionid; }
    set { this.setFieldIfDifferent(ref this._filterbaractionid, value, "filterbaractionid"); }
  }

  /// <summary>
  /// Gets and sets the actionid property.
  /// </summary>
  public Int64 actionid
  {
    get { return this._actionid; }
    set { this.setFieldIfDifferent(ref this._actionid, value, "actionid"); }
  }

  /// <summary>
  /// Gets and sets the filterbarid property.
  /// </summary>
  public Int64 filterbarid
  {
    get { return this._filterbarid; }
    set { this.setFieldIfDifferent(ref this._filterbarid, value, "filterbarid"); }
  }

  /// <summary>
  /// Gets and sets the sequenceid property.
  /// </summary>
  public Int64 sequenceid
  {
    get { return this._sequenceid; }
    set { this.setFieldIfDifferent(ref this._sequenceid, value, "sequenceid"); }
  }

  /// <summary>
  /// All four are IntegerColumn objects, matching DataType.Integer for each name in initTableDef.
  /// All lists them in schema order.
  /// </summary>
  public static class Columns
  {
    public static readonly IntegerColumn FILTERBARACTIONID = DatabaseColumn.Create<IntegerColumn>("filterbaractionid", _tableDef);
    public static readonly IntegerColumn ACTIONID = DatabaseColumn.Create<IntegerColumn>("actionid", _tableDef);
    public static readonly IntegerColumn FILTERBARID = DatabaseColumn.Create<IntegerColumn>("filterbarid", _tableDef);
    public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
    public static readonly AllColumns All = DatabaseColumn.Create(
        FILTERBARACTIONID, ACTIONID, FILTERBARID, SEQUENCEID );
  }

  public static class ColumnNames
  {
    public const string FILTERBARACTIONID = "filterbaractionid";
    public const string ACTIONID = "actionid";
    public const string FILTERBARID = "filterbarid";
    public const string SEQUENCEID = "sequenceid";
  }

  #region Properties

  /// <summary>
  /// All four backing fields start at 0. None has a non-zero default, because the class has no
  /// string columns.
  /// </summary>
  private long _filterbaractionid;
  private long _actionid;
  private long _filterbarid;
  private long _sequenceid;

  /// <summary>
  /// Yields "rmfilterbaraction" from the type name, computed on first read and cached in _tableName
  /// after that.
  /// </summary>
  public static string TableName
  {
    get
    {
      if (_tableName == null)
      {
        _tableName = typeof(rmfilterbaraction).Name;
      }

      return _tableName;
    }
  }

  private static string _tableName;

  #endregion Properties

  /// <summary>
  /// Maps filterbaractionid, actionid, filterbarid and sequenceid, in that order, matching
  /// columns[0] to columns[3].
  /// </summary>
  protected override void InitializeColumns(DatabaseColumnBuilder builder)
  {
    builder.SetMapAction(objectMapper =>
    {
      objectMapper.MapColumn(ref this._filterbaractionid, Columns.FILTERBARACTIONID);
      objectMapper.MapColumn(ref this._actionid, Columns.ACTIONID);
      objectMapper.MapColumn(ref this._filterbarid, Columns.FILTERBARID);
      objectMapper.MapColumn(ref this._sequenceid, Columns.SEQUENCEID);
    });
  }

  /// <summary>
  /// Empty override: any data source name passed in has no effect on this object.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName)
  {
  }

  public override bool UseNonStandardKeyGeneration => true;

  /// <summary>
  /// Builds four integer ColumnDefinitions into an array of exactly four slots. filterbaractionid
  /// at index 0 is the only column marked primary, and MaxNumKey is 0 on every column.
  /// </summary>
  internal static TableDefinition initTableDef()
  {
    ColumnDefinition[] columns = new ColumnDefinition[4];

    columns[0] = new ColumnDefinition("filterbaractionid", DataType.Integer);
    columns[0].Property = "_filterbaractionid";
    columns[0].IsPrimary = true;
    columns[0].IsIdentity = false;
    columns[0].MaxNumKey = 0;
    columns[1] = new ColumnDefinition("actionid", DataType.Integer);
    columns[1].Property = "_actionid";
    columns[1].IsPrimary = false;
    columns[1].IsIdentity = false;
    columns[1].MaxNumKey = 0;
    columns[2] = new ColumnDefinition("filterbarid", DataType.Integer);
    columns[2].Property = "_filterbarid";
    columns[2].IsPrimary = false;
    columns[2].IsIdentity = false;
    columns[2].MaxNumKey = 0;
    columns[3] = new ColumnDefinition("sequenceid", DataType.Integer);
    columns[3].Property = "_sequenceid";
    columns[3].IsPrimary = false;
    columns[3].IsIdentity = false;
    columns[3].MaxNumKey = 0;

    IndexDefinition[] indexDefs = new IndexDefinition[1];

    // Index rmfilterbaraction1 covers filterbaractionid alone and is placed in DbSpace.Datamax,
    // like the table itself.
    indexDefs[0] = new IndexDefinition("rmfilterbaraction1", new ColumnDefinition[] {
            columns[0]}, DbSpace.Datamax);

    // The table is created in DbSpace.Datamax with owner "dranerel", like rmfilter and rmfilterbar.
    return new TableDefinition("rmfilterbaraction", columns, indexDefs, DbSpace.Datamax, typeof(rmfilterbaraction), "dranerel");
  }


  public rmfilterbaraction()
  {

  }
}
}
