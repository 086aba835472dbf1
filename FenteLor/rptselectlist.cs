/*
 * Maps one row of the rptselectlist table onto a serializable object: a numbered, named entry
 * holding a long text body and a flags value. initTableDef builds the definition once, during
 * static initialization. The Columns handles and the InitializeColumns map action resolve against
 * that definition, so column names must agree across all of them. SetMaxnumKey is the one place
 * that fills a field: called with a data source name, it replaces a selectlistnum still at 0 with
 * a key from KeyGenerator.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	[System.Serializable]
	public sealed class rptselectlist : DataObject
	{
		private long _selectlistnum;
		private string _selectlistname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _selectlistxml = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;


		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() => _tableDef;

		public static class Columns
		{
			public static readonly IntegerColumn SELECTLISTNUM = DatabaseColumn.Create<IntegerColumn>("selectlistnum", _tableDef);
			public static readonly CharColumn SELECTLISTNAME = DatabaseColumn.Create<CharColumn>("selectlistname", _tableDef);
			/// <summary>
			/// Declared in initTableDef as Varchar with length 2147483647 (int.MaxValue), while
			/// selectlistname is Char(60).
			/// </summary>
			public static readonly VarcharColumn SELECTLISTXML = DatabaseColumn.Create<VarcharColumn>("selectlistxml", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SELECTLISTNUM, SELECTLISTNAME, SELECTLISTXML, FLAGS });
		}

		public static class ColumnNames
		{
			public const string SELECTLISTNUM = "selectlistnum";
			public const string SELECTLISTNAME = "selectlistname";
			public const string SELECTLISTXML = "selectlistxml";
			public const string FLAGS = "flags";
		}

		public long selectlistnum
		{
			get { return _selectlistnum; }
			set { base.setFieldIfDifferent<long>(ref _selectlistnum, value, "selectlistnum"); }
		}

		public string selectlistname
		{
			get { return _selectlistname; }
			set { base.setFieldIfDifferent<string>(ref _selectlistname, value, "selectlistname"); }
		}

		public string selectlistxml
		{
			get { return _selectlistxml; }
			set { base.setFieldIfDifferent<string>(ref _selectlistxml, value, "selectlistxml"); }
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
				if ((object)_tableName == null)
				{
					_tableName = typeof(rptselectlist).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
						objectMapper.MapColumn(ref _selectlistnum, Columns.SELECTLISTNUM);
						objectMapper.MapColumn(ref _selectlistname, Columns.SELECTLISTNAME);
						objectMapper.MapColumn(ref _selectlistxml, Columns.SELECTLISTXML);
						objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet, as in a new object whose long field still
			// holds its default. For example, selectlistnum 0 gets a key from KeyGenerator for the
			// given data source, while selectlistnum 42 is left unchanged. After a nonzero key is
			// assigned, a second call therefore does not replace it.
			if (selectlistnum == 0)
			{
				// Assigning through the property rather than the field sends the new key through
				// setFieldIfDifferent like any other change.
				selectlistnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RPTSelectListNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnsArray = new ColumnDefinition[4];
			columnsArray[0] = new ColumnDefinition("selectlistnum", DataType.Integer);
			columnsArray[0].Property = "_selectlistnum";
			columnsArray[0].IsPrimary = true;
			columnsArray[0].IsIdentity = false;
			// The only column in this definition with a nonzero MaxNumKey; it is also the primary
			// column that SetMaxnumKey fills.
			columnsArray[0].MaxNumKey = 1367;
			columnsArray[1] = new ColumnDefinition("selectlistname", DataType.Char, 60);
			columnsArray[1].Property = "_selectlistname";
			columnsArray[1].IsPrimary = false;
			columnsArray[1].IsIdentity = false;
			columnsArray[1].MaxNumKey = 0;
			columnsArray[2] = new ColumnDefinition("selectlistxml", DataType.Varchar, 2147483647);
			columnsArray[2].Property = "_selectlistxml";
			columnsArray[2].IsPrimary = false;
			columnsArray[2].IsIdentity = false;
			columnsArray[2].MaxNumKey = 0;
			columnsArray[3] = new ColumnDefinition("flags", DataType.Integer);
			columnsArray[3].Property = "_flags";
			columnsArray[3].IsPrimary = false;
			columnsArray[3].IsIdentity = false;
			columnsArray[3].MaxNumKey = 0;
			IndexDefinition[] indexDefinitionsArray = new IndexDefinition[1];
			indexDefinitionsArray[0] = new IndexDefinition("rptselectlist1", new ColumnDefinition[]{columnsArray[0]}, DbSpace.Control);
			// Declares the selectlistnum index unique.
			indexDefinitionsArray[0].IsUnique = true;
			return new TableDefinition("rptselectlist", columnsArray, indexDefinitionsArray, DbSpace.Control, typeof(rptselectlist), "dranerel");
		}

	}
}
