/*
 * Maps one row of the chtdeletedxprocedure table, with the three integer columns chtnum,
 * medprocnum and seqnum, onto a serializable data object. It has the same shape as
 * chtdeletedxdiagnosis with medprocnum in place of diagnum. Properties route changes through the
 * base class by column name, InitializeColumns binds the fields to the typed Columns entries, and
 * initTableDef builds the one static definition they and GetTableDefinition use.
 */
namespace FenteLor{[global::System.Serializable]public sealed class chtdeletedxprocedure:Meldanix.Data.DataObject{
private long _chtnum;
private long _medprocnum;
private long _seqnum;
private static string _tableName;
protected internal override Meldanix.Data.TableDefinition GetTableDefinition(){return _tableDef;}
public long chtnum{get{return _chtnum;}set{base.setFieldIfDifferent<long>(ref _chtnum,value,"chtnum");}}
public long medprocnum{get{return _medprocnum;}set{base.setFieldIfDifferent<long>(ref _medprocnum,value,"medprocnum");}}
public long seqnum{get{return _seqnum;}set{base.setFieldIfDifferent<long>(ref _seqnum,value,"seqnum");}}
public static class Columns{
public static readonly Meldanix.Data.IntegerColumn CHTNUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("chtnum",_tableDef);
public static readonly Meldanix.Data.IntegerColumn MEDPROCNUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("medprocnum",_tableDef);
public static readonly Meldanix.Data.IntegerColumn SEQNUM=Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum",_tableDef);
public static readonly Meldanix.Data.AllColumns All=Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{CHTNUM,MEDPROCNUM,SEQNUM});
}
public static class ColumnNames{
public const string CHTNUM="chtnum";
public const string MEDPROCNUM="medprocnum";
public const string SEQNUM="seqnum";
}
public static string TableName{get{if(_tableName==null){_tableName=typeof(chtdeletedxprocedure).Name;}return _tableName;}}
/// <summary>
/// Binds each of the three fields by reference to its column, in initTableDef's order; a field left
/// out here would not be filled by the mapper.
/// </summary>
protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder){builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=>{objectMapper.MapColumn(ref _chtnum,Columns.CHTNUM);objectMapper.MapColumn(ref _medprocnum,Columns.MEDPROCNUM);objectMapper.MapColumn(ref _seqnum,Columns.SEQNUM);});}
public override void SetMaxnumKey(string dataSourceName){}
public override bool UseNonStandardKeyGeneration{get{return false;}}
/// <summary>
/// Three slots for three columns; a new column needs a larger array, a matching field, a property
/// and a MapColumn call.
/// </summary>
internal static Meldanix.Data.TableDefinition initTableDef(){Meldanix.Data.ColumnDefinition[] columns=new Meldanix.Data.ColumnDefinition[3];
columns[0]=new Meldanix.Data.ColumnDefinition("chtnum",Meldanix.Data.DataType.Integer);
columns[0].Property="_chtnum";columns[0].IsPrimary=false;columns[0].IsIdentity=false;columns[0].MaxNumKey=0;
columns[1]=new Meldanix.Data.ColumnDefinition("medprocnum",Meldanix.Data.DataType.Integer);
columns[1].Property="_medprocnum";columns[1].IsPrimary=false;columns[1].IsIdentity=false;columns[1].MaxNumKey=0;
columns[2]=new Meldanix.Data.ColumnDefinition("seqnum",Meldanix.Data.DataType.Integer);
columns[2].Property="_seqnum";columns[2].IsPrimary=false;columns[2].IsIdentity=false;columns[2].MaxNumKey=0;
Meldanix.Data.IndexDefinition[] indexes=new Meldanix.Data.IndexDefinition[1];
// A single index on chtnum alone. IsUnique is not set here, unlike on chtextension, so several
// rows may share one chtnum as far as this definition goes.
indexes[0]=new Meldanix.Data.IndexDefinition("chtdeletedxprocedure1",new Meldanix.Data.ColumnDefinition[]{columns[0]},Meldanix.Data.DbSpace.Default);
return new Meldanix.Data.TableDefinition("chtdeletedxprocedure",columns,indexes,Meldanix.Data.DbSpace.Default,typeof(chtdeletedxprocedure),"dranerel");
}
/// <summary>
/// Created once when the type initializes; GetTableDefinition returns this same object to every
/// instance.
/// </summary>
[global::System.NonSerialized] private static Meldanix.Data.TableDefinition _tableDef=initTableDef();
public chtdeletedxprocedure(){}
}
}
