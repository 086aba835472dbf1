#pragma warning disable 0649, 0169
namespace FenteLor
{

	/// <summary>
	/// Automatic data redaction settings and criteria for a specific item type, stored in table 
	/// 'userxsqxitmtyp'
	/// </summary>
	[System.Serializable]
	public sealed partial class userxsqxitmtyp : Meldanix.Data.DataObject
	{
		#pragma warning restore 0649, 0169

		/// <summary>
		/// The unique identifier of the automatic data redaction by item type entry.
		/// </summary>
		private long _userxsqxitmtypnum;

		/// <summary>
		/// The unique identifier of the priviledge defined in the userinfo table being redacted from, 
		/// -1 if applied to all users.
		/// </summary>
		private long _usernum;

		/// <summary>
		/// The unique identifier of the priviledge defined in the squeue table being redacted from, 
		/// -1 if applied to all squeues.
		/// </summary>
		private long _queuenum;

		/// <summary>
		/// The ID of the itmtype that will have its keywords redacted.
		/// </summary>
		private long _itemtypenum;

		/// <summary>
		/// The type of HSO context the user will have the specified keywords redacted from.
		/// </summary>
		private long _contexttype;

		private static string _tableName;

		/// <summary>
		/// Returns the table definition for this class
		/// </summary>
		/// <returns> class table definition</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// All instances share this one static definition. It is built once when the type is
			// initialized.
			return _tableDef;
		}

		/// <summary>
		/// The unique identifier of the automatic data redaction by item type entry.
		/// </summary>
		public long userxsqxitmtypnum
		{
			get
			{
				return _userxsqxitmtypnum;
			}
			set
			{
				// The name string must match the column name in ColumnNames, because it is the
				// only link between this change and its column.
				setFieldIfDifferent<long>(ref _userxsqxitmtypnum, value, "userxsqxitmtypnum");
			}
		}

