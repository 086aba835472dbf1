/*
 * Maps four database tables (configupdate, contentcomposerprocess, contentcomposerprofile and
 * contenttypeoverride) onto DataObject subclasses, one class per table, each with the same layout.
 * Each class builds one static TableDefinition when the type initializes, and its static Columns
 * handles are created against that definition, so the definition must exist before any column
 * handle does. InitializeColumns ties each private backing field to its column handle, and
 * SetMaxnumKey fills in a primary key before a row is stored. Only the process and profile tables
 * have a primary key column, so only their SetMaxnumKey bodies do anything.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region configupdate
	/// <summary>
	/// Instance class representing a table in the 'configupdate' table in the FenteLor database.
	/// </summary>
	[Serializable]
	public sealed class configupdate : DataObject
	{
		#region Table Definition Initialization
		/// <summary>
		/// Returns the single shared definition built by initTableDef, so every configupdate
		/// instance reports the same TableDefinition object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
		}

		/// <summary>
		/// Built once when the configupdate type initializes; the nested Columns class reads this
		/// field, and touching it runs the outer type's initializer first, so the column handles
		/// never see a null definition.
		/// </summary>
		[NonSerialized]
				private static TableDefinition _tableDef = initTableDef();
		#endregion

		#region Data Columns
		/// <summary>
		/// Typed column handles bound to _tableDef by name; each name string must match a
		/// ColumnDefinition name in initTableDef for Create to bind it.
		/// </summary>
		public static class Columns
		{
			public static readonly DateTimeColumn LOGDATE =
				DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			public static readonly CharColumn CONFIGTABLENAME =
				DatabaseColumn.Create<CharColumn>("configtablename", _tableDef);

			/// <summary>
			/// Groups both handles in the same order as the ColumnDefinition array in initTableDef
			/// (logdate, then configtablename).
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { LOGDATE, CONFIGTABLENAME });
		}
		#endregion

		#region Data Column Names
		/// <summary>
		/// Plain string constants for callers that need a column name at compile time; they repeat
		/// the literals passed to DatabaseColumn.Create above and must stay identical to them.
		/// </summary>
		public static class ColumnNames
		{
			public const string LOGDATE = "logdate";
			public const string CONFIGTABLENAME = "configtablename";
		}
		#endregion

		#region Columns
		/// <summary>
		/// Starts from the shared Common.Default date rather than DateTime.MinValue, so a fresh
		/// object carries that default until it is loaded or set.
		/// </summary>
		private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime logdate
		{
		    get { return _logdate; }
		    // Writes go through the inherited setFieldIfDifferent with the property name instead
		    // of assigning _logdate directly, so the base class sees every change made through the
		    // property.
		    set { setFieldIfDifferent(ref _logdate, value, nameof(logdate)); }
		}
		private string _configtablename = Common.Default.ONBASE_DEFAULT_STRING;
		public string configtablename
		{
		    get { return _configtablename; }
		    set { setFieldIfDifferent(ref _configtablename, value, nameof(configtablename)); }
		}
		#endregion

		#region Instance Constructor
		/// <summary>
		/// Initializes a new instance of the configupdate class.
		/// </summary>
		public configupdate()
		{
		}

		#endregion

		#region Table name constant
		private static string _tableName = null;
		/// <summary>
		/// Lazily caches typeof(configupdate).Name, which is "configupdate" and matches the table
		/// name given to TableDefinition; if two threads race, both store the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(configupdate).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Column Initialization
		/// <summary>
		/// The map action receives backing fields by ref, so the mapper can both read and write
		/// _logdate and _configtablename when the row is moved between the object and the database.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref _configtablename, Columns.CONFIGTABLENAME);
			});
		}

		/// <summary>
		/// Runs during static initialization of configupdate, before Columns exists, so it must not
		/// refer to the Columns handles.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Property names the private backing field, not the public property; if the field is
			// renamed, keep this string in step with it.
			ColumnDefinition c0 = new ColumnDefinition("logdate", DataType.DateTime)
				{ Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// configtablename is a Char column of length 30, the shortest text column in this
			// group.
			ColumnDefinition c1 = new ColumnDefinition("configtablename", DataType.Char, 30)
				{ Property = "_configtablename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// configupdate1 indexes logdate alone, so lookups by date alone can use it.
			IndexDefinition idx0 = new IndexDefinition("configupdate1", new ColumnDefinition[] { c0 }, DbSpace.DranerelTable);
			// configupdate2 leads with configtablename and then logdate, so it serves lookups by
			// table name, optionally narrowed by date; the reverse order would not.
			IndexDefinition idx1 = new IndexDefinition("configupdate2", new ColumnDefinition[] { c1, c0 }, DbSpace.DranerelTable);
			// No column is marked primary and both columns have MaxNumKey 0, so this table has no
			// generated key.
			return new TableDefinition("configupdate", new ColumnDefinition[] { c0, c1 }, new IndexDefinition[] { idx0, idx1 }, DbSpace.DranerelTable, typeof(configupdate), "dranerel");
		}

		#endregion

		#region Key Generation

		/// <summary>
		/// Left empty because configupdate has no primary key column to fill.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}
		#endregion

		#region KeyGeneration Support

		/// <summary>
		/// Returns false for every instance.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

	}
	#endregion

	#region contentcomposerprocess
	/// <summary>
	/// Instance class representing a table in the 'contentcomposerprocess' table in the FenteLor database.
	/// </summary>
	[Serializable]
	public sealed class contentcomposerprocess : DataObject
	{
		#region Table Definition Initialization
		protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
		}

		[NonSerialized]
				private static TableDefinition _tableDef = initTableDef();
		#endregion

		#region Data Columns
		public static class Columns
		{
			/// <summary>
			/// ccprocessnum is this table's primary key; SetMaxnumKey below fills it in when it is
			/// still 0.
			/// </summary>
			public static readonly IntegerColumn CCPROCESSNUM =
				DatabaseColumn.Create<IntegerColumn>("ccprocessnum", _tableDef);
			public static readonly CharColumn COMPOSERPID =
				DatabaseColumn.Create<CharColumn>("composerpid", _tableDef);
			public static readonly IntegerColumn ITEMID =
				DatabaseColumn.Create<IntegerColumn>("itemid", _tableDef);
			public static readonly IntegerColumn CLASSID =
				DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
			public static readonly IntegerColumn ITEMCONTENTTYPE =
				DatabaseColumn.Create<IntegerColumn>("itemcontenttype", _tableDef);
			public static readonly CharColumn CCBUNDLEID =
				DatabaseColumn.Create<CharColumn>("ccbundleid", _tableDef);
			public static readonly IntegerColumn FLAGS =
				DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CCPROCESSNUM, COMPOSERPID, ITEMID, CLASSID, ITEMCONTENTTYPE, CCBUNDLEID, FLAGS });
		}
		#endregion

		#region Data Column Names
		public static class ColumnNames
		{
			public const string CCPROCESSNUM = "ccprocessnum";
			public const string COMPOSERPID = "composerpid";
			public const string ITEMID = "itemid";
			public const string CLASSID = "classid";
			public const string ITEMCONTENTTYPE = "itemcontenttype";
			public const string CCBUNDLEID = "ccbundleid";
			public const string FLAGS = "flags";
		}
		#endregion

		#region Columns
		/// <summary>
		/// Defaults to 0, which SetMaxnumKey reads as "no key assigned yet".
		/// </summary>
		private long _ccprocessnum;
		public long ccprocessnum
		{
		    get { return _ccprocessnum; }
		    set { setFieldIfDifferent(ref _ccprocessnum, value, nameof(ccprocessnum)); }
		}
		private string _composerpid = Common.Default.ONBASE_DEFAULT_STRING;
		public string composerpid
		{
		    get { return _composerpid; }
		    set { setFieldIfDifferent(ref _composerpid, value, nameof(composerpid)); }
		}
		private long _itemid;
		public long itemid
		{
		    get { return _itemid; }
		    set { setFieldIfDifferent(ref _itemid, value, nameof(itemid)); }
		}
		private long _classid;
		public long classid
		{
		    get { return _classid; }
		    set { setFieldIfDifferent(ref _classid, value, nameof(classid)); }
		}
		private long _itemcontenttype;
		public long itemcontenttype
		{
		    get { return _itemcontenttype; }
		    set { setFieldIfDifferent(ref _itemcontenttype, value, nameof(itemcontenttype)); }
		}
		private string _ccbundleid = Common.Default.ONBASE_DEFAULT_STRING;
		public string ccbundleid
		{
		    get { return _ccbundleid; }
		    set { setFieldIfDifferent(ref _ccbundleid, value, nameof(ccbundleid)); }
		}
		private long _flags;
		public long flags
		{
		    get { return _flags; }
		    set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
		}
		#endregion

		#region Instance Constructor
		/// <summary>
		/// Initializes a new instance of the contentcomposerprocess class.
		/// </summary>
		public contentcomposerprocess()
		{
		}

		#endregion

		#region Table name constant
		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(contentcomposerprocess).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Column Initialization
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// Each MapColumn pairs a field with the handle of the same column; pairing a field
				// with the wrong handle would move data into the wrong column without any type
				// error when both are long.
				objectMapper.MapColumn(ref _ccprocessnum, Columns.CCPROCESSNUM);
				objectMapper.MapColumn(ref _composerpid, Columns.COMPOSERPID);
				objectMapper.MapColumn(ref _itemid, Columns.ITEMID);
				objectMapper.MapColumn(ref _classid, Columns.CLASSID);
				objectMapper.MapColumn(ref _itemcontenttype, Columns.ITEMCONTENTTYPE);
				objectMapper.MapColumn(ref _ccbundleid, Columns.CCBUNDLEID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		internal static TableDefinition initTableDef()
		{
			// The only primary column in this class, and the only one here with a nonzero
			// MaxNumKey; the other six columns carry 0.
			ColumnDefinition c0 = new ColumnDefinition("ccprocessnum", DataType.Int64)
				{ Property = "_ccprocessnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1377 };
			ColumnDefinition c1 = new ColumnDefinition("composerpid", DataType.Char, 100)
				{ Property = "_composerpid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition c2 = new ColumnDefinition("itemid", DataType.Int64)
				{ Property = "_itemid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition c3 = new ColumnDefinition("classid", DataType.Int64)
				{ Property = "_classid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition c4 = new ColumnDefinition("itemcontenttype", DataType.Int64)
				{ Property = "_itemcontenttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition c5 = new ColumnDefinition("ccbundleid", DataType.Char, 100)
				{ Property = "_ccbundleid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition c6 = new ColumnDefinition("flags", DataType.Int64)
				{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// A unique index on the primary key column alone, so no two rows can share a
			// ccprocessnum.
			IndexDefinition idx0 = new IndexDefinition("contentcomposerprocess1", new ColumnDefinition[] { c0 }, DbSpace.DbData) { IsUnique = true };
			// Composite index on (itemid, classid, itemcontenttype), for lookups by item,
			// optionally narrowed by class and content type.
			IndexDefinition idx1 = new IndexDefinition("contentcomposerprocess2", new ColumnDefinition[] { c2, c3, c4 }, DbSpace.DbData);
			// Covers (itemid, itemcontenttype) without classid, so lookups by item and content
			// type do not have to go through idx1's middle column.
			IndexDefinition idx2 = new IndexDefinition("contentcomposerprocess3", new ColumnDefinition[] { c2, c4 }, DbSpace.DbData);
			// Separate single-column indexes on ccbundleid and on composerpid (idx4) let rows be
			// found by either text value.
			IndexDefinition idx3 = new IndexDefinition("contentcomposerprocess4", new ColumnDefinition[] { c5 }, DbSpace.DbData);
			IndexDefinition idx4 = new IndexDefinition("contentcomposerprocess5", new ColumnDefinition[] { c1 }, DbSpace.DbData);
			// The process and profile tables are placed in DbData, while configupdate and
			// contenttypeoverride use DranerelTable.
			return new TableDefinition("contentcomposerprocess", new ColumnDefinition[] { c0, c1, c2, c3, c4, c5, c6 }, new IndexDefinition[] { idx0, idx1, idx2, idx3, idx4 }, DbSpace.DbData, typeof(contentcomposerprocess), "dranerel");
		}

		#endregion

		#region Key Generation

		/// <summary>
		/// Assigns a key only while ccprocessnum is 0. For example, a new contentcomposerprocess()
		/// starts at 0, so the first call stores the key from KeyGenerator; a second call, or a
		/// call on an object whose key was set to 42 beforehand, leaves the value unchanged.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
			if (ccprocessnum == 0)
			{
				ccprocessnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CCProcessNum);
			}
		}
		#endregion

		#region KeyGeneration Support

		/// <summary>
		/// Also false here, so this class does not opt into non-standard key generation even though
		/// it generates its own key in SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

	}
	#endregion

	#region contentcomposerprofile
	/// <summary>
	/// Instance class representing a table in the 'contentcomposerprofile' table in the FenteLor database.
	/// </summary>
	[Serializable]
	public sealed class contentcomposerprofile : DataObject
	{
		#region Table Definition Initialization
		protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
		}

		[NonSerialized]
				private static TableDefinition _tableDef = initTableDef();
		#endregion

		#region Data Columns
		public static class Columns
		{
			/// <summary>
			/// ccprofilenum is the primary key that SetMaxnumKey fills in; the other four handles
			/// are plain data columns.
			/// </summary>
			public static readonly IntegerColumn CCPROFILENUM =
				DatabaseColumn.Create<IntegerColumn>("ccprofilenum", _tableDef);
			public static readonly CharColumn PROFILENAME =
				DatabaseColumn.Create<CharColumn>("profilename", _tableDef);
			public static readonly CharColumn MWSPROCESSENDPOINT =
				DatabaseColumn.Create<CharColumn>("mwsprocessendpoint", _tableDef);
			public static readonly IntegerColumn FLAGS =
				DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn AUTHTOKEN =
				DatabaseColumn.Create<CharColumn>("authtoken", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CCPROFILENUM, PROFILENAME, MWSPROCESSENDPOINT, FLAGS, AUTHTOKEN });
		}
		#endregion

		#region Data Column Names
		public static class ColumnNames
		{
			public const string CCPROFILENUM = "ccprofilenum";
			public const string PROFILENAME = "profilename";
			public const string MWSPROCESSENDPOINT = "mwsprocessendpoint";
			public const string FLAGS = "flags";
			public const string AUTHTOKEN = "authtoken";
		}
		#endregion

		#region Columns
		/// <summary>
		/// Zero until a key is loaded, set or generated; SetMaxnumKey relies on that zero.
		/// </summary>
		private long _ccprofilenum;
		public long ccprofilenum
		{
		    get { return _ccprofilenum; }
		    set { setFieldIfDifferent(ref _ccprofilenum, value, nameof(ccprofilenum)); }
		}
		private string _profilename = Common.Default.ONBASE_DEFAULT_STRING;
		public string profilename
		{
		    get { return _profilename; }
		    set { setFieldIfDifferent(ref _profilename, value, nameof(profilename)); }
		}
		private string _mwsprocessendpoint = Common.Default.ONBASE_DEFAULT_STRING;
		public string mwsprocessendpoint
		{
		    get { return _mwsprocessendpoint; }
		    set { setFieldIfDifferent(ref _mwsprocessendpoint, value, nameof(mwsprocessendpoint)); }
		}
		private long _flags;
		public long flags
		{
		    get { return _flags; }
		    set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
		}
		/// <summary>
		/// authtoken is mapped like the other text columns, with a Char length of 128 in
		/// initTableDef, and starts from the shared default string.
		/// </summary>
		private string _authtoken = Common.Default.ONBASE_DEFAULT_STRING;
		public string authtoken
		{
		    get { return _authtoken; }
		    set { setFieldIfDifferent(ref _authtoken, value, nameof(authtoken)); }
		}
		#endregion

		#region Instance Constructor
		/// <summary>
		/// Initializes a new instance of the contentcomposerprofile class.
		/// </summary>
		public contentcomposerprofile()
		{
		}

		#endregion

		#region Table name constant
		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(contentcomposerprofile).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Column Initialization
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The field-to-handle pairs follow the column order of initTableDef: number, name,
			// endpoint, flags, token.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _ccprofilenum, Columns.CCPROFILENUM);
				objectMapper.MapColumn(ref _profilename, Columns.PROFILENAME);
				objectMapper.MapColumn(ref _mwsprocessendpoint, Columns.MWSPROCESSENDPOINT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _authtoken, Columns.AUTHTOKEN);
			});
		}

		internal static TableDefinition initTableDef()
		{
			// The single primary column, with its own MaxNumKey value, separate from the one used
			// for the process table.
			ColumnDefinition c0 = new ColumnDefinition("ccprofilenum", DataType.Int64)
				{ Property = "_ccprofilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1375 };
			// Text column lengths differ per column: profilename 250, mwsprocessendpoint 255,
			// authtoken 128.
			ColumnDefinition c1 = new ColumnDefinition("profilename", DataType.Char, 250)
				{ Property = "_profilename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition c2 = new ColumnDefinition("mwsprocessendpoint", DataType.Char, 255)
				{ Property = "_mwsprocessendpoint", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition c3 = new ColumnDefinition("flags", DataType.Int64)
				{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition c4 = new ColumnDefinition("authtoken", DataType.Char, 128)
				{ Property = "_authtoken", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// The only index on this table, a unique one on the key, so lookups by profilename
			// cannot use an index.
			IndexDefinition idx0 = new IndexDefinition("contentcomposerprofile1", new ColumnDefinition[] { c0 }, DbSpace.DbData) { IsUnique = true };
			return new TableDefinition("contentcomposerprofile", new ColumnDefinition[] { c0, c1, c2, c3, c4 }, new IndexDefinition[] { idx0 }, DbSpace.DbData, typeof(contentcomposerprofile), "dranerel");
		}

		#endregion

		#region Key Generation

		/// <summary>
		/// Same guard as the process table, but uses LegacyKeys.CCProfileNum; a nonzero
		/// ccprofilenum is never overwritten here.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
			if (ccprofilenum == 0)
			{
				ccprofilenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CCProfileNum);
			}
		}
		#endregion

		#region KeyGeneration Support

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

	}
	#endregion

	#region contenttypeoverride
	/// <summary>
	/// Instance class representing a table in the 'contenttypeoverride' table in the FenteLor database.
	/// </summary>
	[Serializable]
	public sealed class contenttypeoverride : DataObject
	{
		#region Table Definition Initialization
		protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
		}

		[NonSerialized]
				private static TableDefinition _tableDef = initTableDef();
		#endregion

		#region Data Columns
		public static class Columns
		{
			/// <summary>
			/// Handles for the two columns, filetypenum and mimetype; neither is a key.
			/// </summary>
			public static readonly IntegerColumn FILETYPENUM =
				DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
			public static readonly CharColumn MIMETYPE =
				DatabaseColumn.Create<CharColumn>("mimetype", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FILETYPENUM, MIMETYPE });
		}
		#endregion

		#region Data Column Names
		public static class ColumnNames
		{
			public const string FILETYPENUM = "filetypenum";
			public const string MIMETYPE = "mimetype";
		}
		#endregion

		#region Columns
		/// <summary>
		/// Defaults to 0; unlike the key fields in the other classes, 0 has no special meaning here
		/// because nothing generates this value.
		/// </summary>
		private long _filetypenum;
		public long filetypenum
		{
		    get { return _filetypenum; }
		    set { setFieldIfDifferent(ref _filetypenum, value, nameof(filetypenum)); }
		}
		private string _mimetype = Common.Default.ONBASE_DEFAULT_STRING;
		public string mimetype
		{
		    get { return _mimetype; }
		    set { setFieldIfDifferent(ref _mimetype, value, nameof(mimetype)); }
		}
		#endregion

		#region Instance Constructor
		/// <summary>
		/// Initializes a new instance of the contenttypeoverride class.
		/// </summary>
		public contenttypeoverride()
		{
		}

		#endregion

		#region Table name constant
		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(contenttypeoverride).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Column Initialization
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// Only two fields are mapped; a column added to initTableDef would also need a
				// field and a MapColumn line here.
				objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
				objectMapper.MapColumn(ref _mimetype, Columns.MIMETYPE);
			});
		}

		internal static TableDefinition initTableDef()
		{
			// Neither column is primary, so rows are identified only by their values.
			ColumnDefinition c0 = new ColumnDefinition("filetypenum", DataType.Int64)
				{ Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition c1 = new ColumnDefinition("mimetype", DataType.Char, 100)
				{ Property = "_mimetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// Passes an empty IndexDefinition array, so the table has no indexes, and places it in
			// DranerelTable like configupdate.
			return new TableDefinition("contenttypeoverride", new ColumnDefinition[] { c0, c1 }, new IndexDefinition[0], DbSpace.DranerelTable, typeof(contenttypeoverride), "dranerel");
		}

		#endregion

		#region Key Generation

		/// <summary>
		/// Empty because contenttypeoverride has no key column to generate.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}
		#endregion

		#region KeyGeneration Support

		/// <summary>
		/// Returns false, the same as the other three classes.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

	}
	#endregion

}
