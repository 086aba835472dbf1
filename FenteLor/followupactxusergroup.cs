using System;
using Meldanix.Data;



namespace FenteLor
{
  /// <summary>
  /// A cross-reference that grants a user group access to a follow-up action. Each row links one
  /// group to one action.
  /// </summary>
  [Serializable]
  public sealed class followupactxusergroup : DataObject
  {
    /// <summary>
    /// Returns the order-significant <see cref="TableDefinition"/> for this type.
    /// </summary>
    /// <remarks>Do not modify the returned instance.</remarks>
    protected internal override TableDefinition GetTableDefinition()
    {
      // This is the shared static instance, so any change made to it is seen by every
      // followupactxusergroup object.
      return _tableDef;
    }

    #region Column Properties
    /// <summary>
    /// Neither column is a primary key and the table has no index. The schema does not stop the
    /// same group and action pair from being stored twice.
    /// </summary>
    private long _usergroupnum;
    /// <summary>
    /// usergroup  xref  unconfigurableinteger
    /// </summary>
    public long usergroupnum
    {
      get { return _usergroupnum; }
      set { base.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
    }

    private long _rcmfollowupactnum;
    /// <summary>
    /// followup actions favorites  xref
    /// </summary>
    public long rcmfollowupactnum
    {
      get { return _rcmfollowupactnum; }
      set { base.setFieldIfDifferent(ref _rcmfollowupactnum, value, "rcmfollowupactnum"); }
    }
    #endregion

    #region Table/Column Definitions
    /// <summary>
    /// Public, type-safe column reference static class.  Do not rename without clearing all projects.
    /// </summary>
    public static class Columns
    {
      #region Column Creation
      /// <summary>
      /// These fields read _tableDef, so each name passed to Create must equal a column name given
      /// in initTableDef.
      /// </summary>
      public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
      public static readonly IntegerColumn RCMFOLLOWUPACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMFOLLOWUPACTNUM, _tableDef);

      /// <summary>Sentinel column type representing all columns.</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        new DatabaseColumn[] { USERGROUPNUM, RCMFOLLOWUPACTNUM });
      #endregion
    }

    /// <summary>
    /// All ColumnNames. Used for type safety with Columns.
    /// </summary>
    public static class ColumnNames
    {
      #region Names
      public const string USERGROUPNUM = "usergroupnum";
      public const string RCMFOLLOWUPACTNUM = "rcmfollowupactnum";
      #endregion
    }
    #endregion

    #region Table Definition
    /// <summary>
    /// Returns the <see cref="TableDefinition"/> instance for this class.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    #endregion

    #region Static Methods

    private static string _tableName;
    /// <summary>
    /// Returns the OnBase table name for this class.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // The lazily cached name is the class name, which equals the table name in initTableDef.
          // Renaming the class would break that match.
          _tableName = typeof(followupactxusergroup).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Maps database columns to properties; called from the base constructor.
    /// </summary>
    /// <param name="builder">The builder.</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Both fields are bound to their columns by reference. A field added to the class but left
      // out here is never loaded or saved.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
          objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
          objectMapper.MapColumn(ref _rcmfollowupactnum, Columns.RCMFOLLOWUPACTNUM);
        });
    }
    


    /// <summary>
    /// Sets the MAXNUM keys for all MAXNUM primary keys or MAXNUM foreign
    /// keys in the data object.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      
    }
    #endregion

    #region NonStandard Keys
    /// <summary>
    /// DataObject using non-standard key generation (e.g., mclw, kbitem, one, avanticlabel)?
    /// </summary>
    public override bool UseNonStandardKeyGeneration { get { return false; } }
    #endregion

    #region DDL
    /// <summary>
    /// Initializes table definition for DDL generation.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // Create applicable column definitions
      ColumnDefinition usergroupnumCol = new ColumnDefinition("usergroupnum", DataType.Integer);
      usergroupnumCol.Property = "_usergroupnum";
      // This is not a primary key; the table has none.
      usergroupnumCol.IsPrimary = false;
      usergroupnumCol.IsIdentity = false;
      usergroupnumCol.MaxNumKey = 0;

      ColumnDefinition rcmfollowupactnumCol = new ColumnDefinition("rcmfollowupactnum", DataType.Integer);
      rcmfollowupactnumCol.Property = "_rcmfollowupactnum";
      rcmfollowupactnumCol.IsPrimary = false;
      rcmfollowupactnumCol.IsIdentity = false;
      rcmfollowupactnumCol.MaxNumKey = 0;

      // The empty index array means lookups by group or by action scan the whole table.
      return new TableDefinition(
        "followupactxusergroup",
        new ColumnDefinition[] { usergroupnumCol, rcmfollowupactnumCol },
        new IndexDefinition[0],
        DbSpace.Small /* appUsage 8 */,
        typeof(followupactxusergroup /* table type */),
        "dranerel" /* dbOwner */);
    }
    #endregion
  }
} // FenteLor