		/// <summary>
		/// The unique identifier of the priviledge defined in the userinfo table being redacted from, 
		/// -1 if applied to all users.
		/// </summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _usernum, value, "usernum");
			}
		}

		/// <summary>
		/// The unique identifier of the priviledge defined in the squeue table being redacted from, 
		/// -1 if applied to all squeues.
		/// </summary>
		public long queuenum
		{
			get
			{
				return _queuenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _queuenum, value, "queuenum");
			}
		}

		/// <summary>
		/// The ID of the itmtype that will have its keywords redacted.
		/// </summary>
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
			}
		}

		/// <summary>
		/// The type of HSO context the user will have the specified keywords redacted from.
		/// </summary>
		public long contexttype
		{
			get
			{
				return _contexttype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _contexttype, value, "contexttype");
			}
		}

		/// <summary>
		/// Static property containing the name of the table which this object's data is stored on.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The type name is the same as the table name given in initTableDef, so both
					// return "userxsqxitmtyp". Renaming the class without renaming the table would
					// make them differ. If two threads race here, both compute the same string, so
					// the result is the same either way.
					_tableName = typeof(FenteLor.userxsqxitmtyp).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes all Columns.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Each field is passed by ref, so the mapper reads and writes this instance's fields
			// directly and not through the setters. For that reason, loading a row never goes
			// through setFieldIfDifferent.
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _userxsqxitmtypnum, Columns.USERXSQXITMTYPNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _contexttype, Columns.CONTEXTTYPE);
			});
		}
		#pragma warning disable 0649, 0169

		/// <summary>
		/// Fills in the primary key of a new redaction entry before it is stored. Calling it again
		/// after a key is set changes nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) 
		{
			// A zero key marks an entry that has not been assigned one yet, so a key is generated
			// only then. A key that is already set, such as one loaded from the database or given
			// by the caller, is kept as it is.
			if (userxsqxitmtypnum == 0L)
			{
				// This is the only class here that draws its own key. The other four tables take
				// their key values from rows in other tables, so their SetMaxnumKey bodies are
				// empty.
				userxsqxitmtypnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AutoRedactProcNum);
			}
		}

		/// <summary>
		/// Property which defines whether this class uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false ;
			}
		}

		/// <summary>
		/// Defines the table data with proper data types, sizes and keys
		/// </summary>
		/// <returns> TableDefinition for this class.</returns>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Only the primary key column carries a nonzero MaxNumKey, and it pairs with the
			// legacy key drawn in SetMaxnumKey. Every other column uses 0 because its value is
			// never generated.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("userxsqxitmtypnum", Meldanix.Data.DataType.INTEGER)
					{Property = "_userxsqxitmtypnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 609},
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER)
					{Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("queuenum", Meldanix.Data.DataType.INTEGER)
					{Property = "_queuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.INTEGER)
					{Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("contexttype", Meldanix.Data.DataType.INTEGER)
					{Property = "_contexttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};

			// The unique index repeats the single-column primary key, so no two redaction entries
			// can share a userxsqxitmtypnum.
			Meldanix.Data.IndexDefinition[] indices = new Meldanix.Data.IndexDefinition[] {
					new Meldanix.Data.IndexDefinition("userxsqxitmtyp1",
					new Meldanix.Data.ColumnDefinition[] { columns[0] },
					Meldanix.Data.DbSpace.DRANEREL) {IsUnique = true}
			};

			return new Meldanix.Data.TableDefinition("userxsqxitmtyp",columns,indices,Meldanix.Data.DbSpace.DRANEREL,typeof(userxsqxitmtyp),"dranerel");
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public userxsqxitmtyp() : base()
		{

		}
		
		#pragma warning restore 0649, 0169
		/// <summary>
		/// This must be initialized before the nested Columns class is used, because every column
		/// there is created from _tableDef. The outer type's static fields are set up before any
		/// instance can run InitializeColumns, which is what touches Columns.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		
		/// <summary>
		/// Class containing typed definitions of all Columns
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Definition containing the attributes of the userxsqxitmtypnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn USERXSQXITMTYPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("userxsqxitmtypnum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the usernum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the queuenum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn QUEUENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("queuenum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the itemtypenum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the contexttype column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn CONTEXTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("contexttype", _tableDef);

			/// <summary>
			/// Definition containing the attributes of every column in this table.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{USERXSQXITMTYPNUM,
USERNUM,
QUEUENUM,
ITEMTYPENUM,
CONTEXTTYPE});
		}

		/// <summary>
		/// Class containing all column names typed as strings.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Constant for referencing  the userxsqxitmtypnum column.
			/// </summary>
			public const string USERXSQXITMTYPNUM = "userxsqxitmtypnum";

			/// <summary>
			/// Constant for referencing  the usernum column.
			/// </summary>
			public const string USERNUM = "usernum";

			/// <summary>
			/// Constant for referencing  the queuenum column.
			/// </summary>
			public const string QUEUENUM = "queuenum";

			/// <summary>
			/// Constant for referencing  the itemtypenum column.
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";

			/// <summary>
			/// Constant for referencing  the contexttype column.
			/// </summary>
			public const string CONTEXTTYPE = "contexttype";
		}

	}
}

namespace FenteLor
{

	/// <summary>
	/// Joins an entry in userxsqxitmtyp with a UFTable display action. Within the userxsqxitmtyp 
	/// table, multiple entries concerning the same userxsqxitmtypnum may exist. This table establishes 
	/// the UFTable's relation to this set
	/// </summary>
	[System.Serializable]
	public sealed partial class userxsqxitmtypeuf : Meldanix.Data.DataObject
	{
		#pragma warning restore 0649, 0169

		/// <summary>
		/// The unique identifier of the automatic data redaction by item type entry.
		/// </summary>
		private long _userxsqxitmtypnum;

		/// <summary>
		/// The unique identifier of the ufform formtable being opened by a menu item.
		/// </summary>
		private long _ufformnum;

		/// <summary>
		/// Flags relating to the display of the ufform in relation to the other entries per userxsqxitmtypnum. 
		/// 
		/// 
		/// 0 is default flag value, 1 is the on open flag
		/// </summary>
		private long _flags;

		private static string _tableName;

