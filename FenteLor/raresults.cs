/*
 * Maps one row of the raresults table to a serializable object with typed fields for amounts,
 * dates, status numbers and numbered code strings. The schema is built once by initTableDef in the
 * static initializer of _tableDef. Columns then creates typed handles against that definition, and
 * InitializeColumns binds each instance's backing fields to those handles so the mapper can load
 * and save them. Property setters send changes through setFieldIfDifferent with the ColumnNames
 * constant, while the mapper works on the fields directly. Before an insert, SetMaxnumKey gives a
 * new record its key from the legacy key generator while raresultsnum is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
   /// <summary>
   /// A persisted row of the raresults table. Each column is mirrored four times: a private field
   /// with a property, a ColumnNames constant, a typed entry in Columns, and a ColumnDefinition in
   /// initTableDef. It is also mapped once in InitializeColumns. A new or removed column has to
   /// change all of these places together.
   /// </summary>
   [System.Serializable]
   public sealed class raresults : Meldanix.Data.DataObject
   {
      /// <summary>
      /// Primary key. It stays 0 until SetMaxnumKey assigns it, so 0 marks a record that has no key
      /// yet.
      /// </summary>
      private long _raresultsnum;
  /// <summary>
  /// SetMaxnumKey reads this property to decide whether a key is still needed. A value assigned
  /// here before that call is left in place. The mapper binds the same backing field, so a key it
  /// writes there is also what SetMaxnumKey sees.
  /// </summary>
  public long raresultsnum 
  {
      get { return _raresultsnum; }
      // Every setter goes through setFieldIfDifferent with the matching ColumnNames constant.
      // Writing to the backing field directly bypasses that call.
      set { setFieldIfDifferent(ref _raresultsnum, value, ColumnNames.RARESULTSNUM); }
  }
     /// <summary>
     /// racclaimnum is indexed by raresults2 and is used to find the result rows for one claim.
     /// </summary>
     private long _racclaimnum;
  /// <summary>
  /// racclaimnum holds a number only. This class declares no foreign key, so nothing here checks
  /// that the claim it names exists. It starts at 0 like the other long fields, and a record saved
  /// with 0 is indexed under 0 in raresults2.
  /// </summary>
  public long racclaimnum 
  {
      get { return _racclaimnum; }
      // Moving a result to another claim is just an assignment here. raresults2 indexes whatever
      // value is saved.
      set { setFieldIfDifferent(ref _racclaimnum, value, ColumnNames.RACCLAIMNUM); }
  }
     private long _rafinalreasonnum;
  /// <summary>
  /// rafinalreasonnum and ralostdetcodenum are plain INTEGER columns with no index or key rule in
  /// this class. The setter accepts any long, including 0, which is also the value of a fresh
  /// instance.
  /// </summary>
  public long rafinalreasonnum 
  {
      get { return _rafinalreasonnum; }
      set { setFieldIfDifferent(ref _rafinalreasonnum, value, ColumnNames.RAFINALREASONNUM); }
  }
     private long _ralostdetcodenum;
  public long ralostdetcodenum 
  {
      get { return _ralostdetcodenum; }
      set { setFieldIfDifferent(ref _ralostdetcodenum, value, ColumnNames.RALOSTDETCODENUM); }
  }
     private decimal _totalorgchargesdisputed;
  /// <summary>
  /// The money fields are C# decimal values stored in CURRENCY columns, and they start at 0. The
  /// class does no rounding or sign check, so the value passed to the setter is not adjusted by
  /// this class.
  /// </summary>
  public decimal totalorgchargesdisputed 
  {
      get { return _totalorgchargesdisputed; }
      set { setFieldIfDifferent(ref _totalorgchargesdisputed, value, ColumnNames.TOTALORGCHARGESDISPUTED); }
  }
     private decimal _amountreturned;
  /// <summary>
  /// amountreturned is independent of totalorgchargesdisputed here. Neither setter reads or updates
  /// the other, so any total or difference between them has to be computed by the caller.
  /// </summary>
  public decimal amountreturned 
  {
      get { return _amountreturned; }
      set { setFieldIfDifferent(ref _amountreturned, value, ColumnNames.AMOUNTRETURNED); }
  }
     /// <summary>
     /// Date fields start at Default.ONBASE_DEFAULT_DATETIME rather than DateTime's own default.
     /// Code that checks whether a date was ever set should compare against that constant, not
     /// against DateTime.MinValue.
     /// </summary>
     private System.DateTime _datereturned = Default.ONBASE_DEFAULT_DATETIME;
  /// <summary>
  /// The setter accepts any DateTime. The class keeps no link between this date and amountreturned,
  /// so a returned amount can be set while the date still holds the Default date.
  /// </summary>
  public System.DateTime datereturned 
  {
      get { return _datereturned; }
      set { setFieldIfDifferent(ref _datereturned, value, ColumnNames.DATERETURNED); }
  }
     private decimal _finalamountlostorgained;
  /// <summary>
  /// finalamountlostorgained is a single signed decimal. Nothing in this class constrains its sign,
  /// so the meaning of a positive or negative value is settled by the code that writes and reads
  /// it.
  /// </summary>
  public decimal finalamountlostorgained 
  {
      get { return _finalamountlostorgained; }
      set { setFieldIfDifferent(ref _finalamountlostorgained, value, ColumnNames.FINALAMOUNTLOSTORGAINED); }
  }
     private long _finalamountpaidstatus;
  /// <summary>
  /// finalamountpaidstatus is a long with no enumeration in this class. Its pairing with
  /// datefinalamountpaid is kept only by the callers, because each setter changes just its own
  /// field.
  /// </summary>
  public long finalamountpaidstatus 
  {
      get { return _finalamountpaidstatus; }
      set { setFieldIfDifferent(ref _finalamountpaidstatus, value, ColumnNames.FINALAMOUNTPAIDSTATUS); }
  }
     private System.DateTime _datefinalamountpaid = Default.ONBASE_DEFAULT_DATETIME;
  /// <summary>
  /// A new record whose paid date was never assigned still holds the Default date, not
  /// DateTime.MinValue.
  /// </summary>
  public System.DateTime datefinalamountpaid 
  {
      get { return _datefinalamountpaid; }
      set { setFieldIfDifferent(ref _datefinalamountpaid, value, ColumnNames.DATEFINALAMOUNTPAID); }
  }
     private System.DateTime _intereststartdate = Default.ONBASE_DEFAULT_DATETIME;
  /// <summary>
  /// intereststartdate and interestenddate are separate DATETIME columns. The class does not
  /// compare them, so it accepts an end before the start, or a start with only the default end, and
  /// keeps them as given.
  /// </summary>
  public System.DateTime intereststartdate 
  {
      get { return _intereststartdate; }
      set { setFieldIfDifferent(ref _intereststartdate, value, ColumnNames.INTERESTSTARTDATE); }
  }
     private System.DateTime _interestenddate = Default.ONBASE_DEFAULT_DATETIME;
  public System.DateTime interestenddate 
  {
      get { return _interestenddate; }
      set { setFieldIfDifferent(ref _interestenddate, value, ColumnNames.INTERESTENDDATE); }
  }
     private decimal _interestamount;
  /// <summary>
  /// interestamount is stored, not derived. Nothing here computes it from the interest dates, so
  /// changing either date leaves this amount as it was until a caller sets it.
  /// </summary>
  public decimal interestamount 
  {
      get { return _interestamount; }
      set { setFieldIfDifferent(ref _interestamount, value, ColumnNames.INTERESTAMOUNT); }
  }
     private long _interestamtpaidstatus;
  /// <summary>
  /// interestamtpaidstatus works like finalamountpaidstatus: it is a long with no named values in
  /// this class, and it is 0 on a new instance.
  /// </summary>
  public long interestamtpaidstatus 
  {
      get { return _interestamtpaidstatus; }
      set { setFieldIfDifferent(ref _interestamtpaidstatus, value, ColumnNames.INTERESTAMTPAIDSTATUS); }
  }
     private System.DateTime _interestamtpaiddate = Default.ONBASE_DEFAULT_DATETIME;
  /// <summary>
  /// All nine DateTime fields in this class, this one included, use the same Default date
  /// initializer.
  /// </summary>
  public System.DateTime interestamtpaiddate 
  {
      get { return _interestamtpaiddate; }
      set { setFieldIfDifferent(ref _interestamtpaiddate, value, ColumnNames.INTERESTAMTPAIDDATE); }
  }
     /// <summary>
     /// String fields start at Default.ONBASE_DEFAULT_STRING rather than null. A new instance
     /// therefore never holds null in these fields unless a caller assigns null.
     /// </summary>
     private string _interestsettlementexpl = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// The setter passes the string on without trimming. Nothing in this class checks it against the
  /// 64000 length declared for the column.
  /// </summary>
  public string interestsettlementexpl 
  {
      get { return _interestsettlementexpl; }
      set { setFieldIfDifferent(ref _interestsettlementexpl, value, ColumnNames.INTERESTSETTLEMENTEXPL); }
  }
     private long _lastlevelofappeal;
  /// <summary>
  /// lastlevelofappeal is a plain long with no range set here. The setter accepts both the 0 of a
  /// new instance and any negative value.
  /// </summary>
  public long lastlevelofappeal 
  {
      get { return _lastlevelofappeal; }
      set { setFieldIfDifferent(ref _lastlevelofappeal, value, ColumnNames.LASTLEVELOFAPPEAL); }
  }
     private long _drgchanged;
  /// <summary>
  /// drgchanged and picdchanged are long values kept apart from the code strings near them. Setting
  /// olddrg and newdrg to different strings does not update drgchanged, and setting drgchanged does
  /// not touch the strings, so callers have to keep them consistent.
  /// </summary>
  public long drgchanged 
  {
      get { return _drgchanged; }
      set { setFieldIfDifferent(ref _drgchanged, value, ColumnNames.DRGCHANGED); }
  }
     private long _picdchanged;
  public long picdchanged 
  {
      get { return _picdchanged; }
      set { setFieldIfDifferent(ref _picdchanged, value, ColumnNames.PICDCHANGED); }
  }
     private string _olddrg = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// olddrg and newdrg map to CHAR(4) columns. A fixed-length CHAR column is space-padded by the
  /// database, so a value read back can carry trailing spaces that this class does not trim.
  /// </summary>
  public string olddrg 
  {
      get { return _olddrg; }
      set { setFieldIfDifferent(ref _olddrg, value, ColumnNames.OLDDRG); }
  }
     private string _newdrg = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// newdrg has the same four-character column as olddrg. A longer value is held in the field as
  /// given, since the class checks no length.
  /// </summary>
  public string newdrg 
  {
      get { return _newdrg; }
      set { setFieldIfDifferent(ref _newdrg, value, ColumnNames.NEWDRG); }
  }
     private string _oldpicd10 = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// oldpicd10 and newpicd10 are separate CHAR(10) columns. Neither setter copies or compares the
  /// other, so a caller that changes one leaves the other as it was.
  /// </summary>
  public string oldpicd10 
  {
      get { return _oldpicd10; }
      set { setFieldIfDifferent(ref _oldpicd10, value, ColumnNames.OLDPICD10); }
  }
     private string _newpicd10 = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// newpicd10 comes right after oldpicd10 in every list in this class, unlike the numbered ICD
  /// slots, whose old and new groups are far apart.
  /// </summary>
  public string newpicd10 
  {
      get { return _newpicd10; }
      set { setFieldIfDifferent(ref _newpicd10, value, ColumnNames.NEWPICD10); }
  }
     private string _newicd2 = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// newicd2 to newicd9 are numbered slots. Each is a separate field and column, not a collection,
  /// so code that fills them in sequence has to name each property; this class offers no indexer or
  /// array over them.
  /// </summary>
  public string newicd2 
  {
      get { return _newicd2; }
      set { setFieldIfDifferent(ref _newicd2, value, ColumnNames.NEWICD2); }
  }
     private string _newicd3 = Default.ONBASE_DEFAULT_STRING;
  public string newicd3 
  {
      get { return _newicd3; }
      set { setFieldIfDifferent(ref _newicd3, value, ColumnNames.NEWICD3); }
  }
     private string _newicd4 = Default.ONBASE_DEFAULT_STRING;
  public string newicd4 
  {
      get { return _newicd4; }
      set { setFieldIfDifferent(ref _newicd4, value, ColumnNames.NEWICD4); }
  }
     private string _newicd5 = Default.ONBASE_DEFAULT_STRING;
  public string newicd5 
  {
      get { return _newicd5; }
      set { setFieldIfDifferent(ref _newicd5, value, ColumnNames.NEWICD5); }
  }
     private string _newicd6 = Default.ONBASE_DEFAULT_STRING;
  public string newicd6 
  {
      get { return _newicd6; }
      set { setFieldIfDifferent(ref _newicd6, value, ColumnNames.NEWICD6); }
  }
     private string _newicd7 = Default.ONBASE_DEFAULT_STRING;
  public string newicd7 
  {
      get { return _newicd7; }
      set { setFieldIfDifferent(ref _newicd7, value, ColumnNames.NEWICD7); }
  }
     private string _newicd8 = Default.ONBASE_DEFAULT_STRING;
  public string newicd8 
  {
      get { return _newicd8; }
      set { setFieldIfDifferent(ref _newicd8, value, ColumnNames.NEWICD8); }
  }
     private string _newicd9 = Default.ONBASE_DEFAULT_STRING;
  public string newicd9 
  {
      get { return _newicd9; }
      set { setFieldIfDifferent(ref _newicd9, value, ColumnNames.NEWICD9); }
  }
     private string _oldppcicd = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// The group of oldppcicd and oldpcicd2 to oldpcicd6 has six slots, as does the group of
  /// newppcicd and newpcicd2 to newpcicd6 declared near the end of the class. The two groups are
  /// declared apart, so a change to one group needs checking against the other.
  /// </summary>
  public string oldppcicd 
  {
      get { return _oldppcicd; }
      set { setFieldIfDifferent(ref _oldppcicd, value, ColumnNames.OLDPPCICD); }
  }
     private string _oldpcicd2 = Default.ONBASE_DEFAULT_STRING;
  public string oldpcicd2 
  {
      get { return _oldpcicd2; }
      set { setFieldIfDifferent(ref _oldpcicd2, value, ColumnNames.OLDPCICD2); }
  }
     private string _oldpcicd3 = Default.ONBASE_DEFAULT_STRING;
  public string oldpcicd3 
  {
      get { return _oldpcicd3; }
      set { setFieldIfDifferent(ref _oldpcicd3, value, ColumnNames.OLDPCICD3); }
  }
     private string _oldpcicd4 = Default.ONBASE_DEFAULT_STRING;
  public string oldpcicd4 
  {
      get { return _oldpcicd4; }
      set { setFieldIfDifferent(ref _oldpcicd4, value, ColumnNames.OLDPCICD4); }
  }
     private string _oldpcicd5 = Default.ONBASE_DEFAULT_STRING;
  public string oldpcicd5 
  {
      get { return _oldpcicd5; }
      set { setFieldIfDifferent(ref _oldpcicd5, value, ColumnNames.OLDPCICD5); }
  }
     private string _oldpcicd6 = Default.ONBASE_DEFAULT_STRING;
  public string oldpcicd6 
  {
      get { return _oldpcicd6; }
      set { setFieldIfDifferent(ref _oldpcicd6, value, ColumnNames.OLDPCICD6); }
  }
     /// <summary>
     /// flags is stored as a plain INTEGER column. This class defines no bit meanings for it.
     /// </summary>
     private long _flags;
  public long flags 
  {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
  }
     private decimal _dmndltrestchrg;
  /// <summary>
  /// The dmndltr fields are two CURRENCY amounts and two DATETIME values, and the rwrdltr fields
  /// below repeat the same shape. Each is a separate column, and nothing here derives one amount
  /// from another or checks the order of the dates.
  /// </summary>
  public decimal dmndltrestchrg 
  {
      get { return _dmndltrestchrg; }
      set { setFieldIfDifferent(ref _dmndltrestchrg, value, ColumnNames.DMNDLTRESTCHRG); }
  }
     private decimal _dmndltractchrg;
  public decimal dmndltractchrg 
  {
      get { return _dmndltractchrg; }
      set { setFieldIfDifferent(ref _dmndltractchrg, value, ColumnNames.DMNDLTRACTCHRG); }
  }
     private System.DateTime _dmndltrdtsent = Default.ONBASE_DEFAULT_DATETIME;
  /// <summary>
  /// dmndltrdtsent and dmndltrdtrecd both start at the Default date, so a sent date can be recorded
  /// while the received date still holds that constant.
  /// </summary>
  public System.DateTime dmndltrdtsent 
  {
      get { return _dmndltrdtsent; }
      set { setFieldIfDifferent(ref _dmndltrdtsent, value, ColumnNames.DMNDLTRDTSENT); }
  }
     private System.DateTime _dmndltrdtrecd = Default.ONBASE_DEFAULT_DATETIME;
  public System.DateTime dmndltrdtrecd 
  {
      get { return _dmndltrdtrecd; }
      set { setFieldIfDifferent(ref _dmndltrdtrecd, value, ColumnNames.DMNDLTRDTRECD); }
  }
     private decimal _rwrdltrestchrg;
  /// <summary>
  /// The rwrdltr amounts match the dmndltr amounts in type and starting value but share no storage
  /// with them. Setting one group does not change the other.
  /// </summary>
  public decimal rwrdltrestchrg 
  {
      get { return _rwrdltrestchrg; }
      set { setFieldIfDifferent(ref _rwrdltrestchrg, value, ColumnNames.RWRDLTRESTCHRG); }
  }
     private decimal _rwrdltractchrg;
  public decimal rwrdltractchrg 
  {
      get { return _rwrdltractchrg; }
      set { setFieldIfDifferent(ref _rwrdltractchrg, value, ColumnNames.RWRDLTRACTCHRG); }
  }
     private System.DateTime _rwrdltrdtsent = Default.ONBASE_DEFAULT_DATETIME;
  /// <summary>
  /// rwrdltrdtsent and rwrdltrdtrecd start at the Default date like the dmndltr dates and are set
  /// independently of them.
  /// </summary>
  public System.DateTime rwrdltrdtsent 
  {
      get { return _rwrdltrdtsent; }
      set { setFieldIfDifferent(ref _rwrdltrdtsent, value, ColumnNames.RWRDLTRDTSENT); }
  }
     private System.DateTime _rwrdltrdtrecd = Default.ONBASE_DEFAULT_DATETIME;
  public System.DateTime rwrdltrdtrecd 
  {
      get { return _rwrdltrdtrecd; }
      set { setFieldIfDifferent(ref _rwrdltrdtrecd, value, ColumnNames.RWRDLTRDTRECD); }
  }
     private string _oldicd2 = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// oldicd2 to oldicd9 are declared here, far from newicd2 to newicd9 and just before newicd10 and
  /// oldicd10. Columns.All, the map action and the ColumnDefinition array use this same order, and
  /// each of them is written out by hand.
  /// </summary>
  public string oldicd2 
  {
      get { return _oldicd2; }
      set { setFieldIfDifferent(ref _oldicd2, value, ColumnNames.OLDICD2); }
  }
     private string _oldicd3 = Default.ONBASE_DEFAULT_STRING;
  public string oldicd3 
  {
      get { return _oldicd3; }
      set { setFieldIfDifferent(ref _oldicd3, value, ColumnNames.OLDICD3); }
  }
     private string _oldicd4 = Default.ONBASE_DEFAULT_STRING;
  public string oldicd4 
  {
      get { return _oldicd4; }
      set { setFieldIfDifferent(ref _oldicd4, value, ColumnNames.OLDICD4); }
  }
     private string _oldicd5 = Default.ONBASE_DEFAULT_STRING;
  public string oldicd5 
  {
      get { return _oldicd5; }
      set { setFieldIfDifferent(ref _oldicd5, value, ColumnNames.OLDICD5); }
  }
     private string _oldicd6 = Default.ONBASE_DEFAULT_STRING;
  public string oldicd6 
  {
      get { return _oldicd6; }
      set { setFieldIfDifferent(ref _oldicd6, value, ColumnNames.OLDICD6); }
  }
     private string _oldicd7 = Default.ONBASE_DEFAULT_STRING;
  public string oldicd7 
  {
      get { return _oldicd7; }
      set { setFieldIfDifferent(ref _oldicd7, value, ColumnNames.OLDICD7); }
  }
     private string _oldicd8 = Default.ONBASE_DEFAULT_STRING;
  public string oldicd8 
  {
      get { return _oldicd8; }
      set { setFieldIfDifferent(ref _oldicd8, value, ColumnNames.OLDICD8); }
  }
     private string _oldicd9 = Default.ONBASE_DEFAULT_STRING;
  public string oldicd9 
  {
      get { return _oldicd9; }
      set { setFieldIfDifferent(ref _oldicd9, value, ColumnNames.OLDICD9); }
  }
     private string _newicd10 = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// newicd10 is declared before oldicd10, the reverse of the old-then-new order used for the DRG
  /// and picd10 pairs. The same reversed order appears in every column list in the class.
  /// </summary>
  public string newicd10 
  {
      get { return _newicd10; }
      set { setFieldIfDifferent(ref _newicd10, value, ColumnNames.NEWICD10); }
  }
     private string _oldicd10 = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// oldicd10 closes the old ICD slots. Unlike oldicd2 to oldicd9, it is declared after its new
  /// counterpart.
  /// </summary>
  public string oldicd10 
  {
      get { return _oldicd10; }
      set { setFieldIfDifferent(ref _oldicd10, value, ColumnNames.OLDICD10); }
  }
     private string _newppcicd = Default.ONBASE_DEFAULT_STRING;
  /// <summary>
  /// newppcicd and newpcicd2 to newpcicd6 complete the group begun by oldppcicd. All twelve fields
  /// of the two groups use CHAR(10) columns.
  /// </summary>
  public string newppcicd 
  {
      get { return _newppcicd; }
      set { setFieldIfDifferent(ref _newppcicd, value, ColumnNames.NEWPPCICD); }
  }
     private string _newpcicd2 = Default.ONBASE_DEFAULT_STRING;
  public string newpcicd2 
  {
      get { return _newpcicd2; }
      set { setFieldIfDifferent(ref _newpcicd2, value, ColumnNames.NEWPCICD2); }
  }
     private string _newpcicd3 = Default.ONBASE_DEFAULT_STRING;
  public string newpcicd3 
  {
      get { return _newpcicd3; }
      set { setFieldIfDifferent(ref _newpcicd3, value, ColumnNames.NEWPCICD3); }
  }
     private string _newpcicd4 = Default.ONBASE_DEFAULT_STRING;
  public string newpcicd4 
  {
      get { return _newpcicd4; }
      set { setFieldIfDifferent(ref _newpcicd4, value, ColumnNames.NEWPCICD4); }
  }
     private string _newpcicd5 = Default.ONBASE_DEFAULT_STRING;
  public string newpcicd5 
  {
      get { return _newpcicd5; }
      set { setFieldIfDifferent(ref _newpcicd5, value, ColumnNames.NEWPCICD5); }
  }
     private string _newpcicd6 = Default.ONBASE_DEFAULT_STRING;
  public string newpcicd6 
  {
      get { return _newpcicd6; }
      set { setFieldIfDifferent(ref _newpcicd6, value, ColumnNames.NEWPCICD6); }
  }
     /// <summary>
     /// seqnum is an ordinary INTEGER column. It is not part of any index defined here.
     /// </summary>
     private long _seqnum;
  /// <summary>
  /// seqnum is last in every column list. Nothing in this class assigns it, so a new record keeps 0
  /// until a caller sets it.
  /// </summary>
  public long seqnum 
  {
      get { return _seqnum; }
      set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
  }
     /// <summary>
     /// The table name is cached on first use by the TableName getter. It is kept outside the table
     /// definition because initTableDef itself reads TableName.
     /// </summary>
     private static string _tableName;
     /// <summary>
     /// NonSerialized keeps the shared table definition out of a serialized instance. It is rebuilt
     /// by the static initializer in each process that loads the type.
     /// </summary>
     [NonSerialized]
     private static TableDefinition _tableDef = initTableDef();
     /// <summary>
     /// Typed column handles used for queries and mapping. Each one is created against _tableDef.
     /// Touching any of them forces the outer type's static initialization first, so _tableDef is
     /// already built when they are created.
     /// </summary>
     public static class Columns
     {
       /// <summary>
       /// The column type chosen here (Integer, Currency, DateTime, Varchar, Char) has to agree
       /// with the DataType of the matching ColumnDefinition in initTableDef and with the field's
       /// C# type. For example, a long field uses IntegerColumn and DataType.INTEGER.
       /// </summary>
       public static readonly IntegerColumn RARESULTSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RARESULTSNUM, _tableDef);
       /// <summary>
       /// Each handle pairs a ColumnNames constant with _tableDef through DatabaseColumn.Create.
       /// These names match the ColumnDefinition names in initTableDef because both read the same
       /// ColumnNames constants.
       /// </summary>
       public static readonly IntegerColumn RACCLAIMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RACCLAIMNUM, _tableDef);
       public static readonly IntegerColumn RAFINALREASONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAFINALREASONNUM, _tableDef);
       public static readonly IntegerColumn RALOSTDETCODENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RALOSTDETCODENUM, _tableDef);
       /// <summary>
       /// Currency handles go with the decimal fields and the CURRENCY definitions. There are eight
       /// of them.
       /// </summary>
       public static readonly CurrencyColumn TOTALORGCHARGESDISPUTED = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.TOTALORGCHARGESDISPUTED, _tableDef);
       public static readonly CurrencyColumn AMOUNTRETURNED = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.AMOUNTRETURNED, _tableDef);
       /// <summary>
       /// The DateTime handles match the nine DateTime fields that start at the Default date.
       /// </summary>
       public static readonly DateTimeColumn DATERETURNED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATERETURNED, _tableDef);
       public static readonly CurrencyColumn FINALAMOUNTLOSTORGAINED = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.FINALAMOUNTLOSTORGAINED, _tableDef);
       public static readonly IntegerColumn FINALAMOUNTPAIDSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FINALAMOUNTPAIDSTATUS, _tableDef);
       public static readonly DateTimeColumn DATEFINALAMOUNTPAID = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEFINALAMOUNTPAID, _tableDef);
       public static readonly DateTimeColumn INTERESTSTARTDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.INTERESTSTARTDATE, _tableDef);
       public static readonly DateTimeColumn INTERESTENDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.INTERESTENDDATE, _tableDef);
       public static readonly CurrencyColumn INTERESTAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.INTERESTAMOUNT, _tableDef);
       public static readonly IntegerColumn INTERESTAMTPAIDSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INTERESTAMTPAIDSTATUS, _tableDef);
       public static readonly DateTimeColumn INTERESTAMTPAIDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.INTERESTAMTPAIDDATE, _tableDef);
       /// <summary>
       /// This is the only VarcharColumn. Every other string field uses a CharColumn, matching the
       /// VARCHAR and CHAR types set in initTableDef.
       /// </summary>
       public static readonly VarcharColumn INTERESTSETTLEMENTEXPL = DatabaseColumn.Create<VarcharColumn>(ColumnNames.INTERESTSETTLEMENTEXPL, _tableDef);
       public static readonly IntegerColumn LASTLEVELOFAPPEAL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LASTLEVELOFAPPEAL, _tableDef);
       public static readonly IntegerColumn DRGCHANGED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DRGCHANGED, _tableDef);
       public static readonly IntegerColumn PICDCHANGED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PICDCHANGED, _tableDef);
       /// <summary>
       /// The CharColumn handles cover both the CHAR(4) DRG columns and the CHAR(10) code columns.
       /// The lengths 4 and 10 are given only in initTableDef.
       /// </summary>
       public static readonly CharColumn OLDDRG = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDDRG, _tableDef);
       public static readonly CharColumn NEWDRG = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWDRG, _tableDef);
       public static readonly CharColumn OLDPICD10 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDPICD10, _tableDef);
       public static readonly CharColumn NEWPICD10 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWPICD10, _tableDef);
       /// <summary>
       /// The newicd handles follow the declaration order of their fields, so a handle, its field
       /// and its definition can be matched by position in each list.
       /// </summary>
       public static readonly CharColumn NEWICD2 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWICD2, _tableDef);
       public static readonly CharColumn NEWICD3 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWICD3, _tableDef);
       public static readonly CharColumn NEWICD4 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWICD4, _tableDef);
       public static readonly CharColumn NEWICD5 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWICD5, _tableDef);
       public static readonly CharColumn NEWICD6 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWICD6, _tableDef);
       public static readonly CharColumn NEWICD7 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWICD7, _tableDef);
       public static readonly CharColumn NEWICD8 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWICD8, _tableDef);
       public static readonly CharColumn NEWICD9 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWICD9, _tableDef);
       public static readonly CharColumn OLDPPCICD = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDPPCICD, _tableDef);
       public static readonly CharColumn OLDPCICD2 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDPCICD2, _tableDef);
       public static readonly CharColumn OLDPCICD3 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDPCICD3, _tableDef);
       public static readonly CharColumn OLDPCICD4 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDPCICD4, _tableDef);
       public static readonly CharColumn OLDPCICD5 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDPCICD5, _tableDef);
       public static readonly CharColumn OLDPCICD6 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDPCICD6, _tableDef);
       /// <summary>
       /// FLAGS is an IntegerColumn like the other ten long fields. No column type for separate
       /// bits is used.
       /// </summary>
       public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
       public static readonly CurrencyColumn DMNDLTRESTCHRG = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.DMNDLTRESTCHRG, _tableDef);
       public static readonly CurrencyColumn DMNDLTRACTCHRG = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.DMNDLTRACTCHRG, _tableDef);
       public static readonly DateTimeColumn DMNDLTRDTSENT = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DMNDLTRDTSENT, _tableDef);
       public static readonly DateTimeColumn DMNDLTRDTRECD = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DMNDLTRDTRECD, _tableDef);
       public static readonly CurrencyColumn RWRDLTRESTCHRG = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.RWRDLTRESTCHRG, _tableDef);
       public static readonly CurrencyColumn RWRDLTRACTCHRG = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.RWRDLTRACTCHRG, _tableDef);
       public static readonly DateTimeColumn RWRDLTRDTSENT = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.RWRDLTRDTSENT, _tableDef);
       public static readonly DateTimeColumn RWRDLTRDTRECD = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.RWRDLTRDTRECD, _tableDef);
       /// <summary>
       /// The oldicd handles come after the letter handles, in the same place as in the field list
       /// and in initTableDef.
       /// </summary>
       public static readonly CharColumn OLDICD2 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDICD2, _tableDef);
       public static readonly CharColumn OLDICD3 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDICD3, _tableDef);
       public static readonly CharColumn OLDICD4 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDICD4, _tableDef);
       public static readonly CharColumn OLDICD5 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDICD5, _tableDef);
       public static readonly CharColumn OLDICD6 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDICD6, _tableDef);
       public static readonly CharColumn OLDICD7 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDICD7, _tableDef);
       public static readonly CharColumn OLDICD8 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDICD8, _tableDef);
       public static readonly CharColumn OLDICD9 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDICD9, _tableDef);
       public static readonly CharColumn NEWICD10 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWICD10, _tableDef);
       public static readonly CharColumn OLDICD10 = DatabaseColumn.Create<CharColumn>(ColumnNames.OLDICD10, _tableDef);
       public static readonly CharColumn NEWPPCICD = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWPPCICD, _tableDef);
       public static readonly CharColumn NEWPCICD2 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWPCICD2, _tableDef);
       public static readonly CharColumn NEWPCICD3 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWPCICD3, _tableDef);
       public static readonly CharColumn NEWPCICD4 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWPCICD4, _tableDef);
       public static readonly CharColumn NEWPCICD5 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWPCICD5, _tableDef);
       public static readonly CharColumn NEWPCICD6 = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWPCICD6, _tableDef);
       /// <summary>
       /// SEQNUM is the last handle and also the last entry in All.
       /// </summary>
       public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
	   
       /// <summary>
       /// All lists every column once, in table order. It must be extended whenever a column is
       /// added above.
       /// </summary>
       public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {RARESULTSNUM, RACCLAIMNUM, RAFINALREASONNUM, RALOSTDETCODENUM, TOTALORGCHARGESDISPUTED, AMOUNTRETURNED, DATERETURNED, FINALAMOUNTLOSTORGAINED, FINALAMOUNTPAIDSTATUS, DATEFINALAMOUNTPAID, INTERESTSTARTDATE, INTERESTENDDATE, INTERESTAMOUNT, INTERESTAMTPAIDSTATUS, INTERESTAMTPAIDDATE, INTERESTSETTLEMENTEXPL, LASTLEVELOFAPPEAL, DRGCHANGED, PICDCHANGED, OLDDRG, NEWDRG, OLDPICD10, NEWPICD10, NEWICD2, NEWICD3, NEWICD4, NEWICD5, NEWICD6, NEWICD7, NEWICD8, NEWICD9, OLDPPCICD, OLDPCICD2, OLDPCICD3, OLDPCICD4, OLDPCICD5, OLDPCICD6, FLAGS, DMNDLTRESTCHRG, DMNDLTRACTCHRG, DMNDLTRDTSENT, DMNDLTRDTRECD, RWRDLTRESTCHRG, RWRDLTRACTCHRG, RWRDLTRDTSENT, RWRDLTRDTRECD, OLDICD2, OLDICD3, OLDICD4, OLDICD5, OLDICD6, OLDICD7, OLDICD8, OLDICD9, NEWICD10, OLDICD10, NEWPPCICD, NEWPCICD2, NEWPCICD3, NEWPCICD4, NEWPCICD5, NEWPCICD6, SEQNUM});
	   
	   
     }
     /// <summary>
     /// These strings are the database column names. They are used both by the property setters and
     /// by the definitions, so changing one renames the column everywhere in this class.
     /// </summary>
     public static class ColumnNames
     {
       /// <summary>
       /// Each constant is the lowercase form of its property name, so ColumnNames.X, Columns.X and
       /// the property x all refer to one column. As const strings, their values are compiled into
       /// other assemblies that use them, and those assemblies need rebuilding if a name changes.
       /// </summary>
       public const string RARESULTSNUM = "raresultsnum";
       public const string RACCLAIMNUM = "racclaimnum";
       public const string RAFINALREASONNUM = "rafinalreasonnum";
       public const string RALOSTDETCODENUM = "ralostdetcodenum";
       /// <summary>
       /// Being const, these names need no static initialization. They are usable by the setters
       /// and by initTableDef no matter in what order _tableDef and Columns are initialized.
       /// </summary>
       public const string TOTALORGCHARGESDISPUTED = "totalorgchargesdisputed";
       public const string AMOUNTRETURNED = "amountreturned";
       public const string DATERETURNED = "datereturned";
       /// <summary>
       /// finalamountlostorgained keeps the full property name as its column name. No column name
       /// here is shortened from its property.
       /// </summary>
       public const string FINALAMOUNTLOSTORGAINED = "finalamountlostorgained";
       public const string FINALAMOUNTPAIDSTATUS = "finalamountpaidstatus";
       public const string DATEFINALAMOUNTPAID = "datefinalamountpaid";
       public const string INTERESTSTARTDATE = "intereststartdate";
       public const string INTERESTENDDATE = "interestenddate";
       public const string INTERESTAMOUNT = "interestamount";
       public const string INTERESTAMTPAIDSTATUS = "interestamtpaidstatus";
       public const string INTERESTAMTPAIDDATE = "interestamtpaiddate";
       public const string INTERESTSETTLEMENTEXPL = "interestsettlementexpl";
       public const string LASTLEVELOFAPPEAL = "lastlevelofappeal";
       public const string DRGCHANGED = "drgchanged";
       public const string PICDCHANGED = "picdchanged";
       public const string OLDDRG = "olddrg";
       public const string NEWDRG = "newdrg";
       public const string OLDPICD10 = "oldpicd10";
       public const string NEWPICD10 = "newpicd10";
       public const string NEWICD2 = "newicd2";
       public const string NEWICD3 = "newicd3";
       public const string NEWICD4 = "newicd4";
       public const string NEWICD5 = "newicd5";
       public const string NEWICD6 = "newicd6";
       public const string NEWICD7 = "newicd7";
       public const string NEWICD8 = "newicd8";
       public const string NEWICD9 = "newicd9";
       public const string OLDPPCICD = "oldppcicd";
       public const string OLDPCICD2 = "oldpcicd2";
       public const string OLDPCICD3 = "oldpcicd3";
       public const string OLDPCICD4 = "oldpcicd4";
       public const string OLDPCICD5 = "oldpcicd5";
       public const string OLDPCICD6 = "oldpcicd6";
       public const string FLAGS = "flags";
       public const string DMNDLTRESTCHRG = "dmndltrestchrg";
       public const string DMNDLTRACTCHRG = "dmndltractchrg";
       public const string DMNDLTRDTSENT = "dmndltrdtsent";
       public const string DMNDLTRDTRECD = "dmndltrdtrecd";
       public const string RWRDLTRESTCHRG = "rwrdltrestchrg";
       public const string RWRDLTRACTCHRG = "rwrdltractchrg";
       public const string RWRDLTRDTSENT = "rwrdltrdtsent";
       public const string RWRDLTRDTRECD = "rwrdltrdtrecd";
       public const string OLDICD2 = "oldicd2";
       public const string OLDICD3 = "oldicd3";
       public const string OLDICD4 = "oldicd4";
       public const string OLDICD5 = "oldicd5";
       public const string OLDICD6 = "oldicd6";
       public const string OLDICD7 = "oldicd7";
       public const string OLDICD8 = "oldicd8";
       public const string OLDICD9 = "oldicd9";
       public const string NEWICD10 = "newicd10";
       public const string OLDICD10 = "oldicd10";
       public const string NEWPPCICD = "newppcicd";
       public const string NEWPCICD2 = "newpcicd2";
       public const string NEWPCICD3 = "newpcicd3";
       public const string NEWPCICD4 = "newpcicd4";
       public const string NEWPCICD5 = "newpcicd5";
       public const string NEWPCICD6 = "newpcicd6";
       /// <summary>
       /// seqnum is the last name, matching its place in every other list.
       /// </summary>
       public const string SEQNUM = "seqnum";
	   
     }
     /// <summary>
     /// Every instance returns the same static definition; no per-instance schema exists.
     /// </summary>
     protected internal override TableDefinition GetTableDefinition() 
     {
 	   // The static _tableDef is the one built by the type's static initializer. If initTableDef
 	   // had thrown, the type would have failed to initialize and this method could not run.
 	   return _tableDef;
     }
     /// <summary>
     /// The table name is simply the class name, so renaming this class renames the table it maps
     /// to.
     /// </summary>
     public static string TableName
     {
       get 
       {
         // The null check makes the name lazy. It works even though initTableDef calls this getter
         // during static initialization, before any other code has set _tableName.
         if (_tableName == null) 
         {
 		   // typeof(raresults).Name gives the simple type name without the namespace, so the table
 		   // is named raresults, not FenteLor.raresults.
 		   _tableName = typeof (raresults).Name;
         }
         return _tableName;
       }
     }
     /// <summary>
     /// The map action binds each backing field by ref to its column. The mapper reads and writes
     /// the fields directly, bypassing the property setters and setFieldIfDifferent.
     /// </summary>
     protected override void InitializeColumns(DatabaseColumnBuilder builder)
     {
         // The anonymous method reads and writes this instance's fields by ref, so the delegate
         // captures this object. Each instance registers its own delegate, and the mapper acting
         // through it changes only that instance.
         builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
         {
             // One MapColumn call per column, in the same order as Columns.All. A column left out
             // here is not filled or saved through this mapper even though it exists in the table
             // definition.
             objectMapper.MapColumn(ref _raresultsnum, Columns.RARESULTSNUM);
             // Each MapColumn call pairs a field with the handle of the same name. The field's C#
             // type has to agree with the handle's column type, here a long with an IntegerColumn.
             objectMapper.MapColumn(ref _racclaimnum, Columns.RACCLAIMNUM);
             objectMapper.MapColumn(ref _rafinalreasonnum, Columns.RAFINALREASONNUM);
             objectMapper.MapColumn(ref _ralostdetcodenum, Columns.RALOSTDETCODENUM);
             objectMapper.MapColumn(ref _totalorgchargesdisputed, Columns.TOTALORGCHARGESDISPUTED);
             objectMapper.MapColumn(ref _amountreturned, Columns.AMOUNTRETURNED);
             // Until the mapper writes this field, it keeps the Default date from its initializer.
             objectMapper.MapColumn(ref _datereturned, Columns.DATERETURNED);
             objectMapper.MapColumn(ref _finalamountlostorgained, Columns.FINALAMOUNTLOSTORGAINED);
             objectMapper.MapColumn(ref _finalamountpaidstatus, Columns.FINALAMOUNTPAIDSTATUS);
             objectMapper.MapColumn(ref _datefinalamountpaid, Columns.DATEFINALAMOUNTPAID);
             objectMapper.MapColumn(ref _intereststartdate, Columns.INTERESTSTARTDATE);
             objectMapper.MapColumn(ref _interestenddate, Columns.INTERESTENDDATE);
             objectMapper.MapColumn(ref _interestamount, Columns.INTERESTAMOUNT);
             objectMapper.MapColumn(ref _interestamtpaidstatus, Columns.INTERESTAMTPAIDSTATUS);
             objectMapper.MapColumn(ref _interestamtpaiddate, Columns.INTERESTAMTPAIDDATE);
             // The VARCHAR field is mapped the same way as the CHAR fields. Only the handle type
             // differs.
             objectMapper.MapColumn(ref _interestsettlementexpl, Columns.INTERESTSETTLEMENTEXPL);
             objectMapper.MapColumn(ref _lastlevelofappeal, Columns.LASTLEVELOFAPPEAL);
             objectMapper.MapColumn(ref _drgchanged, Columns.DRGCHANGED);
             objectMapper.MapColumn(ref _picdchanged, Columns.PICDCHANGED);
             // The CHAR(4) DRG fields are mapped like the CHAR(10) ones. The length set in the
             // definition is not repeated here.
             objectMapper.MapColumn(ref _olddrg, Columns.OLDDRG);
             objectMapper.MapColumn(ref _newdrg, Columns.NEWDRG);
             objectMapper.MapColumn(ref _oldpicd10, Columns.OLDPICD10);
             objectMapper.MapColumn(ref _newpicd10, Columns.NEWPICD10);
             objectMapper.MapColumn(ref _newicd2, Columns.NEWICD2);
             objectMapper.MapColumn(ref _newicd3, Columns.NEWICD3);
             objectMapper.MapColumn(ref _newicd4, Columns.NEWICD4);
             objectMapper.MapColumn(ref _newicd5, Columns.NEWICD5);
             objectMapper.MapColumn(ref _newicd6, Columns.NEWICD6);
             objectMapper.MapColumn(ref _newicd7, Columns.NEWICD7);
             objectMapper.MapColumn(ref _newicd8, Columns.NEWICD8);
             objectMapper.MapColumn(ref _newicd9, Columns.NEWICD9);
             objectMapper.MapColumn(ref _oldppcicd, Columns.OLDPPCICD);
             objectMapper.MapColumn(ref _oldpcicd2, Columns.OLDPCICD2);
             objectMapper.MapColumn(ref _oldpcicd3, Columns.OLDPCICD3);
             objectMapper.MapColumn(ref _oldpcicd4, Columns.OLDPCICD4);
             objectMapper.MapColumn(ref _oldpcicd5, Columns.OLDPCICD5);
             objectMapper.MapColumn(ref _oldpcicd6, Columns.OLDPCICD6);
             // flags is mapped as a plain long, so any bits it holds travel as one integer.
             objectMapper.MapColumn(ref _flags, Columns.FLAGS);
             objectMapper.MapColumn(ref _dmndltrestchrg, Columns.DMNDLTRESTCHRG);
             objectMapper.MapColumn(ref _dmndltractchrg, Columns.DMNDLTRACTCHRG);
             objectMapper.MapColumn(ref _dmndltrdtsent, Columns.DMNDLTRDTSENT);
             objectMapper.MapColumn(ref _dmndltrdtrecd, Columns.DMNDLTRDTRECD);
             // The rwrdltr fields map in the same order as the dmndltr fields above them: two
             // amounts, then the sent and received dates.
             objectMapper.MapColumn(ref _rwrdltrestchrg, Columns.RWRDLTRESTCHRG);
             objectMapper.MapColumn(ref _rwrdltractchrg, Columns.RWRDLTRACTCHRG);
             objectMapper.MapColumn(ref _rwrdltrdtsent, Columns.RWRDLTRDTSENT);
             objectMapper.MapColumn(ref _rwrdltrdtrecd, Columns.RWRDLTRDTRECD);
             objectMapper.MapColumn(ref _oldicd2, Columns.OLDICD2);
             objectMapper.MapColumn(ref _oldicd3, Columns.OLDICD3);
             objectMapper.MapColumn(ref _oldicd4, Columns.OLDICD4);
             objectMapper.MapColumn(ref _oldicd5, Columns.OLDICD5);
             objectMapper.MapColumn(ref _oldicd6, Columns.OLDICD6);
             objectMapper.MapColumn(ref _oldicd7, Columns.OLDICD7);
             objectMapper.MapColumn(ref _oldicd8, Columns.OLDICD8);
             objectMapper.MapColumn(ref _oldicd9, Columns.OLDICD9);
             objectMapper.MapColumn(ref _newicd10, Columns.NEWICD10);
             objectMapper.MapColumn(ref _oldicd10, Columns.OLDICD10);
             objectMapper.MapColumn(ref _newppcicd, Columns.NEWPPCICD);
             objectMapper.MapColumn(ref _newpcicd2, Columns.NEWPCICD2);
             objectMapper.MapColumn(ref _newpcicd3, Columns.NEWPCICD3);
             objectMapper.MapColumn(ref _newpcicd4, Columns.NEWPCICD4);
             objectMapper.MapColumn(ref _newpcicd5, Columns.NEWPCICD5);
             objectMapper.MapColumn(ref _newpcicd6, Columns.NEWPCICD6);
             // seqnum is the last mapping, which keeps the map action in the same order as
             // Columns.All.
             objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
         });
     }

     /// <summary>
     /// Assigns a primary key only while raresultsnum is still 0, so a record that already has a
     /// key keeps it when this is called again. A caller that sets its own nonzero key before
     /// saving skips the generator entirely, and 0 therefore cannot be kept as a real key value.
     /// </summary>
     public override void SetMaxnumKey(string dataSourceName)
     {
          // The check reads the property, which returns the backing field, so a negative or other
          // nonzero key set by a caller is kept. For example, a new record with raresultsnum 0
          // gets the generated value, say 1001, through the setter and so through
          // setFieldIfDifferent. A second call sees 1001 and does nothing.
          if (raresultsnum == 0) {
            // The key comes from the legacy key generator for the given data source under the
            // RAResultsNum key kind. That data source is the one the record will be written to.
            raresultsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RAResultsNum);
         }
     }
     /// <summary>
     /// Returns false, so this table does not ask for non-standard key generation. Together with
     /// IsIdentity = false on raresultsnum below, the key is set by SetMaxnumKey rather than by the
     /// database.
     /// </summary>
     public override bool UseNonStandardKeyGeneration {
         // The getter returns a constant, so the result does not depend on the record's state or
         // on the data source.
         get { return false; }
     }

     /// <summary>
     /// Builds the schema for this record: one ColumnDefinition per field, two indexes, and the
     /// table itself. It runs once, from the static initializer of _tableDef, and every instance
     /// shares the result through GetTableDefinition.
     /// </summary>
     internal static TableDefinition initTableDef()
     {
        // Each ColumnDefinition names its backing field through Property, as a plain string.
        // Renaming a private field without updating that string breaks the link between the column
        // and the field, and the compiler will not catch it.
        ColumnDefinition dranerel_raresultsnum = new ColumnDefinition(ColumnNames.RARESULTSNUM, DataType.INTEGER);
        // The Property string names the private backing field, with its leading underscore, not
        // the public property. Every column below follows the same pattern.
        dranerel_raresultsnum.Property = "_raresultsnum";
        // raresultsnum is the only primary column. It is not an identity column, so the database
        // does not fill it; SetMaxnumKey must set it before an insert.
        dranerel_raresultsnum.IsPrimary = true;
        // raresults1 is unique over this column, so two rows saved with the same key, 0 included,
        // cannot both exist.
        dranerel_raresultsnum.IsIdentity = false;
        // raresultsnum is the only column with a nonzero MaxNumKey. Every other column sets it to
        // 0.
        dranerel_raresultsnum.MaxNumKey = 452;
        // racclaimnum is the only non-key column that appears in an index definition. raresults2
        // uses it.
        ColumnDefinition dranerel_racclaimnum = new ColumnDefinition(ColumnNames.RACCLAIMNUM, DataType.INTEGER);
        dranerel_racclaimnum.Property = "_racclaimnum";
        dranerel_racclaimnum.IsPrimary = false;
        dranerel_racclaimnum.IsIdentity = false;
        dranerel_racclaimnum.MaxNumKey = 0;
        // Each non-key column gets the same settings after construction: its Property string,
        // IsPrimary false, IsIdentity false and MaxNumKey 0.
        ColumnDefinition dranerel_rafinalreasonnum = new ColumnDefinition(ColumnNames.RAFINALREASONNUM, DataType.INTEGER);
        dranerel_rafinalreasonnum.Property = "_rafinalreasonnum";
        dranerel_rafinalreasonnum.IsPrimary = false;
        dranerel_rafinalreasonnum.IsIdentity = false;
        dranerel_rafinalreasonnum.MaxNumKey = 0;
        ColumnDefinition dranerel_ralostdetcodenum = new ColumnDefinition(ColumnNames.RALOSTDETCODENUM, DataType.INTEGER);
        dranerel_ralostdetcodenum.Property = "_ralostdetcodenum";
        dranerel_ralostdetcodenum.IsPrimary = false;
        dranerel_ralostdetcodenum.IsIdentity = false;
        dranerel_ralostdetcodenum.MaxNumKey = 0;
        // CURRENCY is used for all eight decimal fields. No length argument is passed for them,
        // unlike the CHAR and VARCHAR columns.
        ColumnDefinition dranerel_totalorgchargesdisputed = new ColumnDefinition(ColumnNames.TOTALORGCHARGESDISPUTED, DataType.CURRENCY);
        dranerel_totalorgchargesdisputed.Property = "_totalorgchargesdisputed";
        dranerel_totalorgchargesdisputed.IsPrimary = false;
        dranerel_totalorgchargesdisputed.IsIdentity = false;
        dranerel_totalorgchargesdisputed.MaxNumKey = 0;
        ColumnDefinition dranerel_amountreturned = new ColumnDefinition(ColumnNames.AMOUNTRETURNED, DataType.CURRENCY);
        dranerel_amountreturned.Property = "_amountreturned";
        dranerel_amountreturned.IsPrimary = false;
        dranerel_amountreturned.IsIdentity = false;
        dranerel_amountreturned.MaxNumKey = 0;
        // DATETIME definitions also take no length. The ColumnDefinition declares no default
        // value, so the Default date exists only in the C# field initializers.
        ColumnDefinition dranerel_datereturned = new ColumnDefinition(ColumnNames.DATERETURNED, DataType.DATETIME);
        dranerel_datereturned.Property = "_datereturned";
        dranerel_datereturned.IsPrimary = false;
        dranerel_datereturned.IsIdentity = false;
        dranerel_datereturned.MaxNumKey = 0;
        ColumnDefinition dranerel_finalamountlostorgained = new ColumnDefinition(ColumnNames.FINALAMOUNTLOSTORGAINED, DataType.CURRENCY);
        dranerel_finalamountlostorgained.Property = "_finalamountlostorgained";
        dranerel_finalamountlostorgained.IsPrimary = false;
        dranerel_finalamountlostorgained.IsIdentity = false;
        dranerel_finalamountlostorgained.MaxNumKey = 0;
        // INTEGER definitions are used for all eleven long fields, whether they hold keys, status
        // numbers or flags.
        ColumnDefinition dranerel_finalamountpaidstatus = new ColumnDefinition(ColumnNames.FINALAMOUNTPAIDSTATUS, DataType.INTEGER);
        dranerel_finalamountpaidstatus.Property = "_finalamountpaidstatus";
        dranerel_finalamountpaidstatus.IsPrimary = false;
        dranerel_finalamountpaidstatus.IsIdentity = false;
        dranerel_finalamountpaidstatus.MaxNumKey = 0;
        ColumnDefinition dranerel_datefinalamountpaid = new ColumnDefinition(ColumnNames.DATEFINALAMOUNTPAID, DataType.DATETIME);
        dranerel_datefinalamountpaid.Property = "_datefinalamountpaid";
        dranerel_datefinalamountpaid.IsPrimary = false;
        dranerel_datefinalamountpaid.IsIdentity = false;
        dranerel_datefinalamountpaid.MaxNumKey = 0;
        ColumnDefinition dranerel_intereststartdate = new ColumnDefinition(ColumnNames.INTERESTSTARTDATE, DataType.DATETIME);
        dranerel_intereststartdate.Property = "_intereststartdate";
        dranerel_intereststartdate.IsPrimary = false;
        dranerel_intereststartdate.IsIdentity = false;
        dranerel_intereststartdate.MaxNumKey = 0;
        ColumnDefinition dranerel_interestenddate = new ColumnDefinition(ColumnNames.INTERESTENDDATE, DataType.DATETIME);
        dranerel_interestenddate.Property = "_interestenddate";
        dranerel_interestenddate.IsPrimary = false;
        dranerel_interestenddate.IsIdentity = false;
        dranerel_interestenddate.MaxNumKey = 0;
        // interestamount is defined as CURRENCY between the interest dates and the interest paid
        // status, the same place its field holds.
        ColumnDefinition dranerel_interestamount = new ColumnDefinition(ColumnNames.INTERESTAMOUNT, DataType.CURRENCY);
        dranerel_interestamount.Property = "_interestamount";
        dranerel_interestamount.IsPrimary = false;
        dranerel_interestamount.IsIdentity = false;
        dranerel_interestamount.MaxNumKey = 0;
        ColumnDefinition dranerel_interestamtpaidstatus = new ColumnDefinition(ColumnNames.INTERESTAMTPAIDSTATUS, DataType.INTEGER);
        dranerel_interestamtpaidstatus.Property = "_interestamtpaidstatus";
        dranerel_interestamtpaidstatus.IsPrimary = false;
        dranerel_interestamtpaidstatus.IsIdentity = false;
        dranerel_interestamtpaidstatus.MaxNumKey = 0;
        ColumnDefinition dranerel_interestamtpaiddate = new ColumnDefinition(ColumnNames.INTERESTAMTPAIDDATE, DataType.DATETIME);
        dranerel_interestamtpaiddate.Property = "_interestamtpaiddate";
        dranerel_interestamtpaiddate.IsPrimary = false;
        dranerel_interestamtpaiddate.IsIdentity = false;
        dranerel_interestamtpaiddate.MaxNumKey = 0;
        // interestsettlementexpl is the only VARCHAR column, with a declared length of 64000. All
        // other text columns are fixed-length CHAR.
        ColumnDefinition dranerel_interestsettlementexpl = new ColumnDefinition(ColumnNames.INTERESTSETTLEMENTEXPL, DataType.VARCHAR, 64000);
        dranerel_interestsettlementexpl.Property = "_interestsettlementexpl";
        dranerel_interestsettlementexpl.IsPrimary = false;
        dranerel_interestsettlementexpl.IsIdentity = false;
        dranerel_interestsettlementexpl.MaxNumKey = 0;
        ColumnDefinition dranerel_lastlevelofappeal = new ColumnDefinition(ColumnNames.LASTLEVELOFAPPEAL, DataType.INTEGER);
        dranerel_lastlevelofappeal.Property = "_lastlevelofappeal";
        dranerel_lastlevelofappeal.IsPrimary = false;
        dranerel_lastlevelofappeal.IsIdentity = false;
        dranerel_lastlevelofappeal.MaxNumKey = 0;
        // drgchanged and picdchanged are INTEGER columns, not CHAR, so they take no length.
        ColumnDefinition dranerel_drgchanged = new ColumnDefinition(ColumnNames.DRGCHANGED, DataType.INTEGER);
        dranerel_drgchanged.Property = "_drgchanged";
        dranerel_drgchanged.IsPrimary = false;
        dranerel_drgchanged.IsIdentity = false;
        dranerel_drgchanged.MaxNumKey = 0;
        ColumnDefinition dranerel_picdchanged = new ColumnDefinition(ColumnNames.PICDCHANGED, DataType.INTEGER);
        dranerel_picdchanged.Property = "_picdchanged";
        dranerel_picdchanged.IsPrimary = false;
        dranerel_picdchanged.IsIdentity = false;
        dranerel_picdchanged.MaxNumKey = 0;
        // The old and new DRG columns are CHAR of length 4. Every ICD-style code column below is
        // CHAR of length 10, so a DRG value has less room than the other code fields.
        ColumnDefinition dranerel_olddrg = new ColumnDefinition(ColumnNames.OLDDRG, DataType.CHAR, 4);
        dranerel_olddrg.Property = "_olddrg";
        dranerel_olddrg.IsPrimary = false;
        dranerel_olddrg.IsIdentity = false;
        dranerel_olddrg.MaxNumKey = 0;
        ColumnDefinition dranerel_newdrg = new ColumnDefinition(ColumnNames.NEWDRG, DataType.CHAR, 4);
        dranerel_newdrg.Property = "_newdrg";
        dranerel_newdrg.IsPrimary = false;
        dranerel_newdrg.IsIdentity = false;
        dranerel_newdrg.MaxNumKey = 0;
        // The code columns come in old/new pairs (ICD 2–10, PCICD 2–6, plus the primary PICD10 and
        // PPCICD). Several pairs are not listed next to each other; for example, newicd2–9 appear
        // well before oldicd2–9. Keep the same order used by the other column lists when adding to
        // them.
        ColumnDefinition dranerel_oldpicd10 = new ColumnDefinition(ColumnNames.OLDPICD10, DataType.CHAR, 10);
        dranerel_oldpicd10.Property = "_oldpicd10";
        dranerel_oldpicd10.IsPrimary = false;
        dranerel_oldpicd10.IsIdentity = false;
        dranerel_oldpicd10.MaxNumKey = 0;
        ColumnDefinition dranerel_newpicd10 = new ColumnDefinition(ColumnNames.NEWPICD10, DataType.CHAR, 10);
        dranerel_newpicd10.Property = "_newpicd10";
        dranerel_newpicd10.IsPrimary = false;
        dranerel_newpicd10.IsIdentity = false;
        dranerel_newpicd10.MaxNumKey = 0;
        // newicd2 to newicd9 each get their own CHAR(10) definition, in numeric order. A new slot
        // in this sequence needs a definition here as well as its field, property, name, handle
        // and mapping.
        ColumnDefinition dranerel_newicd2 = new ColumnDefinition(ColumnNames.NEWICD2, DataType.CHAR, 10);
        dranerel_newicd2.Property = "_newicd2";
        dranerel_newicd2.IsPrimary = false;
        dranerel_newicd2.IsIdentity = false;
        dranerel_newicd2.MaxNumKey = 0;
        ColumnDefinition dranerel_newicd3 = new ColumnDefinition(ColumnNames.NEWICD3, DataType.CHAR, 10);
        dranerel_newicd3.Property = "_newicd3";
        dranerel_newicd3.IsPrimary = false;
        dranerel_newicd3.IsIdentity = false;
        dranerel_newicd3.MaxNumKey = 0;
        ColumnDefinition dranerel_newicd4 = new ColumnDefinition(ColumnNames.NEWICD4, DataType.CHAR, 10);
        dranerel_newicd4.Property = "_newicd4";
        dranerel_newicd4.IsPrimary = false;
        dranerel_newicd4.IsIdentity = false;
        dranerel_newicd4.MaxNumKey = 0;
        ColumnDefinition dranerel_newicd5 = new ColumnDefinition(ColumnNames.NEWICD5, DataType.CHAR, 10);
        dranerel_newicd5.Property = "_newicd5";
        dranerel_newicd5.IsPrimary = false;
        dranerel_newicd5.IsIdentity = false;
        dranerel_newicd5.MaxNumKey = 0;
        ColumnDefinition dranerel_newicd6 = new ColumnDefinition(ColumnNames.NEWICD6, DataType.CHAR, 10);
        dranerel_newicd6.Property = "_newicd6";
        dranerel_newicd6.IsPrimary = false;
        dranerel_newicd6.IsIdentity = false;
        dranerel_newicd6.MaxNumKey = 0;
        ColumnDefinition dranerel_newicd7 = new ColumnDefinition(ColumnNames.NEWICD7, DataType.CHAR, 10);
        dranerel_newicd7.Property = "_newicd7";
        dranerel_newicd7.IsPrimary = false;
        dranerel_newicd7.IsIdentity = false;
        dranerel_newicd7.MaxNumKey = 0;
        ColumnDefinition dranerel_newicd8 = new ColumnDefinition(ColumnNames.NEWICD8, DataType.CHAR, 10);
        dranerel_newicd8.Property = "_newicd8";
        dranerel_newicd8.IsPrimary = false;
        dranerel_newicd8.IsIdentity = false;
        dranerel_newicd8.MaxNumKey = 0;
        ColumnDefinition dranerel_newicd9 = new ColumnDefinition(ColumnNames.NEWICD9, DataType.CHAR, 10);
        dranerel_newicd9.Property = "_newicd9";
        dranerel_newicd9.IsPrimary = false;
        dranerel_newicd9.IsIdentity = false;
        dranerel_newicd9.MaxNumKey = 0;
        // oldppcicd starts the six-column old group, and its definitions follow the same CHAR(10)
        // pattern.
        ColumnDefinition dranerel_oldppcicd = new ColumnDefinition(ColumnNames.OLDPPCICD, DataType.CHAR, 10);
        dranerel_oldppcicd.Property = "_oldppcicd";
        dranerel_oldppcicd.IsPrimary = false;
        dranerel_oldppcicd.IsIdentity = false;
        dranerel_oldppcicd.MaxNumKey = 0;
        ColumnDefinition dranerel_oldpcicd2 = new ColumnDefinition(ColumnNames.OLDPCICD2, DataType.CHAR, 10);
        dranerel_oldpcicd2.Property = "_oldpcicd2";
        dranerel_oldpcicd2.IsPrimary = false;
        dranerel_oldpcicd2.IsIdentity = false;
        dranerel_oldpcicd2.MaxNumKey = 0;
        ColumnDefinition dranerel_oldpcicd3 = new ColumnDefinition(ColumnNames.OLDPCICD3, DataType.CHAR, 10);
        dranerel_oldpcicd3.Property = "_oldpcicd3";
        dranerel_oldpcicd3.IsPrimary = false;
        dranerel_oldpcicd3.IsIdentity = false;
        dranerel_oldpcicd3.MaxNumKey = 0;
        ColumnDefinition dranerel_oldpcicd4 = new ColumnDefinition(ColumnNames.OLDPCICD4, DataType.CHAR, 10);
        dranerel_oldpcicd4.Property = "_oldpcicd4";
        dranerel_oldpcicd4.IsPrimary = false;
        dranerel_oldpcicd4.IsIdentity = false;
        dranerel_oldpcicd4.MaxNumKey = 0;
        ColumnDefinition dranerel_oldpcicd5 = new ColumnDefinition(ColumnNames.OLDPCICD5, DataType.CHAR, 10);
        dranerel_oldpcicd5.Property = "_oldpcicd5";
        dranerel_oldpcicd5.IsPrimary = false;
        dranerel_oldpcicd5.IsIdentity = false;
        dranerel_oldpcicd5.MaxNumKey = 0;
        ColumnDefinition dranerel_oldpcicd6 = new ColumnDefinition(ColumnNames.OLDPCICD6, DataType.CHAR, 10);
        dranerel_oldpcicd6.Property = "_oldpcicd6";
        dranerel_oldpcicd6.IsPrimary = false;
        dranerel_oldpcicd6.IsIdentity = false;
        dranerel_oldpcicd6.MaxNumKey = 0;
        // flags is defined between the code groups and the letter amounts, matching its place in
        // the field declarations.
        ColumnDefinition dranerel_flags = new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER);
        dranerel_flags.Property = "_flags";
        dranerel_flags.IsPrimary = false;
        dranerel_flags.IsIdentity = false;
        dranerel_flags.MaxNumKey = 0;
        // The four dmndltr definitions are two CURRENCY columns followed by two DATETIME columns.
        // The rwrdltr definitions below use the same types in the same order.
        ColumnDefinition dranerel_dmndltrestchrg = new ColumnDefinition(ColumnNames.DMNDLTRESTCHRG, DataType.CURRENCY);
        dranerel_dmndltrestchrg.Property = "_dmndltrestchrg";
        dranerel_dmndltrestchrg.IsPrimary = false;
        dranerel_dmndltrestchrg.IsIdentity = false;
        dranerel_dmndltrestchrg.MaxNumKey = 0;
        ColumnDefinition dranerel_dmndltractchrg = new ColumnDefinition(ColumnNames.DMNDLTRACTCHRG, DataType.CURRENCY);
        dranerel_dmndltractchrg.Property = "_dmndltractchrg";
        dranerel_dmndltractchrg.IsPrimary = false;
        dranerel_dmndltractchrg.IsIdentity = false;
        dranerel_dmndltractchrg.MaxNumKey = 0;
        ColumnDefinition dranerel_dmndltrdtsent = new ColumnDefinition(ColumnNames.DMNDLTRDTSENT, DataType.DATETIME);
        dranerel_dmndltrdtsent.Property = "_dmndltrdtsent";
        dranerel_dmndltrdtsent.IsPrimary = false;
        dranerel_dmndltrdtsent.IsIdentity = false;
        dranerel_dmndltrdtsent.MaxNumKey = 0;
        ColumnDefinition dranerel_dmndltrdtrecd = new ColumnDefinition(ColumnNames.DMNDLTRDTRECD, DataType.DATETIME);
        dranerel_dmndltrdtrecd.Property = "_dmndltrdtrecd";
        dranerel_dmndltrdtrecd.IsPrimary = false;
        dranerel_dmndltrdtrecd.IsIdentity = false;
        dranerel_dmndltrdtrecd.MaxNumKey = 0;
        ColumnDefinition dranerel_rwrdltrestchrg = new ColumnDefinition(ColumnNames.RWRDLTRESTCHRG, DataType.CURRENCY);
        dranerel_rwrdltrestchrg.Property = "_rwrdltrestchrg";
        dranerel_rwrdltrestchrg.IsPrimary = false;
        dranerel_rwrdltrestchrg.IsIdentity = false;
        dranerel_rwrdltrestchrg.MaxNumKey = 0;
        ColumnDefinition dranerel_rwrdltractchrg = new ColumnDefinition(ColumnNames.RWRDLTRACTCHRG, DataType.CURRENCY);
        dranerel_rwrdltractchrg.Property = "_rwrdltractchrg";
        dranerel_rwrdltractchrg.IsPrimary = false;
        dranerel_rwrdltractchrg.IsIdentity = false;
        dranerel_rwrdltractchrg.MaxNumKey = 0;
        ColumnDefinition dranerel_rwrdltrdtsent = new ColumnDefinition(ColumnNames.RWRDLTRDTSENT, DataType.DATETIME);
        dranerel_rwrdltrdtsent.Property = "_rwrdltrdtsent";
        dranerel_rwrdltrdtsent.IsPrimary = false;
        dranerel_rwrdltrdtsent.IsIdentity = false;
        dranerel_rwrdltrdtsent.MaxNumKey = 0;
        ColumnDefinition dranerel_rwrdltrdtrecd = new ColumnDefinition(ColumnNames.RWRDLTRDTRECD, DataType.DATETIME);
        dranerel_rwrdltrdtrecd.Property = "_rwrdltrdtrecd";
        dranerel_rwrdltrdtrecd.IsPrimary = false;
        dranerel_rwrdltrdtrecd.IsIdentity = false;
        dranerel_rwrdltrdtrecd.MaxNumKey = 0;
        // oldicd2 to oldicd9 are defined in numeric order after the letter columns, matching where
        // their fields are declared.
        ColumnDefinition dranerel_oldicd2 = new ColumnDefinition(ColumnNames.OLDICD2, DataType.CHAR, 10);
        dranerel_oldicd2.Property = "_oldicd2";
        dranerel_oldicd2.IsPrimary = false;
        dranerel_oldicd2.IsIdentity = false;
        dranerel_oldicd2.MaxNumKey = 0;
        ColumnDefinition dranerel_oldicd3 = new ColumnDefinition(ColumnNames.OLDICD3, DataType.CHAR, 10);
        dranerel_oldicd3.Property = "_oldicd3";
        dranerel_oldicd3.IsPrimary = false;
        dranerel_oldicd3.IsIdentity = false;
        dranerel_oldicd3.MaxNumKey = 0;
        ColumnDefinition dranerel_oldicd4 = new ColumnDefinition(ColumnNames.OLDICD4, DataType.CHAR, 10);
        dranerel_oldicd4.Property = "_oldicd4";
        dranerel_oldicd4.IsPrimary = false;
        dranerel_oldicd4.IsIdentity = false;
        dranerel_oldicd4.MaxNumKey = 0;
        ColumnDefinition dranerel_oldicd5 = new ColumnDefinition(ColumnNames.OLDICD5, DataType.CHAR, 10);
        dranerel_oldicd5.Property = "_oldicd5";
        dranerel_oldicd5.IsPrimary = false;
        dranerel_oldicd5.IsIdentity = false;
        dranerel_oldicd5.MaxNumKey = 0;
        ColumnDefinition dranerel_oldicd6 = new ColumnDefinition(ColumnNames.OLDICD6, DataType.CHAR, 10);
        dranerel_oldicd6.Property = "_oldicd6";
        dranerel_oldicd6.IsPrimary = false;
        dranerel_oldicd6.IsIdentity = false;
        dranerel_oldicd6.MaxNumKey = 0;
        ColumnDefinition dranerel_oldicd7 = new ColumnDefinition(ColumnNames.OLDICD7, DataType.CHAR, 10);
        dranerel_oldicd7.Property = "_oldicd7";
        dranerel_oldicd7.IsPrimary = false;
        dranerel_oldicd7.IsIdentity = false;
        dranerel_oldicd7.MaxNumKey = 0;
        ColumnDefinition dranerel_oldicd8 = new ColumnDefinition(ColumnNames.OLDICD8, DataType.CHAR, 10);
        dranerel_oldicd8.Property = "_oldicd8";
        dranerel_oldicd8.IsPrimary = false;
        dranerel_oldicd8.IsIdentity = false;
        dranerel_oldicd8.MaxNumKey = 0;
        ColumnDefinition dranerel_oldicd9 = new ColumnDefinition(ColumnNames.OLDICD9, DataType.CHAR, 10);
        dranerel_oldicd9.Property = "_oldicd9";
        dranerel_oldicd9.IsPrimary = false;
        dranerel_oldicd9.IsIdentity = false;
        dranerel_oldicd9.MaxNumKey = 0;
        // newicd10 is defined ahead of oldicd10, the same order used in the fields, in Columns and
        // in the map action.
        ColumnDefinition dranerel_newicd10 = new ColumnDefinition(ColumnNames.NEWICD10, DataType.CHAR, 10);
        dranerel_newicd10.Property = "_newicd10";
        dranerel_newicd10.IsPrimary = false;
        dranerel_newicd10.IsIdentity = false;
        dranerel_newicd10.MaxNumKey = 0;
        ColumnDefinition dranerel_oldicd10 = new ColumnDefinition(ColumnNames.OLDICD10, DataType.CHAR, 10);
        dranerel_oldicd10.Property = "_oldicd10";
        dranerel_oldicd10.IsPrimary = false;
        dranerel_oldicd10.IsIdentity = false;
        dranerel_oldicd10.MaxNumKey = 0;
        // newppcicd begins the six-column new group that matches oldppcicd and oldpcicd2 to
        // oldpcicd6.
        ColumnDefinition dranerel_newppcicd = new ColumnDefinition(ColumnNames.NEWPPCICD, DataType.CHAR, 10);
        dranerel_newppcicd.Property = "_newppcicd";
        dranerel_newppcicd.IsPrimary = false;
        dranerel_newppcicd.IsIdentity = false;
        dranerel_newppcicd.MaxNumKey = 0;
        ColumnDefinition dranerel_newpcicd2 = new ColumnDefinition(ColumnNames.NEWPCICD2, DataType.CHAR, 10);
        dranerel_newpcicd2.Property = "_newpcicd2";
        dranerel_newpcicd2.IsPrimary = false;
        dranerel_newpcicd2.IsIdentity = false;
        dranerel_newpcicd2.MaxNumKey = 0;
        ColumnDefinition dranerel_newpcicd3 = new ColumnDefinition(ColumnNames.NEWPCICD3, DataType.CHAR, 10);
        dranerel_newpcicd3.Property = "_newpcicd3";
        dranerel_newpcicd3.IsPrimary = false;
        dranerel_newpcicd3.IsIdentity = false;
        dranerel_newpcicd3.MaxNumKey = 0;
        ColumnDefinition dranerel_newpcicd4 = new ColumnDefinition(ColumnNames.NEWPCICD4, DataType.CHAR, 10);
        dranerel_newpcicd4.Property = "_newpcicd4";
        dranerel_newpcicd4.IsPrimary = false;
        dranerel_newpcicd4.IsIdentity = false;
        dranerel_newpcicd4.MaxNumKey = 0;
        ColumnDefinition dranerel_newpcicd5 = new ColumnDefinition(ColumnNames.NEWPCICD5, DataType.CHAR, 10);
        dranerel_newpcicd5.Property = "_newpcicd5";
        dranerel_newpcicd5.IsPrimary = false;
        dranerel_newpcicd5.IsIdentity = false;
        dranerel_newpcicd5.MaxNumKey = 0;
        ColumnDefinition dranerel_newpcicd6 = new ColumnDefinition(ColumnNames.NEWPCICD6, DataType.CHAR, 10);
        dranerel_newpcicd6.Property = "_newpcicd6";
        dranerel_newpcicd6.IsPrimary = false;
        dranerel_newpcicd6.IsIdentity = false;
        dranerel_newpcicd6.MaxNumKey = 0;
        // seqnum is defined last. As a plain INTEGER with no index, it adds nothing to raresults1
        // or raresults2.
        ColumnDefinition dranerel_seqnum = new ColumnDefinition(ColumnNames.SEQNUM, DataType.INTEGER);
        dranerel_seqnum.Property = "_seqnum";
        dranerel_seqnum.IsPrimary = false;
        dranerel_seqnum.IsIdentity = false;
        dranerel_seqnum.MaxNumKey = 0;

        // raresults1 is marked unique over the primary key alone, which backs the
        // one-row-per-raresultsnum rule at the database level.
        IndexDefinition dranerel_raresults1Index = new IndexDefinition("raresults1", new ColumnDefinition[]{dranerel_raresultsnum}, DbSpace.DATA);
        // Both indexes and the table itself are placed in DbSpace.DATA, and each index covers a
        // single column.
        dranerel_raresults1Index.IsUnique = true;
        // raresults2 indexes racclaimnum for lookups by claim. It does not set IsUnique, which
        // leaves room for several result rows to point at the same claim.
        IndexDefinition dranerel_raresults2Index = new IndexDefinition("raresults2", new ColumnDefinition[]{dranerel_racclaimnum}, DbSpace.DATA);

        // The ColumnDefinition array lists every column once, in the same order as Columns.All and
        // the map action. The final arguments tie the table to the raresults type and to the "dranerel"
        // name passed here.
        return new TableDefinition(TableName,new ColumnDefinition[]{dranerel_raresultsnum, dranerel_racclaimnum, dranerel_rafinalreasonnum, dranerel_ralostdetcodenum, dranerel_totalorgchargesdisputed, dranerel_amountreturned, dranerel_datereturned, dranerel_finalamountlostorgained, dranerel_finalamountpaidstatus, dranerel_datefinalamountpaid, dranerel_intereststartdate, dranerel_interestenddate, dranerel_interestamount, dranerel_interestamtpaidstatus, dranerel_interestamtpaiddate, dranerel_interestsettlementexpl, dranerel_lastlevelofappeal, dranerel_drgchanged, dranerel_picdchanged, dranerel_olddrg, dranerel_newdrg, dranerel_oldpicd10, dranerel_newpicd10, dranerel_newicd2, dranerel_newicd3, dranerel_newicd4, dranerel_newicd5, dranerel_newicd6, dranerel_newicd7, dranerel_newicd8, dranerel_newicd9, dranerel_oldppcicd, dranerel_oldpcicd2, dranerel_oldpcicd3, dranerel_oldpcicd4, dranerel_oldpcicd5, dranerel_oldpcicd6, dranerel_flags, dranerel_dmndltrestchrg, dranerel_dmndltractchrg, dranerel_dmndltrdtsent, dranerel_dmndltrdtrecd, dranerel_rwrdltrestchrg, dranerel_rwrdltractchrg, dranerel_rwrdltrdtsent, dranerel_rwrdltrdtrecd, dranerel_oldicd2, dranerel_oldicd3, dranerel_oldicd4, dranerel_oldicd5, dranerel_oldicd6, dranerel_oldicd7, dranerel_oldicd8, dranerel_oldicd9, dranerel_newicd10, dranerel_oldicd10, dranerel_newppcicd, dranerel_newpcicd2, dranerel_newpcicd3, dranerel_newpcicd4, dranerel_newpcicd5, dranerel_newpcicd6, dranerel_seqnum}, new IndexDefinition[] {dranerel_raresults1Index, dranerel_raresults2Index}, DbSpace.DATA, typeof(raresults), "dranerel");
     }
   }
}
