/*
 * Maps one contentsource row onto a serializable object whose property setters pass each new
 * value, its backing field by reference and the column name to setFieldIfDifferent. initTableDef
 * builds the table description once, in the static initializer. GetTableDefinition and the nested
 * Columns class both use that description, and InitializeColumns binds every column to its private
 * field. Before insertion, SetMaxnumKey fills the primary key from KeyGenerator while it is still
 * zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{   
	/// <summary>
	/// Represents the ContentSource table in the database
	/// </summary>
	[Serializable]
	public sealed class contentsource : DataObject
	{
		#region Replication Code
		/// <summary>
		/// Hands back the one static definition, so every instance reports the same object instead
		/// of building its own.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
            return _tableDef;
		}
		#endregion //Replication Code

        #region Public Properties

        private long _ctsourcenum;
        /// <summary>
        /// Primary key; a value of 0 means unassigned, and that is the only state in which
        /// SetMaxnumKey replaces it.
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

        /// <summary>
        /// Starts at the shared default string constant instead of the language default for string;
        /// initTableDef gives the column a CHAR length of 255.
        /// </summary>
        private string _ctsourcename = Default.ONBASE_DEFAULT_STRING;
        public string ctsourcename {
        	get
        	{
                return this._ctsourcename;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._ctsourcename, value, "ctsourcename");
        	}
        }

        private long _fulltextoptions;
        public long fulltextoptions {
        	get
        	{
                return this._fulltextoptions;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._fulltextoptions, value, "fulltextoptions");
        	}
        }

        private long _maxdocsizetocrawl;
        public long maxdocsizetocrawl {
        	get
        	{
                return this._maxdocsizetocrawl;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._maxdocsizetocrawl, value, "maxdocsizetocrawl");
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
                // Computed on first read and then cached; typeof(contentsource).Name yields the
                // class name, the same text initTableDef passes as the table name, so renaming the
                // class changes both. Threads racing here all store the same string.
                if(_tableName == null)
                {
                    _tableName = typeof(contentsource).Name;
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
	        /// Reading _tableDef runs contentsource's static initializer first, so initTableDef has
	        /// finished before any column object is created.
	        /// </summary>
	        public static readonly IntegerColumn CTSOURCENUM = DatabaseColumn.Create<IntegerColumn>("ctsourcenum", _tableDef);
	        public static readonly CharColumn CTSOURCENAME = DatabaseColumn.Create<CharColumn>("ctsourcename", _tableDef);
	        public static readonly IntegerColumn FULLTEXTOPTIONS = DatabaseColumn.Create<IntegerColumn>("fulltextoptions", _tableDef);
	        public static readonly IntegerColumn MAXDOCSIZETOCRAWL = DatabaseColumn.Create<IntegerColumn>("maxdocsizetocrawl", _tableDef);
	        /// <summary>
	        /// Static readonly initializers run in textual order, so All must stay below the four
	        /// columns it gathers or it would receive nulls.
	        /// </summary>
	        public static readonly AllColumns All = DatabaseColumn.Create(
				CTSOURCENUM
				,CTSOURCENAME
				,FULLTEXTOPTIONS
				,MAXDOCSIZETOCRAWL
			);
        }

        /// <summary>
        /// Contains name of each column for use when building database statements and search result formatters
        /// </summary>
        public static class ColumnNames
        {
	        /// <summary>
	        /// These literals must match the names used in Columns and initTableDef; nothing links
	        /// them at compile time.
	        /// </summary>
	        public const string CTSOURCENUM = "ctsourcenum";
	        public const string CTSOURCENAME = "ctsourcename";
	        public const string FULLTEXTOPTIONS = "fulltextoptions";
	        public const string MAXDOCSIZETOCRAWL = "maxdocsizetocrawl";
        }
        #endregion Columns Helpers

        #region Table Definition
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
	        // MapColumn gets the private fields by reference, so values moved through this mapping
	        // bypass the property setters and setFieldIfDifferent.
	        builder.SetMapAction(objectMapper =>
	        {
				objectMapper.MapColumn(ref _ctsourcenum, Columns.CTSOURCENUM);
				objectMapper.MapColumn(ref _ctsourcename, Columns.CTSOURCENAME);
				objectMapper.MapColumn(ref _fulltextoptions, Columns.FULLTEXTOPTIONS);
				objectMapper.MapColumn(ref _maxdocsizetocrawl, Columns.MAXDOCSIZETOCRAWL);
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
			// A new object with key 0 gets a generated number; one that already holds, say, 17
			// keeps it, and repeat calls change nothing.
			if(this.ctsourcenum == 0)
			{
				long ctsourcenum;
				// The number comes from the CTSourceNum legacy counter of the given data source,
				// not from an identity column, since IsIdentity is false.
				ctsourcenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CTSourceNum);
				this.ctsourcenum = ctsourcenum;
			}
		}

        public override bool UseNonStandardKeyGeneration { get { return false; } }

		#region initTableDef
		internal static TableDefinition initTableDef()
		{
			// Each Property string names the private backing field, not the public property, so a
			// renamed field must be renamed here too.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {
				new ColumnDefinition( "ctsourcenum", DataType.LARGE_INTEGER ){Property="_ctsourcenum",IsPrimary=true,IsIdentity=false,MaxNumKey=323}				,new ColumnDefinition( "ctsourcename", DataType.CHAR, 255 ){Property="_ctsourcename",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "fulltextoptions", DataType.LARGE_INTEGER ){Property="_fulltextoptions",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "maxdocsizetocrawl", DataType.LARGE_INTEGER ){Property="_maxdocsizetocrawl",IsPrimary=false,IsIdentity=false,MaxNumKey=0}			};

			// The only index covers columnDefs[0], the primary key, by array position; reordering
			// columnDefs would move it to another column.
			IndexDefinition[] indexDefs = new IndexDefinition[] {
				new IndexDefinition("contentsource1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Configuration)
			};

			return new TableDefinition("contentsource", columnDefs, indexDefs, DbSpace.Configuration, typeof(contentsource), "dranerel");
		}
		#endregion initTableDef

		#endregion TableDef
    }
}