		/// <summary>
		/// Returns the table definition for this class
		/// </summary>
		/// <returns> class table definition</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// The unique identifier of the automatic data redaction by item type entry.
		/// </summary>
		public long userxsqxitmtypnum
		{
			get
			{
				return _userxsqxitmtypnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _userxsqxitmtypnum, value, "userxsqxitmtypnum");
			}
		}

		/// <summary>
		/// The unique identifier of the ufform formtable being opened by a menu item.
		/// </summary>
		public long ufformnum
		{
			get
			{
				return _ufformnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _ufformnum, value, "ufformnum");
			}
		}

		/// <summary>
		/// Flags relating to the display of the ufform in relation to the other entries per userxsqxitmtypnum. 
		/// 
		/// 
		/// 0 is default flag value, 1 is the on open flag
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				// Per the field's documentation, 0 is the default and 1 marks the form shown on
				// open.
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}

		/// <summary>
		/// Static property containing the name of the table which this object's data is stored on.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(FenteLor.userxsqxitmtypeuf).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes all Columns.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Fields are bound by ref to the mapper, the same way as in the other mappings.
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _userxsqxitmtypnum, Columns.USERXSQXITMTYPNUM);
				objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#pragma warning disable 0649, 0169

		/// <summary>
		/// Left empty because every key value here comes from an existing userxsqxitmtyp entry or a
		/// ufform. No key is generated for this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) 
		{
		}

		/// <summary>
		/// Property which defines whether this class uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false ;
			}
		}

		/// <summary>
		/// Defines the table data with proper data types, sizes and keys
		/// </summary>
		/// <returns> TableDefinition for this class.</returns>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// This table has no primary key column. Rows are told apart only by their values, and
			// they hang off the parent redaction entry through userxsqxitmtypnum.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("userxsqxitmtypnum", Meldanix.Data.DataType.INTEGER)
					{Property = "_userxsqxitmtypnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("ufformnum", Meldanix.Data.DataType.INTEGER)
					{Property = "_ufformnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER)
					{Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};

			// The index is not unique, so several form links may share one userxsqxitmtypnum. This
			// is the "set" that the class summary describes.
			Meldanix.Data.IndexDefinition[] indices = new Meldanix.Data.IndexDefinition[] {
					new Meldanix.Data.IndexDefinition("userxsqxitmtypeuf1",
					new Meldanix.Data.ColumnDefinition[] { columns[0] },
					Meldanix.Data.DbSpace.DRANEREL)
			};

			return new Meldanix.Data.TableDefinition("userxsqxitmtypeuf",columns,indices,Meldanix.Data.DbSpace.DRANEREL,typeof(userxsqxitmtypeuf),"dranerel");
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public userxsqxitmtypeuf() : base()
		{

		}
		
		#pragma warning restore 0649, 0169
		/// <summary>
		/// This must be set before Columns is first used, since each column there is built from
		/// _tableDef.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		
		/// <summary>
		/// Class containing typed definitions of all Columns
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Definition containing the attributes of the userxsqxitmtypnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn USERXSQXITMTYPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("userxsqxitmtypnum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the ufformnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn UFFORMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ufformnum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the flags column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Definition containing the attributes of every column in this table.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{USERXSQXITMTYPNUM,
UFFORMNUM,
FLAGS});
		}

		/// <summary>
		/// Class containing all column names typed as strings.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Constant for referencing  the userxsqxitmtypnum column.
			/// </summary>
			public const string USERXSQXITMTYPNUM = "userxsqxitmtypnum";

			/// <summary>
			/// Constant for referencing  the ufformnum column.
			/// </summary>
			public const string UFFORMNUM = "ufformnum";

			/// <summary>
			/// Constant for referencing  the flags column.
			/// </summary>
			public const string FLAGS = "flags";
		}

	}
}

namespace FenteLor
{

	/// <summary>
	/// Joins an entry in userxsqxitmtyp with a bottom-right keyword. Within the userxsqxitmtyp table, 
	/// multiple entries concerning the same userxsqxitmtypnum may exist. This table links one of these 
	/// entries to a screen space
	/// </summary>
	[System.Serializable]
	public sealed partial class userxsqxitmtypkwpos : Meldanix.Data.DataObject
	{
		#pragma warning restore 0649, 0169

