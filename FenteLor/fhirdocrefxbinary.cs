using Meldanix.Data;
using System;

namespace FenteLor {
  #region Table Class
  /// <summary>
  /// Represents the <c>fhirdocrefxbinary</c> table.
  /// </summary>
  #if (ONBASE_BUILD == TEST) || (ONBASE_BUILD == TEST_OLD)
  public partial
  #else
  [Serializable]
  public sealed
  #endif
  class fhirdocrefxbinary : Meldanix.Data.DataObject {
    
    #region Constructors
    
    public fhirdocrefxbinary()
      : base() {
    }
    
    #endregion
    
    #region Database Definition
    
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    
    /// <summary>
    /// Returns a <see cref="Meldanix.Data.TableDefinition"/> that represents 
    /// the <c>fhirdocrefxbinary</c> table.
    /// </summary>
    /// <returns>
    /// A <see cref="Meldanix.Data.TableDefinition"/> for the 
    /// <c>fhirdocrefxbinary</c> table.
    /// </returns>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    public static class Columns {
      // Integer Columns
      public static readonly Meldanix.Data.IntegerColumn FHIRDOCREFNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fhirdocrefnum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FHIRBINARYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fhirbinarynum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
      public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { FHIRDOCREFNUM, FHIRBINARYNUM, FLAGS });
    }
    /// <summary>
    /// Contains string constants that may be used to refer to columns of the 
    /// <c>fhirdocrefxbinary</c> table.
    /// </summary>
    public static class ColumnNames {
      public const string FHIRDOCREFNUM = "fhirdocrefnum";
      public const string FHIRBINARYNUM = "fhirbinarynum";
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
          new Meldanix.Data.ColumnDefinition("fhirbinarynum", Meldanix.Data.DataType.Int) {
            Property = "_fhirbinarynum",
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
          new Meldanix.Data.IndexDefinition("fhirdocrefxbinary1", new ColumnDefinition[] { columnDefinitions[0],columnDefinitions[1], }, DbSpace.Index),
          new Meldanix.Data.IndexDefinition("fhirdocrefxbinary2", new ColumnDefinition[] { columnDefinitions[1],columnDefinitions[0], }, DbSpace.Index),
      };
      return new Meldanix.Data.TableDefinition("fhirdocrefxbinary", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Table, typeof(fhirdocrefxbinary), "dranerel");
    }
    
    #endregion
    
    #region Property Accessors
    
    private long _fhirdocrefnum;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocrefxbinary.fhirdocrefnum"/>.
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
    
    private long _fhirbinarynum;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocrefxbinary.fhirbinarynum"/>.
    /// </summary>
    /// <value>
    /// Represents the value in the <c>fhirbinarynum</c> column.
    /// </value>
    public long fhirbinarynum {
      get {
        return _fhirbinarynum;
      }
      set {
        setFieldIfDifferent(ref _fhirbinarynum, value, "fhirbinarynum");
      }
    }
    
    private long _flags;
    
    /// <summary>
    /// Gets or sets the value of <see 
    /// cref="FenteLor.fhirdocrefxbinary.flags"/>.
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
          _tableName = typeof(fhirdocrefxbinary).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn(ref _fhirdocrefnum, Columns.FHIRDOCREFNUM);
        objectMapper.MapColumn(ref _fhirbinarynum, Columns.FHIRBINARYNUM);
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
