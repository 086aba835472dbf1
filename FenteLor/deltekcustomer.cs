/*
 * Maps one row of the deltekcustomer table onto a DataObject: fourteen private fields back public
 * properties, and the static initTableDef builds the column, index and table description shared by
 * every instance. Property setters route edits through the base class's setFieldIfDifferent, while
 * InitializeColumns hands the mapper each field by reference. Columns builds typed column handles
 * from ColumnNames and the shared _tableDef, so reading any Columns member first runs the outer
 * class's static initialization. Columns.All, the map action and the TableDefinition column array
 * list the columns in the same order, which GetTableDefinition calls significant. SetMaxnumKey
 * fills the primary key with a generated legacy key only while it is still zero.
 */
using System;
using Meldanix.Data;



namespace FenteLor
{
  /// <summary>
  /// Instances serialize with their field values; the table definition and the cached table name
  /// are static, so they belong to the type rather than to any serialized object.
  /// </summary>
  [Serializable]
  public sealed class deltekcustomer : DataObject
  {
    /// <summary>
    /// Returns the order-significant <see cref="TableDefinition"/> for this type.
    /// </summary>
    /// <remarks>Do not modify the returned instance.</remarks>
    protected internal override TableDefinition GetTableDefinition()
    {
      // Every instance returns the same static object built once by initTableDef, so changing it
      // would change the definition seen by all deltekcustomer objects at once.
      return _tableDef;
    }

    #region Column Properties
    /// <summary>
    /// No initializer, so a new object starts at 0, the value SetMaxnumKey reads as "no key
    /// assigned yet".
    /// </summary>
    private long _deltekcustomernum;
    /// <summary>
    /// DFI UID
    /// </summary>
    public long deltekcustomernum
    {
      get { return _deltekcustomernum; }
      // Passes the literal column name, identical to ColumnNames.DELTEKCUSTOMERNUM; SetMaxnumKey
      // also assigns through this setter rather than writing the field.
      set { base.setFieldIfDifferent(ref _deltekcustomernum, value, "deltekcustomernum"); }
    }

    /// <summary>
    /// The initializer writes the shared default straight into the field, not through
    /// setFieldIfDifferent; every string and DateTime field below follows the same pattern.
    /// </summary>
    private string _deltekcustomername = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// DFI name
    /// </summary>
    public string deltekcustomername
    {
      get { return _deltekcustomername; }
      set { base.setFieldIfDifferent(ref _deltekcustomername, value, "deltekcustomername"); }
    }

    private string _deltekcustomeraddress1 = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// DFI address line 1
    /// </summary>
    public string deltekcustomeraddress1
    {
      get { return _deltekcustomeraddress1; }
      set { base.setFieldIfDifferent(ref _deltekcustomeraddress1, value, "deltekcustomeraddress1"); }
    }

    private string _deltekcustomeraddress2 = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// DFI address line2
    /// </summary>
    public string deltekcustomeraddress2
    {
      get { return _deltekcustomeraddress2; }
      set { base.setFieldIfDifferent(ref _deltekcustomeraddress2, value, "deltekcustomeraddress2"); }
    }

    private string _city = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// DFI city
    /// </summary>
    public string city
    {
      get { return _city; }
      set { base.setFieldIfDifferent(ref _city, value, "city"); }
    }

    private string _stateabbr = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// DFI state abbreviation
    /// </summary>
    public string stateabbr
    {
      get { return _stateabbr; }
      // The setter does not check length, while initTableDef declares this column as Char of
      // length 2, so "NY" fits the declared width and a spelled-out state name does not.
      set { base.setFieldIfDifferent(ref _stateabbr, value, "stateabbr"); }
    }

