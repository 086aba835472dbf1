using System;
using System.ComponentModel;
using System.Data;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// Provides a DataObject representation of the 'mkpltemplates' table in the database
  /// </summary>
  [Serializable]
  public sealed class mkpltemplates : DataObject
  {
    #region TableName/TableDefinition

    /// <summary>
    /// Gets the base table definition for the mkpltemplates table.
    /// </summary>
    /// <returns>Table definition</returns>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    
    private long _mkpltemplatenum;
    private long _flags;

    /// <summary>
    /// Built once at type load and left out of serialization; the Columns class reads it to create
    /// its column objects.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    
    #endregion

    #region Fields

    /// <summary>
    /// Gets or sets mkpltemplatenum.
    /// </summary>
    /// <remarks>This field is part of the primary key for this table.</remarks>
    public long mkpltemplatenum
    {
      get { return _mkpltemplatenum; }
      set { setFieldIfDifferent(ref _mkpltemplatenum, value, "mkpltemplatenum"); }
    }
    
    private string _mkpltemplatetitle = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    
    /// <summary>
    /// Gets or sets mkpltemplatetitle.
    /// </summary>
    public string mkpltemplatetitle
    {
      get { return _mkpltemplatetitle; }
      set { setFieldIfDifferent(ref _mkpltemplatetitle, value, "mkpltemplatetitle"); }
    }
      
      private string _mkpltemplatesubj = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    
    /// <summary>
    /// Gets or sets mkpltemplatesubj.
    /// </summary>
    public string mkpltemplatesubj
    {
      get { return _mkpltemplatesubj; }
      set { setFieldIfDifferent(ref _mkpltemplatesubj, value, "mkpltemplatesubj"); }
    }
      
      private string _mkplmessagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    
    /// <summary>
    /// Gets or sets mkplmessagetext.
    /// </summary>
    public string mkplmessagetext
    {
      get { return _mkplmessagetext; }
      set { setFieldIfDifferent(ref _mkplmessagetext, value, "mkplmessagetext"); }
    }
      
    /// <summary>
    /// Gets or sets flags.
    /// </summary>
    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }
      

    #endregion

    #region Class Methods
    

    /// <summary>
    /// Create a new mkpltemplates object
    /// </summary>
    public mkpltemplates()
    {

    }

    private static string _tableName;
    /// <summary>
    /// Gets the physical table name in the database represented by this class
    /// </summary>
    public static string TableName
    {
      get
      {
        // The class name is the table name and is cached after the first read.
        if (_tableName == null)
          _tableName = typeof(mkpltemplates).Name;
        return _tableName;
      }
    }

    /// <summary>
    /// Maps the table structure defined in the database to the mkpltemplates class.
    /// </summary>
    /// <param name="builder">DatabaseColumnBuilder to use to create columns</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Fields are bound by reference, so mapped loads bypass setFieldIfDifferent.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _mkpltemplatenum, Columns.MKPLTEMPLATENUM);
        objectMapper.MapColumn(ref _mkpltemplatetitle, Columns.MKPLTEMPLATETITLE);
        objectMapper.MapColumn(ref _mkpltemplatesubj, Columns.MKPLTEMPLATESUBJ);
        objectMapper.MapColumn(ref _mkplmessagetext, Columns.MKPLMESSAGETEXT);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }
    
  /// <summary>
  /// Gets a new max-num key for mkpltemplates
  /// </summary>
  /// <param name="dataSourceName">name of the data source</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // A zero key means the row has not been numbered, so only then is a key drawn from the
      // MarketPlaceTemplateNum counter; a key set by the caller is kept.
      if (mkpltemplatenum == 0)
        {
          mkpltemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MarketPlaceTemplateNum);
        }
    }

    /// <summary>
    /// Gets a value indicating whether object uses non-standard key generation
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      // False keeps this table on the standard path, where SetMaxnumKey supplies new keys.
      get { return false; }
    }
      

    #endregion

    #region TableDefinition Generation

    internal static TableDefinition initTableDef()
    {
      
      // MaxNumKey marks this as the key column drawn from a legacy key counter; the other columns
      // leave it at 0.
      var _mkpltemplatenum = new ColumnDefinition("mkpltemplatenum", DataType.INTEGER)
      {
        Property="_mkpltemplatenum" , 
        IsPrimary = true, 
        IsIdentity = false,
        MaxNumKey = 1182
        };
      // Title and subject are fixed-length CHAR of 255, while the message body is VARCHAR up to
      // 64000.
      var _mkpltemplatetitle = new ColumnDefinition("mkpltemplatetitle", DataType.CHAR, 255)
      {
        Property="_mkpltemplatetitle" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _mkpltemplatesubj = new ColumnDefinition("mkpltemplatesubj", DataType.CHAR, 255)
      {
        Property="_mkpltemplatesubj" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _mkplmessagetext = new ColumnDefinition("mkplmessagetext", DataType.VARCHAR, 64000)
      {
        Property="_mkplmessagetext" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };
      var _flags = new ColumnDefinition("flags", DataType.INTEGER)
      {
        Property="_flags" , 
        IsPrimary = false, 
        IsIdentity = false,
        MaxNumKey = 0
        };

      // The only index is unique on the key, so lookups by title or subject go unindexed.
      var _indexes = new IndexDefinition[]
      {
        new IndexDefinition("mkpltemplates1", new[]{_mkpltemplatenum}, DbSpace.DataTable) {IsUnique = true}
      };

      // Column order here matches the field declarations, the map action and Columns.All; change
      // all four together.
      return new TableDefinition("mkpltemplates", new[]{_mkpltemplatenum, _mkpltemplatetitle, _mkpltemplatesubj, _mkplmessagetext, _flags}, _indexes, DbSpace.DataTable, typeof(mkpltemplates), "dranerel");
    }
    #endregion

    #region Column Constants
    /// <summary>
    /// Contains columns defined in the mkpltemplates table
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn MKPLTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("mkpltemplatenum", mkpltemplates._tableDef);
      public static readonly CharColumn MKPLTEMPLATETITLE = DatabaseColumn.Create<CharColumn>("mkpltemplatetitle", mkpltemplates._tableDef);
      public static readonly CharColumn MKPLTEMPLATESUBJ = DatabaseColumn.Create<CharColumn>("mkpltemplatesubj", mkpltemplates._tableDef);
      public static readonly VarcharColumn MKPLMESSAGETEXT = DatabaseColumn.Create<VarcharColumn>("mkplmessagetext", mkpltemplates._tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", mkpltemplates._tableDef);

    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{MKPLTEMPLATENUM, MKPLTEMPLATETITLE, MKPLTEMPLATESUBJ, MKPLMESSAGETEXT, FLAGS});
    }
      
    public static class ColumnNames
    {
      public const string MKPLTEMPLATENUM = "mkpltemplatenum";
      public const string MKPLTEMPLATETITLE = "mkpltemplatetitle";
      public const string MKPLTEMPLATESUBJ = "mkpltemplatesubj";
      public const string MKPLMESSAGETEXT = "mkplmessagetext";
      public const string FLAGS = "flags";
    }

    #endregion
  }
}
