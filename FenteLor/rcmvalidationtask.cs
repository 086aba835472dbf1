/*
 * Maps the rcmvalidationtask table, a pair of integer columns schedtasknum and rcmqueueto, to an
 * object whose properties write through setFieldIfDifferent. InitializeColumns binds the same
 * fields by reference to the column objects in Columns, which resolve against the static
 * definition from initTableDef. That definition marks no column as primary and declares no
 * indexes, and SetMaxnumKey does nothing, so both values are exactly what callers or the mapper
 * assign.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable()]
  public sealed class rcmvalidationtask : DataObject
  {
    #region Constructors
    public rcmvalidationtask() : base()
    {
    }
    #endregion Constructors

    #region Primary Key
    #endregion Primary Key

    #region Properties
    /// <summary>
    /// Not a key: apart from the setter and the mapper, nothing in this type assigns it, so a zero
    /// stays zero.
    /// </summary>
    private long _schedtasknum;
    [Category("rcmvalidationtask")]
    [Description("")]
    public long schedtasknum
    {
      get { return _schedtasknum; }
      set { base.setFieldIfDifferent<long>(ref _schedtasknum, value, nameof(schedtasknum)); }
    }

    private long _rcmqueueto;
    [Category("rcmvalidationtask")]
    [Description("")]
    public long rcmqueueto
    {
      get { return _rcmqueueto; }
      set { base.setFieldIfDifferent<long>(ref _rcmqueueto, value, nameof(rcmqueueto)); }
    }

    /// <summary>
    /// Created once per type by initTableDef and read by Columns; every instance returns this same
    /// object from GetTableDefinition.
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
        // Filled on first read from the type name, giving "rcmvalidationtask", which matches the
        // table name given in initTableDef.
        if(_tableName == null)
        {
          _tableName = typeof(rcmvalidationtask).Name;
        }

        return _tableName;
      }
    }
    #endregion Properties

    #region Column Information
    /// <summary>
    /// The names here must match the ColumnDefinition names, and All keeps the same two-column
    /// order as the definition.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
      public static readonly IntegerColumn RCMQUEUETO = DatabaseColumn.Create<IntegerColumn>("rcmqueueto", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(
      //** Add columns
        SCHEDTASKNUM,
        RCMQUEUETO
      //** End add columns
      );
    }

    public static class ColumnNames
    {
      public const string SCHEDTASKNUM = "schedtasknum";
      public const string RCMQUEUETO = "rcmqueueto";
    }
    //** Add maps
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Fields are passed by ref, so values the mapper writes do not pass through the property
      // setters.
      builder.SetMapAction((objectMapper =>
      {
        objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
        objectMapper.MapColumn(ref _rcmqueueto, Columns.RCMQUEUETO);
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
      // Both columns are plain integers with IsPrimary false and MaxNumKey 0, which matches
      // SetMaxnumKey having no key to fill.
      ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
        //** Add columns
        new ColumnDefinition("schedtasknum", DataType.Integer){Property = "_schedtasknum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("rcmqueueto", DataType.Integer){Property = "_rcmqueueto", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
        //** End add columns
      };

      // Empty index list: nothing in this definition prevents two rows with the same schedtasknum
      // and rcmqueueto.
      var indexes = new IndexDefinition[] {
        //** Add indexes
        //** End add indexes
      };

      return new TableDefinition("rcmvalidationtask", columnDefinitions, indexes, DbSpace.ConfigurationTable, typeof(rcmvalidationtask), "dranerel");
    }
    #endregion TableDefinition
  }
}
