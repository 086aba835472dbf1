/*
 * Maps the chartmetadata table, one row per fieldnum, onto an object with a display name, an HL7
 * value reference, a key type number, a flags value and a coded-entry number. initTableDef builds
 * the schema once into _tableDef, the Columns handles depend on that value, and the base class
 * reads it through GetTableDefinition. Property setters pass each change and its column name to
 * setFieldIfDifferent. InitializeColumns binds the same six fields by ref for row mapping.
 */
using Meldanix.Data;
using FenteLor.Common;

using System;
using System.Collections.Generic;

namespace FenteLor
{
  [Serializable]
  public sealed class chartmetadata : DataObject
  {
    #region Columns

    public static class Columns
    {
      /// <summary>
      /// Reading any handle here first runs the outer static initializer, which fills _tableDef. A
      /// reference to Columns inside initTableDef would leave these handles built against null.
      /// </summary>
      public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>("fieldnum", _tableDef);
      public static readonly CharColumn DISPLAYNAME = DatabaseColumn.Create<CharColumn>("displayname", _tableDef);
      public static readonly CharColumn HL7VALUEREFERENCE = DatabaseColumn.Create<CharColumn>("hl7valuereference", _tableDef);
      public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn HL7CODEDENTRYNUM = DatabaseColumn.Create<IntegerColumn>("hl7codedentrynum", _tableDef);
      /// <summary>
      /// All lists the six handles in the same order as the column array and the map action; keep
      /// the three aligned when adding a column.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FIELDNUM, DISPLAYNAME, HL7VALUEREFERENCE, KEYTYPENUM, FLAGS, HL7CODEDENTRYNUM });
    }

    public static class ColumnNames
    {
      public const string FIELDNUM = "fieldnum";
      public const string DISPLAYNAME = "displayname";
      public const string HL7VALUEREFERENCE = "hl7valuereference";
      public const string KEYTYPENUM = "keytypenum";
      public const string FLAGS = "flags";
      public const string HL7CODEDENTRYNUM = "hl7codedentrynum";
    }

    #endregion

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private long _fieldnum;
    private string _displayname = Default.ONBASE_DEFAULT_STRING;
    private string _hl7valuereference = Default.ONBASE_DEFAULT_STRING;
    private long _keytypenum;
    /// <summary>
    /// flags is stored as a whole number, and nothing in this class reads individual bits from it.
    /// </summary>
    private long _flags;
    private long _hl7codedentrynum;

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public long fieldnum
    {
      get { return _fieldnum; }
      set { setFieldIfDifferent(ref _fieldnum, value, "fieldnum"); }
    }

    public string displayname
    {
      get { return _displayname; }
      set { setFieldIfDifferent(ref _displayname, value, "displayname"); }
    }

    public string hl7valuereference
    {
      get { return _hl7valuereference; }
      set { setFieldIfDifferent(ref _hl7valuereference, value, "hl7valuereference"); }
    }

    public long keytypenum
    {
      get { return _keytypenum; }
      set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
    }

    public long flags
    {
      get { return _flags; }
      // The column name goes in as text, so a misspelling here still compiles.
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    public long hl7codedentrynum
    {
      get { return _hl7codedentrynum; }
      set { setFieldIfDifferent(ref _hl7codedentrynum, value, "hl7codedentrynum"); }
    }

    private static string _tableName;
    public static string TableName
    {
      get
      {
        // The cached type name, "chartmetadata", equals the literal passed to TableDefinition only
        // while the class keeps this name.
        if (_tableName == null)
          _tableName = typeof(chartmetadata).Name;

        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);
        objectMapper.MapColumn(ref _displayname, Columns.DISPLAYNAME);
        objectMapper.MapColumn(ref _hl7valuereference, Columns.HL7VALUEREFERENCE);
        objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _hl7codedentrynum, Columns.HL7CODEDENTRYNUM);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // This table's keys are not based on maximum values or sequences
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    internal static TableDefinition initTableDef()
    {
      // Widths are fixed here: displayname is declared CHAR 255 and hl7valuereference CHAR 30,
      // while the four numeric columns use DataType.NUMBER with no width.
      ColumnDefinition[] columns = new ColumnDefinition[]
      {
        new ColumnDefinition("fieldnum", DataType.NUMBER)
        {
          // fieldnum is the only column flagged primary. The text in Property must stay equal to
          // the field name _fieldnum.
          Property = "_fieldnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("displayname", DataType.CHAR, 255)
        {
          Property = "_displayname",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("hl7valuereference", DataType.CHAR, 30)
        {
          Property = "_hl7valuereference",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("keytypenum", DataType.NUMBER)
        {
          Property = "_keytypenum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("flags", DataType.NUMBER)
        {
          Property = "_flags",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("hl7codedentrynum", DataType.NUMBER)
        {
          Property = "_hl7codedentrynum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

      };

      // The single index, chartmetadata1, covers columns[0], fieldnum, and does not set IsUnique.
      // It picks the column by its position in the array.
      IndexDefinition[] indexes = new IndexDefinition[]
      {
        new IndexDefinition("chartmetadata1", new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL_DATA),
      };

      // The table and its index both sit in DRANEREL_DATA, unlike chartmetadataext, which uses
      // DRANEREL_SYSTEM.
      return new TableDefinition("chartmetadata", columns, indexes, DbSpace.DRANEREL_DATA, typeof(chartmetadata), "dranerel");
    }
  }
}
