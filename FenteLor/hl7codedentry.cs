/*
 * Maps one row of the hl7codedentry table onto a DataObject. The row holds an integer primary key,
 * a Char column of length 200 for the name, and two more integer columns. initTableDef builds the
 * static TableDefinition, the Columns handles are resolved against it, and InitializeColumns binds
 * them to the backing fields. When the key is still zero, SetMaxnumKey fills it from KeyGenerator.
 * hl7codedentry1 is a unique index on that key.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;

namespace FenteLor
{
[Serializable()]
public sealed class hl7codedentry : DataObject
{
  /// <summary>
  /// These handles are created from _tableDef; HL7CODEDENTRYNAME is a CharColumn while the other
  /// three are IntegerColumn, matching the DataType set in initTableDef.
  /// </summary>
  public static class Columns
  {
    public static readonly IntegerColumn HL7CODEDENTRYNUM = DatabaseColumn.Create<IntegerColumn>("hl7codedentrynum", _tableDef);
    public static readonly CharColumn HL7CODEDENTRYNAME = DatabaseColumn.Create<CharColumn>("hl7codedentryname", _tableDef);
    public static readonly IntegerColumn HL7CODETYPE = DatabaseColumn.Create<IntegerColumn>("hl7codetype", _tableDef);
    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

    public static readonly AllColumns All = DatabaseColumn.Create(
      new DatabaseColumn[]
      {
        HL7CODEDENTRYNUM, HL7CODEDENTRYNAME, HL7CODETYPE, FLAGS
      });
  }

  public static class ColumnNames
  {
    public const string HL7CODEDENTRYNUM = "hl7codedentrynum";
    public const string HL7CODEDENTRYNAME = "hl7codedentryname";
    public const string HL7CODETYPE = "hl7codetype";
    public const string FLAGS = "flags";
  }

  [NonSerialized()]
  private static TableDefinition _tableDef = initTableDef();

  protected internal override TableDefinition GetTableDefinition()
  {
    return _tableDef;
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
  /// The name starts at the shared default from FenteLor.Common.Default rather than at null, so a
  /// new object carries that value until the name is set.
  /// </summary>
  private string _hl7codedentryname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
  public string hl7codedentryname
  {
    get
    {
      return _hl7codedentryname;
    }
    set
    {
      setFieldIfDifferent(ref _hl7codedentryname, value, "hl7codedentryname");
    }
  }

  private long _hl7codetype;
  public long hl7codetype
  {
    get
    {
      return _hl7codetype;
    }
    set
    {
      setFieldIfDifferent(ref _hl7codetype, value, "hl7codetype");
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
  /// This is the class name cached on first use; it matches the "hl7codedentry" string in
  /// initTableDef only while both are spelled alike.
  /// </summary>
  public static string TableName
  {
    get
    {
      if (_tableName == null)
      {
        _tableName = typeof(hl7codedentry).Name;
      }
      return _tableName;
    }
  }

  protected override void InitializeColumns(DatabaseColumnBuilder builder)
  {
    // Binding by ref sends loaded values straight into the fields, bypassing setFieldIfDifferent.
    builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _hl7codedentrynum, Columns.HL7CODEDENTRYNUM);
        objectMapper.MapColumn(ref _hl7codedentryname, Columns.HL7CODEDENTRYNAME);
        objectMapper.MapColumn(ref _hl7codetype, Columns.HL7CODETYPE);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      }
    );
  }

  /// <summary>
  /// Zero is both the default for a new object and the trigger here. A fresh entry gets a generated
  /// key, while a key that was already loaded or set is left alone. The new value is assigned
  /// through the property setter.
  /// </summary>
  public override void SetMaxnumKey(string dataSourceName)
  {
    if (hl7codedentrynum == 0) { hl7codedentrynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7CodedEntryNum);}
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
    // Only the key column is marked IsPrimary and carries a nonzero MaxNumKey. The name column's
    // third argument, 200, is its Char length.
    Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] 
    { 
      new Meldanix.Data.ColumnDefinition(
        "hl7codedentrynum",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_hl7codedentrynum",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 828
      },

      new Meldanix.Data.ColumnDefinition(
        "hl7codedentryname",
        Meldanix.Data.DataType.Char,
        200)
      {
        Property = "_hl7codedentryname",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      },

      new Meldanix.Data.ColumnDefinition(
        "hl7codetype",
        Meldanix.Data.DataType.Integer)
      {
        Property = "_hl7codetype",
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

    // The single index covers position 0, the primary key, and is flagged unique.
    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] 
    { 
      new Meldanix.Data.IndexDefinition(
        "hl7codedentry1",
        new Meldanix.Data.ColumnDefinition[] 
        {
          columns[0],
        },
        Meldanix.Data.DbSpace.Index)
        {
          IsUnique = true,
        },
    };

    // Table and index both go to the regular index space under the "dranerel" schema.
    return new Meldanix.Data.TableDefinition(
      "hl7codedentry",
      columns,
      indexes,
      Meldanix.Data.DbSpace.Index,
      typeof(hl7codedentry),
      "dranerel");
  }
}
}
