namespace FenteLor {
  using System;
  using Meldanix.Data;
  using FenteLor.Common;

  /// <summary>
  /// cbwkstmplfldr - builder class for the cbwkstmplfldr database table.
  ///
  /// Connection Board template worksurface folders.
  /// </summary>
  [Serializable]
  public sealed class cbwkstmplfldr : DataObject {
    /// <summary>
    /// Each row holds its own key, its owning template and its parent folder, which together
    /// describe the folder tree of one template.
    /// </summary>
    private long _cbwkstmplfldrnum;
    private long _wkstemplatenum;
    private long _incbtmplfldrnum;
    private static string _tableName;

    /// <summary>
    /// Returns the table definition for this object.
    /// </summary>
    protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition () {
      // Shared static definition for all folder rows.
      return _tableDef;
    }

    /// <summary>
    /// Unique identifier for a template worksurface folder.
    /// Primary Key.
    /// </summary>
    public long cbwkstmplfldrnum {
      get {
        return this._cbwkstmplfldrnum;
      }
      set {
        setFieldIfDifferent<long> (ref this._cbwkstmplfldrnum, value, "cbwkstmplfldrnum");
      }
    }

    /// <summary>
    /// Foreign key associating this folder with a template worksurface type.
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
    /// Name of the folder.
    /// </summary>
    public string cbtmplfoldername {
      get {
        return this._cbtmplfoldername;
      }
      set {
        setFieldIfDifferent<string> (ref this._cbtmplfoldername, value, "cbtmplfoldername");
      }
    }

    /// <summary>
    /// Foreign key to a parent folder record.
    /// </summary>
    public long incbtmplfldrnum {
      // Refers to another row of this same table; the code stores it without checking that the
      // parent exists or belongs to the same template.
      get {
        return this._incbtmplfldrnum;
      }
      set {
        setFieldIfDifferent<long> (ref this._incbtmplfldrnum, value, "incbtmplfldrnum");
      }
    }

