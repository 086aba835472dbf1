/*
 * Holds one row of the amminute table: a key, an agendaitemnum value, long text, an order number,
 * an event time, a type and flags. The table definition is built once in a static initializer and
 * shared by GetTableDefinition and the nested Columns class. InitializeColumns pairs each private
 * field with its column for the base class's mapper. Setters pass each change with its column name
 * to setFieldIfDifferent. amminutenum is the only primary column, has a unique index, and is
 * generated by SetMaxnumKey from KeyGenerator while it is 0.
 */
using System;
using Meldanix.Data;
namespace FenteLor { 
[Serializable]
public sealed class amminute : DataObject { 
	private long _amminutenum;
	private long _agendaitemnum;
	private string _amminute = Common.Default.ONBASE_DEFAULT_STRING; 
	private long _amaieventordernum;
	/// <summary>
	/// Starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than DateTime's own zero value.
	/// </summary>
	private DateTime _ameventtime = Common.Default.ONBASE_DEFAULT_DATETIME;
	private long _amminutetype;
	private long _flags;
	/// <summary>
	/// Built once per type on first use and shared by GetTableDefinition and every entry in
	/// Columns.
	/// </summary>
	[NonSerialized()] private static TableDefinition _tableDef = initTableDef(); 
	private static string _tableName; 

	protected internal override TableDefinition GetTableDefinition() {
	return _tableDef;
	}
	public long amminutenum {
		get { return _amminutenum; }
		set { setFieldIfDifferent(ref _amminutenum, value, "amminutenum"); }
	}
	public long agendaitemnum {
		get { return _agendaitemnum; }
		set { setFieldIfDifferent(ref _agendaitemnum, value, "agendaitemnum"); }
	}
	/// <summary>
	/// The change is recorded under the column name "amminute", which ColumnNames also uses.
	/// </summary>
	public string amminute_ {
		// A member named amminute would clash with the enclosing class's name, which C# does not
		// allow, so only the property has the trailing underscore; the field and column do not.
		get { return _amminute; }
		set { setFieldIfDifferent(ref _amminute, value, "amminute"); }
	}
	public long amaieventordernum {
		get { return _amaieventordernum; }
		set { setFieldIfDifferent(ref _amaieventordernum, value, "amaieventordernum"); }
	}
	public DateTime ameventtime {
		get { return _ameventtime; }
		set { setFieldIfDifferent(ref _ameventtime, value, "ameventtime"); }
	}
	public long amminutetype {
		get { return _amminutetype; }
		set { setFieldIfDifferent(ref _amminutetype, value, "amminutetype"); }
	}
	public long flags {
		get { return _flags; }
		set { setFieldIfDifferent(ref _flags, value, "flags"); }
	}

	public static string TableName { 
		get { 
			if (_tableName == null) {
				// Filled on first read from the type's name, which matches the table name passed
				// to TableDefinition below.
				_tableName = typeof(FenteLor.amminute).Name;
			}
			return _tableName; 
		} 
	} 

	public static class Columns {
		public static readonly IntegerColumn AMMINUTENUM = DatabaseColumn.Create<IntegerColumn>("amminutenum", _tableDef); 
		public static readonly IntegerColumn AGENDAITEMNUM = DatabaseColumn.Create<IntegerColumn>("agendaitemnum", _tableDef); 
		/// <summary>
		/// Declared as a VarcharColumn, while initTableDef defines the column as LONGVARCHAR with a
		/// length of 64000.
		/// </summary>
		public static readonly VarcharColumn AMMINUTE = DatabaseColumn.Create<VarcharColumn>("amminute", _tableDef); 
		public static readonly IntegerColumn AMAIEVENTORDERNUM = DatabaseColumn.Create<IntegerColumn>("amaieventordernum", _tableDef); 
		/// <summary>
		/// DateTimeColumn matches the DATETIME type that ameventtime gets in initTableDef.
		/// </summary>
		public static readonly DateTimeColumn AMEVENTTIME = DatabaseColumn.Create<DateTimeColumn>("ameventtime", _tableDef); 
		public static readonly IntegerColumn AMMINUTETYPE = DatabaseColumn.Create<IntegerColumn>("amminutetype", _tableDef); 
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef); 
		/// <summary>
		/// Column order here follows the cols array in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {AMMINUTENUM,AGENDAITEMNUM,AMMINUTE,AMAIEVENTORDERNUM,AMEVENTTIME,AMMINUTETYPE,FLAGS}); 
	}
       public static class ColumnNames {
          public const string AMMINUTENUM = "amminutenum"; 
          public const string AGENDAITEMNUM = "agendaitemnum"; 
          public const string AMMINUTE = "amminute"; 
          public const string AMAIEVENTORDERNUM = "amaieventordernum"; 
          public const string AMEVENTTIME = "ameventtime"; 
          public const string AMMINUTETYPE = "amminutetype"; 
          public const string FLAGS = "flags"; 
        }
	#region Assembly Internal Methods

