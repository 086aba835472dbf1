/*
 * Maps rows of the rmfilterbar table onto a serializable DataObject with four columns: two
 * integers and two strings. The static initializer runs initTableDef once to build the shared
 * schema. Columns reads that schema to make typed column objects, and InitializeColumns binds each
 * backing field to its column by reference. Properties write through setFieldIfDifferent with the
 * column name. The layout matches rmfilter, so the same steps apply when adding a column.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
[System.Serializable()]
public sealed class rmfilterbar : DataObject
{
#pragma warning disable IDE0051 // Remove unused private members
  /// <summary>
  /// Built once by initTableDef and read by the Columns initializers, so touching Columns first
  /// still initializes this field before any column object is created.
  /// </summary>
  [NonSerialized()]
  private static TableDefinition _tableDef = initTableDef();
#pragma warning restore IDE0051 // Remove unused private members


  /// <summary>
  /// Both string fields start at Default.ONBASE_DEFAULT_STRING, and the two long fields start at 0.
  /// </summary>
  private string _rmdescription = Default.ONBASE_DEFAULT_STRING;
  private string _filterbartitle = Default.ONBASE_DEFAULT_STRING;

  protected internal override TableDefinition GetTableDefinition()
  {
    return _tableDef;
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
  /// Gets and sets the rmdescription property.
  /// </summary>
  public String rmdescription
  {
    get { return this._rmdescription; }
    set { this.setFieldIfDifferent(ref this._rmdescription, value, "rmdescription"); }
  }

  /// <summary>
  /// Gets and sets the filterbartitle property.
  /// </summary>
  public String filterbartitle
  {
    get { return this._filterbartitle; }
    set { this.setFieldIfDifferent(ref this._filterbartitle, value, "filterbartitle"); }
  }

  /// <summary>
  /// Gets and sets the flags property.
  /// </summary>
  public Int64 flags
  {
    get { return this._flags; }
    set { this.setFieldIfDifferent(ref this._flags, value, "flags"); }
  }

  /// <summary>
  /// Column classes follow the DataTypes in initTableDef: filterbartitle is a CharColumn because it
  /// is declared Char, and rmdescription is a VarcharColumn.
  /// </summary>
  public static class Columns
  {
    public static readonly IntegerColumn FILTERBARID = DatabaseColumn.Create<IntegerColumn>("filterbarid", _tableDef);
    public static readonly VarcharColumn RMDESCRIPTION = DatabaseColumn.Create<VarcharColumn>("rmdescription", _tableDef);
    public static readonly CharColumn FILTERBARTITLE = DatabaseColumn.Create<CharColumn>("filterbartitle", _tableDef);
    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    public static readonly AllColumns All = DatabaseColumn.Create(
        FILTERBARID, RMDESCRIPTION, FILTERBARTITLE, FLAGS );
  }

  public static class ColumnNames
  {
    public const string FILTERBARID = "filterbarid";
    public const string RMDESCRIPTION = "rmdescription";
    public const string FILTERBARTITLE = "filterbartitle";
    public const string FLAGS = "flags";
  }

  #region Properties

  private long _filterbarid;
  private long _flags;

  /// <summary>
  /// Returns "rmfilterbar", taken from the type name on first read and cached afterwards. This
  /// matches the table name given in initTableDef.
  /// </summary>
  public static string TableName
  {
    get
    {
      if (_tableName == null)
      {
        _tableName = typeof(rmfilterbar).Name;
      }

      return _tableName;
    }
  }

  private static string _tableName;

  #endregion Properties

  /// <summary>
  /// The four MapColumn calls follow schema order, one for each backing field.
  /// </summary>
  protected override void InitializeColumns(DatabaseColumnBuilder builder)
  {
    builder.SetMapAction(objectMapper =>
    {
      objectMapper.MapColumn(ref this._filterbarid, Columns.FILTERBARID);
      objectMapper.MapColumn(ref this._rmdescription, Columns.RMDESCRIPTION);
      objectMapper.MapColumn(ref this._filterbartitle, Columns.FILTERBARTITLE);
      objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
    });
  }

  /// <summary>
  /// The empty override leaves key handling unchanged for any data source name.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName)
  {
  }

  public override bool UseNonStandardKeyGeneration => true;

  /// <summary>
  /// The four definitions fill indexes 0 to 3 of an array sized 4. filterbarid is the only primary
  /// column. filterbartitle is Char 100, and rmdescription is Varchar 1024, as in rmfilter.
  /// </summary>
  internal static TableDefinition initTableDef()
  {
    ColumnDefinition[] columns = new ColumnDefinition[4];

    columns[0] = new ColumnDefinition("filterbarid", DataType.Integer);
    columns[0].Property = "_filterbarid";
    columns[0].IsPrimary = true;
    columns[0].IsIdentity = false;
    columns[0].MaxNumKey = 0;
    columns[1] = new ColumnDefinition("rmdescription", DataType.Varchar, 1024);
    columns[1].Property = "_rmdescription";
    columns[1].IsPrimary = false;
    columns[1].IsIdentity = false;
    columns[1].MaxNumKey = 0;
    columns[2] = new ColumnDefinition("filterbartitle", DataType.Char, 100);
    columns[2].Property = "_filterbartitle";
    columns[2].IsPrimary = false;
    columns[2].IsIdentity = false;
    columns[2].MaxNumKey = 0;
    columns[3] = new ColumnDefinition("flags", DataType.Integer);
    columns[3].Property = "_flags";
    columns[3].IsPrimary = false;
    columns[3].IsIdentity = false;
    columns[3].MaxNumKey = 0;

    // Unique index rmfilterbar1 on filterbarid alone, so each filterbarid can appear in one row
    // only.
    IndexDefinition[] indexDefs = new IndexDefinition[1];

    indexDefs[0] = new IndexDefinition("rmfilterbar1", new ColumnDefinition[] {
            columns[0]}, DbSpace.Datamax);
    indexDefs[0].IsUnique = true;

    return new TableDefinition("rmfilterbar", columns, indexDefs, DbSpace.Datamax, typeof(rmfilterbar), "dranerel");
  }


  public rmfilterbar()
  {

  }
}
}
