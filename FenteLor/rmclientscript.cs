/*
 * Maps one row of the rmclientscript table onto a serializable DataObject, holding five integer
 * columns as long fields and two text columns, eventname and scripttext, as strings. initTableDef
 * builds the static TableDefinition once, and the nested Columns class creates IntegerColumn,
 * CharColumn and VarcharColumn objects against it, while ColumnNames repeats the names as
 * constants. Each property setter hands its field by ref to setFieldIfDifferent with the column
 * name, and InitializeColumns registers a map action that binds each field to its column. scriptid
 * is the primary key, and key generation is flagged non-standard.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;




	[System.Serializable]
	public sealed class rmclientscript : DataObject
	{
		private long _scriptid;
		/// <summary>
		/// String fields start from the shared default string constant in FenteLor.Common.Default
		/// instead of null, whereas the long fields start at 0.
		/// </summary>
		private string _eventname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _fieldid;
		private long _scopetype;
		private long _screenid;
		private string _scripttext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _viewid;


		public static class Columns
		{
			public static readonly IntegerColumn SCRIPTID = DatabaseColumn.Create<IntegerColumn>("scriptid", rmclientscript._tableDef);
			/// <summary>
			/// Each column class follows the DataType in initTableDef, with CHAR becoming
			/// CharColumn and VARCHAR becoming VarcharColumn, so change both places together.
			/// </summary>
			public static readonly CharColumn EVENTNAME = DatabaseColumn.Create<CharColumn>("eventname", rmclientscript._tableDef);
			public static readonly IntegerColumn FIELDID = DatabaseColumn.Create<IntegerColumn>("fieldid", rmclientscript._tableDef);
			public static readonly IntegerColumn SCOPETYPE = DatabaseColumn.Create<IntegerColumn>("scopetype", rmclientscript._tableDef);
			public static readonly IntegerColumn SCREENID = DatabaseColumn.Create<IntegerColumn>("screenid", rmclientscript._tableDef);
			public static readonly VarcharColumn SCRIPTTEXT = DatabaseColumn.Create<VarcharColumn>("scripttext", rmclientscript._tableDef);
			public static readonly IntegerColumn VIEWID = DatabaseColumn.Create<IntegerColumn>("viewid", rmclientscript._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				SCRIPTID,
				EVENTNAME,
				FIELDID,
				SCOPETYPE,
				SCREENID,
				SCRIPTTEXT,
				VIEWID
			});
		}
		public static class ColumnNames
		{
			public const string SCRIPTID = "scriptid";
			public const string EVENTNAME = "eventname";
			public const string FIELDID = "fieldid";
			public const string SCOPETYPE = "scopetype";
			public const string SCREENID = "screenid";
			public const string SCRIPTTEXT = "scripttext";
			public const string VIEWID = "viewid";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long scriptid
		{
			get
			{
				return _scriptid;
			}
			set
			{
				setFieldIfDifferent(ref _scriptid, value, "scriptid");
			}
		}
		public string eventname
		{
			get
			{
				return _eventname;
			}
			set
			{
				// Strings take the same setFieldIfDifferent path as the long properties.
				setFieldIfDifferent(ref _eventname, value, "eventname");
			}
		}
		public long fieldid
		{
			get
			{
				return _fieldid;
			}
			set
			{
				setFieldIfDifferent(ref _fieldid, value, "fieldid");
			}
		}
		public long scopetype
		{
			get
			{
				return _scopetype;
			}
			set
			{
				setFieldIfDifferent(ref _scopetype, value, "scopetype");
			}
		}
		public long screenid
		{
			get
			{
				return _screenid;
			}
			set
			{
				setFieldIfDifferent(ref _screenid, value, "screenid");
			}
		}
		public string scripttext
		{
			get
			{
				return _scripttext;
			}
			set
			{
				setFieldIfDifferent(ref _scripttext, value, "scripttext");
			}
		}
		public long viewid
		{
			get
			{
				return _viewid;
			}
			set
			{
				setFieldIfDifferent(ref _viewid, value, "viewid");
			}
		}

		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				// Cached on first read from typeof(rmclientscript).Name, which matches the table
				// name passed in initTableDef.
				if (_tableName == null)
					_tableName = typeof(rmclientscript).Name;

				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are mapped in column-definition order; eventname and scripttext bind string
			// fields by ref, and the rest bind long fields.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _scriptid, Columns.SCRIPTID);
				objectMapper.MapColumn(ref _eventname, Columns.EVENTNAME);
				objectMapper.MapColumn(ref _fieldid, Columns.FIELDID);
				objectMapper.MapColumn(ref _scopetype, Columns.SCOPETYPE);
				objectMapper.MapColumn(ref _screenid, Columns.SCREENID);
				objectMapper.MapColumn(ref _scripttext, Columns.SCRIPTTEXT);
				objectMapper.MapColumn(ref _viewid, Columns.VIEWID);
			});
		}
		/// <summary>
		/// Empty override, so it has no effect for any data source name.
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
			// eventname is a fixed CHAR of length 80 and scripttext a VARCHAR of length
			// 2147483647, which is int.MaxValue, the largest length an int argument can carry; the
			// other five columns are INTEGER.
			ColumnDefinition[] c = new ColumnDefinition[]{
				new ColumnDefinition("scriptid", DataType.INTEGER)
				{
					// Each Property string must match its backing field name exactly. Only
					// scriptid is primary, and no column is an identity.
					Property="_scriptid",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("eventname", DataType.CHAR, 80)
				{
					Property="_eventname",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("fieldid", DataType.INTEGER)
				{
					Property="_fieldid",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("scopetype", DataType.INTEGER)
				{
					Property="_scopetype",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("screenid", DataType.INTEGER)
				{
					Property="_screenid",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("scripttext", DataType.VARCHAR, 2147483647)
				{
					Property="_scripttext",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("viewid", DataType.INTEGER)
				{
					Property="_viewid",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				}
			};

			// A single index on c[0], the scriptid column; unlike the rmclassxfolder index,
			// IsUnique is not set here.
			IndexDefinition[] i = new IndexDefinition[]{
				new IndexDefinition("rmclientscript1",new ColumnDefinition[]{c[0]},DbSpace.USER)
			};

			// The table is placed in DbSpace.USER, the same space as the index above.
			return new TableDefinition("rmclientscript", c, i, DbSpace.USER, typeof(rmclientscript), "dranerel");
		}



	}

}
