/*
 * Maps rows of the rcmbypasscode table onto a serializable Meldanix.Data object that holds a code
 * number, a description and three integer columns. initTableDef builds one static definition with
 * the column types, the primary key and a unique index, and GetTableDefinition hands that same
 * instance to the base class. InitializeColumns binds each backing field by reference to its entry
 * in Columns, so loads and saves move values straight between row and fields. The public setters
 * go through setFieldIfDifferent instead. When SetMaxnumKey is called, it gives an unnumbered
 * object a key from the legacy key generator.
 */
using System;

namespace FenteLor
{
#region rcmbypasscode

/// <summary>
/// Represents a database table containing By Pass Codes for Revenue Cycle Management
/// </summary>
[Serializable]
public sealed class rcmbypasscode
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
  private long _rcmbypasscodenum;

  /// <summary>
  /// Property backing field
  /// </summary>
  private string _rcmbypassdescrption = Common.Default.ONBASE_DEFAULT_STRING;

  /// <summary>
  /// Property backing field
  /// </summary>
  private long _flags;

  /// <summary>
  /// Property backing field
  /// </summary>
  private long _active;

  /// <summary>
  /// Property backing field
  /// </summary>
  private long _externalposting;

  /// <summary>
  /// Table name string backing
  /// </summary>
  private static string _tableName;

  #endregion

  #region GetTableDefinition method

  /// <summary>
  /// Returns the one definition built during static initialization, so every instance reports the
  /// same columns and index without rebuilding them.
  /// </summary>
  protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
  {
    return _tableDef;
  }

  #endregion

  #region property methods

  /// <summary>
  /// Bypass code (by pass code number - number value for the by pass code)
  /// </summary>
  public long rcmbypasscodenum
  {
    get
    {
      return _rcmbypasscodenum;
    }

    set
    {
      // Routes the change through setFieldIfDifferent with the property name rather than assigning
      // the field, and SetMaxnumKey writes its generated key through this same setter.
      setFieldIfDifferent<long>(ref _rcmbypasscodenum, value, nameof(rcmbypasscodenum));
    }
  }

  /// <summary>
  /// Bypass code (by pass code description - text value for the by pass code)
  /// </summary>
  public string rcmbypassdescrption
  {
    get
    {
      return _rcmbypassdescrption;
    }

    set
    {
      setFieldIfDifferent<string>(ref _rcmbypassdescrption, value, nameof(rcmbypassdescrption));
    }
  }

  /// <summary>
  /// Bypass code (by pass code flags - later use)
  /// </summary>
  public long flags
  {
    get
    {
      return _flags;
    }

    set
    {
      setFieldIfDifferent<long>(ref _flags, value, nameof(flags));
    }
  }

  /// <summary>
  /// Bypass code (by pass code true/false)
  /// </summary>
  public long active
  {
    get
    {
      return _active;
    }

    set
    {
      // Although described as true/false, the column is INTEGER and nothing here checks the range,
      // so any long value is stored as given.
      setFieldIfDifferent<long>(ref _active, value, nameof(active));
    }
  }

  /// <summary>
  /// External posted item (not used, but needed 1/2 for a Many to One relationship)
  /// </summary>
  public long externalposting
  {
    get
    {
      return _externalposting;
    }

    set
    {
      setFieldIfDifferent<long>(ref _externalposting, value, nameof(externalposting));
    }
  }
    /// <summary>
    /// static for table name 
    /// </summary>
    public static string TableName
    {
      get
        {
          // Caches the class name on first read; it equals the name passed to TableDefinition, so
          // both give "rcmbypasscode".
          if (_tableName == null)
          {
              _tableName = typeof(rcmbypasscode).Name;
          }
          return _tableName;
        }
    } 
    #endregion

  #region Column mapper

  protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
  {
    // Each field is passed by ref, so the mapper reads and writes the backing fields directly
    // without the setters. A new field must be added here and in initTableDef, or it is never
    // loaded or saved.
    builder.SetMapAction(objectMapper =>
    {
      objectMapper.MapColumn(ref _rcmbypasscodenum, Columns.RCMBYPASSCODENUM);
      objectMapper.MapColumn(ref _rcmbypassdescrption, Columns.RCMBYPASSDESCRPTION);
      objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      objectMapper.MapColumn(ref _active, Columns.ACTIVE);
      objectMapper.MapColumn(ref _externalposting, Columns.EXTERNALPOSTING);
    });
  }

