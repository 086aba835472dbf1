/*
 * Maps rows of the rcmcapextractedblob table onto a serializable Meldanix.Data object. Each row
 * holds a blob number, a sequence number and a long text column. GetTableDefinition shares the
 * static definition built by initTableDef with every instance, and that definition places both the
 * table and its index in DataLarge. InitializeColumns binds the three backing fields to the typed
 * Columns entries by reference, while the property setters go through setFieldIfDifferent. No key
 * is generated here, so callers supply both numbers.
 */
using System;

namespace FenteLor
{
#region rcmcapextractedblob

/// <summary>
/// Represents a database table containing ExtractedBlob
/// </summary>
[Serializable]
public sealed class rcmcapextractedblob
: Meldanix.Data.DataObject
{
  #region members
  /// <summary>
  /// The table definition
  /// </summary>
  [NonSerialized]
  private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

  /// <summary>
  /// Property backing field
  /// </summary>
  private long _obblobnum;

  /// <summary>
  /// Property backing field
  /// </summary>
  private long _seqnum;

  /// <summary>
  /// Property backing field
  /// </summary>
  private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;

  /// <summary>
  /// Table name string backing
  /// </summary>
  private static string _tableName;

  #endregion

  #region GetTableDefinition method

  /// <summary>
  /// Every instance gets the same static definition, built once when the class is first
  /// initialized.
  /// </summary>
  protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
  {
    return _tableDef;
  }

  #endregion

  #region property methods

  /// <summary>
  /// Blob number
  /// </summary>
  public long obblobnum
  {
    get
    {
      return _obblobnum;
    }

    set
    {
      // The setter passes the property name to setFieldIfDifferent instead of writing _obblobnum
      // directly.
      setFieldIfDifferent<long>(ref _obblobnum, value, nameof(obblobnum));
    }
  }

  /// <summary>
  /// Sequence number
  /// </summary>
  public long seqnum
  {
    get
    {
      return _seqnum;
    }

    set
    {
      setFieldIfDifferent<long>(ref _seqnum, value, nameof(seqnum));
    }
  }

  /// <summary>
  /// BLOB data
  /// </summary>
  public string obblobdata
  {
    get
    {
      return _obblobdata;
    }

    set
    {
      setFieldIfDifferent<string>(ref _obblobdata, value, nameof(obblobdata));
    }
  }
    /// <summary>
    /// static for table name 
    /// </summary>
    public static string TableName
    {
      get
        {
          if (_tableName == null)
          {
              _tableName = typeof(rcmcapextractedblob).Name;
          }
          return _tableName;
        }
    } 
    #endregion

  #region Column mapper

  protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
  {
    // The fields are bound by ref, so loading and saving skip the setters. The order matches the
    // column order in initTableDef and Columns.
    builder.SetMapAction(objectMapper =>
    {
      objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
      objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
      objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
    });
  }

  #endregion

  #region SetMaxnumKey

  /// <summary>
  /// Left empty, so obblobnum and seqnum stay 0 on a new object unless the caller sets them before
  /// the row is stored.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName)
  {
    
  }

  #endregion

  #region UseNonStandardKeyGeneration

  public override bool UseNonStandardKeyGeneration
  {
    get { return false; }
  }

  #endregion

  #region initTableDef method

  /// <summary>
  /// No column is marked primary, so this definition gives the table no primary key.
  /// </summary>
  internal static Meldanix.Data.TableDefinition initTableDef()
  {
    Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[3];

    cols[0] = new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.INTEGER);
    cols[0].Property = "_obblobnum";
    cols[0].IsPrimary = false;
    cols[0].IsIdentity = false;
    cols[0].MaxNumKey = 0;
    
    cols[1] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.INTEGER);
    cols[1].Property = "_seqnum";
    cols[1].IsPrimary = false;
    cols[1].IsIdentity = false;
    cols[1].MaxNumKey = 0;
    
    // CHARLONG with size 64000, far larger than the 80-character description in the bypass code
    // table.
    cols[2] = new Meldanix.Data.ColumnDefinition("obblobdata", Meldanix.Data.DataType.CHARLONG, 64000);
    cols[2].Property = "_obblobdata";
    cols[2].IsPrimary = false;
    cols[2].IsIdentity = false;
    cols[2].MaxNumKey = 0;

    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
    // The index covers obblobnum alone and, unlike the bypass code index, is not marked unique, so
    // the definition allows several rows with the same obblobnum, such as seqnum 1 and seqnum 2.
    indexes[0] = new Meldanix.Data.IndexDefinition("rcmcapextractedblob1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DataLarge);
    
    // Table and index both go in the large data space, unlike the bypass code table, which uses
    // Dranerel.
    Meldanix.Data.TableDefinition td
      = new Meldanix.Data.TableDefinition("rcmcapextractedblob", cols, indexes, Meldanix.Data.DbSpace.DataLarge, typeof(rcmcapextractedblob), "dranerel");

    return td;
  }

  #endregion

  #region construction/initialization

  public rcmcapextractedblob()
  {
  }

  #endregion

  public static class ColumnNames
  {
    public const string OBBLOBNUM = "obblobnum";
    public const string SEQNUM = "seqnum";
    public const string OBBLOBDATA = "obblobdata";
  }

  /// <summary>
  /// Strongly typed access to column definitions.
  /// </summary>
  public static class Columns
  {
    /// <summary>
    /// Reading _tableDef here forces the outer class's static initialization first, so the columns
    /// are made from the built definition.
    /// </summary>
    public static readonly Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
    public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
    public static readonly Meldanix.Data.VarcharColumn OBBLOBDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>(ColumnNames.OBBLOBDATA, _tableDef);

    /// <summary>
    /// All must stay below the three columns it lists, because static initializers run in textual
    /// order.
    /// </summary>
    public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(OBBLOBNUM, SEQNUM, OBBLOBDATA);
  }
}

#endregion

} /* end namespace FenteLor */
