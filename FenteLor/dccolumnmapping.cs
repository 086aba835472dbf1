/*
 * Maps the dccolumnmapping table onto a DataObject; each row ties a template field number to a
 * column name, a key type and a sequence number. Properties write through setFieldIfDifferent,
 * initTableDef builds the static TableDefinition from ColumnNames constants, Columns builds typed
 * columns against it, and InitializeColumns binds the fields to those columns. Unlike the other
 * tables here, the primary key dccolmappingnum is the last column, and SetMaxnumKey generates it
 * only while it is 0. Two indexes are declared, one on dctemplatefldnum and one on the key.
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
 * Contains data stored in the dccolumnmapping table.
 * 
 * Table Description from DataDictionary:
 * Stores the column name mappings used in document composition templates.
 * 
 */ 

[Serializable]
public sealed class dccolumnmapping : DataObject
{
	#region Column Members
	/// <summary>
	/// Not part of the key, but it has its own index, dccolumnmapping1.
	/// </summary>
	private long _dctemplatefldnum;
	/// <summary>
	/// Starts at the shared default string and is stored in a CHAR column of width 61.
	/// </summary>
	private string _columnname = Default.ONBASE_DEFAULT_STRING;
	private long _keytypenum;
	private long _sequencenum;
	/// <summary>
	/// This is the primary key even though it is declared last. MapColumn, Columns.All and
	/// columnDefs all keep it in fifth position, so slot 4, not slot 0, carries the key flags.
	/// </summary>
	private long _dccolmappingnum;

	/**
	 * dctemplatefldnum value from (datafile: seg1) (column width: 4) (column header: dctemplatefldnum)
	 */
	public long dctemplatefldnum
	{
		get => _dctemplatefldnum;
		set => setFieldIfDifferent(ref _dctemplatefldnum, value, "dctemplatefldnum");
	}

	/**
	 * columnname value from (datafile: seg1) (column width: 61) (column header: columnname)
	 */
	public string columnname
	{
		get => _columnname;
		set => setFieldIfDifferent(ref _columnname, value, "columnname");
	}

	/**
	 * keytypenum value from (datafile: seg1) (column width: 4) (column header: keytypenum)
	 */
	public long keytypenum
	{
		get => _keytypenum;
		set => setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
	}

	/**
	 * sequencenum value from (datafile: seg1) (column width: 4) (column header: sequencenum)
	 */
	public long sequencenum
	{
		get => _sequencenum;
		set => setFieldIfDifferent(ref _sequencenum, value, "sequencenum");
	}

	/**
	 * auto generated primary key (on column: dccolmappingnum) (datafile: seg1) (pk# 9, key from: 1231)*
	 * 
	 * dccolmappingnum value from (datafile: seg1) (column width: 4) (column header: dccolmappingnum)
	 */
	public long dccolmappingnum
	{
		get => _dccolmappingnum;
		set => setFieldIfDifferent(ref _dccolmappingnum, value, "dccolmappingnum");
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
				// Caches "dccolumnmapping", the same text passed to TableDefinition.
				_tableName = typeof(dccolumnmapping).Name;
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
			objectMapper.MapColumn(ref _dctemplatefldnum, Columns.DCTEMPLATEFLDNUM);
			objectMapper.MapColumn(ref _columnname, Columns.COLUMNNAME);
			objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
			objectMapper.MapColumn(ref _sequencenum, Columns.SEQUENCENUM);
			objectMapper.MapColumn(ref _dccolmappingnum, Columns.DCCOLMAPPINGNUM);
		});
	}

	public static class ColumnNames
	{
		public const string DCTEMPLATEFLDNUM = "dctemplatefldnum";
		public const string COLUMNNAME = "columnname";
		public const string KEYTYPENUM = "keytypenum";
		public const string SEQUENCENUM = "sequencenum";
		public const string DCCOLMAPPINGNUM = "dccolmappingnum";

	}

