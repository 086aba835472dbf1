using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// An type used to interact with table DELETEDFILE.
  /// </summary>
  [Serializable]
  public sealed class deletedfile : DataObject
  {
    /// <summary>
    /// Cached from the class name deletedfile on the first read.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Gets the name of the table.
    /// </summary>
    public static String TableName
    {
      get
      {
        // Concurrent first reads may both write the field, each with the same name.
        if(_tableName == null) { _tableName = typeof(deletedfile).Name; }
        return _tableName;
      }
    }

    /// <inheritdoc />
    protected internal override TableDefinition GetTableDefinition()
    {
      // All deletedfile instances share this one definition.
      return _tableDef;
    }

    /// <summary>
    /// The only column in these tables with key generation. When the value is still 0, SetMaxnumKey
    /// fills it from the legacy key DeletedFileNum.
    /// </summary>
    private long _deletedfilenum;

    /// <summary>
    /// Gets or sets the DELETEDFILENUM, stored in table column DELETEDFILENUM.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// <para>This column is the primary key for this table.</para>
    /// <para>This column uses the LEGACYKEYS value of DELETEDFILENUM for key generation.</para>
    /// </remarks>
    public long deletedfilenum
    {
      get { return _deletedfilenum; }
      set { setFieldIfDifferent(ref _deletedfilenum, value, ColumnNames.DELETEDFILENUM); }
    }

    /// <summary>
    /// DISKGROUPNUM, LOGICALPLATTERNUM, PHYSICALPLATTERNUM and USERNUM are plain longs. Nothing
    /// here assigns them, and they stay 0 unless set or loaded.
    /// </summary>
    private long _diskgroupnum;

    /// <summary>
    /// Gets or sets the DISKGROUPNUM, stored in table column DISKGROUPNUM.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// </remarks>
    public long diskgroupnum
    {
      get { return _diskgroupnum; }
      set { setFieldIfDifferent(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM); }
    }

    private long _logicalplatternum;

    /// <summary>
    /// Gets or sets the LOGICALPLATTERNUM, stored in table column LOGICALPLATTERNUM.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// </remarks>
    public long logicalplatternum
    {
      get { return _logicalplatternum; }
      set { setFieldIfDifferent(ref _logicalplatternum, value, ColumnNames.LOGICALPLATTERNUM); }
    }

    private long _physicalplatternum;

    /// <summary>
    /// Gets or sets the PHYSICALPLATTERNUM, stored in table column PHYSICALPLATTERNUM.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// </remarks>
    public long physicalplatternum
    {
      get { return _physicalplatternum; }
      set { setFieldIfDifferent(ref _physicalplatternum, value, ColumnNames.PHYSICALPLATTERNUM); }
    }

    private long _usernum;

    /// <summary>
    /// Gets or sets the USERNUM, stored in table column USERNUM.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// </remarks>
    public long usernum
    {
      get { return _usernum; }
      set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
    }

    /// <summary>
    /// Starts at Default.ONBASE_DEFAULT_DATETIME and has no NOT NULL remark. Nothing in this class
    /// stamps the deletion time, so the caller sets it.
    /// </summary>
    private DateTime _datedeleted = Default.ONBASE_DEFAULT_DATETIME;

    /// <summary>
    /// Gets or sets the DATEDELETED, stored in table column DATEDELETED.
    /// </summary>
    public DateTime datedeleted
    {
      get { return _datedeleted; }
      set { setFieldIfDifferent(ref _datedeleted, value, ColumnNames.DATEDELETED); }
    }

    /// <summary>
    /// Starts as Default.ONBASE_DEFAULT_STRING. The column holds up to 255 characters, so longer
    /// paths do not fit the declared size.
    /// </summary>
    private string _fullfilepath = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Gets or sets the FULLFILEPATH, stored in table column FULLFILEPATH.
    /// </summary>
    public string fullfilepath
    {
      get { return _fullfilepath; }
      set { setFieldIfDifferent(ref _fullfilepath, value, ColumnNames.FULLFILEPATH); }
    }

    /// <inheritdoc />
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Seven fields are mapped in definition order. A field missing here is not loaded or saved
      // even if it has a ColumnDefinition.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _deletedfilenum, Columns.DELETEDFILENUM);
        objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
        objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
        objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _datedeleted, Columns.DATEDELETED);
        objectMapper.MapColumn(ref _fullfilepath, Columns.FULLFILEPATH);
      });
      
    }

    /// <inheritdoc />
    public override void SetMaxnumKey(String dataSourceName)
    {
      // Zero means no key has been assigned yet. A key set by the caller, or loaded from an
      // existing row, is kept. Calling this method again after a key is assigned therefore has no
      // effect.
      if(deletedfilenum == 0)
      {
        // Draws the next value for this data source from the legacy key DeletedFileNum. For
        // example, if deletedfilenum is 0 and the generator returns 57, the row gets key 57.
        // This goes through the property setter rather than the field, so the change is recorded
        // the same way as any other assignment.
        deletedfilenum = KeyGenerator.GenerateLegacyKey(dataSourceName,
                                                                     LegacyKeys.DeletedFileNum);
      }
    }

    /// <inheritdoc />
    public override bool UseNonStandardKeyGeneration
    {
      // False even though a key is generated. Generation happens through SetMaxnumKey and the
      // legacy key, not through a non-standard scheme.
      get { return false; }
    }

    #region Table Definition

    /// <summary>
    /// Element 0 is the key column, and the index below refers to it by that position.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] s_columnDefinitions = new ColumnDefinition[]
      {
        // DELETEDFILENUM
        new ColumnDefinition("deletedfilenum", DataType.IntegerDataType)
        {
          // This is the only column in these classes with a nonzero MaxNumKey. It pairs with the
          // non-empty SetMaxnumKey override, so if one of the two is changed, the other must be
          // changed to match.
          Property = "_deletedfilenum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 322,
        },
        
        // DISKGROUPNUM
        new ColumnDefinition("diskgroupnum", DataType.IntegerDataType)
        {
          Property = "_diskgroupnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // LOGICALPLATTERNUM
        new ColumnDefinition("logicalplatternum", DataType.IntegerDataType)
        {
          Property = "_logicalplatternum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // PHYSICALPLATTERNUM
        new ColumnDefinition("physicalplatternum", DataType.IntegerDataType)
        {
          Property = "_physicalplatternum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // USERNUM
        new ColumnDefinition("usernum", DataType.IntegerDataType)
        {
          Property = "_usernum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // DATEDELETED
        new ColumnDefinition("datedeleted", DataType.DateTimeDataType)
        {
          Property = "_datedeleted",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // FULLFILEPATH
        new ColumnDefinition("fullfilepath", DataType.CharDataType, 255L)
        {
          Property = "_fullfilepath",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        }
        
      };

      // deletedfile1 covers DELETEDFILENUM only. Lookups by path, user or date have no index
      // defined here.
      IndexDefinition[] s_indexDefinitions = new IndexDefinition[]
      {
        new IndexDefinition("deletedfile1", new[] { s_columnDefinitions[0] }, DbSpace.ClusterDataSpace),
      };

      // The table is stored in ClusterDataSpace, like its index and like deleteddocuments.
      return new TableDefinition("deletedfile",
                                                       s_columnDefinitions,
                                                       s_indexDefinitions,
                                                       DbSpace.ClusterDataSpace,
                                                       typeof(deletedfile),
                                                       "dranerel");
    }

    /// <summary>
    /// Columns reads this field, and the first read runs initTableDef through the static
    /// initializer.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    #endregion

    /// <summary>
    /// A container for the column definitions of the DELETEDFILE table.
    /// </summary>
    public static class Columns
    {
      #region Columns

      /// <summary>
      /// Column for the value that is mapped to the DELETEDFILENUM property.
      /// </summary>
      public static readonly IntegerColumn DELETEDFILENUM = DatabaseColumn.Create<IntegerColumn>("deletedfilenum", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the DISKGROUPNUM property.
      /// </summary>
      public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the LOGICALPLATTERNUM property.
      /// </summary>
      public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the PHYSICALPLATTERNUM property.
      /// </summary>
      public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the USERNUM property.
      /// </summary>
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the DATEDELETED property.
      /// </summary>
      public static readonly DateTimeColumn DATEDELETED = DatabaseColumn.Create<DateTimeColumn>("datedeleted", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the FULLFILEPATH property.
      /// </summary>
      public static readonly CharColumn FULLFILEPATH = DatabaseColumn.Create<CharColumn>("fullfilepath", _tableDef);

      /// <summary>
      /// A special column that represents all columns.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
      {
        DELETEDFILENUM, DISKGROUPNUM, LOGICALPLATTERNUM, PHYSICALPLATTERNUM, USERNUM, DATEDELETED, FULLFILEPATH, 
      });

      #endregion
    }

    /// <summary>
    /// Names of the columns in the DELETEDFILE table.
    /// </summary>
    public static class ColumnNames
    {
      #region Column Names

      /// <summary>
      /// Name of the value that is mapped to the DELETEDFILENUM property.
      /// </summary>
      public const string DELETEDFILENUM = "deletedfilenum";

      /// <summary>
      /// Name of the value that is mapped to the DISKGROUPNUM property.
      /// </summary>
      public const string DISKGROUPNUM = "diskgroupnum";

      /// <summary>
      /// Name of the value that is mapped to the LOGICALPLATTERNUM property.
      /// </summary>
      public const string LOGICALPLATTERNUM = "logicalplatternum";

      /// <summary>
      /// Name of the value that is mapped to the PHYSICALPLATTERNUM property.
      /// </summary>
      public const string PHYSICALPLATTERNUM = "physicalplatternum";

      /// <summary>
      /// Name of the value that is mapped to the USERNUM property.
      /// </summary>
      public const string USERNUM = "usernum";

      /// <summary>
      /// Name of the value that is mapped to the DATEDELETED property.
      /// </summary>
      public const string DATEDELETED = "datedeleted";

      /// <summary>
      /// Name of the value that is mapped to the FULLFILEPATH property.
      /// </summary>
      public const string FULLFILEPATH = "fullfilepath";

      #endregion
    }
  }
}
