/*
 * Maps one row of the rptschedxreport table onto a serializable object with six fields: four
 * numbers and two strings. initTableDef builds the table definition once, at static
 * initialization. Both the Columns handles and the map action in InitializeColumns resolve against
 * that definition, so each column name must agree across initTableDef, Columns, ColumnNames and
 * the map action. This table declares no primary column, and both the table and its index sit in
 * the Work space. SetMaxnumKey is empty, so no field is filled in automatically.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	[System.Serializable]
	public sealed class rptschedxreport : DataObject
	{
		private long _schedtasknum;
		private long _dashboardnum;
		private long _seqnum;
		private string _sheetname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _reportlayout = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;


		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() => _tableDef;

		public static class Columns
		{
			public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
			public static readonly IntegerColumn DASHBOARDNUM = DatabaseColumn.Create<IntegerColumn>("dashboardnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn SHEETNAME = DatabaseColumn.Create<CharColumn>("sheetname", _tableDef);
			/// <summary>
			/// reportlayout is the only Varchar column here, declared in initTableDef with length
			/// 2147483647 (int.MaxValue); sheetname is a fixed Char(255).
			/// </summary>
			public static readonly VarcharColumn REPORTLAYOUT = DatabaseColumn.Create<VarcharColumn>("reportlayout", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All holds the six handles in the same order as the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCHEDTASKNUM, DASHBOARDNUM, SEQNUM, SHEETNAME, REPORTLAYOUT, FLAGS });
		}

		public static class ColumnNames
		{
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string DASHBOARDNUM = "dashboardnum";
			public const string SEQNUM = "seqnum";
			public const string SHEETNAME = "sheetname";
			public const string REPORTLAYOUT = "reportlayout";
			public const string FLAGS = "flags";
		}

		public long schedtasknum
		{
			get { return _schedtasknum; }
			set { base.setFieldIfDifferent<long>(ref _schedtasknum, value, "schedtasknum"); }
		}

		public long dashboardnum
		{
			get { return _dashboardnum; }
			set { base.setFieldIfDifferent<long>(ref _dashboardnum, value, "dashboardnum"); }
		}

		public long seqnum
		{
			get { return _seqnum; }
			set { base.setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
		}

		public string sheetname
		{
			get { return _sheetname; }
			set { base.setFieldIfDifferent<string>(ref _sheetname, value, "sheetname"); }
		}

		public string reportlayout
		{
			get { return _reportlayout; }
			// As with every setter here, the backing field goes by ref to the base class along
			// with the column name, which matches ColumnNames.REPORTLAYOUT.
			set { base.setFieldIfDifferent<string>(ref _reportlayout, value, "reportlayout"); }
		}

		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}

		public static string TableName
		{
			get
			{
				// The object cast makes this a reference test for null. The name is taken from the
				// class name once and cached, so renaming the class changes TableName but not the
				// literal given to TableDefinition.
				if ((object)_tableName == null)
				{
					_tableName = typeof(rptschedxreport).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each of the six fields is handed by ref together with its column handle, so the
			// mapper reads and writes the fields directly.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
						objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
						objectMapper.MapColumn(ref _dashboardnum, Columns.DASHBOARDNUM);
						objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
						objectMapper.MapColumn(ref _sheetname, Columns.SHEETNAME);
						objectMapper.MapColumn(ref _reportlayout, Columns.REPORTLAYOUT);
						objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					});
		}

		/// <summary>
		/// Empty, matching the definition: no column is primary and every MaxNumKey is 0, so there
		/// is no key to generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnsArray = new ColumnDefinition[6];
			columnsArray[0] = new ColumnDefinition("schedtasknum", DataType.Integer);
			columnsArray[0].Property = "_schedtasknum";
			// schedtasknum is not marked primary, and neither is any other column, so the table
			// has no primary column at all.
			columnsArray[0].IsPrimary = false;
			columnsArray[0].IsIdentity = false;
			columnsArray[0].MaxNumKey = 0;
			columnsArray[1] = new ColumnDefinition("dashboardnum", DataType.Integer);
			columnsArray[1].Property = "_dashboardnum";
			columnsArray[1].IsPrimary = false;
			columnsArray[1].IsIdentity = false;
			columnsArray[1].MaxNumKey = 0;
			columnsArray[2] = new ColumnDefinition("seqnum", DataType.Integer);
			columnsArray[2].Property = "_seqnum";
			columnsArray[2].IsPrimary = false;
			columnsArray[2].IsIdentity = false;
			columnsArray[2].MaxNumKey = 0;
			columnsArray[3] = new ColumnDefinition("sheetname", DataType.Char, 255);
			columnsArray[3].Property = "_sheetname";
			columnsArray[3].IsPrimary = false;
			columnsArray[3].IsIdentity = false;
			columnsArray[3].MaxNumKey = 0;
			columnsArray[4] = new ColumnDefinition("reportlayout", DataType.Varchar, 2147483647);
			columnsArray[4].Property = "_reportlayout";
			columnsArray[4].IsPrimary = false;
			columnsArray[4].IsIdentity = false;
			columnsArray[4].MaxNumKey = 0;
			columnsArray[5] = new ColumnDefinition("flags", DataType.Integer);
			columnsArray[5].Property = "_flags";
			columnsArray[5].IsPrimary = false;
			columnsArray[5].IsIdentity = false;
			columnsArray[5].MaxNumKey = 0;
			IndexDefinition[] indexDefinitionsArray = new IndexDefinition[1];
			// The only index covers schedtasknum in the Work space; unlike the rptselectlist
			// index, IsUnique is not set on it here.
			indexDefinitionsArray[0] = new IndexDefinition("rptschedxreport1", new ColumnDefinition[]{columnsArray[0]}, DbSpace.Work);
			return new TableDefinition("rptschedxreport", columnsArray, indexDefinitionsArray, DbSpace.Work, typeof(rptschedxreport), "dranerel");
		}

	}
}
