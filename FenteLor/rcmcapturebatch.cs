/*
 * Maps rows of the rcmcapturebatch table, a batch number and a batch status, onto a serializable
 * Meldanix.Data object. initTableDef builds one static definition with a unique index on the batch
 * number in DataLarge, and GetTableDefinition shares it with every instance. InitializeColumns
 * binds both backing fields by reference to the typed Columns entries, while the setters go
 * through setFieldIfDifferent. SetMaxnumKey is empty, so the caller supplies the batch number.
 */
using System;

namespace FenteLor
{
#region rcmcapturebatch

/// <summary>
/// Represents a database table containing Batch Numbers for Capture
/// </summary>
[Serializable]
public sealed class rcmcapturebatch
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
  private long _batchnum;

  /// <summary>
  /// Property backing field
  /// </summary>
  private long _batchstatus;

  /// <summary>
  /// Table name string backing
  /// </summary>
  private static string _tableName;

  #endregion

  #region GetTableDefinition method

  /// <summary>
  /// Hands out the static definition built once, never a fresh copy.
  /// </summary>
  protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
  {
    return _tableDef;
  }

  #endregion

  #region property methods

  /// <summary>
  /// Batch number
  /// </summary>
  public long batchnum
  {
    get
    {
      return _batchnum;
    }

    set
    {
      // Goes through setFieldIfDifferent with the property name rather than assigning _batchnum
      // directly.
      setFieldIfDifferent<long>(ref _batchnum, value, nameof(batchnum));
    }
  }

  /// <summary>
  /// Batch status
  /// </summary>
  public long batchstatus
  {
    get
    {
      return _batchstatus;
    }

    set
    {
      setFieldIfDifferent<long>(ref _batchstatus, value, nameof(batchstatus));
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
              _tableName = typeof(rcmcapturebatch).Name;
          }
          return _tableName;
        }
    } 
    #endregion

  #region Column mapper

  protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
  {
    // Both fields are bound by ref, so loads and saves skip the setters. A new column needs an
    // entry here and in initTableDef.
    builder.SetMapAction(objectMapper =>
    {
      objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
      objectMapper.MapColumn(ref _batchstatus, Columns.BATCHSTATUS);
    });
  }

  #endregion

  #region SetMaxnumKey

  /// <summary>
  /// Empty, so batchnum stays 0 on a new object unless the caller sets it before saving.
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

  internal static Meldanix.Data.TableDefinition initTableDef()
  {
    Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[2];

    cols[0] = new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.INTEGER);
    cols[0].Property = "_batchnum";
    // batchnum is not marked primary; the unique index below is what keeps it from repeating.
    cols[0].IsPrimary = false;
    cols[0].IsIdentity = false;
    cols[0].MaxNumKey = 0;
    
    cols[1] = new Meldanix.Data.ColumnDefinition("batchstatus", Meldanix.Data.DataType.INTEGER);
    cols[1].Property = "_batchstatus";
    cols[1].IsPrimary = false;
    cols[1].IsIdentity = false;
    cols[1].MaxNumKey = 0;

    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
    indexes[0] = new Meldanix.Data.IndexDefinition("rcmcapturebatch1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DataLarge);
    // Marking the index unique means that two rows with the same batch number, for example 7 and
    // 7, violate the table definition.
    indexes[0].IsUnique = true;
    
    Meldanix.Data.TableDefinition td
      = new Meldanix.Data.TableDefinition("rcmcapturebatch", cols, indexes, Meldanix.Data.DbSpace.DataLarge, typeof(rcmcapturebatch), "dranerel");

    return td;
  }

  #endregion

  #region construction/initialization

  public rcmcapturebatch()
  {
  }

  #endregion

  public static class ColumnNames
  {
    public const string BATCHNUM = "batchnum";
    public const string BATCHSTATUS = "batchstatus";
  }

  /// <summary>
  /// Strongly typed access to column definitions.
  /// </summary>
  public static class Columns
  {
    /// <summary>
    /// Reading _tableDef triggers the outer static initialization first, so the column comes from
    /// the finished definition.
    /// </summary>
    public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
    public static readonly Meldanix.Data.IntegerColumn BATCHSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.BATCHSTATUS, _tableDef);

    /// <summary>
    /// All lists the two columns above it and must stay after them, because static initializers run
    /// in textual order.
    /// </summary>
    public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(BATCHNUM, BATCHSTATUS);
  }
}

#endregion

} /* end namespace FenteLor */
