/*
 * Maps one row of the raraw837data table onto a serializable object with eight fields, following
 * the same pattern as raraw835data. Properties wrap private fields, InitializeColumns binds the
 * fields by reference to typed columns, and initTableDef describes the schema once per type.
 * Compared with raraw835data it holds a billing date instead of a payment date and has no claim
 * number, Medicare amount, status code or payer type. The nested Columns class is built from the
 * static table definition, and SetMaxnumKey assigns a key from KeyGenerator only while the key is
 * zero.
 */
using System;
using System.Linq;
using Meldanix.Data;

namespace FenteLor {
  /// <summary>
  /// Sealed and serializable; the static table definition and cached name stay outside any
  /// serialized instance.
  /// </summary>
  [Serializable]
  public sealed class raraw837data : DataObject {
    #region TABLE PROPERTIES
    /// <summary>
    /// Zero until SetMaxnumKey or a caller assigns a key; this is the primary column in
    /// initTableDef.
    /// </summary>
    private long _raraw837datanum;
    /// <summary>
    /// Starts at the shared default string and maps to a Char column of length 36, the same width
    /// as the 835 table's account number.
    /// </summary>
    private string _patientaccountnumber = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Starts at the shared default date, as do the service and discharge dates below.
    /// </summary>
    private DateTime _datebilled = Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// Currency column held as decimal, starting at 0m.
    /// </summary>
    private decimal _totalclaimamount;
    /// <summary>
    /// Char column of length 25 in initTableDef.
    /// </summary>
    private string _billtype = Common.Default.ONBASE_DEFAULT_STRING;
    private DateTime _servicedate = Common.Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _patientdischargedate = Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// The column that carries the third index, raraw837data3; starts at 0.
    /// </summary>
    private long _raptbillingrecnum;

    #endregion TABLE PROPERTIES

    #region TABLE INFORMATION

    /// <summary>
    /// Created once per type from initTableDef; the nested Columns fields read it, which forces
    /// this initializer to run before any of them are built.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Null until TableName first computes and caches the class name.
    /// </summary>
    private static string _tableName;

    #endregion TABLE INFORMATION


    /// <summary>Returns the table definition of this type.</summary>
    /// <returns>The table definition of this type.</returns>
    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

    #region COLUMN PROPERTIES
    public long raraw837datanum {
      get { return _raraw837datanum; }
      // Like every setter in this class, passes the nameof-derived property name to the base
      // helper, so the name follows renames.
      set { setFieldIfDifferent(ref _raraw837datanum, value,nameof(raraw837datanum)); }
    }

    public string patientaccountnumber {
      get { return _patientaccountnumber; }
      set { setFieldIfDifferent(ref _patientaccountnumber, value,nameof(patientaccountnumber)); }
    }

    public DateTime datebilled {
      get { return _datebilled; }
      set { setFieldIfDifferent(ref _datebilled, value,nameof(datebilled)); }
    }

    public decimal totalclaimamount {
      get { return _totalclaimamount; }
      set { setFieldIfDifferent(ref _totalclaimamount, value,nameof(totalclaimamount)); }
    }

    public string billtype {
      get { return _billtype; }
      set { setFieldIfDifferent(ref _billtype, value,nameof(billtype)); }
    }

    public DateTime servicedate {
      get { return _servicedate; }
      set { setFieldIfDifferent(ref _servicedate, value,nameof(servicedate)); }
    }

    public DateTime patientdischargedate {
      get { return _patientdischargedate; }
      set { setFieldIfDifferent(ref _patientdischargedate, value,nameof(patientdischargedate)); }
    }

    public long raptbillingrecnum {
      get { return _raptbillingrecnum; }
      set { setFieldIfDifferent(ref _raptbillingrecnum, value,nameof(raptbillingrecnum)); }
    }

    #endregion COLUMN PROPERTIES

    #region TABLE METHODS

