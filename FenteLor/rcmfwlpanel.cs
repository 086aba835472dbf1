using Meldanix.Data;
using FenteLor.Common;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Xml.Serialization;

namespace FenteLor
{
  /// <summary>
  /// Represents a row from the <b>rcmfwlpanel</b> database table.
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Meldanix.VS10.DataLayerBuilder", "12.1.0.7")]
  [Serializable()]
  public sealed partial class rcmfwlpanel : DataObject
  {
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    
    /// <summary>Definitions of each column in the table (metadata)</summary>
    public static class Columns
    {
      /// <summary>
      /// Key which is unique to each row in this ""rcmfwlpanel"" table.
      /// </summary>
      public static readonly IntegerColumn RCMFWLPANELNUM = DatabaseColumn.Create<IntegerColumn>("rcmfwlpanelnum", _tableDef);
      /// <summary>
      /// Name of the panel (not unique across the database).
      /// </summary>
      public static readonly CharColumn RCMFWLPANELNAME = DatabaseColumn.Create<CharColumn>("rcmfwlpanelname", _tableDef);
      /// <summary>
      /// Associated data; relates to the ""rcmfollowupworklist"" table.
      /// </summary>
      public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);
      /// <summary>
      /// This column is not currently used.
      /// </summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// Defines how the COM component that implements the panel should be instantiated ("from DLL", "from EXE", or  "from ASP").
      /// </summary>
      public static readonly CharColumn PANELSOURCE = DatabaseColumn.Create<CharColumn>("panelsource", _tableDef);

      /// <summary>Convenience property for accessing all columns at once</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(RCMFWLPANELNUM, RCMFWLPANELNAME, RCMWORKLISTNUM, FLAGS, PANELSOURCE);
    }

    /// <summary>Names of each column in the table (metadata)</summary>
    public static class ColumnNames
    {
      public const string RCMFWLPANELNUM = "rcmfwlpanelnum";
      public const string RCMFWLPANELNAME = "rcmfwlpanelname";
      public const string RCMWORKLISTNUM = "rcmworklistnum";
      public const string FLAGS = "flags";
      public const string PANELSOURCE = "panelsource";
    }


    /// <exclude/>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Key which is unique to each row in this ""rcmfwlpanel"" table.
    /// Stored in the <b>rcmfwlpanelnum</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _rcmfwlpanelnum;
    /// <summary>
    /// Key which is unique to each row in this ""rcmfwlpanel"" table.
    /// Stored in the <b>rcmfwlpanelnum</b> column.
    /// </summary>
    [Description(@"Key which is unique to each row in this ""rcmfwlpanel"" table.")]
    public long rcmfwlpanelnum
    {
      get
      {
        return _rcmfwlpanelnum;
      }
      set
      {
        setFieldIfDifferent(ref _rcmfwlpanelnum, value, "rcmfwlpanelnum");
      }
    }
    /// <summary>
    /// Name of the panel (not unique across the database).
    /// Stored in the <b>rcmfwlpanelname</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private string _rcmfwlpanelname = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Name of the panel (not unique across the database).
    /// Stored in the <b>rcmfwlpanelname</b> column.
    /// </summary>
    [Description(@"Name of the panel (not unique across the database).")]
    public string rcmfwlpanelname
    {
      get
      {
        return _rcmfwlpanelname;
      }
      set
      {
        setFieldIfDifferent(ref _rcmfwlpanelname, value, "rcmfwlpanelname");
      }
    }
    /// <summary>
    /// Associated data; relates to the ""rcmfollowupworklist"" table.
    /// Stored in the <b>rcmworklistnum</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _rcmworklistnum;
    /// <summary>
    /// Associated data; relates to the ""rcmfollowupworklist"" table.
    /// Stored in the <b>rcmworklistnum</b> column.
    /// </summary>
    [Description(@"Associated data; relates to the ""rcmfollowupworklist"" table.")]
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
    /// This column is not currently used.
    /// Stored in the <b>flags</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private long _flags;
    /// <summary>
    /// This column is not currently used.
    /// Stored in the <b>flags</b> column.
    /// </summary>
    [Description(@"This column is not currently used.")]
    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }
    /// <summary>
    /// Defines how the COM component that implements the panel should be instantiated ("from DLL", "from EXE", or  "from ASP").
    /// Stored in the <b>panelsource</b> column.
    /// </summary>
    /// <exclude/>
    [XmlIgnore]
    private string _panelsource = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Defines how the COM component that implements the panel should be instantiated ("from DLL", "from EXE", or  "from ASP").
    /// Stored in the <b>panelsource</b> column.
    /// </summary>
    [Description(@"Defines how the COM component that implements the panel should be instantiated (""from DLL"", ""from EXE"", or  ""from ASP"").")]
    public string panelsource
    {
      get
      {
        return _panelsource;
      }
      set
      {
        setFieldIfDifferent(ref _panelsource, value, "panelsource");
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
          _tableName = typeof(rcmfwlpanel).Name;
        }
        return _tableName;
      }
    }


    /// <exclude/>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _rcmfwlpanelnum, Columns.RCMFWLPANELNUM);
        objectMapper.MapColumn(ref _rcmfwlpanelname, Columns.RCMFWLPANELNAME);
        objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _panelsource, Columns.PANELSOURCE);
      });
    }
  
    /// <exclude/>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if (this.rcmfwlpanelnum == 0)
      {
        this.rcmfwlpanelnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementWorklistPanelNum);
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
          new ColumnDefinition("rcmfwlpanelnum", DataType.Integer) { Property = "_rcmfwlpanelnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1265 },
          new ColumnDefinition("rcmfwlpanelname", DataType.Char, 50) { Property = "_rcmfwlpanelname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("rcmworklistnum", DataType.Integer) { Property = "_rcmworklistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("panelsource", DataType.Char, 50) { Property = "_panelsource", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        };
      return new TableDefinition("rcmfwlpanel",
        columns,
        new []{
          new IndexDefinition("rcmfwlpanel1", new []{ columns[0] }, DbSpace.INDEX_DBS) { IsUnique = true, IsClustered = false }},
        DbSpace.None, typeof(rcmfwlpanel),
        "dranerel");
    }
  }
}
