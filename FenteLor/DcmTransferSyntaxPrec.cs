using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// An type used to interact with table DCMTRANSFERSYNTAXPREC.
  /// </summary>
  [Serializable]
  public sealed class dcmtransfersyntaxprec : DataObject
  {
    /// <summary>
    /// Cached on first read of TableName. The value is the class name itself, so renaming the class
    /// changes it. It need not match the name passed to TableDefinition, although both are
    /// currently the same lowercase text.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Gets the name of the table.
    /// </summary>
    public static String TableName
    {
      get
      {
        // Two threads reading at once may both assign here. Both write the same type name, so the
        // cached value comes out the same either way.
        if(_tableName == null) { _tableName = typeof(dcmtransfersyntaxprec).Name; }
        return _tableName;
      }
    }

    /// <inheritdoc />
    protected internal override TableDefinition GetTableDefinition()
    {
      // Every instance returns the one shared static definition. Changes to the column or index
      // arrays therefore affect all rows of this type.
      return _tableDef;
    }

    /// <summary>
    /// Primary key of the table. It is not an identity column and has no MaxNumKey, so the caller
    /// must supply the value before insert.
    /// </summary>
    private long _prescontextnum;

    /// <summary>
    /// Gets or sets the Pres Context Num, stored in table column PRESCONTEXTNUM.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// <para>This column is the primary key for this table.</para>
    /// </remarks>
    public long prescontextnum
    {
      get { return _prescontextnum; }
      set { setFieldIfDifferent(ref _prescontextnum, value, ColumnNames.PRESCONTEXTNUM); }
    }

    private long _transfersyntaxnum;

    /// <summary>
    /// Gets or sets the Transfer Syntax Num, stored in table column TRANSFERSYNTAXNUM.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// </remarks>
    public long transfersyntaxnum
    {
      get { return _transfersyntaxnum; }
      set { setFieldIfDifferent(ref _transfersyntaxnum, value, ColumnNames.TRANSFERSYNTAXNUM); }
    }

    private long _dcmprecedence;

    /// <summary>
    /// Gets or sets the DCM Precedence, stored in table column DCMPRECEDENCE.
    /// </summary>
    /// <remarks>
    /// <para>This value cannot be NULL in teh database.</para>
    /// </remarks>
    public long dcmprecedence
    {
      get { return _dcmprecedence; }
      set { setFieldIfDifferent(ref _dcmprecedence, value, ColumnNames.DCMPRECEDENCE); }
    }

    /// <inheritdoc />
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each MapColumn call ties a backing field to the Columns entry of the same name. A new
      // column needs a field, a property, a line here, a ColumnDefinition, a Columns entry and a
      // ColumnNames constant, all kept in step.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _prescontextnum, Columns.PRESCONTEXTNUM);
        objectMapper.MapColumn(ref _transfersyntaxnum, Columns.TRANSFERSYNTAXNUM);
        objectMapper.MapColumn(ref _dcmprecedence, Columns.DCMPRECEDENCE);
      });
      
    }

    /// <inheritdoc />
    public override void SetMaxnumKey(String dataSourceName)
    {
      // do nothing, the dcmtransfersyntaxprec table does not have a column with MaxNumKey set
    }

    /// <inheritdoc />
    public override bool UseNonStandardKeyGeneration
    {
      // False here, and SetMaxnumKey does nothing, so this table relies on no key generation of
      // any kind.
      get { return false; }
    }

    #region Table Definition

    /// <summary>
    /// Builds the definition once, for the static _tableDef initializer. The index array refers to
    /// columns by position, so reordering s_columnDefinitions changes which column an index covers.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] s_columnDefinitions = new ColumnDefinition[]
      {
        // PRESCONTEXTNUM
        new ColumnDefinition("prescontextnum", DataType.IntegerDataType)
        {
          // Property must match the backing field's name exactly. It is given as a string, so a
          // rename of the field is not caught at compile time.
          Property = "_prescontextnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // TRANSFERSYNTAXNUM
        new ColumnDefinition("transfersyntaxnum", DataType.IntegerDataType)
        {
          Property = "_transfersyntaxnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        
        // DCMPRECEDENCE
        new ColumnDefinition("dcmprecedence", DataType.IntegerDataType)
        {
          Property = "_dcmprecedence",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        }
        
      };

      // Index dcmtransfersyntaxprec1 covers element 0, which is PRESCONTEXTNUM, the primary key
      // column.
      IndexDefinition[] s_indexDefinitions = new IndexDefinition[]
      {
        new IndexDefinition("dcmtransfersyntaxprec1", new[] { s_columnDefinitions[0] }, DbSpace.DataSpace),
      };

      // The table lives in DataSpace, unlike the deleted-document tables, which use
      // ClusterDataSpace.
      return new TableDefinition("dcmtransfersyntaxprec",
                                                       s_columnDefinitions,
                                                       s_indexDefinitions,
                                                       DbSpace.DataSpace,
                                                       typeof(dcmtransfersyntaxprec),
                                                       "dranerel");
    }

    /// <summary>
    /// Columns below reads _tableDef. Reading this outer static field first runs this class's
    /// static initializer, so the definition already exists when the column objects are created.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    #endregion

    /// <summary>
    /// A container for the column definitions of the DCMTRANSFERSYNTAXPREC table.
    /// </summary>
    public static class Columns
    {
      #region Columns

      /// <summary>
      /// Column for the value that is mapped to the PRESCONTEXTNUM property.
      /// </summary>
      public static readonly IntegerColumn PRESCONTEXTNUM = DatabaseColumn.Create<IntegerColumn>("prescontextnum", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the TRANSFERSYNTAXNUM property.
      /// </summary>
      public static readonly IntegerColumn TRANSFERSYNTAXNUM = DatabaseColumn.Create<IntegerColumn>("transfersyntaxnum", _tableDef);

      /// <summary>
      /// Column for the value that is mapped to the DCMPRECEDENCE property.
      /// </summary>
      public static readonly IntegerColumn DCMPRECEDENCE = DatabaseColumn.Create<IntegerColumn>("dcmprecedence", _tableDef);

      /// <summary>
      /// A special column that represents all columns.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
      {
        PRESCONTEXTNUM, TRANSFERSYNTAXNUM, DCMPRECEDENCE, 
      });

      #endregion
    }

    /// <summary>
    /// Names of the columns in the DCMTRANSFERSYNTAXPREC table.
    /// </summary>
    public static class ColumnNames
    {
      #region Column Names

      /// <summary>
      /// Name of the value that is mapped to the PRESCONTEXTNUM property.
      /// </summary>
      public const string PRESCONTEXTNUM = "prescontextnum";

      /// <summary>
      /// Name of the value that is mapped to the TRANSFERSYNTAXNUM property.
      /// </summary>
      public const string TRANSFERSYNTAXNUM = "transfersyntaxnum";

      /// <summary>
      /// Name of the value that is mapped to the DCMPRECEDENCE property.
      /// </summary>
      public const string DCMPRECEDENCE = "dcmprecedence";

      #endregion
    }
  }
}