    /// <summary>Gets the name of the table. Same as [type].TableName.</summary>
    /// <value>Meldanix's convention is to simply use the table name of this type.
    ///  However, if a type inherits from another DataObject, its table name will
    ///  be of the inherited type and not its own.</value>
    /// <remarks>Use of this property over [type].TableName is advised when
    ///  referencing a DataObject generically so that it returns the intended
    ///  table name.</remarks>
    public static string TableName {
      get {
        // Caches typeof(raraw837data).Name, which equals the table name string in initTableDef; a
        // race on the first read only stores that same string twice.
        if (_tableName == null) {
          _tableName = typeof(raraw837data).Name;
        }
        return _tableName;
      }
    }

    /// <summary>Creates the column mapping between the database table's
    ///	 columns and the object properties.</summary>
    /// <param name="builder">DatabaseColumnBuilder instance to generate the
    ///	 columns</param>
    protected override void InitializeColumns(
        DatabaseColumnBuilder builder) {
      // Each of the eight fields is passed by ref with its matching Columns entry; a field left
      // out here gets no mapping from this action even if initTableDef lists it.
      builder.SetMapAction(objectMapper => {
          objectMapper.MapColumn(ref _raraw837datanum, Columns.RARAW837DATANUM);
          objectMapper.MapColumn(ref _patientaccountnumber, Columns.PATIENTACCOUNTNUMBER);
          objectMapper.MapColumn(ref _datebilled, Columns.DATEBILLED);
          objectMapper.MapColumn(ref _totalclaimamount, Columns.TOTALCLAIMAMOUNT);
          objectMapper.MapColumn(ref _billtype, Columns.BILLTYPE);
          objectMapper.MapColumn(ref _servicedate, Columns.SERVICEDATE);
          objectMapper.MapColumn(ref _patientdischargedate, Columns.PATIENTDISCHARGEDATE);
          objectMapper.MapColumn(ref _raptbillingrecnum, Columns.RAPTBILLINGRECNUM);
      });
    }

    /// <summary>Determines the maximum primary key, then increments that number
    ///	 and uses this unique value as the key for this object's data.</summary>
    /// <param name="dataSourceName">Name of datasource containing MAXNUM
    ///	 table.</param>
    public override void SetMaxnumKey(string dataSourceName) {
      // Keeps any nonzero key, so repeated calls draw no further keys.
      if (raraw837datanum == 0) {
        // Uses the LegacyKeys.RARaw837DataNum entry for the named data source.
        raraw837datanum = KeyGenerator.GenerateLegacyKey(dataSourceName,
            LegacyKeys.RARaw837DataNum);
      }
    }

    /// <summary>Instead of generically generating the new primary key, this flag
    /// set to true means the data object will invoke the SetMaxnumKey
    /// method to set the data object's primary key.  This should only be
    /// used by legacy primary keys on tables imported from DRANEREL.</summary>
    public override bool UseNonStandardKeyGeneration { get { return false; } }

    internal static TableDefinition initTableDef() {
      // Order is significant because the indexes below take columns by position, so new columns
      // belong at the end unless those positions are updated.
      var columns = new ColumnDefinition[] {
          new ColumnDefinition(ColumnNames.RARAW837DATANUM, DataType.Integer) {
              // The primary key is the only column with a nonzero MaxNumKey.
              Property = "_raraw837datanum", IsPrimary = true,
              IsIdentity = false, MaxNumKey = 588 },
          new ColumnDefinition(ColumnNames.PATIENTACCOUNTNUMBER, DataType.Char, 36) {
              Property = "_patientaccountnumber", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.DATEBILLED, DataType.DateTime) {
              Property = "_datebilled", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.TOTALCLAIMAMOUNT, DataType.Currency) {
              Property = "_totalclaimamount", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.BILLTYPE, DataType.Char, 25) {
              Property = "_billtype", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.SERVICEDATE, DataType.DateTime) {
              Property = "_servicedate", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.PATIENTDISCHARGEDATE, DataType.DateTime) {
              Property = "_patientdischargedate", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.RAPTBILLINGRECNUM, DataType.Integer) {
              Property = "_raptbillingrecnum", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 }
      };

      // Positions 0, 1 and 7 are raraw837datanum, patientaccountnumber and raptbillingrecnum; in
      // the 835 table the same reference column sits at position 11.
      var indexes = new IndexDefinition[] {
          new IndexDefinition("raraw837data1", new ColumnDefinition[] {
              columns[0]}, DbSpace.Data) {
            // Only this key index sets IsUnique.
            IsUnique = true },
          new IndexDefinition("raraw837data2", new ColumnDefinition[] {
              columns[1]}, DbSpace.Data),
          new IndexDefinition("raraw837data3", new ColumnDefinition[] {
              columns[7]}, DbSpace.Data)
      };

      // This name must match the class name that TableName returns, since the two values are
      // derived separately.
      return new TableDefinition("raraw837data", columns, indexes,
          DbSpace.Data, typeof(raraw837data),
          "dranerel");
    }

