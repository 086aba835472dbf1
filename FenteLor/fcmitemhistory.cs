using System;
using Meldanix.Data;

namespace FenteLor
{
  /// <summary>
  /// fcmitemhistory database data record.
  /// </summary>
  /// <remarks>
  /// Schema.fcmitemhistory is a data record object that corresponds directly 
  /// to an entry in the core database.
  /// </remarks>
  [Serializable]
  public sealed class fcmitemhistory : DataObject
  {
    /// <summary>
    /// Backing fields are written directly by the column mapper when a row is loaded, so loading
    /// does not go through the property setters.
    /// </summary>
    private long _fchistorynum;
    private long _ettransactionnum;
    private long _entitytypenum;
    private long _etitemid;
    /// <summary>
    /// Starts at the shared default date rather than DateTime.MinValue, so a new record that never
    /// sets an event date still carries the same value as other unset dates in the schema.
    /// </summary>
    private DateTime _eteventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// String fields start at the shared default string instead of null, so a new record can be
    /// read or saved without null checks on its text columns.
    /// </summary>
    private string _etstartvalue = Common.Default.ONBASE_DEFAULT_STRING;
    private string _etendvalue = Common.Default.ONBASE_DEFAULT_STRING;
    private string _username = Common.Default.ONBASE_DEFAULT_STRING;
    private long _etstarttextnum;
    private long _etendtextnum;
    private string _ettypename = Common.Default.ONBASE_DEFAULT_STRING;
    private string _etfieldname = Common.Default.ONBASE_DEFAULT_STRING;
    private long _etdatatype;

    /// <summary>
    /// Gets the TableDefinition for the database table.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #region Public Members

    /// <summary>
    /// fchistorynum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long fchistorynum
    {
      // Every setter goes through setFieldIfDifferent with the column name instead of assigning
      // the field, so the base record can see the change. Assigning the backing field directly
      // would skip that.
      get {return _fchistorynum;}
      set {setFieldIfDifferent( ref _fchistorynum, value, "fchistorynum");}
    }

    /// <summary>
    /// ettransactionnum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long ettransactionnum
    {
      get {return _ettransactionnum;}
      set {setFieldIfDifferent( ref _ettransactionnum, value, "ettransactionnum");}
    }

    /// <summary>
    /// entitytypenum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long entitytypenum
    {
      get {return _entitytypenum;}
      set {setFieldIfDifferent( ref _entitytypenum, value, "entitytypenum");}
    }

    /// <summary>
    /// etitemid database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long etitemid
    {
      get {return _etitemid;}
      set {setFieldIfDifferent( ref _etitemid, value, "etitemid");}
    }

    /// <summary>
    /// eteventdate database field.
    /// </summary>
    /// <remarks>
    /// Maps to an DateTime database field.
    /// </remarks>
    public DateTime eteventdate
    {
      get {return _eteventdate;}
      set {setFieldIfDifferent( ref _eteventdate, value, "eteventdate");}
    }

    /// <summary>
    /// etstartvalue database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Char database field. Maximum Length is 255.
    /// </remarks>
    public string etstartvalue
    {
      get {return _etstartvalue;}
      set {setFieldIfDifferent( ref _etstartvalue, value, "etstartvalue");}
    }

    /// <summary>
    /// etendvalue database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Char database field. Maximum Length is 255.
    /// </remarks>
    public string etendvalue
    {
      get {return _etendvalue;}
      set {setFieldIfDifferent( ref _etendvalue, value, "etendvalue");}
    }

    /// <summary>
    /// username database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Char database field. Maximum Length is 75.
    /// </remarks>
    public string username
    {
      get {return _username;}
      set {setFieldIfDifferent( ref _username, value, "username");}
    }

    /// <summary>
    /// etstarttextnum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long etstarttextnum
    {
      get {return _etstarttextnum;}
      set {setFieldIfDifferent( ref _etstarttextnum, value, "etstarttextnum");}
    }

