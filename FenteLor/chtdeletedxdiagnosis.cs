/*
 * Maps one row of the chtdeletedxdiagnosis table, with the three integer columns chtnum, diagnum
 * and seqnum, onto a serializable data object. Properties send changes to the base class by column
 * name, and InitializeColumns binds the fields by reference to the typed Columns entries.
 * initTableDef builds the static definition that those entries and GetTableDefinition share. No
 * key column is set up, and the index on chtnum is not marked unique.
 */
namespace FenteLor{[global::System.Serializable]public sealed class chtdeletedxdiagnosis:Meldanix.Data.DataObject{
private long _chtnum;
private long _diagnum;
private long _seqnum;
private static string _tableName;
protected internal override Meldanix.Data.TableDefinition GetTableDefinition(){return _tableDef;}
public long chtnum{get{return _chtnum;}set{base.setFieldIfDifferent<long>(ref _chtnum,value,"chtnum");}}
public long diagnum{get{return _diagnum;}set{base.setFieldIfDifferent<long>(ref _diagnum,value,"diagnum");}}
public long seqnum{get{return _seqnum;}set{base.setFieldIfDifferent<long>(ref _seqnum,value,"seqnum");}}
public static class Columns{
public static readonly Meldanix.Data.IntegerColumn CHTNUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("chtnum",_tableDef);
public static readonly Meldanix.Data.IntegerColumn DIAGNUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("diagnum",_tableDef);
public static readonly Meldanix.Data.IntegerColumn SEQNUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum",_tableDef);
public static readonly Meldanix.Data.AllColumns All=Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{CHTNUM,DIAGNUM,SEQNUM});
}
public static class ColumnNames{
public const string CHTNUM="chtnum";
public const string DIAGNUM="diagnum";
public const string SEQNUM="seqnum";
}
public static string TableName{get{if(_tableName==null){_tableName=typeof(chtdeletedxdiagnosis).Name;}return _tableName;}}
/// <summary>
/// Three MapColumn calls, one per field and in the same order as initTableDef's columns; the mapper
/// reaches the fields directly rather than through the setters.
/// </summary>
protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder){builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=>{objectMapper.MapColumn(ref _chtnum,Columns.CHTNUM);objectMapper.MapColumn(ref _diagnum,Columns.DIAGNUM);objectMapper.MapColumn(ref _seqnum,Columns.SEQNUM);});}
public override void SetMaxnumKey(string dataSourceName){}
public override bool UseNonStandardKeyGeneration{get{return false;}}
/// <summary>
/// The array length 3 matches the three slots filled below; changing the column count means
/// changing both.
/// </summary>
internal static Meldanix.Data.TableDefinition initTableDef(){Meldanix.Data.ColumnDefinition[] columns=new Meldanix.Data.ColumnDefinition[3];
columns[0]=new Meldanix.Data.ColumnDefinition("chtnum",Meldanix.Data.DataType.Integer);
columns[0].Property="_chtnum";columns[0].IsPrimary=false;columns[0].IsIdentity=false;columns[0].MaxNumKey=0;
columns[1]=new Meldanix.Data.ColumnDefinition("diagnum",Meldanix.Data.DataType.Integer);
columns[1].Property="_diagnum";columns[1].IsPrimary=false;columns[1].IsIdentity=false;columns[1].MaxNumKey=0;
columns[2]=new Meldanix.Data.ColumnDefinition("seqnum",Meldanix.Data.DataType.Integer);
columns[2].Property="_seqnum";columns[2].IsPrimary=false;columns[2].IsIdentity=false;columns[2].MaxNumKey=0;
Meldanix.Data.IndexDefinition[] indexes=new Meldanix.Data.IndexDefinition[1];
// Indexes chtnum only. Unlike the extension tables, it does not set IsUnique, so this definition
// does not ask for chtnum to be distinct. diagnum and seqnum are not indexed.
indexes[0]=new Meldanix.Data.IndexDefinition("chtdeletedxdiagnosis1",new Meldanix.Data.ColumnDefinition[]{columns[0]},Meldanix.Data.DbSpace.Default);
return new Meldanix.Data.TableDefinition("chtdeletedxdiagnosis",columns,indexes,Meldanix.Data.DbSpace.Default,typeof(chtdeletedxdiagnosis),"dranerel");
}
/// <summary>
/// Built once at type initialization; because Columns reads it, it is in place before any column
/// handle exists.
/// </summary>
[global::System.NonSerialized] private static Meldanix.Data.TableDefinition _tableDef=initTableDef();
public chtdeletedxdiagnosis(){}
}
}
