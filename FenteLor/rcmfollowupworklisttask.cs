using Meldanix.Data;
using FenteLor.Common;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Xml.Serialization;

namespace FenteLor
{
  /// <summary>
  /// Represents a row from the <b>rcmfollowupworklisttask</b> database table. This table contains information about the task required for worklist execution.
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Meldanix.VS10.DataLayerBuilder", "12.1.0.7")]
  [Serializable()]
  [Description(@"This table contains information about the task required for worklist execution.")]
  public sealed partial class rcmfollowupworklisttask : DataObject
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
      /// xml config data.
      /// </summary>
      public static readonly VarcharColumn CONFIGXML = DatabaseColumn.Create<VarcharColumn>("configxml", _tableDef);

      /// <summary>Convenience property for accessing all columns at once</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(SCHEDTASKNUM, CONFIGXML);
    }

    /// <summary>Names of each column in the table (metadata)</summary>
    public static class ColumnNames
    {
      public const string SCHEDTASKNUM = "schedtasknum";
      public const string CONFIGXML = "configxml";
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
    /// xml config data.
    /// Stored in the <b>configxml</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private string _configxml = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// xml config data.
    /// Stored in the <b>configxml</b> column.
    /// </summary>
    [Description(@"xml config data.")]
    public string configxml
    {
      get
      {
        return _configxml;
      }
      set
      {
        setFieldIfDifferent(ref _configxml, value, "configxml");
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
          _tableName = typeof(rcmfollowupworklisttask).Name;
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
        objectMapper.MapColumn(ref _configxml, Columns.CONFIGXML);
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
      return new TableDefinition("rcmfollowupworklisttask",
        new []
        {
          new ColumnDefinition("schedtasknum", DataType.Integer) { Property = "_schedtasknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("configxml", DataType.Varchar, 64000) { Property = "_configxml", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        },
        new IndexDefinition[0],
        DbSpace.None, typeof(rcmfollowupworklisttask),
        "dranerel");
    }
  }
}
