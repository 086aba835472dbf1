using System;
using System.Linq;
using Meldanix.Data;

namespace FenteLor {
  /// <summary>
  /// Persisted row of the remittance line item table, linked to a billing line through
  /// raptbillinglnnum. Property setters go through setFieldIfDifferent.
  /// </summary>
  [Serializable]
  public sealed class raraw835linedata : DataObject {
    #region TABLE PROPERTIES
    /// <summary>
    /// Primary key. Zero is treated as not yet assigned.
    /// </summary>
    private long _raraw835lndatanum;
    private long _raptbillinglnnum;
    /// <summary>
    /// Starts from the shared default date rather than DateTime.MinValue. The member is spelled
    /// datepaymentreveived consistently in the field, property, column name and mapping, so all
    /// four must change together.
    /// </summary>
    private DateTime _datepaymentreveived = Common.Default.ONBASE_DEFAULT_DATETIME;
    private decimal _amountpaid;
    private decimal _totalcharges;

    #endregion TABLE PROPERTIES

    #region TABLE INFORMATION

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private static string _tableName;

    #endregion TABLE INFORMATION


    /// <summary>Returns the table definition of this type.</summary>
    /// <returns>The table definition of this type.</returns>
    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

    #region COLUMN PROPERTIES
    public long raraw835lndatanum {
      get { return _raraw835lndatanum; }
      set { setFieldIfDifferent(ref _raraw835lndatanum, value,nameof(raraw835lndatanum)); }
    }

    public long raptbillinglnnum {
      get { return _raptbillinglnnum; }
      set { setFieldIfDifferent(ref _raptbillinglnnum, value,nameof(raptbillinglnnum)); }
    }

    public DateTime datepaymentreveived {
      get { return _datepaymentreveived; }
      set { setFieldIfDifferent(ref _datepaymentreveived, value,nameof(datepaymentreveived)); }
    }

    public decimal amountpaid {
      get { return _amountpaid; }
      set { setFieldIfDifferent(ref _amountpaid, value,nameof(amountpaid)); }
    }

