/*
 * Maps one row of the rcmtwhostdetail table onto a serializable object that holds 35 typed fields,
 * one per column. A static TableDefinition, built once by initTableDef, lists each column's name,
 * type, length and backing field, plus the primary key and two indices. The nested Columns class
 * creates typed column handles against that definition, and InitializeColumns binds each private
 * field to its handle through the builder's map action. Every property setter passes its field by
 * reference, with the column name, to setFieldIfDifferent. SetMaxnumKey fills the primary key from
 * the key generator only while the key is still zero, and ColumnNames repeats the column names as
 * string constants.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
/// <summary>
/// Marks instances for runtime serialization, so the instance fields below are part of the
/// serialized state.
/// </summary>
[Serializable]
public sealed class rcmtwhostdetail:DataObject
{
/// <summary>
/// String and DateTime fields start at the shared Common.Default constants rather than null or
/// DateTime.MinValue, so a new object carries those defaults until a value is set or mapped in.
/// </summary>
private string _rcmtwhostcomment=Common.Default.ONBASE_DEFAULT_STRING;
private string _rcmtwtransactiondesc=Common.Default.ONBASE_DEFAULT_STRING;
private DateTime _depositdate=Common.Default.ONBASE_DEFAULT_DATETIME;
private DateTime _hostbatchcloseddate=Common.Default.ONBASE_DEFAULT_DATETIME;
private DateTime _posteddate=Common.Default.ONBASE_DEFAULT_DATETIME;
private DateTime _processeddate=Common.Default.ONBASE_DEFAULT_DATETIME;
private DateTime _transactiondate=Common.Default.ONBASE_DEFAULT_DATETIME;
private string _encounternumber=Common.Default.ONBASE_DEFAULT_STRING;
private string _accountnumber=Common.Default.ONBASE_DEFAULT_STRING;
private string _facilityid=Common.Default.ONBASE_DEFAULT_STRING;
private string _rcmmrn=Common.Default.ONBASE_DEFAULT_STRING;
private string _rcmpatientname=Common.Default.ONBASE_DEFAULT_STRING;
private string _rcmpatienttype=Common.Default.ONBASE_DEFAULT_STRING;
/// <summary>
/// The long and decimal fields have no initializer and start at zero. For the key field, zero is
/// the state that SetMaxnumKey treats as "no key assigned yet".
/// </summary>
private long _rcmtwhostdtlnum;
private decimal _rcmfinalacctbalance;
private decimal _rcmfinalguarbalance;
private decimal _rcmfinalinsbalance;
private decimal _rcmfinalpatbalance;
private decimal _rcmhostbatchtrantotal;
private decimal _rcminitialaccountbal;
private decimal _rcminitialguarbal;
private decimal _rcminitialinsbal;
private decimal _rcminitialpatbal;
private decimal _rcmtotalguarcharges;
private decimal _rcmtranamount;
private string _rcmbusinessunitname=Common.Default.ONBASE_DEFAULT_STRING;
private string _rcmdepartment=Common.Default.ONBASE_DEFAULT_STRING;
private string _rcmccauthnumber=Common.Default.ONBASE_DEFAULT_STRING;
private string _rcmmerchantnumber=Common.Default.ONBASE_DEFAULT_STRING;
private long _rcmtwhostnum;
private long _originalbatchnum;
private long _deactivatedflag;
private long _deactivatedcodenum;
private long _deactivatedusernum;
private string _deactivatedcomment=Common.Default.ONBASE_DEFAULT_STRING;
[NonSerialized]
private static TableDefinition _tableDef=initTableDef();
/// <summary>
/// Filled lazily by TableName on first read.
/// </summary>
private static string _tableName;
/// <summary>
/// Returns the one shared definition for every instance, so all instances describe the table
/// identically.
/// </summary>
protected internal override TableDefinition GetTableDefinition()
{
return _tableDef;
}
/// <summary>
/// Adds no logic, so a new instance holds only the field initializer values above.
/// </summary>
public rcmtwhostdetail()
{
}
/// <summary>
/// Primary key of the row; columns[0] marks it primary, and the unique index rcmtwhostdetail1
/// covers it alone.
/// </summary>
public long rcmtwhostdtlnum
{
get => _rcmtwhostdtlnum;
// Each setter follows this same pattern: the field goes by reference, and the literal name must
// match the column name in initTableDef. Renaming one without the other leaves the two out of
// step.
set => this.setFieldIfDifferent(ref _rcmtwhostdtlnum,value,"rcmtwhostdtlnum");
}
public string rcmtwhostcomment
{
get => _rcmtwhostcomment;
set => this.setFieldIfDifferent(ref _rcmtwhostcomment,value,"rcmtwhostcomment");
}
public string rcmtwtransactiondesc
{
get => _rcmtwtransactiondesc;
set => this.setFieldIfDifferent(ref _rcmtwtransactiondesc,value,"rcmtwtransactiondesc");
}
public DateTime depositdate
{
get => _depositdate;
set => this.setFieldIfDifferent(ref _depositdate,value,"depositdate");
}
public DateTime hostbatchcloseddate
{
get => _hostbatchcloseddate;
set => this.setFieldIfDifferent(ref _hostbatchcloseddate,value,"hostbatchcloseddate");
}
public DateTime posteddate
{
get => _posteddate;
set => this.setFieldIfDifferent(ref _posteddate,value,"posteddate");
}
public DateTime processeddate
{
get => _processeddate;
set => this.setFieldIfDifferent(ref _processeddate,value,"processeddate");
}
public DateTime transactiondate
{
get => _transactiondate;
set => this.setFieldIfDifferent(ref _transactiondate,value,"transactiondate");
}
public string encounternumber
{
get => _encounternumber;
set => this.setFieldIfDifferent(ref _encounternumber,value,"encounternumber");
}
public string accountnumber
{
get => _accountnumber;
set => this.setFieldIfDifferent(ref _accountnumber,value,"accountnumber");
}
public string facilityid
{
get => _facilityid;
set => this.setFieldIfDifferent(ref _facilityid,value,"facilityid");
}
public string rcmmrn
{
get => _rcmmrn;
set => this.setFieldIfDifferent(ref _rcmmrn,value,"rcmmrn");
}
public string rcmpatientname
{
get => _rcmpatientname;
set => this.setFieldIfDifferent(ref _rcmpatientname,value,"rcmpatientname");
}
public string rcmpatienttype
{
get => _rcmpatienttype;
set => this.setFieldIfDifferent(ref _rcmpatienttype,value,"rcmpatienttype");
}
/// <summary>
/// The decimal properties map to decimalNumber columns, which the Columns class exposes as
/// CurrencyColumn handles.
/// </summary>
public decimal rcmfinalacctbalance
{
get => _rcmfinalacctbalance;
set => this.setFieldIfDifferent(ref _rcmfinalacctbalance,value,"rcmfinalacctbalance");
}
public decimal rcmfinalguarbalance
{
get => _rcmfinalguarbalance;
set => this.setFieldIfDifferent(ref _rcmfinalguarbalance,value,"rcmfinalguarbalance");
}
public decimal rcmfinalinsbalance
{
get => _rcmfinalinsbalance;
set => this.setFieldIfDifferent(ref _rcmfinalinsbalance,value,"rcmfinalinsbalance");
}
public decimal rcmfinalpatbalance
{
get => _rcmfinalpatbalance;
set => this.setFieldIfDifferent(ref _rcmfinalpatbalance,value,"rcmfinalpatbalance");
}
public decimal rcmhostbatchtrantotal
{
get => _rcmhostbatchtrantotal;
set => this.setFieldIfDifferent(ref _rcmhostbatchtrantotal,value,"rcmhostbatchtrantotal");
}
public decimal rcminitialaccountbal
{
get => _rcminitialaccountbal;
set => this.setFieldIfDifferent(ref _rcminitialaccountbal,value,"rcminitialaccountbal");
}
public decimal rcminitialguarbal
{
get => _rcminitialguarbal;
set => this.setFieldIfDifferent(ref _rcminitialguarbal,value,"rcminitialguarbal");
}
public decimal rcminitialinsbal
{
get => _rcminitialinsbal;
set => this.setFieldIfDifferent(ref _rcminitialinsbal,value,"rcminitialinsbal");
}
public decimal rcminitialpatbal
{
get => _rcminitialpatbal;
set => this.setFieldIfDifferent(ref _rcminitialpatbal,value,"rcminitialpatbal");
}
public decimal rcmtotalguarcharges
{
get => _rcmtotalguarcharges;
set => this.setFieldIfDifferent(ref _rcmtotalguarcharges,value,"rcmtotalguarcharges");
}
public decimal rcmtranamount
{
get => _rcmtranamount;
set => this.setFieldIfDifferent(ref _rcmtranamount,value,"rcmtranamount");
}
public string rcmbusinessunitname
{
get => _rcmbusinessunitname;
set => this.setFieldIfDifferent(ref _rcmbusinessunitname,value,"rcmbusinessunitname");
}
public string rcmdepartment
{
get => _rcmdepartment;
set => this.setFieldIfDifferent(ref _rcmdepartment,value,"rcmdepartment");
}
public string rcmccauthnumber
{
get => _rcmccauthnumber;
set => this.setFieldIfDifferent(ref _rcmccauthnumber,value,"rcmccauthnumber");
}
public string rcmmerchantnumber
{
get => _rcmmerchantnumber;
set => this.setFieldIfDifferent(ref _rcmmerchantnumber,value,"rcmmerchantnumber");
}
/// <summary>
/// Stored as an integer column that carries the non-unique secondary index rcmtwhostdetail2, so
/// lookups by this value have an index to use.
/// </summary>
public long rcmtwhostnum
{
get => _rcmtwhostnum;
set => this.setFieldIfDifferent(ref _rcmtwhostnum,value,"rcmtwhostnum");
}
public long originalbatchnum
{
get => _originalbatchnum;
set => this.setFieldIfDifferent(ref _originalbatchnum,value,"originalbatchnum");
}
/// <summary>
/// This value is a long in an integer column, not a bool, so any value can be stored here, not just
/// zero or one.
/// </summary>
public long deactivatedflag
{
get => _deactivatedflag;
set => this.setFieldIfDifferent(ref _deactivatedflag,value,"deactivatedflag");
}
public long deactivatedcodenum
{
get => _deactivatedcodenum;
set => this.setFieldIfDifferent(ref _deactivatedcodenum,value,"deactivatedcodenum");
}
public long deactivatedusernum
{
get => _deactivatedusernum;
set => this.setFieldIfDifferent(ref _deactivatedusernum,value,"deactivatedusernum");
}
public string deactivatedcomment
{
get => _deactivatedcomment;
set => this.setFieldIfDifferent(ref _deactivatedcomment,value,"deactivatedcomment");
}
/// <summary>
/// Derives the name from the CLR type, giving "rcmtwhostdetail". This matches the string given to
/// TableDefinition only because the class name and table name are spelled the same; renaming the
/// class would change this value but not the table definition.
/// </summary>
public static string TableName
{
get
{
// No lock is taken. If two threads see null at the same time, both store the same string, so the
// value that results does not change.
if(_tableName==null)
{
_tableName=typeof(rcmtwhostdetail).Name;
}
return _tableName;
}
}
/// <summary>
/// Registers a map action instead of mapping at once. Each field goes by reference, so the mapper
/// can read and write the instance's private storage directly, without going through the property
/// setters.
/// </summary>
protected override void InitializeColumns(DatabaseColumnBuilder builder)
{
builder.SetMapAction(objectMapper=>
{
// There is one MapColumn call for each of the 35 fields, in the same order as initTableDef. A
// field added to the class and to the table definition also needs a line here, or it is never
// bound to its column.
objectMapper.MapColumn(ref _rcmtwhostdtlnum,Columns.RCMTWHOSTDTLNUM);
objectMapper.MapColumn(ref _rcmtwhostcomment,Columns.RCMTWHOSTCOMMENT);
objectMapper.MapColumn(ref _rcmtwtransactiondesc,Columns.RCMTWTRANSACTIONDESC);
objectMapper.MapColumn(ref _depositdate,Columns.DEPOSITDATE);
objectMapper.MapColumn(ref _hostbatchcloseddate,Columns.HOSTBATCHCLOSEDDATE);
objectMapper.MapColumn(ref _posteddate,Columns.POSTEDDATE);
objectMapper.MapColumn(ref _processeddate,Columns.PROCESSEDDATE);
objectMapper.MapColumn(ref _transactiondate,Columns.TRANSACTIONDATE);
objectMapper.MapColumn(ref _encounternumber,Columns.ENCOUNTERNUMBER);
objectMapper.MapColumn(ref _accountnumber,Columns.ACCOUNTNUMBER);
objectMapper.MapColumn(ref _facilityid,Columns.FACILITYID);
objectMapper.MapColumn(ref _rcmmrn,Columns.RCMMRN);
objectMapper.MapColumn(ref _rcmpatientname,Columns.RCMPATIENTNAME);
objectMapper.MapColumn(ref _rcmpatienttype,Columns.RCMPATIENTTYPE);
objectMapper.MapColumn(ref _rcmfinalacctbalance,Columns.RCMFINALACCTBALANCE);
objectMapper.MapColumn(ref _rcmfinalguarbalance,Columns.RCMFINALGUARBALANCE);
objectMapper.MapColumn(ref _rcmfinalinsbalance,Columns.RCMFINALINSBALANCE);
objectMapper.MapColumn(ref _rcmfinalpatbalance,Columns.RCMFINALPATBALANCE);
objectMapper.MapColumn(ref _rcmhostbatchtrantotal,Columns.RCMHOSTBATCHTRANTOTAL);
objectMapper.MapColumn(ref _rcminitialaccountbal,Columns.RCMINITIALACCOUNTBAL);
objectMapper.MapColumn(ref _rcminitialguarbal,Columns.RCMINITIALGUARBAL);
objectMapper.MapColumn(ref _rcminitialinsbal,Columns.RCMINITIALINSBAL);
objectMapper.MapColumn(ref _rcminitialpatbal,Columns.RCMINITIALPATBAL);
objectMapper.MapColumn(ref _rcmtotalguarcharges,Columns.RCMTOTALGUARCHARGES);
objectMapper.MapColumn(ref _rcmtranamount,Columns.RCMTRANAMOUNT);
objectMapper.MapColumn(ref _rcmbusinessunitname,Columns.RCMBUSINESSUNITNAME);
objectMapper.MapColumn(ref _rcmdepartment,Columns.RCMDEPARTMENT);
objectMapper.MapColumn(ref _rcmccauthnumber,Columns.RCMCCAUTHNUMBER);
objectMapper.MapColumn(ref _rcmmerchantnumber,Columns.RCMMERCHANTNUMBER);
objectMapper.MapColumn(ref _rcmtwhostnum,Columns.RCMTWHOSTNUM);
objectMapper.MapColumn(ref _originalbatchnum,Columns.ORIGINALBATCHNUM);
objectMapper.MapColumn(ref _deactivatedflag,Columns.DEACTIVATEDFLAG);
objectMapper.MapColumn(ref _deactivatedcodenum,Columns.DEACTIVATEDCODENUM);
objectMapper.MapColumn(ref _deactivatedusernum,Columns.DEACTIVATEDUSERNUM);
objectMapper.MapColumn(ref _deactivatedcomment,Columns.DEACTIVATEDCOMMENT);
});
}
/// <summary>
/// Assigns a primary key only to an object whose key is still zero. Example: a new instance has
/// rcmtwhostdtlnum 0, so a generated key is stored; an instance loaded with key 57 keeps 57; a
/// second call after generation changes nothing unless the generator returned zero.
/// </summary>
public override void SetMaxnumKey(string dataSourceName)
{
if(rcmtwhostdtlnum==0)
{
// Writes through the property rather than the field, so the new key goes through
// setFieldIfDifferent like any other change. The key sequence is named by the LegacyKeys member
// and scoped by dataSourceName.
rcmtwhostdtlnum = KeyGenerator.GenerateLegacyKey(dataSourceName,LegacyKeys.RevenueCycleManagementTreasuryWorkstationHostDetailNum);
}
}
/// <summary>
/// Fixed at false for every instance of this type.
/// </summary>
public override bool UseNonStandardKeyGeneration=>false;
/// <summary>
/// Builds the table schema that _tableDef holds. Array positions matter, because the index
/// definitions below pick their columns by index: 0 for the key and 29 for rcmtwhostnum.
/// </summary>
internal static TableDefinition initTableDef()
{
// The size must equal the number of columns assigned below, 0 through 34. A larger array would
// leave null entries, and assigning at index 35 would throw IndexOutOfRangeException.
ColumnDefinition[] columns=new ColumnDefinition[35];
// Every entry follows the same shape: the column name, then Property as that name with a leading
// underscore, matching the private field that InitializeColumns maps.
columns[0]=new ColumnDefinition("rcmtwhostdtlnum",DataType.integer);
columns[0].Property="_rcmtwhostdtlnum";
columns[0].IsPrimary=true;
columns[0].IsIdentity=false;
// Only the key column gets a nonzero MaxNumKey; every other column sets it to 0.
columns[0].MaxNumKey=1115;
// A varchar's third argument is its length, for example 255 here, 4 for facilityid and 5 for
// rcmpatienttype. Values set through the properties are not checked against these lengths in this
// class.
columns[1]=new ColumnDefinition("rcmtwhostcomment",DataType.varchar,255);
columns[1].Property="_rcmtwhostcomment";
columns[1].IsPrimary=false;
columns[1].IsIdentity=false;
columns[1].MaxNumKey=0;
columns[2]=new ColumnDefinition("rcmtwtransactiondesc",DataType.varchar,50);
columns[2].Property="_rcmtwtransactiondesc";
columns[2].IsPrimary=false;
columns[2].IsIdentity=false;
columns[2].MaxNumKey=0;
columns[3]=new ColumnDefinition("depositdate",DataType.datetime);
columns[3].Property="_depositdate";
columns[3].IsPrimary=false;
columns[3].IsIdentity=false;
columns[3].MaxNumKey=0;
columns[4]=new ColumnDefinition("hostbatchcloseddate",DataType.datetime);
columns[4].Property="_hostbatchcloseddate";
columns[4].IsPrimary=false;
columns[4].IsIdentity=false;
columns[4].MaxNumKey=0;
columns[5]=new ColumnDefinition("posteddate",DataType.datetime);
columns[5].Property="_posteddate";
columns[5].IsPrimary=false;
columns[5].IsIdentity=false;
columns[5].MaxNumKey=0;
columns[6]=new ColumnDefinition("processeddate",DataType.datetime);
columns[6].Property="_processeddate";
columns[6].IsPrimary=false;
columns[6].IsIdentity=false;
columns[6].MaxNumKey=0;
columns[7]=new ColumnDefinition("transactiondate",DataType.datetime);
columns[7].Property="_transactiondate";
columns[7].IsPrimary=false;
columns[7].IsIdentity=false;
columns[7].MaxNumKey=0;
columns[8]=new ColumnDefinition("encounternumber",DataType.varchar,20);
columns[8].Property="_encounternumber";
columns[8].IsPrimary=false;
columns[8].IsIdentity=false;
columns[8].MaxNumKey=0;
columns[9]=new ColumnDefinition("accountnumber",DataType.varchar,50);
columns[9].Property="_accountnumber";
columns[9].IsPrimary=false;
columns[9].IsIdentity=false;
columns[9].MaxNumKey=0;
// The shortest varchar in the table, at four characters.
columns[10]=new ColumnDefinition("facilityid",DataType.varchar,4);
columns[10].Property="_facilityid";
columns[10].IsPrimary=false;
columns[10].IsIdentity=false;
columns[10].MaxNumKey=0;
columns[11]=new ColumnDefinition("rcmmrn",DataType.varchar,40);
columns[11].Property="_rcmmrn";
columns[11].IsPrimary=false;
columns[11].IsIdentity=false;
columns[11].MaxNumKey=0;
columns[12]=new ColumnDefinition("rcmpatientname",DataType.varchar,100);
columns[12].Property="_rcmpatientname";
columns[12].IsPrimary=false;
columns[12].IsIdentity=false;
columns[12].MaxNumKey=0;
columns[13]=new ColumnDefinition("rcmpatienttype",DataType.varchar,5);
columns[13].Property="_rcmpatienttype";
columns[13].IsPrimary=false;
columns[13].IsIdentity=false;
columns[13].MaxNumKey=0;
// Columns 14 through 24 are the decimal amounts, all declared without length or scale arguments.
columns[14]=new ColumnDefinition("rcmfinalacctbalance",DataType.decimalNumber);
columns[14].Property="_rcmfinalacctbalance";
columns[14].IsPrimary=false;
columns[14].IsIdentity=false;
columns[14].MaxNumKey=0;
columns[15]=new ColumnDefinition("rcmfinalguarbalance",DataType.decimalNumber);
columns[15].Property="_rcmfinalguarbalance";
columns[15].IsPrimary=false;
columns[15].IsIdentity=false;
columns[15].MaxNumKey=0;
columns[16]=new ColumnDefinition("rcmfinalinsbalance",DataType.decimalNumber);
columns[16].Property="_rcmfinalinsbalance";
columns[16].IsPrimary=false;
columns[16].IsIdentity=false;
columns[16].MaxNumKey=0;
columns[17]=new ColumnDefinition("rcmfinalpatbalance",DataType.decimalNumber);
columns[17].Property="_rcmfinalpatbalance";
columns[17].IsPrimary=false;
columns[17].IsIdentity=false;
columns[17].MaxNumKey=0;
columns[18]=new ColumnDefinition("rcmhostbatchtrantotal",DataType.decimalNumber);
columns[18].Property="_rcmhostbatchtrantotal";
columns[18].IsPrimary=false;
columns[18].IsIdentity=false;
columns[18].MaxNumKey=0;
columns[19]=new ColumnDefinition("rcminitialaccountbal",DataType.decimalNumber);
columns[19].Property="_rcminitialaccountbal";
columns[19].IsPrimary=false;
columns[19].IsIdentity=false;
columns[19].MaxNumKey=0;
columns[20]=new ColumnDefinition("rcminitialguarbal",DataType.decimalNumber);
columns[20].Property="_rcminitialguarbal";
columns[20].IsPrimary=false;
columns[20].IsIdentity=false;
columns[20].MaxNumKey=0;
columns[21]=new ColumnDefinition("rcminitialinsbal",DataType.decimalNumber);
columns[21].Property="_rcminitialinsbal";
columns[21].IsPrimary=false;
columns[21].IsIdentity=false;
columns[21].MaxNumKey=0;
columns[22]=new ColumnDefinition("rcminitialpatbal",DataType.decimalNumber);
columns[22].Property="_rcminitialpatbal";
columns[22].IsPrimary=false;
columns[22].IsIdentity=false;
columns[22].MaxNumKey=0;
columns[23]=new ColumnDefinition("rcmtotalguarcharges",DataType.decimalNumber);
columns[23].Property="_rcmtotalguarcharges";
columns[23].IsPrimary=false;
columns[23].IsIdentity=false;
columns[23].MaxNumKey=0;
columns[24]=new ColumnDefinition("rcmtranamount",DataType.decimalNumber);
columns[24].Property="_rcmtranamount";
columns[24].IsPrimary=false;
columns[24].IsIdentity=false;
columns[24].MaxNumKey=0;
columns[25]=new ColumnDefinition("rcmbusinessunitname",DataType.varchar,50);
columns[25].Property="_rcmbusinessunitname";
columns[25].IsPrimary=false;
columns[25].IsIdentity=false;
columns[25].MaxNumKey=0;
columns[26]=new ColumnDefinition("rcmdepartment",DataType.varchar,10);
columns[26].Property="_rcmdepartment";
columns[26].IsPrimary=false;
columns[26].IsIdentity=false;
columns[26].MaxNumKey=0;
columns[27]=new ColumnDefinition("rcmccauthnumber",DataType.varchar,10);
columns[27].Property="_rcmccauthnumber";
columns[27].IsPrimary=false;
columns[27].IsIdentity=false;
columns[27].MaxNumKey=0;
columns[28]=new ColumnDefinition("rcmmerchantnumber",DataType.varchar,15);
columns[28].Property="_rcmmerchantnumber";
columns[28].IsPrimary=false;
columns[28].IsIdentity=false;
columns[28].MaxNumKey=0;
// Columns 29 through 33 are the long values other than the key, all declared as integer.
columns[29]=new ColumnDefinition("rcmtwhostnum",DataType.integer);
columns[29].Property="_rcmtwhostnum";
columns[29].IsPrimary=false;
columns[29].IsIdentity=false;
columns[29].MaxNumKey=0;
columns[30]=new ColumnDefinition("originalbatchnum",DataType.integer);
columns[30].Property="_originalbatchnum";
columns[30].IsPrimary=false;
columns[30].IsIdentity=false;
columns[30].MaxNumKey=0;
columns[31]=new ColumnDefinition("deactivatedflag",DataType.integer);
columns[31].Property="_deactivatedflag";
columns[31].IsPrimary=false;
columns[31].IsIdentity=false;
columns[31].MaxNumKey=0;
columns[32]=new ColumnDefinition("deactivatedcodenum",DataType.integer);
columns[32].Property="_deactivatedcodenum";
columns[32].IsPrimary=false;
columns[32].IsIdentity=false;
columns[32].MaxNumKey=0;
columns[33]=new ColumnDefinition("deactivatedusernum",DataType.integer);
columns[33].Property="_deactivatedusernum";
columns[33].IsPrimary=false;
columns[33].IsIdentity=false;
columns[33].MaxNumKey=0;
columns[34]=new ColumnDefinition("deactivatedcomment",DataType.varchar,255);
columns[34].Property="_deactivatedcomment";
columns[34].IsPrimary=false;
columns[34].IsIdentity=false;
columns[34].MaxNumKey=0;
// There are two indices: a unique one on the primary key and a plain one on rcmtwhostnum.
IndexDefinition[] indices=new IndexDefinition[2];
// Refers to columns[0] by position, so reordering the columns array would silently move this
// unique index onto another column.
indices[0]=new IndexDefinition("rcmtwhostdetail1",new ColumnDefinition[] {columns[0]},DbSpace.None);
indices[0].IsUnique=true;
// IsUnique is not set here, unlike the first index, so rows may share an rcmtwhostnum value.
indices[1]=new IndexDefinition("rcmtwhostdetail2",new ColumnDefinition[] {columns[29]},DbSpace.None);
// The table name string is given separately from TableName and from the type, which is passed so
// the definition can be tied back to this class. The last argument is passed through unchanged.
return new TableDefinition("rcmtwhostdetail",columns,indices,DbSpace.None,typeof(rcmtwhostdetail),"dranerel");
}
/// <summary>
/// These handles are created in the nested class's static initializer from _tableDef. Each name
/// string must match a ColumnDefinition name built in initTableDef.
/// </summary>
public static class Columns
{
/// <summary>
/// Each handle type follows the schema type: integer to IntegerColumn, varchar to CharColumn,
/// datetime to DateTimeColumn, and decimalNumber to CurrencyColumn.
/// </summary>
public static readonly IntegerColumn RCMTWHOSTDTLNUM=DatabaseColumn.Create<IntegerColumn>("rcmtwhostdtlnum",_tableDef);
public static readonly CharColumn RCMTWHOSTCOMMENT=DatabaseColumn.Create<CharColumn>("rcmtwhostcomment",_tableDef);
public static readonly CharColumn RCMTWTRANSACTIONDESC=DatabaseColumn.Create<CharColumn>("rcmtwtransactiondesc",_tableDef);
public static readonly DateTimeColumn DEPOSITDATE=DatabaseColumn.Create<DateTimeColumn>("depositdate",_tableDef);
public static readonly DateTimeColumn HOSTBATCHCLOSEDDATE=DatabaseColumn.Create<DateTimeColumn>("hostbatchcloseddate",_tableDef);
public static readonly DateTimeColumn POSTEDDATE=DatabaseColumn.Create<DateTimeColumn>("posteddate",_tableDef);
public static readonly DateTimeColumn PROCESSEDDATE=DatabaseColumn.Create<DateTimeColumn>("processeddate",_tableDef);
public static readonly DateTimeColumn TRANSACTIONDATE=DatabaseColumn.Create<DateTimeColumn>("transactiondate",_tableDef);
public static readonly CharColumn ENCOUNTERNUMBER=DatabaseColumn.Create<CharColumn>("encounternumber",_tableDef);
public static readonly CharColumn ACCOUNTNUMBER=DatabaseColumn.Create<CharColumn>("accountnumber",_tableDef);
public static readonly CharColumn FACILITYID=DatabaseColumn.Create<CharColumn>("facilityid",_tableDef);
public static readonly CharColumn RCMMRN=DatabaseColumn.Create<CharColumn>("rcmmrn",_tableDef);
public static readonly CharColumn RCMPATIENTNAME=DatabaseColumn.Create<CharColumn>("rcmpatientname",_tableDef);
public static readonly CharColumn RCMPATIENTTYPE=DatabaseColumn.Create<CharColumn>("rcmpatienttype",_tableDef);
public static readonly CurrencyColumn RCMFINALACCTBALANCE=DatabaseColumn.Create<CurrencyColumn>("rcmfinalacctbalance",_tableDef);
public static readonly CurrencyColumn RCMFINALGUARBALANCE=DatabaseColumn.Create<CurrencyColumn>("rcmfinalguarbalance",_tableDef);
public static readonly CurrencyColumn RCMFINALINSBALANCE=DatabaseColumn.Create<CurrencyColumn>("rcmfinalinsbalance",_tableDef);
public static readonly CurrencyColumn RCMFINALPATBALANCE=DatabaseColumn.Create<CurrencyColumn>("rcmfinalpatbalance",_tableDef);
public static readonly CurrencyColumn RCMHOSTBATCHTRANTOTAL=DatabaseColumn.Create<CurrencyColumn>("rcmhostbatchtrantotal",_tableDef);
public static readonly CurrencyColumn RCMINITIALACCOUNTBAL=DatabaseColumn.Create<CurrencyColumn>("rcminitialaccountbal",_tableDef);
public static readonly CurrencyColumn RCMINITIALGUARBAL=DatabaseColumn.Create<CurrencyColumn>("rcminitialguarbal",_tableDef);
public static readonly CurrencyColumn RCMINITIALINSBAL=DatabaseColumn.Create<CurrencyColumn>("rcminitialinsbal",_tableDef);
public static readonly CurrencyColumn RCMINITIALPATBAL=DatabaseColumn.Create<CurrencyColumn>("rcminitialpatbal",_tableDef);
public static readonly CurrencyColumn RCMTOTALGUARCHARGES=DatabaseColumn.Create<CurrencyColumn>("rcmtotalguarcharges",_tableDef);
public static readonly CurrencyColumn RCMTRANAMOUNT=DatabaseColumn.Create<CurrencyColumn>("rcmtranamount",_tableDef);
public static readonly CharColumn RCMBUSINESSUNITNAME=DatabaseColumn.Create<CharColumn>("rcmbusinessunitname",_tableDef);
public static readonly CharColumn RCMDEPARTMENT=DatabaseColumn.Create<CharColumn>("rcmdepartment",_tableDef);
public static readonly CharColumn RCMCCAUTHNUMBER=DatabaseColumn.Create<CharColumn>("rcmccauthnumber",_tableDef);
public static readonly CharColumn RCMMERCHANTNUMBER=DatabaseColumn.Create<CharColumn>("rcmmerchantnumber",_tableDef);
public static readonly IntegerColumn RCMTWHOSTNUM=DatabaseColumn.Create<IntegerColumn>("rcmtwhostnum",_tableDef);
public static readonly IntegerColumn ORIGINALBATCHNUM=DatabaseColumn.Create<IntegerColumn>("originalbatchnum",_tableDef);
public static readonly IntegerColumn DEACTIVATEDFLAG=DatabaseColumn.Create<IntegerColumn>("deactivatedflag",_tableDef);
public static readonly IntegerColumn DEACTIVATEDCODENUM=DatabaseColumn.Create<IntegerColumn>("deactivatedcodenum",_tableDef);
public static readonly IntegerColumn DEACTIVATEDUSERNUM=DatabaseColumn.Create<IntegerColumn>("deactivatedusernum",_tableDef);
public static readonly CharColumn DEACTIVATEDCOMMENT=DatabaseColumn.Create<CharColumn>("deactivatedcomment",_tableDef);
/// <summary>
/// Collects all 35 handles in schema order. A column added to the table also needs to be listed
/// here to appear in the combined set.
/// </summary>
public static readonly AllColumns All=DatabaseColumn.Create(new DatabaseColumn[] {
RCMTWHOSTDTLNUM,
RCMTWHOSTCOMMENT,
RCMTWTRANSACTIONDESC,
DEPOSITDATE,
HOSTBATCHCLOSEDDATE,
POSTEDDATE,
PROCESSEDDATE,
TRANSACTIONDATE,
ENCOUNTERNUMBER,
ACCOUNTNUMBER,
FACILITYID,
RCMMRN,
RCMPATIENTNAME,
RCMPATIENTTYPE,
RCMFINALACCTBALANCE,
RCMFINALGUARBALANCE,
RCMFINALINSBALANCE,
RCMFINALPATBALANCE,
RCMHOSTBATCHTRANTOTAL,
RCMINITIALACCOUNTBAL,
RCMINITIALGUARBAL,
RCMINITIALINSBAL,
RCMINITIALPATBAL,
RCMTOTALGUARCHARGES,
RCMTRANAMOUNT,
RCMBUSINESSUNITNAME,
RCMDEPARTMENT,
RCMCCAUTHNUMBER,
RCMMERCHANTNUMBER,
RCMTWHOSTNUM,
ORIGINALBATCHNUM,
DEACTIVATEDFLAG,
DEACTIVATEDCODENUM,
DEACTIVATEDUSERNUM,
DEACTIVATEDCOMMENT
});
}
/// <summary>
/// Compile-time constants with the same spellings as the schema names. Unlike Columns, they do not
/// touch _tableDef, so reading them does not trigger static initialization.
/// </summary>
public static class ColumnNames
{
/// <summary>
/// Each constant's value equals its column name in initTableDef, and a column rename needs to
/// update both places.
/// </summary>
public const string RCMTWHOSTDTLNUM="rcmtwhostdtlnum";
public const string RCMTWHOSTCOMMENT="rcmtwhostcomment";
public const string RCMTWTRANSACTIONDESC="rcmtwtransactiondesc";
public const string DEPOSITDATE="depositdate";
public const string HOSTBATCHCLOSEDDATE="hostbatchcloseddate";
public const string POSTEDDATE="posteddate";
public const string PROCESSEDDATE="processeddate";
public const string TRANSACTIONDATE="transactiondate";
public const string ENCOUNTERNUMBER="encounternumber";
public const string ACCOUNTNUMBER="accountnumber";
public const string FACILITYID="facilityid";
public const string RCMMRN="rcmmrn";
public const string RCMPATIENTNAME="rcmpatientname";
public const string RCMPATIENTTYPE="rcmpatienttype";
public const string RCMFINALACCTBALANCE="rcmfinalacctbalance";
public const string RCMFINALGUARBALANCE="rcmfinalguarbalance";
public const string RCMFINALINSBALANCE="rcmfinalinsbalance";
public const string RCMFINALPATBALANCE="rcmfinalpatbalance";
public const string RCMHOSTBATCHTRANTOTAL="rcmhostbatchtrantotal";
public const string RCMINITIALACCOUNTBAL="rcminitialaccountbal";
public const string RCMINITIALGUARBAL="rcminitialguarbal";
public const string RCMINITIALINSBAL="rcminitialinsbal";
public const string RCMINITIALPATBAL="rcminitialpatbal";
public const string RCMTOTALGUARCHARGES="rcmtotalguarcharges";
public const string RCMTRANAMOUNT="rcmtranamount";
public const string RCMBUSINESSUNITNAME="rcmbusinessunitname";
public const string RCMDEPARTMENT="rcmdepartment";
public const string RCMCCAUTHNUMBER="rcmccauthnumber";
public const string RCMMERCHANTNUMBER="rcmmerchantnumber";
public const string RCMTWHOSTNUM="rcmtwhostnum";
public const string ORIGINALBATCHNUM="originalbatchnum";
public const string DEACTIVATEDFLAG="deactivatedflag";
public const string DEACTIVATEDCODENUM="deactivatedcodenum";
public const string DEACTIVATEDUSERNUM="deactivatedusernum";
public const string DEACTIVATEDCOMMENT="deactivatedcomment";
}
}
}
