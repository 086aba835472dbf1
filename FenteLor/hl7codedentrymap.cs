/*
 * Maps one row of the hl7codedentrymap table onto a DataObject. The row holds an integer primary
 * key hl7centrymapnum, a hl7codedentrynum column that shares its name with hl7codedentry's key,
 * and three Char columns for code, root and description. It also holds hl7obcodedentrynum and
 * flags. initTableDef builds the static TableDefinition, Columns resolves typed handles from it,
 * and InitializeColumns binds those handles to the backing fields. SetMaxnumKey generates the
 * primary key through KeyGenerator when it is still zero. There are three indexes: one unique on
 * the key, and two composite ones over the entry number, code and root.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;

namespace FenteLor
{
[Serializable()]
public sealed class hl7codedentrymap : DataObject
{
  /// <summary>
  /// All seven handles are created from _tableDef, so the outer static initializer has run before
  /// any of them is built. The three text columns are CharColumn and the rest are IntegerColumn.
  /// </summary>
  public static class Columns
  {
    public static readonly IntegerColumn HL7CENTRYMAPNUM = DatabaseColumn.Create<IntegerColumn>("hl7centrymapnum", _tableDef);
    public static readonly IntegerColumn HL7CODEDENTRYNUM = DatabaseColumn.Create<IntegerColumn>("hl7codedentrynum", _tableDef);
    public static readonly CharColumn HL7CODE = DatabaseColumn.Create<CharColumn>("hl7code", _tableDef);
    public static readonly CharColumn HL7ROOT = DatabaseColumn.Create<CharColumn>("hl7root", _tableDef);
    public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
    public static readonly IntegerColumn HL7OBCODEDENTRYNUM = DatabaseColumn.Create<IntegerColumn>("hl7obcodedentrynum", _tableDef);
    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

    /// <summary>
    /// The order here matches positions 0 to 6 of the column array in initTableDef.
    /// </summary>
    public static readonly AllColumns All = DatabaseColumn.Create(
      new DatabaseColumn[]
      {
        HL7CENTRYMAPNUM, HL7CODEDENTRYNUM, HL7CODE, HL7ROOT, DESCRIPTION, HL7OBCODEDENTRYNUM, FLAGS
      });
  }

  /// <summary>
  /// These strings duplicate the names in Columns and initTableDef and must change together with
  /// them.
  /// </summary>
  public static class ColumnNames
  {
    public const string HL7CENTRYMAPNUM = "hl7centrymapnum";
    public const string HL7CODEDENTRYNUM = "hl7codedentrynum";
    public const string HL7CODE = "hl7code";
    public const string HL7ROOT = "hl7root";
    public const string DESCRIPTION = "description";
    public const string HL7OBCODEDENTRYNUM = "hl7obcodedentrynum";
    public const string FLAGS = "flags";
  }

  [NonSerialized()]
  private static TableDefinition _tableDef = initTableDef();

  protected internal override TableDefinition GetTableDefinition()
  {
    return _tableDef;
  }

  private long _hl7centrymapnum;
  /// <summary>
  /// Each setter passes the field by ref, the value and the column name to setFieldIfDifferent.
  /// </summary>
  public long hl7centrymapnum
  {
    get
    {
      return _hl7centrymapnum;
    }
    set
    {
      setFieldIfDifferent(ref _hl7centrymapnum, value, "hl7centrymapnum");
    }
  }

  private long _hl7codedentrynum;
  public long hl7codedentrynum
  {
    get
    {
      return _hl7codedentrynum;
    }
    set
    {
      setFieldIfDifferent(ref _hl7codedentrynum, value, "hl7codedentrynum");
    }
  }

  /// <summary>
  /// This field and the other two string fields start at the shared default string rather than
  /// null. Their Char lengths in initTableDef are 80 for hl7code, 120 for hl7root and 255 for
  /// description.
  /// </summary>
  private string _hl7code = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  public string hl7code
  {
    get
    {
      return _hl7code;
    }
    set
    {
      setFieldIfDifferent(ref _hl7code, value, "hl7code");
    }
  }

  private string _hl7root = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  public string hl7root
  {
    get
    {
      return _hl7root;
    }
    set
    {
      setFieldIfDifferent(ref _hl7root, value, "hl7root");
    }
  }

  private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  public string description
  {
    get
    {
      return _description;
    }
    set
    {
      setFieldIfDifferent(ref _description, value, "description");
    }
  }

  private long _hl7obcodedentrynum;
  public long hl7obcodedentrynum
  {
    get
    {
      return _hl7obcodedentrynum;
    }
    set
    {
      setFieldIfDifferent(ref _hl7obcodedentrynum, value, "hl7obcodedentrynum");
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
  /// This is the class name, cached the first time it is read; it matches the "hl7codedentrymap"
  /// table string only while the two are spelled alike.
  /// </summary>
  public static string TableName
  {
    get
    {
      if (_tableName == null)
      {
        _tableName = typeof(hl7codedentrymap).Name;
      }
      return _tableName;
    }
  }

  protected override void InitializeColumns(DatabaseColumnBuilder builder)
  {
    // Mapping works on the backing fields by ref, so loaded values skip the property setters.
    builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _hl7centrymapnum, Columns.HL7CENTRYMAPNUM);
        objectMapper.MapColumn(ref _hl7codedentrynum, Columns.HL7CODEDENTRYNUM);
        objectMapper.MapColumn(ref _hl7code, Columns.HL7CODE);
        objectMapper.MapColumn(ref _hl7root, Columns.HL7ROOT);
        objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
        objectMapper.MapColumn(ref _hl7obcodedentrynum, Columns.HL7OBCODEDENTRYNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      }
    );
  }

  /// <summary>
  /// The rule matches hl7codedentry: only a zero key, the default for a new object, is replaced,
  /// and a loaded or already set key is kept. The key comes from its own LegacyKeys member,
  /// HL7CEntryMapNum, and is assigned through the property setter.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName)
  {
    if (hl7centrymapnum == 0) { hl7centrymapnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7CEntryMapNum);}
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
    // hl7centrymapnum is the only primary column and the only one with a nonzero MaxNumKey. The
    // third constructor argument on the Char columns is their length.
    Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] 
    { 
      new Meldanix.Data.ColumnDefinition(
        "hl7centrymapnum",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_hl7centrymapnum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 829
      },

      new Meldanix.Data.ColumnDefinition(
        "hl7codedentrynum",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_hl7codedentrynum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "hl7code",
        Meldanix.Data.DataType.Char,
        80)
      {
        Property = "_hl7code",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "hl7root",
        Meldanix.Data.DataType.Char,
        120)
      {
        Property = "_hl7root",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "description",
        Meldanix.Data.DataType.Char,
        255)
      {
        Property = "_description",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "hl7obcodedentrynum",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_hl7obcodedentrynum",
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

    // hl7codedentrymap1 is unique on position 0, the key. hl7codedentrymap2 spans positions 0 to 3
    // (key, hl7codedentrynum, hl7code, hl7root). hl7codedentrymap3 spans positions 1 to 3, the
    // same columns without the key, and does not set IsUnique. Positions are array indexes, so
    // reordering the columns changes all three indexes.
    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] 
    { 
      new Meldanix.Data.IndexDefinition(
        "hl7codedentrymap1",
        new Meldanix.Data.ColumnDefinition[] 
        {
          columns[0],
        },
        Meldanix.Data.DbSpace.OriginalIndex)
        {
          IsUnique = true,
        },

      new Meldanix.Data.IndexDefinition(
        "hl7codedentrymap2",
        new Meldanix.Data.ColumnDefinition[] 
        {
          columns[0],
          columns[1],
          columns[2],
          columns[3],
        },
        Meldanix.Data.DbSpace.OriginalIndex),

      new Meldanix.Data.IndexDefinition(
        "hl7codedentrymap3",
        new Meldanix.Data.ColumnDefinition[] 
        {
          columns[1],
          columns[2],
          columns[3],
        },
        Meldanix.Data.DbSpace.OriginalIndex),
    };

    // Stored in the original table and index spaces under the "dranerel" schema.
    return new Meldanix.Data.TableDefinition(
      "hl7codedentrymap",
      columns,
      indexes,
      Meldanix.Data.DbSpace.OriginalTable,
      typeof(hl7codedentrymap),
      "dranerel");
  }
}
}
