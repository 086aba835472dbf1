/*
 * Maps one row of the foldertrashcan table onto a serializable data object. The row holds a folder
 * number and name, a user number and name, a folder type number and name, a deletion date and a
 * batch number. It follows the same pattern as foldernotehist: initTableDef builds a static
 * definition shared by GetTableDefinition and the Columns handles, InitializeColumns ties each
 * backing field to its handle, and setters go through setFieldIfDifferent. Unlike foldernotehist,
 * foldernum is marked primary and the table carries seven indexes.
 */
namespace FenteLor
{
	[System.Serializable]
	public sealed class foldertrashcan : Meldanix.Data.DataObject
	{
		/// <summary>
		/// The three name fields start from the library default string and the deletion date from
		/// the default date. All long fields start at zero, and every field is passed by reference
		/// in the mapping delegate.
		/// </summary>
		private long _foldernum;
		private System.String _foldername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _usernum;
		private System.String _username = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _foldertypenum;
		private System.String _foldertypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private System.DateTime _datedeleted = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _batchnum;
#pragma warning disable 0649
		/// <summary>
		/// This definition is built once during type initialization and shared by every instance.
		/// Columns reads it when creating its handles, which forces this field to be set first.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
#pragma warning restore 0649

		#region Properties
		public long foldernum
		{
			get { return _foldernum; }
			// The setter hands the field by reference and the column name to the base class. That
			// name must match the literal in initTableDef and ColumnNames.
			set { this.setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
		}
		public string foldername
		{
			get { return _foldername; }
			set { this.setFieldIfDifferent(ref _foldername, value, "foldername"); }
		}
		public long usernum
		{
			get { return _usernum; }
			set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		public string username
		{
			get { return _username; }
			set { this.setFieldIfDifferent(ref _username, value, "username"); }
		}
		public long foldertypenum
		{
			get { return _foldertypenum; }
			set { this.setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum"); }
		}
		public string foldertypename
		{
			get { return _foldertypename; }
			set { this.setFieldIfDifferent(ref _foldertypename, value, "foldertypename"); }
		}
		public System.DateTime datedeleted
		{
			get { return _datedeleted; }
			set { this.setFieldIfDifferent(ref _datedeleted, value, "datedeleted"); }
		}
		public long batchnum
		{
			get { return _batchnum; }
			set { this.setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
		}
		public static string TableName
		{
			get
			{
				// Computed on first read as the type name "foldertrashcan", the same text
				// initTableDef passes as the table name.
				if (_tableName == null)
				_tableName = typeof(foldertrashcan).Name;
				return _tableName;
			}
		}
#pragma warning disable 0649
		private static string _tableName;
#pragma warning restore 0649
		#endregion

		#region Database Columns
		/// <summary>
		/// Each of the eight fields is paired with its handle inside a delegate the base class runs
		/// when it chooses. A field missing here has no column tied to it through this mapping.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _foldernum,Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _foldername,Columns.FOLDERNAME);
				objectMapper.MapColumn(ref _usernum,Columns.USERNUM);
				objectMapper.MapColumn(ref _username,Columns.USERNAME);
				objectMapper.MapColumn(ref _foldertypenum,Columns.FOLDERTYPENUM);
				objectMapper.MapColumn(ref _foldertypename,Columns.FOLDERTYPENAME);
				objectMapper.MapColumn(ref _datedeleted,Columns.DATEDELETED);
				objectMapper.MapColumn(ref _batchnum,Columns.BATCHNUM);
			});
		}

		/// <summary>
		/// The three name columns use CharColumn, the numbers use IntegerColumn and datedeleted
		/// uses DateTimeColumn, matching initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernum", _tableDef);
			public static readonly Meldanix.Data.CharColumn FOLDERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("foldername", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
			public static readonly Meldanix.Data.CharColumn USERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("username", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldertypenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn FOLDERTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("foldertypename", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn DATEDELETED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datedeleted", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
			/// <summary>
			/// Holds all eight handles in definition order. New columns must be appended here too.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{FOLDERNUM, FOLDERNAME, USERNUM, USERNAME, FOLDERTYPENUM, FOLDERTYPENAME, DATEDELETED, BATCHNUM});
		}

		/// <summary>
		/// Constant copies of the names used in Columns and initTableDef, which must change
		/// together with them.
		/// </summary>
		public static class ColumnNames
		{
			public const string FOLDERNUM = "foldernum";
			public const string FOLDERNAME = "foldername";
			public const string USERNUM = "usernum";
			public const string USERNAME = "username";
			public const string FOLDERTYPENUM = "foldertypenum";
			public const string FOLDERTYPENAME = "foldertypename";
			public const string DATEDELETED = "datedeleted";
			public const string BATCHNUM = "batchnum";
		}
		#endregion

		#region Key Generation
		/// <summary>
		/// Adds no key logic even though foldernum is primary. That column is not an identity
		/// column and its MaxNumKey is zero.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		/// <summary>
		/// The name columns are CHAR with widths 150, 75 and 61. The indexes below refer to columns
		/// by array position, so reordering this list changes which columns they cover.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.INTEGER) { Property = "_foldernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("foldername", Meldanix.Data.DataType.CHAR, 150) { Property = "_foldername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("username", Meldanix.Data.DataType.CHAR, 75) { Property = "_username", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("foldertypenum", Meldanix.Data.DataType.INTEGER) { Property = "_foldertypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("foldertypename", Meldanix.Data.DataType.CHAR, 61) { Property = "_foldertypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("datedeleted", Meldanix.Data.DataType.DATETIME) { Property = "_datedeleted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.INTEGER) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// Positions resolve as 0 foldernum, 1 foldername, 2 usernum, 3 username, 5
			// foldertypename and 6 datedeleted. The first five indexes end in datedeleted, while
			// foldertrashcan6 leads with it followed by foldernum, and foldertrashcan7 covers
			// foldernum alone. Foldertypenum and batchnum appear in no index.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("foldertrashcan1", new Meldanix.Data.ColumnDefinition[] {columns[2], columns[6]}, Meldanix.Data.DbSpace.ONBASE),
				new Meldanix.Data.IndexDefinition("foldertrashcan2", new Meldanix.Data.ColumnDefinition[] {columns[2], columns[1], columns[6]}, Meldanix.Data.DbSpace.ONBASE),
				new Meldanix.Data.IndexDefinition("foldertrashcan3", new Meldanix.Data.ColumnDefinition[] {columns[3], columns[6]}, Meldanix.Data.DbSpace.ONBASE),
				new Meldanix.Data.IndexDefinition("foldertrashcan4", new Meldanix.Data.ColumnDefinition[] {columns[5], columns[6]}, Meldanix.Data.DbSpace.ONBASE),
				new Meldanix.Data.IndexDefinition("foldertrashcan5", new Meldanix.Data.ColumnDefinition[] {columns[1], columns[6]}, Meldanix.Data.DbSpace.ONBASE),
				new Meldanix.Data.IndexDefinition("foldertrashcan6", new Meldanix.Data.ColumnDefinition[] {columns[6], columns[0]}, Meldanix.Data.DbSpace.ONBASE),
				new Meldanix.Data.IndexDefinition("foldertrashcan7", new Meldanix.Data.ColumnDefinition[] {columns[0]}, Meldanix.Data.DbSpace.ONBASE)
			};

			// The table name literal equals what TableName returns, and the type argument ties the
			// definition to this class.
			return new Meldanix.Data.TableDefinition("foldertrashcan", columns, indexes, Meldanix.Data.DbSpace.ONBASE, typeof(foldertrashcan), "dranerel");
		}

		#region Constructors
		/// <summary>
		/// Creates an object whose fields hold their initializer defaults until set or loaded.
		/// </summary>
		public foldertrashcan()
			: base()
		{
		}
		#endregion
	}
}