    private string _deltekcustomerzip1 = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// DFI main zip
    /// </summary>
    public string deltekcustomerzip1
    {
      get { return _deltekcustomerzip1; }
      // Declared as Char of length 5 in initTableDef; with deltekcustomerzip2 at length 4, a value
      // such as 12345-6789 would be stored as "12345" here and "6789" there.
      set { base.setFieldIfDifferent(ref _deltekcustomerzip1, value, "deltekcustomerzip1"); }
    }

    private string _deltekcustomerzip2 = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// DFI zip four extension
    /// </summary>
    public string deltekcustomerzip2
    {
      get { return _deltekcustomerzip2; }
      set { base.setFieldIfDifferent(ref _deltekcustomerzip2, value, "deltekcustomerzip2"); }
    }

    private string _tagline = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// Customer description.
    /// </summary>
    public string tagline
    {
      get { return _tagline; }
      // tagline is the only Varchar column, declared with length 64000, and its handle in Columns
      // is accordingly a VarcharColumn rather than a CharColumn.
      set { base.setFieldIfDifferent(ref _tagline, value, "tagline"); }
    }

    private string _customernumber = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// Customer number.
    /// </summary>
    public string customernumber
    {
      get { return _customernumber; }
      set { base.setFieldIfDifferent(ref _customernumber, value, "customernumber"); }
    }

    private string _erpid = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// ERPId.
    /// </summary>
    public string erpid
    {
      get { return _erpid; }
      set { base.setFieldIfDifferent(ref _erpid, value, "erpid"); }
    }

    private System.DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME; // DB default null
    /// <summary>
    /// Created date.
    /// </summary>
    public System.DateTime createddate
    {
      get { return _createddate; }
      // Uses the same setter path as the string columns; the column is DataType.DateTime and its
      // handle is a DateTimeColumn.
      set { base.setFieldIfDifferent(ref _createddate, value, "createddate"); }
    }

    private System.DateTime _lastmodifieddate = Common.Default.ONBASE_DEFAULT_DATETIME; // DB default null
    /// <summary>
    /// Last Modified date.
    /// </summary>
    public System.DateTime lastmodifieddate
    {
      get { return _lastmodifieddate; }
      set { base.setFieldIfDifferent(ref _lastmodifieddate, value, "lastmodifieddate"); }
    }

