/*
 * Maps one row of the mercapsettings table: a string settingvalue identified by the pair
 * mercaptype and settingnum. initTableDef builds the static definition during type initialization,
 * Columns binds typed columns to it, and InitializeColumns ties the three private fields to those
 * columns. SetMaxnumKey generates nothing, so both parts of the key come from the caller.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

	[System.Serializable()]
	public sealed class mercapsettings : DataObject
	{
		private long _mercaptype;
		private long _settingnum;
		private string _settingvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn MERCAPTYPE = DatabaseColumn.Create<IntegerColumn>("mercaptype", _tableDef);
			public static readonly IntegerColumn SETTINGNUM = DatabaseColumn.Create<IntegerColumn>("settingnum", _tableDef);
			public static readonly CharColumn SETTINGVALUE = DatabaseColumn.Create<CharColumn>("settingvalue", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MERCAPTYPE, SETTINGNUM, SETTINGVALUE });
		}

		public static class ColumnNames
		{
			public const string MERCAPTYPE = "mercaptype";
			public const string SETTINGNUM = "settingnum";
			public const string SETTINGVALUE = "settingvalue";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}


	public long mercaptype {
		get { return _mercaptype; }
		set { setFieldIfDifferent<long>(ref _mercaptype, value, "mercaptype"); }
	}
	public long settingnum {
		get { return _settingnum; }
		set { setFieldIfDifferent<long>(ref _settingnum, value, "settingnum"); }
	}
	/// <summary>
	/// The setter routes through setFieldIfDifferent with the column name, like the two key
	/// properties.
	/// </summary>
	public string settingvalue {
		get { return _settingvalue; }
		set { setFieldIfDifferent<string>(ref _settingvalue, value, "settingvalue"); }
	}

	/// <summary>
	/// Lazily set to the class name, "mercapsettings", which matches the name given in
	/// initTableDef.
	/// </summary>
	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(mercapsettings).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _mercaptype, Columns.MERCAPTYPE);
			objectMapper.MapColumn(ref _settingnum, Columns.SETTINGNUM);
			objectMapper.MapColumn(ref _settingvalue, Columns.SETTINGVALUE);
		});

	}


	/// <summary>
	/// Left empty because neither key column has a MaxNumKey, so no key is generated for this
	/// table.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	/// <summary>
	/// Both mercaptype and settingnum are IsPrimary, so mercaptype 3 with settingnum 1 and
	/// mercaptype 3 with settingnum 2 are two distinct rows. Index mercapsettings1 spans both
	/// columns in that order but is not marked unique, and settingvalue is fixed-length 255.
	/// </summary>
	internal static TableDefinition initTableDef() {
		var columns = new ColumnDefinition[3] {
				new ColumnDefinition("mercaptype",DataType.Integer) {Property = "_mercaptype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("settingnum",DataType.Integer) {Property = "_settingnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("settingvalue",DataType.StringFixedLength,255) {Property = "_settingvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		var indexes = new IndexDefinition[1] {
				new IndexDefinition("mercapsettings1", new ColumnDefinition[2] { columns[0], columns[1], }, DbSpace.System)
			};
		return new TableDefinition("mercapsettings", columns, indexes, DbSpace.System, typeof(mercapsettings), "dranerel");
	}

	public mercapsettings() {
	}
  }
}
