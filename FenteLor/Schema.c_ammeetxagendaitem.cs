/*
 * Holds one row of the ammeetxagendaitem table as four integer fields. A static initializer builds
 * the table definition once through initTableDef. The nested Columns class binds typed column
 * objects to that same definition, so touching Columns first still runs the outer class's static
 * setup. InitializeColumns pairs each private field with its column for the base class's mapper,
 * and each property setter passes the new value and its column name to setFieldIfDifferent.
 * SetMaxnumKey is empty, so the three key columns keep whatever values the caller gave them.
 */
using System;
using Meldanix.Data;
namespace FenteLor { 
[Serializable]
public sealed class ammeetxagendaitem : DataObject { 
	private long _agendaitemnum;
	private long _agendasectionnum;
	private long _ammeetingnum;
	private long _seqnum;
	/// <summary>
	/// Built once per type on first use; GetTableDefinition and every entry in Columns share this
	/// single instance.
	/// </summary>
	[NonSerialized()] private static TableDefinition _tableDef = initTableDef(); 
	private static string _tableName; 

	protected internal override TableDefinition GetTableDefinition() {
	return _tableDef;
	}
	public long agendaitemnum {
		get { return _agendaitemnum; }
		set { setFieldIfDifferent(ref _agendaitemnum, value, "agendaitemnum"); }
	}
	public long agendasectionnum {
		get { return _agendasectionnum; }
		set { setFieldIfDifferent(ref _agendasectionnum, value, "agendasectionnum"); }
	}
	public long ammeetingnum {
		get { return _ammeetingnum; }
		set { setFieldIfDifferent(ref _ammeetingnum, value, "ammeetingnum"); }
	}
	public long seqnum {
		get { return _seqnum; }
		set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
	}

	public static string TableName { 
		get { 
			// Filled on first read from the type's name, which is the same text as the table name
			// given to TableDefinition in initTableDef.
			if (_tableName == null) {
				_tableName = typeof(FenteLor.ammeetxagendaitem).Name;
			}
			return _tableName; 
		} 
	} 

	public static class Columns {
		public static readonly IntegerColumn AGENDAITEMNUM = DatabaseColumn.Create<IntegerColumn>("agendaitemnum", _tableDef); 
		public static readonly IntegerColumn AGENDASECTIONNUM = DatabaseColumn.Create<IntegerColumn>("agendasectionnum", _tableDef); 
		public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", _tableDef); 
		public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef); 
		/// <summary>
		/// Lists the columns in the same order as the cols array in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {AGENDAITEMNUM,AGENDASECTIONNUM,AMMEETINGNUM,SEQNUM}); 
	}
       public static class ColumnNames {
          public const string AGENDAITEMNUM = "agendaitemnum"; 
          public const string AGENDASECTIONNUM = "agendasectionnum"; 
          public const string AMMEETINGNUM = "ammeetingnum"; 
          public const string SEQNUM = "seqnum"; 
        }
	#region Assembly Internal Methods

	internal static TableDefinition initTableDef() { 
	ColumnDefinition[] cols = new ColumnDefinition[4];
	cols[0] = new ColumnDefinition("agendaitemnum", DataType.INTEGER); 
// Holds the backing field's name as text, which a compiler rename of the field does not update.
cols[0].Property = "_agendaitemnum"; 
// agendaitemnum, agendasectionnum and ammeetingnum are all marked primary, so together they form
// the key; seqnum is outside it.
cols[0].IsPrimary =  true; 
cols[0].IsIdentity =  false; 
cols[0].MaxNumKey = 0; 

	cols[1] = new ColumnDefinition("agendasectionnum", DataType.INTEGER); 
cols[1].Property = "_agendasectionnum"; 
cols[1].IsPrimary =  true; 
cols[1].IsIdentity =  false; 
cols[1].MaxNumKey = 0; 

	cols[2] = new ColumnDefinition("ammeetingnum", DataType.INTEGER); 
cols[2].Property = "_ammeetingnum"; 
cols[2].IsPrimary =  true; 
cols[2].IsIdentity =  false; 
cols[2].MaxNumKey = 0; 

	cols[3] = new ColumnDefinition("seqnum", DataType.INTEGER); 
cols[3].Property = "_seqnum"; 
cols[3].IsPrimary =  false; 
cols[3].IsIdentity =  false; 
cols[3].MaxNumKey = 0; 

	IndexDefinition[] indexes = new IndexDefinition[2]; 
	// Indexes pick columns by array position: this one covers ammeetingnum then agendasectionnum,
	// so reordering cols would change what it covers. Neither index sets IsUnique.
	indexes[0] = new IndexDefinition("ammeetxagendaitem1", new ColumnDefinition[] {cols[2],cols[1]},DbSpace.UserDefinedTable); 
	indexes[1] = new IndexDefinition("ammeetxagendaitem2", new ColumnDefinition[] {cols[0]},DbSpace.UserDefinedTable); 

	return new TableDefinition("ammeetxagendaitem", cols, indexes, DbSpace.UserDefinedTable, typeof(FenteLor.ammeetxagendaitem),"dranerel");
	} 	
public ammeetxagendaitem() {}
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(
		(objectMapper) => { 
	// Fields are passed by ref, so the mapper reads and writes them directly without going through
	// the property setters.
	objectMapper.MapColumn(ref this._agendaitemnum, Columns.AGENDAITEMNUM); 
	objectMapper.MapColumn(ref this._agendasectionnum, Columns.AGENDASECTIONNUM); 
	objectMapper.MapColumn(ref this._ammeetingnum, Columns.AMMEETINGNUM); 
	objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM); 
	}); 
	} 
/// <summary>
/// Every MaxNumKey here is 0 and this override does nothing, so no key is generated and the key
/// columns keep the values already set.
/// </summary>
public override void SetMaxnumKey(string dataSourceName)
{


}
public override bool UseNonStandardKeyGeneration
{
    get { return false; }
}
	#endregion
}
}
