/*
 * Maps one row of the chtdeletedextension table onto a serializable data object with nine values.
 * Each property setter passes its backing field, the new value and the column name to the base
 * class's setFieldIfDifferent. InitializeColumns binds the same fields by reference to the typed
 * columns in Columns so the base class's mapper can fill them. initTableDef builds the layout once
 * into a static definition that GetTableDefinition returns and each Columns entry is created from.
 * No key is generated: no column is primary or identity, and SetMaxnumKey does nothing.
 */
namespace FenteLor{[global::System.Serializable]public sealed class chtdeletedextension:Meldanix.Data.DataObject{
private long _chtnum;
private long _medservicenum;
private long _disposition;
private decimal _totalcharges;
/// <summary>
/// String fields start from the shared FenteLor.Common.Default value rather than null, so a new
/// object returns that value from these properties until the mapper or a setter replaces it.
/// </summary>
private string _financialclass=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
private long _admitsource;
private long _medpayornum;
private string _chtdisposition=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
private string _admitsrc=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
private static string _tableName;
protected internal override Meldanix.Data.TableDefinition GetTableDefinition(){return _tableDef;}
/// <summary>
/// The name string given to setFieldIfDifferent is spelled like the column in ColumnNames and
/// initTableDef; keep all three identical when renaming a column.
/// </summary>
public long chtnum{get{return _chtnum;}set{base.setFieldIfDifferent<long>(ref _chtnum,value,"chtnum");}}
public long medservicenum{get{return _medservicenum;}set{base.setFieldIfDifferent<long>(ref _medservicenum,value,"medservicenum");}}
public long disposition{get{return _disposition;}set{base.setFieldIfDifferent<long>(ref _disposition,value,"disposition");}}
public decimal totalcharges{get{return _totalcharges;}set{base.setFieldIfDifferent<decimal>(ref _totalcharges,value,"totalcharges");}}
public string financialclass{get{return _financialclass;}set{base.setFieldIfDifferent<string>(ref _financialclass,value,"financialclass");}}
public long admitsource{get{return _admitsource;}set{base.setFieldIfDifferent<long>(ref _admitsource,value,"admitsource");}}
public long medpayornum{get{return _medpayornum;}set{base.setFieldIfDifferent<long>(ref _medpayornum,value,"medpayornum");}}
public string chtdisposition{get{return _chtdisposition;}set{base.setFieldIfDifferent<string>(ref _chtdisposition,value,"chtdisposition");}}
public string admitsrc{get{return _admitsrc;}set{base.setFieldIfDifferent<string>(ref _admitsrc,value,"admitsrc");}}
/// <summary>
/// Typed column handles built from _tableDef. The first use of any of them runs this nested class's
/// static setup, which reads the outer _tableDef and so runs initTableDef first. initTableDef does
/// not touch Columns, so the two initializers do not form a cycle.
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
/// <summary>
/// Lists the nine columns in the same order as the fields, the map action and initTableDef; a
/// column added to the table needs an entry here for All to include it.
/// </summary>
public static readonly Meldanix.Data.AllColumns All=Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{CHTNUM,MEDSERVICENUM,DISPOSITION,TOTALCHARGES,FINANCIALCLASS,ADMITSOURCE,MEDPAYORNUM,CHTDISPOSITION,ADMITSRC});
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
}
/// <summary>
/// Yields "chtdeletedextension" from typeof(...).Name. There is no lock, but concurrent first reads
/// can only store the same string, so callers get the same value.
/// </summary>
public static string TableName{get{if(_tableName==null){_tableName=typeof(chtdeletedextension).Name;}return _tableName;}}
/// <summary>
/// Registers one delegate that passes each private field by reference with its Columns entry. The
/// mapper therefore reads and writes the fields directly, without the property setters. The nine
/// calls match the nine columns in initTableDef.
/// </summary>
protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder){builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=>{objectMapper.MapColumn(ref _chtnum,Columns.CHTNUM);objectMapper.MapColumn(ref _medservicenum,Columns.MEDSERVICENUM);objectMapper.MapColumn(ref _disposition,Columns.DISPOSITION);objectMapper.MapColumn(ref _totalcharges,Columns.TOTALCHARGES);objectMapper.MapColumn(ref _financialclass,Columns.FINANCIALCLASS);objectMapper.MapColumn(ref _admitsource,Columns.ADMITSOURCE);objectMapper.MapColumn(ref _medpayornum,Columns.MEDPAYORNUM);objectMapper.MapColumn(ref _chtdisposition,Columns.CHTDISPOSITION);objectMapper.MapColumn(ref _admitsrc,Columns.ADMITSRC);});}
/// <summary>
/// Does nothing for any data source; initTableDef marks no column primary or identity and leaves
/// every MaxNumKey at 0.
/// </summary>
public override void SetMaxnumKey(string dataSourceName){}
public override bool UseNonStandardKeyGeneration{get{return false;}}
/// <summary>
/// The array length 9 must equal the number of slots filled below. A larger array leaves null
/// entries in the definition, and a smaller one throws IndexOutOfRangeException during the type's
/// static initialization.
/// </summary>
internal static Meldanix.Data.TableDefinition initTableDef(){Meldanix.Data.ColumnDefinition[] columns=new Meldanix.Data.ColumnDefinition[9];
columns[0]=new Meldanix.Data.ColumnDefinition("chtnum",Meldanix.Data.DataType.Integer);
// Property names the backing field exactly, underscore included, so a renamed field needs this
// string changed as well.
columns[0].Property="_chtnum";columns[0].IsPrimary=false;columns[0].IsIdentity=false;columns[0].MaxNumKey=0;
columns[1]=new Meldanix.Data.ColumnDefinition("medservicenum",Meldanix.Data.DataType.Integer);
columns[1].Property="_medservicenum";columns[1].IsPrimary=false;columns[1].IsIdentity=false;columns[1].MaxNumKey=0;
columns[2]=new Meldanix.Data.ColumnDefinition("disposition",Meldanix.Data.DataType.Integer);
columns[2].Property="_disposition";columns[2].IsPrimary=false;columns[2].IsIdentity=false;columns[2].MaxNumKey=0;
columns[3]=new Meldanix.Data.ColumnDefinition("totalcharges",Meldanix.Data.DataType.Currency);
columns[3].Property="_totalcharges";columns[3].IsPrimary=false;columns[3].IsIdentity=false;columns[3].MaxNumKey=0;
// Char columns here are declared 50 long; the setters in this class neither trim nor check the
// length.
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
Meldanix.Data.IndexDefinition[] indexes=new Meldanix.Data.IndexDefinition[1];
indexes[0]=new Meldanix.Data.IndexDefinition("chtdeletedextension1",new Meldanix.Data.ColumnDefinition[]{columns[0]},Meldanix.Data.DbSpace.Default);
// Unique, so the table holds at most one row per chtnum.
indexes[0].IsUnique=true;
return new Meldanix.Data.TableDefinition("chtdeletedextension",columns,indexes,Meldanix.Data.DbSpace.Default,typeof(chtdeletedextension),"dranerel");
}
/// <summary>
/// Built once when the type initializes and shared by every instance, GetTableDefinition and each
/// Columns entry.
/// </summary>
[global::System.NonSerialized] private static Meldanix.Data.TableDefinition _tableDef=initTableDef();
public chtdeletedextension(){}
}
}
