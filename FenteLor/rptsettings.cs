/*
 * Maps one row of the rptsettings table onto a serializable object of seven fields: six numbers
 * and one string. initTableDef builds the table definition once, during static initialization. The
 * Columns handles and the InitializeColumns map action resolve against that definition, so each
 * name must match across initTableDef, Columns, ColumnNames and the map action. The primary
 * column, settingnum, is declared last, and nothing here assigns it because SetMaxnumKey is empty.
 * The table has no index and sits in the Work space.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	[System.Serializable]
	public sealed class rptsettings : DataObject
	{
		private long _databasetimeout;
		private string _reportingdatasource = Common.Default.ONBASE_DEFAULT_STRING;
		private long _overridemaxrowlimit;
		private long _overridecachettl;
		private long _sqlselectlistcachettl;
		private long _maxconcurrentrequests;
		private long _settingnum;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;


		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() => _tableDef;

		public static class Columns
		{
			public static readonly IntegerColumn DATABASETIMEOUT = DatabaseColumn.Create<IntegerColumn>("databasetimeout", _tableDef);
			public static readonly CharColumn REPORTINGDATASOURCE = DatabaseColumn.Create<CharColumn>("reportingdatasource", _tableDef);
			public static readonly IntegerColumn OVERRIDEMAXROWLIMIT = DatabaseColumn.Create<IntegerColumn>("overridemaxrowlimit", _tableDef);
			public static readonly IntegerColumn OVERRIDECACHETTL = DatabaseColumn.Create<IntegerColumn>("overridecachettl", _tableDef);
			public static readonly IntegerColumn SQLSELECTLISTCACHETTL = DatabaseColumn.Create<IntegerColumn>("sqlselectlistcachettl", _tableDef);
			public static readonly IntegerColumn MAXCONCURRENTREQUESTS = DatabaseColumn.Create<IntegerColumn>("maxconcurrentrequests", _tableDef);
			public static readonly IntegerColumn SETTINGNUM = DatabaseColumn.Create<IntegerColumn>("settingnum", _tableDef);
			/// <summary>
			/// All lists the seven handles in the same order as the columns array, ending with
			/// SETTINGNUM because settingnum is the last column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DATABASETIMEOUT, REPORTINGDATASOURCE, OVERRIDEMAXROWLIMIT, OVERRIDECACHETTL, SQLSELECTLISTCACHETTL, MAXCONCURRENTREQUESTS, SETTINGNUM });
		}

		public static class ColumnNames
		{
			public const string DATABASETIMEOUT = "databasetimeout";
			public const string REPORTINGDATASOURCE = "reportingdatasource";
			public const string OVERRIDEMAXROWLIMIT = "overridemaxrowlimit";
			public const string OVERRIDECACHETTL = "overridecachettl";
			public const string SQLSELECTLISTCACHETTL = "sqlselectlistcachettl";
			public const string MAXCONCURRENTREQUESTS = "maxconcurrentrequests";
			public const string SETTINGNUM = "settingnum";
		}

		public long databasetimeout
		{
			get { return _databasetimeout; }
			// Every setter here passes its backing field by ref to setFieldIfDifferent, with the
			// column name as the third argument; that string must match the ColumnNames constant.
			set { base.setFieldIfDifferent<long>(ref _databasetimeout, value, "databasetimeout"); }
		}

		public string reportingdatasource
		{
			get { return _reportingdatasource; }
			set { base.setFieldIfDifferent<string>(ref _reportingdatasource, value, "reportingdatasource"); }
		}

		public long overridemaxrowlimit
		{
			get { return _overridemaxrowlimit; }
			set { base.setFieldIfDifferent<long>(ref _overridemaxrowlimit, value, "overridemaxrowlimit"); }
		}

		public long overridecachettl
		{
			get { return _overridecachettl; }
			set { base.setFieldIfDifferent<long>(ref _overridecachettl, value, "overridecachettl"); }
		}

		public long sqlselectlistcachettl
		{
			get { return _sqlselectlistcachettl; }
			set { base.setFieldIfDifferent<long>(ref _sqlselectlistcachettl, value, "sqlselectlistcachettl"); }
		}

		public long maxconcurrentrequests
		{
			get { return _maxconcurrentrequests; }
			set { base.setFieldIfDifferent<long>(ref _maxconcurrentrequests, value, "maxconcurrentrequests"); }
		}

		public long settingnum
		{
			get { return _settingnum; }
			set { base.setFieldIfDifferent<long>(ref _settingnum, value, "settingnum"); }
		}

		public static string TableName
		{
			get
			{
				// The object cast makes this a reference null test. The cached value is the class
				// name, so it equals the literal given to TableDefinition only while the class
				// keeps that name.
				if ((object)_tableName == null)
				{
					_tableName = typeof(rptsettings).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// All seven fields are mapped by ref, in the same order as the column array, so the
			// mapper can read and write them directly.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
						objectMapper.MapColumn(ref _databasetimeout, Columns.DATABASETIMEOUT);
						objectMapper.MapColumn(ref _reportingdatasource, Columns.REPORTINGDATASOURCE);
						objectMapper.MapColumn(ref _overridemaxrowlimit, Columns.OVERRIDEMAXROWLIMIT);
						objectMapper.MapColumn(ref _overridecachettl, Columns.OVERRIDECACHETTL);
						objectMapper.MapColumn(ref _sqlselectlistcachettl, Columns.SQLSELECTLISTCACHETTL);
						objectMapper.MapColumn(ref _maxconcurrentrequests, Columns.MAXCONCURRENTREQUESTS);
						objectMapper.MapColumn(ref _settingnum, Columns.SETTINGNUM);
					});
		}

		/// <summary>
		/// Empty: settingnum is primary but has MaxNumKey 0 and IsIdentity false, so no key value
		/// is generated in this class.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnsArray = new ColumnDefinition[7];
			columnsArray[0] = new ColumnDefinition("databasetimeout", DataType.Integer);
			columnsArray[0].Property = "_databasetimeout";
			columnsArray[0].IsPrimary = false;
			columnsArray[0].IsIdentity = false;
			columnsArray[0].MaxNumKey = 0;
			// The only text column, a fixed Char(255); its private field starts from
			// Common.Default's default string rather than null.
			columnsArray[1] = new ColumnDefinition("reportingdatasource", DataType.Char, 255);
			columnsArray[1].Property = "_reportingdatasource";
			columnsArray[1].IsPrimary = false;
			columnsArray[1].IsIdentity = false;
			columnsArray[1].MaxNumKey = 0;
			columnsArray[2] = new ColumnDefinition("overridemaxrowlimit", DataType.Integer);
			columnsArray[2].Property = "_overridemaxrowlimit";
			columnsArray[2].IsPrimary = false;
			columnsArray[2].IsIdentity = false;
			columnsArray[2].MaxNumKey = 0;
			columnsArray[3] = new ColumnDefinition("overridecachettl", DataType.Integer);
			columnsArray[3].Property = "_overridecachettl";
			columnsArray[3].IsPrimary = false;
			columnsArray[3].IsIdentity = false;
			columnsArray[3].MaxNumKey = 0;
			columnsArray[4] = new ColumnDefinition("sqlselectlistcachettl", DataType.Integer);
			columnsArray[4].Property = "_sqlselectlistcachettl";
			columnsArray[4].IsPrimary = false;
			columnsArray[4].IsIdentity = false;
			columnsArray[4].MaxNumKey = 0;
			columnsArray[5] = new ColumnDefinition("maxconcurrentrequests", DataType.Integer);
			columnsArray[5].Property = "_maxconcurrentrequests";
			columnsArray[5].IsPrimary = false;
			columnsArray[5].IsIdentity = false;
			columnsArray[5].MaxNumKey = 0;
			columnsArray[6] = new ColumnDefinition("settingnum", DataType.Integer);
			columnsArray[6].Property = "_settingnum";
			// settingnum is the single primary column even though it is listed last; nothing here
			// requires the key to be the first column.
			columnsArray[6].IsPrimary = true;
			columnsArray[6].IsIdentity = false;
			columnsArray[6].MaxNumKey = 0;
			// An empty index array: unlike the other tables here, rptsettings gets no index, not
			// even on its primary column.
			IndexDefinition[] indexDefinitionsArray = new IndexDefinition[0];
			// Placed in the Work space, with the same final string argument as the other
			// definitions.
			return new TableDefinition("rptsettings", columnsArray, indexDefinitionsArray, DbSpace.Work, typeof(rptsettings), "dranerel");
		}

	}
}
