/*
 * Holds one row of the ammember table: four integer fields and five fixed-width character fields.
 * A static initializer builds the table definition once. The nested Columns class binds typed
 * columns to it, and InitializeColumns pairs those columns with the private fields for the base
 * class's mapper. Property setters pass each value with its column name to setFieldIfDifferent.
 * ammembernum is the only primary column and has a unique index. SetMaxnumKey fills it from
 * KeyGenerator while it is still 0, so callers may either set a key themselves or leave it to be
 * generated.
 */
using System;
using Meldanix.Data;
namespace FenteLor { 
[Serializable]
public sealed class ammember : DataObject { 
	private long _ammembernum;
	private long _primarycontact;
	private long _usernum;
	private long _flags;
	/// <summary>
	/// All five text fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null.
	/// </summary>
	private string _membertitle = Common.Default.ONBASE_DEFAULT_STRING; 
	private string _memberprefix = Common.Default.ONBASE_DEFAULT_STRING; 
	private string _firstname = Common.Default.ONBASE_DEFAULT_STRING; 
	private string _lastname = Common.Default.ONBASE_DEFAULT_STRING; 
	private string _middlename = Common.Default.ONBASE_DEFAULT_STRING; 
	/// <summary>
	/// Built once per type on first use and shared by GetTableDefinition and every entry in
	/// Columns.
	/// </summary>
	[NonSerialized()] private static TableDefinition _tableDef = initTableDef(); 
	private static string _tableName; 

	protected internal override TableDefinition GetTableDefinition() {
	return _tableDef;
	}
	public long ammembernum {
		get { return _ammembernum; }
		set { setFieldIfDifferent(ref _ammembernum, value, "ammembernum"); }
	}
	public long primarycontact {
		get { return _primarycontact; }
		set { setFieldIfDifferent(ref _primarycontact, value, "primarycontact"); }
	}
	public long usernum {
		get { return _usernum; }
		set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
	}
	public long flags {
		get { return _flags; }
		set { setFieldIfDifferent(ref _flags, value, "flags"); }
	}
	public string membertitle {
		get { return _membertitle; }
		set { setFieldIfDifferent(ref _membertitle, value, "membertitle"); }
	}
	public string memberprefix {
		get { return _memberprefix; }
		set { setFieldIfDifferent(ref _memberprefix, value, "memberprefix"); }
	}
	public string firstname {
		get { return _firstname; }
		set { setFieldIfDifferent(ref _firstname, value, "firstname"); }
	}
	public string lastname {
		get { return _lastname; }
		set { setFieldIfDifferent(ref _lastname, value, "lastname"); }
	}
	public string middlename {
		get { return _middlename; }
		set { setFieldIfDifferent(ref _middlename, value, "middlename"); }
	}

	public static string TableName { 
		get { 
			if (_tableName == null) {
				// Filled on first read from the type's name, which matches the table name passed
				// to TableDefinition below.
				_tableName = typeof(FenteLor.ammember).Name;
			}
			return _tableName; 
		} 
	} 

