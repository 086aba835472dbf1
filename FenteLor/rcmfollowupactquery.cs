using Meldanix.Data;
using FenteLor.Common;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Xml.Serialization;

namespace FenteLor
{
  /// <summary>
  /// Represents a row from the <b>rcmfollowupactquery</b> database table. This table contains information about queries used for RCM follow-up actions.
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Meldanix.VS10.DataLayerBuilder", "12.1.0.7")]
  [Serializable()]
  [Description(@"This table contains information about queries used for RCM follow-up actions.")]
  public sealed partial class rcmfollowupactquery : DataObject
  {
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    
    /// <summary>Definitions of each column in the table (metadata)</summary>
    public static class Columns
    {
      /// <summary>
      /// Primary key number - unique to each row in the rcmfollowupactquery table.
      /// </summary>
      public static readonly IntegerColumn RCMFLWACTQUERYNUM = DatabaseColumn.Create<IntegerColumn>("rcmflwactquerynum", _tableDef);
      /// <summary>
      /// Related to the ""rcmworklistnum"" of the ""rcmfollowupactquery"" table.
      /// </summary>
      public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);
      /// <summary>
      /// Related to the ""rcmfollowupactnum"" of the ""rcmfollowupact"" table.
      /// </summary>
      public static readonly IntegerColumn RCMFOLLOWUPACTNUM = DatabaseColumn.Create<IntegerColumn>("rcmfollowupactnum", _tableDef);
      /// <summary>
      /// Query xml; contains information such as names and types of activities or templates. Used to execute the RCM follow-up action.
      /// </summary>
      public static readonly VarcharColumn ACTIVITYQUERY = DatabaseColumn.Create<VarcharColumn>("activityquery", _tableDef);

      /// <summary>Convenience property for accessing all columns at once</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(RCMFLWACTQUERYNUM, RCMWORKLISTNUM, RCMFOLLOWUPACTNUM, ACTIVITYQUERY);
    }

    /// <summary>Names of each column in the table (metadata)</summary>
    public static class ColumnNames
    {
      public const string RCMFLWACTQUERYNUM = "rcmflwactquerynum";
      public const string RCMWORKLISTNUM = "rcmworklistnum";
      public const string RCMFOLLOWUPACTNUM = "rcmfollowupactnum";
      public const string ACTIVITYQUERY = "activityquery";
    }


    /// <exclude/>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Primary key number - unique to each row in the rcmfollowupactquery table.
    /// Stored in the <b>rcmflwactquerynum</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _rcmflwactquerynum;
    /// <summary>
    /// Primary key number - unique to each row in the rcmfollowupactquery table.
    /// Stored in the <b>rcmflwactquerynum</b> column.
    /// </summary>
    [Description(@"Primary key number - unique to each row in the rcmfollowupactquery table.")]
    public long rcmflwactquerynum
    {
      get
      {
        return _rcmflwactquerynum;
      }
      set
      {
        setFieldIfDifferent(ref _rcmflwactquerynum, value, "rcmflwactquerynum");
      }
    }
    /// <summary>
    /// Related to the ""rcmworklistnum"" of the ""rcmfollowupactquery"" table.
    /// Stored in the <b>rcmworklistnum</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _rcmworklistnum;
    /// <summary>
    /// Related to the ""rcmworklistnum"" of the ""rcmfollowupactquery"" table.
    /// Stored in the <b>rcmworklistnum</b> column.
    /// </summary>
    [Description(@"Related to the ""rcmworklistnum"" of the ""rcmfollowupactquery"" table.")]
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
    /// Query xml; contains information such as names and types of activities or templates. Used to execute the RCM follow-up action.
    /// Stored in the <b>activityquery</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private string _activityquery = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Query xml; contains information such as names and types of activities or templates. Used to execute the RCM follow-up action.
    /// Stored in the <b>activityquery</b> column.
    /// </summary>
    [Description(@"Query xml; contains information such as names and types of activities or templates. Used to execute the RCM follow-up action.")]
    public string activityquery
    {
      get
      {
        return _activityquery;
      }
      set
      {
        setFieldIfDifferent(ref _activityquery, value, "activityquery");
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
          _tableName = typeof(rcmfollowupactquery).Name;
        }
        return _tableName;
      }
    }


    /// <exclude/>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _rcmflwactquerynum, Columns.RCMFLWACTQUERYNUM);
        objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
        objectMapper.MapColumn(ref _rcmfollowupactnum, Columns.RCMFOLLOWUPACTNUM);
        objectMapper.MapColumn(ref _activityquery, Columns.ACTIVITYQUERY);
      });
    }
  
    /// <exclude/>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if (this.rcmflwactquerynum == 0)
      {
        this.rcmflwactquerynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementFollowupActQueryNum);
      }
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
      var columns = new []
        {
          new ColumnDefinition("rcmflwactquerynum", DataType.Integer) { Property = "_rcmflwactquerynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1216 },
          new ColumnDefinition("rcmworklistnum", DataType.Integer) { Property = "_rcmworklistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("rcmfollowupactnum", DataType.Integer) { Property = "_rcmfollowupactnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("activityquery", DataType.Varchar, 64000) { Property = "_activityquery", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        };
      return new TableDefinition("rcmfollowupactquery",
        columns,
        new []{
          new IndexDefinition("rcmfollowupactquery1", new []{ columns[0] }, DbSpace.INDEX_DBS) { IsUnique = true, IsClustered = false }},
        DbSpace.None, typeof(rcmfollowupactquery),
        "dranerel");
    }
  }
}
