/*
 * Maps one row of the foldernotehist table onto a serializable data object. The table definition
 * built by initTableDef is created once when the type initializes. GetTableDefinition and every
 * handle in Columns share that definition, and the mapping delegate in InitializeColumns pairs
 * those handles with the private backing fields. Every property setter routes its write through
 * the base class's setFieldIfDifferent together with the column name. So when a column is added,
 * renamed or retyped, the field, property, mapping line, Columns handle, ColumnNames constant and
 * column definition must all change together.
 */
namespace FenteLor
{
	[System.Serializable]
	public sealed class foldernotehist : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Long fields start at zero, while strings and dates start from the library's default
		/// constants. The mapping delegate passes these fields by reference, so they must stay
		/// plain fields: an auto-property cannot be passed as a ref argument.
		/// </summary>
		private long _foldernotenum;
		private System.String _foldernotetitle = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _foldnotetplnum;
		private long _foldernum;
		private long _creatorusernum;
		private long _itemnum;
		private long _filetypenum;
		private long _itempagenum;
		private long _notexposcol;
		private long _noteyposrow;
		private System.DateTime _entrydate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private System.String _entrytext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _notefoldernum;
		private long _usernum;
		private System.DateTime _createdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;
#pragma warning disable 0649
		/// <summary>
		/// This definition is built once during type initialization and shared by every instance.
		/// Columns reads it while creating its own statics, and reading this field first forces the
		/// outer type's initializer to run. So the Columns handles never receive a null definition.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Hands the base class the shared definition instead of building one per object.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
#pragma warning restore 0649

		#region Properties
		public long foldernotenum
		{
			get { return _foldernotenum; }
			// Each setter passes the field by reference with its column name and leaves the base
			// class to decide whether and how to store the value. The name string must match the
			// one used in initTableDef and ColumnNames.
			set { this.setFieldIfDifferent(ref _foldernotenum, value, "foldernotenum"); }
		}
		public string foldernotetitle
		{
			get { return _foldernotetitle; }
			set { this.setFieldIfDifferent(ref _foldernotetitle, value, "foldernotetitle"); }
		}
		public long foldnotetplnum
		{
			get { return _foldnotetplnum; }
			set { this.setFieldIfDifferent(ref _foldnotetplnum, value, "foldnotetplnum"); }
		}
		public long foldernum
		{
			get { return _foldernum; }
			set { this.setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
		}
		public long creatorusernum
		{
			get { return _creatorusernum; }
			set { this.setFieldIfDifferent(ref _creatorusernum, value, "creatorusernum"); }
		}
		public long itemnum
		{
			get { return _itemnum; }
			set { this.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}
		public long filetypenum
		{
			get { return _filetypenum; }
			set { this.setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
		}
		public long itempagenum
		{
			get { return _itempagenum; }
			set { this.setFieldIfDifferent(ref _itempagenum, value, "itempagenum"); }
		}
		public long notexposcol
		{
			get { return _notexposcol; }
			set { this.setFieldIfDifferent(ref _notexposcol, value, "notexposcol"); }
		}
		public long noteyposrow
		{
			get { return _noteyposrow; }
			set { this.setFieldIfDifferent(ref _noteyposrow, value, "noteyposrow"); }
		}
		public System.DateTime entrydate
		{
			get { return _entrydate; }
			set { this.setFieldIfDifferent(ref _entrydate, value, "entrydate"); }
		}
		public string entrytext
		{
			get { return _entrytext; }
			set { this.setFieldIfDifferent(ref _entrytext, value, "entrytext"); }
		}
		public long notefoldernum
		{
			get { return _notefoldernum; }
			set { this.setFieldIfDifferent(ref _notefoldernum, value, "notefoldernum"); }
		}
		public long usernum
		{
			get { return _usernum; }
			set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		public System.DateTime createdate
		{
			get { return _createdate; }
			set { this.setFieldIfDifferent(ref _createdate, value, "createdate"); }
		}
		public long flags
		{
			get { return _flags; }
			set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		/// <summary>
		/// The value is computed on first read from the type name, giving "foldernotehist", which
		/// is the same text initTableDef passes as the table name. Renaming the class would change
		/// this value but not the definition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				_tableName = typeof(foldernotehist).Name;
				return _tableName;
			}
		}
#pragma warning disable 0649
		private static string _tableName;
#pragma warning restore 0649
		#endregion

		#region Database Columns
		/// <summary>
		/// Registers a delegate instead of mapping immediately, so the base class decides when to
		/// run it. Each call ties one backing field, by reference, to the column handle of the same
		/// name. A field left out here has no column tied to it through this delegate.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _foldernotenum,Columns.FOLDERNOTENUM);
				objectMapper.MapColumn(ref _foldernotetitle,Columns.FOLDERNOTETITLE);
				objectMapper.MapColumn(ref _foldnotetplnum,Columns.FOLDNOTETPLNUM);
				objectMapper.MapColumn(ref _foldernum,Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _creatorusernum,Columns.CREATORUSERNUM);
				objectMapper.MapColumn(ref _itemnum,Columns.ITEMNUM);
				objectMapper.MapColumn(ref _filetypenum,Columns.FILETYPENUM);
				objectMapper.MapColumn(ref _itempagenum,Columns.ITEMPAGENUM);
				objectMapper.MapColumn(ref _notexposcol,Columns.NOTEXPOSCOL);
				objectMapper.MapColumn(ref _noteyposrow,Columns.NOTEYPOSROW);
				objectMapper.MapColumn(ref _entrydate,Columns.ENTRYDATE);
				objectMapper.MapColumn(ref _entrytext,Columns.ENTRYTEXT);
				objectMapper.MapColumn(ref _notefoldernum,Columns.NOTEFOLDERNUM);
				objectMapper.MapColumn(ref _usernum,Columns.USERNUM);
				objectMapper.MapColumn(ref _createdate,Columns.CREATEDATE);
				objectMapper.MapColumn(ref _flags,Columns.FLAGS);
			});
		}

