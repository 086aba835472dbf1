using Meldanix.Data;
using FenteLor.Common;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Xml.Serialization;

namespace FenteLor
{
  /// <summary>
  /// Represents a row from the <b>rcmfollowupacttask</b> database table. This table relates a task to a RCM follow-up action and includes the data provider type that the task was created for.
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Meldanix.VS10.DataLayerBuilder", "12.1.0.7")]
  [Serializable()]
  [Description(@"This table relates a task to a RCM follow-up action and includes the data provider type that the task was created for.")]
  public sealed partial class rcmfollowupacttask : DataObject
  {
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    
    /// <summary>Definitions of each column in the table (metadata)</summary>
    public static class Columns
    {
      /// <summary>
      /// Related to the ""schedtasknum"" of the ""schedtask"" table.
      /// </summary>
      public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
      /// <summary>
      /// Related to the ""rcmworklistnum"" of the ""rcmfollowupact"" table.
      /// </summary>
      public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);
      /// <summary>
      /// Related to the ""rcmfollowupactnum"" of the ""rcmfollowupact"" table.
      /// </summary>
      public static readonly IntegerColumn RCMFOLLOWUPACTNUM = DatabaseColumn.Create<IntegerColumn>("rcmfollowupactnum", _tableDef);
      /// <summary>
      /// ""data provider type"" for the ""rcmfollowupact"" that created this task.
      /// </summary>
      public static readonly IntegerColumn RCMDATAPROVIDERTYPE = DatabaseColumn.Create<IntegerColumn>("rcmdataprovidertype", _tableDef);

      /// <summary>Convenience property for accessing all columns at once</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(SCHEDTASKNUM, RCMWORKLISTNUM, RCMFOLLOWUPACTNUM, RCMDATAPROVIDERTYPE);
    }

    /// <summary>Names of each column in the table (metadata)</summary>
    public static class ColumnNames
    {
      public const string SCHEDTASKNUM = "schedtasknum";
      public const string RCMWORKLISTNUM = "rcmworklistnum";
      public const string RCMFOLLOWUPACTNUM = "rcmfollowupactnum";
      public const string RCMDATAPROVIDERTYPE = "rcmdataprovidertype";
    }


    /// <exclude/>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Related to the ""schedtasknum"" of the ""schedtask"" table.
    /// Stored in the <b>schedtasknum</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _schedtasknum;
    /// <summary>
    /// Related to the ""schedtasknum"" of the ""schedtask"" table.
    /// Stored in the <b>schedtasknum</b> column.
    /// </summary>
    [Description(@"Related to the ""schedtasknum"" of the ""schedtask"" table.")]
    public long schedtasknum
    {
      get
      {
        return _schedtasknum;
      }
      set
      {
        setFieldIfDifferent(ref _schedtasknum, value, "schedtasknum");
      }
    }
    /// <summary>
    /// Related to the ""rcmworklistnum"" of the ""rcmfollowupact"" table.
    /// Stored in the <b>rcmworklistnum</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _rcmworklistnum;
    /// <summary>
    /// Related to the ""rcmworklistnum"" of the ""rcmfollowupact"" table.
    /// Stored in the <b>rcmworklistnum</b> column.
    /// </summary>
    [Description(@"Related to the ""rcmworklistnum"" of the ""rcmfollowupact"" table.")]
    public long rcmworklistnum
    {
      get
      {
        return _rcmworklistnum;
      }
      set
      {
        setFieldIfDifferent(ref _rcmworklistnum, value, "rcmworklistnum");
      }
    }
    /// <summary>
    /// Related to the ""rcmfollowupactnum"" of the ""rcmfollowupact"" table.
    /// Stored in the <b>rcmfollowupactnum</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _rcmfollowupactnum;
    /// <summary>
    /// Related to the ""rcmfollowupactnum"" of the ""rcmfollowupact"" table.
    /// Stored in the <b>rcmfollowupactnum</b> column.
    /// </summary>
    [Description(@"Related to the ""rcmfollowupactnum"" of the ""rcmfollowupact"" table.")]
    public long rcmfollowupactnum
    {
      get
      {
        return _rcmfollowupactnum;
      }
      set
      {
        setFieldIfDifferent(ref _rcmfollowupactnum, value, "rcmfollowupactnum");
      }
    }
    /// <summary>
    /// ""data provider type"" for the ""rcmfollowupact"" that created this task.
    /// Stored in the <b>rcmdataprovidertype</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _rcmdataprovidertype;
    /// <summary>
    /// ""data provider type"" for the ""rcmfollowupact"" that created this task.
    /// Stored in the <b>rcmdataprovidertype</b> column.
    /// </summary>
    [Description(@"""data provider type"" for the ""rcmfollowupact"" that created this task.")]
    public long rcmdataprovidertype
    {
      get
      {
        return _rcmdataprovidertype;
      }
      set
      {
        setFieldIfDifferent(ref _rcmdataprovidertype, value, "rcmdataprovidertype");
      }
    }
  
    /// <summary>
    /// Table name in the OnBase database
    /// </summary>
    /// <exclude/>
    [NonSerialized()]
    private static string _tableName;
    /// <summary>
    /// Table name in the OnBase database
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(rcmfollowupacttask).Name;
        }
        return _tableName;
      }
    }


    /// <exclude/>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
        objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
        objectMapper.MapColumn(ref _rcmfollowupactnum, Columns.RCMFOLLOWUPACTNUM);
        objectMapper.MapColumn(ref _rcmdataprovidertype, Columns.RCMDATAPROVIDERTYPE);
      });
    }
  
    /// <exclude/>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    
    /// <exclude/>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }
  
    /// <exclude/>
    internal static TableDefinition initTableDef()
    {
      return new TableDefinition("rcmfollowupacttask",
        new []
        {
          new ColumnDefinition("schedtasknum", DataType.Integer) { Property = "_schedtasknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("rcmworklistnum", DataType.Integer) { Property = "_rcmworklistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("rcmfollowupactnum", DataType.Integer) { Property = "_rcmfollowupactnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("rcmdataprovidertype", DataType.Integer) { Property = "_rcmdataprovidertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        },
        new IndexDefinition[0],
        DbSpace.None, typeof(rcmfollowupacttask),
        "dranerel");
    }
  }
}
