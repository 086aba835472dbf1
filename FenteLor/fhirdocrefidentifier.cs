using Meldanix.Data;
using System;

namespace FenteLor {
  #region Table Class
  /// <summary>
  /// Represents the <c>fhirdocrefidentifier</c> table.
  /// </summary>
  #if (ONBASE_BUILD == TEST) || (ONBASE_BUILD == TEST_OLD)
  public partial
  #else
  [Serializable]
  public sealed
  #endif
  class fhirdocrefidentifier : Meldanix.Data.DataObject {
    
    #region Constructors
    
    public fhirdocrefidentifier()
      : base() {
    }
    
    #endregion
    
    #region Database Definition
    
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    
    /// <summary>
    /// Returns a <see cref="Meldanix.Data.TableDefinition"/> that represents 
    /// the <c>fhirdocrefidentifier</c> table.
    /// </summary>
    /// <returns>
    /// A <see cref="Meldanix.Data.TableDefinition"/> for the 
    /// <c>fhirdocrefidentifier</c> table.
    /// </returns>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    public static class Columns {
      public static readonly Meldanix.Data.IntegerColumn FHIRDOCREFNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fhirdocrefnum", _tableDef);
      public static readonly Meldanix.Data.CharColumn IDVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idvalue", _tableDef);
      public static readonly Meldanix.Data.CharColumn IDSYSTEM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("idsystem", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { FHIRDOCREFNUM, IDVALUE, IDSYSTEM, FLAGS });
    }
    /// <summary>
    /// Contains string constants that may be used to refer to columns of the 
    /// <c>fhirdocrefidentifier</c> table.
    /// </summary>
    public static class ColumnNames {
      public const string FHIRDOCREFNUM = "fhirdocrefnum";
      public const string IDVALUE = "idvalue";
      public const string IDSYSTEM = "idsystem";
      public const string FLAGS = "flags";
    }
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal static Meldanix.Data.TableDefinition initTableDef() {
      Meldanix.Data.ColumnDefinition[] columnDefinitions = new Meldanix.Data.ColumnDefinition[] {
          new Meldanix.Data.ColumnDefinition("fhirdocrefnum", Meldanix.Data.DataType.Int) {
            Property = "_fhirdocrefnum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new Meldanix.Data.ColumnDefinition("idvalue", Meldanix.Data.DataType.Char, 80) {
            Property = "_idvalue",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0,
          },
          new Meldanix.Data.ColumnDefinition("idsystem", Meldanix.Data.DataType.Char, 80) {
            Property = "_idsystem",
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
          new Meldanix.Data.IndexDefinition("fhirdocrefidentifier1", new ColumnDefinition[] { columnDefinitions[0], }, DbSpace.Index),
          new Meldanix.Data.IndexDefinition("fhirdocrefidentifier2", new ColumnDefinition[] { columnDefinitions[1],columnDefinitions[2], }, DbSpace.Index),
      };
      return new Meldanix.Data.TableDefinition("fhirdocrefidentifier", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Table, typeof(fhirdocrefidentifier), "dranerel");
    }
    
    #endregion
    
    #region Property Accessors
    
    private long _fhirdocrefnum;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocrefidentifier.fhirdocrefnum"/>.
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
    
    private string _idvalue = Common.Default.ONBASE_DEFAULT_STRING;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocrefidentifier.idvalue"/>.
    /// </summary>
    /// <value>
    /// Represents the value in the <c>idvalue</c> column.
    /// Maximum length is 80.
    /// </value>
    public string idvalue {
      get {
        return _idvalue;
      }
      set {
        setFieldIfDifferent(ref _idvalue, value, "idvalue");
      }
    }
    
    private string _idsystem = Common.Default.ONBASE_DEFAULT_STRING;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocrefidentifier.idsystem"/>.
    /// </summary>
    /// <value>
    /// Represents the value in the <c>idsystem</c> column.
    /// Maximum length is 80.
    /// </value>
    public string idsystem {
      get {
        return _idsystem;
      }
      set {
        setFieldIfDifferent(ref _idsystem, value, "idsystem");
      }
    }
    
    private long _flags;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocrefidentifier.flags"/>.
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
          _tableName = typeof(fhirdocrefidentifier).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn(ref _fhirdocrefnum, Columns.FHIRDOCREFNUM);
        objectMapper.MapColumn(ref _idvalue, Columns.IDVALUE);
        objectMapper.MapColumn(ref _idsystem, Columns.IDSYSTEM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration {
        get { return false; }
        }
        #endregion

  } // End: Table Class
  #endregion

} // End: namespace
