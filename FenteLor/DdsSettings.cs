using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// An type used to interact with table DDSSETTINGS.
  /// </summary>
  [Serializable]
  public sealed class ddssettings : DataObject
  {
    /// <summary>
    /// Cached on first read, using the class name ddssettings as the table name.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Gets the name of the table.
    /// </summary>
    public static String TableName
    {
      get
      {
        // A concurrent first read may assign twice, with the same type name both times.
        if(_tableName == null) { _tableName = typeof(ddssettings).Name; }
        return _tableName;
      }
    }

    /// <inheritdoc />
    protected internal override TableDefinition GetTableDefinition()
    {
      // One static definition is shared by every ddssettings instance.
      return _tableDef;
    }

    /// <summary>
    /// None of the five columns is marked primary and the index list is empty. Rows of this table
    /// are therefore not addressed through any key defined here.
    /// </summary>
    private long _discoverytimeout;

    /// <summary>
    /// Gets or sets the Discovery Timeout, stored in table column DISCOVERYTIMEOUT.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// </remarks>
    public long discoverytimeout
    {
      get { return _discoverytimeout; }
      set { setFieldIfDifferent(ref _discoverytimeout, value, ColumnNames.DISCOVERYTIMEOUT); }
    }

    private long _discoveryretries;

    /// <summary>
    /// Gets or sets the DiscoveryRetries, stored in table column DISCOVERYRETRIES.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// </remarks>
    public long discoveryretries
    {
      get { return _discoveryretries; }
      set { setFieldIfDifferent(ref _discoveryretries, value, ColumnNames.DISCOVERYRETRIES); }
    }

    private long _discoverymethod;

    /// <summary>
    /// Gets or sets the DiscoveryMethod, stored in table column DISCOVERYMETHOD.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// </remarks>
    public long discoverymethod
    {
      get { return _discoverymethod; }
      set { setFieldIfDifferent(ref _discoverymethod, value, ColumnNames.DISCOVERYMETHOD); }
    }

    /// <summary>
    /// Like the other integer settings, this field is a long and starts at 0 unless set or loaded.
    /// </summary>
    private long _nonpersistentconn;

    /// <summary>
    /// Gets or sets the NonPersistentConn, stored in table column NONPERSISTENTCONN.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// </remarks>
    public long nonpersistentconn
    {
      get { return _nonpersistentconn; }
      set { setFieldIfDifferent(ref _nonpersistentconn, value, ColumnNames.NONPERSISTENTCONN); }
    }

    /// <summary>
    /// This is the only column here without the NOT NULL remark. It starts from
    /// Default.ONBASE_DEFAULT_STRING rather than null until set or loaded. The column holds at most
    /// 255 characters, per its definition below.
    /// </summary>
    private string _encryptkeydata = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Gets or sets the IS_V2_KEY, stored in table column ENCRYPTKEYDATA.
    /// </summary>
    public string encryptkeydata
    {
      get { return _encryptkeydata; }
      set { setFieldIfDifferent(ref _encryptkeydata, value, ColumnNames.ENCRYPTKEYDATA); }
    }

    /// <inheritdoc />
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The map lists all five fields. Any column added to initTableDef also needs a line here, or
      // its value is never read into or written from the object.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _discoverytimeout, Columns.DISCOVERYTIMEOUT);
        objectMapper.MapColumn(ref _discoveryretries, Columns.DISCOVERYRETRIES);
        objectMapper.MapColumn(ref _discoverymethod, Columns.DISCOVERYMETHOD);
        objectMapper.MapColumn(ref _nonpersistentconn, Columns.NONPERSISTENTCONN);
        objectMapper.MapColumn(ref _encryptkeydata, Columns.ENCRYPTKEYDATA);
      });
      
    }

    /// <inheritdoc />
    public override void SetMaxnumKey(String dataSourceName)
    {
      // do nothing, the ddssettings table does not have a column with MaxNumKey set
    }

    /// <inheritdoc />
    public override bool UseNonStandardKeyGeneration
    {
      // With no MaxNumKey column and no non-standard generation, nothing in this class assigns any
      // value on insert.
      get { return false; }
    }

    #region Table Definition

    /// <summary>
    /// Defines five columns in a fixed order, which Columns.All follows. The index array is left
    /// empty.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] s_columnDefinitions = new ColumnDefinition[]
      {
        // DISCOVERYTIMEOUT
        new ColumnDefinition("discoverytimeout", DataType.IntegerDataType)
        {
          // The Property strings must equal the private field names. They are matched by text, not
          // by the compiler.
          Property = "_discoverytimeout",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // DISCOVERYRETRIES
        new ColumnDefinition("discoveryretries", DataType.IntegerDataType)
        {
          Property = "_discoveryretries",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // DISCOVERYMETHOD
        new ColumnDefinition("discoverymethod", DataType.IntegerDataType)
        {
          Property = "_discoverymethod",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // NONPERSISTENTCONN
        new ColumnDefinition("nonpersistentconn", DataType.IntegerDataType)
        {
          Property = "_nonpersistentconn",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // ENCRYPTKEYDATA
        new ColumnDefinition("encryptkeydata", DataType.CharDataType, 255L)
        {
          Property = "_encryptkeydata",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        }
        
      };

      // No indexes are defined, so lookups on this table use no index created from this
      // definition.
      IndexDefinition[] s_indexDefinitions = new IndexDefinition[]
      {
      };

      // The table is placed in DataSpace. The last argument is passed through as given.
      return new TableDefinition("ddssettings",
                                                       s_columnDefinitions,
                                                       s_indexDefinitions,
                                                       DbSpace.DataSpace,
                                                       typeof(ddssettings),
                                                       "dranerel");
    }

    /// <summary>
    /// Declared after the Table Definition members but before the nested Columns class, which
    /// depends on it being set.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    #endregion

    /// <summary>
    /// A container for the column definitions of the DDSSETTINGS table.
    /// </summary>
    public static class Columns
    {
      #region Columns

      /// <summary>
      /// Column for the value that is mapped to the DISCOVERYTIMEOUT property.
      /// </summary>
      public static readonly IntegerColumn DISCOVERYTIMEOUT = DatabaseColumn.Create<IntegerColumn>("discoverytimeout", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the DISCOVERYRETRIES property.
      /// </summary>
      public static readonly IntegerColumn DISCOVERYRETRIES = DatabaseColumn.Create<IntegerColumn>("discoveryretries", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the DISCOVERYMETHOD property.
      /// </summary>
      public static readonly IntegerColumn DISCOVERYMETHOD = DatabaseColumn.Create<IntegerColumn>("discoverymethod", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the NONPERSISTENTCONN property.
      /// </summary>
      public static readonly IntegerColumn NONPERSISTENTCONN = DatabaseColumn.Create<IntegerColumn>("nonpersistentconn", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the ENCRYPTKEYDATA property.
      /// </summary>
      public static readonly CharColumn ENCRYPTKEYDATA = DatabaseColumn.Create<CharColumn>("encryptkeydata", _tableDef);

      /// <summary>
      /// A special column that represents all columns.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
      {
        DISCOVERYTIMEOUT, DISCOVERYRETRIES, DISCOVERYMETHOD, NONPERSISTENTCONN, ENCRYPTKEYDATA, 
      });

      #endregion
    }

    /// <summary>
    /// Names of the columns in the DDSSETTINGS table.
    /// </summary>
    public static class ColumnNames
    {
      #region Column Names

      /// <summary>
      /// Name of the value that is mapped to the DISCOVERYTIMEOUT property.
      /// </summary>
      public const string DISCOVERYTIMEOUT = "discoverytimeout";

      /// <summary>
      /// Name of the value that is mapped to the DISCOVERYRETRIES property.
      /// </summary>
      public const string DISCOVERYRETRIES = "discoveryretries";

      /// <summary>
      /// Name of the value that is mapped to the DISCOVERYMETHOD property.
      /// </summary>
      public const string DISCOVERYMETHOD = "discoverymethod";

      /// <summary>
      /// Name of the value that is mapped to the NONPERSISTENTCONN property.
      /// </summary>
      public const string NONPERSISTENTCONN = "nonpersistentconn";

      /// <summary>
      /// Name of the value that is mapped to the ENCRYPTKEYDATA property.
      /// </summary>
      public const string ENCRYPTKEYDATA = "encryptkeydata";

      #endregion
    }
  }
}
