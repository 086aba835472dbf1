namespace FenteLor {
  using System;
  using Meldanix.Data;
  using FenteLor.Common;

  /// <summary>
  /// cbwkstemplate - builder class for the cbwkstemplate database table.
  ///
  /// Template used for user workspaces.
  /// </summary>
  [Serializable]
  public sealed class cbwkstemplate : DataObject {
    /// <summary>
    /// Each long field is stored in a column declared DataType.INT in initTableDef, so these values
    /// must fit that column type even though the field is 64-bit.
    /// </summary>
    private long _wkstemplatenum;
    private long _defoptions;
    private long _wksrights;
    private long _docrights;
    private long _wvrights;
    private long _threadrights;
    private long _meetingrights;
    /// <summary>
    /// Filled on first read of TableName and never reset; it stays null until then.
    /// </summary>
    private static string _tableName;

    /// <summary>
    /// Returns the table definition for this object.
    /// </summary>
    protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition () {
      // Returns the shared static definition, so every instance of this class reports the same
      // table layout.
      return _tableDef;
    }

    /// <summary>
    /// Worksurface type identifier.
    /// Primary Key.
    /// </summary>
    public long wkstemplatenum {
      get {
        // Zero means no key has been assigned yet; SetMaxnumKey treats only zero as missing.
        return this._wkstemplatenum;
      }
      set {
        // Writing through setFieldIfDifferent, here and in the other setters, lets the base class
        // see only real changes; assigning the backing field directly would skip that.
        setFieldIfDifferent<long> (ref this._wkstemplatenum, value, "wkstemplatenum");
      }
    }

    /// <summary>
    /// Name of the worksurface.
    /// </summary>
    public string wkstemplatename {
      get {
        return this._wkstemplatename;
      }
      set {
        setFieldIfDifferent<string> (ref this._wkstemplatename, value, "wkstemplatename");
      }
    }

    /// <summary>
    /// Description of the worksurface.
    /// </summary>
    public string wksdescription {
      get {
        return this._wksdescription;
      }
      set {
        setFieldIfDifferent<string> (ref this._wksdescription, value, "wksdescription");
      }
    }

    /// <summary>
    /// Worksurface options that are specific to the current user's worksurface instance.
    /// </summary>
    public long defoptions {
      get {
        return this._defoptions;
      }
      set {
        setFieldIfDifferent<long> (ref this._defoptions, value, "defoptions");
      }
    }

    /// <summary>
    /// Rights & restrictions assigned to the user on the worksurface level, for global actions.
    /// </summary>
    public long wksrights {
      get {
        return this._wksrights;
      }
      set {
        setFieldIfDifferent<long> (ref this._wksrights, value, "wksrights");
      }
    }

    /// <summary>
    /// Rights & restrictions assigned to the user for actions within documents in the worksurface.
    /// </summary>
    public long docrights {
      get {
        return this._docrights;
      }
      set {
        setFieldIfDifferent<long> (ref this._docrights, value, "docrights");
      }
    }

    /// <summary>
    /// Rights & restrictions assigned to the user for actions within the worksurface.
    /// </summary>
    public long wvrights {
      get {
        return this._wvrights;
      }
      set {
        setFieldIfDifferent<long> (ref this._wvrights, value, "wvrights");
      }
    }

    /// <summary>
    /// Rights & restrictions assigned to the user for actions within threads in the worksurface.
    /// </summary>
    public long threadrights {
      get {
        return this._threadrights;
      }
      set {
        setFieldIfDifferent<long> (ref this._threadrights, value, "threadrights");
      }
    }

    /// <summary>
    /// Rights & restrictions assigned to the user on the worksurface level, for global actions.
    /// </summary>
    public long meetingrights {
      get {
        return this._meetingrights;
      }
      set {
        setFieldIfDifferent<long> (ref this._meetingrights, value, "meetingrights");
      }
    }

    /// <summary>
    /// Welcome message associated with the worksurface.
    /// </summary>
    public string welcomemsg {
      get {
        return this._welcomemsg;
      }
      set {
        setFieldIfDifferent<string> (ref this._welcomemsg, value, "welcomemsg");
      }
    }

    /// <summary>
    ///  Name of the Table
    /// </summary>
    public static string TableName {
        get
        {
            // Two threads may both see null and both assign, but both write the same class name,
            // so the result is the same.
            if (_tableName is null)
            {                                                  
                // The class name equals the table name passed to TableDefinition, so renaming the
                // class changes what TableName returns.
                _tableName = typeof (cbwkstemplate).Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// The table definition for this object.
    /// </summary>
    [NonSerialized]
    static global::Meldanix.Data.TableDefinition _tableDef = initTableDef ();

    /// <summary>
    /// The database column objects that can be used when building a SqlQuery.
    /// </summary>
    public static class Columns {
      /// <summary>
      /// Column objects are built from _tableDef. Reaching this nested class first triggers the
      /// outer static initializer, so _tableDef is already set when these run.
      /// </summary>
      public static readonly global::Meldanix.Data.IntegerColumn WKSTEMPLATENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("wkstemplatenum", _tableDef);
      public static readonly global::Meldanix.Data.CharColumn WKSTEMPLATENAME = DatabaseColumn.Create<global::Meldanix.Data.CharColumn> ("wkstemplatename", _tableDef);
      public static readonly global::Meldanix.Data.CharColumn WKSDESCRIPTION = DatabaseColumn.Create<global::Meldanix.Data.CharColumn> ("wksdescription", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn DEFOPTIONS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("defoptions", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn WKSRIGHTS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("wksrights", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn DOCRIGHTS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("docrights", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn WVRIGHTS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("wvrights", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn THREADRIGHTS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("threadrights", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn MEETINGRIGHTS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("meetingrights", _tableDef);
      public static readonly global::Meldanix.Data.VarcharColumn WELCOMEMSG = DatabaseColumn.Create<global::Meldanix.Data.VarcharColumn> ("welcomemsg", _tableDef);
      /// <summary>
      /// All lists the same ten columns in the same order as colDefs in initTableDef; add or remove
      /// a column in both places.
      /// </summary>
      public static readonly global::Meldanix.Data.AllColumns All = DatabaseColumn.Create (new DatabaseColumn[] {
        WKSTEMPLATENUM,
        WKSTEMPLATENAME,
        WKSDESCRIPTION,
        DEFOPTIONS,
        WKSRIGHTS,
        DOCRIGHTS,
        WVRIGHTS,
        THREADRIGHTS,
        MEETINGRIGHTS,
        WELCOMEMSG
      });
    }

    /// <summary>
    /// String constants for the database column names
    /// </summary>
    public static class ColumnNames {
      /// <summary>
      /// These strings must match the names given to ColumnDefinition in initTableDef, or lookups
      /// by name will not find the column.
      /// </summary>
      public const string WKSTEMPLATENUM = "wkstemplatenum";
      public const string WKSTEMPLATENAME = "wkstemplatename";
      public const string WKSDESCRIPTION = "wksdescription";
      public const string DEFOPTIONS = "defoptions";
      public const string WKSRIGHTS = "wksrights";
      public const string DOCRIGHTS = "docrights";
      public const string WVRIGHTS = "wvrights";
      public const string THREADRIGHTS = "threadrights";
      public const string MEETINGRIGHTS = "meetingrights";
      public const string WELCOMEMSG = "welcomemsg";
    }

    /// <summary>
    /// Initializes the columns that can be accessed from the data object properties.
    /// </summary>
    protected override void InitializeColumns (DatabaseColumnBuilder builder) {
      // The map action binds each column to a backing field by reference, so renaming a field here
      // also requires changing its Property string in initTableDef.
      builder.SetMapAction (objectMapper => {
        objectMapper.MapColumn (ref this._wkstemplatenum,
                                                Columns.WKSTEMPLATENUM);
        objectMapper.MapColumn (ref this._wkstemplatename,
                                                Columns.WKSTEMPLATENAME);
        objectMapper.MapColumn (ref this._wksdescription,
                                                Columns.WKSDESCRIPTION);
        objectMapper.MapColumn (ref this._defoptions,
                                                Columns.DEFOPTIONS);
        objectMapper.MapColumn (ref this._wksrights,
                                                Columns.WKSRIGHTS);
        objectMapper.MapColumn (ref this._docrights,
                                                Columns.DOCRIGHTS);
        objectMapper.MapColumn (ref this._wvrights,
                                                Columns.WVRIGHTS);
        objectMapper.MapColumn (ref this._threadrights,
                                                Columns.THREADRIGHTS);
        objectMapper.MapColumn (ref this._meetingrights,
                                                Columns.MEETINGRIGHTS);
        objectMapper.MapColumn (ref this._welcomemsg,
                                                Columns.WELCOMEMSG);
      });
    }

    /// <summary>
    /// Sets the max key for the primary key.
    /// </summary>
    public override void SetMaxnumKey (String dataSourceName) {
        // Only a zero key is replaced, so a key the caller has already set is kept and never
        // overwritten. Calling this twice on the same object asks the generator only once.
        if ((wkstemplatenum == 0)) {
          // The key comes from the generator named by LegacyKeys.WksTemplateNum, not from a
          // database identity column; this matches IsIdentity being false on the key column.
          // Assigned through the property so the new key is recorded as a changed field.
          this.wkstemplatenum = KeyGenerator.GenerateLegacyKey (dataSourceName ,
                                                          LegacyKeys.WksTemplateNum);
      }
    }

    /// <summary>
    /// If the table uses column(s) to generate key value.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
        get {
            // False, so this table relies on the standard key path through SetMaxnumKey rather
            // than on values from other columns.
            return false;
        }
    }

    /// <summary>
    /// Returns the table definition for this object.
    /// </summary>
    internal static TableDefinition initTableDef () {
      // The array size must equal the number of columns defined below; an unfilled slot would stay
      // null.
      ColumnDefinition[] colDefs = new ColumnDefinition[10];
      colDefs [0] = new ColumnDefinition ("wkstemplatenum", DataType.INT);
      // Property names the private backing field as a string, so the compiler will not catch a
      // mismatch after a rename.
      colDefs [0].Property = "_wkstemplatenum";
      colDefs [0].IsPrimary = true;
      colDefs [0].IsIdentity = false;
      // Only the primary key column carries a nonzero MaxNumKey; every other column sets it to
      // zero.
      colDefs [0].MaxNumKey = 218;
      // The 255 length matches the CharColumn declared for this name in Columns.
      colDefs [1] = new ColumnDefinition ("wkstemplatename", DataType.CHAR, 255);
      colDefs [1].Property = "_wkstemplatename";
      colDefs [1].IsPrimary = false;
      colDefs [1].IsIdentity = false;
      colDefs [1].MaxNumKey = 0;
      colDefs [2] = new ColumnDefinition ("wksdescription", DataType.CHAR, 255);
      colDefs [2].Property = "_wksdescription";
      colDefs [2].IsPrimary = false;
      colDefs [2].IsIdentity = false;
      colDefs [2].MaxNumKey = 0;
      colDefs [3] = new ColumnDefinition ("defoptions", DataType.INT);
      colDefs [3].Property = "_defoptions";
      colDefs [3].IsPrimary = false;
      colDefs [3].IsIdentity = false;
      colDefs [3].MaxNumKey = 0;
      colDefs [4] = new ColumnDefinition ("wksrights", DataType.INT);
      colDefs [4].Property = "_wksrights";
      colDefs [4].IsPrimary = false;
      colDefs [4].IsIdentity = false;
      colDefs [4].MaxNumKey = 0;
      colDefs [5] = new ColumnDefinition ("docrights", DataType.INT);
      colDefs [5].Property = "_docrights";
      colDefs [5].IsPrimary = false;
      colDefs [5].IsIdentity = false;
      colDefs [5].MaxNumKey = 0;
      colDefs [6] = new ColumnDefinition ("wvrights", DataType.INT);
      colDefs [6].Property = "_wvrights";
      colDefs [6].IsPrimary = false;
      colDefs [6].IsIdentity = false;
      colDefs [6].MaxNumKey = 0;
      colDefs [7] = new ColumnDefinition ("threadrights", DataType.INT);
      colDefs [7].Property = "_threadrights";
      colDefs [7].IsPrimary = false;
      colDefs [7].IsIdentity = false;
      colDefs [7].MaxNumKey = 0;
      colDefs [8] = new ColumnDefinition ("meetingrights", DataType.INT);
      colDefs [8].Property = "_meetingrights";
      colDefs [8].IsPrimary = false;
      colDefs [8].IsIdentity = false;
      colDefs [8].MaxNumKey = 0;
      // Welcome text is the only VARCHAR column, sized at 64000, while the name and description
      // are fixed CHAR 255.
      colDefs [9] = new ColumnDefinition ("welcomemsg", DataType.VARCHAR, 64000);
      colDefs [9].Property = "_welcomemsg";
      colDefs [9].IsPrimary = false;
      colDefs [9].IsIdentity = false;
      colDefs [9].MaxNumKey = 0;
      // A single index covers the primary key alone.
      IndexDefinition[] cbwkstemplate_IndexDefs = new IndexDefinition[1];
      cbwkstemplate_IndexDefs [0] =
        new IndexDefinition (
          "cbwkstemplate1",
          new ColumnDefinition[] {
           colDefs[0]
          },
          DbSpace.CBDTA);
      // Marked unique, so two rows with the same wkstemplatenum cannot both exist.
      cbwkstemplate_IndexDefs [0].IsUnique = true;
      return new TableDefinition (
          "cbwkstemplate",
          colDefs,
          cbwkstemplate_IndexDefs,
          DbSpace.CBDTA,
          typeof (cbwkstemplate),
          "dranerel");
    }

    /// <summary>
    /// These instance initializers run on every construction, whatever their position in the file,
    /// so new objects start with the shared default string rather than null.
    /// </summary>
    private string _wkstemplatename =  Default.ONBASE_DEFAULT_STRING;
    private string _wksdescription =  Default.ONBASE_DEFAULT_STRING;
    private string _welcomemsg =  Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Initializes a new cbwkstemplate.
    /// </summary>
    public cbwkstemplate () { }

  }
} /* CBWkstemplate */
