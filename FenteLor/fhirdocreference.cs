using Meldanix.Data;
using System;

namespace FenteLor {
  #region Table Class
  /// <summary>
  /// Represents the <c>fhirdocreference</c> table.
  /// </summary>
  #if (ONBASE_BUILD == TEST) || (ONBASE_BUILD == TEST_OLD)
  public partial
  #else
  [Serializable]
  public sealed
  #endif
  class fhirdocreference : Meldanix.Data.DataObject {
    
    #region Constructors
    
    public fhirdocreference()
      : base() {
    }
    
    #endregion
    
    #region Database Definition
    
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    
    /// <summary>
    /// Returns a <see cref="Meldanix.Data.TableDefinition"/> that represents 
    /// the <c>fhirdocreference</c> table.
    /// </summary>
    /// <returns>
    /// A <see cref="Meldanix.Data.TableDefinition"/> for the 
    /// <c>fhirdocreference</c> table.
    /// </returns>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    public static class Columns {
      public static readonly Meldanix.Data.IntegerColumn FHIRDOCREFNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fhirdocrefnum", _tableDef);
      public static readonly Meldanix.Data.CharColumn FHIRRESOURCEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fhirresourceid", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FHIRDOCREFSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fhirdocrefstatus", _tableDef);
      public static readonly Meldanix.Data.DateTimeColumn FHIRINDEXEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("fhirindexeddate", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FHIRVERSIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fhirversionid", _tableDef);
      public static readonly Meldanix.Data.DateTimeColumn FHIRLASTUPDATED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("fhirlastupdated", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { FHIRDOCREFNUM, FHIRRESOURCEID, FHIRDOCREFSTATUS, FHIRINDEXEDDATE, FHIRVERSIONID, FHIRLASTUPDATED, FLAGS });
    }
    /// <summary>
    /// Contains string constants that may be used to refer to columns of the 
    /// <c>fhirdocreference</c> table.
    /// </summary>
    public static class ColumnNames {
      public const string FHIRDOCREFNUM = "fhirdocrefnum";
      public const string FHIRRESOURCEID = "fhirresourceid";
      public const string FHIRDOCREFSTATUS = "fhirdocrefstatus";
      public const string FHIRINDEXEDDATE = "fhirindexeddate";
      public const string FHIRVERSIONID = "fhirversionid";
      public const string FHIRLASTUPDATED = "fhirlastupdated";
      public const string FLAGS = "flags";
    }
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal static Meldanix.Data.TableDefinition initTableDef() {
      Meldanix.Data.ColumnDefinition[] columnDefinitions = new Meldanix.Data.ColumnDefinition[] {
          new Meldanix.Data.ColumnDefinition("fhirdocrefnum", Meldanix.Data.DataType.Int) {
            Property = "_fhirdocrefnum",
            IsPrimary = true,
            IsIdentity = false,
            MaxNumKey = 1341,
          },
          new Meldanix.Data.ColumnDefinition("fhirresourceid", Meldanix.Data.DataType.Char, 80) {
            Property = "_fhirresourceid",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new Meldanix.Data.ColumnDefinition("fhirdocrefstatus", Meldanix.Data.DataType.Int) {
            Property = "_fhirdocrefstatus",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new Meldanix.Data.ColumnDefinition("fhirindexeddate", Meldanix.Data.DataType.DateTime) {
            Property = "_fhirindexeddate",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new Meldanix.Data.ColumnDefinition("fhirversionid", Meldanix.Data.DataType.Int) {
            Property = "_fhirversionid",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new Meldanix.Data.ColumnDefinition("fhirlastupdated", Meldanix.Data.DataType.DateTime) {
            Property = "_fhirlastupdated",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Int) {
            Property = "_flags",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
      };
      Meldanix.Data.IndexDefinition[] indexDefinitions = new Meldanix.Data.IndexDefinition[] {
          new Meldanix.Data.IndexDefinition("fhirdocreference1", new ColumnDefinition[] { columnDefinitions[0], }, DbSpace.Index) {
            IsUnique = true, 
          },
          new Meldanix.Data.IndexDefinition("fhirdocreference2", new ColumnDefinition[] { columnDefinitions[1], }, DbSpace.Index) {
            IsUnique = true, 
          },
      };
      return new Meldanix.Data.TableDefinition("fhirdocreference", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Table, typeof(fhirdocreference), "dranerel");
    }
    
    #endregion
    
    #region Property Accessors
    
    private long _fhirdocrefnum;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocreference.fhirdocrefnum"/>.
    /// </summary>
    /// <value>
    /// Represents the value in the <c>fhirdocrefnum</c> column.
    /// </value>
    public long fhirdocrefnum {
      get {
        return _fhirdocrefnum;
      }
      set {
        setFieldIfDifferent(ref _fhirdocrefnum, value, "fhirdocrefnum");
      }
    }
    
    private string _fhirresourceid = Common.Default.ONBASE_DEFAULT_STRING;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocreference.fhirresourceid"/>.
    /// </summary>
    /// <value>
    /// Represents the value in the <c>fhirresourceid</c> column.
    /// Maximum length is 80.
    /// </value>
    public string fhirresourceid {
      get {
        return _fhirresourceid;
      }
      set {
        setFieldIfDifferent(ref _fhirresourceid, value, "fhirresourceid");
      }
    }
    
    private long _fhirdocrefstatus;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocreference.fhirdocrefstatus"/>.
    /// </summary>
    /// <value>
    /// Represents the value in the <c>fhirdocrefstatus</c> column.
    /// </value>
    public long fhirdocrefstatus {
      get {
        return _fhirdocrefstatus;
      }
      set {
        setFieldIfDifferent(ref _fhirdocrefstatus, value, "fhirdocrefstatus");
      }
    }
    
    private System.DateTime _fhirindexeddate = Common.Default.ONBASE_DEFAULT_DATETIME;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocreference.fhirindexeddate"/>.
    /// </summary>
    /// <value>
    /// Represents the value in the <c>fhirindexeddate</c> column.
    /// </value>
    public System.DateTime fhirindexeddate {
      get {
        return _fhirindexeddate;
      }
      set {
        setFieldIfDifferent(ref _fhirindexeddate, value, "fhirindexeddate");
      }
    }
    
    private long _fhirversionid;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocreference.fhirversionid"/>.
    /// </summary>
    /// <value>
    /// Represents the value in the <c>fhirversionid</c> column.
    /// </value>
    public long fhirversionid {
      get {
        return _fhirversionid;
      }
      set {
        setFieldIfDifferent(ref _fhirversionid, value, "fhirversionid");
      }
    }
    
    private System.DateTime _fhirlastupdated = Common.Default.ONBASE_DEFAULT_DATETIME;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocreference.fhirlastupdated"/>.
    /// </summary>
    /// <value>
    /// Represents the value in the <c>fhirlastupdated</c> column.
    /// </value>
    public System.DateTime fhirlastupdated {
      get {
        return _fhirlastupdated;
      }
      set {
        setFieldIfDifferent(ref _fhirlastupdated, value, "fhirlastupdated");
      }
    }
    
    private long _flags;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocreference.flags"/>.
    /// </summary>
    /// <value>
    /// Represents the value in the <c>flags</c> column.
    /// </value>
    public long flags {
      get {
        return _flags;
      }
      set {
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }
    
    #endregion

    #region Additional Definitions

    private static string _tableName;

    /// <summary>
    /// Returns the database table name for this class, which may vary from the class name.
    /// </summary>
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(fhirdocreference).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn(ref _fhirdocrefnum, Columns.FHIRDOCREFNUM);
        objectMapper.MapColumn(ref _fhirresourceid, Columns.FHIRRESOURCEID);
        objectMapper.MapColumn(ref _fhirdocrefstatus, Columns.FHIRDOCREFSTATUS);
        objectMapper.MapColumn(ref _fhirindexeddate, Columns.FHIRINDEXEDDATE);
        objectMapper.MapColumn(ref _fhirversionid, Columns.FHIRVERSIONID);
        objectMapper.MapColumn(ref _fhirlastupdated, Columns.FHIRLASTUPDATED);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

        public override void SetMaxnumKey(string dataSourceName) {
            if (fhirdocrefnum == 0){
                fhirdocrefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FhirDocumentReferenceNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration {
             get { return false;}
        }
        #endregion

  } // End: Table Class
  #endregion

} // End: namespace