		/// <summary>
		/// The unique identifier of the automatic data redaction by item type entry.
		/// </summary>
		private long _userxsqxitmtypnum;

		/// <summary>
		/// The unique identifier of the keytype being displayed.
		/// </summary>
		private long _keytypenum;

		/// <summary>
		/// The horizontal offset of the keyword's area - determines on which horizontal line it should 
		/// appear.
		/// </summary>
		private long _xpos;

		/// <summary>
		/// The vertical offset of the keyword's area - determines what height it should appear at.
		/// </summary>
		private long _ypos;

		private static string _tableName;

		/// <summary>
		/// Returns the table definition for this class
		/// </summary>
		/// <returns> class table definition</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// The unique identifier of the automatic data redaction by item type entry.
		/// </summary>
		public long userxsqxitmtypnum
		{
			get
			{
				return _userxsqxitmtypnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _userxsqxitmtypnum, value, "userxsqxitmtypnum");
			}
		}

		/// <summary>
		/// The unique identifier of the keytype being displayed.
		/// </summary>
		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum");
			}
		}

		/// <summary>
		/// The horizontal offset of the keyword's area - determines on which horizontal line it should 
		/// appear.
		/// </summary>
		public long xpos
		{
			get
			{
				return _xpos;
			}
			set
			{
				setFieldIfDifferent<long>(ref _xpos, value, "xpos");
			}
		}

		/// <summary>
		/// The vertical offset of the keyword's area - determines what height it should appear at.
		/// </summary>
		public long ypos
		{
			get
			{
				return _ypos;
			}
			set
			{
				setFieldIfDifferent<long>(ref _ypos, value, "ypos");
			}
		}

		/// <summary>
		/// Static property containing the name of the table which this object's data is stored on.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(FenteLor.userxsqxitmtypkwpos).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes all Columns.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _userxsqxitmtypnum, Columns.USERXSQXITMTYPNUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				// xpos and ypos are stored as plain integers. No range or unit is enforced here.
				objectMapper.MapColumn(ref _xpos, Columns.XPOS);
				objectMapper.MapColumn(ref _ypos, Columns.YPOS);
			});
		}
		#pragma warning disable 0649, 0169

		/// <summary>
		/// Left empty because no key is generated. userxsqxitmtypnum must already hold the number
		/// of an existing redaction entry.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) 
		{
		}

		/// <summary>
		/// Property which defines whether this class uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false ;
			}
		}

		/// <summary>
		/// Defines the table data with proper data types, sizes and keys
		/// </summary>
		/// <returns> TableDefinition for this class.</returns>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// As with userxsqxitmtypeuf, no column is primary. One redaction entry can carry
			// several keyword positions.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("userxsqxitmtypnum", Meldanix.Data.DataType.INTEGER)
					{Property = "_userxsqxitmtypnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.INTEGER)
					{Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("xpos", Meldanix.Data.DataType.INTEGER)
					{Property = "_xpos", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("ypos", Meldanix.Data.DataType.INTEGER)
					{Property = "_ypos", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};

			// The index is not unique, so several keytype and position rows may point to the same
			// userxsqxitmtypnum.
			Meldanix.Data.IndexDefinition[] indices = new Meldanix.Data.IndexDefinition[] {
					new Meldanix.Data.IndexDefinition("userxsqxitmtypkwpos1",
					new Meldanix.Data.ColumnDefinition[] { columns[0] },
					Meldanix.Data.DbSpace.DRANEREL)
			};

			return new Meldanix.Data.TableDefinition("userxsqxitmtypkwpos",columns,indices,Meldanix.Data.DbSpace.DRANEREL,typeof(userxsqxitmtypkwpos),"dranerel");
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public userxsqxitmtypkwpos() : base()
		{

		}
		
		#pragma warning restore 0649, 0169
		/// <summary>
		/// This must be set before Columns is first used, since each column there is built from
		/// _tableDef.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		
		/// <summary>
		/// Class containing typed definitions of all Columns
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Definition containing the attributes of the userxsqxitmtypnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn USERXSQXITMTYPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("userxsqxitmtypnum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the keytypenum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the xpos column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn XPOS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("xpos", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the ypos column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn YPOS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ypos", _tableDef);

			/// <summary>
			/// Definition containing the attributes of every column in this table.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{USERXSQXITMTYPNUM,
KEYTYPENUM,
XPOS,
YPOS});
		}

		/// <summary>
		/// Class containing all column names typed as strings.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Constant for referencing  the userxsqxitmtypnum column.
			/// </summary>
			public const string USERXSQXITMTYPNUM = "userxsqxitmtypnum";

			/// <summary>
			/// Constant for referencing  the keytypenum column.
			/// </summary>
			public const string KEYTYPENUM = "keytypenum";

			/// <summary>
			/// Constant for referencing  the xpos column.
			/// </summary>
			public const string XPOS = "xpos";

			/// <summary>
			/// Constant for referencing  the ypos column.
			/// </summary>
			public const string YPOS = "ypos";
		}

	}
}

