/*
 * Maps one row of the raraw835data table onto a serializable object. Twelve private fields hold
 * the column values, and public properties read them and pass writes to the inherited
 * setFieldIfDifferent helper. InitializeColumns binds each field by reference to its typed column.
 * The static initTableDef builds the schema once per type, listing columns in a fixed order that
 * the index definitions address by position. The nested Columns class builds its typed column
 * objects from that same definition, so schema, mapping and column objects share one source, and
 * SetMaxnumKey fills the primary key only while it is still zero.
 */
using System;
using System.Linq;
using Meldanix.Data;

namespace FenteLor {
  /// <summary>
  /// Sealed, so the static table definition and column objects below describe exactly this type;
  /// serialization covers instance fields only, so the static table definition and cached name are
  /// not part of a serialized object.
  /// </summary>
  [Serializable]
  public sealed class raraw835data : DataObject {
    #region TABLE PROPERTIES
    /// <summary>
    /// Primary key; zero means no key has been assigned yet, which is the condition SetMaxnumKey
    /// tests before generating one.
    /// </summary>
    private long _raraw835datanum;
    /// <summary>
    /// String and date fields start at the shared Common.Default values instead of the language
    /// defaults; this one maps to a Char column of length 36 in initTableDef.
    /// </summary>
    private string _patientaccountnumber = Common.Default.ONBASE_DEFAULT_STRING;
    private DateTime _datepaymentreceived = Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// Maps to a Char column of length 50, the widest text column in this table.
    /// </summary>
    private string _claimnumber = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Currency columns are held as decimal and start at 0m, as does the Medicare amount below.
    /// </summary>
    private decimal _totalclaimamount;
    private decimal _amountpaidbymedicare;
    /// <summary>
    /// Stored in an Integer column like the keys and starts at 0, with no Common.Default value.
    /// </summary>
    private long _claimstatuscode;
    /// <summary>
    /// Char column of length 25 in initTableDef.
    /// </summary>
    private string _billtype = Common.Default.ONBASE_DEFAULT_STRING;
    private DateTime _servicedate = Common.Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _patientdischargedate = Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// Char column of length 20, the narrowest text column here.
    /// </summary>
    private string _payertype = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// The column that carries the third index, raraw835data3; starts at 0 like the primary key.
    /// </summary>
    private long _raptbillingrecnum;

    #endregion TABLE PROPERTIES

    #region TABLE INFORMATION

    /// <summary>
    /// Built once when the type is first initialized; GetTableDefinition returns it and every field
    /// of the nested Columns class is created from it, and because Columns reads this static field,
    /// the runtime runs this initializer before any of those fields are built.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Cached result of TableName; null until the first read.
    /// </summary>
    private static string _tableName;

    #endregion TABLE INFORMATION


    /// <summary>Returns the table definition of this type.</summary>
    /// <returns>The table definition of this type.</returns>
    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

    #region COLUMN PROPERTIES
    public long raraw835datanum {
      get { return _raraw835datanum; }
      // Passes the property name from nameof to the base helper, so the name stays in step with
      // renames; every property below follows this same pattern.
      set { setFieldIfDifferent(ref _raraw835datanum, value,nameof(raraw835datanum)); }
    }

    public string patientaccountnumber {
      get { return _patientaccountnumber; }
      set { setFieldIfDifferent(ref _patientaccountnumber, value,nameof(patientaccountnumber)); }
    }

    public DateTime datepaymentreceived {
      get { return _datepaymentreceived; }
      set { setFieldIfDifferent(ref _datepaymentreceived, value,nameof(datepaymentreceived)); }
    }

    public string claimnumber {
      get { return _claimnumber; }
      set { setFieldIfDifferent(ref _claimnumber, value,nameof(claimnumber)); }
    }

    public decimal totalclaimamount {
      get { return _totalclaimamount; }
      set { setFieldIfDifferent(ref _totalclaimamount, value,nameof(totalclaimamount)); }
    }

    public decimal amountpaidbymedicare {
      get { return _amountpaidbymedicare; }
      set { setFieldIfDifferent(ref _amountpaidbymedicare, value,nameof(amountpaidbymedicare)); }
    }

