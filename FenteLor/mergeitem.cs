/*
 * Maps one row of the mergeitem table, keyed by mergenum, with a mergename, a mergetype, a
 * templateitemnum and a fontnum. It follows the same pattern as the other table classes with one
 * difference: SetMaxnumKey fills mergenum from KeyGenerator while it is still zero. That makes
 * this the only class among these whose key is generated rather than supplied, and mergenum is the
 * only column here with a nonzero MaxNumKey.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

	[System.Serializable()]
	public sealed class mergeitem : DataObject
	{
		private long _mergenum;
		private string _mergename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _mergetype;
		private long _templateitemnum;
		private long _fontnum;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn MERGENUM = DatabaseColumn.Create<IntegerColumn>("mergenum", _tableDef);
			public static readonly CharColumn MERGENAME = DatabaseColumn.Create<CharColumn>("mergename", _tableDef);
			public static readonly IntegerColumn MERGETYPE = DatabaseColumn.Create<IntegerColumn>("mergetype", _tableDef);
			public static readonly IntegerColumn TEMPLATEITEMNUM = DatabaseColumn.Create<IntegerColumn>("templateitemnum", _tableDef);
			public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MERGENUM, MERGENAME, MERGETYPE, TEMPLATEITEMNUM, FONTNUM });
		}

		public static class ColumnNames
		{
			public const string MERGENUM = "mergenum";
			public const string MERGENAME = "mergename";
			public const string MERGETYPE = "mergetype";
			public const string TEMPLATEITEMNUM = "templateitemnum";
			public const string FONTNUM = "fontnum";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}


	public long mergenum {
		get { return _mergenum; }
		set { setFieldIfDifferent<long>(ref _mergenum, value, "mergenum"); }
	}
	public string mergename {
		get { return _mergename; }
		set { setFieldIfDifferent<string>(ref _mergename, value, "mergename"); }
	}
	public long mergetype {
		get { return _mergetype; }
		set { setFieldIfDifferent<long>(ref _mergetype, value, "mergetype"); }
	}
	public long templateitemnum {
		get { return _templateitemnum; }
		set { setFieldIfDifferent<long>(ref _templateitemnum, value, "templateitemnum"); }
	}
	public long fontnum {
		get { return _fontnum; }
		set { setFieldIfDifferent<long>(ref _fontnum, value, "fontnum"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(mergeitem).Name; } return _tableName; }
	}

	/// <summary>
	/// Fields are bound by ref in definition order. mergenum here is the same field that
	/// SetMaxnumKey fills.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _mergenum, Columns.MERGENUM);
			objectMapper.MapColumn(ref _mergename, Columns.MERGENAME);
			objectMapper.MapColumn(ref _mergetype, Columns.MERGETYPE);
			objectMapper.MapColumn(ref _templateitemnum, Columns.TEMPLATEITEMNUM);
			objectMapper.MapColumn(ref _fontnum, Columns.FONTNUM);
		});

	}


	/// <summary>
	/// A new object has mergenum 0, so the first call assigns a key from
	/// KeyGenerator.GenerateLegacyKey with LegacyKeys.MergeNum for the named data source. A later
	/// call sees the nonzero value and keeps it, and a value the caller set beforehand is also
	/// kept. Zero therefore means "no key yet". The assignment goes through the property setter and
	/// so through setFieldIfDifferent.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
		if(mergenum == 0) {
			mergenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MergeNum);
		}
	}

	/// <summary>
	/// Returns false like the other table classes. The key for this class comes from SetMaxnumKey.
	/// </summary>
	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	/// <summary>
	/// mergenum carries MaxNumKey 270 while every other column has 0, and mergename is fixed-length
	/// 60. Index mergeitem1 is unique on mergenum, so two rows with the same key cannot both be
	/// stored.
	/// </summary>
	internal static TableDefinition initTableDef() {
		var columns = new ColumnDefinition[5] {
				new ColumnDefinition("mergenum",DataType.Integer) {Property = "_mergenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 270},
				new ColumnDefinition("mergename",DataType.StringFixedLength,60) {Property = "_mergename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("mergetype",DataType.Integer) {Property = "_mergetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("templateitemnum",DataType.Integer) {Property = "_templateitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("fontnum",DataType.Integer) {Property = "_fontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		var indexes = new IndexDefinition[1] {
				new IndexDefinition("mergeitem1", new ColumnDefinition[1] { columns[0], }, DbSpace.System) { IsUnique = true }
			};
		return new TableDefinition("mergeitem", columns, indexes, DbSpace.System, typeof(mergeitem), "dranerel");
	}

	public mergeitem() {
	}
  }
}