namespace FenteLor
{

	/// <summary>
	/// Defines user assignment to a usergroup, stored in table 'userxusergroup'
	/// </summary>
	[System.Serializable]
	public sealed partial class userxusergroup : Meldanix.Data.DataObject
	{
		/// <summary>
		/// The table as the query builder's From and Join take it.
		/// </summary>
		public static userxusergroup TABLE_NAME => new userxusergroup();

		#pragma warning restore 0649, 0169

		/// <summary>
		/// usernum of the user in the userinfo table
		/// </summary>
		private long _usernum;

		/// <summary>
		/// usergroupnum of the group in the usergroup table
		/// </summary>
		private long _usergroupnum;

		/// <summary>
		/// Obsolete field not used by Meldanix.
		/// </summary>
		private long _cfgrightdefault;

		private static string _tableName;

		/// <summary>
		/// Returns the table definition for this class
		/// </summary>
		/// <returns> class table definition</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// usernum of the user in the userinfo table
		/// </summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _usernum, value, "usernum");
			}
		}

		/// <summary>
		/// usergroupnum of the group in the usergroup table
		/// </summary>
		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _usergroupnum, value, "usergroupnum");
			}
		}

		/// <summary>
		/// Obsolete field not used by Meldanix.
		/// </summary>
		public long cfgrightdefault
		{
			get
			{
				return _cfgrightdefault;
			}
			set
			{
				setFieldIfDifferent<long>(ref _cfgrightdefault, value, "cfgrightdefault");
			}
		}

		/// <summary>
		/// Static property containing the name of the table which this object's data is stored on.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(FenteLor.userxusergroup).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes all Columns.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				// cfgrightdefault is still mapped and stored even though its documentation calls
				// it obsolete. Removing it here would change the columns this type reads and
				// writes.
				objectMapper.MapColumn(ref _cfgrightdefault, Columns.CFGRIGHTDEFAULT);
			});
		}
		#pragma warning disable 0649, 0169

		/// <summary>
		/// Left empty because both key values come from existing users and groups. Nothing is
		/// generated for this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) 
		{
		}

		/// <summary>
		/// Property which defines whether this class uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false ;
			}
		}

		/// <summary>
		/// Defines the table data with proper data types, sizes and keys
		/// </summary>
		/// <returns> TableDefinition for this class.</returns>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// usernum and usergroupnum together form the primary key, so a membership is
			// identified by the pair and not by either number alone.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER)
					{Property = "_usernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("usergroupnum", Meldanix.Data.DataType.INTEGER)
					{Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("cfgrightdefault", Meldanix.Data.DataType.INTEGER)
					{Property = "_cfgrightdefault", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};

			// The unique index over both key columns lets a user belong to a group only once. The
			// same user may still appear with many different groups, and one group may hold many
			// users.
			Meldanix.Data.IndexDefinition[] indices = new Meldanix.Data.IndexDefinition[] {
					new Meldanix.Data.IndexDefinition("userxusergroup1",
					new Meldanix.Data.ColumnDefinition[] { columns[0], columns[1] },
					Meldanix.Data.DbSpace.DRANEREL) {IsUnique = true}
			};

			return new Meldanix.Data.TableDefinition("userxusergroup",columns,indices,Meldanix.Data.DbSpace.DRANEREL,typeof(userxusergroup),"dranerel");
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public userxusergroup() : base()
		{

		}
		
		#pragma warning restore 0649, 0169
		/// <summary>
		/// This must be set before Columns is first used, since each column there is built from
		/// _tableDef.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		
		/// <summary>
		/// Class containing typed definitions of all Columns
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Definition containing the attributes of the usernum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the usergroupnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the cfgrightdefault column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn CFGRIGHTDEFAULT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cfgrightdefault", _tableDef);

			/// <summary>
			/// Definition containing the attributes of every column in this table.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{USERNUM,
USERGROUPNUM,
CFGRIGHTDEFAULT});
		}

		/// <summary>
		/// Class containing all column names typed as strings.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Constant for referencing  the usernum column.
			/// </summary>
			public const string USERNUM = "usernum";

			/// <summary>
			/// Constant for referencing  the usergroupnum column.
			/// </summary>
			public const string USERGROUPNUM = "usergroupnum";

			/// <summary>
			/// Constant for referencing  the cfgrightdefault column.
			/// </summary>
			public const string CFGRIGHTDEFAULT = "cfgrightdefault";
		}

	}
}