    public long claimstatuscode {
      get { return _claimstatuscode; }
      set { setFieldIfDifferent(ref _claimstatuscode, value,nameof(claimstatuscode)); }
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

    public string payertype {
      get { return _payertype; }
      set { setFieldIfDifferent(ref _payertype, value,nameof(payertype)); }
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
        // Lazily caches the type name, which equals the table name string in initTableDef; two
        // threads reading it first may both compute it, but both store the same string.
        if (_tableName == null) {
          _tableName = typeof(raraw835data).Name;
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
      // The mapper is handed each private field by ref rather than its property, paired with the
      // Columns entry of the same name; a field added to the class needs its own line here as well
      // as entries in initTableDef and Columns.
      builder.SetMapAction(objectMapper => {
          objectMapper.MapColumn(ref _raraw835datanum, Columns.RARAW835DATANUM);
          objectMapper.MapColumn(ref _patientaccountnumber, Columns.PATIENTACCOUNTNUMBER);
          objectMapper.MapColumn(ref _datepaymentreceived, Columns.DATEPAYMENTRECEIVED);
          objectMapper.MapColumn(ref _claimnumber, Columns.CLAIMNUMBER);
          objectMapper.MapColumn(ref _totalclaimamount, Columns.TOTALCLAIMAMOUNT);
          objectMapper.MapColumn(ref _amountpaidbymedicare, Columns.AMOUNTPAIDBYMEDICARE);
          objectMapper.MapColumn(ref _claimstatuscode, Columns.CLAIMSTATUSCODE);
          objectMapper.MapColumn(ref _billtype, Columns.BILLTYPE);
          objectMapper.MapColumn(ref _servicedate, Columns.SERVICEDATE);
          objectMapper.MapColumn(ref _patientdischargedate, Columns.PATIENTDISCHARGEDATE);
          objectMapper.MapColumn(ref _payertype, Columns.PAYERTYPE);
          objectMapper.MapColumn(ref _raptbillingrecnum, Columns.RAPTBILLINGRECNUM);
      });
    }

    /// <summary>Determines the maximum primary key, then increments that number
    ///	 and uses this unique value as the key for this object's data.</summary>
    /// <param name="dataSourceName">Name of datasource containing MAXNUM
    ///	 table.</param>
    public override void SetMaxnumKey(string dataSourceName) {
      // Only a zero key is replaced, so calling this on an object that already has a key leaves it
      // unchanged and makes no call to KeyGenerator.
      if (raraw835datanum == 0) {
        // The key comes from KeyGenerator for the given data source under the
        // LegacyKeys.RARaw835DataNum entry, and is assigned through the property setter like any
        // other write.
        raraw835datanum = KeyGenerator.GenerateLegacyKey(dataSourceName,
            LegacyKeys.RARaw835DataNum);
      }
    }

    /// <summary>Instead of generically generating the new primary key, this flag
    /// set to true means the data object will invoke the SetMaxnumKey
    /// method to set the data object's primary key.  This should only be
    /// used by legacy primary keys on tables imported from DRANEREL.</summary>
    public override bool UseNonStandardKeyGeneration { get { return false; } }

    /// <summary>
    /// Each call builds and returns a new TableDefinition; the static _tableDef initializer is what
    /// keeps a single shared instance for the type.
    /// </summary>
    internal static TableDefinition initTableDef() {
      // Column order matters because the indexes below pick columns by array position; the
      // Property strings are plain text naming the private fields, so renaming a field does not
      // update them.
      var columns = new ColumnDefinition[] {
          new ColumnDefinition(ColumnNames.RARAW835DATANUM, DataType.Integer) {
              // The primary key is the only column with a nonzero MaxNumKey; every other column
              // uses 0.
              Property = "_raraw835datanum", IsPrimary = true,
              IsIdentity = false, MaxNumKey = 589 },
          new ColumnDefinition(ColumnNames.PATIENTACCOUNTNUMBER, DataType.Char, 36) {
              Property = "_patientaccountnumber", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.DATEPAYMENTRECEIVED, DataType.DateTime) {
              Property = "_datepaymentreceived", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.CLAIMNUMBER, DataType.Char, 50) {
              Property = "_claimnumber", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.TOTALCLAIMAMOUNT, DataType.Currency) {
              Property = "_totalclaimamount", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.AMOUNTPAIDBYMEDICARE, DataType.Currency) {
              Property = "_amountpaidbymedicare", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.CLAIMSTATUSCODE, DataType.Integer) {
              Property = "_claimstatuscode", IsPrimary = false,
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
          new ColumnDefinition(ColumnNames.PAYERTYPE, DataType.Char, 20) {
              Property = "_payertype", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.RAPTBILLINGRECNUM, DataType.Integer) {
              Property = "_raptbillingrecnum", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 }
      };

      // Positions 0, 1 and 11 are raraw835datanum, patientaccountnumber and raptbillingrecnum;
      // inserting or reordering columns above would move these indexes onto other columns without
      // any error.
      var indexes = new IndexDefinition[] {
          new IndexDefinition("raraw835data1", new ColumnDefinition[] {
              columns[0]}, DbSpace.Data) {
            // Only this first index sets IsUnique.
            IsUnique = true },
          new IndexDefinition("raraw835data2", new ColumnDefinition[] {
              columns[1]}, DbSpace.Data),
          new IndexDefinition("raraw835data3", new ColumnDefinition[] {
              columns[11]}, DbSpace.Data)
      };

      // This name string must stay equal to the class name, because TableName derives its value
      // from typeof(raraw835data).Name rather than from this definition.
      return new TableDefinition("raraw835data", columns, indexes,
          DbSpace.Data, typeof(raraw835data),
          "dranerel");
    }

    #endregion TABLE METHODS

    /// <summary>Empty Constructor for creating raraw835data</summary>
    public raraw835data() { }
    /// <summary>
    /// Typed column objects, each created by name against _tableDef and cast back to the same
    /// column type it requests, so every name used here must be one that initTableDef defines.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn RARAW835DATANUM =
          (IntegerColumn)DatabaseColumn.Create<
          IntegerColumn
          >(ColumnNames.RARAW835DATANUM,_tableDef);
      public static readonly CharColumn PATIENTACCOUNTNUMBER =
          (CharColumn)DatabaseColumn.Create<
          CharColumn
          >(ColumnNames.PATIENTACCOUNTNUMBER,_tableDef);
      public static readonly DateTimeColumn DATEPAYMENTRECEIVED =
          (DateTimeColumn)DatabaseColumn.Create<
          DateTimeColumn
          >(ColumnNames.DATEPAYMENTRECEIVED,_tableDef);
      public static readonly CharColumn CLAIMNUMBER =
          (CharColumn)DatabaseColumn.Create<
          CharColumn
          >(ColumnNames.CLAIMNUMBER,_tableDef);
      public static readonly CurrencyColumn TOTALCLAIMAMOUNT =
          (CurrencyColumn)DatabaseColumn.Create<
          CurrencyColumn
          >(ColumnNames.TOTALCLAIMAMOUNT,_tableDef);
      public static readonly CurrencyColumn AMOUNTPAIDBYMEDICARE =
          (CurrencyColumn)DatabaseColumn.Create<
          CurrencyColumn
          >(ColumnNames.AMOUNTPAIDBYMEDICARE,_tableDef);
      public static readonly IntegerColumn CLAIMSTATUSCODE =
          (IntegerColumn)DatabaseColumn.Create<
          IntegerColumn
          >(ColumnNames.CLAIMSTATUSCODE,_tableDef);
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
      public static readonly CharColumn PAYERTYPE =
          (CharColumn)DatabaseColumn.Create<
          CharColumn
          >(ColumnNames.PAYERTYPE,_tableDef);
      public static readonly IntegerColumn RAPTBILLINGRECNUM =
          (IntegerColumn)DatabaseColumn.Create<
          IntegerColumn
          >(ColumnNames.RAPTBILLINGRECNUM,_tableDef);

      /// <summary>
      /// Lists every column in the same order as initTableDef, so a new column has to be added here
      /// too.
      /// </summary>
      public static readonly AllColumns All =
          DatabaseColumn.Create(new DatabaseColumn[] {
                                (IntegerColumn)RARAW835DATANUM,
                                (CharColumn)PATIENTACCOUNTNUMBER,
                                (DateTimeColumn)DATEPAYMENTRECEIVED,
                                (CharColumn)CLAIMNUMBER,
                                (CurrencyColumn)TOTALCLAIMAMOUNT,
                                (CurrencyColumn)AMOUNTPAIDBYMEDICARE,
                                (IntegerColumn)CLAIMSTATUSCODE,
                                (CharColumn)BILLTYPE,
                                (DateTimeColumn)SERVICEDATE,
                                (DateTimeColumn)PATIENTDISCHARGEDATE,
                                (CharColumn)PAYERTYPE,
                                (IntegerColumn)RAPTBILLINGRECNUM
        });
    }
    /// <summary>
    /// Database column names, identical to the property names; initTableDef and Columns both read
    /// these constants, so changing a value renames that column in both places at once.
    /// </summary>
    public static class ColumnNames {
      public const string RARAW835DATANUM ="raraw835datanum";
      public const string PATIENTACCOUNTNUMBER ="patientaccountnumber";
      public const string DATEPAYMENTRECEIVED ="datepaymentreceived";
      public const string CLAIMNUMBER ="claimnumber";
      public const string TOTALCLAIMAMOUNT ="totalclaimamount";
      public const string AMOUNTPAIDBYMEDICARE ="amountpaidbymedicare";
      public const string CLAIMSTATUSCODE ="claimstatuscode";
      public const string BILLTYPE ="billtype";
      public const string SERVICEDATE ="servicedate";
      public const string PATIENTDISCHARGEDATE ="patientdischargedate";
      public const string PAYERTYPE ="payertype";
      public const string RAPTBILLINGRECNUM ="raptbillingrecnum";
    }
  }
}