    /// <summary>
    /// etendtextnum database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long etendtextnum
    {
      get {return _etendtextnum;}
      set {setFieldIfDifferent( ref _etendtextnum, value, "etendtextnum");}
    }

    /// <summary>
    /// ettypename database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Char database field. Maximum Length is 60.
    /// </remarks>
    public string ettypename
    {
      get {return _ettypename;}
      set {setFieldIfDifferent( ref _ettypename, value, "ettypename");}
    }

    /// <summary>
    /// etfieldname database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Char database field. Maximum Length is 23.
    /// </remarks>
    public string etfieldname
    {
      get {return _etfieldname;}
      set {setFieldIfDifferent( ref _etfieldname, value, "etfieldname");}
    }

    /// <summary>
    /// etdatatype database field.
    /// </summary>
    /// <remarks>
    /// Maps to an Integer database field.
    /// </remarks>
    public long etdatatype
    {
      get {return _etdatatype;}
      set {setFieldIfDifferent( ref _etdatatype, value, "etdatatype");}
    }

    #endregion
    #region Column Access Class
    
    /// <summary>
    /// Each column object is bound to _tableDef. Reading any member here first forces the outer
    /// class's static initialization, so the table definition exists before the columns are
    /// created.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn FCHISTORYNUM = DatabaseColumn.Create<IntegerColumn>("fchistorynum", _tableDef);
      public static readonly IntegerColumn ETTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ettransactionnum", _tableDef);
      public static readonly IntegerColumn ENTITYTYPENUM = DatabaseColumn.Create<IntegerColumn>("entitytypenum", _tableDef);
      public static readonly IntegerColumn ETITEMID = DatabaseColumn.Create<IntegerColumn>("etitemid", _tableDef);
      public static readonly DateTimeColumn ETEVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eteventdate", _tableDef);
      public static readonly CharColumn ETSTARTVALUE = DatabaseColumn.Create<CharColumn>("etstartvalue", _tableDef);
      public static readonly CharColumn ETENDVALUE = DatabaseColumn.Create<CharColumn>("etendvalue", _tableDef);
      public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef);
      public static readonly IntegerColumn ETSTARTTEXTNUM = DatabaseColumn.Create<IntegerColumn>("etstarttextnum", _tableDef);
      public static readonly IntegerColumn ETENDTEXTNUM = DatabaseColumn.Create<IntegerColumn>("etendtextnum", _tableDef);
      public static readonly CharColumn ETTYPENAME = DatabaseColumn.Create<CharColumn>("ettypename", _tableDef);
      public static readonly CharColumn ETFIELDNAME = DatabaseColumn.Create<CharColumn>("etfieldname", _tableDef);
      public static readonly IntegerColumn ETDATATYPE = DatabaseColumn.Create<IntegerColumn>("etdatatype", _tableDef);
      /// <summary>
      /// The columns are listed in the same order as the field mapping and the column definitions.
      /// Add any new column to all three places.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(FCHISTORYNUM, ETTRANSACTIONNUM, ENTITYTYPENUM, ETITEMID, ETEVENTDATE, ETSTARTVALUE, ETENDVALUE, USERNAME, ETSTARTTEXTNUM, ETENDTEXTNUM, ETTYPENAME, ETFIELDNAME, ETDATATYPE);
    }

    #endregion
    #region Column Names Definition

    /// <summary>
    /// Column Names for the fcmitemhistory Table.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The fchistorynum column name.
      /// </summary>
      public const string FCHISTORYNUM = "fchistorynum";
      
      /// <summary>
      /// The ettransactionnum column name.
      /// </summary>
      public const string ETTRANSACTIONNUM = "ettransactionnum";
      
      /// <summary>
      /// The entitytypenum column name.
      /// </summary>
      public const string ENTITYTYPENUM = "entitytypenum";
      
      /// <summary>
      /// The etitemid column name.
      /// </summary>
      public const string ETITEMID = "etitemid";
      
      /// <summary>
      /// The eteventdate column name.
      /// </summary>
      public const string ETEVENTDATE = "eteventdate";
      
      /// <summary>
      /// The etstartvalue column name.
      /// </summary>
      public const string ETSTARTVALUE = "etstartvalue";
      
      /// <summary>
      /// The etendvalue column name.
      /// </summary>
      public const string ETENDVALUE = "etendvalue";
      
      /// <summary>
      /// The username column name.
      /// </summary>
      public const string USERNAME = "username";
      
      /// <summary>
      /// The etstarttextnum column name.
      /// </summary>
      public const string ETSTARTTEXTNUM = "etstarttextnum";
      
      /// <summary>
      /// The etendtextnum column name.
      /// </summary>
      public const string ETENDTEXTNUM = "etendtextnum";
      
      /// <summary>
      /// The ettypename column name.
      /// </summary>
      public const string ETTYPENAME = "ettypename";
      
      /// <summary>
      /// The etfieldname column name.
      /// </summary>
      public const string ETFIELDNAME = "etfieldname";
      
      /// <summary>
      /// The etdatatype column name.
      /// </summary>
      public const string ETDATATYPE = "etdatatype";
    }

    #endregion
    /// <summary>
    /// Default constructor that initializes class members.
    /// </summary>
    public fcmitemhistory() 
    {
    }

    /// <summary>
    /// Filled on first read of TableName and then reused. Two threads reading it for the first time
    /// may both compute it, but both get the same class name, so the race is harmless.
    /// </summary>
    private static string _tableName;
    /// <summary>
    /// Gets the actual database table name associated with this <see cref="DataObject"/>.
    /// </summary>
    /// <remarks>
    /// <para>This will match the name of the class by default, but this may be different than the class name if this is a renamed table.</para>
    /// <para>This value is essentially a constant; it will be same for all instances of <see cref="DataObject"/>.  
    /// You can use the static property to reference the TableName without first constructing an instance.</para>
    /// </remarks>
    public static new string TableName
    {
      get
      {
        if(_tableName == null)
        {
          // The table name comes from the class name. Renaming this class renames the table it
          // maps to.
          _tableName = typeof(fcmitemhistory).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Allows subclasses to initialize additional columns for the table.
    /// </summary>
    /// <param name="builder">
    /// This object provides a mean to create and initialize new columns to map
    /// to fields of this class' instances. 
    /// </param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The map action binds each backing field by reference to its column. A field that is left
      // out here is never loaded or saved.
      builder.SetMapAction(
        delegate(IDataObjectMapper objectMapper)
        {
          // The primary key field is mapped like any other field. Its key role comes from
          // IsPrimary in initTableDef, not from this call.
          objectMapper.MapColumn(ref _fchistorynum, Columns.FCHISTORYNUM);
          objectMapper.MapColumn(ref _ettransactionnum, Columns.ETTRANSACTIONNUM);
          objectMapper.MapColumn(ref _entitytypenum, Columns.ENTITYTYPENUM);
          objectMapper.MapColumn(ref _etitemid, Columns.ETITEMID);
          objectMapper.MapColumn(ref _eteventdate, Columns.ETEVENTDATE);
          objectMapper.MapColumn(ref _etstartvalue, Columns.ETSTARTVALUE);
          objectMapper.MapColumn(ref _etendvalue, Columns.ETENDVALUE);
          objectMapper.MapColumn(ref _username, Columns.USERNAME);
          objectMapper.MapColumn(ref _etstarttextnum, Columns.ETSTARTTEXTNUM);
          objectMapper.MapColumn(ref _etendtextnum, Columns.ETENDTEXTNUM);
          objectMapper.MapColumn(ref _ettypename, Columns.ETTYPENAME);
          objectMapper.MapColumn(ref _etfieldname, Columns.ETFIELDNAME);
          objectMapper.MapColumn(ref _etdatatype, Columns.ETDATATYPE);
        });
    }

    /// <summary>
    /// Sets the primary key of the data object based on the "maxnums" value in the database.
    /// </summary>
    /// <remarks>
    /// Your data object implementation can call this in AfterConstruct() if 
    /// you require an assigned numeric primary key value for new data objects.  
    /// The TableDefinition object for the data object provides the MaximumKey value for the single primary key column.
    /// </remarks>
    /// <exception cref="InvalidOperationException">If the primary key is not a single numeric key.</exception>
    /// <param name="dataSourceName">The data source name to use for the key.</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero means no key has been assigned yet. A key that was set explicitly or loaded from the
      // database is kept, so calling this more than once does not use up another number.
      if(0L == fchistorynum)
      {
        // The key is drawn from the legacy key counter for this table rather than from a database
        // identity column, which matches IsIdentity = false on the key column.
        fchistorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCHistoryNum);
      }
    }

    /// <summary>
    /// Indicates if FenteLor performs non-standard key generation for this table.
    /// </summary>        
    /// <remarks>
    /// If this field is true, the default data record generation mechanisms do not 
    /// generate keys for newly created instances of this table's data object.
    /// </remarks>
    public override bool UseNonStandardKeyGeneration
    {
      // Returning false leaves key generation to the standard record creation path, which relies
      // on SetMaxnumKey above.
      get {return false;}
    }

    /// <summary>
    /// Runs once, from the static field initializer of _tableDef. It calls TableName, which has no
    /// dependency on _tableDef, so the order is safe during static setup.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // The position of each entry in this array matters. The index definitions below refer to
      // columns by array position, not by name.
      ColumnDefinition[] columns = 
        new ColumnDefinition[] {
        new ColumnDefinition(ColumnNames.FCHISTORYNUM, DataType.Integer)
        { Property = "_fchistorynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 638 },
        new ColumnDefinition(ColumnNames.ETTRANSACTIONNUM, DataType.Integer)
        { Property = "_ettransactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ENTITYTYPENUM, DataType.Integer)
        { Property = "_entitytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ETITEMID, DataType.Integer)
        { Property = "_etitemid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ETEVENTDATE, DataType.DateTime)
        { Property = "_eteventdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ETSTARTVALUE, DataType.Char, 255)
        { Property = "_etstartvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ETENDVALUE, DataType.Char, 255)
        { Property = "_etendvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.USERNAME, DataType.Char, 75)
        { Property = "_username", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ETSTARTTEXTNUM, DataType.Integer)
        { Property = "_etstarttextnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ETENDTEXTNUM, DataType.Integer)
        { Property = "_etendtextnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ETTYPENAME, DataType.Char, 60)
        { Property = "_ettypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ETFIELDNAME, DataType.Char, 23)
        { Property = "_etfieldname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition(ColumnNames.ETDATATYPE, DataType.Integer)
        { Property = "_etdatatype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };

      // The indexes are picked by array position: 0 is fchistorynum (unique), 2 and 3 are
      // entitytypenum and etitemid, and 4 is eteventdate. Inserting or reordering columns above
      // silently changes what these indexes cover.
      IndexDefinition[] indices = 
        new IndexDefinition[] {
        new IndexDefinition("fcmitemhistory1", new ColumnDefinition[] {columns[0]}, DbSpace.Indexes){IsUnique = true},
        new IndexDefinition("fcmitemhistory2", new ColumnDefinition[] {columns[2], columns[3]}, DbSpace.Indexes),
        new IndexDefinition("fcmitemhistory3", new ColumnDefinition[] {columns[4]}, DbSpace.Indexes)
      };
      
      // The indexes and the table are both placed in the index space for this table, unlike the
      // other two tables.
      return new TableDefinition(TableName, columns, indices, DbSpace.Indexes, typeof(fcmitemhistory), "dranerel");
    }
    /// <summary>
    /// This initializer comes after the other static fields, so it runs last of them. _tableName is
    /// still null at that point and is filled in on demand.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
  }
}
