/*
 * Maps the chartlessdocs table onto an object holding three numeric columns, itemnum, mpinum and
 * mrnum, with itemnum as the only column flagged primary. initTableDef builds the schema once into
 * _tableDef, and the Columns handles are created against it. InitializeColumns binds each private
 * field by ref to its handle for reading and writing rows.
 */
using Meldanix.Data;
using FenteLor.Common;

using System;
using System.Collections.Generic;

namespace FenteLor
{
  [Serializable]
  public sealed class chartlessdocs : DataObject
  {
    #region Columns

    public static class Columns
    {
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
      public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ITEMNUM, MPINUM, MRNUM });
    }

    public static class ColumnNames
    {
      public const string ITEMNUM = "itemnum";
      public const string MPINUM = "mpinum";
      public const string MRNUM = "mrnum";
    }

    #endregion

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private long _itemnum;
    /// <summary>
    /// Numeric fields start at zero, the default for long.
    /// </summary>
    private long _mpinum;
    private long _mrnum;

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public long itemnum
    {
      get { return _itemnum; }
      set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
    }

    public long mpinum
    {
      get { return _mpinum; }
      set { setFieldIfDifferent(ref _mpinum, value, "mpinum"); }
    }

    public long mrnum
    {
      get { return _mrnum; }
      set { setFieldIfDifferent(ref _mrnum, value, "mrnum"); }
    }

    private static string _tableName;
    /// <summary>
    /// Returns the type name, "chartlessdocs", cached after the first read.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
          _tableName = typeof(chartlessdocs).Name;

        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
        objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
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
      ColumnDefinition[] columns = new ColumnDefinition[]
      {
        new ColumnDefinition("itemnum", DataType.NUMBER)
        {
          // itemnum is the key column, and the unique index chartlessdocs4 below covers it as
          // well. Property must keep spelling the field name exactly.
          Property = "_itemnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("mpinum", DataType.NUMBER)
        {
          Property = "_mpinum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("mrnum", DataType.NUMBER)
        {
          Property = "_mrnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

      };

      // chartlessdocs1 indexes (mpinum, mrnum) and chartlessdocs2 indexes the same pair reversed,
      // (mrnum, mpinum), so a lookup led by either column can use an index. All three pick columns
      // by array position, so reordering the column array changes what they cover.
      IndexDefinition[] indexes = new IndexDefinition[]
      {
        new IndexDefinition("chartlessdocs1", new ColumnDefinition[] { columns[1], columns[2] }, DbSpace.DRANEREL_DATA),

        new IndexDefinition("chartlessdocs2", new ColumnDefinition[] { columns[2], columns[1] }, DbSpace.DRANEREL_DATA),

        new IndexDefinition("chartlessdocs4", new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL_DATA)
        {
          // Only this index sets IsUnique, giving at most one row per itemnum; the other two do
          // not set it.
          IsUnique = true,
        },
      };

      return new TableDefinition("chartlessdocs", columns, indexes, DbSpace.DRANEREL_DATA, typeof(chartlessdocs), "dranerel");
    }
  }
}
