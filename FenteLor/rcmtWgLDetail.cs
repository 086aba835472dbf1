using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
  /// <summary>
  /// Object that defines the rcmtwgldetail database table.
  /// </summary>
  [Serializable]
  public sealed class rcmtwgldetail : DataObject {

    /// <summary>
    /// Contains the names of all the columns in the rcmtwgldetail table.
    /// </summary>
    public static class Columns {
      /// <summary>
      /// Key ID for the row in the rcmtWgLDetail table.
      /// </summary>
      public static readonly IntegerColumn RCMTWGLDTLNUM 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWGLDTLNUM, _tableDef);
      /// <summary>
      /// FK: Links to rcmTWorkstationGL.RCMTWGLNum
      /// </summary>
      public static readonly IntegerColumn RCMTWGLNUM 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWGLNUM, _tableDef);
      /// <summary>
      /// Amount of the detail
      /// </summary>
      public static readonly CurrencyColumn LINEITEMDEPOSITAMOUNT 
        = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.LINEITEMDEPOSITAMOUNT, _tableDef);
      /// <summary>
      /// FK: Links to rcmTWorkstationGLCode.RCMTWGLCodeNum
      /// </summary>
      public static readonly IntegerColumn RCMTWGLCODENUM 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWGLCODENUM, _tableDef);
      /// <summary>
      /// FK: links to rcmTransaction.RCMTRansactionNum for Control Check, NULL otherwise
      /// </summary>
      public static readonly IntegerColumn RCMTRANSACTIONNUM 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTRANSACTIONNUM, _tableDef);
      /// <summary>
      /// Optional field to contain any notes for this detail row.
      /// </summary>
      public static readonly CharColumn TWGLCOMMENT 
        = DatabaseColumn.Create<CharColumn>(ColumnNames.TWGLCOMMENT, _tableDef);
      /// <summary>
      /// FK: Links to ambTWorkstationGLCode.CodeNum
      /// </summary>
      public static readonly IntegerColumn DEACTIVATEDCODENUM 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEACTIVATEDCODENUM, _tableDef);
      /// <summary>
      /// Contains the reason for deactivating the detail row
      /// </summary>
      public static readonly CharColumn DEACTIVATEDCOMMENT 
        = DatabaseColumn.Create<CharColumn>(ColumnNames.DEACTIVATEDCOMMENT, _tableDef);
      /// <summary>
      /// Will equal 1 if Active State is &#39;Deactivated,&#39; and 0 otherwise
      /// </summary>
      public static readonly IntegerColumn DEACTIVATEDFLAG 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEACTIVATEDFLAG, _tableDef);
      /// <summary>
      /// Staff Key identifying the staff that has Deactivated detail row
      /// </summary>
      public static readonly IntegerColumn DEACTIVATEDUSERNUM 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEACTIVATEDUSERNUM, _tableDef);
      /// <summary>
      /// Nullable FK linking to the table that contains the rule that created the GL detail.
      /// </summary>
      public static readonly IntegerColumn RCMTWGLRULCRITNUM 
        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWGLRULCRITNUM, _tableDef);
      /// <summary>
      /// The list of every column, in the same order as the column definitions. A new column must
      /// be added here as well as in the mapper and in initTableDef.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
        RCMTWGLDTLNUM,  RCMTWGLNUM,  LINEITEMDEPOSITAMOUNT,  RCMTWGLCODENUM,  RCMTRANSACTIONNUM,  TWGLCOMMENT,  DEACTIVATEDCODENUM,  DEACTIVATEDCOMMENT,  DEACTIVATEDFLAG,  DEACTIVATEDUSERNUM,  RCMTWGLRULCRITNUM});
    }

    /// <summary>
    /// Contains the names of all the columns in the rcmtwgldetail table.
    /// </summary>
    public static class ColumnNames {
      /// <summary>
      /// Key ID for the row in the rcmtWgLDetail table.
      /// </summary>
      public const string RCMTWGLDTLNUM = "rcmtwgldtlnum";

      /// <summary>
      /// FK: Links to rcmTWorkstationGL.RCMTWGLNum
      /// </summary>
      public const string RCMTWGLNUM = "rcmtwglnum";

      /// <summary>
      /// Amount of the detail
      /// </summary>
      public const string LINEITEMDEPOSITAMOUNT = "lineitemdepositamount";

      /// <summary>
      /// FK: Links to rcmTWorkstationGLCode.RCMTWGLCodeNum
      /// </summary>
      public const string RCMTWGLCODENUM = "rcmtwglcodenum";

      /// <summary>
      /// FK: links to rcmTransaction.RCMTRansactionNum for Control Check, NULL otherwise
      /// </summary>
      public const string RCMTRANSACTIONNUM = "rcmtransactionnum";

      /// <summary>
      /// Optional field to contain any notes for this detail row.
      /// </summary>
      public const string TWGLCOMMENT = "twglcomment";

      /// <summary>
      /// FK: Links to ambTWorkstationGLCode.CodeNum
      /// </summary>
      public const string DEACTIVATEDCODENUM = "deactivatedcodenum";

      /// <summary>
      /// Contains the reason for deactivating the detail row
      /// </summary>
      public const string DEACTIVATEDCOMMENT = "deactivatedcomment";

      /// <summary>
      /// Will equal 1 if Active State is &apos;Deactivated,&apos; and 0 otherwise
      /// </summary>
      public const string DEACTIVATEDFLAG = "deactivatedflag";

      /// <summary>
      /// Staff Key identifying the staff that has Deactivated detail row
      /// </summary>
      public const string DEACTIVATEDUSERNUM = "deactivatedusernum";

      /// <summary>
      /// Nullable FK linking to the table that contains the rule that created the GL detail.
      /// </summary>
      public const string RCMTWGLRULCRITNUM = "rcmtwglrulcritnum";
    }

    #region Public Properties

    /// <summary>
    /// Key ID for the row in the rcmtWgLDetail table.
    /// </summary>
    public long rcmtwgldtlnum {
      get {
        return _rcmtwgldtlnum;
      }
      set {
        // Like every setter here, this goes through setFieldIfDifferent, so assigning the current
        // value again is expected not to mark the row as changed.
        setFieldIfDifferent(ref _rcmtwgldtlnum, value, ColumnNames.RCMTWGLDTLNUM);
      }
    }
    private long _rcmtwgldtlnum;

    /// <summary>
    /// FK: Links to rcmTWorkstationGL.RCMTWGLNum
    /// </summary>
    public long rcmtwglnum {
      get {
        return _rcmtwglnum;
      }
      set {
        setFieldIfDifferent(ref _rcmtwglnum, value, ColumnNames.RCMTWGLNUM);
      }
    }
    private long _rcmtwglnum;

    /// <summary>
    /// Amount of the detail
    /// </summary>
    public decimal lineitemdepositamount {
      get {
        return _lineitemdepositamount;
      }
      set {
        setFieldIfDifferent(ref _lineitemdepositamount, value, ColumnNames.LINEITEMDEPOSITAMOUNT);
      }
    }
    private decimal _lineitemdepositamount;

    /// <summary>
    /// FK: Links to rcmTWorkstationGLCode.RCMTWGLCodeNum
    /// </summary>
    public long rcmtwglcodenum {
      get {
        return _rcmtwglcodenum;
      }
      set {
        setFieldIfDifferent(ref _rcmtwglcodenum, value, ColumnNames.RCMTWGLCODENUM);
      }
    }
    private long _rcmtwglcodenum;

    /// <summary>
    /// FK: links to rcmTransaction.RCMTRansactionNum for Control Check, NULL otherwise
    /// </summary>
    public long rcmtransactionnum {
      get {
        return _rcmtransactionnum;
      }
      set {
        setFieldIfDifferent(ref _rcmtransactionnum, value, ColumnNames.RCMTRANSACTIONNUM);
      }
    }
    private long _rcmtransactionnum;

    /// <summary>
    /// Optional field to contain any notes for this detail row.
    /// </summary>
    public string twglcomment {
      get {
        return _twglcomment;
      }
      set {
        setFieldIfDifferent(ref _twglcomment, value, ColumnNames.TWGLCOMMENT);
      }
    }
    /// <summary>
    /// String fields start at the shared default string instead of null, so a new row carries that
    /// default until a value is set.
    /// </summary>
    private string _twglcomment = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// FK: Links to ambTWorkstationGLCode.CodeNum
    /// </summary>
    public long deactivatedcodenum {
      get {
        return _deactivatedcodenum;
      }
      set {
        setFieldIfDifferent(ref _deactivatedcodenum, value, ColumnNames.DEACTIVATEDCODENUM);
      }
    }
    private long _deactivatedcodenum;

    /// <summary>
    /// Contains the reason for deactivating the detail row
    /// </summary>
    public string deactivatedcomment {
      get {
        return _deactivatedcomment;
      }
      set {
        setFieldIfDifferent(ref _deactivatedcomment, value, ColumnNames.DEACTIVATEDCOMMENT);
      }
    }
    private string _deactivatedcomment = Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Will equal 1 if Active State is &#39;Deactivated,&#39; and 0 otherwise
    /// </summary>
    public long deactivatedflag {
      // Only 1 and 0 are documented values. The column is a plain integer, so nothing here rejects
      // other values.
      get {
        return _deactivatedflag;
      }
      set {
        setFieldIfDifferent(ref _deactivatedflag, value, ColumnNames.DEACTIVATEDFLAG);
      }
    }
    private long _deactivatedflag;

    /// <summary>
    /// Staff Key identifying the staff that has Deactivated detail row
    /// </summary>
    public long deactivatedusernum {
      get {
        return _deactivatedusernum;
      }
      set {
        setFieldIfDifferent(ref _deactivatedusernum, value, ColumnNames.DEACTIVATEDUSERNUM);
      }
    }
    private long _deactivatedusernum;

    /// <summary>
    /// Nullable FK linking to the table that contains the rule that created the GL detail.
    /// </summary>
    public long rcmtwglrulcritnum {
      get {
        return _rcmtwglrulcritnum;
      }
      set {
        setFieldIfDifferent(ref _rcmtwglrulcritnum, value, ColumnNames.RCMTWGLRULCRITNUM);
      }
    }
    private long _rcmtwglrulcritnum;

    /// <summary>
    /// The name of the database table associated with this DataObject class.
    /// </summary>
    public static string TableName {
      // The name is taken from the class name, so renaming the class renames the table it maps to.
      get {
        if (_tableName == null) {
          _tableName = typeof(rcmtwgldetail).Name;
        }
        return _tableName;
      }
    }
    private static string _tableName;

    #endregion

    #region DataObject Concrete Implementation

    /// <summary>
    /// Every instance returns the one shared definition built when the type is first initialized,
    /// so nothing here may change it per row.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    /// <summary>
    /// The mapper receives each backing field by reference, so rows are read into and written from
    /// the fields directly and bypass setFieldIfDifferent. Keep this list in step with Columns.All
    /// and initTableDef whenever a column is added or removed.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
        objectMapper.MapColumn(ref _rcmtwgldtlnum, Columns.RCMTWGLDTLNUM);
        objectMapper.MapColumn(ref _rcmtwglnum, Columns.RCMTWGLNUM);
        objectMapper.MapColumn(ref _lineitemdepositamount, Columns.LINEITEMDEPOSITAMOUNT);
        objectMapper.MapColumn(ref _rcmtwglcodenum, Columns.RCMTWGLCODENUM);
        objectMapper.MapColumn(ref _rcmtransactionnum, Columns.RCMTRANSACTIONNUM);
        objectMapper.MapColumn(ref _twglcomment, Columns.TWGLCOMMENT);
        objectMapper.MapColumn(ref _deactivatedcodenum, Columns.DEACTIVATEDCODENUM);
        objectMapper.MapColumn(ref _deactivatedcomment, Columns.DEACTIVATEDCOMMENT);
        objectMapper.MapColumn(ref _deactivatedflag, Columns.DEACTIVATEDFLAG);
        objectMapper.MapColumn(ref _deactivatedusernum, Columns.DEACTIVATEDUSERNUM);
        objectMapper.MapColumn(ref _rcmtwglrulcritnum, Columns.RCMTWGLRULCRITNUM);
    
      });
    }

    /// <summary>
    /// A key of 0 means not yet assigned. A row given a key beforehand keeps it, and calling this
    /// twice does not draw a second key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
      if (rcmtwgldtlnum == 0) {
        // The key comes from a shared legacy counter for this data source rather than from an
        // identity column, matching IsIdentity = false on the key column below.
        rcmtwgldtlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationGLDetailNum);
      }
    }

    /// <summary>
    /// Returning false keeps key creation on the standard path through SetMaxnumKey.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }

    /// <summary>
    /// Builds the schema description once, during static initialization. The Property strings must
    /// match the backing field names exactly, so renaming a field means updating its string here.
    /// </summary>
    internal static TableDefinition initTableDef() {
      var Columns =
new ColumnDefinition[] {
        new ColumnDefinition("rcmtwgldtlnum", DataType.Integer) { 
          // The key column has IsPrimary set and is the only column with a nonzero MaxNumKey.
          Property = "_rcmtwgldtlnum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 1200,
        },
        new ColumnDefinition("rcmtwglnum", DataType.Integer) { 
          Property = "_rcmtwglnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("lineitemdepositamount", DataType.Currency) { 
          Property = "_lineitemdepositamount",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("rcmtwglcodenum", DataType.Integer) { 
          Property = "_rcmtwglcodenum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("rcmtransactionnum", DataType.Integer) { 
          Property = "_rcmtransactionnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("twglcomment", DataType.Char, 255) { 
          Property = "_twglcomment",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("deactivatedcodenum", DataType.Integer) { 
          Property = "_deactivatedcodenum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("deactivatedcomment", DataType.Char, 255) { 
          Property = "_deactivatedcomment",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("deactivatedflag", DataType.Integer) { 
          Property = "_deactivatedflag",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("deactivatedusernum", DataType.Integer) { 
          Property = "_deactivatedusernum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
        new ColumnDefinition("rcmtwglrulcritnum", DataType.Integer) { 
          Property = "_rcmtwglrulcritnum",
          IsPrimary = false,
          IsIdentity = false,
          MaxNumKey = 0,
        },
    };
      // The indexes pick their columns by position in the array above: 3 is rcmtwglcodenum, 0 is
      // the key and 1 is rcmtwglnum. Reordering the column array silently moves these indexes to
      // other columns.
      var Indexes =
new IndexDefinition[] {
        new IndexDefinition("rcmtwgldetail3", new ColumnDefinition[] { Columns[3], }, DbSpace.Index),
        new IndexDefinition("rcmtwgldetail1", new ColumnDefinition[] { Columns[0], }, DbSpace.Index) {
          // Only the key index is unique. The indexes on the ledger link and the code link allow
          // many detail rows per value.
          IsUnique = true,
        },
        new IndexDefinition("rcmtwgldetail2", new ColumnDefinition[] { Columns[1], }, DbSpace.Index),
    };
      // The table name passed here must stay equal to TableName, which comes from the class name.
      return new TableDefinition("rcmtwgldetail", Columns, Indexes,
        DbSpace.Index, typeof(rcmtwgldetail), "dranerel");
    }

    #endregion

    /// <summary>
    /// Create a new rcmtwgldetail
    /// </summary>
    public rcmtwgldetail() {
    }

    /// <summary>
    /// This initializer runs after _tableName in textual order. The nested Columns fields read
    /// _tableDef, and the first access to them starts this type's initialization, so the definition
    /// exists before any column object is built.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
  }
}
