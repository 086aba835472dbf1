/*
 * Maps the rcmworklist table to an object with a key, a name, a display type and a queue number.
 * Properties write through setFieldIfDifferent, and InitializeColumns binds the same fields by
 * reference to the column objects in Columns, which resolve against the static definition from
 * initTableDef. The definition makes rcmworklistnum the primary key with a unique index and adds
 * non-unique indexes on the name and queue columns. SetMaxnumKey draws the key from the legacy key
 * generator only while it is zero.
 */
using System;
using System.ComponentModel;

using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
  [Serializable()]
  public sealed class rcmworklist : DataObject
  {
    #region Constructors
    public rcmworklist() : base()
    {
    }
    #endregion Constructors

    #region Primary Key
    #endregion Primary Key

    #region Properties
    /// <summary>
    /// Primary key; zero means unassigned and triggers generation in SetMaxnumKey.
    /// </summary>
    private long _rcmworklistnum;
    [Category("rcmworklist")]
    [Description("")]
    public long rcmworklistnum
    {
      get { return _rcmworklistnum; }
      set { base.setFieldIfDifferent<long>(ref _rcmworklistnum, value, nameof(rcmworklistnum)); }
    }

    /// <summary>
    /// Begins at the shared default string constant; its column is defined with length 50.
    /// </summary>
    private string _rcmworklistname = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// NVARCHAR(50)
    /// </summary>
    [Category("rcmworklist")]
    [Description("")]
    public string rcmworklistname
    {
      get { return _rcmworklistname; }
      set { base.setFieldIfDifferent<string>(ref _rcmworklistname, value, nameof(rcmworklistname)); }
    }

    private long _displaytype;
    [Category("rcmworklist")]
    [Description("")]
    public long displaytype
    {
      get { return _displaytype; }
      set { base.setFieldIfDifferent<long>(ref _displaytype, value, nameof(displaytype)); }
    }

    /// <summary>
    /// Integer queue value; initTableDef gives this column its own non-unique index.
    /// </summary>
    private long _rcmqueue;
    [Category("rcmworklist")]
    [Description("")]
    public long rcmqueue
    {
      get { return _rcmqueue; }
      set { base.setFieldIfDifferent<long>(ref _rcmqueue, value, nameof(rcmqueue)); }
    }

    /// <summary>
    /// One definition per type, built during static initialization and read by both Columns and
    /// GetTableDefinition.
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
        // First access sets it to "rcmworklist" from the type name, the same string initTableDef
        // passes as the table name.
        if(_tableName == null)
        {
          _tableName = typeof(rcmworklist).Name;
        }

        return _tableName;
      }
    }
    #endregion Properties

    #region Column Information
    /// <summary>
    /// Four column objects bound by name to _tableDef; All lists them in definition order.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);
      public static readonly CharColumn RCMWORKLISTNAME = DatabaseColumn.Create<CharColumn>("rcmworklistname", _tableDef);
      public static readonly IntegerColumn DISPLAYTYPE = DatabaseColumn.Create<IntegerColumn>("displaytype", _tableDef);
      public static readonly IntegerColumn RCMQUEUE = DatabaseColumn.Create<IntegerColumn>("rcmqueue", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(
      //** Add columns
        RCMWORKLISTNUM,
        RCMWORKLISTNAME,
        DISPLAYTYPE,
        RCMQUEUE
      //** End add columns
      );
    }

    public static class ColumnNames
    {
      public const string RCMWORKLISTNUM = "rcmworklistnum";
      public const string RCMWORKLISTNAME = "rcmworklistname";
      public const string DISPLAYTYPE = "displaytype";
      public const string RCMQUEUE = "rcmqueue";
    }
    //** Add maps
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Fields are passed by ref, so the mapper fills them without running the setters.
      builder.SetMapAction((objectMapper =>
      {
        objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
        objectMapper.MapColumn(ref _rcmworklistname, Columns.RCMWORKLISTNAME);
        objectMapper.MapColumn(ref _displaytype, Columns.DISPLAYTYPE);
        objectMapper.MapColumn(ref _rcmqueue, Columns.RCMQUEUE);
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
      if(rcmworklistnum == 0)
      {
        // A nonzero key is kept, so only a row without a key gets one from the named data source.
        rcmworklistnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementWorklistNum);
      }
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
      // Array positions matter: the indexes below use [0], [1] and [3], which are rcmworklistnum,
      // rcmworklistname and rcmqueue; inserting a column before these would shift the indexes onto
      // the wrong fields.
      ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
        //** Add columns
        new ColumnDefinition("rcmworklistnum", DataType.Integer){Property = "_rcmworklistnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1054},
        new ColumnDefinition("rcmworklistname", DataType.NChar, 50L){Property = "_rcmworklistname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("displaytype", DataType.Integer){Property = "_displaytype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
        new ColumnDefinition("rcmqueue", DataType.Integer){Property = "_rcmqueue", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
        //** End add columns
      };

      // Only rcmworklist1 is unique; rcmworklist2 and rcmworklist3 allow duplicate names and queue
      // values.
      var indexes = new IndexDefinition[] {
        //** Add indexes
        new IndexDefinition("rcmworklist1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.ConfigurationTable) { IsUnique = true },
        new IndexDefinition("rcmworklist2", new ColumnDefinition[] { columnDefinitions[1] }, DbSpace.ConfigurationTable),
        new IndexDefinition("rcmworklist3", new ColumnDefinition[] { columnDefinitions[3] }, DbSpace.ConfigurationTable),
        //** End add indexes
      };

      return new TableDefinition("rcmworklist", columnDefinitions, indexes, DbSpace.ConfigurationTable, typeof(rcmworklist), "dranerel");
    }
    #endregion TableDefinition
  }
}
