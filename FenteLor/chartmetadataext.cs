/*
 * Maps the chartmetadataext table onto an object keyed by fieldnum, holding an aakeytypenum, a
 * default HL7 root string and a flags value. It shares the column name fieldnum with
 * chartmetadata, though nothing here joins the two. initTableDef builds the schema once into
 * _tableDef before the Columns handles are created from it. InitializeColumns binds the four
 * private fields by ref to those handles.
 */
using Meldanix.Data;
using FenteLor.Common;

using System;
using System.Collections.Generic;

namespace FenteLor
{
  [Serializable]
  public sealed class chartmetadataext : DataObject
  {
    #region Columns

    public static class Columns
    {
      /// <summary>
      /// Each handle is created against _tableDef, which must already be filled, so initTableDef
      /// must not reference this class.
      /// </summary>
      public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>("fieldnum", _tableDef);
      public static readonly IntegerColumn AAKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("aakeytypenum", _tableDef);
      public static readonly CharColumn DEFAULTHL7ROOT = DatabaseColumn.Create<CharColumn>("defaulthl7root", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FIELDNUM, AAKEYTYPENUM, DEFAULTHL7ROOT, FLAGS });
    }

    public static class ColumnNames
    {
      public const string FIELDNUM = "fieldnum";
      public const string AAKEYTYPENUM = "aakeytypenum";
      public const string DEFAULTHL7ROOT = "defaulthl7root";
      public const string FLAGS = "flags";
    }

    #endregion

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private long _fieldnum;
    private long _aakeytypenum;
    /// <summary>
    /// Starts at the shared default string rather than null; the column is declared CHAR 120 in
    /// initTableDef.
    /// </summary>
    private string _defaulthl7root = Default.ONBASE_DEFAULT_STRING;
    private long _flags;

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public long fieldnum
    {
      get { return _fieldnum; }
      set { setFieldIfDifferent(ref _fieldnum, value, "fieldnum"); }
    }

    public long aakeytypenum
    {
      get { return _aakeytypenum; }
      set { setFieldIfDifferent(ref _aakeytypenum, value, "aakeytypenum"); }
    }

    public string defaulthl7root
    {
      get { return _defaulthl7root; }
      set { setFieldIfDifferent(ref _defaulthl7root, value, "defaulthl7root"); }
    }

    public long flags
    {
      get { return _flags; }
      // Passes the column name as text, so it must stay equal to ColumnNames.FLAGS and the name in
      // initTableDef.
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    private static string _tableName;
    public static string TableName
    {
      get
      {
        // Cached on first read as the type name, "chartmetadataext". It matches the table literal
        // in initTableDef only while the class keeps this name.
        if (_tableName == null)
          _tableName = typeof(chartmetadataext).Name;

        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        // Mapping order matches Columns.All and the column array, and a new column needs an entry
        // in each.
        objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);
        objectMapper.MapColumn(ref _aakeytypenum, Columns.AAKEYTYPENUM);
        objectMapper.MapColumn(ref _defaulthl7root, Columns.DEFAULTHL7ROOT);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// dataSourceName is not read.
    /// </summary>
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
      ColumnDefinition[] columns = new ColumnDefinition[]
      {
        new ColumnDefinition("fieldnum", DataType.NUMBER)
        {
          // fieldnum is flagged primary, and the unique index below covers the same column.
          Property = "_fieldnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("aakeytypenum", DataType.NUMBER)
        {
          Property = "_aakeytypenum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("defaulthl7root", DataType.CHAR, 120)
        {
          Property = "_defaulthl7root",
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

      };

      // chartmetadataext1 takes columns[0] by position, so reordering the column array would point
      // the unique index at a different column.
      IndexDefinition[] indexes = new IndexDefinition[]
      {
        new IndexDefinition("chartmetadataext1", new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL_SYSTEM)
        {
          // Unique, so the schema allows one row per fieldnum.
          IsUnique = true,
        },
      };

      // The table and its index both use DRANEREL_SYSTEM. Changing one space without the other
      // splits them across spaces.
      return new TableDefinition("chartmetadataext", columns, indexes, DbSpace.DRANEREL_SYSTEM, typeof(chartmetadataext), "dranerel");
    }
  }
}
