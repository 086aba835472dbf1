/*
 * Maps the rcmvalruleorder table, which holds a rule number, a context type and a sequence number,
 * to an object. Properties write through setFieldIfDifferent, and InitializeColumns hands the same
 * fields by reference to the column objects in Columns, which are bound to the static definition
 * from initTableDef. No column is primary, no index is declared and SetMaxnumKey is empty, so
 * rcmvalrulenum here is an ordinary value the caller sets, not one this type generates.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable()]
  public sealed class rcmvalruleorder : DataObject
  {
    #region Constructors
    public rcmvalruleorder() : base()
    {
    }
    #endregion Constructors

    #region Primary Key
    #endregion Primary Key

    #region Properties
    /// <summary>
    /// Set by callers; SetMaxnumKey in this type never fills it, even when it is zero.
    /// </summary>
    private long _rcmvalrulenum;
    [Category("rcmvalruleorder")]
    [Description("")]
    public long rcmvalrulenum
    {
      get { return _rcmvalrulenum; }
      set { base.setFieldIfDifferent<long>(ref _rcmvalrulenum, value, nameof(rcmvalrulenum)); }
    }

    private long _contexttype;
    [Category("rcmvalruleorder")]
    [Description("")]
    public long contexttype
    {
      get { return _contexttype; }
      set { base.setFieldIfDifferent<long>(ref _contexttype, value, nameof(contexttype)); }
    }

    /// <summary>
    /// Integer sequence value; nothing in this type checks its range or whether it repeats.
    /// </summary>
    private long _seqnum;
    [Category("rcmvalruleorder")]
    [Description("")]
    public long seqnum
    {
      get { return _seqnum; }
      set { base.setFieldIfDifferent<long>(ref _seqnum, value, nameof(seqnum)); }
    }

    /// <summary>
    /// Shared and built once by initTableDef. Columns depends on it being set before its own fields
    /// initialize, and reaching it from Columns runs this type's static initializer first.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    private static string _tableName;
    public static string TableName
    {
      get
      {
        // Lazily becomes "rcmvalruleorder" from the type name, equal to the table name passed in
        // initTableDef.
        if(_tableName == null)
        {
          _tableName = typeof(rcmvalruleorder).Name;
        }

        return _tableName;
      }
    }
    #endregion Properties

    #region Column Information
    /// <summary>
    /// Each column object is created by name against _tableDef, so the three names must stay in
    /// step with initTableDef and ColumnNames.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn RCMVALRULENUM = DatabaseColumn.Create<IntegerColumn>("rcmvalrulenum", _tableDef);
      public static readonly IntegerColumn CONTEXTTYPE = DatabaseColumn.Create<IntegerColumn>("contexttype", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(
      //** Add columns
        RCMVALRULENUM,
        CONTEXTTYPE,
        SEQNUM
      //** End add columns
      );
    }

    public static class ColumnNames
    {
      public const string RCMVALRULENUM = "rcmvalrulenum";
      public const string CONTEXTTYPE = "contexttype";
      public const string SEQNUM = "seqnum";
    }
    //** Add maps
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Fields are passed by ref, so the mapper can load row values straight into them without
      // calling the setters.
      builder.SetMapAction((objectMapper =>
      {
        objectMapper.MapColumn(ref _rcmvalrulenum, Columns.RCMVALRULENUM);
        objectMapper.MapColumn(ref _contexttype, Columns.CONTEXTTYPE);
        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
      }));
    }
    //** End add maps

    #endregion Column Information

    #region Maxnum Key
    /// <summary>
    /// Sets the maxnum key for the corresponding table
    /// </summary>
    /// <param name="dataSourceName">Data source that the maxnum is retrieved from</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
      //** Check if pkey is Maxnum key
      //** End check if pkey is Maxnum key
    }

    /// <summary>
    /// Indicates if Nonstandard Key Generation is used
    /// </summary>
    /// <returns>If UseNonStandardKeyGeneration is used</returns>
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    #endregion Maxnum Key

    #region TableDefinition
    internal static TableDefinition initTableDef()
    {
      // All three columns are integers with IsPrimary false and MaxNumKey 0; any index added later
      // would refer to these entries by array position.
      ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
        //** Add columns
        new ColumnDefinition("rcmvalrulenum", DataType.Integer){Property = "_rcmvalrulenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("contexttype", DataType.Integer){Property = "_contexttype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("seqnum", DataType.Integer){Property = "_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
        //** End add columns
      };

      // No indexes, so nothing here enforces uniqueness on rule and context pairs or on seqnum.
      var indexes = new IndexDefinition[] {
        //** Add indexes
        //** End add indexes
      };

      return new TableDefinition("rcmvalruleorder", columnDefinitions, indexes, DbSpace.ConfigurationTable, typeof(rcmvalruleorder), "dranerel");
    }
    #endregion TableDefinition
  }
}