namespace FenteLor
{

	/// <summary>
	/// Defines an instance of VBScript history, stored in the table 'VBScriptHist'
	/// </summary>
	[System.Serializable]
	public sealed partial class vbscripthist : Meldanix.Data.DataObject
	{
		#pragma warning restore 0649, 0169

		/// <summary>
		/// Unique identifier of the parent VBScript, specified in the VBScript table.
		/// </summary>
		private long _vbscriptnum;

		/// <summary>
		/// Sequence number of the VBScript in the history table
		/// </summary>
		private long _seqnum;

		/// <summary>
		/// Raw code for this version of the VBScript
		/// </summary>
		private string _vbscript = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Last modified timestamp
		/// </summary>
		private System.DateTime _datemodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// User who checked out the VBScript
		/// </summary>
		private long _usernum;

		/// <summary>
		/// Comment recorded by VBScriptTable_CheckIn procedure when it archived this version of VBScript
		/// </summary>
		private string _checkoutcomment = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private static string _tableName;

		/// <summary>
		/// Returns the table definition for this class
		/// </summary>
		/// <returns> class table definition</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Unique identifier of the parent VBScript, specified in the VBScript table.
		/// </summary>
		public long vbscriptnum
		{
			get
			{
				return _vbscriptnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _vbscriptnum, value, "vbscriptnum");
			}
		}