		/// <summary>
		/// These are typed handles built against the shared definition. The long fields use
		/// IntegerColumn, the title uses CharColumn, the entry text uses VarcharColumn and both
		/// dates use DateTimeColumn, matching the data types declared in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn FOLDERNOTENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernotenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn FOLDERNOTETITLE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("foldernotetitle", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FOLDNOTETPLNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldnotetplnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CREATORUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("creatorusernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filetypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMPAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itempagenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn NOTEXPOSCOL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notexposcol", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn NOTEYPOSROW = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("noteyposrow", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn ENTRYDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("entrydate", _tableDef);
			public static readonly Meldanix.Data.VarcharColumn ENTRYTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("entrytext", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn NOTEFOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notefoldernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn CREATEDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("createdate", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Holds all sixteen handles in definition order. A new column must be appended here as
			/// well as declared individually above.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{FOLDERNOTENUM, FOLDERNOTETITLE, FOLDNOTETPLNUM, FOLDERNUM, CREATORUSERNUM, ITEMNUM, FILETYPENUM, ITEMPAGENUM, NOTEXPOSCOL, NOTEYPOSROW, ENTRYDATE, ENTRYTEXT, NOTEFOLDERNUM, USERNUM, CREATEDATE, FLAGS});
		}

		/// <summary>
		/// Constant copies of the column names. They repeat the literals in Columns and
		/// initTableDef, so all three must be changed together.
		/// </summary>
		public static class ColumnNames
		{
			public const string FOLDERNOTENUM = "foldernotenum";
			public const string FOLDERNOTETITLE = "foldernotetitle";
			public const string FOLDNOTETPLNUM = "foldnotetplnum";
			public const string FOLDERNUM = "foldernum";
			public const string CREATORUSERNUM = "creatorusernum";
			public const string ITEMNUM = "itemnum";
			public const string FILETYPENUM = "filetypenum";
			public const string ITEMPAGENUM = "itempagenum";
			public const string NOTEXPOSCOL = "notexposcol";
			public const string NOTEYPOSROW = "noteyposrow";
			public const string ENTRYDATE = "entrydate";
			public const string ENTRYTEXT = "entrytext";
			public const string NOTEFOLDERNUM = "notefoldernum";
			public const string USERNUM = "usernum";
			public const string CREATEDATE = "createdate";
			public const string FLAGS = "flags";
		}
		#endregion

		#region Key Generation
		/// <summary>
		/// Left empty, and UseNonStandardKeyGeneration returns false, so this type adds no key
		/// logic of its own. No column here is marked primary or identity, and every MaxNumKey is
		/// zero.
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
		/// The index below refers to columns by their position in this array. Inserting or
		/// reordering a column shifts those positions and silently changes which columns the index
		/// covers. The title is CHAR with length 150 and the entry text is VARCHAR with length
		/// 64000.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("foldernotenum", Meldanix.Data.DataType.INTEGER) { Property = "_foldernotenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("foldernotetitle", Meldanix.Data.DataType.CHAR, 150) { Property = "_foldernotetitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("foldnotetplnum", Meldanix.Data.DataType.INTEGER) { Property = "_foldnotetplnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.INTEGER) { Property = "_foldernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("creatorusernum", Meldanix.Data.DataType.INTEGER) { Property = "_creatorusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("filetypenum", Meldanix.Data.DataType.INTEGER) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("itempagenum", Meldanix.Data.DataType.INTEGER) { Property = "_itempagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("notexposcol", Meldanix.Data.DataType.INTEGER) { Property = "_notexposcol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("noteyposrow", Meldanix.Data.DataType.INTEGER) { Property = "_noteyposrow", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("entrydate", Meldanix.Data.DataType.DATETIME) { Property = "_entrydate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("entrytext", Meldanix.Data.DataType.VARCHAR, 64000) { Property = "_entrytext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("notefoldernum", Meldanix.Data.DataType.INTEGER) { Property = "_notefoldernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("createdate", Meldanix.Data.DataType.DATETIME) { Property = "_createdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// Positions 0, 12, 13 and 10 resolve to foldernotenum, notefoldernum, usernum and
			// entrydate, in that key order.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("foldernotehist1", new Meldanix.Data.ColumnDefinition[] {columns[0], columns[12], columns[13], columns[10]}, Meldanix.Data.DbSpace.ONBASE)
			};

			// The type argument ties the definition back to this class. The table name literal
			// equals what TableName returns.
			return new Meldanix.Data.TableDefinition("foldernotehist", columns, indexes, Meldanix.Data.DbSpace.ONBASE, typeof(foldernotehist), "dranerel");
		}

		#region Constructors
		/// <summary>
		/// Creates an object whose fields hold their initializer defaults until they are set or
		/// loaded.
		/// </summary>
		public foldernotehist()
			: base()
		{
		}
		#endregion
	}
}
