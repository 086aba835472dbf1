namespace FenteLor {
  using System;
  using Meldanix.Data;
  using FenteLor.Common;

  /// <summary>
  /// cbwkstemplateuser - builder class for the cbwkstemplateuser database table.
  ///
  /// Bootstrapping table that links a connection board user to a worksurface template.
  /// </summary>
  [Serializable]
  public sealed class cbwkstemplateuser : DataObject {
    /// <summary>
    /// Both wkstemplatenum and usernum form the key, and each is stored in an INT column despite
    /// the long field.
    /// </summary>
    private long _wkstemplatenum;
    private long _usernum;
    private long _wksrights;
    private long _docrights;
    private long _wvrights;
    private long _threadrights;
    private long _wksoptions;
    private long _meetingrights;
    private static string _tableName;

    /// <summary>
    /// Returns the table definition for this object.
    /// </summary>
    protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition () {
      // Returns the static definition shared by all instances.
      return _tableDef;
    }

    /// <summary>
    /// Worksurface type identifier.
    /// Part of the primary key.
    /// </summary>
    public long wkstemplatenum {
      get {
        return this._wkstemplatenum;
      }
      set {
        setFieldIfDifferent<long> (ref this._wkstemplatenum, value, "wkstemplatenum");
      }
    }

    /// <summary>
    /// User identifier.  If this is set to -1, it indicates that this record is the default setting for users that are not permitted on this worksurface.
    /// Part of the primary key.
    /// </summary>
    public long usernum {
      // A negative value is a real key here, so code must not treat negative usernum as unset.
      get {
        return this._usernum;
      }
      set {
        setFieldIfDifferent<long> (ref this._usernum, value, "usernum");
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
    /// Worksurface options that are specific to that specific user's ability to use the worksurface.
    /// </summary>
    public long wksoptions {
      get {
        return this._wksoptions;
      }
      set {
        setFieldIfDifferent<long> (ref this._wksoptions, value, "wksoptions");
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
    ///  Name of the Table
    /// </summary>
    public static string TableName {
        get
        {
            // A race here only repeats the same assignment.
            if (_tableName is null)
            {                                                  
                // Matches the table name given in initTableDef.
                _tableName = typeof (cbwkstemplateuser).Name;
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
      /// Built from _tableDef, which the outer static initializer has already filled.
      /// </summary>
      public static readonly global::Meldanix.Data.IntegerColumn WKSTEMPLATENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("wkstemplatenum", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("usernum", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn WKSRIGHTS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("wksrights", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn DOCRIGHTS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("docrights", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn WVRIGHTS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("wvrights", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn THREADRIGHTS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("threadrights", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn WKSOPTIONS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("wksoptions", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn MEETINGRIGHTS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("meetingrights", _tableDef);
      /// <summary>
      /// Keep this list, colDefs and ColumnNames in the same order with the same eight names.
      /// </summary>
      public static readonly global::Meldanix.Data.AllColumns All = DatabaseColumn.Create (new DatabaseColumn[] {
        WKSTEMPLATENUM,
        USERNUM,
        WKSRIGHTS,
        DOCRIGHTS,
        WVRIGHTS,
        THREADRIGHTS,
        WKSOPTIONS,
        MEETINGRIGHTS
      });
    }

    /// <summary>
    /// String constants for the database column names
    /// </summary>
    public static class ColumnNames {
      public const string WKSTEMPLATENUM = "wkstemplatenum";
      public const string USERNUM = "usernum";
      public const string WKSRIGHTS = "wksrights";
      public const string DOCRIGHTS = "docrights";
      public const string WVRIGHTS = "wvrights";
      public const string THREADRIGHTS = "threadrights";
      public const string WKSOPTIONS = "wksoptions";
      public const string MEETINGRIGHTS = "meetingrights";
    }

    /// <summary>
    /// Initializes the columns that can be accessed from the data object properties.
    /// </summary>
    protected override void InitializeColumns (DatabaseColumnBuilder builder) {
      // Each mapped field must also have its name in a Property string in initTableDef.
      builder.SetMapAction (objectMapper => {
        objectMapper.MapColumn (ref this._wkstemplatenum,
                                                Columns.WKSTEMPLATENUM);
        objectMapper.MapColumn (ref this._usernum,
                                                Columns.USERNUM);
        objectMapper.MapColumn (ref this._wksrights,
                                                Columns.WKSRIGHTS);
        objectMapper.MapColumn (ref this._docrights,
                                                Columns.DOCRIGHTS);
        objectMapper.MapColumn (ref this._wvrights,
                                                Columns.WVRIGHTS);
        objectMapper.MapColumn (ref this._threadrights,
                                                Columns.THREADRIGHTS);
        objectMapper.MapColumn (ref this._wksoptions,
                                                Columns.WKSOPTIONS);
        objectMapper.MapColumn (ref this._meetingrights,
                                                Columns.MEETINGRIGHTS);
      });
    }

    /// <summary>
    /// Sets the max key for the primary key.
    /// </summary>
    public override void SetMaxnumKey (String dataSourceName) {
    }

    /// <summary>
    /// If the table uses column(s) to generate key value.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
        get {
            // False, and with no generated key the composite key comes entirely from the caller.
            return false;
        }
    }

    /// <summary>
    /// Returns the table definition for this object.
    /// </summary>
    internal static TableDefinition initTableDef () {
      // Eight slots, one per column; the array size must track the column list.
      ColumnDefinition[] colDefs = new ColumnDefinition[8];
      colDefs [0] = new ColumnDefinition ("wkstemplatenum", DataType.INT);
      colDefs [0].Property = "_wkstemplatenum";
      // Two columns are flagged IsPrimary, and together they make the composite key.
      colDefs [0].IsPrimary = true;
      colDefs [0].IsIdentity = false;
      // Both key columns keep MaxNumKey at zero, consistent with no generated key.
      colDefs [0].MaxNumKey = 0;
      colDefs [1] = new ColumnDefinition ("usernum", DataType.INT);
      colDefs [1].Property = "_usernum";
      colDefs [1].IsPrimary = true;
      colDefs [1].IsIdentity = false;
      colDefs [1].MaxNumKey = 0;
      colDefs [2] = new ColumnDefinition ("wksrights", DataType.INT);
      colDefs [2].Property = "_wksrights";
      colDefs [2].IsPrimary = false;
      colDefs [2].IsIdentity = false;
      colDefs [2].MaxNumKey = 0;
      colDefs [3] = new ColumnDefinition ("docrights", DataType.INT);
      colDefs [3].Property = "_docrights";
      colDefs [3].IsPrimary = false;
      colDefs [3].IsIdentity = false;
      colDefs [3].MaxNumKey = 0;
      colDefs [4] = new ColumnDefinition ("wvrights", DataType.INT);
      colDefs [4].Property = "_wvrights";
      colDefs [4].IsPrimary = false;
      colDefs [4].IsIdentity = false;
      colDefs [4].MaxNumKey = 0;
      colDefs [5] = new ColumnDefinition ("threadrights", DataType.INT);
      colDefs [5].Property = "_threadrights";
      colDefs [5].IsPrimary = false;
      colDefs [5].IsIdentity = false;
      colDefs [5].MaxNumKey = 0;
      colDefs [6] = new ColumnDefinition ("wksoptions", DataType.INT);
      colDefs [6].Property = "_wksoptions";
      colDefs [6].IsPrimary = false;
      colDefs [6].IsIdentity = false;
      colDefs [6].MaxNumKey = 0;
      colDefs [7] = new ColumnDefinition ("meetingrights", DataType.INT);
      colDefs [7].Property = "_meetingrights";
      colDefs [7].IsPrimary = false;
      colDefs [7].IsIdentity = false;
      colDefs [7].MaxNumKey = 0;
      // A single index covers the key pair in order, template first and then user.
      IndexDefinition[] cbwkstemplateuser_IndexDefs = new IndexDefinition[1];
      // IsUnique is left unset on this index, unlike cbwkstemplate1.
      cbwkstemplateuser_IndexDefs [0] =
        new IndexDefinition (
          "cbwkstemplateuser1",
          new ColumnDefinition[] {
           colDefs[0],
           colDefs[1]
          },
          DbSpace.CBDTA);
      return new TableDefinition (
          "cbwkstemplateuser",
          colDefs,
          cbwkstemplateuser_IndexDefs,
          DbSpace.CBDTA,
          typeof (cbwkstemplateuser),
          "dranerel");
    }

    /// <summary>
    /// Initializes a new cbwkstemplateuser.
    /// </summary>
    public cbwkstemplateuser () { }

  }
} /* CBWkstemplateuser */
