using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
	[Serializable]
	public sealed class localcloudcache : DataObject
	{
		private long   _lclcloudcachenum;
		/// <summary>
		/// Both strings start from the shared default instead of null, so an unsaved object matches
		/// the empty value stored in the database.
		/// </summary>
		private string _lclcloudcachename = Default.ONBASE_DEFAULT_STRING;
		private string _lclcloudcachepath = Default.ONBASE_DEFAULT_STRING;
		private long   _maxsize;
		private long   _minsize;
		private long   _timelimit;
		private long   _currentsize;
		private long   _flags;
		private long   _maxlimithits;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

		/// <summary> Returns the object metadata. </summary>
		/// <returns> Object Metadata as TableDefinition type. </returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Represents the LCLCLOUDCACHENUM column in the LOCALCLOUDCACHE
		/// table.
		/// </summary>
        public long lclcloudcachenum
		{
			set
			{
				base.setFieldIfDifferent(ref _lclcloudcachenum, value, "lclcloudcachenum");
			}
			get  
			{
				return _lclcloudcachenum;
			}
		}
		
		/// <summary>
		/// Represents the LCLCLOUDCACHENAME column in the LOCALCLOUDCACHE
		/// table.
		/// </summary>
        public string lclcloudcachename
		{
			set
			{
				// The name passed has to match the property name, as in every setter of this
				// class.
				base.setFieldIfDifferent(ref _lclcloudcachename, value, "lclcloudcachename");
			}
			get  
			{
				return _lclcloudcachename;
			}
		}
		
		/// <summary>
		/// Represents the LCLCLOUDCACHEPATH column in the LOCALCLOUDCACHE
		/// table.
		/// </summary>
        public string lclcloudcachepath
		{
			set
			{
				base.setFieldIfDifferent(ref _lclcloudcachepath, value, "lclcloudcachepath");
			}
			get  
			{
				return _lclcloudcachepath;
			}
		}
		
		/// <summary>
		/// Represents the MAXSIZE column in the LOCALCLOUDCACHE
		/// table.
		/// </summary>
        public long maxsize
		{
			set
			{
				base.setFieldIfDifferent(ref _maxsize, value, "maxsize");
			}
			get  
			{
				return _maxsize;
			}
		}
		
		/// <summary>
		/// Represents the MINSIZE column in the LOCALCLOUDCACHE
		/// table.
		/// </summary>
        public long minsize
		{
			set
			{
				base.setFieldIfDifferent(ref _minsize, value, "minsize");
			}
			get  
			{
				return _minsize;
			}
		}
		
		/// <summary>
		/// Represents the TIMELIMIT column in the LOCALCLOUDCACHE
		/// table.
		/// </summary>
        public long timelimit
		{
			set
			{
				base.setFieldIfDifferent(ref _timelimit, value, "timelimit");
			}
			get  
			{
				return _timelimit;
			}
		}
		
		/// <summary>
		/// Represents the CURRENTSIZE column in the LOCALCLOUDCACHE
		/// table.
		/// </summary>
        public long currentsize
		{
			set
			{
				base.setFieldIfDifferent(ref _currentsize, value, "currentsize");
			}
			get  
			{
				return _currentsize;
			}
		}
		
		/// <summary>
		/// Represents the FLAGS column in the LOCALCLOUDCACHE
		/// table.
		/// </summary>
        public long flags
		{
			set
			{
				base.setFieldIfDifferent(ref _flags, value, "flags");
			}
			get  
			{
				return _flags;
			}
		}
		
		/// <summary>
		/// Represents the MAXLIMITHITS column in the LOCALCLOUDCACHE
		/// table.
		/// </summary>
        public long maxlimithits
		{
			set
			{
				base.setFieldIfDifferent(ref _maxlimithits, value, "maxlimithits");
			}
			get  
			{
				return _maxlimithits;
			}
		}
		
		/// <summary>Get the database table name.</summary>
		/// <value>The database table name.</value>
		public static string TableName
		{
			get
			{
				// Cached on first use. Concurrent first calls store the same type name, so the
				// race has no visible effect.
				if (_tableName == null)
				{
					// The class name, localcloudcache, is the same text as the table name passed
					// to TableDefinition, so renaming the class changes this value.
					_tableName = typeof(localcloudcache).Name;
				}
				return _tableName;
			}
		}

		/// <summary> Initialize mapped columns and pass maps to column definitions. </summary>
		/// <param name="builder"> Column mapper. </param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// Mapping by ref writes the fields directly when a row loads, skipping
				// setFieldIfDifferent and its change tracking.
				objectMapper.MapColumn(ref this._lclcloudcachenum, Columns.LCLCLOUDCACHENUM);
				objectMapper.MapColumn(ref this._lclcloudcachename, Columns.LCLCLOUDCACHENAME);
				objectMapper.MapColumn(ref this._lclcloudcachepath, Columns.LCLCLOUDCACHEPATH);
				objectMapper.MapColumn(ref this._maxsize, Columns.MAXSIZE);
				objectMapper.MapColumn(ref this._minsize, Columns.MINSIZE);
				objectMapper.MapColumn(ref this._timelimit, Columns.TIMELIMIT);
				objectMapper.MapColumn(ref this._currentsize, Columns.CURRENTSIZE);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._maxlimithits, Columns.MAXLIMITHITS);
			});
		}

		/// <summary> Sets the maxnum key for the object into the 
		///	database. (Only used for tables with non-standard
		///	key generation.) </summary>
		/// <param name="dataSourceName"> Data source of the database. </param>
		public override void SetMaxnumKey(String dataSourceName)
		{
			// A key is drawn only while lclcloudcachenum is still zero, so a cache that already
			// has a key keeps it, and zero is never a real key.
			if(lclcloudcachenum == 0)
			{
				// The key comes from the LocalCloudCacheNum legacy counter for the given data
				// source, which is why the column below is not an identity column.
				lclcloudcachenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LocalCloudCacheNum);
			}
		}

		/// <summary> Indicates if this table supports nonstandard 
		///	key generation. </summary>
		/// <value> <c>true</c> if uses nonstandard key generation; otherwise, <c>false</c>. </value>
		public override bool UseNonStandardKeyGeneration 
		{ 
			get 
			{
				return false;
			}
		}

		#region Table Definition
		/// <summary>
		/// Runs once, from the static initializer of _tableDef. It must not touch Columns, which
		/// reads _tableDef and would find it still null.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
			ColumnDefinition column_lclcloudcachenum = new ColumnDefinition("lclcloudcachenum",DataType.Integer);
			// Names the backing field, so a renamed field needs this string changed to match.
			column_lclcloudcachenum.Property = "_lclcloudcachenum";
			column_lclcloudcachenum.IsPrimary = true;
			column_lclcloudcachenum.IsIdentity = false;
			// Only the primary key column has a non-zero MaxNumKey; the other columns all use
			// zero.
			column_lclcloudcachenum.MaxNumKey = 1025;
            
			// The name column holds at most 100 characters; the path column below holds at most
			// 255.
			ColumnDefinition column_lclcloudcachename = new ColumnDefinition("lclcloudcachename",DataType.Char,100);
			column_lclcloudcachename.Property = "_lclcloudcachename";
			column_lclcloudcachename.IsPrimary = false;
			column_lclcloudcachename.IsIdentity = false;
			column_lclcloudcachename.MaxNumKey = 0;
            
			ColumnDefinition column_lclcloudcachepath = new ColumnDefinition("lclcloudcachepath",DataType.Char,255);
			column_lclcloudcachepath.Property = "_lclcloudcachepath";
			column_lclcloudcachepath.IsPrimary = false;
			column_lclcloudcachepath.IsIdentity = false;
			column_lclcloudcachepath.MaxNumKey = 0;
            
			ColumnDefinition column_maxsize = new ColumnDefinition("maxsize",DataType.Integer);
			column_maxsize.Property = "_maxsize";
			column_maxsize.IsPrimary = false;
			column_maxsize.IsIdentity = false;
			column_maxsize.MaxNumKey = 0;
            
			ColumnDefinition column_minsize = new ColumnDefinition("minsize",DataType.Integer);
			column_minsize.Property = "_minsize";
			column_minsize.IsPrimary = false;
			column_minsize.IsIdentity = false;
			column_minsize.MaxNumKey = 0;
            
			ColumnDefinition column_timelimit = new ColumnDefinition("timelimit",DataType.Integer);
			column_timelimit.Property = "_timelimit";
			column_timelimit.IsPrimary = false;
			column_timelimit.IsIdentity = false;
			column_timelimit.MaxNumKey = 0;
            
			ColumnDefinition column_currentsize = new ColumnDefinition("currentsize",DataType.Integer);
			column_currentsize.Property = "_currentsize";
			column_currentsize.IsPrimary = false;
			column_currentsize.IsIdentity = false;
			column_currentsize.MaxNumKey = 0;
            
			ColumnDefinition column_flags = new ColumnDefinition("flags",DataType.Integer);
			column_flags.Property = "_flags";
			column_flags.IsPrimary = false;
			column_flags.IsIdentity = false;
			column_flags.MaxNumKey = 0;
            
			ColumnDefinition column_maxlimithits = new ColumnDefinition("maxlimithits",DataType.Integer);
			column_maxlimithits.Property = "_maxlimithits";
			column_maxlimithits.IsPrimary = false;
			column_maxlimithits.IsIdentity = false;
			column_maxlimithits.MaxNumKey = 0;
            
			// This table and its only index live in the system space, not the records space used
			// by lmlog.
			IndexDefinition index_localcloudcache1 = new IndexDefinition("localcloudcache1",new ColumnDefinition[]{column_lclcloudcachenum},DbSpace.Systemdb);
			// The unique index is what stops two cache rows from sharing the same
			// lclcloudcachenum.
			index_localcloudcache1.IsUnique  = true;
            
			// The column list follows the field order, and the index shares the same key
			// ColumnDefinition instance.
			return new TableDefinition("localcloudcache", new ColumnDefinition[]{column_lclcloudcachenum,column_lclcloudcachename,column_lclcloudcachepath,column_maxsize,column_minsize,column_timelimit,column_currentsize,column_flags,column_maxlimithits}, new IndexDefinition[]{index_localcloudcache1}, DbSpace.Systemdb, typeof(localcloudcache), "dranerel");
		}
		#endregion

		public localcloudcache() { }

		/// <summary>
		/// Columns for the LOCALCLOUDCACHE table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Represents the LCLCLOUDCACHENUM column from the LOCALCLOUDCACHE
			/// table.
			/// </summary>
			public static readonly IntegerColumn LCLCLOUDCACHENUM = DatabaseColumn.Create<IntegerColumn>("lclcloudcachenum", _tableDef);
            
			/// <summary>
			/// Represents the LCLCLOUDCACHENAME column from the LOCALCLOUDCACHE
			/// table.
			/// </summary>
			public static readonly CharColumn LCLCLOUDCACHENAME = DatabaseColumn.Create<CharColumn>("lclcloudcachename", _tableDef);
            
			/// <summary>
			/// Represents the LCLCLOUDCACHEPATH column from the LOCALCLOUDCACHE
			/// table.
			/// </summary>
			public static readonly CharColumn LCLCLOUDCACHEPATH = DatabaseColumn.Create<CharColumn>("lclcloudcachepath", _tableDef);
            
			/// <summary>
			/// Represents the MAXSIZE column from the LOCALCLOUDCACHE
			/// table.
			/// </summary>
			public static readonly IntegerColumn MAXSIZE = DatabaseColumn.Create<IntegerColumn>("maxsize", _tableDef);
            
			/// <summary>
			/// Represents the MINSIZE column from the LOCALCLOUDCACHE
			/// table.
			/// </summary>
			public static readonly IntegerColumn MINSIZE = DatabaseColumn.Create<IntegerColumn>("minsize", _tableDef);
            
			/// <summary>
			/// Represents the TIMELIMIT column from the LOCALCLOUDCACHE
			/// table.
			/// </summary>
			public static readonly IntegerColumn TIMELIMIT = DatabaseColumn.Create<IntegerColumn>("timelimit", _tableDef);
            
			/// <summary>
			/// Represents the CURRENTSIZE column from the LOCALCLOUDCACHE
			/// table.
			/// </summary>
			public static readonly IntegerColumn CURRENTSIZE = DatabaseColumn.Create<IntegerColumn>("currentsize", _tableDef);
            
			/// <summary>
			/// Represents the FLAGS column from the LOCALCLOUDCACHE
			/// table.
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
			/// <summary>
			/// Represents the MAXLIMITHITS column from the LOCALCLOUDCACHE
			/// table.
			/// </summary>
			public static readonly IntegerColumn MAXLIMITHITS = DatabaseColumn.Create<IntegerColumn>("maxlimithits", _tableDef);
            
			/// <summary>
			/// Represents all of the columns in the LOCALCLOUDCACHE table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(LCLCLOUDCACHENUM, LCLCLOUDCACHENAME, LCLCLOUDCACHEPATH, MAXSIZE, MINSIZE, TIMELIMIT, CURRENTSIZE, FLAGS, MAXLIMITHITS);
		}
        
		/// <summary>
		/// Column names for the LOCALCLOUDCACHE table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The column name for the LCLCLOUDCACHENUM column.
			/// </summary>
			public const string LCLCLOUDCACHENUM = "lclcloudcachenum";
            
			/// <summary>
			/// The column name for the LCLCLOUDCACHENAME column.
			/// </summary>
			public const string LCLCLOUDCACHENAME = "lclcloudcachename";
            
			/// <summary>
			/// The column name for the LCLCLOUDCACHEPATH column.
			/// </summary>
			public const string LCLCLOUDCACHEPATH = "lclcloudcachepath";
            
			/// <summary>
			/// The column name for the MAXSIZE column.
			/// </summary>
			public const string MAXSIZE = "maxsize";
            
			/// <summary>
			/// The column name for the MINSIZE column.
			/// </summary>
			public const string MINSIZE = "minsize";
            
			/// <summary>
			/// The column name for the TIMELIMIT column.
			/// </summary>
			public const string TIMELIMIT = "timelimit";
            
			/// <summary>
			/// The column name for the CURRENTSIZE column.
			/// </summary>
			public const string CURRENTSIZE = "currentsize";
            
			/// <summary>
			/// The column name for the FLAGS column.
			/// </summary>
			public const string FLAGS = "flags";
            
			/// <summary>
			/// The column name for the MAXLIMITHITS column.
			/// </summary>
			public const string MAXLIMITHITS = "maxlimithits";
		}
	}
}