    /// <summary>
    ///  Name of the Table
    /// </summary>
    public static string TableName {
        get
        {
            // A concurrent first read may assign twice with the same value.
            if (_tableName is null)
            {                                                  
                _tableName = typeof (cbwkstmplfldr).Name;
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
      /// These column objects depend on _tableDef, which the outer static initializer has already
      /// set.
      /// </summary>
      public static readonly global::Meldanix.Data.IntegerColumn CBWKSTMPLFLDRNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("cbwkstmplfldrnum", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn WKSTEMPLATENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("wkstemplatenum", _tableDef);
      public static readonly global::Meldanix.Data.CharColumn CBTMPLFOLDERNAME = DatabaseColumn.Create<global::Meldanix.Data.CharColumn> ("cbtmplfoldername", _tableDef);
      public static readonly global::Meldanix.Data.IntegerColumn INCBTMPLFLDRNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn> ("incbtmplfldrnum", _tableDef);
      /// <summary>
      /// Same four columns in the same order as colDefs.
      /// </summary>
      public static readonly global::Meldanix.Data.AllColumns All = DatabaseColumn.Create (new DatabaseColumn[] {
        CBWKSTMPLFLDRNUM,
        WKSTEMPLATENUM,
        CBTMPLFOLDERNAME,
        INCBTMPLFLDRNUM
      });
    }

    /// <summary>
    /// String constants for the database column names
    /// </summary>
    public static class ColumnNames {
      public const string CBWKSTMPLFLDRNUM = "cbwkstmplfldrnum";
      public const string WKSTEMPLATENUM = "wkstemplatenum";
      public const string CBTMPLFOLDERNAME = "cbtmplfoldername";
      public const string INCBTMPLFLDRNUM = "incbtmplfldrnum";
    }

    /// <summary>
    /// Initializes the columns that can be accessed from the data object properties.
    /// </summary>
    protected override void InitializeColumns (DatabaseColumnBuilder builder) {
      // Field references here must stay in step with the Property strings in initTableDef.
      builder.SetMapAction (objectMapper => {
        objectMapper.MapColumn (ref this._cbwkstmplfldrnum,
                                                Columns.CBWKSTMPLFLDRNUM);
        objectMapper.MapColumn (ref this._wkstemplatenum,
                                                Columns.WKSTEMPLATENUM);
        objectMapper.MapColumn (ref this._cbtmplfoldername,
                                                Columns.CBTMPLFOLDERNAME);
        objectMapper.MapColumn (ref this._incbtmplfldrnum,
                                                Columns.INCBTMPLFLDRNUM);
      });
    }

    /// <summary>
    /// Sets the max key for the primary key.
    /// </summary>
    public override void SetMaxnumKey (String dataSourceName) {
        // Only a zero key is generated; a caller-supplied folder number is kept.
        if ((cbwkstmplfldrnum == 0)) {
          // Uses its own generator, LegacyKeys.CBWksTmplFldrNum, separate from the template key
          // sequence. Folder numbers and template numbers are therefore counted independently.
          // Set through the property so the change is tracked.
          this.cbwkstmplfldrnum = KeyGenerator.GenerateLegacyKey (dataSourceName ,
                                                          LegacyKeys.CBWksTmplFldrNum);
      }
    }

    /// <summary>
    /// If the table uses column(s) to generate key value.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
        get {
            // False, so the key comes from SetMaxnumKey.
            return false;
        }
    }

    /// <summary>
    /// Returns the table definition for this object.
    /// </summary>
    internal static TableDefinition initTableDef () {
      // Four columns and four slots.
      ColumnDefinition[] colDefs = new ColumnDefinition[4];
      colDefs [0] = new ColumnDefinition ("cbwkstmplfldrnum", DataType.INT);
      colDefs [0].Property = "_cbwkstmplfldrnum";
      colDefs [0].IsPrimary = true;
      colDefs [0].IsIdentity = false;
      // The key column is the only one with a nonzero MaxNumKey.
      colDefs [0].MaxNumKey = 296;
      colDefs [1] = new ColumnDefinition ("wkstemplatenum", DataType.INT);
      colDefs [1].Property = "_wkstemplatenum";
      colDefs [1].IsPrimary = false;
      colDefs [1].IsIdentity = false;
      colDefs [1].MaxNumKey = 0;
      // Folder names are fixed CHAR 100, shorter than the 255 used for template names.
      colDefs [2] = new ColumnDefinition ("cbtmplfoldername", DataType.CHAR, 100);
      colDefs [2].Property = "_cbtmplfoldername";
      colDefs [2].IsPrimary = false;
      colDefs [2].IsIdentity = false;
      colDefs [2].MaxNumKey = 0;
      colDefs [3] = new ColumnDefinition ("incbtmplfldrnum", DataType.INT);
      colDefs [3].Property = "_incbtmplfldrnum";
      colDefs [3].IsPrimary = false;
      colDefs [3].IsIdentity = false;
      colDefs [3].MaxNumKey = 0;
      // Two indexes: one on the primary key, and one on the owning template to find a template's
      // folders.
      IndexDefinition[] cbwkstmplfldr_IndexDefs = new IndexDefinition[2];
      cbwkstmplfldr_IndexDefs [0] =
        new IndexDefinition (
          "cbwkstmplfldr1",
          new ColumnDefinition[] {
           colDefs[0]
          },
          DbSpace.CBDTA);
      // Not flagged unique, because many folders share one template.
      cbwkstmplfldr_IndexDefs [1] =
        new IndexDefinition (
          "cbwkstmplfldr2",
          new ColumnDefinition[] {
           colDefs[1]
          },
          DbSpace.CBDTA);
      return new TableDefinition (
          "cbwkstmplfldr",
          colDefs,
          cbwkstmplfldr_IndexDefs,
          DbSpace.CBDTA,
          typeof (cbwkstmplfldr),
          "dranerel");
    }

    /// <summary>
    /// New folders start with the shared default string rather than null.
    /// </summary>
    private string _cbtmplfoldername =  Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Initializes a new cbwkstmplfldr.
    /// </summary>
    public cbwkstmplfldr () { }

  }
} /* CBWkstmplfldr */
