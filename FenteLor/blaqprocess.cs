/*
 * Maps one row of the blaqprocess table onto an object with four fields, each written only through
 * a property that calls setFieldIfDifferent with its column name. InitializeColumns binds those
 * fields to the handles in the nested Columns class. The table layout is built once by
 * initTableDef and held in the static _tableDef; GetTableDefinition returns it and every Columns
 * handle is created from it. SetMaxnumKey fills the primary key from KeyGenerator only while it is
 * still 0, so a key assigned beforehand is kept.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class blaqprocess : DataObject
	{
		private long _blaqprocessnum;
		/// <summary>
		/// Starts at Common.Default.ONBASE_DEFAULT_STRING rather than null, so an object whose name
		/// is never set still maps that value to the column.
		/// </summary>
		private string _blaqprocessname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _blaqappnum;
		private long _flags;
		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public blaqprocess()
		{
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long blaqprocessnum
		{
			get { return _blaqprocessnum; }
			// The name string passed here is the same text as the column name in initTableDef and
			// ColumnNames.
			set { setFieldIfDifferent(ref _blaqprocessnum, value, "blaqprocessnum"); }
		}

		public string blaqprocessname
		{
			get { return _blaqprocessname; }
			set { setFieldIfDifferent(ref _blaqprocessname, value, "blaqprocessname"); }
		}

		public long blaqappnum
		{
			get { return _blaqappnum; }
			set { setFieldIfDifferent(ref _blaqappnum, value, "blaqappnum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public static string TableName
		{
			get
			{
				// Filled on first use from the class name, which matches the literal table name in
				// initTableDef. Renaming the class would change this value but not that literal.
				if (_tableName == null)
				{
					_tableName = typeof(blaqprocess).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds each field by reference to its column handle, in the same order
			// as the columns array in initTableDef.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _blaqprocessnum, Columns.BLAQPROCESSNUM);
				objectMapper.MapColumn(ref _blaqprocessname, Columns.BLAQPROCESSNAME);
				objectMapper.MapColumn(ref _blaqappnum, Columns.BLAQAPPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key of 0 counts as unassigned. A nonzero key set earlier is kept, and a second
			// call after generation does not draw another key.
			if (blaqprocessnum == 0L)
			{
				blaqprocessnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BlaqProcessNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition("blaqprocessnum", DataType.Integer);
			columns[0].Property = "_blaqprocessnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// This is the only column with a nonzero MaxNumKey; the other three are 0.
			columns[0].MaxNumKey = 330;
			columns[1] = new ColumnDefinition("blaqprocessname", DataType.Char, 255L);
			columns[1].Property = "_blaqprocessname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("blaqappnum", DataType.Integer);
			columns[2].Property = "_blaqappnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("flags", DataType.Integer);
			columns[3].Property = "_flags";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[1];
			// The unique index covers only the primary key column.
			indexes[0] = new IndexDefinition("blaqprocess1", new ColumnDefinition[] { columns[0] }, DbSpace.Config);
			indexes[0].IsUnique = true;

			return new TableDefinition("blaqprocess", columns, indexes, DbSpace.Config, typeof(blaqprocess), "dranerel");
		}

		public static class Columns
		{
			public static readonly IntegerColumn BLAQPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("blaqprocessnum", _tableDef);
			public static readonly CharColumn BLAQPROCESSNAME = DatabaseColumn.Create<CharColumn>("blaqprocessname", _tableDef);
			public static readonly IntegerColumn BLAQAPPNUM = DatabaseColumn.Create<IntegerColumn>("blaqappnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BLAQPROCESSNUM, BLAQPROCESSNAME, BLAQAPPNUM, FLAGS });
		}

		public static class ColumnNames
		{
			public const string BLAQPROCESSNUM = "blaqprocessnum";
			public const string BLAQPROCESSNAME = "blaqprocessname";
			public const string BLAQAPPNUM = "blaqappnum";
			public const string FLAGS = "flags";
		}
	}
}
