/*
 * Holds one row of the ammeetxspeaker table: four integer fields and one long text field. The
 * table definition is built once in a static initializer and shared by GetTableDefinition and the
 * nested Columns class. InitializeColumns pairs those typed columns with the private fields for
 * the base class's mapper. Property setters pass each new value with its column name to
 * setFieldIfDifferent. No column is marked primary and SetMaxnumKey generates nothing, so this
 * definition declares no key at all.
 */
using System;
using Meldanix.Data;
namespace FenteLor { 
[Serializable]
public sealed class ammeetxspeaker : DataObject { 
	private long _ammeetingnum;
	private long _amspeakernum;
	private long _amremainingtime;
	private long _amelapsedtime;
	/// <summary>
	/// Starts at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new object holds that
	/// value until notes are set.
	/// </summary>
	private string _amspeakernotes = Common.Default.ONBASE_DEFAULT_STRING; 
	/// <summary>
	/// Built once per type on first use and shared by GetTableDefinition and every entry in
	/// Columns.
	/// </summary>
	[NonSerialized()] private static TableDefinition _tableDef = initTableDef(); 
	private static string _tableName; 

	protected internal override TableDefinition GetTableDefinition() {
	return _tableDef;
	}
	public long ammeetingnum {
		get { return _ammeetingnum; }
		set { setFieldIfDifferent(ref _ammeetingnum, value, "ammeetingnum"); }
	}
	public long amspeakernum {
		get { return _amspeakernum; }
		set { setFieldIfDifferent(ref _amspeakernum, value, "amspeakernum"); }
	}
	public long amremainingtime {
		get { return _amremainingtime; }
		set { setFieldIfDifferent(ref _amremainingtime, value, "amremainingtime"); }
	}
	public long amelapsedtime {
		get { return _amelapsedtime; }
		set { setFieldIfDifferent(ref _amelapsedtime, value, "amelapsedtime"); }
	}
	public string amspeakernotes {
		get { return _amspeakernotes; }
		set { setFieldIfDifferent(ref _amspeakernotes, value, "amspeakernotes"); }
	}

	public static string TableName { 
		get { 
			if (_tableName == null) {
				// Filled on first read from the type's name, which matches the table name passed
				// to TableDefinition below.
				_tableName = typeof(FenteLor.ammeetxspeaker).Name;
			}
			return _tableName; 
		} 
	} 

	public static class Columns {
		public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", _tableDef); 
		public static readonly IntegerColumn AMSPEAKERNUM = DatabaseColumn.Create<IntegerColumn>("amspeakernum", _tableDef); 
		public static readonly IntegerColumn AMREMAININGTIME = DatabaseColumn.Create<IntegerColumn>("amremainingtime", _tableDef); 
		public static readonly IntegerColumn AMELAPSEDTIME = DatabaseColumn.Create<IntegerColumn>("amelapsedtime", _tableDef); 
		/// <summary>
		/// Declared as a VarcharColumn, while initTableDef defines the column as LONGVARCHAR with a
		/// length of 64000.
		/// </summary>
		public static readonly VarcharColumn AMSPEAKERNOTES = DatabaseColumn.Create<VarcharColumn>("amspeakernotes", _tableDef); 
		/// <summary>
		/// Column order here follows the cols array in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {AMMEETINGNUM,AMSPEAKERNUM,AMREMAININGTIME,AMELAPSEDTIME,AMSPEAKERNOTES}); 
	}
       public static class ColumnNames {
          public const string AMMEETINGNUM = "ammeetingnum"; 
          public const string AMSPEAKERNUM = "amspeakernum"; 
          public const string AMREMAININGTIME = "amremainingtime"; 
          public const string AMELAPSEDTIME = "amelapsedtime"; 
          public const string AMSPEAKERNOTES = "amspeakernotes"; 
        }
	#region Assembly Internal Methods

	internal static TableDefinition initTableDef() { 
	ColumnDefinition[] cols = new ColumnDefinition[5];
	cols[0] = new ColumnDefinition("ammeetingnum", DataType.INTEGER); 
// Holds the backing field's name as text, which a compiler rename of the field does not update.
cols[0].Property = "_ammeetingnum"; 
// IsPrimary is false for all five columns of this table, so the definition names no key.
cols[0].IsPrimary =  false; 
cols[0].IsIdentity =  false; 
cols[0].MaxNumKey = 0; 

	cols[1] = new ColumnDefinition("amspeakernum", DataType.INTEGER); 
cols[1].Property = "_amspeakernum"; 
cols[1].IsPrimary =  false; 
cols[1].IsIdentity =  false; 
cols[1].MaxNumKey = 0; 

	cols[2] = new ColumnDefinition("amremainingtime", DataType.INTEGER); 
cols[2].Property = "_amremainingtime"; 
cols[2].IsPrimary =  false; 
cols[2].IsIdentity =  false; 
cols[2].MaxNumKey = 0; 

	cols[3] = new ColumnDefinition("amelapsedtime", DataType.INTEGER); 
cols[3].Property = "_amelapsedtime"; 
cols[3].IsPrimary =  false; 
cols[3].IsIdentity =  false; 
cols[3].MaxNumKey = 0; 

	// The only text column, declared LONGVARCHAR with length 64000; every other column here is
	// INTEGER.
	cols[4] = new ColumnDefinition("amspeakernotes", DataType.LONGVARCHAR, 64000); 
cols[4].Property = "_amspeakernotes"; 
cols[4].IsPrimary =  false; 
cols[4].IsIdentity =  false; 
cols[4].MaxNumKey = 0; 

	IndexDefinition[] indexes = new IndexDefinition[1]; 
	// The single index covers ammeetingnum through its position cols[0] and does not set IsUnique.
	indexes[0] = new IndexDefinition("ammeetxspeaker1", new ColumnDefinition[] {cols[0]},DbSpace.UserDefinedTable); 

	return new TableDefinition("ammeetxspeaker", cols, indexes, DbSpace.UserDefinedTable, typeof(FenteLor.ammeetxspeaker),"dranerel");
	} 	
public ammeetxspeaker() {}
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(
		(objectMapper) => { 
	// Fields are passed by ref, so the mapper reads and writes them directly without going through
	// the property setters.
	objectMapper.MapColumn(ref this._ammeetingnum, Columns.AMMEETINGNUM); 
	objectMapper.MapColumn(ref this._amspeakernum, Columns.AMSPEAKERNUM); 
	objectMapper.MapColumn(ref this._amremainingtime, Columns.AMREMAININGTIME); 
	objectMapper.MapColumn(ref this._amelapsedtime, Columns.AMELAPSEDTIME); 
	objectMapper.MapColumn(ref this._amspeakernotes, Columns.AMSPEAKERNOTES); 
	}); 
	} 
/// <summary>
/// All MaxNumKey values are 0 and this override is empty, so saving a speaker row assigns no
/// generated number.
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
