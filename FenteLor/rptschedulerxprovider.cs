/*
 * Maps one row of the rptschedulerxprovider table onto a serializable object with five fields, and
 * describes that table to the data layer. initTableDef builds the table definition once, during
 * static initialization. The Columns handles and the map action in InitializeColumns both resolve
 * against that definition. A column renamed in one place must therefore be renamed in
 * initTableDef, Columns, ColumnNames and the map action together. Every property setter hands its
 * backing field by ref, with its column name, to the base class's setFieldIfDifferent.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	[System.Serializable]
	public sealed class rptschedulerxprovider : DataObject
	{
		private long _schedtasknum;
		private long _rptprovidernum;
		private long _seqnum;
		private string _sheetname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;


		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() => _tableDef;

		public static class Columns
		{
			/// <summary>
			/// Each handle is looked up in _tableDef by name, so these strings must match the names
			/// in initTableDef exactly.
			/// </summary>
			public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
			public static readonly IntegerColumn RPTPROVIDERNUM = DatabaseColumn.Create<IntegerColumn>("rptprovidernum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn SHEETNAME = DatabaseColumn.Create<CharColumn>("sheetname", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCHEDTASKNUM, RPTPROVIDERNUM, SEQNUM, SHEETNAME, FLAGS });
		}

		public static class ColumnNames
		{
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string RPTPROVIDERNUM = "rptprovidernum";
			public const string SEQNUM = "seqnum";
			public const string SHEETNAME = "sheetname";
			public const string FLAGS = "flags";
		}

		public long schedtasknum
		{
			get { return _schedtasknum; }
			// The third argument is the column name and matches ColumnNames.SCHEDTASKNUM; the
			// other setters follow the same pattern with their own names.
			set { base.setFieldIfDifferent<long>(ref _schedtasknum, value, "schedtasknum"); }
		}

		public long rptprovidernum
		{
			get { return _rptprovidernum; }
			set { base.setFieldIfDifferent<long>(ref _rptprovidernum, value, "rptprovidernum"); }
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

		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}

		public static string TableName
		{
			get
			{
				// The cast to object makes this a reference test for null. The name is taken from
				// the class name on first read and cached, so it agrees with the literal given to
				// TableDefinition only while the class and the table keep the same name.
				if ((object)_tableName == null)
				{
					_tableName = typeof(rptschedulerxprovider).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda reaches each field by ref, so the mapper can read or write it directly
			// against its column handle.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
						objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
						objectMapper.MapColumn(ref _rptprovidernum, Columns.RPTPROVIDERNUM);
						objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
						objectMapper.MapColumn(ref _sheetname, Columns.SHEETNAME);
						objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					});
		}

		/// <summary>
		/// Empty: schedtasknum is the primary key with MaxNumKey 0 and IsIdentity false, and no
		/// code in this class assigns it a value.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnsArray = new ColumnDefinition[5];
			columnsArray[0] = new ColumnDefinition("schedtasknum", DataType.Integer);
			columnsArray[0].Property = "_schedtasknum";
			columnsArray[0].IsPrimary = true;
			columnsArray[0].IsIdentity = false;
			columnsArray[0].MaxNumKey = 0;
			columnsArray[1] = new ColumnDefinition("rptprovidernum", DataType.Integer);
			columnsArray[1].Property = "_rptprovidernum";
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
			columnsArray[4] = new ColumnDefinition("flags", DataType.Integer);
			columnsArray[4].Property = "_flags";
			columnsArray[4].IsPrimary = false;
			columnsArray[4].IsIdentity = false;
			columnsArray[4].MaxNumKey = 0;
			IndexDefinition[] indexDefinitionsArray = new IndexDefinition[1];
			// A single index on schedtasknum, placed in the Control space like the table itself;
			// IsUnique is left unset here.
			indexDefinitionsArray[0] = new IndexDefinition("rptschedulerxprovider1", new ColumnDefinition[]{columnsArray[0]}, DbSpace.Control);
			return new TableDefinition("rptschedulerxprovider", columnsArray, indexDefinitionsArray, DbSpace.Control, typeof(rptschedulerxprovider), "dranerel");
		}

	}
}