    #endregion TABLE METHODS

    /// <summary>Empty Constructor for creating raraw837data</summary>
    public raraw837data() { }
    /// <summary>
    /// Each field casts the result of DatabaseColumn.Create to the same column type it requests,
    /// built from _tableDef by name.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn RARAW837DATANUM =
          (IntegerColumn)DatabaseColumn.Create<
          IntegerColumn
          >(ColumnNames.RARAW837DATANUM,_tableDef);
      public static readonly CharColumn PATIENTACCOUNTNUMBER =
          (CharColumn)DatabaseColumn.Create<
          CharColumn
          >(ColumnNames.PATIENTACCOUNTNUMBER,_tableDef);
      public static readonly DateTimeColumn DATEBILLED =
          (DateTimeColumn)DatabaseColumn.Create<
          DateTimeColumn
          >(ColumnNames.DATEBILLED,_tableDef);
      public static readonly CurrencyColumn TOTALCLAIMAMOUNT =
          (CurrencyColumn)DatabaseColumn.Create<
          CurrencyColumn
          >(ColumnNames.TOTALCLAIMAMOUNT,_tableDef);
      public static readonly CharColumn BILLTYPE =
          (CharColumn)DatabaseColumn.Create<
          CharColumn
          >(ColumnNames.BILLTYPE,_tableDef);
      public static readonly DateTimeColumn SERVICEDATE =
          (DateTimeColumn)DatabaseColumn.Create<
          DateTimeColumn
          >(ColumnNames.SERVICEDATE,_tableDef);
      public static readonly DateTimeColumn PATIENTDISCHARGEDATE =
          (DateTimeColumn)DatabaseColumn.Create<
          DateTimeColumn
          >(ColumnNames.PATIENTDISCHARGEDATE,_tableDef);
      public static readonly IntegerColumn RAPTBILLINGRECNUM =
          (IntegerColumn)DatabaseColumn.Create<
          IntegerColumn
          >(ColumnNames.RAPTBILLINGRECNUM,_tableDef);

      /// <summary>
      /// Gathers all eight columns in definition order, so a new column must be added here as well.
      /// </summary>
      public static readonly AllColumns All =
          DatabaseColumn.Create(new DatabaseColumn[] {
                                (IntegerColumn)RARAW837DATANUM,
                                (CharColumn)PATIENTACCOUNTNUMBER,
                                (DateTimeColumn)DATEBILLED,
                                (CurrencyColumn)TOTALCLAIMAMOUNT,
                                (CharColumn)BILLTYPE,
                                (DateTimeColumn)SERVICEDATE,
                                (DateTimeColumn)PATIENTDISCHARGEDATE,
                                (IntegerColumn)RAPTBILLINGRECNUM
        });
    }
    /// <summary>
    /// Column names equal the property names; changing a value here renames the column in both
    /// initTableDef and Columns.
    /// </summary>
    public static class ColumnNames {
      public const string RARAW837DATANUM ="raraw837datanum";
      public const string PATIENTACCOUNTNUMBER ="patientaccountnumber";
      public const string DATEBILLED ="datebilled";
      public const string TOTALCLAIMAMOUNT ="totalclaimamount";
      public const string BILLTYPE ="billtype";
      public const string SERVICEDATE ="servicedate";
      public const string PATIENTDISCHARGEDATE ="patientdischargedate";
      public const string RAPTBILLINGRECNUM ="raptbillingrecnum";
    }
  }
}
