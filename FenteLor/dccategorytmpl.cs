/*
 * Maps the dccategorytmpl table, where each row pairs a dccategorynum with a dctemplatenum, onto a
 * DataObject the same way as dccategory. Properties write through setFieldIfDifferent,
 * initTableDef builds the static TableDefinition, and Columns builds typed columns against it.
 * Both columns together form the primary key and neither has a generated number, so SetMaxnumKey
 * does nothing and both values come only from the properties.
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
 * Contains data stored in the dccategorytmpl table.
 * 
 * Table Description from DataDictionary:
 * Stores mapping of doc composition categories to templates
 * 
 */ 

[Serializable]
public sealed class dccategorytmpl : DataObject
{
	#region Column Members
	/// <summary>
	/// Has no initializer, so both fields start at 0 and nothing in this class changes that.
	/// </summary>
	private long _dccategorynum;
	private long _dctemplatenum;

	/**
	 * dccategorynum value from (datafile: seg1) (column width: 4) (column header: dccategorynum)
	 */
	public long dccategorynum
	{
		get => _dccategorynum;
		set => setFieldIfDifferent(ref _dccategorynum, value, "dccategorynum");
	}

	/**
	 * dctemplatenum value from (datafile: seg1) (column width: 4) (column header: dctemplatenum)
	 */
	public long dctemplatenum
	{
		get => _dctemplatenum;
		set => setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum");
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
				_tableName = typeof(dccategorytmpl).Name;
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
			objectMapper.MapColumn(ref _dctemplatenum, Columns.DCTEMPLATENUM);
		});
	}

	public static class ColumnNames
	{
		public const string DCCATEGORYNUM = "dccategorynum";
		public const string DCTEMPLATENUM = "dctemplatenum";

	}

public static class Columns
{
	public static readonly IntegerColumn DCCATEGORYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DCCATEGORYNUM, _tableDef);
	public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DCTEMPLATENUM, _tableDef);
	public static readonly AllColumns All = DatabaseColumn.Create(DCCATEGORYNUM, DCTEMPLATENUM);
}
	#endregion
		
	#region Key Generation
	/// <summary>
	/// Left empty because neither key column has a MaxNumKey, so there is no generated key to fill;
	/// an unset row keeps the pair 0 and 0.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
	}

	public override bool UseNonStandardKeyGeneration => false;
	#endregion

	#region TableDefinition
	internal static TableDefinition initTableDef()
	{
		ColumnDefinition[] columnDefs = new ColumnDefinition[2];
		columnDefs[0] = new ColumnDefinition(ColumnNames.DCCATEGORYNUM, DataType.INTEGER);
		columnDefs[0].Property = "_dccategorynum";
		// Both columns are marked primary, so the key is the pair. A category can appear with many
		// templates and a template with many categories, but each pair only once.
		columnDefs[0].IsPrimary = true;
		columnDefs[0].IsIdentity = false;
		columnDefs[0].MaxNumKey = 0;
		columnDefs[1] = new ColumnDefinition(ColumnNames.DCTEMPLATENUM, DataType.INTEGER);
		columnDefs[1].Property = "_dctemplatenum";
		columnDefs[1].IsPrimary = true;
		columnDefs[1].IsIdentity = false;
		columnDefs[1].MaxNumKey = 0;

		// The zero-length array means no separate index is declared for this table.
		IndexDefinition[] indexDefs = new IndexDefinition[0];

		return new TableDefinition("dccategorytmpl", columnDefs, indexDefs, DbSpace.INDEX, typeof(dccategorytmpl), "dranerel");
	}

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	#endregion
}
#pragma warning restore CA1707  // disable underscore-in-name checking
#pragma warning restore CS1591  // disable missing XML documentation warning
#pragma warning restore CA1716  // disable lanaguage keyword warning

}
