using System;
using Meldanix.Data;



namespace FenteLor
{
  /// <summary>
  /// Keyed by device and configuration together, so each device holds at most one row per
  /// configuration item.
  /// </summary>
  [Serializable]
  public sealed class mbufconfig : DataObject
  {
    /// <summary>
    /// Returns the order-significant <see cref="TableDefinition"/> for this type.
    /// </summary>
    /// <remarks>Do not modify the returned instance.</remarks>
    protected internal override TableDefinition GetTableDefinition()
    {
      // This is the shared static instance, so any change made to it is seen by every mbufconfig
      // object.
      return _tableDef;
    }

    #region Column Properties
    private long _mobiledevicenum;
    /// <summary>
    /// ufmobiledeviceMaster
    /// </summary>
    public long mobiledevicenum
    {
      get { return _mobiledevicenum; }
      // The name passed here must match ColumnNames.MOBILEDEVICENUM, or the change is reported
      // under the wrong column.
      set { base.setFieldIfDifferent(ref _mobiledevicenum, value, "mobiledevicenum"); }
    }

    private long _ufconfignum;
    /// <summary>
    /// ufuserConfiguration
    /// </summary>
    public long ufconfignum
    {
      get { return _ufconfignum; }
      set { base.setFieldIfDifferent(ref _ufconfignum, value, "ufconfignum"); }
    }

    /// <summary>
    /// This is a plain integer column. Nothing in this class limits which values it may take.
    /// </summary>
    private long _ufconfigtype;
    /// <summary>
    /// stores the type of data synced
    /// </summary>
    public long ufconfigtype
    {
      get { return _ufconfigtype; }
      set { base.setFieldIfDifferent(ref _ufconfigtype, value, "ufconfigtype"); }
    }

    /// <summary>
    /// The sync time is stored as a plain integer column, not as a DateTime column. Readers and
    /// writers must agree on its unit.
    /// </summary>
    private long _lastsynctimestamp;
    /// <summary>
    /// when this config was last synced
    /// </summary>
    public long lastsynctimestamp
    {
      get { return _lastsynctimestamp; }
      set { base.setFieldIfDifferent(ref _lastsynctimestamp, value, "lastsynctimestamp"); }
    }

    /// <summary>
    /// The flags are stored as one integer. No bits are defined or checked in this class.
    /// </summary>
    private long _flags;
    /// <summary>
    /// general flag fields
    /// </summary>
    public long flags
    {
      get { return _flags; }
      set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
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
      public static readonly IntegerColumn MOBILEDEVICENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MOBILEDEVICENUM, _tableDef);
      public static readonly IntegerColumn UFCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UFCONFIGNUM, _tableDef);
      public static readonly IntegerColumn UFCONFIGTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UFCONFIGTYPE, _tableDef);
      public static readonly IntegerColumn LASTSYNCTIMESTAMP = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LASTSYNCTIMESTAMP, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

      /// <summary>Sentinel column type representing all columns.</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        new DatabaseColumn[] { MOBILEDEVICENUM, UFCONFIGNUM, UFCONFIGTYPE, LASTSYNCTIMESTAMP, FLAGS });
      #endregion
    }

    /// <summary>
    /// All ColumnNames. Used for type safety with Columns.
    /// </summary>
    public static class ColumnNames
    {
      #region Names
      public const string MOBILEDEVICENUM = "mobiledevicenum";
      public const string UFCONFIGNUM = "ufconfignum";
      public const string UFCONFIGTYPE = "ufconfigtype";
      public const string LASTSYNCTIMESTAMP = "lastsynctimestamp";
      public const string FLAGS = "flags";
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
          _tableName = typeof(mbufconfig).Name;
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
      // Each field is bound to its column by reference. A field added to the class but left out
      // here is never loaded or saved.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
          objectMapper.MapColumn(ref _mobiledevicenum, Columns.MOBILEDEVICENUM);
          objectMapper.MapColumn(ref _ufconfignum, Columns.UFCONFIGNUM);
          objectMapper.MapColumn(ref _ufconfigtype, Columns.UFCONFIGTYPE);
          objectMapper.MapColumn(ref _lastsynctimestamp, Columns.LASTSYNCTIMESTAMP);
          objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
      ColumnDefinition mobiledevicenumCol = new ColumnDefinition("mobiledevicenum", DataType.Integer);
      mobiledevicenumCol.Property = "_mobiledevicenum";
      // This column and ufconfignum together form the primary key. Neither one is unique on its
      // own.
      mobiledevicenumCol.IsPrimary = true;
      mobiledevicenumCol.IsIdentity = false;
      // A MaxNumKey of 0 means no key value is generated for this column.
      mobiledevicenumCol.MaxNumKey = 0;

      ColumnDefinition ufconfignumCol = new ColumnDefinition("ufconfignum", DataType.Integer);
      ufconfignumCol.Property = "_ufconfignum";
      ufconfignumCol.IsPrimary = true;
      ufconfignumCol.IsIdentity = false;
      ufconfignumCol.MaxNumKey = 0;

      ColumnDefinition ufconfigtypeCol = new ColumnDefinition("ufconfigtype", DataType.Integer);
      ufconfigtypeCol.Property = "_ufconfigtype";
      ufconfigtypeCol.IsPrimary = false;
      ufconfigtypeCol.IsIdentity = false;
      ufconfigtypeCol.MaxNumKey = 0;

      ColumnDefinition lastsynctimestampCol = new ColumnDefinition("lastsynctimestamp", DataType.Integer);
      lastsynctimestampCol.Property = "_lastsynctimestamp";
      lastsynctimestampCol.IsPrimary = false;
      lastsynctimestampCol.IsIdentity = false;
      lastsynctimestampCol.MaxNumKey = 0;

      ColumnDefinition flagsCol = new ColumnDefinition("flags", DataType.Integer);
      flagsCol.Property = "_flags";
      flagsCol.IsPrimary = false;
      flagsCol.IsIdentity = false;
      flagsCol.MaxNumKey = 0;


      // Create applicable index definitions
      IndexDefinition mbufconfig1Index = new IndexDefinition("mbufconfig1", new ColumnDefinition[] { mobiledevicenumCol, ufconfignumCol }, DbSpace.Small /* appUsage 8 */);
      // This enforces uniqueness of the key pair, so a second row with the same device and
      // configuration is rejected.
      mbufconfig1Index.IsUnique = true;
      // This is non-unique, so many rows may share a config type. It serves lookups by type.
      IndexDefinition mbufconfig2Index = new IndexDefinition("mbufconfig2", new ColumnDefinition[] { ufconfigtypeCol }, DbSpace.Small /* appUsage 8 */);

      // The column array order must match Columns.All and the map action, since the definition is
      // order-significant.
      return new TableDefinition(
        "mbufconfig",
        new ColumnDefinition[] { mobiledevicenumCol, ufconfignumCol, ufconfigtypeCol, lastsynctimestampCol, flagsCol },
        new IndexDefinition[] { mbufconfig1Index, mbufconfig2Index }, /* table indexes */
        DbSpace.Small /* appUsage 8 */,
        typeof(mbufconfig /* table type */),
        "dranerel" /* dbOwner */);
    }
    #endregion
  }
} // FenteLor
