/*
 * Maps one row of the bpmncollabdiagram table: a diagram number, a name, a description, a flags
 * value and a stylenum. Properties write through setFieldIfDifferent, and InitializeColumns binds
 * the five fields to the handles in the nested Columns class. Those handles are created from the
 * static definition that initTableDef builds once. SetMaxnumKey assigns diagramnum from
 * KeyGenerator only while it is 0, so a preset number survives, and the definition puts a unique
 * index on that column.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class bpmncollabdiagram : DataObject
	{
		private long _diagramnum;
		/// <summary>
		/// Both text fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so
		/// unset names and descriptions still map a value to their columns.
		/// </summary>
		private string _diagramname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _description = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private long _stylenum;
		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public bpmncollabdiagram()
		{
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long diagramnum
		{
			get { return _diagramnum; }
			set { setFieldIfDifferent(ref _diagramnum, value, "diagramnum"); }
		}

		public string diagramname
		{
			get { return _diagramname; }
			set { setFieldIfDifferent(ref _diagramname, value, "diagramname"); }
		}

		public string description
		{
			get { return _description; }
			set { setFieldIfDifferent(ref _description, value, "description"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public long stylenum
		{
			get { return _stylenum; }
			set { setFieldIfDifferent(ref _stylenum, value, "stylenum"); }
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(bpmncollabdiagram).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _diagramnum, Columns.DIAGRAMNUM);
				objectMapper.MapColumn(ref _diagramname, Columns.DIAGRAMNAME);
				objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				// stylenum is mapped last, matching its position in the columns array.
				objectMapper.MapColumn(ref _stylenum, Columns.STYLENUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// 0 means no number yet. A nonzero diagramnum, whether set by hand or by an earlier
			// call, is left untouched, and the generated value is written through the property
			// setter.
			if (diagramnum == 0L)
			{
				diagramnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DiagramNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[5];
			columns[0] = new ColumnDefinition("diagramnum", DataType.Integer);
			columns[0].Property = "_diagramnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// Only this column has a nonzero MaxNumKey; the rest are 0.
			columns[0].MaxNumKey = 534;
			// The name column is declared 50 characters wide, narrower than the 255-character
			// description column.
			columns[1] = new ColumnDefinition("diagramname", DataType.Char, 50L);
			columns[1].Property = "_diagramname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("description", DataType.Char, 255L);
			columns[2].Property = "_description";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("flags", DataType.Integer);
			columns[3].Property = "_flags";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("stylenum", DataType.Integer);
			columns[4].Property = "_stylenum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[1];
			// The single unique index covers just diagramnum, the primary key column.
			indexes[0] = new IndexDefinition("bpmncollabdiagram1", new ColumnDefinition[] { columns[0] }, DbSpace.Config);
			indexes[0].IsUnique = true;

			return new TableDefinition("bpmncollabdiagram", columns, indexes, DbSpace.Config, typeof(bpmncollabdiagram), "dranerel");
		}

		public static class Columns
		{
			public static readonly IntegerColumn DIAGRAMNUM = DatabaseColumn.Create<IntegerColumn>("diagramnum", _tableDef);
			public static readonly CharColumn DIAGRAMNAME = DatabaseColumn.Create<CharColumn>("diagramname", _tableDef);
			public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn STYLENUM = DatabaseColumn.Create<IntegerColumn>("stylenum", _tableDef);
			/// <summary>
			/// All lists the five handles in the same order as the columns array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DIAGRAMNUM, DIAGRAMNAME, DESCRIPTION, FLAGS, STYLENUM });
		}

		public static class ColumnNames
		{
			public const string DIAGRAMNUM = "diagramnum";
			public const string DIAGRAMNAME = "diagramname";
			public const string DESCRIPTION = "description";
			public const string FLAGS = "flags";
			public const string STYLENUM = "stylenum";
		}
	}
}
