using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
	[Serializable]
	public sealed class lmlog : DataObject
	{
		private long   _lmlognum;
		/// <summary>
		/// String and date fields start from the shared defaults rather than null or
		/// DateTime.MinValue, so a new record carries the same empty values as one read from the
		/// database.
		/// </summary>
		private System.DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
		private long   _lmevrecordernum;
		private long   _licensetype;
		private long   _objecttype;
		private long   _transactionkey;
		private long   _usagecount;
		private long   _processflag;
		private long   _objectkey;
		private string _lmtxhash = Default.ONBASE_DEFAULT_STRING;
		private long   _cryptotype;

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
		/// Represents the LMLOGNUM column in the LMLOG
		/// table.
		/// </summary>
        public long lmlognum
		{
			set
			{
				// The string passed must match the property name; the same pattern holds for every
				// setter in this class.
				base.setFieldIfDifferent(ref _lmlognum, value, "lmlognum");
			}
			get  
			{
				return _lmlognum;
			}
		}
		
		/// <summary>
		/// Represents the LOGDATE column in the LMLOG
		/// table.
		/// </summary>
        public System.DateTime logdate
        {
			set
			{
				base.setFieldIfDifferent(ref _logdate, value, "logdate");
			}
			get  
			{
				return _logdate;
			}
		}
		
		/// <summary>
		/// Represents the LMEVRECORDERNUM column in the LMLOG
		/// table.
		/// </summary>
        public long lmevrecordernum
		{
			set
			{
				base.setFieldIfDifferent(ref _lmevrecordernum, value, "lmevrecordernum");
			}
			get  
			{
				return _lmevrecordernum;
			}
		}
		
		/// <summary>
		/// Represents the LICENSETYPE column in the LMLOG
		/// table.
		/// </summary>
        public long licensetype
		{
			set
			{
				base.setFieldIfDifferent(ref _licensetype, value, "licensetype");
			}
			get  
			{
				return _licensetype;
			}
		}
		
		/// <summary>
		/// Represents the OBJECTTYPE column in the LMLOG
		/// table.
		/// </summary>
        public long objecttype
		{
			set
			{
				base.setFieldIfDifferent(ref _objecttype, value, "objecttype");
			}
			get  
			{
				return _objecttype;
			}
		}
		
		/// <summary>
		/// Represents the TRANSACTIONKEY column in the LMLOG
		/// table.
		/// </summary>
        public long transactionkey
		{
			set
			{
				base.setFieldIfDifferent(ref _transactionkey, value, "transactionkey");
			}
			get  
			{
				return _transactionkey;
			}
		}
		
		/// <summary>
		/// Represents the USAGECOUNT column in the LMLOG
		/// table.
		/// </summary>
        public long usagecount
		{
			set
			{
				base.setFieldIfDifferent(ref _usagecount, value, "usagecount");
			}
			get  
			{
				return _usagecount;
			}
		}
		
		/// <summary>
		/// Represents the PROCESSFLAG column in the LMLOG
		/// table.
		/// </summary>
        public long processflag
		{
			set
			{
				base.setFieldIfDifferent(ref _processflag, value, "processflag");
			}
			get  
			{
				return _processflag;
			}
		}
		
		/// <summary>
		/// Represents the OBJECTKEY column in the LMLOG
		/// table.
		/// </summary>
        public long objectkey
		{
			set
			{
				base.setFieldIfDifferent(ref _objectkey, value, "objectkey");
			}
			get  
			{
				return _objectkey;
			}
		}
		
		/// <summary>
		/// Represents the LMTXHASH column in the LMLOG
		/// table.
		/// </summary>
        public string lmtxhash
		{
			set
			{
				base.setFieldIfDifferent(ref _lmtxhash, value, "lmtxhash");
			}
			get  
			{
				return _lmtxhash;
			}
		}
		
		/// <summary>
		/// Represents the CRYPTOTYPE column in the LMLOG
		/// table.
		/// </summary>
        public long cryptotype
		{
			set
			{
				base.setFieldIfDifferent(ref _cryptotype, value, "cryptotype");
			}
			get  
			{
				return _cryptotype;
			}
		}
		
		/// <summary>Get the database table name.</summary>
		/// <value>The database table name.</value>
		public static string TableName
		{
			get
			{
				// The name is built lazily and cached. Two threads racing here both store the same
				// type name, so the result does not depend on which one wins.
				if (_tableName == null)
				{
					// The class name, lmlog, is the same text as the table name given to
					// TableDefinition below, so renaming the class changes this value.
					_tableName = typeof(lmlog).Name;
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
				// Columns are mapped by ref to the backing fields, so loading a row writes the
				// fields directly without going through the property setters.
				objectMapper.MapColumn(ref this._lmlognum, Columns.LMLOGNUM);
				objectMapper.MapColumn(ref this._logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref this._lmevrecordernum, Columns.LMEVRECORDERNUM);
				objectMapper.MapColumn(ref this._licensetype, Columns.LICENSETYPE);
				objectMapper.MapColumn(ref this._objecttype, Columns.OBJECTTYPE);
				objectMapper.MapColumn(ref this._transactionkey, Columns.TRANSACTIONKEY);
				objectMapper.MapColumn(ref this._usagecount, Columns.USAGECOUNT);
				objectMapper.MapColumn(ref this._processflag, Columns.PROCESSFLAG);
				objectMapper.MapColumn(ref this._objectkey, Columns.OBJECTKEY);
				objectMapper.MapColumn(ref this._lmtxhash, Columns.LMTXHASH);
				objectMapper.MapColumn(ref this._cryptotype, Columns.CRYPTOTYPE);
			});
		}

		/// <summary> Sets the maxnum key for the object into the 
		///	database. (Only used for tables with non-standard
		///	key generation.) </summary>
		/// <param name="dataSourceName"> Data source of the database. </param>
		public override void SetMaxnumKey(String dataSourceName)
		{
			// A key is drawn only while lmlognum is still zero, so a record that already has a key
			// keeps it, and calling this twice draws no second key. Zero therefore can never serve
			// as a real record key here.
			if(lmlognum == 0)
			{
				// The key comes from the LMLogNum legacy counter for the given data source, not
				// from the database, so the column is declared with IsIdentity false below.
				long idForLegacy = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LMLogNum);
				
				lmlognum = idForLegacy;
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
		/// Builds the schema once, from the static field initializer of _tableDef. It must not read
		/// Columns, because Columns itself reads _tableDef and would see it still null.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
			ColumnDefinition column_lmlognum = new ColumnDefinition("lmlognum",DataType.Integer);
			// Property names the private backing field, so it has to change together with the
			// field declaration above.
			column_lmlognum.Property = "_lmlognum";
			column_lmlognum.IsPrimary = true;
			column_lmlognum.IsIdentity = false;
			// Only the primary key column carries a non-zero MaxNumKey; every other column in this
			// table sets it to zero.
			column_lmlognum.MaxNumKey = 916;
            
			ColumnDefinition column_logdate = new ColumnDefinition("logdate",DataType.DateTime);
			column_logdate.Property = "_logdate";
			column_logdate.IsPrimary = false;
			column_logdate.IsIdentity = false;
			column_logdate.MaxNumKey = 0;
            
			ColumnDefinition column_lmevrecordernum = new ColumnDefinition("lmevrecordernum",DataType.Integer);
			column_lmevrecordernum.Property = "_lmevrecordernum";
			column_lmevrecordernum.IsPrimary = false;
			column_lmevrecordernum.IsIdentity = false;
			column_lmevrecordernum.MaxNumKey = 0;
            
			ColumnDefinition column_licensetype = new ColumnDefinition("licensetype",DataType.Integer);
			column_licensetype.Property = "_licensetype";
			column_licensetype.IsPrimary = false;
			column_licensetype.IsIdentity = false;
			column_licensetype.MaxNumKey = 0;
            
			ColumnDefinition column_objecttype = new ColumnDefinition("objecttype",DataType.Integer);
			column_objecttype.Property = "_objecttype";
			column_objecttype.IsPrimary = false;
			column_objecttype.IsIdentity = false;
			column_objecttype.MaxNumKey = 0;
            
			ColumnDefinition column_transactionkey = new ColumnDefinition("transactionkey",DataType.Integer);
			column_transactionkey.Property = "_transactionkey";
			column_transactionkey.IsPrimary = false;
			column_transactionkey.IsIdentity = false;
			column_transactionkey.MaxNumKey = 0;
            
			ColumnDefinition column_usagecount = new ColumnDefinition("usagecount",DataType.Integer);
			column_usagecount.Property = "_usagecount";
			column_usagecount.IsPrimary = false;
			column_usagecount.IsIdentity = false;
			column_usagecount.MaxNumKey = 0;
            
			ColumnDefinition column_processflag = new ColumnDefinition("processflag",DataType.Integer);
			column_processflag.Property = "_processflag";
			column_processflag.IsPrimary = false;
			column_processflag.IsIdentity = false;
			column_processflag.MaxNumKey = 0;
            
			ColumnDefinition column_objectkey = new ColumnDefinition("objectkey",DataType.Integer);
			column_objectkey.Property = "_objectkey";
			column_objectkey.IsPrimary = false;
			column_objectkey.IsIdentity = false;
			column_objectkey.MaxNumKey = 0;
            
			// The hash column is fixed at 64 characters, so a longer value will not fit the
			// column.
			ColumnDefinition column_lmtxhash = new ColumnDefinition("lmtxhash",DataType.Char,64);
			column_lmtxhash.Property = "_lmtxhash";
			column_lmtxhash.IsPrimary = false;
			column_lmtxhash.IsIdentity = false;
			column_lmtxhash.MaxNumKey = 0;
            
			ColumnDefinition column_cryptotype = new ColumnDefinition("cryptotype",DataType.Integer);
			column_cryptotype.Property = "_cryptotype";
			column_cryptotype.IsPrimary = false;
			column_cryptotype.IsIdentity = false;
			column_cryptotype.MaxNumKey = 0;
            
			// The unique index on the key column keeps lmlognum from repeating within the table.
			IndexDefinition index_lmlog1 = new IndexDefinition("lmlog1",new ColumnDefinition[]{column_lmlognum},DbSpace.Recordsdb);
			index_lmlog1.IsUnique  = true;
            
			// Unlike lmlog1, this index on processflag is not unique, so many rows may share the
			// same flag value.
			IndexDefinition index_lmlog2 = new IndexDefinition("lmlog2",new ColumnDefinition[]{column_processflag},DbSpace.Recordsdb);
            
			// Columns are listed in declaration order, and both indexes reuse the same
			// ColumnDefinition objects built above rather than copies. The table is placed in the
			// records space, as are both of its indexes.
			TableDefinition tableDef = new TableDefinition("lmlog", new ColumnDefinition[]{column_lmlognum,column_logdate,column_lmevrecordernum,column_licensetype,column_objecttype,column_transactionkey,column_usagecount,column_processflag,column_objectkey,column_lmtxhash,column_cryptotype}, new IndexDefinition[]{index_lmlog1,index_lmlog2}, DbSpace.Recordsdb, typeof(lmlog), "dranerel");
			
			return tableDef;
		}
		#endregion

		public lmlog() { }

		/// <summary>
		/// Columns for the LMLOG table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Represents the LMLOGNUM column from the LMLOG
			/// table.
			/// </summary>
			public static readonly IntegerColumn LMLOGNUM = DatabaseColumn.Create<IntegerColumn>("lmlognum", _tableDef);
            
			/// <summary>
			/// Represents the LOGDATE column from the LMLOG
			/// table.
			/// </summary>
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            
			/// <summary>
			/// Represents the LMEVRECORDERNUM column from the LMLOG
			/// table.
			/// </summary>
			public static readonly IntegerColumn LMEVRECORDERNUM = DatabaseColumn.Create<IntegerColumn>("lmevrecordernum", _tableDef);
            
			/// <summary>
			/// Represents the LICENSETYPE column from the LMLOG
			/// table.
			/// </summary>
			public static readonly IntegerColumn LICENSETYPE = DatabaseColumn.Create<IntegerColumn>("licensetype", _tableDef);
            
			/// <summary>
			/// Represents the OBJECTTYPE column from the LMLOG
			/// table.
			/// </summary>
			public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
            
			/// <summary>
			/// Represents the TRANSACTIONKEY column from the LMLOG
			/// table.
			/// </summary>
			public static readonly IntegerColumn TRANSACTIONKEY = DatabaseColumn.Create<IntegerColumn>("transactionkey", _tableDef);
            
			/// <summary>
			/// Represents the USAGECOUNT column from the LMLOG
			/// table.
			/// </summary>
			public static readonly IntegerColumn USAGECOUNT = DatabaseColumn.Create<IntegerColumn>("usagecount", _tableDef);
            
			/// <summary>
			/// Represents the PROCESSFLAG column from the LMLOG
			/// table.
			/// </summary>
			public static readonly IntegerColumn PROCESSFLAG = DatabaseColumn.Create<IntegerColumn>("processflag", _tableDef);
            
			/// <summary>
			/// Represents the OBJECTKEY column from the LMLOG
			/// table.
			/// </summary>
			public static readonly IntegerColumn OBJECTKEY = DatabaseColumn.Create<IntegerColumn>("objectkey", _tableDef);
            
			/// <summary>
			/// Represents the LMTXHASH column from the LMLOG
			/// table.
			/// </summary>
			public static readonly CharColumn LMTXHASH = DatabaseColumn.Create<CharColumn>("lmtxhash", _tableDef);
            
			/// <summary>
			/// Represents the CRYPTOTYPE column from the LMLOG
			/// table.
			/// </summary>
			public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
            
			/// <summary>
			/// Represents all of the columns in the LMLOG table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(LMLOGNUM, LOGDATE, LMEVRECORDERNUM, LICENSETYPE, OBJECTTYPE, TRANSACTIONKEY, USAGECOUNT, PROCESSFLAG, OBJECTKEY, LMTXHASH, CRYPTOTYPE);
		}
        
		/// <summary>
		/// Column names for the LMLOG table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The column name for the LMLOGNUM column.
			/// </summary>
			public const string LMLOGNUM = "lmlognum";
            
			/// <summary>
			/// The column name for the LOGDATE column.
			/// </summary>
			public const string LOGDATE = "logdate";
            
			/// <summary>
			/// The column name for the LMEVRECORDERNUM column.
			/// </summary>
			public const string LMEVRECORDERNUM = "lmevrecordernum";
            
			/// <summary>
			/// The column name for the LICENSETYPE column.
			/// </summary>
			public const string LICENSETYPE = "licensetype";
            
			/// <summary>
			/// The column name for the OBJECTTYPE column.
			/// </summary>
			public const string OBJECTTYPE = "objecttype";
            
			/// <summary>
			/// The column name for the TRANSACTIONKEY column.
			/// </summary>
			public const string TRANSACTIONKEY = "transactionkey";
            
			/// <summary>
			/// The column name for the USAGECOUNT column.
			/// </summary>
			public const string USAGECOUNT = "usagecount";
            
			/// <summary>
			/// The column name for the PROCESSFLAG column.
			/// </summary>
			public const string PROCESSFLAG = "processflag";
            
			/// <summary>
			/// The column name for the OBJECTKEY column.
			/// </summary>
			public const string OBJECTKEY = "objectkey";
            
			/// <summary>
			/// The column name for the LMTXHASH column.
			/// </summary>
			public const string LMTXHASH = "lmtxhash";
            
			/// <summary>
			/// The column name for the CRYPTOTYPE column.
			/// </summary>
			public const string CRYPTOTYPE = "cryptotype";
		}
	}
}
