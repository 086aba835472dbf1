/*
 * Describes one row of the rcmtwfinance table for the Meldanix.Data layer. A static
 * TableDefinition, built once by initTableDef, supplies column types, string widths, the primary
 * key and eight indexes. The Columns and ColumnNames classes expose typed column handles and plain
 * name strings, and the handles are created against that same definition. Each column has a
 * private backing field with a default value and a property whose setter goes through
 * setFieldIfDifferent, and InitializeColumns binds those fields by reference to the column
 * handles. SetMaxnumKey fills the primary key from KeyGenerator only while the key is still zero,
 * and the columns keep one shared order across the fields, Columns.All, ColumnNames, the map
 * action and myCols.
 */
using System;
using System.Data.SqlTypes;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
  /// <summary>
  /// Marked serializable, so serializers that honour this attribute carry the instance fields below
  /// with the object; the shared table definition and the cached table name are static and belong
  /// to no single instance.
  /// </summary>
  [Serializable]
  public sealed class rcmtwfinance : DataObject
  {
    /// <summary>This is the inner class that exposes the columns of a DataObject</summary>
    public static class Columns
    {
      /// <summary>Specifies rcmtwfinancenum column.</summary>
      public static readonly IntegerColumn RCMTWFINANCENUM = DatabaseColumn.Create<IntegerColumn>("rcmtwfinancenum", _tableDef);
      /// <summary>Specifies batchnum column.</summary>
      public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
      /// <summary>Specifies arbatchno column.</summary>
      public static readonly CharColumn ARBATCHNO = DatabaseColumn.Create<CharColumn>("arbatchno", _tableDef);
      /// <summary>Specifies fintypemasternum column.</summary>
      public static readonly IntegerColumn FINTYPEMASTERNUM = DatabaseColumn.Create<IntegerColumn>("fintypemasternum", _tableDef);
      /// <summary>Specifies bankbatchno column.</summary>
      public static readonly CharColumn BANKBATCHNO = DatabaseColumn.Create<CharColumn>("bankbatchno", _tableDef);
      /// <summary>Specifies batchamount column.</summary>
      public static readonly CurrencyColumn BATCHAMOUNT = DatabaseColumn.Create<CurrencyColumn>("batchamount", _tableDef);
      /// <summary>Specifies contractadjamount column.</summary>
      public static readonly CurrencyColumn CONTRACTADJAMOUNT = DatabaseColumn.Create<CurrencyColumn>("contractadjamount", _tableDef);
      /// <summary>Specifies processeddate column.</summary>
      public static readonly DateTimeColumn PROCESSEDDATE = DatabaseColumn.Create<DateTimeColumn>("processeddate", _tableDef);
      /// <summary>Specifies lockboxdate column.</summary>
      public static readonly DateTimeColumn LOCKBOXDATE = DatabaseColumn.Create<DateTimeColumn>("lockboxdate", _tableDef);
      /// <summary>Specifies lockboxcode column.</summary>
      public static readonly CharColumn LOCKBOXCODE = DatabaseColumn.Create<CharColumn>("lockboxcode", _tableDef);
      /// <summary>Specifies twfinancecomment column.</summary>
      public static readonly CharColumn TWFINANCECOMMENT = DatabaseColumn.Create<CharColumn>("twfinancecomment", _tableDef);
      /// <summary>Specifies eobcount column.</summary>
      public static readonly IntegerColumn EOBCOUNT = DatabaseColumn.Create<IntegerColumn>("eobcount", _tableDef);
      /// <summary>Specifies exportdate column.</summary>
      public static readonly DateTimeColumn EXPORTDATE = DatabaseColumn.Create<DateTimeColumn>("exportdate", _tableDef);
      /// <summary>Specifies exportflag column.</summary>
      public static readonly IntegerColumn EXPORTFLAG = DatabaseColumn.Create<IntegerColumn>("exportflag", _tableDef);
      /// <summary>Specifies rcmfacilitynum column.</summary>
      public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>("rcmfacilitynum", _tableDef);
      /// <summary>Specifies rcmgroupnumber column.</summary>
      public static readonly CharColumn RCMGROUPNUMBER = DatabaseColumn.Create<CharColumn>("rcmgroupnumber", _tableDef);
      /// <summary>Specifies printedcount column.</summary>
      public static readonly IntegerColumn PRINTEDCOUNT = DatabaseColumn.Create<IntegerColumn>("printedcount", _tableDef);
      /// <summary>Specifies batchsequenceno column.</summary>
      public static readonly CharColumn BATCHSEQUENCENO = DatabaseColumn.Create<CharColumn>("batchsequenceno", _tableDef);
      /// <summary>Specifies rcmuserinitials column.</summary>
      public static readonly CharColumn RCMUSERINITIALS = DatabaseColumn.Create<CharColumn>("rcmuserinitials", _tableDef);
      /// <summary>Specifies deactivatedcodenum column.</summary>
      public static readonly IntegerColumn DEACTIVATEDCODENUM = DatabaseColumn.Create<IntegerColumn>("deactivatedcodenum", _tableDef);
      /// <summary>Specifies deactivatedcomment column.</summary>
      public static readonly CharColumn DEACTIVATEDCOMMENT = DatabaseColumn.Create<CharColumn>("deactivatedcomment", _tableDef);
      /// <summary>Specifies deactivatedflag column.</summary>
      public static readonly IntegerColumn DEACTIVATEDFLAG = DatabaseColumn.Create<IntegerColumn>("deactivatedflag", _tableDef);
      /// <summary>Specifies deactivatedusernum column.</summary>
      public static readonly IntegerColumn DEACTIVATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("deactivatedusernum", _tableDef);
      /// <summary>Specifies createdusernum column.</summary>
      public static readonly IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
      /// <summary>Specifies nullamounts column.</summary>
      public static readonly IntegerColumn NULLAMOUNTS = DatabaseColumn.Create<IntegerColumn>("nullamounts", _tableDef);
      /// <summary>Specifies depositslipnumber column.</summary>
      public static readonly CharColumn DEPOSITSLIPNUMBER = DatabaseColumn.Create<CharColumn>("depositslipnumber", _tableDef);
      /// <summary>Specifies depositsliplocation column.</summary>
      public static readonly CharColumn DEPOSITSLIPLOCATION = DatabaseColumn.Create<CharColumn>("depositsliplocation", _tableDef);
      /// <summary>Specifies rcmchecknumber column.</summary>
      public static readonly CharColumn RCMCHECKNUMBER = DatabaseColumn.Create<CharColumn>("rcmchecknumber", _tableDef);
      /// <summary>Specifies baimerchantid column.</summary>
      public static readonly CharColumn BAIMERCHANTID = DatabaseColumn.Create<CharColumn>("baimerchantid", _tableDef);
      /// <summary>Specifies rcmmerchanttrannumber column.</summary>
      public static readonly CharColumn RCMMERCHANTTRANNUMBER = DatabaseColumn.Create<CharColumn>("rcmmerchanttrannumber", _tableDef);
      /// <summary>Specifies rcmtransactionlocation column.</summary>
      public static readonly CharColumn RCMTRANSACTIONLOCATION = DatabaseColumn.Create<CharColumn>("rcmtransactionlocation", _tableDef);
      /// <summary>Specifies rcmtrancode column.</summary>
      public static readonly CharColumn RCMTRANCODE = DatabaseColumn.Create<CharColumn>("rcmtrancode", _tableDef);
      /// <summary>Specifies reconcileddate column.</summary>
      public static readonly DateTimeColumn RECONCILEDDATE = DatabaseColumn.Create<DateTimeColumn>("reconcileddate", _tableDef);
      /// <summary>Specifies all columns.</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
            RCMTWFINANCENUM,
            BATCHNUM,
            ARBATCHNO,
            FINTYPEMASTERNUM,
            BANKBATCHNO,
            BATCHAMOUNT,
            CONTRACTADJAMOUNT,
            PROCESSEDDATE,
            LOCKBOXDATE,
            LOCKBOXCODE,
            TWFINANCECOMMENT,
            EOBCOUNT,
            EXPORTDATE,
            EXPORTFLAG,
            RCMFACILITYNUM,
            RCMGROUPNUMBER,
            PRINTEDCOUNT,
            BATCHSEQUENCENO,
            RCMUSERINITIALS,
            DEACTIVATEDCODENUM,
            DEACTIVATEDCOMMENT,
            DEACTIVATEDFLAG,
            DEACTIVATEDUSERNUM,
            CREATEDUSERNUM,
            NULLAMOUNTS,
            DEPOSITSLIPNUMBER,
            DEPOSITSLIPLOCATION,
            RCMCHECKNUMBER,
            BAIMERCHANTID,
            RCMMERCHANTTRANNUMBER,
            RCMTRANSACTIONLOCATION,
            RCMTRANCODE,
            RECONCILEDDATE);
    } // end Class Columns

    /// <summary>This is the inner class that exposes all the column name constants of a DataObject</summary>
    public static class ColumnNames
    {
      /// <summary>Specifies rcmtwfinancenum column.</summary>
      public const string RCMTWFINANCENUM = "rcmtwfinancenum";
      /// <summary>Specifies batchnum column.</summary>
      public const string BATCHNUM = "batchnum";
      /// <summary>Specifies arbatchno column.</summary>
      public const string ARBATCHNO = "arbatchno";
      /// <summary>Specifies fintypemasternum column.</summary>
      public const string FINTYPEMASTERNUM = "fintypemasternum";
      /// <summary>Specifies bankbatchno column.</summary>
      public const string BANKBATCHNO = "bankbatchno";
      /// <summary>Specifies batchamount column.</summary>
      public const string BATCHAMOUNT = "batchamount";
      /// <summary>Specifies contractadjamount column.</summary>
      public const string CONTRACTADJAMOUNT = "contractadjamount";
      /// <summary>Specifies processeddate column.</summary>
      public const string PROCESSEDDATE = "processeddate";
      /// <summary>Specifies lockboxdate column.</summary>
      public const string LOCKBOXDATE = "lockboxdate";
      /// <summary>Specifies lockboxcode column.</summary>
      public const string LOCKBOXCODE = "lockboxcode";
      /// <summary>Specifies twfinancecomment column.</summary>
      public const string TWFINANCECOMMENT = "twfinancecomment";
      /// <summary>Specifies eobcount column.</summary>
      public const string EOBCOUNT = "eobcount";
      /// <summary>Specifies exportdate column.</summary>
      public const string EXPORTDATE = "exportdate";
      /// <summary>Specifies exportflag column.</summary>
      public const string EXPORTFLAG = "exportflag";
      /// <summary>Specifies rcmfacilitynum column.</summary>
      public const string RCMFACILITYNUM = "rcmfacilitynum";
      /// <summary>Specifies rcmgroupnumber column.</summary>
      public const string RCMGROUPNUMBER = "rcmgroupnumber";
      /// <summary>Specifies printedcount column.</summary>
      public const string PRINTEDCOUNT = "printedcount";
      /// <summary>Specifies batchsequenceno column.</summary>
      public const string BATCHSEQUENCENO = "batchsequenceno";
      /// <summary>Specifies rcmuserinitials column.</summary>
      public const string RCMUSERINITIALS = "rcmuserinitials";
      /// <summary>Specifies deactivatedcodenum column.</summary>
      public const string DEACTIVATEDCODENUM = "deactivatedcodenum";
      /// <summary>Specifies deactivatedcomment column.</summary>
      public const string DEACTIVATEDCOMMENT = "deactivatedcomment";
      /// <summary>Specifies deactivatedflag column.</summary>
      public const string DEACTIVATEDFLAG = "deactivatedflag";
      /// <summary>Specifies deactivatedusernum column.</summary>
      public const string DEACTIVATEDUSERNUM = "deactivatedusernum";
      /// <summary>Specifies createdusernum column.</summary>
      public const string CREATEDUSERNUM = "createdusernum";
      /// <summary>Specifies nullamounts column.</summary>
      public const string NULLAMOUNTS = "nullamounts";
      /// <summary>Specifies depositslipnumber column.</summary>
      public const string DEPOSITSLIPNUMBER = "depositslipnumber";
      /// <summary>Specifies depositsliplocation column.</summary>
      public const string DEPOSITSLIPLOCATION = "depositsliplocation";
      /// <summary>Specifies rcmchecknumber column.</summary>
      public const string RCMCHECKNUMBER = "rcmchecknumber";
      /// <summary>Specifies baimerchantid column.</summary>
      public const string BAIMERCHANTID = "baimerchantid";
      /// <summary>Specifies rcmmerchanttrannumber column.</summary>
      public const string RCMMERCHANTTRANNUMBER = "rcmmerchanttrannumber";
      /// <summary>Specifies rcmtransactionlocation column.</summary>
      public const string RCMTRANSACTIONLOCATION = "rcmtransactionlocation";
      /// <summary>Specifies rcmtrancode column.</summary>
      public const string RCMTRANCODE = "rcmtrancode";
      /// <summary>Specifies reconcileddate column.</summary>
      public const string RECONCILEDDATE = "reconcileddate";
    }

    /// <summary>
    /// Primary key field. It stays 0 on a new object until SetMaxnumKey or a caller assigns it, and
    /// 0 is the one value SetMaxnumKey treats as not yet assigned. It is declared long to match
    /// IntegerColumn in Columns and DataType.Bigint in initTableDef.
    /// </summary>
    private long _rcmtwfinancenum;
    /// <summary>Gets or sets the table column "rcmtwfinancenum".</summary>
    public long rcmtwfinancenum
    {
      get { return _rcmtwfinancenum; }
      // Every setter in this class has this shape: the field goes in by ref with the new value and
      // the property name from nameof. Renaming the property therefore keeps the name argument in
      // step, and setFieldIfDifferent decides what happens when the value is unchanged.
      set { setFieldIfDifferent(ref _rcmtwfinancenum, value, nameof(rcmtwfinancenum)); }
    }

    /// <summary>
    /// Batch number column. It leads the rcmtwfinance7 index and sits third in rcmtwfinance6 after
    /// arbatchno and deactivatedflag.
    /// </summary>
    private long _batchnum;
    /// <summary>Gets or sets the table column "batchnum".</summary>
    public long batchnum
    {
      get { return _batchnum; }
      set { setFieldIfDifferent(ref _batchnum, value, nameof(batchnum)); }
    }

    /// <summary>
    /// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new
    /// object that never sets this column still holds that constant. arbatchno is declared as 20
    /// characters of fixed length in initTableDef.
    /// </summary>
    private string _arbatchno = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "arbatchno".</summary>
    public string arbatchno
    {
      get { return _arbatchno; }
      set { setFieldIfDifferent(ref _arbatchno, value, nameof(arbatchno)); }
    }

    /// <summary>
    /// Bigint column that appears in no index in initTableDef; when it is never set it keeps 0, the
    /// C# default for a long.
    /// </summary>
    private long _fintypemasternum;
    /// <summary>Gets or sets the table column "fintypemasternum".</summary>
    public long fintypemasternum
    {
      get { return _fintypemasternum; }
      set { setFieldIfDifferent(ref _fintypemasternum, value, nameof(fintypemasternum)); }
    }

    private string _bankbatchno = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "bankbatchno".</summary>
    public string bankbatchno
    {
      get { return _bankbatchno; }
      set { setFieldIfDifferent(ref _bankbatchno, value, nameof(bankbatchno)); }
    }

    /// <summary>
    /// Money columns are decimal in memory, CurrencyColumn in Columns and DataType.Currency in the
    /// definition. Like the long fields, they start at 0, so an amount that was never set reads as
    /// 0 here. batchamount also leads the rcmtwfinance9 index.
    /// </summary>
    private decimal _batchamount;
    /// <summary>Gets or sets the table column "batchamount".</summary>
    public decimal batchamount
    {
      get { return _batchamount; }
      set { setFieldIfDifferent(ref _batchamount, value, nameof(batchamount)); }
    }

    /// <summary>
    /// Second currency column, with the same decimal and Currency pairing as batchamount; it
    /// appears in no index.
    /// </summary>
    private decimal _contractadjamount;
    /// <summary>Gets or sets the table column "contractadjamount".</summary>
    public decimal contractadjamount
    {
      get { return _contractadjamount; }
      set { setFieldIfDifferent(ref _contractadjamount, value, nameof(contractadjamount)); }
    }

    /// <summary>
    /// Date fields start at Common.Default.ONBASE_DEFAULT_DATETIME instead of default(DateTime), so
    /// code that checks whether a date was ever set should compare against that same constant.
    /// processeddate leads the rcmtwfinance4 index.
    /// </summary>
    private DateTime _processeddate = Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>Gets or sets the table column "processeddate".</summary>
    public DateTime processeddate
    {
      get { return _processeddate; }
      set { setFieldIfDifferent(ref _processeddate, value, nameof(processeddate)); }
    }

    /// <summary>
    /// Included in rcmtwfinance9 after batchamount and before lockboxcode.
    /// </summary>
    private DateTime _lockboxdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>Gets or sets the table column "lockboxdate".</summary>
    public DateTime lockboxdate
    {
      get { return _lockboxdate; }
      set { setFieldIfDifferent(ref _lockboxdate, value, nameof(lockboxdate)); }
    }

    /// <summary>
    /// Fixed 20-character column that leads the rcmtwfinance8 index and is also the third key of
    /// rcmtwfinance9.
    /// </summary>
    private string _lockboxcode = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "lockboxcode".</summary>
    public string lockboxcode
    {
      get { return _lockboxcode; }
      set { setFieldIfDifferent(ref _lockboxcode, value, nameof(lockboxcode)); }
    }

    /// <summary>
    /// One of the two widest string columns, declared 255 characters in initTableDef.
    /// </summary>
    private string _twfinancecomment = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "twfinancecomment".</summary>
    public string twfinancecomment
    {
      get { return _twfinancecomment; }
      set { setFieldIfDifferent(ref _twfinancecomment, value, nameof(twfinancecomment)); }
    }

    /// <summary>
    /// Held as a long to match the Bigint definition, so the setter accepts any long value,
    /// including a negative one.
    /// </summary>
    private long _eobcount;
    /// <summary>Gets or sets the table column "eobcount".</summary>
    public long eobcount
    {
      get { return _eobcount; }
      set { setFieldIfDifferent(ref _eobcount, value, nameof(eobcount)); }
    }

    private DateTime _exportdate = Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>Gets or sets the table column "exportdate".</summary>
    public DateTime exportdate
    {
      get { return _exportdate; }
      set { setFieldIfDifferent(ref _exportdate, value, nameof(exportdate)); }
    }

    /// <summary>
    /// Stored as a long, not a bool, to match its Bigint column, so the setter accepts any long
    /// value and not just 0 and 1.
    /// </summary>
    private long _exportflag;
    /// <summary>Gets or sets the table column "exportflag".</summary>
    public long exportflag
    {
      get { return _exportflag; }
      set { setFieldIfDifferent(ref _exportflag, value, nameof(exportflag)); }
    }

    /// <summary>
    /// This column appears in four indexes: rcmtwfinance4, rcmtwfinance8, rcmtwfinance10 and
    /// rcmtwfinance11. It leads only rcmtwfinance10.
    /// </summary>
    private long _rcmfacilitynum;
    /// <summary>Gets or sets the table column "rcmfacilitynum".</summary>
    public long rcmfacilitynum
    {
      get { return _rcmfacilitynum; }
      set { setFieldIfDifferent(ref _rcmfacilitynum, value, nameof(rcmfacilitynum)); }
    }

    private string _rcmgroupnumber = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "rcmgroupnumber".</summary>
    public string rcmgroupnumber
    {
      get { return _rcmgroupnumber; }
      set { setFieldIfDifferent(ref _rcmgroupnumber, value, nameof(rcmgroupnumber)); }
    }

    /// <summary>
    /// Long counter column backed by Bigint; no index includes it.
    /// </summary>
    private long _printedcount;
    /// <summary>Gets or sets the table column "printedcount".</summary>
    public long printedcount
    {
      get { return _printedcount; }
      set { setFieldIfDifferent(ref _printedcount, value, nameof(printedcount)); }
    }

    /// <summary>
    /// The narrowest string column, declared 8 characters wide.
    /// </summary>
    private string _batchsequenceno = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "batchsequenceno".</summary>
    public string batchsequenceno
    {
      get { return _batchsequenceno; }
      set { setFieldIfDifferent(ref _batchsequenceno, value, nameof(batchsequenceno)); }
    }

    private string _rcmuserinitials = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "rcmuserinitials".</summary>
    public string rcmuserinitials
    {
      get { return _rcmuserinitials; }
      set { setFieldIfDifferent(ref _rcmuserinitials, value, nameof(rcmuserinitials)); }
    }

    /// <summary>
    /// One of the deactivated group of columns, together with deactivatedcomment, deactivatedflag
    /// and deactivatedusernum; this one is a Bigint with no index of its own.
    /// </summary>
    private long _deactivatedcodenum;
    /// <summary>Gets or sets the table column "deactivatedcodenum".</summary>
    public long deactivatedcodenum
    {
      get { return _deactivatedcodenum; }
      set { setFieldIfDifferent(ref _deactivatedcodenum, value, nameof(deactivatedcodenum)); }
    }

    private string _deactivatedcomment = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "deactivatedcomment".</summary>
    public string deactivatedcomment
    {
      get { return _deactivatedcomment; }
      set { setFieldIfDifferent(ref _deactivatedcomment, value, nameof(deactivatedcomment)); }
    }

    /// <summary>
    /// A long that appears in four indexes: rcmtwfinance6, rcmtwfinance8, rcmtwfinance9 and
    /// rcmtwfinance10. It never leads any of them, so each of those indexes is reached through an
    /// earlier key column first.
    /// </summary>
    private long _deactivatedflag;
    /// <summary>Gets or sets the table column "deactivatedflag".</summary>
    public long deactivatedflag
    {
      get { return _deactivatedflag; }
      set { setFieldIfDifferent(ref _deactivatedflag, value, nameof(deactivatedflag)); }
    }

    private long _deactivatedusernum;
    /// <summary>Gets or sets the table column "deactivatedusernum".</summary>
    public long deactivatedusernum
    {
      get { return _deactivatedusernum; }
      set { setFieldIfDifferent(ref _deactivatedusernum, value, nameof(deactivatedusernum)); }
    }

    /// <summary>
    /// Bigint column that holds a long; no index includes it.
    /// </summary>
    private long _createdusernum;
    /// <summary>Gets or sets the table column "createdusernum".</summary>
    public long createdusernum
    {
      get { return _createdusernum; }
      set { setFieldIfDifferent(ref _createdusernum, value, nameof(createdusernum)); }
    }

    /// <summary>
    /// Despite its name, this column is an ordinary Bigint long field that starts at 0, just like
    /// the other long columns.
    /// </summary>
    private long _nullamounts;
    /// <summary>Gets or sets the table column "nullamounts".</summary>
    public long nullamounts
    {
      get { return _nullamounts; }
      set { setFieldIfDifferent(ref _nullamounts, value, nameof(nullamounts)); }
    }

    private string _depositslipnumber = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "depositslipnumber".</summary>
    public string depositslipnumber
    {
      get { return _depositslipnumber; }
      set { setFieldIfDifferent(ref _depositslipnumber, value, nameof(depositslipnumber)); }
    }

    private string _depositsliplocation = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "depositsliplocation".</summary>
    public string depositsliplocation
    {
      get { return _depositsliplocation; }
      set { setFieldIfDifferent(ref _depositsliplocation, value, nameof(depositsliplocation)); }
    }

    private string _rcmchecknumber = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "rcmchecknumber".</summary>
    public string rcmchecknumber
    {
      get { return _rcmchecknumber; }
      set { setFieldIfDifferent(ref _rcmchecknumber, value, nameof(rcmchecknumber)); }
    }

    private string _baimerchantid = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "baimerchantid".</summary>
    public string baimerchantid
    {
      get { return _baimerchantid; }
      set { setFieldIfDifferent(ref _baimerchantid, value, nameof(baimerchantid)); }
    }

    private string _rcmmerchanttrannumber = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "rcmmerchanttrannumber".</summary>
    public string rcmmerchanttrannumber
    {
      get { return _rcmmerchanttrannumber; }
      set { setFieldIfDifferent(ref _rcmmerchanttrannumber, value, nameof(rcmmerchanttrannumber)); }
    }

    private string _rcmtransactionlocation = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "rcmtransactionlocation".</summary>
    public string rcmtransactionlocation
    {
      get { return _rcmtransactionlocation; }
      set { setFieldIfDifferent(ref _rcmtransactionlocation, value, nameof(rcmtransactionlocation)); }
    }

    private string _rcmtrancode = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>Gets or sets the table column "rcmtrancode".</summary>
    public string rcmtrancode
    {
      get { return _rcmtrancode; }
      set { setFieldIfDifferent(ref _rcmtrancode, value, nameof(rcmtrancode)); }
    }

    /// <summary>
    /// Last column in each ordered list; its DateTime default is the same ONBASE constant used by
    /// the other three date fields.
    /// </summary>
    private DateTime _reconcileddate = Common.Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>Gets or sets the table column "reconcileddate".</summary>
    public DateTime reconcileddate
    {
      get { return _reconcileddate; }
      set { setFieldIfDifferent(ref _reconcileddate, value, nameof(reconcileddate)); }
    }

    /// <summary>
    /// Built once by initTableDef when the type's static fields are initialized. The field
    /// initializers in Columns read _tableDef, and that access runs this initializer first.
    /// initTableDef must not read Columns, or Columns could see _tableDef still null during that
    /// initialization cycle.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>Gets or sets the tableDefinition</summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      // Every instance returns the same shared definition object, so anything done to it is seen
      // by all rcmtwfinance objects.
      return _tableDef;
    }

    /// <summary>
    /// Cache for TableName. It starts null and is filled on the first read of the property.
    /// </summary>
    private static string _tableName;
    /// <summary>Gets the name of the table using Reflection</summary>
    public static string TableName
    {
      get
      {
        // The value is filled lazily. Two threads reading it for the first time may each assign
        // it, but both assign the same string, so the result is the same whichever write comes
        // last.
        if (_tableName == null)
        {
          // Type.Name is the simple class name without the namespace, for example "rcmtwfinance"
          // rather than "FenteLor.rcmtwfinance".
          _tableName = typeof(rcmtwfinance).Name;
        }
        return _tableName;
      }
    }

    /// <summary>This is used to initialize our columns before mapping them</summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The lambda passes each backing field by ref. Whatever MapColumn writes therefore lands in
      // the field directly, without going through the property setter or setFieldIfDifferent.
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        // Each pair here matches field type to column kind: long with IntegerColumn, string with
        // CharColumn, decimal with CurrencyColumn and DateTime with DateTimeColumn.
        objectMapper.MapColumn(ref _rcmtwfinancenum, Columns.RCMTWFINANCENUM);
        objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
        objectMapper.MapColumn(ref _arbatchno, Columns.ARBATCHNO);
        objectMapper.MapColumn(ref _fintypemasternum, Columns.FINTYPEMASTERNUM);
        objectMapper.MapColumn(ref _bankbatchno, Columns.BANKBATCHNO);
        objectMapper.MapColumn(ref _batchamount, Columns.BATCHAMOUNT);
        objectMapper.MapColumn(ref _contractadjamount, Columns.CONTRACTADJAMOUNT);
        objectMapper.MapColumn(ref _processeddate, Columns.PROCESSEDDATE);
        objectMapper.MapColumn(ref _lockboxdate, Columns.LOCKBOXDATE);
        objectMapper.MapColumn(ref _lockboxcode, Columns.LOCKBOXCODE);
        objectMapper.MapColumn(ref _twfinancecomment, Columns.TWFINANCECOMMENT);
        objectMapper.MapColumn(ref _eobcount, Columns.EOBCOUNT);
        objectMapper.MapColumn(ref _exportdate, Columns.EXPORTDATE);
        objectMapper.MapColumn(ref _exportflag, Columns.EXPORTFLAG);
        objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
        objectMapper.MapColumn(ref _rcmgroupnumber, Columns.RCMGROUPNUMBER);
        objectMapper.MapColumn(ref _printedcount, Columns.PRINTEDCOUNT);
        objectMapper.MapColumn(ref _batchsequenceno, Columns.BATCHSEQUENCENO);
        objectMapper.MapColumn(ref _rcmuserinitials, Columns.RCMUSERINITIALS);
        objectMapper.MapColumn(ref _deactivatedcodenum, Columns.DEACTIVATEDCODENUM);
        objectMapper.MapColumn(ref _deactivatedcomment, Columns.DEACTIVATEDCOMMENT);
        objectMapper.MapColumn(ref _deactivatedflag, Columns.DEACTIVATEDFLAG);
        objectMapper.MapColumn(ref _deactivatedusernum, Columns.DEACTIVATEDUSERNUM);
        objectMapper.MapColumn(ref _createdusernum, Columns.CREATEDUSERNUM);
        objectMapper.MapColumn(ref _nullamounts, Columns.NULLAMOUNTS);
        objectMapper.MapColumn(ref _depositslipnumber, Columns.DEPOSITSLIPNUMBER);
        objectMapper.MapColumn(ref _depositsliplocation, Columns.DEPOSITSLIPLOCATION);
        objectMapper.MapColumn(ref _rcmchecknumber, Columns.RCMCHECKNUMBER);
        objectMapper.MapColumn(ref _baimerchantid, Columns.BAIMERCHANTID);
        objectMapper.MapColumn(ref _rcmmerchanttrannumber, Columns.RCMMERCHANTTRANNUMBER);
        objectMapper.MapColumn(ref _rcmtransactionlocation, Columns.RCMTRANSACTIONLOCATION);
        objectMapper.MapColumn(ref _rcmtrancode, Columns.RCMTRANCODE);
        objectMapper.MapColumn(ref _reconcileddate, Columns.RECONCILEDDATE);
      });
    }

    /// <summary>Parameter-less constructor for the Meldanix specific serializer</summary>
    public rcmtwfinance()
      : base()
    {
    }

    /// <summary>This is the SetMaxnumKey method that is required by the DataObject Interface</summary>
    /// <param name="dataSourceName">Required as a parameter but it is optional</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only an unassigned key triggers generation. On a new object the first call fills the key,
      // and a second call sees the generated nonzero value and does nothing. A key that was loaded
      // or set by hand, including a negative value, is left as it is.
      if (rcmtwfinancenum == 0)
      {
        // dataSourceName is passed straight through to the key generator; this method neither
        // checks nor alters it.
        // Assigned through the property, so the change goes through setFieldIfDifferent like any
        // other edit.
        rcmtwfinancenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTWFinanceNum);
      }
    }

    /// <summary>Defines the behavior to use non standard keys on the data model.</summary>
    public override bool UseNonStandardKeyGeneration => false;

    /// <summary>
    /// Builds the schema. It creates one ColumnDefinition per column, holding the data type, the
    /// width for strings, the backing field name in Property and the key flags. Eight
    /// IndexDefinitions then reuse those same ColumnDefinition objects, and a TableDefinition ties
    /// everything to the rcmtwfinance type. Each call builds and returns a new TableDefinition, so
    /// only the one assigned to _tableDef is the shared instance.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      // This is the only column with IsPrimary set to true; the other 32 have false. IsIdentity is
      // false, and SetMaxnumKey is the path in this class that assigns the value. MaxNumKey is
      // 1034 here and 0 on every other column.
      var rcmtwfinancenumProp = new ColumnDefinition("rcmtwfinancenum", DataType.Bigint)
      {
      Property = "_rcmtwfinancenum",
      IsPrimary = true,
      IsIdentity = false,
      MaxNumKey = 1034,
      };

      // Property strings name the backing fields as plain text, not through nameof. Renaming a
      // field such as _batchnum still compiles, but leaves this string pointing at the old name.
      var batchnumProp = new ColumnDefinition("batchnum", DataType.Bigint)
      {
      Property = "_batchnum",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      // StringFixedLength definitions take a third argument, the width, written as a long literal.
      // The widths used in this method are 8, 10, 20, 50 and 255.
      var arbatchnoProp = new ColumnDefinition("arbatchno", DataType.StringFixedLength, 20L)
      {
      Property = "_arbatchno",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var fintypemasternumProp = new ColumnDefinition("fintypemasternum", DataType.Bigint)
      {
      Property = "_fintypemasternum",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var bankbatchnoProp = new ColumnDefinition("bankbatchno", DataType.StringFixedLength, 50L)
      {
      Property = "_bankbatchno",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      // Currency type for a decimal field; both money columns are declared this way.
      var batchamountProp = new ColumnDefinition("batchamount", DataType.Currency)
      {
      Property = "_batchamount",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var contractadjamountProp = new ColumnDefinition("contractadjamount", DataType.Currency)
      {
      Property = "_contractadjamount",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      // First key of the rcmtwfinance4 index.
      var processeddateProp = new ColumnDefinition("processeddate", DataType.DateTime)
      {
      Property = "_processeddate",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var lockboxdateProp = new ColumnDefinition("lockboxdate", DataType.DateTime)
      {
      Property = "_lockboxdate",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var lockboxcodeProp = new ColumnDefinition("lockboxcode", DataType.StringFixedLength, 20L)
      {
      Property = "_lockboxcode",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      // 255-character width, shared only with deactivatedcomment.
      var twfinancecommentProp = new ColumnDefinition("twfinancecomment", DataType.StringFixedLength, 255L)
      {
      Property = "_twfinancecomment",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var eobcountProp = new ColumnDefinition("eobcount", DataType.Bigint)
      {
      Property = "_eobcount",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var exportdateProp = new ColumnDefinition("exportdate", DataType.DateTime)
      {
      Property = "_exportdate",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var exportflagProp = new ColumnDefinition("exportflag", DataType.Bigint)
      {
      Property = "_exportflag",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var rcmfacilitynumProp = new ColumnDefinition("rcmfacilitynum", DataType.Bigint)
      {
      Property = "_rcmfacilitynum",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var rcmgroupnumberProp = new ColumnDefinition("rcmgroupnumber", DataType.StringFixedLength, 10L)
      {
      Property = "_rcmgroupnumber",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var printedcountProp = new ColumnDefinition("printedcount", DataType.Bigint)
      {
      Property = "_printedcount",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      // The narrowest width, 8. No setter in this class compares values against these widths, so a
      // 9-character value assigned to batchsequenceno is still stored in the field.
      var batchsequencenoProp = new ColumnDefinition("batchsequenceno", DataType.StringFixedLength, 8L)
      {
      Property = "_batchsequenceno",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var rcmuserinitialsProp = new ColumnDefinition("rcmuserinitials", DataType.StringFixedLength, 10L)
      {
      Property = "_rcmuserinitials",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var deactivatedcodenumProp = new ColumnDefinition("deactivatedcodenum", DataType.Bigint)
      {
      Property = "_deactivatedcodenum",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var deactivatedcommentProp = new ColumnDefinition("deactivatedcomment", DataType.StringFixedLength, 255L)
      {
      Property = "_deactivatedcomment",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var deactivatedflagProp = new ColumnDefinition("deactivatedflag", DataType.Bigint)
      {
      Property = "_deactivatedflag",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var deactivatedusernumProp = new ColumnDefinition("deactivatedusernum", DataType.Bigint)
      {
      Property = "_deactivatedusernum",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var createdusernumProp = new ColumnDefinition("createdusernum", DataType.Bigint)
      {
      Property = "_createdusernum",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var nullamountsProp = new ColumnDefinition("nullamounts", DataType.Bigint)
      {
      Property = "_nullamounts",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var depositslipnumberProp = new ColumnDefinition("depositslipnumber", DataType.StringFixedLength, 20L)
      {
      Property = "_depositslipnumber",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var depositsliplocationProp = new ColumnDefinition("depositsliplocation", DataType.StringFixedLength, 20L)
      {
      Property = "_depositsliplocation",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var rcmchecknumberProp = new ColumnDefinition("rcmchecknumber", DataType.StringFixedLength, 50L)
      {
      Property = "_rcmchecknumber",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var baimerchantidProp = new ColumnDefinition("baimerchantid", DataType.StringFixedLength, 50L)
      {
      Property = "_baimerchantid",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var rcmmerchanttrannumberProp = new ColumnDefinition("rcmmerchanttrannumber", DataType.StringFixedLength, 50L)
      {
      Property = "_rcmmerchanttrannumber",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var rcmtransactionlocationProp = new ColumnDefinition("rcmtransactionlocation", DataType.StringFixedLength, 50L)
      {
      Property = "_rcmtransactionlocation",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var rcmtrancodeProp = new ColumnDefinition("rcmtrancode", DataType.StringFixedLength, 20L)
      {
      Property = "_rcmtrancode",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      var reconcileddateProp = new ColumnDefinition("reconcileddate", DataType.DateTime)
      {
      Property = "_reconcileddate",
      IsPrimary = false,
      IsIdentity = false,
      MaxNumKey = 0,
      };

      // rcmtwfinance1 is the only index marked unique, and it covers just the primary key. Two
      // rows with the same rcmtwfinancenum are not allowed by it, while every other index allows
      // duplicates.
      var index0 = new IndexDefinition("rcmtwfinance1", new[] { rcmtwfinancenumProp }, Meldanix.Data.DbSpace.Data)
        {IsUnique = true};

      // Composite keys are ordered: processeddate comes first, then rcmfacilitynum. The index
      // therefore serves filters on processeddate alone or on both columns, but not on
      // rcmfacilitynum alone.
      var index1 = new IndexDefinition("rcmtwfinance4", new[] { processeddateProp, rcmfacilitynumProp }, Meldanix.Data.DbSpace.Data);

      // Four columns that end with the primary key, ordered arbatchno, deactivatedflag, batchnum
      // and rcmtwfinancenum.
      var index2 = new IndexDefinition("rcmtwfinance6", new[] { arbatchnoProp, deactivatedflagProp, batchnumProp, rcmtwfinancenumProp }, Meldanix.Data.DbSpace.Data);

      // Both columns also appear in rcmtwfinance6, but there arbatchno comes first with
      // deactivatedflag between them. This index starts with batchnum instead.
      var index3 = new IndexDefinition("rcmtwfinance7", new[] { batchnumProp, arbatchnoProp }, Meldanix.Data.DbSpace.Data);

      // Starts with lockboxcode, then rcmfacilitynum and deactivatedflag; it serves lookups that
      // begin with a lockbox code.
      var index4 = new IndexDefinition("rcmtwfinance8", new[] { lockboxcodeProp, rcmfacilitynumProp, deactivatedflagProp }, Meldanix.Data.DbSpace.Data);

      // Five columns, the widest index here. It starts with the currency column batchamount,
      // followed by lockboxdate, lockboxcode, deactivatedflag and the key.
      var index5 = new IndexDefinition("rcmtwfinance9", new[] { batchamountProp, lockboxdateProp, lockboxcodeProp, deactivatedflagProp, rcmtwfinancenumProp }, Meldanix.Data.DbSpace.Data);

      // The only index that starts with rcmfacilitynum; deactivatedflag and the key follow.
      var index6 = new IndexDefinition("rcmtwfinance10", new[] { rcmfacilitynumProp, deactivatedflagProp, rcmtwfinancenumProp }, Meldanix.Data.DbSpace.Data);

      // Begins with rcmtwfinancenum like rcmtwfinance1, adds rcmfacilitynum after it, and is not
      // marked unique.
      var index7 = new IndexDefinition("rcmtwfinance11", new[] { rcmtwfinancenumProp, rcmfacilitynumProp }, Meldanix.Data.DbSpace.Data);

      // myCols follows the field declarations, Columns.All and the map action column for column.
      // Each of the 33 ColumnDefinitions built above appears here exactly once.
      ColumnDefinition[] myCols ={
      rcmtwfinancenumProp,
      batchnumProp,
      arbatchnoProp,
      fintypemasternumProp,
      bankbatchnoProp,
      batchamountProp,
      contractadjamountProp,
      processeddateProp,
      lockboxdateProp,
      lockboxcodeProp,
      twfinancecommentProp,
      eobcountProp,
      exportdateProp,
      exportflagProp,
      rcmfacilitynumProp,
      rcmgroupnumberProp,
      printedcountProp,
      batchsequencenoProp,
      rcmuserinitialsProp,
      deactivatedcodenumProp,
      deactivatedcommentProp,
      deactivatedflagProp,
      deactivatedusernumProp,
      createdusernumProp,
      nullamountsProp,
      depositslipnumberProp,
      depositsliplocationProp,
      rcmchecknumberProp,
      baimerchantidProp,
      rcmmerchanttrannumberProp,
      rcmtransactionlocationProp,
      rcmtrancodeProp,
      reconcileddateProp};

      // All eight indexes, in order from index0 to index7. Only the IndexDefinitions listed in
      // this array become part of the returned definition.
      IndexDefinition[] myIndexes = {
      index0,
      index1,
      index2,
      index3,
      index4,
      index5,
      index6,
      index7};
      // The table name is passed as a literal. It matches TableName only while the class keeps the
      // name rcmtwfinance, because TableName is taken from the type. The trailing "dranerel" argument
      // is passed through to the table definition as given.
      return new TableDefinition("rcmtwfinance", myCols, myIndexes, Meldanix.Data.DbSpace.Data, typeof(rcmtwfinance), "dranerel");
    }

  } // End of class
} // End of namespace
