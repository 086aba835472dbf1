/*
 * Describes one row of the sigverifyaccount table as a DataObject with fifteen backing fields and
 * a public property for each. Every setter routes its assignment through setFieldIfDifferent with
 * the column name. InitializeColumns gives the inherited mapper references to the same fields, so
 * it can read and write them without using the setters. A static TableDefinition built once by
 * initTableDef describes the columns, and the typed handles in Columns are created from it. No
 * column is primary or identity, key generation is left empty, and the only index covers
 * accountnum together with institution.
 */
using System;
using Meldanix.Data;
using Meldanix.Logging;


namespace FenteLor
{
  /// <summary>
  /// Sealed row type; Serializable covers instance fields, while the table definition is a static
  /// shared by every instance.
  /// </summary>
  [Serializable]
  public sealed class sigverifyaccount : DataObject
  {
    #region Data Access Layer

    /// <summary>
    /// Returns the one static definition, so every instance reports the same object; the static
    /// field is initialized before this first read of it.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Starts from the shared default string rather than null; it is stored in a Char column of
    /// width 20, as declared in initTableDef.
    /// </summary>
    private string _accountnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// The long fields start at 0 until a setter or the mapper assigns them, and their columns are
    /// declared DataType.Int.
    /// </summary>
    private long _institution;
    private long _signatory;
    /// <summary>
    /// sigitem1 through sigitem10 are ten separate slots. Each has its own property, Columns
    /// handle, name constant and column definition, with no array or loop tying them together.
    /// </summary>
    private long _sigitem1;
    private long _sigitem2;
    private long _sigitem3;
    private long _sigitem4;
    private long _sigitem5;
    private long _sigitem6;
    private long _sigitem7;
    private long _sigitem8;
    private long _sigitem9;
    private long _sigitem10;
    private long _flags;
    private long _stockitem;
    /// <summary>
    /// Filled lazily by TableName; the static initializer leaves it null.
    /// </summary>
    private static string _tableName;

    public string accountnum
    {
      get { return _accountnum; }
      // Passes the field by reference along with its column name. That name string is typed out
      // again in Columns, ColumnNames and initTableDef, so renaming a column means editing every
      // copy.
      set { setFieldIfDifferent(ref _accountnum, value, "accountnum"); }
    }

    public long institution
    {
      get { return _institution; }
      set { setFieldIfDifferent(ref _institution, value, "institution"); }
    }

    public long signatory
    {
      get { return _signatory; }
      set { setFieldIfDifferent(ref _signatory, value, "signatory"); }
    }

    public long sigitem1
    {
      get { return _sigitem1; }
      set { setFieldIfDifferent(ref _sigitem1, value, "sigitem1"); }
    }

    public long sigitem2
    {
      get { return _sigitem2; }
      set { setFieldIfDifferent(ref _sigitem2, value, "sigitem2"); }
    }

    public long sigitem3
    {
      get { return _sigitem3; }
      set { setFieldIfDifferent(ref _sigitem3, value, "sigitem3"); }
    }

    public long sigitem4
    {
      get { return _sigitem4; }
      set { setFieldIfDifferent(ref _sigitem4, value, "sigitem4"); }
    }

    public long sigitem5
    {
      get { return _sigitem5; }
      set { setFieldIfDifferent(ref _sigitem5, value, "sigitem5"); }
    }

    public long sigitem6
    {
      get { return _sigitem6; }
      set { setFieldIfDifferent(ref _sigitem6, value, "sigitem6"); }
    }

    public long sigitem7
    {
      get { return _sigitem7; }
      set { setFieldIfDifferent(ref _sigitem7, value, "sigitem7"); }
    }

    public long sigitem8
    {
      get { return _sigitem8; }
      set { setFieldIfDifferent(ref _sigitem8, value, "sigitem8"); }
    }

    public long sigitem9
    {
      get { return _sigitem9; }
      set { setFieldIfDifferent(ref _sigitem9, value, "sigitem9"); }
    }

