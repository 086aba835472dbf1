/*
 * Maps rows of the charthistory table onto a serializable object with a numeric chtnum and three
 * fixed-width character columns. initTableDef builds the schema once, at type initialization, into
 * _tableDef. The nested Columns class builds its typed handles against that definition, and
 * GetTableDefinition returns it to the base class. InitializeColumns binds each private field by
 * ref to its handle.
 */
using Meldanix.Data;
using FenteLor.Common;

using System;
using System.Collections.Generic;

namespace FenteLor
{
  [Serializable]
  public sealed class charthistory : DataObject
  {
    #region Columns

    /// <summary>
    /// Each handle is created from _tableDef, so reading any of them first runs the outer type
    /// initializer. initTableDef must therefore never touch Columns, or these handles would be
    /// built while _tableDef is still null.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
      public static readonly CharColumn PREVCHTIDNUMBER = DatabaseColumn.Create<CharColumn>("prevchtidnumber", _tableDef);
      public static readonly CharColumn ACTIONNAME = DatabaseColumn.Create<CharColumn>("actionname", _tableDef);
      public static readonly CharColumn HL7ROOT = DatabaseColumn.Create<CharColumn>("hl7root", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { CHTNUM, PREVCHTIDNUMBER, ACTIONNAME, HL7ROOT });
    }

    public static class ColumnNames
    {
      /// <summary>
      /// These literals repeat the names used in Columns and initTableDef, and all three must
      /// change together.
      /// </summary>
      public const string CHTNUM = "chtnum";
      public const string PREVCHTIDNUMBER = "prevchtidnumber";
      public const string ACTIONNAME = "actionname";
      public const string HL7ROOT = "hl7root";
    }

    #endregion

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private long _chtnum;
    /// <summary>
    /// String fields start at the shared default string rather than null.
    /// </summary>
    private string _prevchtidnumber = Default.ONBASE_DEFAULT_STRING;
    private string _actionname = Default.ONBASE_DEFAULT_STRING;
    private string _hl7root = Default.ONBASE_DEFAULT_STRING;

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public long chtnum
    {
      get { return _chtnum; }
      // The third argument is the column name passed as text, so it must match the name in
      // initTableDef; the compiler does not check it.
      set { setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
    }

    public string prevchtidnumber
    {
      get { return _prevchtidnumber; }
      set { setFieldIfDifferent(ref _prevchtidnumber, value, "prevchtidnumber"); }
    }

    public string actionname
    {
      get { return _actionname; }
      set { setFieldIfDifferent(ref _actionname, value, "actionname"); }
    }

    public string hl7root
    {
      get { return _hl7root; }
      set { setFieldIfDifferent(ref _hl7root, value, "hl7root"); }
    }

    private static string _tableName;
    public static string TableName
    {
      get
      {
        // Filled on first read from the type name, giving "charthistory". That equals the literal
        // table name in initTableDef only while the class keeps this name. Concurrent first reads
        // each store the same string.
        if (_tableName == null)
          _tableName = typeof(charthistory).Name;

        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        // The order here follows Columns.All and the column array in initTableDef. A new column
        // needs a field, property, Columns entry, ColumnNames constant, mapping line and
        // ColumnDefinition.
        objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
        objectMapper.MapColumn(ref _prevchtidnumber, Columns.PREVCHTIDNUMBER);
        objectMapper.MapColumn(ref _actionname, Columns.ACTIONNAME);
        objectMapper.MapColumn(ref _hl7root, Columns.HL7ROOT);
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
        new ColumnDefinition("chtnum", DataType.NUMBER)
        {
          // Property spells the private field's name as text, so renaming the field will not
          // update it.
          Property = "_chtnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("prevchtidnumber", DataType.CHAR, 20)
        {
          Property = "_prevchtidnumber",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("actionname", DataType.CHAR, 50)
        {
          Property = "_actionname",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

        new ColumnDefinition("hl7root", DataType.CHAR, 120)
        {
          Property = "_hl7root",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },

      };

      // Indexes pick columns by array position: charthistory1 takes columns[0], chtnum, and
      // charthistory2 takes columns[1], prevchtidnumber. Reordering the array above silently moves
      // them. No column is flagged IsPrimary, and neither index sets IsUnique.
      IndexDefinition[] indexes = new IndexDefinition[]
      {
        new IndexDefinition("charthistory1", new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL_DATA),

        new IndexDefinition("charthistory2", new ColumnDefinition[] { columns[1] }, DbSpace.DRANEREL_DATA),
      };

      return new TableDefinition("charthistory", columns, indexes, DbSpace.DRANEREL_DATA, typeof(charthistory), "dranerel");
    }
  }
}
