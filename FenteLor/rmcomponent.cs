/*
 * Maps one row of the rmcomponent table onto an object with one string field and seven long
 * fields. initTableDef runs during static initialization to describe the columns and two indexes,
 * and the Columns entries are then built against that definition. InitializeColumns hands the
 * mapper a delegate that binds each private field by reference to its column. Property setters
 * route every write through setFieldIfDifferent with the column name, while key generation is
 * reported as non-standard and SetMaxnumKey does nothing.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;




	/// <summary>
	/// Row mapping for the rmcomponent table. Rows form a hierarchy through parentid and are also
	/// grouped by primarycomponentid.
	/// </summary>
	[System.Serializable]
	public sealed class rmcomponent : DataObject
	{
		/// <summary>
		/// Primary key; nothing in this class assigns it, so on a new object it stays 0 until the
		/// property or the mapper sets it.
		/// </summary>
		private long _rmcomponentid;
		/// <summary>
		/// rmname starts from the shared default string rather than null.
		/// </summary>
		private string _rmname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _rmcomponenttype;
		private long _parentid;
		private long _primarycomponentid;
		private long _seqnum;
		private long _flags;
		/// <summary>
		/// activestatus is the second key of the clustered index rmcomponent3, after
		/// primarycomponentid.
		/// </summary>
		private long _activestatus;


		public static class Columns
		{
			public static readonly IntegerColumn RMCOMPONENTID = DatabaseColumn.Create<IntegerColumn>("rmcomponentid", rmcomponent._tableDef);
			public static readonly CharColumn RMNAME = DatabaseColumn.Create<CharColumn>("rmname", rmcomponent._tableDef);
			public static readonly IntegerColumn RMCOMPONENTTYPE = DatabaseColumn.Create<IntegerColumn>("rmcomponenttype", rmcomponent._tableDef);
			public static readonly IntegerColumn PARENTID = DatabaseColumn.Create<IntegerColumn>("parentid", rmcomponent._tableDef);
			public static readonly IntegerColumn PRIMARYCOMPONENTID = DatabaseColumn.Create<IntegerColumn>("primarycomponentid", rmcomponent._tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", rmcomponent._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", rmcomponent._tableDef);
			public static readonly IntegerColumn ACTIVESTATUS = DatabaseColumn.Create<IntegerColumn>("activestatus", rmcomponent._tableDef);
			/// <summary>
			/// All lists the eight columns in the same order as the ColumnDefinition array,
			/// rmcomponentid first and activestatus last.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				RMCOMPONENTID,
				RMNAME,
				RMCOMPONENTTYPE,
				PARENTID,
				PRIMARYCOMPONENTID,
				SEQNUM,
				FLAGS,
				ACTIVESTATUS
			});
		}
		/// <summary>
		/// These are const, so code in other assemblies that uses them keeps the value it was
		/// compiled with.
		/// </summary>
		public static class ColumnNames
		{
			public const string RMCOMPONENTID = "rmcomponentid";
			public const string RMNAME = "rmname";
			public const string RMCOMPONENTTYPE = "rmcomponenttype";
			public const string PARENTID = "parentid";
			public const string PRIMARYCOMPONENTID = "primarycomponentid";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
			public const string ACTIVESTATUS = "activestatus";
		}

		/// <summary>
		/// Set while rmcomponent's static fields initialize, and read by every Columns entry;
		/// initTableDef must not touch Columns, or those entries would be built while this field is
		/// still null.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long rmcomponentid
		{
			get
			{
				return _rmcomponentid;
			}
			set
			{
				setFieldIfDifferent(ref _rmcomponentid, value, "rmcomponentid");
			}
		}
		public string rmname
		{
			get
			{
				return _rmname;
			}
			set
			{
				setFieldIfDifferent(ref _rmname, value, "rmname");
			}
		}
		public long rmcomponenttype
		{
			get
			{
				return _rmcomponenttype;
			}
			set
			{
				setFieldIfDifferent(ref _rmcomponenttype, value, "rmcomponenttype");
			}
		}
		public long parentid
		{
			get
			{
				return _parentid;
			}
			set
			{
				setFieldIfDifferent(ref _parentid, value, "parentid");
			}
		}
		public long primarycomponentid
		{
			get
			{
				return _primarycomponentid;
			}
			set
			{
				setFieldIfDifferent(ref _primarycomponentid, value, "primarycomponentid");
			}
		}
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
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
		public long activestatus
		{
			get
			{
				return _activestatus;
			}
			set
			{
				setFieldIfDifferent(ref _activestatus, value, "activestatus");
			}
		}

		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				// typeof(rmcomponent).Name yields "rmcomponent", which equals the name given to
				// TableDefinition only because class and table share a name; renaming the class
				// would change this value but not the definition.
				if (_tableName == null)
					_tableName = typeof(rmcomponent).Name;

				return _tableName;
			}
		}


		/// <summary>
		/// rmname is mapped to a CharColumn and the seven long fields to IntegerColumn entries;
		/// each field's type has to suit its column class.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _rmcomponentid, Columns.RMCOMPONENTID);
				objectMapper.MapColumn(ref _rmname, Columns.RMNAME);
				// Each field is mapped to its own Columns entry. Swapping two long fields here
				// would compile but silently cross their data.
				objectMapper.MapColumn(ref _rmcomponenttype, Columns.RMCOMPONENTTYPE);
				objectMapper.MapColumn(ref _parentid, Columns.PARENTID);
				objectMapper.MapColumn(ref _primarycomponentid, Columns.PRIMARYCOMPONENTID);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _activestatus, Columns.ACTIVESTATUS);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// Returns true with SetMaxnumKey left empty, in line with MaxNumKey=0 on all eight
		/// columns.
		/// </summary>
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
				new ColumnDefinition("rmcomponentid", DataType.INTEGER)
				{
					Property="_rmcomponentid",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("rmname", DataType.CHAR, 255)
				{
					Property="_rmname",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("rmcomponenttype", DataType.INTEGER)
				{
					Property="_rmcomponenttype",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("parentid", DataType.INTEGER)
				{
					Property="_parentid",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("primarycomponentid", DataType.INTEGER)
				{
					Property="_primarycomponentid",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("seqnum", DataType.INTEGER)
				{
					Property="_seqnum",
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
				},
				new ColumnDefinition("activestatus", DataType.INTEGER)
				{
					Property="_activestatus",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				}
			};

			// Indexes pick columns by position in c: c[0] is rmcomponentid, c[4] is
			// primarycomponentid and c[7] is activestatus. Inserting a column before position 4
			// would shift these and leave rmcomponent3 on the wrong columns.
			IndexDefinition[] i = new IndexDefinition[]{
				new IndexDefinition("rmcomponent1",new ColumnDefinition[]{c[0]},DbSpace.USER)
				{
					IsUnique=true
				},
				new IndexDefinition("rmcomponent3",new ColumnDefinition[]{c[4],c[7]},DbSpace.USER)
				{
					// rmcomponent3 sets only IsClustered, so rows are kept ordered by
					// primarycomponentid and then by activestatus.
					IsClustered=true
				}
			};

			// The final argument is the same for all four tables.
			return new TableDefinition("rmcomponent", c, i, DbSpace.USER, typeof(rmcomponent), "dranerel");
		}



	}
}
