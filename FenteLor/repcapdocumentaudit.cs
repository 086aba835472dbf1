/*
 * Maps rows of the repcapdocumentaudit database table onto a serializable DataObject with one
 * long, string or DateTime field per column. The table schema is built once into a static
 * TableDefinition by initTableDef. The Columns handles are created from that schema by name. The
 * public properties route every write through setFieldIfDifferent with the column name.
 * InitializeColumns registers a delegate that binds each private field by reference to its column
 * handle. No column is marked primary and SetMaxnumKey does nothing, so this type never generates
 * a key for its rows.
 */
namespace FenteLor
{
  using System;
  using Meldanix.Data;
  using Microsoft.Extensions.Logging;

  /// <summary>
  /// Instance state lives only in the private fields below; the schema and name caches are static
  /// and shared by every instance.
  /// </summary>
  [Serializable]
  public sealed class repcapdocumentaudit : DataObject
  {
    #region Public statics

    /// <summary>
    /// Built during type initialization by calling initTableDef, so every instance and every column
    /// handle refers to this one TableDefinition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Typed column handles for queries and mapping, each resolved by name against _tableDef.
    /// Reading any of them runs the outer class's static initializer first, so _tableDef is already
    /// built when these Create calls run.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn RCDOCUMENTNUM = DatabaseColumn.Create<IntegerColumn>("rcdocumentnum", _tableDef);
      public static readonly IntegerColumn RCREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("rcrequestnum", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      public static readonly CharColumn RCEXTDOCTYPE = DatabaseColumn.Create<CharColumn>("rcextdoctype", _tableDef);
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
      public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
      public static readonly CharColumn RCFILEPATH = DatabaseColumn.Create<CharColumn>("rcfilepath", _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly IntegerColumn ITEMREVISIONNUM = DatabaseColumn.Create<IntegerColumn>("itemrevisionnum", _tableDef);
      public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
      public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
      public static readonly IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
      public static readonly IntegerColumn LASTMODIFIEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("lastmodifiedusernum", _tableDef);
      public static readonly IntegerColumn AVAILABILITYID = DatabaseColumn.Create<IntegerColumn>("availabilityid", _tableDef);
      public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>("processnum", _tableDef);
      public static readonly IntegerColumn USERACTIONID = DatabaseColumn.Create<IntegerColumn>("useractionid", _tableDef);
      public static readonly CharColumn CHANGEREASON = DatabaseColumn.Create<CharColumn>("changereason", _tableDef);
      public static readonly IntegerColumn RCDELETED = DatabaseColumn.Create<IntegerColumn>("rcdeleted", _tableDef);
      /// <summary>
      /// Lists all 18 columns in the same order as the TableDefinition and the map delegate; a
      /// column added to the schema must also be added here and in both of those places.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCDOCUMENTNUM, RCREQUESTNUM, SEQNUM, RCEXTDOCTYPE, STATUS, FILETYPENUM, RCFILEPATH, ITEMNUM, ITEMREVISIONNUM, DATECREATED, LASTMODIFIED, CREATEDUSERNUM, LASTMODIFIEDUSERNUM, AVAILABILITYID, PROCESSNUM, USERACTIONID, CHANGEREASON, RCDELETED });
    }

    /// <summary>
    /// Plain string constants matching the names passed to ColumnDefinition and
    /// DatabaseColumn.Create; they are not checked against the schema, so a rename must change
    /// every copy.
    /// </summary>
    public static class ColumnNames
    {
      public const string RCDOCUMENTNUM = "rcdocumentnum";
      public const string RCREQUESTNUM = "rcrequestnum";
      public const string SEQNUM = "seqnum";
      public const string RCEXTDOCTYPE = "rcextdoctype";
      public const string STATUS = "status";
      public const string FILETYPENUM = "filetypenum";
      public const string RCFILEPATH = "rcfilepath";
      public const string ITEMNUM = "itemnum";
      public const string ITEMREVISIONNUM = "itemrevisionnum";
      public const string DATECREATED = "datecreated";
      public const string LASTMODIFIED = "lastmodified";
      public const string CREATEDUSERNUM = "createdusernum";
      public const string LASTMODIFIEDUSERNUM = "lastmodifiedusernum";
      public const string AVAILABILITYID = "availabilityid";
      public const string PROCESSNUM = "processnum";
      public const string USERACTIONID = "useractionid";
      public const string CHANGEREASON = "changereason";
      public const string RCDELETED = "rcdeleted";
    }

    #endregion

    /// <summary>
    /// Hands the base class the shared static definition rather than building a new one per
    /// instance.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Public Properties

    /// <summary>
    /// Every property follows this pattern: the getter returns the backing field, and the setter
    /// passes the field by reference, the new value and the column name to setFieldIfDifferent
    /// instead of assigning the field directly.
    /// </summary>
    public long rcdocumentnum
    {
      get { return _rcdocumentnum; } 
      set { this.setFieldIfDifferent(ref _rcdocumentnum, value, "rcdocumentnum"); } 
    }

    public long rcrequestnum
    {
      get { return _rcrequestnum; } 
      set { this.setFieldIfDifferent(ref _rcrequestnum, value, "rcrequestnum"); } 
    }

    public long seqnum
    {
      get { return _seqnum; } 
      set { this.setFieldIfDifferent(ref _seqnum, value, "seqnum"); } 
    }

    public string rcextdoctype
    {
      get { return _rcextdoctype; } 
      set { this.setFieldIfDifferent(ref _rcextdoctype, value, "rcextdoctype"); } 
    }

    public long status
    {
      get { return _status; } 
      set { this.setFieldIfDifferent(ref _status, value, "status"); } 
    }

    public long filetypenum
    {
      get { return _filetypenum; } 
      set { this.setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); } 
    }