	internal static TableDefinition initTableDef() { 
	ColumnDefinition[] cols = new ColumnDefinition[7];
	cols[0] = new ColumnDefinition("amminutenum", DataType.INTEGER); 
// Holds the backing field's name as text, which a compiler rename of the field does not update.
cols[0].Property = "_amminutenum"; 
// The only primary column and the only one with a nonzero MaxNumKey; SetMaxnumKey generates its
// value.
cols[0].IsPrimary =  true; 
cols[0].IsIdentity =  false; 
cols[0].MaxNumKey = 833; 

	cols[1] = new ColumnDefinition("agendaitemnum", DataType.INTEGER); 
cols[1].Property = "_agendaitemnum"; 
cols[1].IsPrimary =  false; 
cols[1].IsIdentity =  false; 
cols[1].MaxNumKey = 0; 

	cols[2] = new ColumnDefinition("amminute", DataType.LONGVARCHAR, 64000); 
cols[2].Property = "_amminute"; 
cols[2].IsPrimary =  false; 
cols[2].IsIdentity =  false; 
cols[2].MaxNumKey = 0; 

	cols[3] = new ColumnDefinition("amaieventordernum", DataType.INTEGER); 
cols[3].Property = "_amaieventordernum"; 
cols[3].IsPrimary =  false; 
cols[3].IsIdentity =  false; 
cols[3].MaxNumKey = 0; 

	cols[4] = new ColumnDefinition("ameventtime", DataType.DATETIME); 
cols[4].Property = "_ameventtime"; 
cols[4].IsPrimary =  false; 
cols[4].IsIdentity =  false; 
cols[4].MaxNumKey = 0; 

	cols[5] = new ColumnDefinition("amminutetype", DataType.INTEGER); 
cols[5].Property = "_amminutetype"; 
cols[5].IsPrimary =  false; 
cols[5].IsIdentity =  false; 
cols[5].MaxNumKey = 0; 

	cols[6] = new ColumnDefinition("flags", DataType.INTEGER); 
cols[6].Property = "_flags"; 
cols[6].IsPrimary =  false; 
cols[6].IsIdentity =  false; 
cols[6].MaxNumKey = 0; 

	IndexDefinition[] indexes = new IndexDefinition[3]; 
	// Indexes pick columns by array position; this unique index covers the key column amminutenum.
	indexes[0] = new IndexDefinition("amminute1", new ColumnDefinition[] {cols[0]},DbSpace.UserDefinedTable); 
	indexes[0].IsUnique = true; 
	// These two indexes cover agendaitemnum and amaieventordernum and do not set IsUnique.
	indexes[1] = new IndexDefinition("amminute2", new ColumnDefinition[] {cols[1]},DbSpace.UserDefinedTable); 
	indexes[2] = new IndexDefinition("amminute3", new ColumnDefinition[] {cols[3]},DbSpace.UserDefinedTable); 

	return new TableDefinition("amminute", cols, indexes, DbSpace.UserDefinedTable, typeof(FenteLor.amminute),"dranerel");
	} 	
public amminute() {}
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(
		(objectMapper) => { 
	// Fields are passed by ref, so the mapper reads and writes them directly without going through
	// the property setters.
	objectMapper.MapColumn(ref this._amminutenum, Columns.AMMINUTENUM); 
	objectMapper.MapColumn(ref this._agendaitemnum, Columns.AGENDAITEMNUM); 
	objectMapper.MapColumn(ref this._amminute, Columns.AMMINUTE); 
	objectMapper.MapColumn(ref this._amaieventordernum, Columns.AMAIEVENTORDERNUM); 
	objectMapper.MapColumn(ref this._ameventtime, Columns.AMEVENTTIME); 
	objectMapper.MapColumn(ref this._amminutetype, Columns.AMMINUTETYPE); 
	objectMapper.MapColumn(ref this._flags, Columns.FLAGS); 
	}); 
	} 
public override void SetMaxnumKey(string dataSourceName)
{
// A key is generated only while amminutenum is 0. A new amminute gets a key from GenerateLegacyKey
// for LegacyKeys.AMMinuteNum in the given data source. One already holding 7 stays 7, and repeated
// calls keep the first generated key.
if(this.amminutenum==0)
{
    // The key is assigned through the property rather than the field, so it passes through
    // setFieldIfDifferent like any other change.
    this.amminutenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMinuteNum);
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
