/*
 * Maps one row of the rmclassxfolder table onto a serializable DataObject, holding its six integer
 * columns as long fields. initTableDef builds a static TableDefinition once, describing the
 * columns, the primary key and the index. The nested Columns class creates typed column objects
 * against that definition, and ColumnNames repeats the same names as constants. Each property
 * setter hands its field to setFieldIfDifferent along with the column name, while
 * InitializeColumns registers a map action that binds each backing field by reference to its
 * column. Key generation is flagged non-standard, and SetMaxnumKey is empty.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;




	[System.Serializable]
	public sealed class rmclassxfolder : DataObject
	{
		private long _classxfolderid;
		private long _classid;
		private long _foldertypenum;
		private long _keymapid;
		private long _sequenceid;
		private long _flags;


		public static class Columns
		{
			/// <summary>
			/// Each column is created against rmclassxfolder._tableDef, so reading any Columns
			/// field first runs rmclassxfolder's static initializers. For that reason initTableDef
			/// must never touch Columns, or it would read _tableDef while it is still null.
			/// </summary>
			public static readonly IntegerColumn CLASSXFOLDERID = DatabaseColumn.Create<IntegerColumn>("classxfolderid", rmclassxfolder._tableDef);
			public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", rmclassxfolder._tableDef);
			public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", rmclassxfolder._tableDef);
			public static readonly IntegerColumn KEYMAPID = DatabaseColumn.Create<IntegerColumn>("keymapid", rmclassxfolder._tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", rmclassxfolder._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", rmclassxfolder._tableDef);
			/// <summary>
			/// All lists the six columns in the same order as the column definitions and the map
			/// action, so keep all three in step when adding a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				CLASSXFOLDERID,
				CLASSID,
				FOLDERTYPENUM,
				KEYMAPID,
				SEQUENCEID,
				FLAGS
			});
		}
		public static class ColumnNames
		{
			public const string CLASSXFOLDERID = "classxfolderid";
			public const string CLASSID = "classid";
			public const string FOLDERTYPENUM = "foldertypenum";
			public const string KEYMAPID = "keymapid";
			public const string SEQUENCEID = "sequenceid";
			public const string FLAGS = "flags";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long classxfolderid
		{
			get
			{
				return _classxfolderid;
			}
			set
			{
				// Passes the field by ref together with its column name, the same pattern every
				// property below follows.
				setFieldIfDifferent(ref _classxfolderid, value, "classxfolderid");
			}
		}
		public long classid
		{
			get
			{
				return _classid;
			}
			set
			{
				setFieldIfDifferent(ref _classid, value, "classid");
			}
		}
		public long foldertypenum
		{
			get
			{
				return _foldertypenum;
			}
			set
			{
				setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum");
			}
		}
		public long keymapid
		{
			get
			{
				return _keymapid;
			}
			set
			{
				setFieldIfDifferent(ref _keymapid, value, "keymapid");
			}
		}
		public long sequenceid
		{
			get
			{
				return _sequenceid;
			}
			set
			{
				setFieldIfDifferent(ref _sequenceid, value, "sequenceid");
			}
		}
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				// Filled on first read from the CLR type name, which is the same text as the table
				// name given in initTableDef.
				if (_tableName == null)
					_tableName = typeof(rmclassxfolder).Name;

				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Passing each backing field by ref lets the mapper read and assign it directly,
			// without going through the property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _classxfolderid, Columns.CLASSXFOLDERID);
				objectMapper.MapColumn(ref _classid, Columns.CLASSID);
				objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
				objectMapper.MapColumn(ref _keymapid, Columns.KEYMAPID);
				objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Empty override, so calling it for any data source name leaves this object unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{

				return true;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] c = new ColumnDefinition[]{
				new ColumnDefinition("classxfolderid", DataType.INTEGER)
				{
					// Property must stay equal to the backing field's name. Every column here is
					// INTEGER with MaxNumKey 0, and only classxfolderid is primary.
					Property="_classxfolderid",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("classid", DataType.INTEGER)
				{
					Property="_classid",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("foldertypenum", DataType.INTEGER)
				{
					Property="_foldertypenum",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("keymapid", DataType.INTEGER)
				{
					Property="_keymapid",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("sequenceid", DataType.INTEGER)
				{
					Property="_sequenceid",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("flags", DataType.INTEGER)
				{
					Property="_flags",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				}
			};

			IndexDefinition[] i = new IndexDefinition[]{
				new IndexDefinition("rmclassxfolder1",new ColumnDefinition[]{c[0]},DbSpace.USER)
				{
					// The one index covers only c[0], the primary key column, and is declared
					// unique.
					IsUnique=true
				}
			};

			return new TableDefinition("rmclassxfolder", c, i, DbSpace.USER, typeof(rmclassxfolder), "dranerel");
		}



	}

}