    public string rcfilepath
    {
      get { return _rcfilepath; } 
      set { this.setFieldIfDifferent(ref _rcfilepath, value, "rcfilepath"); } 
    }

    public long itemnum
    {
      get { return _itemnum; } 
      set { this.setFieldIfDifferent(ref _itemnum, value, "itemnum"); } 
    }

    public long itemrevisionnum
    {
      get { return _itemrevisionnum; } 
      set { this.setFieldIfDifferent(ref _itemrevisionnum, value, "itemrevisionnum"); } 
    }

    /// <summary>
    /// DateTime columns use the same setter pattern; the backing field starts at
    /// ONBASE_DEFAULT_DATETIME rather than DateTime's own default.
    /// </summary>
    public DateTime datecreated
    {
      get { return _datecreated; } 
      set { this.setFieldIfDifferent(ref _datecreated, value, "datecreated"); }
    }

    public DateTime lastmodified
    {
      get { return _lastmodified; } 
      set { this.setFieldIfDifferent(ref _lastmodified, value, "lastmodified"); }
    }

    public long createdusernum
    {
      get { return _createdusernum; } 
      set { this.setFieldIfDifferent(ref _createdusernum, value, "createdusernum"); } 
    }

    public long lastmodifiedusernum
    {
      get { return _lastmodifiedusernum; } 
      set { this.setFieldIfDifferent(ref _lastmodifiedusernum, value, "lastmodifiedusernum"); } 
    }

    public long availabilityid
    {
      get { return _availabilityid; } 
      set { this.setFieldIfDifferent(ref _availabilityid, value, "availabilityid"); } 
    }

    public long processnum
    {
      get { return _processnum; } 
      set { this.setFieldIfDifferent(ref _processnum, value, "processnum"); } 
    }

    public long useractionid
    {
      get { return _useractionid; } 
      set { this.setFieldIfDifferent(ref _useractionid, value, "useractionid"); } 
    }

    public string changereason
    {
      get { return _changereason; } 
      set { this.setFieldIfDifferent(ref _changereason, value, "changereason"); } 
    }

    public long rcdeleted
    {
      get { return _rcdeleted; } 
      set { this.setFieldIfDifferent(ref _rcdeleted, value, "rcdeleted"); } 
    }