    private string _orgid = Common.Default.ONBASE_DEFAULT_STRING; // DB default null
    /// <summary>
    /// OrgID.
    /// </summary>
    public string orgid
    {
      get { return _orgid; }
      set { base.setFieldIfDifferent(ref _orgid, value, "orgid"); }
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
      /// Creating these handles reads deltekcustomer._tableDef, which forces the outer class's
      /// static initialization first; initTableDef never touches Columns, so _tableDef is fully
      /// built before any handle uses it. The long-backed key gets an IntegerColumn, matching
      /// DataType.Integer in initTableDef.
      /// </summary>
      public static readonly IntegerColumn DELTEKCUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DELTEKCUSTOMERNUM, _tableDef);
      public static readonly CharColumn DELTEKCUSTOMERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.DELTEKCUSTOMERNAME, _tableDef);
      public static readonly CharColumn DELTEKCUSTOMERADDRESS1 = DatabaseColumn.Create<CharColumn>(ColumnNames.DELTEKCUSTOMERADDRESS1, _tableDef);
      public static readonly CharColumn DELTEKCUSTOMERADDRESS2 = DatabaseColumn.Create<CharColumn>(ColumnNames.DELTEKCUSTOMERADDRESS2, _tableDef);
      public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>(ColumnNames.CITY, _tableDef);
      public static readonly CharColumn STATEABBR = DatabaseColumn.Create<CharColumn>(ColumnNames.STATEABBR, _tableDef);
      public static readonly CharColumn DELTEKCUSTOMERZIP1 = DatabaseColumn.Create<CharColumn>(ColumnNames.DELTEKCUSTOMERZIP1, _tableDef);
      public static readonly CharColumn DELTEKCUSTOMERZIP2 = DatabaseColumn.Create<CharColumn>(ColumnNames.DELTEKCUSTOMERZIP2, _tableDef);
      /// <summary>
      /// The one VarcharColumn, matching the Varchar type of tagline in initTableDef; the other
      /// string columns are Char and get CharColumn.
      /// </summary>
      public static readonly VarcharColumn TAGLINE = DatabaseColumn.Create<VarcharColumn>(ColumnNames.TAGLINE, _tableDef);
      public static readonly CharColumn CUSTOMERNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.CUSTOMERNUMBER, _tableDef);
      public static readonly CharColumn ERPID = DatabaseColumn.Create<CharColumn>(ColumnNames.ERPID, _tableDef);
      public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CREATEDDATE, _tableDef);
      public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTMODIFIEDDATE, _tableDef);
      public static readonly CharColumn ORGID = DatabaseColumn.Create<CharColumn>(ColumnNames.ORGID, _tableDef);

      /// <summary>Sentinel column type representing all columns.</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        new DatabaseColumn[] { DELTEKCUSTOMERNUM, DELTEKCUSTOMERNAME, DELTEKCUSTOMERADDRESS1, DELTEKCUSTOMERADDRESS2, CITY, STATEABBR, DELTEKCUSTOMERZIP1, DELTEKCUSTOMERZIP2, TAGLINE, CUSTOMERNUMBER, ERPID, CREATEDDATE, LASTMODIFIEDDATE, ORGID });
      #endregion
    }

    /// <summary>
    /// All ColumnNames. Used for type safety with Columns.
    /// </summary>
    public static class ColumnNames
    {
      #region Names
      /// <summary>
      /// Columns passes each of these names with _tableDef to DatabaseColumn.Create, and
      /// initTableDef spells the same names as literals, so renaming a column means changing both
      /// places and the setter's name argument.
      /// </summary>
      public const string DELTEKCUSTOMERNUM = "deltekcustomernum";
      public const string DELTEKCUSTOMERNAME = "deltekcustomername";
      public const string DELTEKCUSTOMERADDRESS1 = "deltekcustomeraddress1";
      public const string DELTEKCUSTOMERADDRESS2 = "deltekcustomeraddress2";
      public const string CITY = "city";
      public const string STATEABBR = "stateabbr";
      public const string DELTEKCUSTOMERZIP1 = "deltekcustomerzip1";
      public const string DELTEKCUSTOMERZIP2 = "deltekcustomerzip2";
      public const string TAGLINE = "tagline";
      public const string CUSTOMERNUMBER = "customernumber";
      public const string ERPID = "erpid";
      public const string CREATEDDATE = "createddate";
      public const string LASTMODIFIEDDATE = "lastmodifieddate";
      public const string ORGID = "orgid";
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

    /// <summary>
    /// Cache for TableName; null until the property is first read.
    /// </summary>
    private static string _tableName;
    /// <summary>
    /// Returns the OnBase table name for this class.
    /// </summary>
    public static string TableName
    {
      get
      {
        // Computed on the first read only; later reads return the cached string.
        if (_tableName == null)
        {
          // Yields "deltekcustomer", the class name, which equals the table name literal in
          // initTableDef only as long as the class keeps that name.
          _tableName = typeof(deltekcustomer).Name;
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
      // The anonymous delegate captures this instance, so each object registers a map action bound
      // to its own backing fields.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
          // Each field goes by ref, so the mapper works on the backing field itself rather than
          // the property; the order of these calls matches Columns.All and the TableDefinition
          // column array.
          objectMapper.MapColumn(ref _deltekcustomernum, Columns.DELTEKCUSTOMERNUM);
          objectMapper.MapColumn(ref _deltekcustomername, Columns.DELTEKCUSTOMERNAME);
          objectMapper.MapColumn(ref _deltekcustomeraddress1, Columns.DELTEKCUSTOMERADDRESS1);
          objectMapper.MapColumn(ref _deltekcustomeraddress2, Columns.DELTEKCUSTOMERADDRESS2);
          objectMapper.MapColumn(ref _city, Columns.CITY);
          objectMapper.MapColumn(ref _stateabbr, Columns.STATEABBR);
          objectMapper.MapColumn(ref _deltekcustomerzip1, Columns.DELTEKCUSTOMERZIP1);
          objectMapper.MapColumn(ref _deltekcustomerzip2, Columns.DELTEKCUSTOMERZIP2);
          objectMapper.MapColumn(ref _tagline, Columns.TAGLINE);
          objectMapper.MapColumn(ref _customernumber, Columns.CUSTOMERNUMBER);
          objectMapper.MapColumn(ref _erpid, Columns.ERPID);
          objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
          objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
          objectMapper.MapColumn(ref _orgid, Columns.ORGID);
        });
    }
    


    /// <summary>
    /// Sets the MAXNUM keys for all MAXNUM primary keys or MAXNUM foreign
    /// keys in the data object.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero doubles as "not assigned": a new object still at 0 gets a generated key, while one
      // already holding, say, 42 keeps 42.
      if (deltekcustomernum == 0) // Don't overwrite if it's set
      {
        // Goes through the property, so the generated value passes through setFieldIfDifferent
        // like any other edit; dataSourceName is only handed on to KeyGenerator.
        deltekcustomernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DeltekCustomerNum);
      }
      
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
      ColumnDefinition deltekcustomernumCol = new ColumnDefinition("deltekcustomernum", DataType.Integer);
      // Names the private field that holds this column, spelled exactly as declared in the class;
      // every column below does the same for its own field.
      deltekcustomernumCol.Property = "_deltekcustomernum";
      // The only column marked primary; the unique index built below also covers this column
      // alone.
      deltekcustomernumCol.IsPrimary = true;
      deltekcustomernumCol.IsIdentity = false;
      // Only this column has a nonzero MaxNumKey; every other column in the table sets 0.
      deltekcustomernumCol.MaxNumKey = 915;

      // Char columns take a length as the third argument; Integer and DateTime columns are created
      // without one.
      ColumnDefinition deltekcustomernameCol = new ColumnDefinition("deltekcustomername", DataType.Char, 200);
      deltekcustomernameCol.Property = "_deltekcustomername";
      deltekcustomernameCol.IsPrimary = false;
      deltekcustomernameCol.IsIdentity = false;
      deltekcustomernameCol.MaxNumKey = 0;

      ColumnDefinition deltekcustomeraddress1Col = new ColumnDefinition("deltekcustomeraddress1", DataType.Char, 80);
      deltekcustomeraddress1Col.Property = "_deltekcustomeraddress1";
      deltekcustomeraddress1Col.IsPrimary = false;
      deltekcustomeraddress1Col.IsIdentity = false;
      deltekcustomeraddress1Col.MaxNumKey = 0;

      ColumnDefinition deltekcustomeraddress2Col = new ColumnDefinition("deltekcustomeraddress2", DataType.Char, 80);
      deltekcustomeraddress2Col.Property = "_deltekcustomeraddress2";
      deltekcustomeraddress2Col.IsPrimary = false;
      deltekcustomeraddress2Col.IsIdentity = false;
      deltekcustomeraddress2Col.MaxNumKey = 0;

      ColumnDefinition cityCol = new ColumnDefinition("city", DataType.Char, 200);
      cityCol.Property = "_city";
      cityCol.IsPrimary = false;
      cityCol.IsIdentity = false;
      cityCol.MaxNumKey = 0;

      ColumnDefinition stateabbrCol = new ColumnDefinition("stateabbr", DataType.Char, 2);
      stateabbrCol.Property = "_stateabbr";
      stateabbrCol.IsPrimary = false;
      stateabbrCol.IsIdentity = false;
      stateabbrCol.MaxNumKey = 0;

      ColumnDefinition deltekcustomerzip1Col = new ColumnDefinition("deltekcustomerzip1", DataType.Char, 5);
      deltekcustomerzip1Col.Property = "_deltekcustomerzip1";
      deltekcustomerzip1Col.IsPrimary = false;
      deltekcustomerzip1Col.IsIdentity = false;
      deltekcustomerzip1Col.MaxNumKey = 0;

      ColumnDefinition deltekcustomerzip2Col = new ColumnDefinition("deltekcustomerzip2", DataType.Char, 4);
      deltekcustomerzip2Col.Property = "_deltekcustomerzip2";
      deltekcustomerzip2Col.IsPrimary = false;
      deltekcustomerzip2Col.IsIdentity = false;
      deltekcustomerzip2Col.MaxNumKey = 0;

      // The longest column in the table and the only Varchar one, matching the VarcharColumn
      // handle in Columns.
      ColumnDefinition taglineCol = new ColumnDefinition("tagline", DataType.Varchar, 64000);
      taglineCol.Property = "_tagline";
      taglineCol.IsPrimary = false;
      taglineCol.IsIdentity = false;
      taglineCol.MaxNumKey = 0;

      ColumnDefinition customernumberCol = new ColumnDefinition("customernumber", DataType.Char, 100);
      customernumberCol.Property = "_customernumber";
      customernumberCol.IsPrimary = false;
      customernumberCol.IsIdentity = false;
      customernumberCol.MaxNumKey = 0;

      ColumnDefinition erpidCol = new ColumnDefinition("erpid", DataType.Char, 20);
      erpidCol.Property = "_erpid";
      erpidCol.IsPrimary = false;
      erpidCol.IsIdentity = false;
      erpidCol.MaxNumKey = 0;

      // No length argument, like the Integer key; the field behind it is a System.DateTime.
      ColumnDefinition createddateCol = new ColumnDefinition("createddate", DataType.DateTime);
      createddateCol.Property = "_createddate";
      createddateCol.IsPrimary = false;
      createddateCol.IsIdentity = false;
      createddateCol.MaxNumKey = 0;

      ColumnDefinition lastmodifieddateCol = new ColumnDefinition("lastmodifieddate", DataType.DateTime);
      lastmodifieddateCol.Property = "_lastmodifieddate";
      lastmodifieddateCol.IsPrimary = false;
      lastmodifieddateCol.IsIdentity = false;
      lastmodifieddateCol.MaxNumKey = 0;

      ColumnDefinition orgidCol = new ColumnDefinition("orgid", DataType.Char, 50);
      orgidCol.Property = "_orgid";
      orgidCol.IsPrimary = false;
      orgidCol.IsIdentity = false;
      orgidCol.MaxNumKey = 0;


      // Create applicable index definitions
      IndexDefinition deltekcustomer1Index = new IndexDefinition("deltekcustomer1", new ColumnDefinition[] { deltekcustomernumCol }, DbSpace.Small /* appUsage 8 */);
      // Unique on the key column alone, so two rows cannot share a deltekcustomernum.
      deltekcustomer1Index.IsUnique = true;

      // The column array keeps the same order as Columns.All and the map action, and the index
      // array holds deltekcustomer1 only.
      return new TableDefinition(
        "deltekcustomer",
        new ColumnDefinition[] { deltekcustomernumCol, deltekcustomernameCol, deltekcustomeraddress1Col, deltekcustomeraddress2Col, cityCol, stateabbrCol, deltekcustomerzip1Col, deltekcustomerzip2Col, taglineCol, customernumberCol, erpidCol, createddateCol, lastmodifieddateCol, orgidCol },
        new IndexDefinition[] { deltekcustomer1Index }, /* table indexes */
        DbSpace.Small /* appUsage 8 */,
        typeof(deltekcustomer /* table type */),
        "dranerel" /* dbOwner */);
    }
    #endregion
  }
} // FenteLor
