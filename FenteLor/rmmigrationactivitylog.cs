/*
 * Maps one row of the migration activity log table to a typed object. initTableDef builds the
 * schema once into the static _tableDef, the nested Columns handles are created from that
 * definition, and ColumnNames repeats the same strings as constants. Each property setter reports
 * a change through setFieldIfDifferent under its column name. The map action registered in
 * InitializeColumns ties each private field by reference to its handle so the data layer can fill
 * and read it. No key is ever generated: SetMaxnumKey is empty and UseNonStandardKeyGeneration
 * returns true.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{

    /// <summary>
    /// Typed row of the rmmigrationactivitylog table. The table has no primary key and no index, so
    /// identical rows can coexist and lookups scan the table. Callers cannot address a single row
    /// by key.
    /// </summary>
    [Serializable]
    public sealed class rmmigrationactivitylog : DataObject
    {
	
		/// <summary>
		/// Static fields are not part of an instance's serialized data anyway, so every row,
		/// whether new or deserialized, reaches this one shared definition through
		/// GetTableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		public static class Columns
		{
		    
			/// <summary>
			/// Each string here must equal the name of a ColumnDefinition in initTableDef, since
			/// the handle is created against _tableDef under that name.
			/// </summary>
			public static readonly IntegerColumn ACTIONTYPE = DatabaseColumn.Create<IntegerColumn>("actiontype", _tableDef); 
			public static readonly IntegerColumn APPLICATIONID = DatabaseColumn.Create<IntegerColumn>("applicationid", _tableDef); 
			public static readonly VarcharColumn DATASTRING = DatabaseColumn.Create<VarcharColumn>("datastring", _tableDef); 
			public static readonly IntegerColumn LOGVERSION = DatabaseColumn.Create<IntegerColumn>("logversion", _tableDef); 
			public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef); 
			public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef); 
			/// <summary>
			/// This is the only DateTimeColumn, matching the one DataType.DateTime definition.
			/// </summary>
			public static readonly DateTimeColumn TRANSACTIONDATE = DatabaseColumn.Create<DateTimeColumn>("transactiondate", _tableDef); 
			public static readonly IntegerColumn TRANSACTIONID = DatabaseColumn.Create<IntegerColumn>("transactionid", _tableDef); 
			/// <summary>
			/// The handle type follows the declared DataType. username is declared Char, so it gets
			/// a CharColumn, while datastring is declared String and gets a VarcharColumn.
			/// </summary>
			public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef); 
			/// <summary>
			/// The order matches initTableDef and the MapColumn calls. The columns are
			/// alphabetical, not grouped by meaning.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(ACTIONTYPE,APPLICATIONID,DATASTRING,LOGVERSION,OBJECTID,OBJECTTYPE,TRANSACTIONDATE,TRANSACTIONID,USERNAME);
		}
		
		/// <summary>
		/// These constants repeat the names passed to the handles and to the setters, so renaming a
		/// column means changing it here as well.
		/// </summary>
		public static class ColumnNames
		{
		    
			public const string ACTIONTYPE = "actiontype";
			public const string APPLICATIONID = "applicationid";
			public const string DATASTRING = "datastring";
			public const string LOGVERSION = "logversion";
			public const string OBJECTID = "objectid";
			public const string OBJECTTYPE = "objecttype";
			public const string TRANSACTIONDATE = "transactiondate";
			public const string TRANSACTIONID = "transactionid";
			public const string USERNAME = "username";
		}
		
		/// <summary>
		/// Every instance returns the same static object, so all rows of this type report one
		/// schema.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
        public long actiontype 
        {
            get 
            {
                return this._actiontype;
            }
            set 
            {
                // Every setter in this class passes its own column's name as a literal last
                // argument, so a misspelled literal records the change under a name that has no
                // column.
                setFieldIfDifferent<long>(ref this._actiontype, value, "actiontype");
            }
        }
        
        public long applicationid 
        {
            get 
            {
                return this._applicationid;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._applicationid, value, "applicationid");
            }
        }
        
        public string datastring 
        {
            get 
            {
                return this._datastring;
            }
            set 
            {
                // The setter does no length check. The 2000-character limit exists only in the
                // column definition.
                setFieldIfDifferent<string>(ref this._datastring, value, "datastring");
            }
        }
        
        public long logversion 
        {
            get 
            {
                return this._logversion;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._logversion, value, "logversion");
            }
        }
        
        public long objectid 
        {
            get 
            {
                return this._objectid;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._objectid, value, "objectid");
            }
        }
        
        public long objecttype 
        {
            get 
            {
                return this._objecttype;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._objecttype, value, "objecttype");
            }
        }
        
        public System.DateTime transactiondate 
        {
            get 
            {
                return this._transactiondate;
            }
            set 
            {
                // DateTime is compared by value, so setting the same instant again records no
                // change.
                setFieldIfDifferent<System.DateTime>(ref this._transactiondate, value, "transactiondate");
            }
        }
        
        public long transactionid 
        {
            get 
            {
                return this._transactionid;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._transactionid, value, "transactionid");
            }
        }
        
        public string username 
        {
            get 
            {
                return this._username;
            }
            set 
            {
                setFieldIfDifferent<string>(ref this._username, value, "username");
            }
        }
        

        /// <summary>
        /// A null value means TableName has not been read yet. The first read fills it.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// Returns the CLR type name, which equals "rmmigrationactivitylog" only while the class
        /// keeps that name.
        /// </summary>
        public static string TableName 
        {
            get 
            {
                if (null == _tableName)
                    _tableName = typeof(rmmigrationactivitylog).Name;
                    
                return _tableName;
            }
        }


        /// <summary>
        /// Long fields start at 0, so a row that is built but never filled has actiontype,
        /// objectid, transactionid and the other numbers all at 0.
        /// </summary>
        private long _actiontype;
        private long _applicationid;
        private string _datastring = Default.ONBASE_DEFAULT_STRING;
        private long _logversion;
        private long _objectid;
        private long _objecttype;
        /// <summary>
        /// Starts at Default.ONBASE_DEFAULT_DATETIME rather than DateTime.MinValue. String fields
        /// likewise start at Default.ONBASE_DEFAULT_STRING.
        /// </summary>
        private System.DateTime _transactiondate = Default.ONBASE_DEFAULT_DATETIME;
        private long _transactionid;
        private string _username = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// All nine columns are mapped. A column added to initTableDef must also be mapped here, or
        /// its field is never read or written.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous delegate captures this, so each time the mapper invokes it, MapColumn
            // works on the fields of this particular instance.
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                { 
			     // Field and handle types line up in every call: long with IntegerColumn, string
			     // with CharColumn or VarcharColumn, and DateTime with DateTimeColumn.
			     objectMapper.MapColumn(ref this._actiontype, Columns.ACTIONTYPE);
			     objectMapper.MapColumn(ref this._applicationid, Columns.APPLICATIONID);
			     objectMapper.MapColumn(ref this._datastring, Columns.DATASTRING);
			     objectMapper.MapColumn(ref this._logversion, Columns.LOGVERSION);
			     objectMapper.MapColumn(ref this._objectid, Columns.OBJECTID);
			     objectMapper.MapColumn(ref this._objecttype, Columns.OBJECTTYPE);
			     objectMapper.MapColumn(ref this._transactiondate, Columns.TRANSACTIONDATE);
			     objectMapper.MapColumn(ref this._transactionid, Columns.TRANSACTIONID);
			     objectMapper.MapColumn(ref this._username, Columns.USERNAME);
			});
        }
		
		/// <summary>
		/// Assigns nothing. No column is primary or identity, so nothing needs a generated key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		
		}
		
		/// <summary>
		/// This returns true for every instance, which goes with the empty SetMaxnumKey above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}
		

        /// <summary>
        /// No column sets IsPrimary, and the index array is empty. Both facts leave the table
        /// without a key or any uniqueness rule.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
			// There are nine definitions, one per column, in the same alphabetical order as
			// Columns.All and the map action. Each Property string names the backing field
			// exactly.
			ColumnDefinition[] _col = new ColumnDefinition[9];
			// Integer columns take no size argument, unlike the Char and String columns below.
			_col[0] = new ColumnDefinition("actiontype", DataType.Integer);
			_col[0].Property="_actiontype";
			_col[0].IsPrimary=false;
			_col[0].IsIdentity=false;
			_col[0].MaxNumKey=0;
			_col[1] = new ColumnDefinition("applicationid", DataType.Integer);
			_col[1].Property="_applicationid";
			_col[1].IsPrimary=false;
			_col[1].IsIdentity=false;
			_col[1].MaxNumKey=0;
			// datastring holds up to 2000 characters, and username is Char 75.
			_col[2] = new ColumnDefinition("datastring", DataType.String,2000);
			_col[2].Property="_datastring";
			_col[2].IsPrimary=false;
			_col[2].IsIdentity=false;
			_col[2].MaxNumKey=0;
			_col[3] = new ColumnDefinition("logversion", DataType.Integer);
			_col[3].Property="_logversion";
			_col[3].IsPrimary=false;
			_col[3].IsIdentity=false;
			_col[3].MaxNumKey=0;
			_col[4] = new ColumnDefinition("objectid", DataType.Integer);
			_col[4].Property="_objectid";
			_col[4].IsPrimary=false;
			_col[4].IsIdentity=false;
			_col[4].MaxNumKey=0;
			_col[5] = new ColumnDefinition("objecttype", DataType.Integer);
			_col[5].Property="_objecttype";
			_col[5].IsPrimary=false;
			_col[5].IsIdentity=false;
			_col[5].MaxNumKey=0;
			_col[6] = new ColumnDefinition("transactiondate", DataType.DateTime);
			_col[6].Property="_transactiondate";
			_col[6].IsPrimary=false;
			_col[6].IsIdentity=false;
			_col[6].MaxNumKey=0;
			_col[7] = new ColumnDefinition("transactionid", DataType.Integer);
			_col[7].Property="_transactionid";
			_col[7].IsPrimary=false;
			_col[7].IsIdentity=false;
			_col[7].MaxNumKey=0;
			_col[8] = new ColumnDefinition("username", DataType.Char,75);
			_col[8].Property="_username";
			_col[8].IsPrimary=false;
			_col[8].IsIdentity=false;
			_col[8].MaxNumKey=0;
			// An empty array, not null, declares "no indexes" to TableDefinition.
			Meldanix.Data.IndexDefinition[] _index=new Meldanix.Data.IndexDefinition[0];
            // The definition carries its own literal table name, separate from TableName, and
            // places the table in DbSpace.RecordsManagement like the other tables here.
            return new TableDefinition("rmmigrationactivitylog", _col, _index, DbSpace.RecordsManagement, typeof(rmmigrationactivitylog), "dranerel");
        }

        /// <summary>
        /// Field initializers run before the base constructor, so the default strings and the
        /// default date are already set while DataObject's constructor runs.
        /// </summary>
        public rmmigrationactivitylog()
            : base()
        {
        }
    }
}
