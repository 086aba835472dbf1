using Meldanix.Data;
using FenteLor.Common;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Xml.Serialization;

namespace FenteLor
{
  /// <summary>
  /// Represents a row from the <b>rcmfollowupworklist</b> database table. This table contains information about RCM worklist names, source and the data provider type the worklist was created for.
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Meldanix.VS10.DataLayerBuilder", "12.1.0.7")]
  [Serializable()]
  [Description(@"This table contains information about RCM worklist names, source and the data provider type the worklist was created for.")]
  public sealed partial class rcmfollowupworklist : DataObject
  {
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    
    /// <summary>Definitions of each column in the table (metadata)</summary>
    public static class Columns
    {
      /// <summary>
      /// Primary key number - unique to each row in the rcmfollowupworklist table.
      /// </summary>
      public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);
      /// <summary>
      /// Name of the worklist.
      /// </summary>
      public static readonly CharColumn RCMWORKLISTNAME = DatabaseColumn.Create<CharColumn>("rcmworklistname", _tableDef);
      /// <summary>
      /// Source or creator of the worklist, i.e. ""Meldanix.RevenueCycle.Host.RcmCreateTask-x.x.x.x""
      /// </summary>
      public static readonly CharColumn RCMSOURCE = DatabaseColumn.Create<CharColumn>("rcmsource", _tableDef);
      /// <summary>
      /// If set to 1, the worklist is active and appears in the user interface.
      ///If set to zero, the worklist is inactive and does no appear in the user interface.
      /// </summary>
      public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
      /// <summary>
      /// Type of data provider used for accounts on this worklist.
      /// </summary>
      public static readonly IntegerColumn RCMDATAPROVIDERTYPE = DatabaseColumn.Create<IntegerColumn>("rcmdataprovidertype", _tableDef);

      /// <summary>Convenience property for accessing all columns at once</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(RCMWORKLISTNUM, RCMWORKLISTNAME, RCMSOURCE, ACTIVE, RCMDATAPROVIDERTYPE);
    }

    /// <summary>Names of each column in the table (metadata)</summary>
    public static class ColumnNames
    {
      public const string RCMWORKLISTNUM = "rcmworklistnum";
      public const string RCMWORKLISTNAME = "rcmworklistname";
      public const string RCMSOURCE = "rcmsource";
      public const string ACTIVE = "active";
      public const string RCMDATAPROVIDERTYPE = "rcmdataprovidertype";
    }


    /// <exclude/>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Primary key number - unique to each row in the rcmfollowupworklist table.
    /// Stored in the <b>rcmworklistnum</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _rcmworklistnum;
    /// <summary>
    /// Primary key number - unique to each row in the rcmfollowupworklist table.
    /// Stored in the <b>rcmworklistnum</b> column.
    /// </summary>
    [Description(@"Primary key number - unique to each row in the rcmfollowupworklist table.")]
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
    /// Name of the worklist.
    /// Stored in the <b>rcmworklistname</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private string _rcmworklistname = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Name of the worklist.
    /// Stored in the <b>rcmworklistname</b> column.
    /// </summary>
    [Description(@"Name of the worklist.")]
    public string rcmworklistname
    {
      get
      {
        return _rcmworklistname;
      }
      set
      {
        setFieldIfDifferent(ref _rcmworklistname, value, "rcmworklistname");
      }
    }
    /// <summary>
    /// Source or creator of the worklist, i.e. ""Meldanix.RevenueCycle.Host.RcmCreateTask-x.x.x.x""
    /// Stored in the <b>rcmsource</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private string _rcmsource = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Source or creator of the worklist, i.e. ""Meldanix.RevenueCycle.Host.RcmCreateTask-x.x.x.x""
    /// Stored in the <b>rcmsource</b> column.
    /// </summary>
    [Description(@"Source or creator of the worklist, i.e. ""Meldanix.RevenueCycle.Host.RcmCreateTask-x.x.x.x""")]
    public string rcmsource
    {
      get
      {
        return _rcmsource;
      }
      set
      {
        setFieldIfDifferent(ref _rcmsource, value, "rcmsource");
      }
    }
    /// <summary>
    /// If set to 1, the worklist is active and appears in the user interface.
    ///If set to zero, the worklist is inactive and does no appear in the user interface.
    /// Stored in the <b>active</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _active;
    /// <summary>
    /// If set to 1, the worklist is active and appears in the user interface.
    ///If set to zero, the worklist is inactive and does no appear in the user interface.
    /// Stored in the <b>active</b> column.
    /// </summary>
    [Description(@"If set to 1, the worklist is active and appears in the user interface.\nIf set to zero, the worklist is inactive and does no appear in the user interface.")]
    public long active
    {
      get
      {
        return _active;
      }
      set
      {
        setFieldIfDifferent(ref _active, value, "active");
      }
    }
    /// <summary>
    /// Type of data provider used for accounts on this worklist.
    /// Stored in the <b>rcmdataprovidertype</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _rcmdataprovidertype;
    /// <summary>
    /// Type of data provider used for accounts on this worklist.
    /// Stored in the <b>rcmdataprovidertype</b> column.
    /// </summary>
    [Description(@"Type of data provider used for accounts on this worklist.")]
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
          _tableName = typeof(rcmfollowupworklist).Name;
        }
        return _tableName;
      }
    }


    /// <exclude/>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
        objectMapper.MapColumn(ref _rcmworklistname, Columns.RCMWORKLISTNAME);
        objectMapper.MapColumn(ref _rcmsource, Columns.RCMSOURCE);
        objectMapper.MapColumn(ref _active, Columns.ACTIVE);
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
      return new TableDefinition("rcmfollowupworklist",
        new []
        {
          new ColumnDefinition("rcmworklistnum", DataType.Integer) { Property = "_rcmworklistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("rcmworklistname", DataType.Char, 50) { Property = "_rcmworklistname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("rcmsource", DataType.Char, 50) { Property = "_rcmsource", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("active", DataType.Integer) { Property = "_active", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("rcmdataprovidertype", DataType.Integer) { Property = "_rcmdataprovidertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        },
        new IndexDefinition[0],
        DbSpace.None, typeof(rcmfollowupworklist),
        "dranerel");
    }
  }
}
