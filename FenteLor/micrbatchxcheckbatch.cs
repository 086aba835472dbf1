/*
 * Maps rows of micrbatchxcheckbatch onto a sealed data object; each row pairs a batch number with
 * a MICR batch number and records a count of free checks. The shared static definition from
 * initTableDef feeds GetTableDefinition, the Columns handles and the field map in
 * InitializeColumns. The key is composite, batchnum plus micrbatchnum, and neither part is
 * generated, so both must be set before a row is stored.
 */
using System;
using Meldanix.ADCU;
using FenteLor.Common;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
  [Serializable]
  public sealed class micrbatchxcheckbatch : DataObject
  {
    private long _batchnum;
    private long _micrbatchnum;
    private long _numberfreechecks;
    private static string _tableName;

    /// <summary>
    /// All instances return the one definition built by initTableDef.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    



    public long batchnum
    {
      get { return _batchnum; }
      set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
    }

    /// <summary>Internal MICR batch number</summary>
    public long micrbatchnum
    {
      get { return _micrbatchnum; }
      set { setFieldIfDifferent(ref _micrbatchnum, value, "micrbatchnum"); }
    }

    /// <summary>Number of free checks in batch</summary>
    public long numberfreechecks
    {
      get { return _numberfreechecks; }
      set { setFieldIfDifferent(ref _numberfreechecks, value, "numberfreechecks"); }
    }




    /// <summary>
    /// Lazily set to the class name, "micrbatchxcheckbatch", the same string used as the table name
    /// in initTableDef.
    /// </summary>
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(micrbatchxcheckbatch).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Binds the three fields in definition order. A new column needs entries here, in
    /// initTableDef, Columns and ColumnNames.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
        objectMapper.MapColumn(ref _micrbatchnum, Columns.MICRBATCHNUM);
        objectMapper.MapColumn(ref _numberfreechecks, Columns.NUMBERFREECHECKS);      });

    }

    /// <summary>
    /// Empty: both key columns have MaxNumKey zero, and nothing here assigns either part of the
    /// composite key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    /// <summary>
    /// Both batchnum and micrbatchnum are marked IsPrimary, so a row is identified only by the
    /// pair, for example batchnum 7 with micrbatchnum 3.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      var tableColumns = new ColumnDefinition[]
      {
        new ColumnDefinition("batchnum", DataType.Integer)
          { Property = "_batchnum", IsPrimary = (true), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("micrbatchnum", DataType.Integer)
          { Property = "_micrbatchnum", IsPrimary = (true), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("numberfreechecks", DataType.Integer)
          { Property = "_numberfreechecks", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)}
      };
      // The index lists micrbatchnum before batchnum, the reverse of the column order, and carries
      // no IsUnique flag.
      var tableIndexes = new IndexDefinition[]
      {
        new IndexDefinition("micrbatchxcheckbatch1", new[]
                             {
                                 tableColumns[1],
                                 tableColumns[0]
                            }        , DbSpace.BhsiIndex4)
      };

      return new TableDefinition("micrbatchxcheckbatch", tableColumns,
                                                     tableIndexes, DbSpace.MhsiData4, typeof(micrbatchxcheckbatch), "dranerel");
    }

    /// <summary>
    /// Handles resolve by name against _tableDef, and All lists them in definition order.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
      public static readonly IntegerColumn MICRBATCHNUM = DatabaseColumn.Create<IntegerColumn>("micrbatchnum", _tableDef);
      public static readonly IntegerColumn NUMBERFREECHECKS = DatabaseColumn.Create<IntegerColumn>("numberfreechecks", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(BATCHNUM, MICRBATCHNUM, NUMBERFREECHECKS);
    }

    public static class ColumnNames
    {
      public const string BATCHNUM = "batchnum";
      public const string MICRBATCHNUM = "micrbatchnum";
      public const string NUMBERFREECHECKS = "numberfreechecks";
    }

    /// <summary>
    /// Assigned no later than the first read of the field; every Columns handle and
    /// GetTableDefinition depend on it.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public micrbatchxcheckbatch() : base()
    {}


  }
}