public static class Columns
{
	public static readonly IntegerColumn DCTEMPLATEFLDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DCTEMPLATEFLDNUM, _tableDef);
	public static readonly CharColumn COLUMNNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.COLUMNNAME, _tableDef);
	public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
	public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQUENCENUM, _tableDef);
	public static readonly IntegerColumn DCCOLMAPPINGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DCCOLMAPPINGNUM, _tableDef);
	/// <summary>
	/// Lists the columns in columnDefs order with the key last, after all the fields it reads are
	/// assigned.
	/// </summary>
	public static readonly AllColumns All = DatabaseColumn.Create(DCTEMPLATEFLDNUM, COLUMNNAME, KEYTYPENUM, SEQUENCENUM, DCCOLMAPPINGNUM);
}
	#endregion
		
	#region Key Generation
	/// <summary>
	/// Replaces the key only when it is 0. The legacy key named here is
	/// DocumentCompositionColumnMappingNum, unlike the DC-prefixed names in dcbatch and dccategory,
	/// so copying this method to another table means changing that argument.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		if (dccolmappingnum == 0)
		{
			dccolmappingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocumentCompositionColumnMappingNum);
		}
	}

	public override bool UseNonStandardKeyGeneration => false;
	#endregion

	#region TableDefinition
	internal static TableDefinition initTableDef()
	{
		ColumnDefinition[] columnDefs = new ColumnDefinition[5];
		columnDefs[0] = new ColumnDefinition(ColumnNames.DCTEMPLATEFLDNUM, DataType.INTEGER);
		columnDefs[0].Property = "_dctemplatefldnum";
		columnDefs[0].IsPrimary = false;
		columnDefs[0].IsIdentity = false;
		columnDefs[0].MaxNumKey = 0;
		columnDefs[1] = new ColumnDefinition(ColumnNames.COLUMNNAME, DataType.CHAR, 61);
		columnDefs[1].Property = "_columnname";
		columnDefs[1].IsPrimary = false;
		columnDefs[1].IsIdentity = false;
		columnDefs[1].MaxNumKey = 0;
		columnDefs[2] = new ColumnDefinition(ColumnNames.KEYTYPENUM, DataType.INTEGER);
		columnDefs[2].Property = "_keytypenum";
		columnDefs[2].IsPrimary = false;
		columnDefs[2].IsIdentity = false;
		columnDefs[2].MaxNumKey = 0;
		columnDefs[3] = new ColumnDefinition(ColumnNames.SEQUENCENUM, DataType.INTEGER);
		columnDefs[3].Property = "_sequencenum";
		columnDefs[3].IsPrimary = false;
		columnDefs[3].IsIdentity = false;
		columnDefs[3].MaxNumKey = 0;
		columnDefs[4] = new ColumnDefinition(ColumnNames.DCCOLMAPPINGNUM, DataType.INTEGER);
		columnDefs[4].Property = "_dccolmappingnum";
		// The key flags sit on slot 4 to match the field order, with IsIdentity false and a
		// nonzero MaxNumKey as in dccategory.
		columnDefs[4].IsPrimary = true;
		columnDefs[4].IsIdentity = false;
		columnDefs[4].MaxNumKey = 1231;

		// Declares two single-column indexes: dccolumnmapping1 on slot 0 (dctemplatefldnum) and
		// dccolumnmapping2 on slot 4 (the key). Adding an index means growing this array, or the
		// new assignment falls outside it.
		IndexDefinition[] indexDefs = new IndexDefinition[2];
		indexDefs[0] = new IndexDefinition("dccolumnmapping1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.INDEX);
		indexDefs[1] = new IndexDefinition("dccolumnmapping2", new ColumnDefinition[] { columnDefs[4] }, DbSpace.INDEX);

		return new TableDefinition("dccolumnmapping", columnDefs, indexDefs, DbSpace.INDEX, typeof(dccolumnmapping), "dranerel");
	}

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	#endregion
}
#pragma warning restore CA1707  // disable underscore-in-name checking
#pragma warning restore CS1591  // disable missing XML documentation warning
#pragma warning restore CA1716  // disable lanaguage keyword warning

}
