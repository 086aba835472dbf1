/*
 * Maps one row of the frmsectinst table onto a DataObject. The table has six integer columns and
 * no primary key. initTableDef builds the static TableDefinition once, and that definition fixes
 * the column types, storage spaces and indexes. The Columns handles are resolved against that
 * definition, and InitializeColumns binds each handle to a backing field so the data layer can
 * fill and read rows. Each property setter hands its change to setFieldIfDifferent along with the
 * column name. SetMaxnumKey is empty, so no column value is ever generated.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;

namespace FenteLor
{
[Serializable()]
public sealed class frmsectinst : DataObject
{
  /// <summary>
  /// Each handle is created from _tableDef. Reading any of them therefore runs the outer class's
  /// static initializer, and with it initTableDef, before the handle is built.
  /// </summary>
  public static class Columns
  {
    public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
    public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
    public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
    public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
    public static readonly IntegerColumn FRMSECTNUM = DatabaseColumn.Create<IntegerColumn>("frmsectnum", _tableDef);
    public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

    /// <summary>
    /// All lists the six handles in the same order as the column array in initTableDef, so a new
    /// column has to be added in both places.
    /// </summary>
    public static readonly AllColumns All = DatabaseColumn.Create(
      new DatabaseColumn[]
      {
        ITEMNUM, ITEMPAGENUM, DOCREVNUM, FILETYPENUM, FRMSECTNUM, STATUS
      });
  }

  /// <summary>
  /// These literals repeat the names used in Columns and initTableDef; renaming a column means
  /// changing all three.
  /// </summary>
  public static class ColumnNames
  {
    public const string ITEMNUM = "itemnum";
    public const string ITEMPAGENUM = "itempagenum";
    public const string DOCREVNUM = "docrevnum";
    public const string FILETYPENUM = "filetypenum";
    public const string FRMSECTNUM = "frmsectnum";
    public const string STATUS = "status";
  }

  /// <summary>
  /// This is shared by every instance and handed out unchanged by GetTableDefinition. initTableDef
  /// never reads Columns, so the two static initializers do not depend on each other in a cycle.
  /// </summary>
  [NonSerialized()]
  private static TableDefinition _tableDef = initTableDef();

  protected internal override TableDefinition GetTableDefinition()
  {
    return _tableDef;
  }

  private long _itemnum;
  /// <summary>
  /// The setter passes the backing field by reference, the new value and the column name to
  /// setFieldIfDifferent; the name is the same string used in Columns and initTableDef.
  /// </summary>
  public long itemnum
  {
    get
    {
      return _itemnum;
    }
    set
    {
      setFieldIfDifferent(ref _itemnum, value, "itemnum");
    }
  }

  private long _itempagenum;
  public long itempagenum
  {
    get
    {
      return _itempagenum;
    }
    set
    {
      setFieldIfDifferent(ref _itempagenum, value, "itempagenum");
    }
  }

  private long _docrevnum;
  public long docrevnum
  {
    get
    {
      return _docrevnum;
    }
    set
    {
      setFieldIfDifferent(ref _docrevnum, value, "docrevnum");
    }
  }

  private long _filetypenum;
  public long filetypenum
  {
    get
    {
      return _filetypenum;
    }
    set
    {
      setFieldIfDifferent(ref _filetypenum, value, "filetypenum");
    }
  }

  private long _frmsectnum;
  public long frmsectnum
  {
    get
    {
      return _frmsectnum;
    }
    set
    {
      setFieldIfDifferent(ref _frmsectnum, value, "frmsectnum");
    }
  }

  private long _status;
  public long status
  {
    get
    {
      return _status;
    }
    set
    {
      setFieldIfDifferent(ref _status, value, "status");
    }
  }

  private static string _tableName;
  /// <summary>
  /// This lazily caches the CLR class name. It equals the table string "frmsectinst" in
  /// initTableDef only while both are spelled alike, so renaming the class changes this value but
  /// not the table definition.
  /// </summary>
  public static string TableName
  {
    get
    {
      if (_tableName == null)
      {
        _tableName = typeof(frmsectinst).Name;
      }
      return _tableName;
    }
  }

  protected override void InitializeColumns(DatabaseColumnBuilder builder)
  {
    // Backing fields are passed by ref, so values the mapper writes go straight into the fields
    // and bypass the property setters.
    builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
        objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
        objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
        objectMapper.MapColumn(ref _frmsectnum, Columns.FRMSECTNUM);
        objectMapper.MapColumn(ref _status, Columns.STATUS);
      }
    );
  }

  /// <summary>
  /// The body is empty because none of the six columns is primary or has a nonzero MaxNumKey, so
  /// there is no key to fill in.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName)
  {
  }

  public override bool UseNonStandardKeyGeneration
  {
    get
    {
      return false;
    }
  }

  internal static Meldanix.Data.TableDefinition initTableDef()
  {
    // Each Property string names the backing field its column pairs with, for example "_itemnum"
    // for _itemnum. All six columns are Integer, with IsPrimary false and MaxNumKey 0.
    Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] 
    { 
      new Meldanix.Data.ColumnDefinition(
        "itemnum",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_itemnum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "itempagenum",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_itempagenum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "docrevnum",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_docrevnum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "filetypenum",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_filetypenum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "frmsectnum",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_frmsectnum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "status",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_status",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      }
    };

    // Indexes point at columns by array position. frmsectinst1 covers positions 0 to 3 (itemnum,
    // itempagenum, docrevnum, filetypenum) and frmsectinst2 covers position 4 (frmsectnum), so
    // reordering the array changes what each index holds. Neither index sets IsUnique.
    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] 
    { 
      new Meldanix.Data.IndexDefinition(
        "frmsectinst1",
        new Meldanix.Data.ColumnDefinition[] 
        {
          columns[0],
          columns[1],
          columns[2],
          columns[3],
        },
        Meldanix.Data.DbSpace.OriginalIndex),

      new Meldanix.Data.IndexDefinition(
        "frmsectinst2",
        new Meldanix.Data.ColumnDefinition[] 
        {
          columns[4],
        },
        Meldanix.Data.DbSpace.OriginalIndex),
    };

    // Table and its indexes go into the original table and index spaces under the "dranerel" schema.
    return new Meldanix.Data.TableDefinition(
      "frmsectinst",
      columns,
      indexes,
      Meldanix.Data.DbSpace.OriginalTable,
      typeof(frmsectinst),
      "dranerel");
  }
}
}
