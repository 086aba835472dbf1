/*
 * Maps one row of the analysishistdetails table to an object for the data layer. initTableDef
 * builds one static table definition per type, and the Columns objects are created against it.
 * InitializeColumns binds each private field by reference to its column, and the mapper moves
 * values between the row and those fields. The primary key is analysishistnum, filepath and
 * physicalplatternum together. The caller must set all three, because no column has a nonzero
 * MaxNumKey and SetMaxnumKey does nothing.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// One file that a platter analysis (analysishist) found at fault: its path, the copy it was read from, the error and whether it was repaired.
	/// </summary>
	[System.Serializable()]
	public sealed class analysishistdetails : DataObject
	{
		/// <summary>
		/// Changing any of the three key fields on a loaded record changes which row it identifies.
		/// </summary>
		private long _analysishistnum;
		/// <summary>
		/// String fields start at the shared default rather than null, so a new record has a value
		/// in both character columns.
		/// </summary>
		private string _filepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _physicalplatternum;
		private long _errortype;
		private long _repaired;
		private string _analysiserror = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		/// <summary>
		/// Columns reads this static field, so C# static initialization builds the definition
		/// before any column object is created.
		/// </summary>
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn ANALYSISHISTNUM = DatabaseColumn.Create<IntegerColumn>("analysishistnum", _tableDef);
			public static readonly CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
			public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
			public static readonly IntegerColumn ERRORTYPE = DatabaseColumn.Create<IntegerColumn>("errortype", _tableDef);
			public static readonly IntegerColumn REPAIRED = DatabaseColumn.Create<IntegerColumn>("repaired", _tableDef);
			public static readonly CharColumn ANALYSISERROR = DatabaseColumn.Create<CharColumn>("analysiserror", _tableDef);
			/// <summary>
			/// All lists the six columns in definition order, so a new column must be added here as
			/// well as above.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ANALYSISHISTNUM, FILEPATH, PHYSICALPLATTERNUM, ERRORTYPE, REPAIRED, ANALYSISERROR });
		}

		public static class ColumnNames
		{
			public const string ANALYSISHISTNUM = "analysishistnum";
			public const string FILEPATH = "filepath";
			public const string PHYSICALPLATTERNUM = "physicalplatternum";
			public const string ERRORTYPE = "errortype";
			public const string REPAIRED = "repaired";
			public const string ANALYSISERROR = "analysiserror";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	/// <summary>
	/// The name passed to setFieldIfDifferent must match the column name in initTableDef exactly,
	/// because change tracking keys on that string.
	/// </summary>
	public long analysishistnum {
		get { return _analysishistnum; }
		set { setFieldIfDifferent<long>(ref _analysishistnum, value, "analysishistnum"); }
	}
	public string filepath {
		get { return _filepath; }
		set { setFieldIfDifferent<string>(ref _filepath, value, "filepath"); }
	}
	public long physicalplatternum {
		get { return _physicalplatternum; }
		set { setFieldIfDifferent<long>(ref _physicalplatternum, value, "physicalplatternum"); }
	}
	public long errortype {
		get { return _errortype; }
		set { setFieldIfDifferent<long>(ref _errortype, value, "errortype"); }
	}
	public long repaired {
		get { return _repaired; }
		set { setFieldIfDifferent<long>(ref _repaired, value, "repaired"); }
	}
	public string analysiserror {
		get { return _analysiserror; }
		set { setFieldIfDifferent<string>(ref _analysiserror, value, "analysiserror"); }
	}

	public static string TableName {
		// The name is cached from the class name, so it equals the literal in initTableDef only
		// while the class keeps that name.
		get { if (_tableName  == null) {_tableName = typeof(analysishistdetails).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		// Any field left out of this map action is not transferred between the object and the row.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _analysishistnum, Columns.ANALYSISHISTNUM);
			objectMapper.MapColumn(ref _filepath, Columns.FILEPATH);
			objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
			objectMapper.MapColumn(ref _errortype, Columns.ERRORTYPE);
			objectMapper.MapColumn(ref _repaired, Columns.REPAIRED);
			objectMapper.MapColumn(ref _analysiserror, Columns.ANALYSISERROR);
		});
	}

	/// <summary>
	/// Empty: the key columns are given by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	internal static TableDefinition initTableDef() {
		// Property must name each backing field exactly, and filepath and analysiserror are
		// 255-character columns.
		var columns = new ColumnDefinition[6] {
				new ColumnDefinition("analysishistnum",DataType.Integer) {Property = "_analysishistnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("filepath",DataType.Char,255) {Property = "_filepath", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("physicalplatternum",DataType.Integer) {Property = "_physicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("errortype",DataType.Integer) {Property = "_errortype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("repaired",DataType.Integer) {Property = "_repaired", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("analysiserror",DataType.Char,255) {Property = "_analysiserror", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// No indexes are declared for this table.
		return new TableDefinition("analysishistdetails", columns, new IndexDefinition[0], DbSpace.None, typeof(analysishistdetails), "dranerel");
	}

	public analysishistdetails() {
	}
  }
}