    public long sigitem10
    {
      get { return _sigitem10; }
      set { setFieldIfDifferent(ref _sigitem10, value, "sigitem10"); }
    }

    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    public long stockitem
    {
      get { return _stockitem; }
      set { setFieldIfDifferent(ref _stockitem, value, "stockitem"); }
    }


    /// <summary>
    /// Returns the CLR type name, "sigverifyaccount", which is also the table name passed to
    /// TableDefinition in initTableDef.
    /// </summary>
    public static string TableName
    {
      get 
      { 
        // The first read fills the cache. Concurrent first reads may each assign it, but they all
        // store the same string, so every caller sees the same value.
        if (_tableName == null)
        {
          _tableName = typeof(sigverifyaccount).Name;
        }

        return _tableName; 
      }
    }

    /// <summary>
    /// Initializes data columns into TableDefinition for "sigverifyaccount".
    /// </summary>
    /// <param name="builder">Column builder used to initialize table column information.</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The lambda is handed to the builder rather than run here. Taking the fields by ref lets
      // whatever mapper it receives read or write this instance's fields in place.
      builder.SetMapAction((objectMapper) =>
      {
        // Pairs each field with its typed column, in the same order as the TableDefinition column
        // list. A new column needs a line here plus a field, property, Columns handle, ColumnNames
        // constant and ColumnDefinition.
        objectMapper.MapColumn(ref _accountnum, Columns.ACCOUNTNUM);
        objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
        objectMapper.MapColumn(ref _signatory, Columns.SIGNATORY);
        objectMapper.MapColumn(ref _sigitem1, Columns.SIGITEM1);
        objectMapper.MapColumn(ref _sigitem2, Columns.SIGITEM2);
        objectMapper.MapColumn(ref _sigitem3, Columns.SIGITEM3);
        objectMapper.MapColumn(ref _sigitem4, Columns.SIGITEM4);
        objectMapper.MapColumn(ref _sigitem5, Columns.SIGITEM5);
        objectMapper.MapColumn(ref _sigitem6, Columns.SIGITEM6);
        objectMapper.MapColumn(ref _sigitem7, Columns.SIGITEM7);
        objectMapper.MapColumn(ref _sigitem8, Columns.SIGITEM8);
        objectMapper.MapColumn(ref _sigitem9, Columns.SIGITEM9);
        objectMapper.MapColumn(ref _sigitem10, Columns.SIGITEM10);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _stockitem, Columns.STOCKITEM);
      });
    }

    /// <summary>
    /// Left empty: every column here has MaxNumKey 0, so this override has no key to generate.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      
    }

    /// <summary>
    /// Always false for this table.
    /// </summary>
    public override Boolean UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #endregion

    #region Table and column definitions

    /// <summary>
    /// Typed column handles, each created against _tableDef. Reading _tableDef from here triggers
    /// the outer type's initialization first. initTableDef never refers to Columns, so the handles
    /// never see a null definition during that initialization.
    /// </summary>
    public static class Columns
    {
      #region Column Definitions
      public static readonly CharColumn ACCOUNTNUM = DatabaseColumn.Create<CharColumn>("accountnum", _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
      public static readonly IntegerColumn SIGNATORY = DatabaseColumn.Create<IntegerColumn>("signatory", _tableDef);
      public static readonly IntegerColumn SIGITEM1 = DatabaseColumn.Create<IntegerColumn>("sigitem1", _tableDef);
      public static readonly IntegerColumn SIGITEM2 = DatabaseColumn.Create<IntegerColumn>("sigitem2", _tableDef);
      public static readonly IntegerColumn SIGITEM3 = DatabaseColumn.Create<IntegerColumn>("sigitem3", _tableDef);
      public static readonly IntegerColumn SIGITEM4 = DatabaseColumn.Create<IntegerColumn>("sigitem4", _tableDef);
      public static readonly IntegerColumn SIGITEM5 = DatabaseColumn.Create<IntegerColumn>("sigitem5", _tableDef);
      public static readonly IntegerColumn SIGITEM6 = DatabaseColumn.Create<IntegerColumn>("sigitem6", _tableDef);
      public static readonly IntegerColumn SIGITEM7 = DatabaseColumn.Create<IntegerColumn>("sigitem7", _tableDef);
      public static readonly IntegerColumn SIGITEM8 = DatabaseColumn.Create<IntegerColumn>("sigitem8", _tableDef);
      public static readonly IntegerColumn SIGITEM9 = DatabaseColumn.Create<IntegerColumn>("sigitem9", _tableDef);
      public static readonly IntegerColumn SIGITEM10 = DatabaseColumn.Create<IntegerColumn>("sigitem10", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly IntegerColumn STOCKITEM = DatabaseColumn.Create<IntegerColumn>("stockitem", _tableDef);
      /// <summary>
      /// All lists the fifteen handles in declaration order; a new column must be added here too.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(ACCOUNTNUM, INSTITUTION, SIGNATORY, SIGITEM1, SIGITEM2, SIGITEM3, SIGITEM4, SIGITEM5, SIGITEM6, SIGITEM7, SIGITEM8, SIGITEM9, SIGITEM10, FLAGS, STOCKITEM);
      #endregion
    }

    /// <summary>
    /// The same names as compile-time constants, usable where a constant expression is required.
    /// </summary>
    public static class ColumnNames
    {
      public const string ACCOUNTNUM = "accountnum";
      public const string INSTITUTION = "institution";
      public const string SIGNATORY = "signatory";
      public const string SIGITEM1 = "sigitem1";
      public const string SIGITEM2 = "sigitem2";
      public const string SIGITEM3 = "sigitem3";
      public const string SIGITEM4 = "sigitem4";
      public const string SIGITEM5 = "sigitem5";
      public const string SIGITEM6 = "sigitem6";
      public const string SIGITEM7 = "sigitem7";
      public const string SIGITEM8 = "sigitem8";
      public const string SIGITEM9 = "sigitem9";
      public const string SIGITEM10 = "sigitem10";
      public const string FLAGS = "flags";
      public const string STOCKITEM = "stockitem";
    }

    /// <summary>
    /// Built once by initTableDef when the type initializes. Being static, it is not part of any
    /// instance's serialized state.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();


    /// <summary>
    /// Builds the schema: one ColumnDefinition per field, none primary or identity and all with
    /// MaxNumKey 0, then one index and the table itself.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // Char with length 20 is the only non-Int column in this table.
      ColumnDefinition accountnum_column = new ColumnDefinition("accountnum", DataType.Char, 20);
      // Property names the private backing field as text, so renaming _accountnum in code leaves
      // this string unchanged.
      accountnum_column.Property = "_accountnum";
      accountnum_column.IsPrimary = false;
      accountnum_column.IsIdentity = false;
      accountnum_column.MaxNumKey = 0;
      ColumnDefinition institution_column = new ColumnDefinition("institution", DataType.Int);
      institution_column.Property = "_institution";
      institution_column.IsPrimary = false;
      institution_column.IsIdentity = false;
      institution_column.MaxNumKey = 0;
      ColumnDefinition signatory_column = new ColumnDefinition("signatory", DataType.Int);
      signatory_column.Property = "_signatory";
      signatory_column.IsPrimary = false;
      signatory_column.IsIdentity = false;
      signatory_column.MaxNumKey = 0;
      ColumnDefinition sigitem1_column = new ColumnDefinition("sigitem1", DataType.Int);
      sigitem1_column.Property = "_sigitem1";
      sigitem1_column.IsPrimary = false;
      sigitem1_column.IsIdentity = false;
      sigitem1_column.MaxNumKey = 0;
      ColumnDefinition sigitem2_column = new ColumnDefinition("sigitem2", DataType.Int);
      sigitem2_column.Property = "_sigitem2";
      sigitem2_column.IsPrimary = false;
      sigitem2_column.IsIdentity = false;
      sigitem2_column.MaxNumKey = 0;
      ColumnDefinition sigitem3_column = new ColumnDefinition("sigitem3", DataType.Int);
      sigitem3_column.Property = "_sigitem3";
      sigitem3_column.IsPrimary = false;
      sigitem3_column.IsIdentity = false;
      sigitem3_column.MaxNumKey = 0;
      ColumnDefinition sigitem4_column = new ColumnDefinition("sigitem4", DataType.Int);
      sigitem4_column.Property = "_sigitem4";
      sigitem4_column.IsPrimary = false;
      sigitem4_column.IsIdentity = false;
      sigitem4_column.MaxNumKey = 0;
      ColumnDefinition sigitem5_column = new ColumnDefinition("sigitem5", DataType.Int);
      sigitem5_column.Property = "_sigitem5";
      sigitem5_column.IsPrimary = false;
      sigitem5_column.IsIdentity = false;
      sigitem5_column.MaxNumKey = 0;
      ColumnDefinition sigitem6_column = new ColumnDefinition("sigitem6", DataType.Int);
      sigitem6_column.Property = "_sigitem6";
      sigitem6_column.IsPrimary = false;
      sigitem6_column.IsIdentity = false;
      sigitem6_column.MaxNumKey = 0;
      ColumnDefinition sigitem7_column = new ColumnDefinition("sigitem7", DataType.Int);
      sigitem7_column.Property = "_sigitem7";
      sigitem7_column.IsPrimary = false;
      sigitem7_column.IsIdentity = false;
      sigitem7_column.MaxNumKey = 0;
      ColumnDefinition sigitem8_column = new ColumnDefinition("sigitem8", DataType.Int);
      sigitem8_column.Property = "_sigitem8";
      sigitem8_column.IsPrimary = false;
      sigitem8_column.IsIdentity = false;
      sigitem8_column.MaxNumKey = 0;
      ColumnDefinition sigitem9_column = new ColumnDefinition("sigitem9", DataType.Int);
      sigitem9_column.Property = "_sigitem9";
      sigitem9_column.IsPrimary = false;
      sigitem9_column.IsIdentity = false;
      sigitem9_column.MaxNumKey = 0;
      ColumnDefinition sigitem10_column = new ColumnDefinition("sigitem10", DataType.Int);
      sigitem10_column.Property = "_sigitem10";
      sigitem10_column.IsPrimary = false;
      sigitem10_column.IsIdentity = false;
      sigitem10_column.MaxNumKey = 0;
      ColumnDefinition flags_column = new ColumnDefinition("flags", DataType.Int);
      flags_column.Property = "_flags";
      flags_column.IsPrimary = false;
      flags_column.IsIdentity = false;
      flags_column.MaxNumKey = 0;
      ColumnDefinition stockitem_column = new ColumnDefinition("stockitem", DataType.Int);
      stockitem_column.Property = "_stockitem";
      stockitem_column.IsPrimary = false;
      stockitem_column.IsIdentity = false;
      stockitem_column.MaxNumKey = 0;
      // One index, sigverifyaccount1, placed in DbSpace.Data, listing accountnum before
      // institution.
      IndexDefinition[] indexes = {
                    new IndexDefinition("sigverifyaccount1",
                        new ColumnDefinition[] {
                            accountnum_column,
                            institution_column},
                        DbSpace.Data)};

      
      // The column array follows the same order as the fields and map action. The table goes to
      // DbSpace.Data with typeof(sigverifyaccount) and the string "dranerel".
      return new TableDefinition("sigverifyaccount", new ColumnDefinition[] {
                    accountnum_column,
                    institution_column,
                    signatory_column,
                    sigitem1_column,
                    sigitem2_column,
                    sigitem3_column,
                    sigitem4_column,
                    sigitem5_column,
                    sigitem6_column,
                    sigitem7_column,
                    sigitem8_column,
                    sigitem9_column,
                    sigitem10_column,
                    flags_column,
                    stockitem_column},
                indexes,
                DbSpace.Data,
                typeof(sigverifyaccount), "dranerel");
    }
    #endregion
  }
}
