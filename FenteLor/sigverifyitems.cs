/*
 * Describes one row of the sigverifyitems table. It has nine long or string fields: batchnum,
 * itemnum, accountnum, institution, signatory, reasonflag, usernum, disposition and status. Each
 * field sits behind a property whose setter goes through setFieldIfDifferent. InitializeColumns
 * lets the inherited mapper reach the fields by reference, and the static _tableDef built by
 * initTableDef describes the columns that Columns turns into typed handles. No column is primary
 * and key generation is empty; the only index is on batchnum.
 */
using System;
using Meldanix.Data;
using Meldanix.Logging;


namespace FenteLor
{
  /// <summary>
  /// Sealed row type; Serializable applies to instance fields, while the table definition is a
  /// shared static.
  /// </summary>
  [Serializable]
  public sealed class sigverifyitems : DataObject
  {
    #region Data Access Layer

    /// <summary>
    /// Returns the shared static definition, which type initialization has set before this read.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// batchnum and itemnum start at 0; nothing in this class assigns them except the setters and
    /// the mapper.
    /// </summary>
    private long _batchnum;
    private long _itemnum;
    /// <summary>
    /// Default string instead of null, for a Char column of width 20 like accountnum in
    /// sigverifyaccount.
    /// </summary>
    private string _accountnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _institution;
    private long _signatory;
    private long _reasonflag;
    private long _usernum;
    private long _disposition;
    private long _status;
    private static string _tableName;

    public long batchnum
    {
      get { return _batchnum; }
      // The setter passes the field by reference with its column name. That same string is
      // repeated in Columns, ColumnNames and initTableDef, so a rename touches all of them.
      set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
    }

    public long itemnum
    {
      get { return _itemnum; }
      set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
    }

    public string accountnum
    {
      get { return _accountnum; }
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

    public long reasonflag
    {
      get { return _reasonflag; }
      set { setFieldIfDifferent(ref _reasonflag, value, "reasonflag"); }
    }

    public long usernum
    {
      get { return _usernum; }
      set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }

    public long disposition
    {
      get { return _disposition; }
      set { setFieldIfDifferent(ref _disposition, value, "disposition"); }
    }

    public long status
    {
      get { return _status; }
      set { setFieldIfDifferent(ref _status, value, "status"); }
    }


    /// <summary>
    /// Cached CLR type name, "sigverifyitems", equal to the table name in initTableDef. A race on
    /// the first read only stores the same string twice.
    /// </summary>
    public static string TableName
    {
      get 
      { 
        if (_tableName == null)
        {
          _tableName = typeof(sigverifyitems).Name;
        }

        return _tableName; 
      }
    }

    /// <summary>
    /// Initializes data columns into TableDefinition for "sigverifyitems".
    /// </summary>
    /// <param name="builder">Column builder used to initialize table column information.</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Map action handed to the builder: each MapColumn receives a ref to one field and its typed
      // column, in the table's column order.
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        objectMapper.MapColumn(ref _accountnum, Columns.ACCOUNTNUM);
        objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
        objectMapper.MapColumn(ref _signatory, Columns.SIGNATORY);
        objectMapper.MapColumn(ref _reasonflag, Columns.REASONFLAG);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _disposition, Columns.DISPOSITION);
        objectMapper.MapColumn(ref _status, Columns.STATUS);
      });
    }

    /// <summary>
    /// Empty because every column has MaxNumKey 0, so no key is generated for these rows.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      
    }

    public override Boolean UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    #endregion

    #region Table and column definitions

    /// <summary>
    /// Handles created from _tableDef. initTableDef does not touch this class, so _tableDef is
    /// already set when any handle reads it.
    /// </summary>
    public static class Columns
    {
      #region Column Definitions
      public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      public static readonly CharColumn ACCOUNTNUM = DatabaseColumn.Create<CharColumn>("accountnum", _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
      public static readonly IntegerColumn SIGNATORY = DatabaseColumn.Create<IntegerColumn>("signatory", _tableDef);
      public static readonly IntegerColumn REASONFLAG = DatabaseColumn.Create<IntegerColumn>("reasonflag", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn DISPOSITION = DatabaseColumn.Create<IntegerColumn>("disposition", _tableDef);
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
      /// <summary>
      /// All repeats the nine handles in table column order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(BATCHNUM, ITEMNUM, ACCOUNTNUM, INSTITUTION, SIGNATORY, REASONFLAG, USERNUM, DISPOSITION, STATUS);
      #endregion
    }

    public static class ColumnNames
    {
      public const string BATCHNUM = "batchnum";
      public const string ITEMNUM = "itemnum";
      public const string ACCOUNTNUM = "accountnum";
      public const string INSTITUTION = "institution";
      public const string SIGNATORY = "signatory";
      public const string REASONFLAG = "reasonflag";
      public const string USERNUM = "usernum";
      public const string DISPOSITION = "disposition";
      public const string STATUS = "status";
    }

    /// <summary>
    /// One definition per type, built by the static initializer. As a static, it is not carried by
    /// serialized instances.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();


    /// <summary>
    /// Builds nine Int or Char column definitions, none primary or identity. Each has Property
    /// naming its backing field as text.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition batchnum_column = new ColumnDefinition("batchnum", DataType.Int);
      batchnum_column.Property = "_batchnum";
      batchnum_column.IsPrimary = false;
      batchnum_column.IsIdentity = false;
      batchnum_column.MaxNumKey = 0;
      ColumnDefinition itemnum_column = new ColumnDefinition("itemnum", DataType.Int);
      itemnum_column.Property = "_itemnum";
      itemnum_column.IsPrimary = false;
      itemnum_column.IsIdentity = false;
      itemnum_column.MaxNumKey = 0;
      ColumnDefinition accountnum_column = new ColumnDefinition("accountnum", DataType.Char, 20);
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
      ColumnDefinition reasonflag_column = new ColumnDefinition("reasonflag", DataType.Int);
      reasonflag_column.Property = "_reasonflag";
      reasonflag_column.IsPrimary = false;
      reasonflag_column.IsIdentity = false;
      reasonflag_column.MaxNumKey = 0;
      ColumnDefinition usernum_column = new ColumnDefinition("usernum", DataType.Int);
      usernum_column.Property = "_usernum";
      usernum_column.IsPrimary = false;
      usernum_column.IsIdentity = false;
      usernum_column.MaxNumKey = 0;
      ColumnDefinition disposition_column = new ColumnDefinition("disposition", DataType.Int);
      disposition_column.Property = "_disposition";
      disposition_column.IsPrimary = false;
      disposition_column.IsIdentity = false;
      disposition_column.MaxNumKey = 0;
      ColumnDefinition status_column = new ColumnDefinition("status", DataType.Int);
      status_column.Property = "_status";
      status_column.IsPrimary = false;
      status_column.IsIdentity = false;
      status_column.MaxNumKey = 0;
      // Single index sigverifyitems1 on batchnum alone, in DbSpace.Data; itemnum is not part of
      // it.
      IndexDefinition[] indexes = {
                    new IndexDefinition("sigverifyitems1",
                        new ColumnDefinition[] {
                            batchnum_column},
                        DbSpace.Data)};

      
      // The table lives in DbSpace.Data, with columns listed in field order.
      return new TableDefinition("sigverifyitems", new ColumnDefinition[] {
                    batchnum_column,
                    itemnum_column,
                    accountnum_column,
                    institution_column,
                    signatory_column,
                    reasonflag_column,
                    usernum_column,
                    disposition_column,
                    status_column},
                indexes,
                DbSpace.Data,
                typeof(sigverifyitems), "dranerel");
    }
    #endregion
  }
}