	public static class Columns {
		public static readonly IntegerColumn AMMEMBERNUM = DatabaseColumn.Create<IntegerColumn>("ammembernum", _tableDef); 
		public static readonly IntegerColumn PRIMARYCONTACT = DatabaseColumn.Create<IntegerColumn>("primarycontact", _tableDef); 
		public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef); 
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef); 
		/// <summary>
		/// CharColumn matches the CHAR type these five columns get in initTableDef.
		/// </summary>
		public static readonly CharColumn MEMBERTITLE = DatabaseColumn.Create<CharColumn>("membertitle", _tableDef); 
		public static readonly CharColumn MEMBERPREFIX = DatabaseColumn.Create<CharColumn>("memberprefix", _tableDef); 
		public static readonly CharColumn FIRSTNAME = DatabaseColumn.Create<CharColumn>("firstname", _tableDef); 
		public static readonly CharColumn LASTNAME = DatabaseColumn.Create<CharColumn>("lastname", _tableDef); 
		public static readonly CharColumn MIDDLENAME = DatabaseColumn.Create<CharColumn>("middlename", _tableDef); 
		/// <summary>
		/// Column order here follows the cols array in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {AMMEMBERNUM,PRIMARYCONTACT,USERNUM,FLAGS,MEMBERTITLE,MEMBERPREFIX,FIRSTNAME,LASTNAME,MIDDLENAME}); 
	}
       public static class ColumnNames {
          public const string AMMEMBERNUM = "ammembernum"; 
          public const string PRIMARYCONTACT = "primarycontact"; 
          public const string USERNUM = "usernum"; 
          public const string FLAGS = "flags"; 
          public const string MEMBERTITLE = "membertitle"; 
          public const string MEMBERPREFIX = "memberprefix"; 
          public const string FIRSTNAME = "firstname"; 
          public const string LASTNAME = "lastname"; 
          public const string MIDDLENAME = "middlename"; 
        }
	#region Assembly Internal Methods

	internal static TableDefinition initTableDef() { 
	ColumnDefinition[] cols = new ColumnDefinition[9];
	cols[0] = new ColumnDefinition("ammembernum", DataType.INTEGER); 
// Holds the backing field's name as text, which a compiler rename of the field does not update.
cols[0].Property = "_ammembernum"; 
// The only primary column and the only one with a nonzero MaxNumKey; SetMaxnumKey generates its
// value.
cols[0].IsPrimary =  true; 
cols[0].IsIdentity =  false; 
cols[0].MaxNumKey = 371; 

	cols[1] = new ColumnDefinition("primarycontact", DataType.INTEGER); 
cols[1].Property = "_primarycontact"; 
cols[1].IsPrimary =  false; 
cols[1].IsIdentity =  false; 
cols[1].MaxNumKey = 0; 

	cols[2] = new ColumnDefinition("usernum", DataType.INTEGER); 
cols[2].Property = "_usernum"; 
cols[2].IsPrimary =  false; 
cols[2].IsIdentity =  false; 
cols[2].MaxNumKey = 0; 

	cols[3] = new ColumnDefinition("flags", DataType.INTEGER); 
cols[3].Property = "_flags"; 
cols[3].IsPrimary =  false; 
cols[3].IsIdentity =  false; 
cols[3].MaxNumKey = 0; 

	// Fixed widths: 50 here and for the first, last and middle name columns, and 25 for
	// memberprefix.
	cols[4] = new ColumnDefinition("membertitle", DataType.CHAR, 50); 
cols[4].Property = "_membertitle"; 
cols[4].IsPrimary =  false; 
cols[4].IsIdentity =  false; 
cols[4].MaxNumKey = 0; 

	cols[5] = new ColumnDefinition("memberprefix", DataType.CHAR, 25); 
cols[5].Property = "_memberprefix"; 
cols[5].IsPrimary =  false; 
cols[5].IsIdentity =  false; 
cols[5].MaxNumKey = 0; 

	cols[6] = new ColumnDefinition("firstname", DataType.CHAR, 50); 
cols[6].Property = "_firstname"; 
cols[6].IsPrimary =  false; 
cols[6].IsIdentity =  false; 
cols[6].MaxNumKey = 0; 

	cols[7] = new ColumnDefinition("lastname", DataType.CHAR, 50); 
cols[7].Property = "_lastname"; 
cols[7].IsPrimary =  false; 
cols[7].IsIdentity =  false; 
cols[7].MaxNumKey = 0; 

	cols[8] = new ColumnDefinition("middlename", DataType.CHAR, 50); 
cols[8].Property = "_middlename"; 
cols[8].IsPrimary =  false; 
cols[8].IsIdentity =  false; 
cols[8].MaxNumKey = 0; 

	IndexDefinition[] indexes = new IndexDefinition[2]; 
	// Indexes pick columns by array position; this unique index covers the key column ammembernum.
	indexes[0] = new IndexDefinition("ammember1", new ColumnDefinition[] {cols[0]},DbSpace.UserDefinedTable); 
	indexes[0].IsUnique = true; 
	// Covers usernum through cols[2] and does not set IsUnique.
	indexes[1] = new IndexDefinition("ammember2", new ColumnDefinition[] {cols[2]},DbSpace.UserDefinedTable); 

	return new TableDefinition("ammember", cols, indexes, DbSpace.UserDefinedTable, typeof(FenteLor.ammember),"dranerel");
	} 	
public ammember() {}
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(
		(objectMapper) => { 
	// Fields are passed by ref, so the mapper reads and writes them directly without going through
	// the property setters.
	objectMapper.MapColumn(ref this._ammembernum, Columns.AMMEMBERNUM); 
	objectMapper.MapColumn(ref this._primarycontact, Columns.PRIMARYCONTACT); 
	objectMapper.MapColumn(ref this._usernum, Columns.USERNUM); 
	objectMapper.MapColumn(ref this._flags, Columns.FLAGS); 
	objectMapper.MapColumn(ref this._membertitle, Columns.MEMBERTITLE); 
	objectMapper.MapColumn(ref this._memberprefix, Columns.MEMBERPREFIX); 
	objectMapper.MapColumn(ref this._firstname, Columns.FIRSTNAME); 
	objectMapper.MapColumn(ref this._lastname, Columns.LASTNAME); 
	objectMapper.MapColumn(ref this._middlename, Columns.MIDDLENAME); 
	}); 
	} 
public override void SetMaxnumKey(string dataSourceName)
{
// A key is generated only while ammembernum is 0. A new ammember keeps its default 0, so it gets a
// key from GenerateLegacyKey for LegacyKeys.AMMemberNum in the given data source. One already
// holding 42 stays 42, and a second call after generation changes nothing.
if(this.ammembernum==0)
{
    // The key is assigned through the property rather than the field, so it passes through
    // setFieldIfDifferent like any other change.
    this.ammembernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMemberNum);
}

}
public override bool UseNonStandardKeyGeneration
{
    // Returns false, the same as every other table in this group.
    get { return false; }
}
	#endregion
}
}
