using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
  /// <summary>
  /// Object that defines the rcmtwglexport database table.
  /// </summary>
  [Serializable]
  public sealed class rcmtwglexport : DataObject {

    /// <summary>
    /// Contains the names of all the columns in the rcmtwglexport table.
    /// </summary>
    public static class Columns {
      /// <summary>
      /// Key ID for the row in the rcmtWGLExport table.
      /// </summary>
      public static readonly IntegerColumn RCMTWGLEXPORTNUM 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWGLEXPORTNUM, _tableDef);
      /// <summary>
      /// Name of the export which will appear in the combo drop-down boxes
      /// </summary>
      public static readonly CharColumn RCMTWGLEXPORTNAME 
        = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMTWGLEXPORTNAME, _tableDef);
      /// <summary>
      /// System path where the export result will be stored
      /// </summary>
      public static readonly CharColumn OUTPUTLOCATION 
        = DatabaseColumn.Create<CharColumn>(ColumnNames.OUTPUTLOCATION, _tableDef);
      /// <summary>
      /// System path where the export result will be archived when one is generated
      /// </summary>
      public static readonly CharColumn ARCHIVELOCATION 
        = DatabaseColumn.Create<CharColumn>(ColumnNames.ARCHIVELOCATION, _tableDef);
      /// <summary>
      /// Export filename format expression
      /// </summary>
      public static readonly CharColumn FILENAMEFORMAT 
        = DatabaseColumn.Create<CharColumn>(ColumnNames.FILENAMEFORMAT, _tableDef);
      /// <summary>
      /// Export file data field delimiter
      /// </summary>
      public static readonly CharColumn FIELDDELIMITER 
        = DatabaseColumn.Create<CharColumn>(ColumnNames.FIELDDELIMITER, _tableDef);
      /// <summary>
      /// Export file data field separator
      /// </summary>
      public static readonly CharColumn FIELDSEPARATOR 
        = DatabaseColumn.Create<CharColumn>(ColumnNames.FIELDSEPARATOR, _tableDef);
      /// <summary>
      /// The number of days to reuse or override the workstation last export date depending on the BIT FLAGS in the RCMTWGLExport flags column
      /// </summary>
      public static readonly IntegerColumn DAYSPRIOR 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DAYSPRIOR, _tableDef);
      /// <summary>
      /// BIT FLAGS where:
      /// (1 = Reuse Last Export Date,  2 = Skip Existing Records where Description matches last export file, 4 = Skip Existing Records where ScannerId matches last export file, 8 = Mark all detail line-items as exported, 16 = backup and optionally compress the export file on archive and 32 = if the compression BIT FLAG is set, encrypt the file on backup using a tool with an available version of 3DES)
      /// </summary>
      public static readonly IntegerColumn FLAGS 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      /// <summary>
      /// Every column in definition order. Adding a column means updating this list, the mapper and
      /// initTableDef together.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
        RCMTWGLEXPORTNUM,  RCMTWGLEXPORTNAME,  OUTPUTLOCATION,  ARCHIVELOCATION,  FILENAMEFORMAT,  FIELDDELIMITER,  FIELDSEPARATOR,  DAYSPRIOR,  FLAGS});
    }

    /// <summary>
    /// Contains the names of all the columns in the rcmtwglexport table.
    /// </summary>
    public static class ColumnNames {
      /// <summary>
      /// Key ID for the row in the rcmtWGLExport table.
      /// </summary>
      public const string RCMTWGLEXPORTNUM = "rcmtwglexportnum";

      /// <summary>
      /// Name of the export which will appear in the combo drop-down boxes
      /// </summary>
      public const string RCMTWGLEXPORTNAME = "rcmtwglexportname";

      /// <summary>
      /// System path where the export result will be stored
      /// </summary>
      public const string OUTPUTLOCATION = "outputlocation";

      /// <summary>
      /// System path where the export result will be archived when one is generated
      /// </summary>
      public const string ARCHIVELOCATION = "archivelocation";

      /// <summary>
      /// Export filename format expression
      /// </summary>
      public const string FILENAMEFORMAT = "filenameformat";

      /// <summary>
      /// Export file data field delimiter
      /// </summary>
      public const string FIELDDELIMITER = "fielddelimiter";

      /// <summary>
      /// Export file data field separator
      /// </summary>
      public const string FIELDSEPARATOR = "fieldseparator";

      /// <summary>
      /// The number of days to reuse or override the workstation last export date depending on the BIT FLAGS in the RCMTWGLExport flags column
      /// </summary>
      public const string DAYSPRIOR = "daysprior";

      /// <summary>
      /// BIT FLAGS where:
      /// (1 = Reuse Last Export Date,  2 = Skip Existing Records where Description matches last export file, 4 = Skip Existing Records where ScannerId matches last export file, 8 = Mark all detail line-items as exported, 16 = backup and optionally compress the export file on archive and 32 = if the compression BIT FLAG is set, encrypt the file on backup using a tool with an available version of 3DES)
      /// </summary>
      public const string FLAGS = "flags";
    }

    #region Public Properties

    /// <summary>
    /// Key ID for the row in the rcmtWGLExport table.
    /// </summary>
    public long rcmtwglexportnum {
      get {
        return _rcmtwglexportnum;
      }
      set {
        setFieldIfDifferent(ref _rcmtwglexportnum, value, ColumnNames.RCMTWGLEXPORTNUM);
      }
    }
    private long _rcmtwglexportnum;

    /// <summary>
    /// Name of the export which will appear in the combo drop-down boxes
    /// </summary>
    public string rcmtwglexportname {
      get {
        return _rcmtwglexportname;
      }
      set {
        setFieldIfDifferent(ref _rcmtwglexportname, value, ColumnNames.RCMTWGLEXPORTNAME);
      }
    }
    /// <summary>
    /// Defaults to the shared default string rather than null. The column holds at most 128
    /// characters, while the path and format columns hold 255.
    /// </summary>
    private string _rcmtwglexportname = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// System path where the export result will be stored
    /// </summary>
    public string outputlocation {
      get {
        return _outputlocation;
      }
      set {
        setFieldIfDifferent(ref _outputlocation, value, ColumnNames.OUTPUTLOCATION);
      }
    }
    private string _outputlocation = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// System path where the export result will be archived when one is generated
    /// </summary>
    public string archivelocation {
      get {
        return _archivelocation;
      }
      set {
        setFieldIfDifferent(ref _archivelocation, value, ColumnNames.ARCHIVELOCATION);
      }
    }
    private string _archivelocation = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Export filename format expression
    /// </summary>
    public string filenameformat {
      get {
        return _filenameformat;
      }
      set {
        setFieldIfDifferent(ref _filenameformat, value, ColumnNames.FILENAMEFORMAT);
      }
    }
    private string _filenameformat = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Export file data field delimiter
    /// </summary>
    public string fielddelimiter {
      get {
        return _fielddelimiter;
      }
      set {
        setFieldIfDifferent(ref _fielddelimiter, value, ColumnNames.FIELDDELIMITER);
      }
    }
    /// <summary>
    /// The column holds at most 10 characters, and the separator column holds only 8, so longer
    /// values do not fit the defined column.
    /// </summary>
    private string _fielddelimiter = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Export file data field separator
    /// </summary>
    public string fieldseparator {
      get {
        return _fieldseparator;
      }
      set {
        setFieldIfDifferent(ref _fieldseparator, value, ColumnNames.FIELDSEPARATOR);
      }
    }
    private string _fieldseparator = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// The number of days to reuse or override the workstation last export date depending on the BIT FLAGS in the RCMTWGLExport flags column
    /// </summary>
    public long daysprior {
      get {
        return _daysprior;
      }
      set {
        setFieldIfDifferent(ref _daysprior, value, ColumnNames.DAYSPRIOR);
      }
    }
    /// <summary>
    /// The number of days only takes effect together with the date bit in flags, as that column's
    /// description says.
    /// </summary>
    private long _daysprior;

    /// <summary>
    /// BIT FLAGS where:
    /// (1 = Reuse Last Export Date,  2 = Skip Existing Records where Description matches last export file, 4 = Skip Existing Records where ScannerId matches last export file, 8 = Mark all detail line-items as exported, 16 = backup and optionally compress the export file on archive and 32 = if the compression BIT FLAG is set, encrypt the file on backup using a tool with an available version of 3DES)
    /// </summary>
    public long flags {
      get {
        return _flags;
      }
      set {
        setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
      }
    }
    private long _flags;

    /// <summary>
    /// The name of the database table associated with this DataObject class.
    /// </summary>
    public static string TableName {
      // The value comes from the class name, so a rename changes the table this class maps to.
      get {
        if (_tableName == null) {
          _tableName = typeof(rcmtwglexport).Name;
        }
        return _tableName;
      }
    }
    private static string _tableName;

    #endregion

    #region DataObject Concrete Implementation

    /// <summary>
    /// Every instance returns the shared definition built once for the type.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    /// <summary>
    /// The backing fields are passed by reference, so loading a row writes them directly without
    /// going through the setters. Keep this list aligned with Columns.All and initTableDef.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
        objectMapper.MapColumn(ref _rcmtwglexportnum, Columns.RCMTWGLEXPORTNUM);
        objectMapper.MapColumn(ref _rcmtwglexportname, Columns.RCMTWGLEXPORTNAME);
        objectMapper.MapColumn(ref _outputlocation, Columns.OUTPUTLOCATION);
        objectMapper.MapColumn(ref _archivelocation, Columns.ARCHIVELOCATION);
        objectMapper.MapColumn(ref _filenameformat, Columns.FILENAMEFORMAT);
        objectMapper.MapColumn(ref _fielddelimiter, Columns.FIELDDELIMITER);
        objectMapper.MapColumn(ref _fieldseparator, Columns.FIELDSEPARATOR);
        objectMapper.MapColumn(ref _daysprior, Columns.DAYSPRIOR);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
    
      });
    }

    /// <summary>
    /// 0 marks a row without a key. A key set beforehand is kept, and repeated calls reuse the key
    /// already drawn.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
      if (rcmtwglexportnum == 0) {
        // The key is drawn from a legacy counter for the given data source, because the key column
        // is not an identity column.
        rcmtwglexportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMTwGlExportNum);
      }
    }

    /// <summary>
    /// False keeps this table on the standard path through SetMaxnumKey.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }

    /// <summary>
    /// Runs once during static initialization. Each Property string has to name the matching
    /// backing field exactly.
    /// </summary>
    internal static TableDefinition initTableDef() {
      var Columns =
new ColumnDefinition[] {
        new ColumnDefinition("rcmtwglexportnum", DataType.Integer) { 
          // This is the only column marked as primary and the only one with a nonzero MaxNumKey.
          Property = "_rcmtwglexportnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 1371,
        },
        new ColumnDefinition("rcmtwglexportname", DataType.Char, 128) { 
          Property = "_rcmtwglexportname",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("outputlocation", DataType.Char, 255) { 
          Property = "_outputlocation",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("archivelocation", DataType.Char, 255) { 
          Property = "_archivelocation",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("filenameformat", DataType.Char, 255) { 
          Property = "_filenameformat",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("fielddelimiter", DataType.Char, 10) { 
          Property = "_fielddelimiter",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("fieldseparator", DataType.Char, 8) { 
          Property = "_fieldseparator",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("daysprior", DataType.Integer) { 
          Property = "_daysprior",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("flags", DataType.Integer) { 
          Property = "_flags",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
    };
      // The single unique index is on Columns[0], the key. Moving the key column away from
      // position 0 would put the index on a different column.
      var Indexes =
new IndexDefinition[] {
        new IndexDefinition("rcmtwglexport1", new ColumnDefinition[] { Columns[0], }, DbSpace.Datatbl) {
          IsUnique = true,
        },
    };
      // Unlike the detail table, this table and its index are placed in DbSpace.Datatbl. The name
      // must stay equal to TableName, which is taken from the class name.
      return new TableDefinition("rcmtwglexport", Columns, Indexes,
        DbSpace.Datatbl, typeof(rcmtwglexport), "dranerel");
    }

    #endregion

    /// <summary>
    /// Create a new rcmtwglexport
    /// </summary>
    public rcmtwglexport() {
    }

    /// <summary>
    /// Declared after _tableName, so it initializes second. The nested Columns fields depend on it
    /// being built before any column object is created.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
  }
}