		/// <summary>
		/// Sequence number of the VBScript in the history table
		/// </summary>
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
			}
		}

		/// <summary>
		/// Raw code for this version of the VBScript
		/// </summary>
		public string vbscript
		{
			get
			{
				return _vbscript;
			}
			set
			{
				// The string fields start from the shared default string and not from null. A new
				// row therefore has a defined value for vbscript and checkoutcomment even if they
				// are never set.
				setFieldIfDifferent<string>(ref _vbscript, value, "vbscript");
			}
		}

		/// <summary>
		/// Last modified timestamp
		/// </summary>
		public System.DateTime datemodified
		{
			get
			{
				return _datemodified;
			}
			set
			{
				// datemodified likewise starts from the shared default date-time and not from
				// DateTime's own default value.
				setFieldIfDifferent<System.DateTime>(ref _datemodified, value, "datemodified");
			}
		}

		/// <summary>
		/// User who checked out the VBScript
		/// </summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _usernum, value, "usernum");
			}
		}

		/// <summary>
		/// Comment recorded by VBScriptTable_CheckIn procedure when it archived this version of VBScript
		/// </summary>
		public string checkoutcomment
		{
			get
			{
				return _checkoutcomment;
			}
			set
			{
				setFieldIfDifferent<string>(ref _checkoutcomment, value, "checkoutcomment");
			}
		}

		/// <summary>
		/// Static property containing the name of the table which this object's data is stored on.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The result equals the table name "vbscripthist" only because the class name
					// matches it exactly, lowercase included.
					_tableName = typeof(FenteLor.vbscripthist).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes all Columns.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Fields are bound by ref, in the same order as the column definitions, so loads fill
			// the fields directly.
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _vbscript, Columns.VBSCRIPT);
				objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _checkoutcomment, Columns.CHECKOUTCOMMENT);
			});
		}
		#pragma warning disable 0649, 0169

		/// <summary>
		/// Left empty because vbscriptnum refers to an existing script and seqnum is supplied by
		/// whoever writes the history row.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) 
		{
		}

		/// <summary>
		/// Property which defines whether this class uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false ;
			}
		}

		/// <summary>
		/// Defines the table data with proper data types, sizes and keys
		/// </summary>
		/// <returns> TableDefinition for this class.</returns>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// vbscriptnum and seqnum together form the primary key, so each script may have many
			// history rows, one for each sequence number.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
				new Meldanix.Data.ColumnDefinition("vbscriptnum", Meldanix.Data.DataType.INTEGER)
					{Property = "_vbscriptnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.INTEGER)
					{Property = "_seqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("vbscript", Meldanix.Data.DataType.VARCHAR, 64000)
					{Property = "_vbscript", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("datemodified", Meldanix.Data.DataType.DATETIME)
					{Property = "_datemodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER)
					{Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new Meldanix.Data.ColumnDefinition("checkoutcomment", Meldanix.Data.DataType.CHAR, 255)
					{Property = "_checkoutcomment", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};

			// The index covers only vbscriptnum and is not unique. It serves lookups of all
			// history for one script, while the pair uniqueness comes from the primary key
			// definition.
			Meldanix.Data.IndexDefinition[] indices = new Meldanix.Data.IndexDefinition[] {
					new Meldanix.Data.IndexDefinition("vbscripthist1",
					new Meldanix.Data.ColumnDefinition[] { columns[0] },
					Meldanix.Data.DbSpace.DRANEREL)
			};

			return new Meldanix.Data.TableDefinition("vbscripthist",columns,indices,Meldanix.Data.DbSpace.DRANEREL,typeof(vbscripthist),"dranerel");
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public vbscripthist() : base()
		{

		}
		
		#pragma warning restore 0649, 0169
		/// <summary>
		/// This must be set before Columns is first used, since each column there is built from
		/// _tableDef.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		
		/// <summary>
		/// Class containing typed definitions of all Columns
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Definition containing the attributes of the vbscriptnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn VBSCRIPTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("vbscriptnum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the seqnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the vbscript column.
			/// </summary>
			public static readonly Meldanix.Data.VarcharColumn VBSCRIPT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("vbscript", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the datemodified column.
			/// </summary>
			public static readonly Meldanix.Data.DateTimeColumn DATEMODIFIED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datemodified", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the usernum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);

			/// <summary>
			/// Definition containing the attributes of the checkoutcomment column.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn CHECKOUTCOMMENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("checkoutcomment", _tableDef);

			/// <summary>
			/// Definition containing the attributes of every column in this table.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{VBSCRIPTNUM,
SEQNUM,
VBSCRIPT,
DATEMODIFIED,
USERNUM,
CHECKOUTCOMMENT});
		}

		/// <summary>
		/// Class containing all column names typed as strings.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Constant for referencing  the vbscriptnum column.
			/// </summary>
			public const string VBSCRIPTNUM = "vbscriptnum";

			/// <summary>
			/// Constant for referencing  the seqnum column.
			/// </summary>
			public const string SEQNUM = "seqnum";

			/// <summary>
			/// Constant for referencing  the vbscript column.
			/// </summary>
			public const string VBSCRIPT = "vbscript";

			/// <summary>
			/// Constant for referencing  the datemodified column.
			/// </summary>
			public const string DATEMODIFIED = "datemodified";

			/// <summary>
			/// Constant for referencing  the usernum column.
			/// </summary>
			public const string USERNUM = "usernum";

			/// <summary>
			/// Constant for referencing  the checkoutcomment column.
			/// </summary>
			public const string CHECKOUTCOMMENT = "checkoutcomment";
		}

	}
}
