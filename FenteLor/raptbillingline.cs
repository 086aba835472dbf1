/*
 * Maps one billing-line row of the raptbillingline table onto a serializable DataObject. A row
 * holds service date and codes, charges and units, four modifiers, diagnosis and provider
 * identifiers, payment amount and date, and a raprevauditnum value named like rapreviousaudit's
 * key. The static TableDefinition is built once at type initialization and shared by
 * GetTableDefinition and the nested Columns handles. InitializeColumns binds every private field
 * by reference to its handle, so the property setters and the mapper work on the same storage.
 * SetMaxnumKey assigns the primary key only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable]
  public sealed class raptbillingline : DataObject
  {
    /// <summary>
    /// Every instance returns the one static definition, so the table name, all 21 columns and the
    /// three indexes are the same for every object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>		
    /// Unique ID for raptbillingline         		
    /// </summary>		
    public long raptbillinglnnum
    {
      get { return _raptbillinglnnum; }
      // Each setter passes setFieldIfDifferent the field by ref together with the column name as a
      // literal. That literal must stay equal to the ColumnNames constant, because nothing ties
      // the two together at compile time.
      set { this.setFieldIfDifferent(ref _raptbillinglnnum, value, "raptbillinglnnum"); }
    }

    /// <summary>		
    /// Unique ID for raptbillingrec         		
    /// </summary>		
    public long raptbillingrecnum
    {
      get { return _raptbillingrecnum; }
      // The index raptbillingline2 on this column is not marked unique, so it allows the same
      // value on several lines.
      set { this.setFieldIfDifferent(ref _raptbillingrecnum, value, "raptbillingrecnum"); }
    }

    /// <summary>		
    /// Service date for claim         		
    /// </summary>		
    public DateTime servicedate
    {
      get { return _servicedate; }
      set { this.setFieldIfDifferent(ref _servicedate, value, "servicedate"); }
    }

    /// <summary>		
    /// CPT Code         		
    /// </summary>		
    public String cpt_hcpcs
    {
      get { return _cpt_hcpcs; }
      // This is a 10-character CHAR column indexed by raptbillingline3, and it is the only text
      // column that any index covers.
      set { this.setFieldIfDifferent(ref _cpt_hcpcs, value, "cpt_hcpcs"); }
    }

    /// <summary>		
    /// description of service         		
    /// </summary>		
    public String radescription
    {
      get { return _radescription; }
      // Its column is 250 characters wide, the widest text column here; every other text column is
      // 10 or 20.
      set { this.setFieldIfDifferent(ref _radescription, value, "radescription"); }
    }

    /// <summary>		
    /// Total charges for the claim line         		
    /// </summary>		
    public decimal totalcharges
    {
      get { return _totalcharges; }
      // The value is held as a decimal and declared as a CURRENCY column, like amountpaid, and
      // both start at 0.
      set { this.setFieldIfDifferent(ref _totalcharges, value, "totalcharges"); }
    }

    /// <summary>		
    /// Number of units provided during the service         		
    /// </summary>		
    public long serviceunits
    {
      get { return _serviceunits; }
      // It is a long in code but an INTEGER column in the definition, which is the same pairing
      // used for every numeric field in this class.
      set { this.setFieldIfDifferent(ref _serviceunits, value, "serviceunits"); }
    }

    /// <summary>		
    /// Revenue code used while billing         		
    /// </summary>		
    public String revenuecode
    {
      get { return _revenuecode; }
      set { this.setFieldIfDifferent(ref _revenuecode, value, "revenuecode"); }
    }

    /// <summary>		
    /// Modifier	#1         		
    /// </summary>		
    public String modifier1
    {
      get { return _modifier1; }
      // The four modifiers are separate fixed columns of 10 characters each, so a fifth would need
      // its own field, property, column definition, handle, name constant and MapColumn call.
      set { this.setFieldIfDifferent(ref _modifier1, value, "modifier1"); }
    }

    /// <summary>		
    /// Modifier #2         		
    /// </summary>		
    public String modifier2
    {
      get { return _modifier2; }
      set { this.setFieldIfDifferent(ref _modifier2, value, "modifier2"); }
    }

    /// <summary>		
    /// Modifier #3         		
    /// </summary>		
    public String modifier3
    {
      get { return _modifier3; }
      set { this.setFieldIfDifferent(ref _modifier3, value, "modifier3"); }
    }

    /// <summary>		
    /// Modifier #4         		
    /// </summary>		
    public String modifier4
    {
      get { return _modifier4; }
      set { this.setFieldIfDifferent(ref _modifier4, value, "modifier4"); }
    }

    /// <summary>		
    /// ICD10 diagnonsis code         		
    /// </summary>		
    public String diagnonsiscode
    {
      get { return _diagnonsiscode; }
      // This field stores the code as text, while diagnosiscodeid holds a separate number; this
      // class sets the two independently.
      set { this.setFieldIfDifferent(ref _diagnonsiscode, value, "diagnonsiscode"); }
    }

    /// <summary>		
    /// Unique ID for raptdiagnosiscode (where global code set)         		
    /// </summary>		
    public long diagnosiscodeid
    {
      get { return _diagnosiscodeid; }
      set { this.setFieldIfDifferent(ref _diagnosiscodeid, value, "diagnosiscodeid"); }
    }

    /// <summary>		
    /// Provider NPI nuber         		
    /// </summary>		
    public String providernpi
    {
      get { return _providernpi; }
      set { this.setFieldIfDifferent(ref _providernpi, value, "providernpi"); }
    }

    /// <summary>		
    /// Unique ID for rapmedicareprvdr (where global code set)         		
    /// </summary>		
    public long medicareprvdrid
    {
      get { return _medicareprvdrid; }
      set { this.setFieldIfDifferent(ref _medicareprvdrid, value, "medicareprvdrid"); }
    }

    /// <summary>		
    /// The amount paid by the insurance company         		
    /// </summary>		
    public decimal amountpaid
    {
      get { return _amountpaid; }
      set { this.setFieldIfDifferent(ref _amountpaid, value, "amountpaid"); }
    }

    /// <summary>		
    /// The Date the payment was received         		
    /// </summary>		
    public DateTime datepaymentreceived
    {
      get { return _datepaymentreceived; }
      // Like servicedate, it starts at ONBASE_DEFAULT_DATETIME, so an unset date reads as that
      // constant.
      set { this.setFieldIfDifferent(ref _datepaymentreceived, value, "datepaymentreceived"); }
    }

    /// <summary>		
    /// Unique ID for rapreviousaudit         		
    /// </summary>		
    public long raprevauditnum
    {
      get { return _raprevauditnum; }
      // It carries the same column name and type as rapreviousaudit's primary key, but no index or
      // constraint in this table's definition covers it.
      set { this.setFieldIfDifferent(ref _raprevauditnum, value, "raprevauditnum"); }
    }

    /// <summary>		
    /// Unique identifier for the line         		
    /// </summary>		
    public String medprovid
    {
      get { return _medprovid; }
      // This is text of up to 20 characters and is not part of any index.
      set { this.setFieldIfDifferent(ref _medprovid, value, "medprovid"); }
    }

    /// <summary>		
    /// Line number in the Itemized Charges summary         		
    /// </summary>		
    public String lineidentifier
    {
      get { return _lineidentifier; }
      // The value is stored as 10-character text rather than a number, so values compare as text,
      // not numerically.
      set { this.setFieldIfDifferent(ref _lineidentifier, value, "lineidentifier"); }
    }

    /// <summary> 
    /// The name of the database table serialized by this class. 
    /// </summary> 
    public static string TableName
    {
      get
      {
        // The value is computed on first read and cached; typeof(...).Name gives the same text
        // passed as the table name in initTableDef.
        if (null == _tableName)
        {
          _tableName = typeof(raptbillingline).Name;
        }

        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // There are 21 MapColumn calls, one per column definition and in the same order. A new
      // column needs a call here as well as entries in initTableDef, Columns and ColumnNames.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _raptbillinglnnum, Columns.RAPTBILLINGLNNUM);
        objectMapper.MapColumn(ref _raptbillingrecnum, Columns.RAPTBILLINGRECNUM);
        objectMapper.MapColumn(ref _servicedate, Columns.SERVICEDATE);
        objectMapper.MapColumn(ref _cpt_hcpcs, Columns.CPT_HCPCS);
        objectMapper.MapColumn(ref _radescription, Columns.RADESCRIPTION);
        objectMapper.MapColumn(ref _totalcharges, Columns.TOTALCHARGES);
        objectMapper.MapColumn(ref _serviceunits, Columns.SERVICEUNITS);
        objectMapper.MapColumn(ref _revenuecode, Columns.REVENUECODE);
        objectMapper.MapColumn(ref _modifier1, Columns.MODIFIER1);
        objectMapper.MapColumn(ref _modifier2, Columns.MODIFIER2);
        objectMapper.MapColumn(ref _modifier3, Columns.MODIFIER3);
        objectMapper.MapColumn(ref _modifier4, Columns.MODIFIER4);
        objectMapper.MapColumn(ref _diagnonsiscode, Columns.DIAGNONSISCODE);
        objectMapper.MapColumn(ref _diagnosiscodeid, Columns.DIAGNOSISCODEID);
        objectMapper.MapColumn(ref _providernpi, Columns.PROVIDERNPI);
        objectMapper.MapColumn(ref _medicareprvdrid, Columns.MEDICAREPRVDRID);
        objectMapper.MapColumn(ref _amountpaid, Columns.AMOUNTPAID);
        objectMapper.MapColumn(ref _datepaymentreceived, Columns.DATEPAYMENTRECEIVED);
        objectMapper.MapColumn(ref _raprevauditnum, Columns.RAPREVAUDITNUM);
        objectMapper.MapColumn(ref _medprovid, Columns.MEDPROVID);
        objectMapper.MapColumn(ref _lineidentifier, Columns.LINEIDENTIFIER);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero is the field's starting value, so only an unkeyed line gets a key. For example, a
      // fresh line at 0 receives a generated key, while a line already holding 7 keeps 7.
      if (this.raptbillinglnnum == 0)
      {
        this.raptbillinglnnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RaptBillingLnNum);
      }
    }

    public override Boolean UseNonStandardKeyGeneration
    {
      // This returns a constant false for every instance of this type.
      get { return false; }
    }

    #region Static Table Definition
    [NonSerialized]		
    private static TableDefinition _tableDef = initTableDef();			
    internal static TableDefinition initTableDef()
    {
      // Property holds each backing field's name as plain text that the compiler does not check.
      // Only raptbillinglnnum is primary and has a nonzero MaxNumKey.
      var columnDefinitions = new ColumnDefinition[]
      {
        new ColumnDefinition("raptbillinglnnum", DataType.INTEGER) { Property = "_raptbillinglnnum", IsPrimary=true, IsIdentity=false, MaxNumKey=514 },
        new ColumnDefinition("raptbillingrecnum", DataType.INTEGER) { Property = "_raptbillingrecnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("servicedate", DataType.DAY_TIME) { Property = "_servicedate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("cpt_hcpcs", DataType.CHAR, columnLength: 10) { Property = "_cpt_hcpcs", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("radescription", DataType.CHAR, columnLength: 250) { Property = "_radescription", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("totalcharges", DataType.CURRENCY) { Property = "_totalcharges", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("serviceunits", DataType.INTEGER) { Property = "_serviceunits", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("revenuecode", DataType.CHAR, columnLength: 10) { Property = "_revenuecode", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("modifier1", DataType.CHAR, columnLength: 10) { Property = "_modifier1", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("modifier2", DataType.CHAR, columnLength: 10) { Property = "_modifier2", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("modifier3", DataType.CHAR, columnLength: 10) { Property = "_modifier3", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("modifier4", DataType.CHAR, columnLength: 10) { Property = "_modifier4", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("diagnonsiscode", DataType.CHAR, columnLength: 10) { Property = "_diagnonsiscode", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("diagnosiscodeid", DataType.INTEGER) { Property = "_diagnosiscodeid", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("providernpi", DataType.CHAR, columnLength: 10) { Property = "_providernpi", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("medicareprvdrid", DataType.INTEGER) { Property = "_medicareprvdrid", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("amountpaid", DataType.CURRENCY) { Property = "_amountpaid", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("datepaymentreceived", DataType.DAY_TIME) { Property = "_datepaymentreceived", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("raprevauditnum", DataType.INTEGER) { Property = "_raprevauditnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("medprovid", DataType.CHAR, columnLength: 20) { Property = "_medprovid", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
        new ColumnDefinition("lineidentifier", DataType.CHAR, columnLength: 10) { Property = "_lineidentifier", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
      };

      // Positions 0, 1 and 3 are raptbillinglnnum, raptbillingrecnum and cpt_hcpcs, and only the
      // first index is unique. Inserting or reordering entries in columnDefinitions would shift
      // the columns these indexes cover.
      var indexDefinition = new IndexDefinition[]
      {
        new IndexDefinition("raptbillingline1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.DOCUMENT) { IsUnique = true },
        new IndexDefinition("raptbillingline2", new ColumnDefinition[] { columnDefinitions[1] }, DbSpace.DOCUMENT),
        new IndexDefinition("raptbillingline3", new ColumnDefinition[] { columnDefinitions[3] }, DbSpace.DOCUMENT),
      };

      // The table and its indexes use DbSpace.DOCUMENT, whereas rapreviousaudit uses
      // DbSpace.SERVER.
      return new TableDefinition("raptbillingline", columnDefinitions, indexDefinition, DbSpace.DOCUMENT, typeof(raptbillingline), "dranerel");
    }
    #endregion Static Table Definition

    #region columns
    public static class Columns
    {
      /// <summary>
      /// Reading _tableDef here forces the outer type to initialize first, so initTableDef has
      /// already built the definition these handles are created from.
      /// </summary>
      public static readonly IntegerColumn RAPTBILLINGLNNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAPTBILLINGLNNUM, _tableDef);
      public static readonly IntegerColumn RAPTBILLINGRECNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAPTBILLINGRECNUM, _tableDef);
      public static readonly DateTimeColumn SERVICEDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.SERVICEDATE, _tableDef);
      public static readonly CharColumn CPT_HCPCS = DatabaseColumn.Create<CharColumn>(ColumnNames.CPT_HCPCS, _tableDef);
      public static readonly CharColumn RADESCRIPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.RADESCRIPTION, _tableDef);
      public static readonly CurrencyColumn TOTALCHARGES = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.TOTALCHARGES, _tableDef);
      public static readonly IntegerColumn SERVICEUNITS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SERVICEUNITS, _tableDef);
      public static readonly CharColumn REVENUECODE = DatabaseColumn.Create<CharColumn>(ColumnNames.REVENUECODE, _tableDef);
      public static readonly CharColumn MODIFIER1 = DatabaseColumn.Create<CharColumn>(ColumnNames.MODIFIER1, _tableDef);
      public static readonly CharColumn MODIFIER2 = DatabaseColumn.Create<CharColumn>(ColumnNames.MODIFIER2, _tableDef);
      public static readonly CharColumn MODIFIER3 = DatabaseColumn.Create<CharColumn>(ColumnNames.MODIFIER3, _tableDef);
      public static readonly CharColumn MODIFIER4 = DatabaseColumn.Create<CharColumn>(ColumnNames.MODIFIER4, _tableDef);
      public static readonly CharColumn DIAGNONSISCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.DIAGNONSISCODE, _tableDef);
      public static readonly IntegerColumn DIAGNOSISCODEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DIAGNOSISCODEID, _tableDef);
      public static readonly CharColumn PROVIDERNPI = DatabaseColumn.Create<CharColumn>(ColumnNames.PROVIDERNPI, _tableDef);
      public static readonly IntegerColumn MEDICAREPRVDRID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEDICAREPRVDRID, _tableDef);
      public static readonly CurrencyColumn AMOUNTPAID = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.AMOUNTPAID, _tableDef);
      public static readonly DateTimeColumn DATEPAYMENTRECEIVED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEPAYMENTRECEIVED, _tableDef);
      public static readonly IntegerColumn RAPREVAUDITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAPREVAUDITNUM, _tableDef);
      public static readonly CharColumn MEDPROVID = DatabaseColumn.Create<CharColumn>(ColumnNames.MEDPROVID, _tableDef);
      public static readonly CharColumn LINEIDENTIFIER = DatabaseColumn.Create<CharColumn>(ColumnNames.LINEIDENTIFIER, _tableDef);
      
      /// <summary>
      /// All lists the 21 handles in the same order as the column definitions.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(RAPTBILLINGLNNUM, RAPTBILLINGRECNUM, SERVICEDATE, CPT_HCPCS, RADESCRIPTION, TOTALCHARGES, SERVICEUNITS, REVENUECODE, MODIFIER1, MODIFIER2, MODIFIER3, MODIFIER4, DIAGNONSISCODE, DIAGNOSISCODEID, PROVIDERNPI, MEDICAREPRVDRID, AMOUNTPAID, DATEPAYMENTRECEIVED, RAPREVAUDITNUM, MEDPROVID, LINEIDENTIFIER);
    }
    #endregion columns

    #region column names
    public static class ColumnNames
    {
      /// <summary>
      /// These constants match the setter literals and the ColumnDefinition names, so changing one
      /// without the others makes them disagree.
      /// </summary>
      public const string RAPTBILLINGLNNUM = "raptbillinglnnum";
      public const string RAPTBILLINGRECNUM = "raptbillingrecnum";
      public const string SERVICEDATE = "servicedate";
      public const string CPT_HCPCS = "cpt_hcpcs";
      public const string RADESCRIPTION = "radescription";
      public const string TOTALCHARGES = "totalcharges";
      public const string SERVICEUNITS = "serviceunits";
      public const string REVENUECODE = "revenuecode";
      public const string MODIFIER1 = "modifier1";
      public const string MODIFIER2 = "modifier2";
      public const string MODIFIER3 = "modifier3";
      public const string MODIFIER4 = "modifier4";
      public const string DIAGNONSISCODE = "diagnonsiscode";
      public const string DIAGNOSISCODEID = "diagnosiscodeid";
      public const string PROVIDERNPI = "providernpi";
      public const string MEDICAREPRVDRID = "medicareprvdrid";
      public const string AMOUNTPAID = "amountpaid";
      public const string DATEPAYMENTRECEIVED = "datepaymentreceived";
      public const string RAPREVAUDITNUM = "raprevauditnum";
      public const string MEDPROVID = "medprovid";
      public const string LINEIDENTIFIER = "lineidentifier";
    } 
    #endregion

    #region private members
    /// <summary>
    /// Numeric fields start at 0, which SetMaxnumKey treats as unkeyed for _raptbillinglnnum; text
    /// and date fields start at the shared ONBASE defaults.
    /// </summary>
    private long _raptbillinglnnum = 0;
    private long _raptbillingrecnum = 0;
    private DateTime _servicedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private string _cpt_hcpcs = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _radescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private decimal _totalcharges = 0;
    private long _serviceunits = 0;
    private string _revenuecode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _modifier1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _modifier2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _modifier3 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _modifier4 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _diagnonsiscode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _diagnosiscodeid = 0;
    private string _providernpi = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _medicareprvdrid = 0;
    private decimal _amountpaid = 0;
    private DateTime _datepaymentreceived = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _raprevauditnum = 0;
    private string _medprovid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _lineidentifier = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// This field stays null until TableName is first read.
    /// </summary>
    private static string _tableName = null;
    #endregion
  }
}
