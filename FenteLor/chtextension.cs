/*
 * Maps one row of the chtextension table onto a serializable data object with thirteen values. Its
 * first nine columns have the same names, types and lengths as chtdeletedextension's. Four more
 * follow: referphysnum, primcarephysnum, a 20-character ptroom and flags. Properties send changes
 * to the base class by column name, and InitializeColumns binds each field by reference to its
 * typed column. initTableDef builds the single static definition that the Columns entries and
 * GetTableDefinition read. No key generation is set up, and a unique index on chtnum allows at
 * most one row per chtnum.
 */
namespace FenteLor{[global::System.Serializable]public sealed class chtextension:Meldanix.Data.DataObject{
private long _chtnum;
private long _medservicenum;
private long _disposition;
private decimal _totalcharges;
/// <summary>
/// String fields start from the shared default value rather than null, so their getters return that
/// value before any row is mapped in.
/// </summary>
private string _financialclass=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
private long _admitsource;
private long _medpayornum;
private string _chtdisposition=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
private string _admitsrc=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
private long _referphysnum;
private long _primcarephysnum;
private string _ptroom=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
private long _flags;
private static string _tableName;
protected internal override Meldanix.Data.TableDefinition GetTableDefinition(){return _tableDef;}
/// <summary>
/// The name passed to setFieldIfDifferent matches the column name in ColumnNames and initTableDef;
/// rename all of them together.
/// </summary>
public long chtnum{get{return _chtnum;}set{base.setFieldIfDifferent<long>(ref _chtnum,value,"chtnum");}}
public long medservicenum{get{return _medservicenum;}set{base.setFieldIfDifferent<long>(ref _medservicenum,value,"medservicenum");}}
public long disposition{get{return _disposition;}set{base.setFieldIfDifferent<long>(ref _disposition,value,"disposition");}}
/// <summary>
/// A decimal, paired with a CurrencyColumn and the Currency data type.
/// </summary>
public decimal totalcharges{get{return _totalcharges;}set{base.setFieldIfDifferent<decimal>(ref _totalcharges,value,"totalcharges");}}
public string financialclass{get{return _financialclass;}set{base.setFieldIfDifferent<string>(ref _financialclass,value,"financialclass");}}
public long admitsource{get{return _admitsource;}set{base.setFieldIfDifferent<long>(ref _admitsource,value,"admitsource");}}
public long medpayornum{get{return _medpayornum;}set{base.setFieldIfDifferent<long>(ref _medpayornum,value,"medpayornum");}}
public string chtdisposition{get{return _chtdisposition;}set{base.setFieldIfDifferent<string>(ref _chtdisposition,value,"chtdisposition");}}
public string admitsrc{get{return _admitsrc;}set{base.setFieldIfDifferent<string>(ref _admitsrc,value,"admitsrc");}}
public long referphysnum{get{return _referphysnum;}set{base.setFieldIfDifferent<long>(ref _referphysnum,value,"referphysnum");}}
public long primcarephysnum{get{return _primcarephysnum;}set{base.setFieldIfDifferent<long>(ref _primcarephysnum,value,"primcarephysnum");}}
public string ptroom{get{return _ptroom;}set{base.setFieldIfDifferent<string>(ref _ptroom,value,"ptroom");}}
/// <summary>
/// Stored as a plain long in an Integer column; this class gives its bits no meaning.
/// </summary>
public long flags{get{return _flags;}set{base.setFieldIfDifferent<long>(ref _flags,value,"flags");}}
/// <summary>
/// The first touch of any entry runs this nested class's static setup, which reads the outer
/// _tableDef and so runs initTableDef beforehand.
/// </summary>
public static class Columns{
public static readonly Meldanix.Data.IntegerColumn CHTNUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("chtnum",_tableDef);
public static readonly Meldanix.Data.IntegerColumn MEDSERVICENUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("medservicenum",_tableDef);
public static readonly Meldanix.Data.IntegerColumn DISPOSITION=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("disposition",_tableDef);
public static readonly Meldanix.Data.CurrencyColumn TOTALCHARGES=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("totalcharges",_tableDef);
public static readonly Meldanix.Data.CharColumn FINANCIALCLASS=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("financialclass",_tableDef);
public static readonly Meldanix.Data.IntegerColumn ADMITSOURCE=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("admitsource",_tableDef);
public static readonly Meldanix.Data.IntegerColumn MEDPAYORNUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("medpayornum",_tableDef);
public static readonly Meldanix.Data.CharColumn CHTDISPOSITION=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("chtdisposition",_tableDef);
public static readonly Meldanix.Data.CharColumn ADMITSRC=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("admitsrc",_tableDef);
public static readonly Meldanix.Data.IntegerColumn REFERPHYSNUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("referphysnum",_tableDef);
public static readonly Meldanix.Data.IntegerColumn PRIMCAREPHYSNUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("primcarephysnum",_tableDef);
public static readonly Meldanix.Data.CharColumn PTROOM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ptroom",_tableDef);
public static readonly Meldanix.Data.IntegerColumn FLAGS=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags",_tableDef);
/// <summary>
/// The thirteen columns in field order. A new column needs an entry here, plus a field, a property,
/// a ColumnNames constant, a MapColumn call and a slot in initTableDef.
/// </summary>
public static readonly Meldanix.Data.AllColumns All=Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{CHTNUM,MEDSERVICENUM,DISPOSITION,TOTALCHARGES,FINANCIALCLASS,ADMITSOURCE,MEDPAYORNUM,CHTDISPOSITION,ADMITSRC,REFERPHYSNUM,PRIMCAREPHYSNUM,PTROOM,FLAGS});
}
public static class ColumnNames{
public const string CHTNUM="chtnum";
public const string MEDSERVICENUM="medservicenum";
public const string DISPOSITION="disposition";
public const string TOTALCHARGES="totalcharges";
public const string FINANCIALCLASS="financialclass";
public const string ADMITSOURCE="admitsource";
public const string MEDPAYORNUM="medpayornum";
public const string CHTDISPOSITION="chtdisposition";
public const string ADMITSRC="admitsrc";
public const string REFERPHYSNUM="referphysnum";
public const string PRIMCAREPHYSNUM="primcarephysnum";
public const string PTROOM="ptroom";
public const string FLAGS="flags";
}
/// <summary>
/// Lazily caches "chtextension", the class name and also the table name passed in initTableDef;
/// racing first reads store the same string.
/// </summary>
public static string TableName{get{if(_tableName==null){_tableName=typeof(chtextension).Name;}return _tableName;}}
/// <summary>
/// Thirteen MapColumn calls, one per field in initTableDef's order; the mapper writes these fields
/// directly, bypassing the property setters.
/// </summary>
protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder){builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=>{objectMapper.MapColumn(ref _chtnum,Columns.CHTNUM);objectMapper.MapColumn(ref _medservicenum,Columns.MEDSERVICENUM);objectMapper.MapColumn(ref _disposition,Columns.DISPOSITION);objectMapper.MapColumn(ref _totalcharges,Columns.TOTALCHARGES);objectMapper.MapColumn(ref _financialclass,Columns.FINANCIALCLASS);objectMapper.MapColumn(ref _admitsource,Columns.ADMITSOURCE);objectMapper.MapColumn(ref _medpayornum,Columns.MEDPAYORNUM);objectMapper.MapColumn(ref _chtdisposition,Columns.CHTDISPOSITION);objectMapper.MapColumn(ref _admitsrc,Columns.ADMITSRC);objectMapper.MapColumn(ref _referphysnum,Columns.REFERPHYSNUM);objectMapper.MapColumn(ref _primcarephysnum,Columns.PRIMCAREPHYSNUM);objectMapper.MapColumn(ref _ptroom,Columns.PTROOM);objectMapper.MapColumn(ref _flags,Columns.FLAGS);});}
/// <summary>
/// Empty for any data source; no column below is primary or identity, and each MaxNumKey is 0.
/// </summary>
public override void SetMaxnumKey(string dataSourceName){}
public override bool UseNonStandardKeyGeneration{get{return false;}}
/// <summary>
/// The array length 13 has to equal the slots filled below. A larger array leaves null entries, and
/// a smaller one throws during static initialization.
/// </summary>
internal static Meldanix.Data.TableDefinition initTableDef(){Meldanix.Data.ColumnDefinition[] columns=new Meldanix.Data.ColumnDefinition[13];
columns[0]=new Meldanix.Data.ColumnDefinition("chtnum",Meldanix.Data.DataType.Integer);
// Property holds the exact backing field name, so it must change with any field rename.
columns[0].Property="_chtnum";columns[0].IsPrimary=false;columns[0].IsIdentity=false;columns[0].MaxNumKey=0;
columns[1]=new Meldanix.Data.ColumnDefinition("medservicenum",Meldanix.Data.DataType.Integer);
columns[1].Property="_medservicenum";columns[1].IsPrimary=false;columns[1].IsIdentity=false;columns[1].MaxNumKey=0;
columns[2]=new Meldanix.Data.ColumnDefinition("disposition",Meldanix.Data.DataType.Integer);
columns[2].Property="_disposition";columns[2].IsPrimary=false;columns[2].IsIdentity=false;columns[2].MaxNumKey=0;
columns[3]=new Meldanix.Data.ColumnDefinition("totalcharges",Meldanix.Data.DataType.Currency);
columns[3].Property="_totalcharges";columns[3].IsPrimary=false;columns[3].IsIdentity=false;columns[3].MaxNumKey=0;
columns[4]=new Meldanix.Data.ColumnDefinition("financialclass",Meldanix.Data.DataType.Char,50L);
columns[4].Property="_financialclass";columns[4].IsPrimary=false;columns[4].IsIdentity=false;columns[4].MaxNumKey=0;
columns[5]=new Meldanix.Data.ColumnDefinition("admitsource",Meldanix.Data.DataType.Integer);
columns[5].Property="_admitsource";columns[5].IsPrimary=false;columns[5].IsIdentity=false;columns[5].MaxNumKey=0;
columns[6]=new Meldanix.Data.ColumnDefinition("medpayornum",Meldanix.Data.DataType.Integer);
columns[6].Property="_medpayornum";columns[6].IsPrimary=false;columns[6].IsIdentity=false;columns[6].MaxNumKey=0;
columns[7]=new Meldanix.Data.ColumnDefinition("chtdisposition",Meldanix.Data.DataType.Char,50L);
columns[7].Property="_chtdisposition";columns[7].IsPrimary=false;columns[7].IsIdentity=false;columns[7].MaxNumKey=0;
columns[8]=new Meldanix.Data.ColumnDefinition("admitsrc",Meldanix.Data.DataType.Char,50L);
columns[8].Property="_admitsrc";columns[8].IsPrimary=false;columns[8].IsIdentity=false;columns[8].MaxNumKey=0;
columns[9]=new Meldanix.Data.ColumnDefinition("referphysnum",Meldanix.Data.DataType.Integer);
columns[9].Property="_referphysnum";columns[9].IsPrimary=false;columns[9].IsIdentity=false;columns[9].MaxNumKey=0;
columns[10]=new Meldanix.Data.ColumnDefinition("primcarephysnum",Meldanix.Data.DataType.Integer);
columns[10].Property="_primcarephysnum";columns[10].IsPrimary=false;columns[10].IsIdentity=false;columns[10].MaxNumKey=0;
// ptroom is declared 20 long, shorter than the other Char columns at 50.
columns[11]=new Meldanix.Data.ColumnDefinition("ptroom",Meldanix.Data.DataType.Char,20L);
columns[11].Property="_ptroom";columns[11].IsPrimary=false;columns[11].IsIdentity=false;columns[11].MaxNumKey=0;
columns[12]=new Meldanix.Data.ColumnDefinition("flags",Meldanix.Data.DataType.Integer);
columns[12].Property="_flags";columns[12].IsPrimary=false;columns[12].IsIdentity=false;columns[12].MaxNumKey=0;
Meldanix.Data.IndexDefinition[] indexes=new Meldanix.Data.IndexDefinition[1];
// One index, on chtnum only.
indexes[0]=new Meldanix.Data.IndexDefinition("chtextension1",new Meldanix.Data.ColumnDefinition[]{columns[0]},Meldanix.Data.DbSpace.Default);
// Unique, so no two chtextension rows may share a chtnum.
indexes[0].IsUnique=true;
// The table name passed here matches TableName, and the type argument ties the definition back to
// chtextension.
return new Meldanix.Data.TableDefinition("chtextension",columns,indexes,Meldanix.Data.DbSpace.Default,typeof(chtextension),"dranerel");
}
[global::System.NonSerialized] private static Meldanix.Data.TableDefinition _tableDef=initTableDef();
/// <summary>
/// Leaves numbers at zero and strings at the shared default; values arrive later through the mapper
/// or the setters.
/// </summary>
public chtextension(){}
}
}