  #endregion

  #region SetMaxnumKey

  public override void SetMaxnumKey(string dataSourceName)
  {
    // Only a zero key is replaced, so a number the caller already set is kept and a second call
    // draws no new key: 0 becomes the generated value, while 42 stays 42.
    if (this.rcmbypasscodenum == 0)
    {
      this.rcmbypasscodenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementBypassCodeNum);
    }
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
  /// Builds the five columns in the same order the mapper and Columns use. Column 0 is the primary
  /// key and the only one with a nonzero MaxNumKey.
  /// </summary>
  internal static Meldanix.Data.TableDefinition initTableDef()
  {
    Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[5];

    cols[0] = new Meldanix.Data.ColumnDefinition("rcmbypasscodenum", Meldanix.Data.DataType.INTEGER);
    cols[0].Property = "_rcmbypasscodenum";
    cols[0].IsPrimary = true;
    cols[0].IsIdentity = false;
    cols[0].MaxNumKey = 1055;
    
    // The description is TEXT capped at 80, and the setter does no length check.
    cols[1] = new Meldanix.Data.ColumnDefinition("rcmbypassdescrption", Meldanix.Data.DataType.TEXT, 80);
    cols[1].Property = "_rcmbypassdescrption";
    cols[1].IsPrimary = false;
    cols[1].IsIdentity = false;
    cols[1].MaxNumKey = 0;
    
    cols[2] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
    cols[2].Property = "_flags";
    cols[2].IsPrimary = false;
    cols[2].IsIdentity = false;
    cols[2].MaxNumKey = 0;
    
    cols[3] = new Meldanix.Data.ColumnDefinition("active", Meldanix.Data.DataType.INTEGER);
    cols[3].Property = "_active";
    cols[3].IsPrimary = false;
    cols[3].IsIdentity = false;
    cols[3].MaxNumKey = 0;
    
    cols[4] = new Meldanix.Data.ColumnDefinition("externalposting", Meldanix.Data.DataType.INTEGER);
    cols[4].Property = "_externalposting";
    cols[4].IsPrimary = false;
    cols[4].IsIdentity = false;
    cols[4].MaxNumKey = 0;

    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
    // The unique index covers only the code number and sits in Dranerel like the table, so
    // supplied or generated keys must not repeat.
    indexes[0] = new Meldanix.Data.IndexDefinition("rcmbypasscode1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.Dranerel);
    indexes[0].IsUnique = true;
    
    Meldanix.Data.TableDefinition td
      = new Meldanix.Data.TableDefinition("rcmbypasscode", cols, indexes, Meldanix.Data.DbSpace.Dranerel, typeof(rcmbypasscode), "dranerel");

    return td;
  }

  #endregion

  #region construction/initialization

  public rcmbypasscode()
  {
  }

  #endregion

  public static class ColumnNames
  {
    public const string RCMBYPASSCODENUM = "rcmbypasscodenum";
    public const string RCMBYPASSDESCRPTION = "rcmbypassdescrption";
    public const string FLAGS = "flags";
    public const string ACTIVE = "active";
    public const string EXTERNALPOSTING = "externalposting";
  }

  /// <summary>
  /// Strongly typed access to column definitions.
  /// </summary>
  public static class Columns
  {
    /// <summary>
    /// Reading _tableDef here runs the outer class's static initialization first, so these columns
    /// come from the finished definition.
    /// </summary>
    public static readonly Meldanix.Data.IntegerColumn RCMBYPASSCODENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.RCMBYPASSCODENUM, _tableDef);
    public static readonly Meldanix.Data.CharColumn RCMBYPASSDESCRPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.RCMBYPASSDESCRPTION, _tableDef);
    public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
    public static readonly Meldanix.Data.IntegerColumn ACTIVE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ACTIVE, _tableDef);
    public static readonly Meldanix.Data.IntegerColumn EXTERNALPOSTING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EXTERNALPOSTING, _tableDef);

    /// <summary>
    /// Static initializers run in textual order, so All must stay below the five columns it lists;
    /// placed above them, it would receive nulls.
    /// </summary>
    public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(RCMBYPASSCODENUM, RCMBYPASSDESCRPTION, FLAGS, ACTIVE, EXTERNALPOSTING);
  }
}

#endregion

} /* end namespace FenteLor */
