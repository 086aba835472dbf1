/*
 * Holds one row of the autopubschedkey table, which stores a schedule order number, a key type
 * number and a character key value, as a serializable data object. A single static table
 * definition is built by initTableDef and shared by GetTableDefinition and the column descriptors
 * in Columns. InitializeColumns binds each backing field to its column so the mapper can fill and
 * read them. Property setters pass the matching column name to setFieldIfDifferent.
 */
using System; 
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
[Serializable]
public sealed class autopubschedkey : DataObject
{
	private long _schedordernum;
	private long _keytypenum;

	protected internal override TableDefinition GetTableDefinition() => _tableDef;

	public static class Columns
	{
		public static readonly IntegerColumn SCHEDORDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDORDERNUM, _tableDef);
		public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
		public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>(ColumnNames.KEYVALUECHAR, _tableDef);
		/// <summary>
		/// The three columns are listed in the same order as the column definitions in
		/// initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCHEDORDERNUM, KEYTYPENUM, KEYVALUECHAR });
	}

	public static class ColumnNames
	{
		public const string SCHEDORDERNUM = "schedordernum";
		public const string KEYTYPENUM = "keytypenum";
		public const string KEYVALUECHAR = "keyvaluechar";
	}
	
	public long schedordernum
	{
		get { return _schedordernum; }
		// Setters pass the column name along with the field, so the base class knows which column
		// a change belongs to.
		set { this.setFieldIfDifferent(ref this._schedordernum, value, ColumnNames.SCHEDORDERNUM); }
	}
	
	public long keytypenum
	{
		get { return _keytypenum; }
		set { this.setFieldIfDifferent(ref this._keytypenum, value, ColumnNames.KEYTYPENUM); }
	}
	
	public string keyvaluechar
	{
		get { return _keyvaluechar; }
		set { this.setFieldIfDifferent(ref this._keyvaluechar, value, ColumnNames.KEYVALUECHAR); }
	}
	
	private static string _tableName = null;
	/// <summary>
	/// The type name is cached on first use; two racing first calls would both store the same
	/// string.
	/// </summary>
	public static string TableName => _tableName ?? (_tableName = nameof(autopubschedkey));
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(objectMapper =>
		{
			objectMapper.MapColumn(ref _schedordernum, Columns.SCHEDORDERNUM);
			objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
			objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
		});
	}
	/// <summary>
	/// Left empty; every column definition sets MaxNumKey to 0.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
	}
	public override bool UseNonStandardKeyGeneration => false;
	
	internal static TableDefinition initTableDef()
	{
		ColumnDefinition[] colDefs = new ColumnDefinition[3];
		// All three columns are marked primary, so a row is identified by the combination of order
		// number, key type and key value.
		colDefs[0] = new ColumnDefinition("schedordernum", DataType.INTEGER); colDefs[0].Property = "_schedordernum"; colDefs[0].IsPrimary = true; colDefs[0].IsIdentity = false; colDefs[0].MaxNumKey = 0;
		colDefs[1] = new ColumnDefinition("keytypenum", DataType.INTEGER); colDefs[1].Property = "_keytypenum"; colDefs[1].IsPrimary = true; colDefs[1].IsIdentity = false; colDefs[1].MaxNumKey = 0;
		colDefs[2] = new ColumnDefinition("keyvaluechar", DataType.CHAR, 250); colDefs[2].Property = "_keyvaluechar"; colDefs[2].IsPrimary = true; colDefs[2].IsIdentity = false; colDefs[2].MaxNumKey = 0;
		IndexDefinition[] indexDefs = new IndexDefinition[1];
		// The index covers only schedordernum, not the full three-column key.
		indexDefs[0] = new IndexDefinition("autopubschedkey1", new ColumnDefinition[] { colDefs[0] }, DbSpace.DATA);
		return new TableDefinition("autopubschedkey", colDefs, indexDefs, DbSpace.DATA, typeof(autopubschedkey), "dranerel");
	}
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	/// <summary>
	/// Starts at the shared default string until a setter or the mapper replaces it.
	/// </summary>
	private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;
}
}
