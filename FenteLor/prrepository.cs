namespace FenteLor
{
  using System;
  using Meldanix.Data;

  /// <summary>
  ///   Represents a record in the repository configuration table (prrepository).
  /// </summary>
  [Serializable()]
  public sealed class prrepository : Meldanix.Data.DataObject
  {
    #region Public Static Members
    
   /// <summary>
    /// A static class to hold available columns.
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// The repositorynum column.
      /// </summary>
      public static readonly IntegerColumn REPOSITORYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REPOSITORYNUM, prrepository._tableDef);

      /// <summary>
      /// The repositoryname column.
      /// </summary>
      public static readonly CharColumn REPOSITORYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.REPOSITORYNAME, prrepository._tableDef);

      /// <summary>
      /// The repositorydesc column.
      /// </summary>
      public static readonly VarcharColumn REPOSITORYDESC = DatabaseColumn.Create<VarcharColumn>(ColumnNames.REPOSITORYDESC, prrepository._tableDef);

      /// <summary>
      /// The repositoryrules column.
      /// </summary>
      public static readonly CharColumn REPOSITORYRULES = DatabaseColumn.Create<CharColumn>(ColumnNames.REPOSITORYRULES, prrepository._tableDef);

      /// <summary>
      /// The allowrequest column.
      /// </summary>
      public static readonly IntegerColumn ALLOWREQUEST = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ALLOWREQUEST, prrepository._tableDef);

      /// <summary>
      /// The overduenotify column.
      /// </summary>
      public static readonly IntegerColumn OVERDUENOTIFY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OVERDUENOTIFY, prrepository._tableDef);

      /// <summary>
      /// The checkoutlength column.
      /// </summary>
      public static readonly IntegerColumn CHECKOUTLENGTH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHECKOUTLENGTH, prrepository._tableDef);

      /// <summary>
      /// The checkouttype column.
      /// </summary>
      public static readonly IntegerColumn CHECKOUTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHECKOUTTYPE, prrepository._tableDef);

      /// <summary>
      /// The custodytype column.
      /// </summary>
      public static readonly IntegerColumn CUSTODYTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CUSTODYTYPE, prrepository._tableDef);

      /// <summary>
      /// The transferofcustody column.
      /// </summary>
      public static readonly IntegerColumn TRANSFEROFCUSTODY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRANSFEROFCUSTODY, prrepository._tableDef);

      /// <summary>
      /// The recheckoutbyself column.
      /// </summary>
      public static readonly IntegerColumn RECHECKOUTBYSELF = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RECHECKOUTBYSELF, prrepository._tableDef);

      /// <summary>
      /// The histcheckouts column.
      /// </summary>
      public static readonly IntegerColumn HISTCHECKOUTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HISTCHECKOUTS, prrepository._tableDef);

      /// <summary>
      /// The curcheckouts column.
      /// </summary>
      public static readonly IntegerColumn CURCHECKOUTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURCHECKOUTS, prrepository._tableDef);

      /// <summary>
      /// The pendcheckouts column.
      /// </summary>
      public static readonly IntegerColumn PENDCHECKOUTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PENDCHECKOUTS, prrepository._tableDef);

      /// <summary>
      /// The uniqueidname column.
      /// </summary>
      public static readonly CharColumn UNIQUEIDNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.UNIQUEIDNAME, prrepository._tableDef);

      /// <summary>
      /// The contentsdescname column.
      /// </summary>
      public static readonly CharColumn CONTENTSDESCNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.CONTENTSDESCNAME, prrepository._tableDef);

      /// <summary>
      /// The locationdescname column.
      /// </summary>
      public static readonly CharColumn LOCATIONDESCNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.LOCATIONDESCNAME, prrepository._tableDef);

      /// <summary>
      /// The sublocation1name column.
      /// </summary>
      public static readonly CharColumn SUBLOCATION1NAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SUBLOCATION1NAME, prrepository._tableDef);

      /// <summary>
      /// The sublocation2name column.
      /// </summary>
      public static readonly CharColumn SUBLOCATION2NAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SUBLOCATION2NAME, prrepository._tableDef);

      /// <summary>
      /// The sublocation3name column.
      /// </summary>
      public static readonly CharColumn SUBLOCATION3NAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SUBLOCATION3NAME, prrepository._tableDef);

      /// <summary>
      /// The sublocation4name column.
      /// </summary>
      public static readonly CharColumn SUBLOCATION4NAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SUBLOCATION4NAME, prrepository._tableDef);

      /// <summary>
      /// The flags column.
      /// </summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, prrepository._tableDef);

      /// <summary>
      /// The isoffsite column.
      /// </summary>
      public static readonly IntegerColumn ISOFFSITE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISOFFSITE, prrepository._tableDef);

      /// <summary>
      /// The pqueuenum column.
      /// </summary>
      public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PQUEUENUM, prrepository._tableDef);

      /// <summary>
      /// The itemtypenum column.
      /// </summary>
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, prrepository._tableDef);

      /// <summary>
      /// The facilitynum column.
      /// </summary>
      public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FACILITYNUM, prrepository._tableDef);

      /// <summary>
      /// All of the columns in this table.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
      {
        REPOSITORYNUM,
        REPOSITORYNAME,
        REPOSITORYDESC,
        REPOSITORYRULES,
        ALLOWREQUEST,
        OVERDUENOTIFY,
        CHECKOUTLENGTH,
        CHECKOUTTYPE,
        CUSTODYTYPE,
        TRANSFEROFCUSTODY,
        RECHECKOUTBYSELF,
        HISTCHECKOUTS,
        CURCHECKOUTS,
        PENDCHECKOUTS,
        UNIQUEIDNAME,
        CONTENTSDESCNAME,
        LOCATIONDESCNAME,
        SUBLOCATION1NAME,
        SUBLOCATION2NAME,
        SUBLOCATION3NAME,
        SUBLOCATION4NAME,
        FLAGS,
        ISOFFSITE,
        PQUEUENUM,
        ITEMTYPENUM,
        FACILITYNUM
      });
    }

    /// <summary>
    /// A static class to hold available column names.
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// The repositorynum column.
      /// </summary>
      public const string REPOSITORYNUM = "repositorynum";

      /// <summary>
      /// The repositoryname column.
      /// </summary>
      public const string REPOSITORYNAME = "repositoryname";

      /// <summary>
      /// The repositorydesc column.
      /// </summary>
      public const string REPOSITORYDESC = "repositorydesc";

      /// <summary>
      /// The repositoryrules column.
      /// </summary>
      public const string REPOSITORYRULES = "repositoryrules";

      /// <summary>
      /// The allowrequest column.
      /// </summary>
      public const string ALLOWREQUEST = "allowrequest";

      /// <summary>
      /// The overduenotify column.
      /// </summary>
      public const string OVERDUENOTIFY = "overduenotify";

      /// <summary>
      /// The checkoutlength column.
      /// </summary>
      public const string CHECKOUTLENGTH = "checkoutlength";

      /// <summary>
      /// The checkouttype column.
      /// </summary>
      public const string CHECKOUTTYPE = "checkouttype";

      /// <summary>
      /// The custodytype column.
      /// </summary>
      public const string CUSTODYTYPE = "custodytype";

      /// <summary>
      /// The transferofcustody column.
      /// </summary>
      public const string TRANSFEROFCUSTODY = "transferofcustody";

      /// <summary>
      /// The recheckoutbyself column.
      /// </summary>
      public const string RECHECKOUTBYSELF = "recheckoutbyself";

      /// <summary>
      /// The histcheckouts column.
      /// </summary>
      public const string HISTCHECKOUTS = "histcheckouts";

      /// <summary>
      /// The curcheckouts column.
      /// </summary>
      public const string CURCHECKOUTS = "curcheckouts";

      /// <summary>
      /// The pendcheckouts column.
      /// </summary>
      public const string PENDCHECKOUTS = "pendcheckouts";

      /// <summary>
      /// The uniqueidname column.
      /// </summary>
      public const string UNIQUEIDNAME = "uniqueidname";

      /// <summary>
      /// The contentsdescname column.
      /// </summary>
      public const string CONTENTSDESCNAME = "contentsdescname";

      /// <summary>
      /// The locationdescname column.
      /// </summary>
      public const string LOCATIONDESCNAME = "locationdescname";

      /// <summary>
      /// The sublocation1name column.
      /// </summary>
      public const string SUBLOCATION1NAME = "sublocation1name";

      /// <summary>
      /// The sublocation2name column.
      /// </summary>
      public const string SUBLOCATION2NAME = "sublocation2name";

      /// <summary>
      /// The sublocation3name column.
      /// </summary>
      public const string SUBLOCATION3NAME = "sublocation3name";

      /// <summary>
      /// The sublocation4name column.
      /// </summary>
      public const string SUBLOCATION4NAME = "sublocation4name";

      /// <summary>
      /// The flags column.
      /// </summary>
      public const string FLAGS = "flags";

      /// <summary>
      /// The isoffsite column.
      /// </summary>
      public const string ISOFFSITE = "isoffsite";

      /// <summary>
      /// The pqueuenum column.
      /// </summary>
      public const string PQUEUENUM = "pqueuenum";

      /// <summary>
      /// The itemtypenum column.
      /// </summary>
      public const string ITEMTYPENUM = "itemtypenum";

      /// <summary>
      /// The facilitynum column.
      /// </summary>
      public const string FACILITYNUM = "facilitynum";
    }
    #endregion
    
  #region Public Properties

    /// <summary>
    /// Gets or sets the value of the repositorynum column.
    /// </summary>
    public long repositorynum
    {
      get
      {
        return _repositorynum;
      }
      
      set
      {
        // Every setter passes its own column name, so a change is recorded against the correct
        // column. Reusing the wrong ColumnNames constant in a setter would attribute the change to
        // another column.
        setFieldIfDifferent(ref _repositorynum, value, ColumnNames.REPOSITORYNUM);
      }
    }

    /// <summary>
    /// Gets or sets the value of the repositoryname column.
    /// </summary>
    public string repositoryname
    {
      get
      {
        return _repositoryname;
      }
      
      set
      {
        setFieldIfDifferent(ref _repositoryname, value, ColumnNames.REPOSITORYNAME);
      }
    }

    /// <summary>
    /// Gets or sets the value of the repositorydesc column.
    /// </summary>
    public string repositorydesc
    {
      get
      {
        return _repositorydesc;
      }
      
      set
      {
        setFieldIfDifferent(ref _repositorydesc, value, ColumnNames.REPOSITORYDESC);
      }
    }

    /// <summary>
    /// Gets or sets the value of the repositoryrules column.
    /// </summary>
    public string repositoryrules
    {
      get
      {
        return _repositoryrules;
      }
      
      set
      {
        setFieldIfDifferent(ref _repositoryrules, value, ColumnNames.REPOSITORYRULES);
      }
    }

    /// <summary>
    /// Gets or sets the value of the allowrequest column.
    /// </summary>
    public long allowrequest
    {
      get
      {
        return _allowrequest;
      }
      
      set
      {
        setFieldIfDifferent(ref _allowrequest, value, ColumnNames.ALLOWREQUEST);
      }
    }

    /// <summary>
    /// Gets or sets the value of the overduenotify column.
    /// </summary>
    public long overduenotify
    {
      get
      {
        return _overduenotify;
      }
      
      set
      {
        setFieldIfDifferent(ref _overduenotify, value, ColumnNames.OVERDUENOTIFY);
      }
    }

    /// <summary>
    /// Gets or sets the value of the checkoutlength column.
    /// </summary>
    public long checkoutlength
    {
      get
      {
        return _checkoutlength;
      }
      
      set
      {
        setFieldIfDifferent(ref _checkoutlength, value, ColumnNames.CHECKOUTLENGTH);
      }
    }

    /// <summary>
    /// Gets or sets the value of the checkouttype column.
    /// </summary>
    public long checkouttype
    {
      get
      {
        return _checkouttype;
      }
      
      set
      {
        setFieldIfDifferent(ref _checkouttype, value, ColumnNames.CHECKOUTTYPE);
      }
    }

    /// <summary>
    /// Gets or sets the value of the custodytype column.
    /// </summary>
    public long custodytype
    {
      get
      {
        return _custodytype;
      }
      
      set
      {
        setFieldIfDifferent(ref _custodytype, value, ColumnNames.CUSTODYTYPE);
      }
    }

    /// <summary>
    /// Gets or sets the value of the transferofcustody column.
    /// </summary>
    public long transferofcustody
    {
      get
      {
        return _transferofcustody;
      }
      
      set
      {
        setFieldIfDifferent(ref _transferofcustody, value, ColumnNames.TRANSFEROFCUSTODY);
      }
    }

    /// <summary>
    /// Gets or sets the value of the recheckoutbyself column.
    /// </summary>
    public long recheckoutbyself
    {
      get
      {
        return _recheckoutbyself;
      }
      
      set
      {
        setFieldIfDifferent(ref _recheckoutbyself, value, ColumnNames.RECHECKOUTBYSELF);
      }
    }

    /// <summary>
    /// Gets or sets the value of the histcheckouts column.
    /// </summary>
    public long histcheckouts
    {
      get
      {
        return _histcheckouts;
      }
      
      set
      {
        setFieldIfDifferent(ref _histcheckouts, value, ColumnNames.HISTCHECKOUTS);
      }
    }

    /// <summary>
    /// Gets or sets the value of the curcheckouts column.
    /// </summary>
    public long curcheckouts
    {
      get
      {
        return _curcheckouts;
      }
      
      set
      {
        setFieldIfDifferent(ref _curcheckouts, value, ColumnNames.CURCHECKOUTS);
      }
    }

    /// <summary>
    /// Gets or sets the value of the pendcheckouts column.
    /// </summary>
    public long pendcheckouts
    {
      get
      {
        return _pendcheckouts;
      }
      
      set
      {
        setFieldIfDifferent(ref _pendcheckouts, value, ColumnNames.PENDCHECKOUTS);
      }
    }

    /// <summary>
    /// Gets or sets the value of the uniqueidname column.
    /// </summary>
    public string uniqueidname
    {
      get
      {
        return _uniqueidname;
      }
      
      set
      {
        setFieldIfDifferent(ref _uniqueidname, value, ColumnNames.UNIQUEIDNAME);
      }
    }

    /// <summary>
    /// Gets or sets the value of the contentsdescname column.
    /// </summary>
    public string contentsdescname
    {
      get
      {
        return _contentsdescname;
      }
      
      set
      {
        setFieldIfDifferent(ref _contentsdescname, value, ColumnNames.CONTENTSDESCNAME);
      }
    }

    /// <summary>
    /// Gets or sets the value of the locationdescname column.
    /// </summary>
    public string locationdescname
    {
      get
      {
        return _locationdescname;
      }
      
      set
      {
        setFieldIfDifferent(ref _locationdescname, value, ColumnNames.LOCATIONDESCNAME);
      }
    }

    /// <summary>
    /// Gets or sets the value of the sublocation1name column.
    /// </summary>
    public string sublocation1name
    {
      get
      {
        return _sublocation1name;
      }
      
      set
      {
        setFieldIfDifferent(ref _sublocation1name, value, ColumnNames.SUBLOCATION1NAME);
      }
    }

    /// <summary>
    /// Gets or sets the value of the sublocation2name column.
    /// </summary>
    public string sublocation2name
    {
      get
      {
        return _sublocation2name;
      }
      
      set
      {
        setFieldIfDifferent(ref _sublocation2name, value, ColumnNames.SUBLOCATION2NAME);
      }
    }

    /// <summary>
    /// Gets or sets the value of the sublocation3name column.
    /// </summary>
    public string sublocation3name
    {
      get
      {
        return _sublocation3name;
      }
      
      set
      {
        setFieldIfDifferent(ref _sublocation3name, value, ColumnNames.SUBLOCATION3NAME);
      }
    }

    /// <summary>
    /// Gets or sets the value of the sublocation4name column.
    /// </summary>
    public string sublocation4name
    {
      get
      {
        return _sublocation4name;
      }
      
      set
      {
        setFieldIfDifferent(ref _sublocation4name, value, ColumnNames.SUBLOCATION4NAME);
      }
    }

    /// <summary>
    /// Gets or sets the value of the flags column.
    /// </summary>
    public long flags
    {
      get
      {
        return _flags;
      }
      
      set
      {
        setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
      }
    }

    /// <summary>
    /// Gets or sets the value of the isoffsite column.
    /// </summary>
    public long isoffsite
    {
      get
      {
        return _isoffsite;
      }
      
      set
      {
        setFieldIfDifferent(ref _isoffsite, value, ColumnNames.ISOFFSITE);
      }
    }

    /// <summary>
    /// Gets or sets the value of the pqueuenum column.
    /// </summary>
    public long pqueuenum
    {
      get
      {
        return _pqueuenum;
      }
      
      set
      {
        setFieldIfDifferent(ref _pqueuenum, value, ColumnNames.PQUEUENUM);
      }
    }

    /// <summary>
    /// Gets or sets the value of the itemtypenum column.
    /// </summary>
    public long itemtypenum
    {
      get
      {
        return _itemtypenum;
      }
      
      set
      {
        setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM);
      }
    }

    /// <summary>
    /// Gets or sets the value of the facilitynum column.
    /// </summary>
    public long facilitynum
    {
      get
      {
        return _facilitynum;
      }
      
      set
      {
        setFieldIfDifferent(ref _facilitynum, value, ColumnNames.FACILITYNUM);
      }
    }

    #endregion

    #region Protected Methods
    
    /// <summary>
    /// Gets the <see cref="TableDefinition" /> for this <see cref="DataObject" />.
    /// </summary>
    /// <returns>The <see cref="TableDefinition" />.</returns>
    protected internal override TableDefinition GetTableDefinition()
    {
      // Every instance returns the same static definition, so the definition must not be changed
      // for one object.
      return _tableDef;
    }

    #endregion
    
    #region Public Static Properties
    
    /// <summary>
    /// Gets the table name for this <see cref="DataObject" />.
    /// </summary>
    public static string TableName
    {
      get
      {
        // The name is filled in on first use and is not locked. Two threads racing here can only
        // store the same string, because the value is always the type's name.
        if (_tableName == null)
        {
          // This is the class name "prrepository", which matches the name passed to
          // TableDefinition below. Renaming the class would change this value but not the
          // definition's table name.
          _tableName = typeof(prrepository).Name;
        }

        return _tableName;
      }
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Initializes database columns.
    /// </summary>
    /// <param name="builder">The <see cref="DatabaseColumnBuilder" />.</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The mapper receives the private fields by ref, so loading and saving read and write the
      // fields directly and skip the property setters. Each field must be paired with the Columns
      // entry whose ColumnDefinition names that same field.
      builder.SetMapAction((objectMapper) =>
      {
        // int/int
        objectMapper.MapColumn(ref _repositorynum, Columns.REPOSITORYNUM);
        // char/char
        objectMapper.MapColumn(ref _repositoryname, Columns.REPOSITORYNAME);
        // lvarchar/varchar
        objectMapper.MapColumn(ref _repositorydesc, Columns.REPOSITORYDESC);
        // char/char
        objectMapper.MapColumn(ref _repositoryrules, Columns.REPOSITORYRULES);
        // int/int
        objectMapper.MapColumn(ref _allowrequest, Columns.ALLOWREQUEST);
        // int/int
        objectMapper.MapColumn(ref _overduenotify, Columns.OVERDUENOTIFY);
        // int/int
        objectMapper.MapColumn(ref _checkoutlength, Columns.CHECKOUTLENGTH);
        // int/int
        objectMapper.MapColumn(ref _checkouttype, Columns.CHECKOUTTYPE);
        // int/int
        objectMapper.MapColumn(ref _custodytype, Columns.CUSTODYTYPE);
        // int/int
        objectMapper.MapColumn(ref _transferofcustody, Columns.TRANSFEROFCUSTODY);
        // int/int
        objectMapper.MapColumn(ref _recheckoutbyself, Columns.RECHECKOUTBYSELF);
        // int/int
        objectMapper.MapColumn(ref _histcheckouts, Columns.HISTCHECKOUTS);
        // int/int
        objectMapper.MapColumn(ref _curcheckouts, Columns.CURCHECKOUTS);
        // int/int
        objectMapper.MapColumn(ref _pendcheckouts, Columns.PENDCHECKOUTS);
        // char/char
        objectMapper.MapColumn(ref _uniqueidname, Columns.UNIQUEIDNAME);
        // char/char
        objectMapper.MapColumn(ref _contentsdescname, Columns.CONTENTSDESCNAME);
        // char/char
        objectMapper.MapColumn(ref _locationdescname, Columns.LOCATIONDESCNAME);
        // char/char
        objectMapper.MapColumn(ref _sublocation1name, Columns.SUBLOCATION1NAME);
        // char/char
        objectMapper.MapColumn(ref _sublocation2name, Columns.SUBLOCATION2NAME);
        // char/char
        objectMapper.MapColumn(ref _sublocation3name, Columns.SUBLOCATION3NAME);
        // char/char
        objectMapper.MapColumn(ref _sublocation4name, Columns.SUBLOCATION4NAME);
        // int/int
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        // int/int
        objectMapper.MapColumn(ref _isoffsite, Columns.ISOFFSITE);
        // int/int
        objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
        // int/int
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        // int/int
        objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
      });
    }

    /// <summary>
    /// Fill out the key for this object.
    /// </summary>
    /// <param name="dataSourceName">The data source name to use to fetch the key.</param>
    public override void SetMaxnumKey(String dataSourceName)
    {
      // Zero means no key has been assigned yet; a new instance starts at 0 because _repositorynum
      // has no initializer. Any nonzero value, including a negative one, is kept as it is, and
      // calling this again after a key was assigned does nothing.
      if (this.repositorynum == 0)
      {
        // The key comes from the legacy generator for the PRRepository entry and the given data
        // source. Each call for a new object asks the generator for a fresh value.
        // The key is assigned through the property rather than the field, so the change goes
        // through setFieldIfDifferent like any other edit.
        this.repositorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PRRepository);
      }
    }

    /// <summary>
    /// Property to determine if this table uses non standard key generation, if set, will need to update the overriden
    /// SetMaxnumKey above.
    /// </summary>
    public override bool UseNonStandardKeyGeneration => false;
    #endregion

    #region Initialization
    
    /// <summary>
    /// This static field is set by the outer type's static initializer, and every field of the
    /// nested Columns class reads it. initTableDef uses only the ColumnNames constants, which are
    /// compiled in and need no type initialization, so the definition is built before any column
    /// object needs it. If initTableDef ever refers to Columns, those columns would be created
    /// while _tableDef is still null.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    
    /// <summary>
    /// Default constructor that initialize all DataFields through the constructors
    /// or through the default initializers.
    /// </summary>
    public prrepository() : base()
    { }

    /// <summary>
    /// Builds the one shared table definition: every column with its type, size and backing field,
    /// the unique index on the key, and the table name. It runs once, from the static initializer,
    /// and its result is shared by every instance.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // table columns
      ColumnDefinition cd_repositorynum = new ColumnDefinition(ColumnNames.REPOSITORYNUM, DataType.Integer);
      // The backing field is named by a string here, so renaming the private field also means
      // updating this string. The same holds for every Property assignment below.
      cd_repositorynum.Property = "_repositorynum";
      // repositorynum is the only column marked primary. The unique index defined below is built
      // on this same column.
      cd_repositorynum.IsPrimary = true;
      cd_repositorynum.IsIdentity = false;
      // repositorynum is the only column with a nonzero MaxNumKey. Every other column sets it to
      // 0.
      cd_repositorynum.MaxNumKey = 155;
      // The Char lengths here (100, 255, 40 and 20) are the table's declared column sizes. The
      // string properties do not check length when a value is set.
      ColumnDefinition cd_repositoryname = new ColumnDefinition(ColumnNames.REPOSITORYNAME, DataType.Char, 100);
      cd_repositoryname.Property = "_repositoryname";
      cd_repositoryname.IsPrimary = false;
      cd_repositoryname.IsIdentity = false;
      cd_repositoryname.MaxNumKey = 0;
      // This column is declared LVarchar with a length of 64000, while the matching entry in
      // Columns is a VarcharColumn. The map comment "lvarchar/varchar" records this pairing.
      ColumnDefinition cd_repositorydesc = new ColumnDefinition(ColumnNames.REPOSITORYDESC, DataType.LVarchar, 64000);
      cd_repositorydesc.Property = "_repositorydesc";
      cd_repositorydesc.IsPrimary = false;
      cd_repositorydesc.IsIdentity = false;
      cd_repositorydesc.MaxNumKey = 0;
      ColumnDefinition cd_repositoryrules = new ColumnDefinition(ColumnNames.REPOSITORYRULES, DataType.Char, 255);
      cd_repositoryrules.Property = "_repositoryrules";
      cd_repositoryrules.IsPrimary = false;
      cd_repositoryrules.IsIdentity = false;
      cd_repositoryrules.MaxNumKey = 0;
      ColumnDefinition cd_allowrequest = new ColumnDefinition(ColumnNames.ALLOWREQUEST, DataType.Integer);
      cd_allowrequest.Property = "_allowrequest";
      cd_allowrequest.IsPrimary = false;
      cd_allowrequest.IsIdentity = false;
      cd_allowrequest.MaxNumKey = 0;
      ColumnDefinition cd_overduenotify = new ColumnDefinition(ColumnNames.OVERDUENOTIFY, DataType.Integer);
      cd_overduenotify.Property = "_overduenotify";
      cd_overduenotify.IsPrimary = false;
      cd_overduenotify.IsIdentity = false;
      cd_overduenotify.MaxNumKey = 0;
      ColumnDefinition cd_checkoutlength = new ColumnDefinition(ColumnNames.CHECKOUTLENGTH, DataType.Integer);
      cd_checkoutlength.Property = "_checkoutlength";
      cd_checkoutlength.IsPrimary = false;
      cd_checkoutlength.IsIdentity = false;
      cd_checkoutlength.MaxNumKey = 0;
      ColumnDefinition cd_checkouttype = new ColumnDefinition(ColumnNames.CHECKOUTTYPE, DataType.Integer);
      cd_checkouttype.Property = "_checkouttype";
      cd_checkouttype.IsPrimary = false;
      cd_checkouttype.IsIdentity = false;
      cd_checkouttype.MaxNumKey = 0;
      ColumnDefinition cd_custodytype = new ColumnDefinition(ColumnNames.CUSTODYTYPE, DataType.Integer);
      cd_custodytype.Property = "_custodytype";
      cd_custodytype.IsPrimary = false;
      cd_custodytype.IsIdentity = false;
      cd_custodytype.MaxNumKey = 0;
      ColumnDefinition cd_transferofcustody = new ColumnDefinition(ColumnNames.TRANSFEROFCUSTODY, DataType.Integer);
      cd_transferofcustody.Property = "_transferofcustody";
      cd_transferofcustody.IsPrimary = false;
      cd_transferofcustody.IsIdentity = false;
      cd_transferofcustody.MaxNumKey = 0;
      ColumnDefinition cd_recheckoutbyself = new ColumnDefinition(ColumnNames.RECHECKOUTBYSELF, DataType.Integer);
      cd_recheckoutbyself.Property = "_recheckoutbyself";
      cd_recheckoutbyself.IsPrimary = false;
      cd_recheckoutbyself.IsIdentity = false;
      cd_recheckoutbyself.MaxNumKey = 0;
      ColumnDefinition cd_histcheckouts = new ColumnDefinition(ColumnNames.HISTCHECKOUTS, DataType.Integer);
      cd_histcheckouts.Property = "_histcheckouts";
      cd_histcheckouts.IsPrimary = false;
      cd_histcheckouts.IsIdentity = false;
      cd_histcheckouts.MaxNumKey = 0;
      ColumnDefinition cd_curcheckouts = new ColumnDefinition(ColumnNames.CURCHECKOUTS, DataType.Integer);
      cd_curcheckouts.Property = "_curcheckouts";
      cd_curcheckouts.IsPrimary = false;
      cd_curcheckouts.IsIdentity = false;
      cd_curcheckouts.MaxNumKey = 0;
      ColumnDefinition cd_pendcheckouts = new ColumnDefinition(ColumnNames.PENDCHECKOUTS, DataType.Integer);
      cd_pendcheckouts.Property = "_pendcheckouts";
      cd_pendcheckouts.IsPrimary = false;
      cd_pendcheckouts.IsIdentity = false;
      cd_pendcheckouts.MaxNumKey = 0;
      ColumnDefinition cd_uniqueidname = new ColumnDefinition(ColumnNames.UNIQUEIDNAME, DataType.Char, 40);
      cd_uniqueidname.Property = "_uniqueidname";
      cd_uniqueidname.IsPrimary = false;
      cd_uniqueidname.IsIdentity = false;
      cd_uniqueidname.MaxNumKey = 0;
      ColumnDefinition cd_contentsdescname = new ColumnDefinition(ColumnNames.CONTENTSDESCNAME, DataType.Char, 40);
      cd_contentsdescname.Property = "_contentsdescname";
      cd_contentsdescname.IsPrimary = false;
      cd_contentsdescname.IsIdentity = false;
      cd_contentsdescname.MaxNumKey = 0;
      ColumnDefinition cd_locationdescname = new ColumnDefinition(ColumnNames.LOCATIONDESCNAME, DataType.Char, 40);
      cd_locationdescname.Property = "_locationdescname";
      cd_locationdescname.IsPrimary = false;
      cd_locationdescname.IsIdentity = false;
      cd_locationdescname.MaxNumKey = 0;
      ColumnDefinition cd_sublocation1name = new ColumnDefinition(ColumnNames.SUBLOCATION1NAME, DataType.Char, 20);
      cd_sublocation1name.Property = "_sublocation1name";
      cd_sublocation1name.IsPrimary = false;
      cd_sublocation1name.IsIdentity = false;
      cd_sublocation1name.MaxNumKey = 0;
      ColumnDefinition cd_sublocation2name = new ColumnDefinition(ColumnNames.SUBLOCATION2NAME, DataType.Char, 20);
      cd_sublocation2name.Property = "_sublocation2name";
      cd_sublocation2name.IsPrimary = false;
      cd_sublocation2name.IsIdentity = false;
      cd_sublocation2name.MaxNumKey = 0;
      ColumnDefinition cd_sublocation3name = new ColumnDefinition(ColumnNames.SUBLOCATION3NAME, DataType.Char, 20);
      cd_sublocation3name.Property = "_sublocation3name";
      cd_sublocation3name.IsPrimary = false;
      cd_sublocation3name.IsIdentity = false;
      cd_sublocation3name.MaxNumKey = 0;
      ColumnDefinition cd_sublocation4name = new ColumnDefinition(ColumnNames.SUBLOCATION4NAME, DataType.Char, 20);
      cd_sublocation4name.Property = "_sublocation4name";
      cd_sublocation4name.IsPrimary = false;
      cd_sublocation4name.IsIdentity = false;
      cd_sublocation4name.MaxNumKey = 0;
      ColumnDefinition cd_flags = new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer);
      cd_flags.Property = "_flags";
      cd_flags.IsPrimary = false;
      cd_flags.IsIdentity = false;
      cd_flags.MaxNumKey = 0;
      ColumnDefinition cd_isoffsite = new ColumnDefinition(ColumnNames.ISOFFSITE, DataType.Integer);
      cd_isoffsite.Property = "_isoffsite";
      cd_isoffsite.IsPrimary = false;
      cd_isoffsite.IsIdentity = false;
      cd_isoffsite.MaxNumKey = 0;
      ColumnDefinition cd_pqueuenum = new ColumnDefinition(ColumnNames.PQUEUENUM, DataType.Integer);
      cd_pqueuenum.Property = "_pqueuenum";
      cd_pqueuenum.IsPrimary = false;
      cd_pqueuenum.IsIdentity = false;
      cd_pqueuenum.MaxNumKey = 0;
      ColumnDefinition cd_itemtypenum = new ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.Integer);
      cd_itemtypenum.Property = "_itemtypenum";
      cd_itemtypenum.IsPrimary = false;
      cd_itemtypenum.IsIdentity = false;
      cd_itemtypenum.MaxNumKey = 0;
      ColumnDefinition cd_facilitynum = new ColumnDefinition(ColumnNames.FACILITYNUM, DataType.Integer);
      cd_facilitynum.Property = "_facilitynum";
      cd_facilitynum.IsPrimary = false;
      cd_facilitynum.IsIdentity = false;
      cd_facilitynum.MaxNumKey = 0;
      
      // table-level indexes
      IndexDefinition[] indexes = new IndexDefinition[]
      {
        new IndexDefinition("prrepository1", 
          new ColumnDefinition[] { cd_repositorynum }, 
          DbSpace.DataSpace)
                {
                    // The table's only index, "prrepository1", is unique on repositorynum. A
                    // duplicate key therefore fails when the row is written.
                    IsUnique = true
                }
      };
      
      // Now create the Table definition
      TableDefinition table = new TableDefinition("prrepository",
        new ColumnDefinition[]
      {
        cd_repositorynum,
        cd_repositoryname,
        cd_repositorydesc,
        cd_repositoryrules,
        cd_allowrequest,
        cd_overduenotify,
        cd_checkoutlength,
        cd_checkouttype,
        cd_custodytype,
        cd_transferofcustody,
        cd_recheckoutbyself,
        cd_histcheckouts,
        cd_curcheckouts,
        cd_pendcheckouts,
        cd_uniqueidname,
        cd_contentsdescname,
        cd_locationdescname,
        cd_sublocation1name,
        cd_sublocation2name,
        cd_sublocation3name,
        cd_sublocation4name,
        cd_flags,
        cd_isoffsite,
        cd_pqueuenum,
        cd_itemtypenum,
        cd_facilitynum
      }, indexes, DbSpace.DataSpace, typeof(prrepository), "dranerel");
      
      // The returned definition becomes _tableDef, the value that GetTableDefinition and the
      // Columns fields use.
      return table;
    }
    #endregion

    #region Data Members
    
    private static string _tableName;
    /// <summary>
    /// Its default of 0 is what SetMaxnumKey reads as "no key yet".
    /// </summary>
    private long _repositorynum;
    /// <summary>
    /// String fields start at the shared default string rather than null. The numeric fields below
    /// start at 0.
    /// </summary>
    private string _repositoryname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _repositorydesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _repositoryrules = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Numeric properties are long, while their columns are declared Integer, as the "int/int" map
    /// comments show.
    /// </summary>
    private long _allowrequest;
    private long _overduenotify;
    private long _checkoutlength;
    private long _checkouttype;
    private long _custodytype;
    private long _transferofcustody;
    private long _recheckoutbyself;
    private long _histcheckouts;
    private long _curcheckouts;
    private long _pendcheckouts;
    private string _uniqueidname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _contentsdescname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _locationdescname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _sublocation1name = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _sublocation2name = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _sublocation3name = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _sublocation4name = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags;
    private long _isoffsite;
    private long _pqueuenum;
    private long _itemtypenum;
    private long _facilitynum;
    
    #endregion
  }
}