    /// <summary>
    /// Computed on first read and cached in _tableName. It comes from the class name, which equals
    /// the table name given in initTableDef, so renaming the class changes this value.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(repcapdocumentaudit).Name;
        }
        return _tableName;
      }
    }

    #endregion

    #region Data Object Overrides

    /// <summary>
    /// Registers a delegate instead of mapping immediately; whenever the builder invokes it with a
    /// mapper, every field is bound by ref to its column, so the mapper can read or write the live
    /// fields of this instance.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
      {
                objectMapper.MapColumn(ref _rcdocumentnum, repcapdocumentaudit.Columns.RCDOCUMENTNUM);
                objectMapper.MapColumn(ref _rcrequestnum, repcapdocumentaudit.Columns.RCREQUESTNUM);
                objectMapper.MapColumn(ref _seqnum, repcapdocumentaudit.Columns.SEQNUM);
                objectMapper.MapColumn(ref _rcextdoctype, repcapdocumentaudit.Columns.RCEXTDOCTYPE);
                objectMapper.MapColumn(ref _status, repcapdocumentaudit.Columns.STATUS);
                objectMapper.MapColumn(ref _filetypenum, repcapdocumentaudit.Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _rcfilepath, repcapdocumentaudit.Columns.RCFILEPATH);
                objectMapper.MapColumn(ref _itemnum, repcapdocumentaudit.Columns.ITEMNUM);
                objectMapper.MapColumn(ref _itemrevisionnum, repcapdocumentaudit.Columns.ITEMREVISIONNUM);
                objectMapper.MapColumn(ref _datecreated, repcapdocumentaudit.Columns.DATECREATED);
                objectMapper.MapColumn(ref _lastmodified, repcapdocumentaudit.Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref _createdusernum, repcapdocumentaudit.Columns.CREATEDUSERNUM);
                objectMapper.MapColumn(ref _lastmodifiedusernum, repcapdocumentaudit.Columns.LASTMODIFIEDUSERNUM);
                objectMapper.MapColumn(ref _availabilityid, repcapdocumentaudit.Columns.AVAILABILITYID);
                objectMapper.MapColumn(ref _processnum, repcapdocumentaudit.Columns.PROCESSNUM);
                objectMapper.MapColumn(ref _useractionid, repcapdocumentaudit.Columns.USERACTIONID);
                objectMapper.MapColumn(ref _changereason, repcapdocumentaudit.Columns.CHANGEREASON);
                objectMapper.MapColumn(ref _rcdeleted, repcapdocumentaudit.Columns.RCDELETED);
      });
    }

    /// <summary>
    /// Left empty because no column of this table is defined with IsPrimary or MaxNumKey, so there
    /// is no key for this type to generate.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    /// False, so key handling for this type stays on the base class's standard path.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #endregion

    #region Private member variables and properties

    /// <summary>
    /// Static cache for TableName; null until TableName is first read.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Long fields have no initializer and start at 0.
    /// </summary>
    private long _rcdocumentnum;

    private long _rcrequestnum;

    private long _seqnum;

    /// <summary>
    /// String columns start at ONBASE_DEFAULT_STRING instead of null, so a newly constructed object
    /// holds the shared default value in every string field.
    /// </summary>
    private string _rcextdoctype = Common.Default.ONBASE_DEFAULT_STRING;

    private long _status;

    private long _filetypenum;

    private string _rcfilepath = Common.Default.ONBASE_DEFAULT_STRING;

    private long _itemnum;

    private long _itemrevisionnum;

    /// <summary>
    /// Both DateTime columns start at ONBASE_DEFAULT_DATETIME before any value is assigned or
    /// mapped.
    /// </summary>
    private DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;

    private DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;

    private long _createdusernum;

    private long _lastmodifiedusernum;

    private long _availabilityid;

    private long _processnum;

    private long _useractionid;

    private string _changereason = Common.Default.ONBASE_DEFAULT_STRING;

    private long _rcdeleted;

    #endregion

    /// <summary>
    /// Builds the schema in three steps: one ColumnDefinition per column, the index, then the
    /// TableDefinition that ties them to this type. It runs from the static field initializer of
    /// _tableDef, before any Columns handle is created.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition rcdocumentnum = new ColumnDefinition("rcdocumentnum", DataType.BigInt);
      // Property holds the backing field's name as a plain string that the compiler does not
      // check, so it must be kept equal to the matching private field name.
      rcdocumentnum.Property = "_rcdocumentnum";

      ColumnDefinition rcrequestnum = new ColumnDefinition("rcrequestnum", DataType.BigInt);
      rcrequestnum.Property = "_rcrequestnum";

      ColumnDefinition seqnum = new ColumnDefinition("seqnum", DataType.BigInt);
      seqnum.Property = "_seqnum";

      // Char columns carry an explicit length: 66 here, 255 for rcfilepath and 250 for
      // changereason.
      ColumnDefinition rcextdoctype = new ColumnDefinition("rcextdoctype", DataType.Char, 66);
      rcextdoctype.Property = "_rcextdoctype";

      ColumnDefinition status = new ColumnDefinition("status", DataType.BigInt);
      status.Property = "_status";

      ColumnDefinition filetypenum = new ColumnDefinition("filetypenum", DataType.BigInt);
      filetypenum.Property = "_filetypenum";

      ColumnDefinition rcfilepath = new ColumnDefinition("rcfilepath", DataType.Char, 255);
      rcfilepath.Property = "_rcfilepath";

      ColumnDefinition itemnum = new ColumnDefinition("itemnum", DataType.BigInt);
      itemnum.Property = "_itemnum";

      ColumnDefinition itemrevisionnum = new ColumnDefinition("itemrevisionnum", DataType.BigInt);
      itemrevisionnum.Property = "_itemrevisionnum";

      ColumnDefinition datecreated = new ColumnDefinition("datecreated", DataType.DateTime);
      datecreated.Property = "_datecreated";

      ColumnDefinition lastmodified = new ColumnDefinition("lastmodified", DataType.DateTime);
      lastmodified.Property = "_lastmodified";

      ColumnDefinition createdusernum = new ColumnDefinition("createdusernum", DataType.BigInt);
      createdusernum.Property = "_createdusernum";

      ColumnDefinition lastmodifiedusernum = new ColumnDefinition("lastmodifiedusernum", DataType.BigInt);
      lastmodifiedusernum.Property = "_lastmodifiedusernum";

      ColumnDefinition availabilityid = new ColumnDefinition("availabilityid", DataType.BigInt);
      availabilityid.Property = "_availabilityid";

      ColumnDefinition processnum = new ColumnDefinition("processnum", DataType.BigInt);
      processnum.Property = "_processnum";

      ColumnDefinition useractionid = new ColumnDefinition("useractionid", DataType.BigInt);
      useractionid.Property = "_useractionid";

      ColumnDefinition changereason = new ColumnDefinition("changereason", DataType.Char, 250);
      changereason.Property = "_changereason";

      ColumnDefinition rcdeleted = new ColumnDefinition("rcdeleted", DataType.BigInt);
      rcdeleted.Property = "_rcdeleted";

      // Non-unique index over rcdocumentnum then lastmodified, so several audit rows may share one
      // document number.
      IndexDefinition repcapdocumentaudit1 = new IndexDefinition("repcapdocumentaudit1", new ColumnDefinition[] {
                rcdocumentnum, 
                lastmodified
      }, DbSpace.Relational);

      // Column order here matches Columns.All and the map delegate; the index array, this type and
      // the final string argument complete the definition.
      TableDefinition tableDef = new TableDefinition("repcapdocumentaudit", new ColumnDefinition[] {
                rcdocumentnum, 
                rcrequestnum, 
                seqnum, 
                rcextdoctype, 
                status, 
                filetypenum, 
                rcfilepath, 
                itemnum, 
                itemrevisionnum, 
                datecreated, 
                lastmodified, 
                createdusernum, 
                lastmodifiedusernum, 
                availabilityid, 
                processnum, 
                useractionid, 
                changereason, 
                rcdeleted
      }, new IndexDefinition[] {
                repcapdocumentaudit1
      }, DbSpace.Relational, typeof(repcapdocumentaudit), "dranerel");
      return tableDef;
    }

    /// <summary>
    /// Adds nothing; all initial values come from the field initializers.
    /// </summary>
    public repcapdocumentaudit()
    {
    }
  }
}
