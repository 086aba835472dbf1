using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// An type used to interact with table DELETEDDOCUMENTS.
  /// </summary>
  [Serializable]
  public sealed class deleteddocuments : DataObject
  {
    /// <summary>
    /// Cached lazily from the class name deleteddocuments.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Gets the name of the table.
    /// </summary>
    public static String TableName
    {
      get
      {
        // A racing first read assigns the same name twice, which leaves the result unchanged.
        if(_tableName == null) { _tableName = typeof(deleteddocuments).Name; }
        return _tableName;
      }
    }

    /// <inheritdoc />
    protected internal override TableDefinition GetTableDefinition()
    {
      // The static definition is shared across all instances.
      return _tableDef;
    }

    /// <summary>
    /// Primary key with MaxNumKey 0 and no key generation. The caller has to set itemnum before
    /// saving a new row.
    /// </summary>
    private long _itemnum;

    /// <summary>
    /// Gets or sets the ItemNum, stored in table column ITEMNUM.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// <para>This column is the primary key for this table.</para>
    /// </remarks>
    public long itemnum
    {
      get { return _itemnum; }
      set { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
    }

    /// <summary>
    /// OIID has no NOT NULL remark and starts as Default.ONBASE_DEFAULT_STRING. Its column allows
    /// up to 250 characters, shorter than the 255 used for the other character columns in this
    /// program.
    /// </summary>
    private string _oiid = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Gets or sets the OIID, stored in table column OIID.
    /// </summary>
    public string oiid
    {
      get { return _oiid; }
      set { setFieldIfDifferent(ref _oiid, value, ColumnNames.OIID); }
    }

    /// <summary>
    /// Starts at Default.ONBASE_DEFAULT_DATETIME, not DateTime.MinValue, until it is set or loaded.
    /// This column is indexed by deleteddocuments2.
    /// </summary>
    private DateTime _datemodified = Default.ONBASE_DEFAULT_DATETIME;

    /// <summary>
    /// Gets or sets the DateModified, stored in table column DATEMODIFIED.
    /// </summary>
    public DateTime datemodified
    {
      get { return _datemodified; }
      set { setFieldIfDifferent(ref _datemodified, value, ColumnNames.DATEMODIFIED); }
    }

    /// <inheritdoc />
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The three fields are mapped in the same order as the column definitions.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        objectMapper.MapColumn(ref _oiid, Columns.OIID);
        objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
      });
      
    }

    /// <inheritdoc />
    public override void SetMaxnumKey(String dataSourceName)
    {
      // do nothing, the deleteddocuments table does not have a column with MaxNumKey set
    }

    /// <inheritdoc />
    public override bool UseNonStandardKeyGeneration
    {
      // No generated key. SetMaxnumKey above deliberately does nothing.
      get { return false; }
    }

    #region Table Definition

    /// <summary>
    /// Index entries pick columns by array position: element 0 is ITEMNUM and element 2 is
    /// DATEMODIFIED. Inserting a column before them would move both indexes to other columns.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] s_columnDefinitions = new ColumnDefinition[]
      {
        // ITEMNUM
        new ColumnDefinition("itemnum", DataType.IntegerDataType)
        {
          Property = "_itemnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // OIID
        new ColumnDefinition("oiid", DataType.CharDataType, 250L)
        {
          Property = "_oiid",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // DATEMODIFIED
        new ColumnDefinition("datemodified", DataType.DateTimeDataType)
        {
          Property = "_datemodified",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        }
        
      };

      // deleteddocuments1 covers the key. deleteddocuments2 covers DATEMODIFIED, so queries can
      // filter deleted documents by date. Both indexes use ClusterDataSpace, matching the table.
      IndexDefinition[] s_indexDefinitions = new IndexDefinition[]
      {
        new IndexDefinition("deleteddocuments1", new[] { s_columnDefinitions[0] }, DbSpace.ClusterDataSpace),
        new IndexDefinition("deleteddocuments2", new[] { s_columnDefinitions[2] }, DbSpace.ClusterDataSpace),
      };

      // The table is stored in ClusterDataSpace, as its indexes are.
      return new TableDefinition("deleteddocuments",
                                                       s_columnDefinitions,
                                                       s_indexDefinitions,
                                                       DbSpace.ClusterDataSpace,
                                                       typeof(deleteddocuments),
                                                       "dranerel");
    }

    /// <summary>
    /// Must be initialized before the Columns class is used. Reading this field from Columns
    /// triggers the initializer.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    #endregion

    /// <summary>
    /// A container for the column definitions of the DELETEDDOCUMENTS table.
    /// </summary>
    public static class Columns
    {
      #region Columns

      /// <summary>
      /// Column for the value that is mapped to the ITEMNUM property.
      /// </summary>
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the OIID property.
      /// </summary>
      public static readonly CharColumn OIID = DatabaseColumn.Create<CharColumn>("oiid", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the DATEMODIFIED property.
      /// </summary>
      public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);

      /// <summary>
      /// A special column that represents all columns.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
      {
        ITEMNUM, OIID, DATEMODIFIED, 
      });

      #endregion
    }

    /// <summary>
    /// Names of the columns in the DELETEDDOCUMENTS table.
    /// </summary>
    public static class ColumnNames
    {
      #region Column Names

      /// <summary>
      /// Name of the value that is mapped to the ITEMNUM property.
      /// </summary>
      public const string ITEMNUM = "itemnum";

      /// <summary>
      /// Name of the value that is mapped to the OIID property.
      /// </summary>
      public const string OIID = "oiid";

      /// <summary>
      /// Name of the value that is mapped to the DATEMODIFIED property.
      /// </summary>
      public const string DATEMODIFIED = "datemodified";

      #endregion
    }
  }
}
