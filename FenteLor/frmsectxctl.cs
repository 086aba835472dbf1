/*
 * Maps one row of the frmsectxctl table onto a DataObject. The table has six integer columns and
 * no primary key. initTableDef builds the static TableDefinition once; the Columns handles are
 * resolved against it, and InitializeColumns binds each handle to its backing field for loading
 * and saving. Each property setter passes its change to setFieldIfDifferent with the column name.
 * SetMaxnumKey does nothing, so no column value is generated.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;

namespace FenteLor
{
[Serializable()]
public sealed class frmsectxctl : DataObject
{
  /// <summary>
  /// Each handle is created from _tableDef, so the first use of any of them triggers the outer
  /// static initializer and therefore initTableDef.
  /// </summary>
  public static class Columns
  {
    public static readonly IntegerColumn FRMSECTNUM = DatabaseColumn.Create<IntegerColumn>("frmsectnum", _tableDef);
    public static readonly IntegerColumn FRMCTLNUM = DatabaseColumn.Create<IntegerColumn>("frmctlnum", _tableDef);
    public static readonly IntegerColumn CTLPOSX = DatabaseColumn.Create<IntegerColumn>("ctlposx", _tableDef);
    public static readonly IntegerColumn CTLPOSY = DatabaseColumn.Create<IntegerColumn>("ctlposy", _tableDef);
    public static readonly IntegerColumn TABSEQ = DatabaseColumn.Create<IntegerColumn>("tabseq", _tableDef);
    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

    /// <summary>
    /// The order here matches the column array in initTableDef.
    /// </summary>
    public static readonly AllColumns All = DatabaseColumn.Create(
      new DatabaseColumn[]
      {
        FRMSECTNUM, FRMCTLNUM, CTLPOSX, CTLPOSY, TABSEQ, FLAGS
      });
  }

  /// <summary>
  /// These strings copy the names in Columns and initTableDef, so changing one name means changing
  /// all three places.
  /// </summary>
  public static class ColumnNames
  {
    public const string FRMSECTNUM = "frmsectnum";
    public const string FRMCTLNUM = "frmctlnum";
    public const string CTLPOSX = "ctlposx";
    public const string CTLPOSY = "ctlposy";
    public const string TABSEQ = "tabseq";
    public const string FLAGS = "flags";
  }

  /// <summary>
  /// The definition is shared by all instances and returned as-is by GetTableDefinition.
  /// </summary>
  [NonSerialized()]
  private static TableDefinition _tableDef = initTableDef();

  protected internal override TableDefinition GetTableDefinition()
  {
    return _tableDef;
  }

  private long _frmsectnum;
  /// <summary>
  /// Like the other setters, this one passes the field by ref, the value and the column name to
  /// setFieldIfDifferent.
  /// </summary>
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

  private long _frmctlnum;
  public long frmctlnum
  {
    get
    {
      return _frmctlnum;
    }
    set
    {
      setFieldIfDifferent(ref _frmctlnum, value, "frmctlnum");
    }
  }

  private long _ctlposx;
  public long ctlposx
  {
    get
    {
      return _ctlposx;
    }
    set
    {
      setFieldIfDifferent(ref _ctlposx, value, "ctlposx");
    }
  }

  private long _ctlposy;
  public long ctlposy
  {
    get
    {
      return _ctlposy;
    }
    set
    {
      setFieldIfDifferent(ref _ctlposy, value, "ctlposy");
    }
  }

  private long _tabseq;
  public long tabseq
  {
    get
    {
      return _tabseq;
    }
    set
    {
      setFieldIfDifferent(ref _tabseq, value, "tabseq");
    }
  }

  private long _flags;
  public long flags
  {
    get
    {
      return _flags;
    }
    set
    {
      setFieldIfDifferent(ref _flags, value, "flags");
    }
  }

  private static string _tableName;
  /// <summary>
  /// This returns the CLR class name, cached on first read. It only matches the "frmsectxctl"
  /// string in initTableDef while the two are spelled the same.
  /// </summary>
  public static string TableName
  {
    get
    {
      if (_tableName == null)
      {
        _tableName = typeof(frmsectxctl).Name;
      }
      return _tableName;
    }
  }

  protected override void InitializeColumns(DatabaseColumnBuilder builder)
  {
    // The ref bindings let the mapper load column values directly into the backing fields, without
    // going through the setters.
    builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _frmsectnum, Columns.FRMSECTNUM);
        objectMapper.MapColumn(ref _frmctlnum, Columns.FRMCTLNUM);
        objectMapper.MapColumn(ref _ctlposx, Columns.CTLPOSX);
        objectMapper.MapColumn(ref _ctlposy, Columns.CTLPOSY);
        objectMapper.MapColumn(ref _tabseq, Columns.TABSEQ);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      }
    );
  }

  /// <summary>
  /// The body is empty because no column is primary and every MaxNumKey is 0.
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
    // Property strings name the backing fields, for example "_ctlposx" for _ctlposx. All six
    // columns are Integer, non-primary and non-identity.
    Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] 
    { 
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
        "frmctlnum",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_frmctlnum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "ctlposx",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_ctlposx",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "ctlposy",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_ctlposy",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "tabseq",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_tabseq",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "flags",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_flags",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      }
    };

    // frmsectxctl1 spans positions 0 and 1, that is frmsectnum then frmctlnum, and does not set
    // IsUnique. Because positions are array indexes, inserting a column ahead of them would move
    // the index onto other columns.
    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] 
    { 
      new Meldanix.Data.IndexDefinition(
        "frmsectxctl1",
        new Meldanix.Data.ColumnDefinition[] 
        {
          columns[0],
          columns[1],
        },
        Meldanix.Data.DbSpace.Index),
    };

    // Unlike frmsectinst, the table itself goes into DbSpace.Index here, under the "dranerel"
    // schema.
    return new Meldanix.Data.TableDefinition(
      "frmsectxctl",
      columns,
      indexes,
      Meldanix.Data.DbSpace.Index,
      typeof(frmsectxctl),
      "dranerel");
  }
}
}
