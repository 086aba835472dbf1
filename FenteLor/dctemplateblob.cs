namespace FenteLor
{
using System;
using Meldanix.Data;
using FenteLor.Common;

/// <summary>
/// Provides conversion between .Net types and <see cref="DatabaseColumn"/>
/// for the <see cref="IDataObjectMapper"/> to handle generically.
/// <para/>
/// Defines the table name, indexes, and columns of dctemplateblob.
/// 
/// This class maps to the <code>DCTEMPLATEBLOB</code> table in the SQL database.
/// </summary>
[Serializable]
public sealed class dctemplateblob : DataObject
{

  /// <summary>
  /// The definition of the table.
  /// </summary>
  [NonSerialized]
  private static TableDefinition _tableDef = initTableDef();

  /// <summary>
  /// Defines the available columns.
  /// </summary>
  public static class Columns
  {
    /// <summary>
    /// An integer column representing the obblobnum (primary key) member.
    /// </summary>
    public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);

    /// <summary>
    /// An integer column representing the seqnum (primary key) member.
    /// </summary>
    public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

    /// <summary>
    /// A variable length character column representing the obblobdata member.
    /// </summary>
    public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

    /// <summary>
    /// Static <see cref="AllColumns"/> instance that contains all columns
    /// </summary>
    public static readonly AllColumns All = DatabaseColumn.Create(
      new DatabaseColumn[] {
        OBBLOBNUM,
        SEQNUM,
        OBBLOBDATA
      });

  }

  /// <summary>
  /// The real name of all columns.
  /// </summary>
  public static class ColumnNames
  {
    /// <summary>
    /// The name of the obblobnum column.
    /// </summary>
    public const string OBBLOBNUM = "obblobnum";

    /// <summary>
    /// The name of the seqnum column.
    /// </summary>
    public const string SEQNUM = "seqnum";

    /// <summary>
    /// The name of the obblobdata column.
    /// </summary>
    public const string OBBLOBDATA = "obblobdata";

  }

  /// <inheritdoc/>
  protected internal override TableDefinition GetTableDefinition()
  {
    // Returns the definition built once by the static initializer, so every instance shares one
    // TableDefinition.
    return _tableDef;
  }

  // Fields
  private long _obblobnum;
  private long _seqnum;
  /// <summary>
  /// String fields start from the shared default rather than null, so an unloaded record still has
  /// a value to compare and map.
  /// </summary>
  private string _obblobdata = Default.ONBASE_DEFAULT_STRING;

  /// <summary>
  /// obblobnum is the part of the key for accessing these DBQuery Contents.
  /// </summary>
  public long obblobnum
  {
    get
    {
      return this._obblobnum;
    }
    set
    {
      // setFieldIfDifferent takes the field name as a string, so it must be kept in step with the
      // column name if either is renamed.
      this.setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
    }
  }

  /// <summary>
  /// seqnum is the second part of the key for accessing these DBQuery Contents.
  /// </summary>
  public long seqnum
  {
    get
    {
      return this._seqnum;
    }
    set
    {
      this.setFieldIfDifferent(ref _seqnum, value, "seqnum");
    }
  }

  /// <summary>
  /// Database Query/Provider source.
  /// </summary>
  public string obblobdata
  {
    get
    {
      return this._obblobdata;
    }
    set
    {
      this.setFieldIfDifferent(ref _obblobdata, value, "obblobdata");
    }
  }

  /// <summary>
  /// The name of the table as it exists on the database.
  /// </summary>
  public static String TableName
  {
    get
    {
      if (null == _tableName)
      {
        // The table name is taken from the class name, so renaming this class changes the name
        // reported here while the definition below keeps "dctemplateblob".
        _tableName = typeof(dctemplateblob).Name;
      }
      return _tableName;
    }
  }

  private static String _tableName = null;

  /// <inheritdoc/>
  protected override void InitializeColumns(DatabaseColumnBuilder builder)
  {
    // The mapper writes straight into the backing fields by reference, so loading a row never goes
    // through the property setters or setFieldIfDifferent.
    builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
    {
      objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
      objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
      objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);

    });
  }

  /// <inheritdoc/>
  public override void SetMaxnumKey(String dataSourceName)
  {
    // Both key columns have MaxNumKey 0, so no key is generated here; the caller must set
    // obblobnum and seqnum before saving.
    return;
  }

  /// <inheritdoc/>
  public override bool UseNonStandardKeyGeneration
  {
    get { return false; }
  }

  /// <inheritdoc/>
  internal new static TableDefinition initTableDef()
  {
    ColumnDefinition[] columns = new ColumnDefinition[3];
    // obblobnum and seqnum together form the primary key: one obblobnum owns a run of rows, one
    // per seqnum.
    columns[0] = new ColumnDefinition("obblobnum", DataType.INTEGER);
    columns[0].Property = "_obblobnum";
    columns[0].IsPrimary = true;
    columns[0].IsIdentity = false;
    columns[0].MaxNumKey = 0;
    columns[1] = new ColumnDefinition("seqnum", DataType.INTEGER);
    columns[1].Property = "_seqnum";
    columns[1].IsPrimary = true;
    columns[1].IsIdentity = false;
    columns[1].MaxNumKey = 0;
    // Each row holds at most 64000 characters, so longer contents span several seqnum rows; 150000
    // characters need three rows (64000, 64000, 22000).
    columns[2] = new ColumnDefinition("obblobdata", DataType.VARCHAR, 64000);
    columns[2].Property = "_obblobdata";
    columns[2].IsPrimary = false;
    columns[2].IsIdentity = false;
    columns[2].MaxNumKey = 0;
    
    // The index covers only obblobnum, so a lookup by obblobnum returns every chunk of that
    // content, and the caller orders them by seqnum.
    IndexDefinition[] indexes = new IndexDefinition[1];
    indexes[0] = new IndexDefinition("dctemplateblob1", new ColumnDefinition[] {
        columns[0]
        },DbSpace.AUTOPATH);

    // The name, columns and index here must match the Columns and ColumnNames classes above, which
    // are built from the same strings.
    return new TableDefinition("dctemplateblob", columns, indexes, DbSpace.AUTOPATH, typeof(dctemplateblob), "dranerel");
  }
}
}
