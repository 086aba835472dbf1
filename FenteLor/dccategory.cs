/*
 * Maps rows of the dccategory table, a number and a name, onto a DataObject the same way dcbatch
 * does. Properties write through setFieldIfDifferent, initTableDef builds the static
 * TableDefinition from ColumnNames constants, and Columns builds typed columns against it.
 * SetMaxnumKey generates dccategorynum from KeyGenerator only while it is 0.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;
using Meldanix.Types;

namespace FenteLor
{

#pragma warning disable CA1707  // disable underscore-in-name checking
#pragma warning disable CS1591  // disable missing XML documentation warning
#pragma warning disable CA1716  // disable lanaguage keyword warning

/**
 * Contains data stored in the dccategory table.
 * 
 * Table Description from DataDictionary:
 * Stores composition category
 * 
 */ 

[Serializable]
public sealed class dccategory : DataObject
{
	#region Column Members
	private long _dccategorynum;
	/// <summary>
	/// Starts at the shared default string and is stored in a CHAR column of width 100.
	/// </summary>
	private string _dccategoryname = Default.ONBASE_DEFAULT_STRING;

	/**
	 * auto generated primary key (on column: dccategorynum) (datafile: seg1) (pk# 8, key from: 282)*
	 * 
	 * dccategorynum value from (datafile: seg1) (column width: 4) (column header: dccategorynum)
	 */
	public long dccategorynum
	{
		get => _dccategorynum;
		set => setFieldIfDifferent(ref _dccategorynum, value, "dccategorynum");
	}

	/**
	 * dccategoryname value from (datafile: seg1) (column width: 100) (column header: dccategoryname)
	 */
	public string dccategoryname
	{
		get => _dccategoryname;
		set => setFieldIfDifferent(ref _dccategoryname, value, "dccategoryname");
	}
	#endregion
	
	#region Additional Members
	private static string _tableName;

	public static string TableName
	{
		get
		{
			if (_tableName == null)
			{
				// Caches "dccategory", which matches the literal passed to TableDefinition.
				_tableName = typeof(dccategory).Name;
			}
			return _tableName;
		}
	}

	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}
	#endregion

	#region Schema methods
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(objectMapper =>
		{
			objectMapper.MapColumn(ref _dccategorynum, Columns.DCCATEGORYNUM);
			objectMapper.MapColumn(ref _dccategoryname, Columns.DCCATEGORYNAME);
		});
	}

	public static class ColumnNames
	{
		public const string DCCATEGORYNUM = "dccategorynum";
		public const string DCCATEGORYNAME = "dccategoryname";

	}

public static class Columns
{
	public static readonly IntegerColumn DCCATEGORYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DCCATEGORYNUM, _tableDef);
	public static readonly CharColumn DCCATEGORYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.DCCATEGORYNAME, _tableDef);
	/// <summary>
	/// Lists the columns in columnDefs order and is declared after the two fields it reads, since
	/// static fields initialize in text order.
	/// </summary>
	public static readonly AllColumns All = DatabaseColumn.Create(DCCATEGORYNUM, DCCATEGORYNAME);
}
	#endregion
		
	#region Key Generation
	/// <summary>
	/// A nonzero dccategorynum, whether set by the caller or generated earlier, is kept; only 0
	/// triggers a new key from the named data source.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		if (dccategorynum == 0)
		{
			dccategorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DCCategoryNum);
		}
	}

	public override bool UseNonStandardKeyGeneration => false;
	#endregion

	#region TableDefinition
	internal static TableDefinition initTableDef()
	{
		ColumnDefinition[] columnDefs = new ColumnDefinition[2];
		columnDefs[0] = new ColumnDefinition(ColumnNames.DCCATEGORYNUM, DataType.INTEGER);
		columnDefs[0].Property = "_dccategorynum";
		// The key column has a nonzero MaxNumKey but IsIdentity false, unlike dcbatch, and
		// SetMaxnumKey treats both tables alike.
		columnDefs[0].IsPrimary = true;
		columnDefs[0].IsIdentity = false;
		columnDefs[0].MaxNumKey = 282;
		columnDefs[1] = new ColumnDefinition(ColumnNames.DCCATEGORYNAME, DataType.CHAR, 100);
		columnDefs[1].Property = "_dccategoryname";
		columnDefs[1].IsPrimary = false;
		columnDefs[1].IsIdentity = false;
		columnDefs[1].MaxNumKey = 0;

		IndexDefinition[] indexDefs = new IndexDefinition[1];
		// Declares a single index on the key column, with both the index and the table in
		// DbSpace.INDEX.
		indexDefs[0] = new IndexDefinition("dccategory1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.INDEX);

		return new TableDefinition("dccategory", columnDefs, indexDefs, DbSpace.INDEX, typeof(dccategory), "dranerel");
	}

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	#endregion
}
#pragma warning restore CA1707  // disable underscore-in-name checking
#pragma warning restore CS1591  // disable missing XML documentation warning
#pragma warning restore CA1716  // disable lanaguage keyword warning

}
