/*
 * Maps one spsarchiveconfig row, which mixes long columns with fixed-length CHAR columns, onto a
 * serializable object. Each property setter passes the new value, its backing field by reference
 * and the column name to setFieldIfDifferent, and the string fields start at the shared default
 * string constant. initTableDef builds one static table description; GetTableDefinition returns
 * it, Columns derives typed columns from it, and InitializeColumns binds those columns to the
 * private fields. Before insertion, SetMaxnumKey assigns spsconfignum from KeyGenerator while it
 * is zero. The table and its index go to DbSpace.Configuration.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{   
	/// <summary>
	/// Represents the SPSArchiveConfig table in the database
	/// </summary>
	[Serializable]
	public sealed class spsarchiveconfig : DataObject
	{
		#region Replication Code
		/// <summary>
		/// Returns the single static definition, built once for the type and shared by every
		/// instance.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
            return _tableDef;
		}
		#endregion //Replication Code

        #region Public Properties

        private long _spsconfignum;
        /// <summary>
        /// Primary key; 0 marks it as unassigned, and only in that state does SetMaxnumKey replace
        /// it.
        /// </summary>
        public long spsconfignum {
        	get
        	{
                return this._spsconfignum;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._spsconfignum, value, "spsconfignum");
        	}
        }

        private long _itemtypenum;
        /// <summary>
        /// Plain long column with no index or constraint declared in this class.
        /// </summary>
        public long itemtypenum {
        	get
        	{
                return this._itemtypenum;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
        	}
        }

        /// <summary>
        /// Starts at the shared default string constant rather than null; initTableDef declares its
        /// column as CHAR with length 36.
        /// </summary>
        private string _spsdoclibid = Default.ONBASE_DEFAULT_STRING;
        public string spsdoclibid {
        	get
        	{
                return this._spsdoclibid;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._spsdoclibid, value, "spsdoclibid");
        	}
        }

        /// <summary>
        /// Also backed by a CHAR column of length 36, and it starts at the same default string.
        /// </summary>
        private string _spswebid = Default.ONBASE_DEFAULT_STRING;
        public string spswebid {
        	get
        	{
                return this._spswebid;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._spswebid, value, "spswebid");
        	}
        }

        /// <summary>
        /// Same 36-character CHAR column and default string as the two fields above.
        /// </summary>
        private string _spssiteid = Default.ONBASE_DEFAULT_STRING;
        public string spssiteid {
        	get
        	{
                return this._spssiteid;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._spssiteid, value, "spssiteid");
        	}
        }

        private long _flags;
        /// <summary>
        /// Stored as a large integer; this class defines no bits and tests none.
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

        /// <summary>
        /// Unlike the three 36-character identifiers, this column is CHAR with length 255.
        /// </summary>
        private string _spscontenttype = Default.ONBASE_DEFAULT_STRING;
        public string spscontenttype {
        	get
        	{
                return this._spscontenttype;
        	}
        	set
        	{
                this.setFieldIfDifferent(ref this._spscontenttype, value, "spscontenttype");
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
                // Computed on first read and cached; the class name is returned, which equals the
                // table name passed in initTableDef, so renaming the class changes both.
                if(_tableName == null)
                {
                    _tableName = typeof(spsarchiveconfig).Name;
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
	        /// Reading _tableDef first runs the outer class's static initializer, so initTableDef
	        /// has finished before these columns are built.
	        /// </summary>
	        public static readonly IntegerColumn SPSCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("spsconfignum", _tableDef);
	        public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
	        /// <summary>
	        /// CharColumn is used for the four string fields and IntegerColumn for the three long
	        /// fields, matching the CHAR and LARGE_INTEGER types in initTableDef.
	        /// </summary>
	        public static readonly CharColumn SPSDOCLIBID = DatabaseColumn.Create<CharColumn>("spsdoclibid", _tableDef);
	        public static readonly CharColumn SPSWEBID = DatabaseColumn.Create<CharColumn>("spswebid", _tableDef);
	        public static readonly CharColumn SPSSITEID = DatabaseColumn.Create<CharColumn>("spssiteid", _tableDef);
	        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
	        public static readonly CharColumn SPSCONTENTTYPE = DatabaseColumn.Create<CharColumn>("spscontenttype", _tableDef);
	        /// <summary>
	        /// Static readonly initializers run in textual order, so All has to follow the seven
	        /// columns it collects or it would hold nulls.
	        /// </summary>
	        public static readonly AllColumns All = DatabaseColumn.Create(
				SPSCONFIGNUM
				,ITEMTYPENUM
				,SPSDOCLIBID
				,SPSWEBID
				,SPSSITEID
				,FLAGS
				,SPSCONTENTTYPE
			);
        }

        /// <summary>
        /// Contains name of each column for use when building database statements and search result formatters
        /// </summary>
        public static class ColumnNames
        {
	        /// <summary>
	        /// Hand-kept copies of the names in Columns and initTableDef; the compiler does not
	        /// keep them in step.
	        /// </summary>
	        public const string SPSCONFIGNUM = "spsconfignum";
	        public const string ITEMTYPENUM = "itemtypenum";
	        public const string SPSDOCLIBID = "spsdoclibid";
	        public const string SPSWEBID = "spswebid";
	        public const string SPSSITEID = "spssiteid";
	        public const string FLAGS = "flags";
	        public const string SPSCONTENTTYPE = "spscontenttype";
        }
        #endregion Columns Helpers

        #region Table Definition
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
	        // Fields are passed by reference, so values moved by this mapping go around the
	        // property setters and setFieldIfDifferent.
	        builder.SetMapAction(objectMapper =>
	        {
				objectMapper.MapColumn(ref _spsconfignum, Columns.SPSCONFIGNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _spsdoclibid, Columns.SPSDOCLIBID);
				objectMapper.MapColumn(ref _spswebid, Columns.SPSWEBID);
				objectMapper.MapColumn(ref _spssiteid, Columns.SPSSITEID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _spscontenttype, Columns.SPSCONTENTTYPE);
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
			// A new object with key 0 gets a generated number; one loaded with, say, 8 keeps it,
			// and calling twice changes nothing.
			if(this.spsconfignum == 0)
			{
				long spsconfignum;
				// The number comes from the SPSConfigNum legacy counter of the given data source,
				// not from an identity column, since IsIdentity is false.
				spsconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SPSConfigNum);
				this.spsconfignum = spsconfignum;
			}
		}

        public override bool UseNonStandardKeyGeneration { get { return false; } }

		#region initTableDef
		internal static TableDefinition initTableDef()
		{
			// Property strings name the private backing fields, so renaming a field means renaming
			// its string here. Only the primary column carries a nonzero MaxNumKey, and the CHAR
			// lengths are 36 for the three identifiers and 255 for spscontenttype.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {
				new ColumnDefinition( "spsconfignum", DataType.LARGE_INTEGER ){Property="_spsconfignum",IsPrimary=true,IsIdentity=false,MaxNumKey=301}				,new ColumnDefinition( "itemtypenum", DataType.LARGE_INTEGER ){Property="_itemtypenum",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "spsdoclibid", DataType.CHAR, 36 ){Property="_spsdoclibid",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "spswebid", DataType.CHAR, 36 ){Property="_spswebid",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "spssiteid", DataType.CHAR, 36 ){Property="_spssiteid",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "flags", DataType.LARGE_INTEGER ){Property="_flags",IsPrimary=false,IsIdentity=false,MaxNumKey=0}				,new ColumnDefinition( "spscontenttype", DataType.CHAR, 255 ){Property="_spscontenttype",IsPrimary=false,IsIdentity=false,MaxNumKey=0}			};

			// The single index reaches the primary key through columnDefs[0], so the key column
			// must stay first in the array.
			IndexDefinition[] indexDefs = new IndexDefinition[] {
				new IndexDefinition("spsarchiveconfig1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Configuration)
			};

			return new TableDefinition("spsarchiveconfig", columnDefs, indexDefs, DbSpace.Configuration, typeof(spsarchiveconfig), "dranerel");
		}
		#endregion initTableDef

		#endregion TableDef
    }
}
