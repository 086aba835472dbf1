/*
 * Maps one contentsrccontent row, made entirely of long columns, onto a serializable object. Each
 * property setter passes the new value, its backing field by reference and the column name to
 * setFieldIfDifferent. initTableDef builds the table description once, in the static initializer;
 * GetTableDefinition returns it, the nested Columns class builds typed columns from it, and
 * InitializeColumns binds each column to its private field. Before insertion, SetMaxnumKey assigns
 * ctsourcectnum from KeyGenerator when it is still zero. Unlike contentsource, the table and its
 * index go to DbSpace.Default.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{   
	/// <summary>
	/// Represents the ContentSrcContent table in the database
	/// </summary>
	[Serializable]
	public sealed class contentsrccontent : DataObject
	{
		#region Replication Code
		/// <summary>
		/// Returns the single static definition shared by all instances.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
            return _tableDef;
		}
		#endregion //Replication Code

        #region Public Properties

        private long _ctsourcectnum;
        /// <summary>
        /// Primary key of this table; 0 means not yet assigned, and SetMaxnumKey replaces only that
        /// value.
        /// </summary>
        public long ctsourcectnum {
        	get
        	{
                return this._ctsourcectnum;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._ctsourcectnum, value, "ctsourcectnum");
        	}
        }

        private long _ctsourcenum;
        /// <summary>
        /// Shares its name with contentsource's key column, but initTableDef declares it as an
        /// ordinary column, with no index or constraint on it here.
        /// </summary>
        public long ctsourcenum {
        	get
        	{
                return this._ctsourcenum;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._ctsourcenum, value, "ctsourcenum");
        	}
        }

        private long _objectid;
        public long objectid {
        	get
        	{
                return this._objectid;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._objectid, value, "objectid");
        	}
        }

        private long _objecttype;
        public long objecttype {
        	get
        	{
                return this._objecttype;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._objecttype, value, "objecttype");
        	}
        }

        private long _masterflag;
        /// <summary>
        /// Kept as a plain long; nothing in this class reads or interprets its value.
        /// </summary>
        public long masterflag {
        	get
        	{
                return this._masterflag;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._masterflag, value, "masterflag");
        	}
        }

        private long _flags;
        /// <summary>
        /// Also stored as a large integer; no bits are defined or tested in this class.
        /// </summary>
        public long flags {
        	get
        	{
                return this._flags;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._flags, value, "flags");
        	}
        }
        #endregion Public Properties

        #region Columns Helpers

        /// <summary>
        /// Contains the table name for the associated DataObject
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Computed on first read and cached; the class name is returned, the same text
                // initTableDef uses as the table name. Concurrent first reads all store the same
                // string.
                if(_tableName == null)
                {
                    _tableName = typeof(contentsrccontent).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Contains static columns for use when building database statements
        /// </summary>
        public static class Columns
        {
	        /// <summary>
	        /// Touching _tableDef here runs the outer class's static initializer first, so the
	        /// definition exists before these columns are created.
	        /// </summary>
	        public static readonly IntegerColumn CTSOURCECTNUM = DatabaseColumn.Create<IntegerColumn>("ctsourcectnum", _tableDef);
	        public static readonly IntegerColumn CTSOURCENUM = DatabaseColumn.Create<IntegerColumn>("ctsourcenum", _tableDef);
	        public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef);
	        public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
	        public static readonly IntegerColumn MASTERFLAG = DatabaseColumn.Create<IntegerColumn>("masterflag", _tableDef);
	        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
	        /// <summary>
	        /// All is declared after the six columns because static readonly initializers run top
	        /// to bottom; moved above them, it would collect nulls.
	        /// </summary>
	        public static readonly AllColumns All = DatabaseColumn.Create(
				CTSOURCECTNUM
				,CTSOURCENUM
				,OBJECTID
				,OBJECTTYPE
				,MASTERFLAG
				,FLAGS
			);
        }

        /// <summary>
        /// Contains name of each column for use when building database statements and search result formatters
        /// </summary>
        public static class ColumnNames
        {
	        /// <summary>
	        /// These strings have to match Columns and initTableDef by hand; the compiler does not
	        /// check them.
	        /// </summary>
	        public const string CTSOURCECTNUM = "ctsourcectnum";
	        public const string CTSOURCENUM = "ctsourcenum";
	        public const string OBJECTID = "objectid";
	        public const string OBJECTTYPE = "objecttype";
	        public const string MASTERFLAG = "masterflag";
	        public const string FLAGS = "flags";
        }
        #endregion Columns Helpers

        #region Table Definition
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
	        // The lambda gets fields by reference, so mapped values skip the property setters and
	        // setFieldIfDifferent.
	        builder.SetMapAction(objectMapper =>
	        {
				objectMapper.MapColumn(ref _ctsourcectnum, Columns.CTSOURCECTNUM);
				objectMapper.MapColumn(ref _ctsourcenum, Columns.CTSOURCENUM);
				objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
				objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
				objectMapper.MapColumn(ref _masterflag, Columns.MASTERFLAG);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
	        });
        }

        #endregion Table Definition
        #region TableDef
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		///<summary>
		/// Used to Set MaxNumKey on insertion into the database
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Example: a freshly built object with ctsourcectnum 0 receives a generated key, while
			// one loaded with 42 keeps 42; the check also makes a second call harmless.
			if(this.ctsourcectnum == 0)
			{
				long ctsourcectnum;
				// Draws from the CTSourceCTNum legacy counter for the named data source; the
				// column is not an identity column.
				ctsourcectnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CTSourceCTNum);
				this.ctsourcectnum = ctsourcectnum;
			}
		}

        public override bool UseNonStandardKeyGeneration { get { return false; } }

		#region initTableDef
		internal static TableDefinition initTableDef()
		{
			// Property strings name private fields, so a renamed field must be renamed here. Only
			// the first column is primary and carries a nonzero MaxNumKey.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {
				new ColumnDefinition( "ctsourcectnum", DataType.LARGE_INTEGER ){Property="_ctsourcectnum",IsPrimary=true,IsIdentity=false,MaxNumKey=324}				,new ColumnDefinition( "ctsourcenum", DataType.LARGE_INTEGER ){Property="_ctsourcenum",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "objectid", DataType.LARGE_INTEGER ){Property="_objectid",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "objecttype", DataType.LARGE_INTEGER ){Property="_objecttype",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "masterflag", DataType.LARGE_INTEGER ){Property="_masterflag",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "flags", DataType.LARGE_INTEGER ){Property="_flags",IsPrimary=false,IsIdentity=false,MaxNumKey=0}			};

			// The index is tied to columnDefs[0] by position, so the primary key has to stay first
			// in the array.
			IndexDefinition[] indexDefs = new IndexDefinition[] {
				new IndexDefinition("contentsrccontent1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default)
			};

			// Table and index both use DbSpace.Default, where the other two tables here use
			// DbSpace.Configuration.
			return new TableDefinition("contentsrccontent", columnDefs, indexDefs, DbSpace.Default, typeof(contentsrccontent), "dranerel");
		}
		#endregion initTableDef

		#endregion TableDef
    }
}