    public decimal totalcharges {
      get { return _totalcharges; }
      set { setFieldIfDifferent(ref _totalcharges, value,nameof(totalcharges)); }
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
        // Computed once on first read. A race between threads only recomputes the same name.
        if (_tableName == null) {
          _tableName = typeof(raraw835linedata).Name;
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
      // Maps backing fields by ref, one line per column. A field left out here is neither loaded
      // nor saved.
      builder.SetMapAction(objectMapper => {
          objectMapper.MapColumn(ref _raraw835lndatanum, Columns.RARAW835LNDATANUM);
          objectMapper.MapColumn(ref _raptbillinglnnum, Columns.RAPTBILLINGLNNUM);
          objectMapper.MapColumn(ref _datepaymentreveived, Columns.DATEPAYMENTREVEIVED);
          objectMapper.MapColumn(ref _amountpaid, Columns.AMOUNTPAID);
          objectMapper.MapColumn(ref _totalcharges, Columns.TOTALCHARGES);
      });
    }

    /// <summary>Determines the maximum primary key, then increments that number
    ///	 and uses this unique value as the key for this object's data.</summary>
    /// <param name="dataSourceName">Name of datasource containing MAXNUM
    ///	 table.</param>
    public override void SetMaxnumKey(string dataSourceName) {
      // Only an object that has no key yet gets one. A nonzero key, whether loaded or set by hand,
      // is left alone.
      if (raraw835lndatanum == 0) {
        // Uses the line data counter, LegacyKeys.RARaw835lnDataNum, which is separate from the
        // claim table's counter.
        raraw835lndatanum = KeyGenerator.GenerateLegacyKey(dataSourceName,
            LegacyKeys.RARaw835lnDataNum);
      }
    }

    /// <summary>Instead of generically generating the new primary key, this flag
    /// set to true means the data object will invoke the SetMaxnumKey
    /// method to set the data object's primary key.  This should only be
    /// used by legacy primary keys on tables imported from DRANEREL.</summary>
    public override bool UseNonStandardKeyGeneration { get { return false; } }

    /// <summary>
    /// The index array below picks columns by position, so reordering this array moves the indexes
    /// onto other columns.
    /// </summary>
    internal static TableDefinition initTableDef() {
      var columns = new ColumnDefinition[] {
          new ColumnDefinition(ColumnNames.RARAW835LNDATANUM, DataType.Integer) {
              // The field name is written as text and is not checked by the compiler when the
              // field is renamed.
              Property = "_raraw835lndatanum", IsPrimary = true,
              IsIdentity = false, MaxNumKey = 591 },
          new ColumnDefinition(ColumnNames.RAPTBILLINGLNNUM, DataType.Integer) {
              Property = "_raptbillinglnnum", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.DATEPAYMENTREVEIVED, DataType.DateTime) {
              Property = "_datepaymentreveived", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.AMOUNTPAID, DataType.Currency) {
              Property = "_amountpaid", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition(ColumnNames.TOTALCHARGES, DataType.Currency) {
              Property = "_totalcharges", IsPrimary = false,
              IsIdentity = false, MaxNumKey = 0 }
      };

      // Index 1 is unique on the primary key. Index 2 is on the billing line link (columns[1]) for
      // lookups by line.
      var indexes = new IndexDefinition[] {
          new IndexDefinition("raraw835linedata1", new ColumnDefinition[] {
              columns[0]}, DbSpace.Data) {
            IsUnique = true },
          new IndexDefinition("raraw835linedata2", new ColumnDefinition[] {
              columns[1]}, DbSpace.Data)
      };

      return new TableDefinition("raraw835linedata", columns, indexes,
          DbSpace.Data, typeof(raraw835linedata),
          "dranerel");
    }

    #endregion TABLE METHODS

    /// <summary>Empty Constructor for creating raraw835linedata</summary>
    public raraw835linedata() { }
    public static class Columns {
      public static readonly IntegerColumn RARAW835LNDATANUM =
          (IntegerColumn)DatabaseColumn.Create<
          IntegerColumn
          >(ColumnNames.RARAW835LNDATANUM,_tableDef);
      public static readonly IntegerColumn RAPTBILLINGLNNUM =
          (IntegerColumn)DatabaseColumn.Create<
          IntegerColumn
          >(ColumnNames.RAPTBILLINGLNNUM,_tableDef);
      public static readonly DateTimeColumn DATEPAYMENTREVEIVED =
          (DateTimeColumn)DatabaseColumn.Create<
          DateTimeColumn
          >(ColumnNames.DATEPAYMENTREVEIVED,_tableDef);
      public static readonly CurrencyColumn AMOUNTPAID =
          (CurrencyColumn)DatabaseColumn.Create<
          CurrencyColumn
          >(ColumnNames.AMOUNTPAID,_tableDef);
      public static readonly CurrencyColumn TOTALCHARGES =
          (CurrencyColumn)DatabaseColumn.Create<
          CurrencyColumn
          >(ColumnNames.TOTALCHARGES,_tableDef);

      /// <summary>
      /// Keep this list in the same order as the column definitions.
      /// </summary>
      public static readonly AllColumns All =
          DatabaseColumn.Create(new DatabaseColumn[] {
                                (IntegerColumn)RARAW835LNDATANUM,
                                (IntegerColumn)RAPTBILLINGLNNUM,
                                (DateTimeColumn)DATEPAYMENTREVEIVED,
                                (CurrencyColumn)AMOUNTPAID,
                                (CurrencyColumn)TOTALCHARGES
        });
    }
    /// <summary>
    /// The column name strings that both the definitions and the Columns handles look up by.
    /// </summary>
    public static class ColumnNames {
      public const string RARAW835LNDATANUM ="raraw835lndatanum";
      public const string RAPTBILLINGLNNUM ="raptbillinglnnum";
      public const string DATEPAYMENTREVEIVED ="datepaymentreveived";
      public const string AMOUNTPAID ="amountpaid";
      public const string TOTALCHARGES ="totalcharges";
    }
  }
}
