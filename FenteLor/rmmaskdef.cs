/*
 * Maps a row of the rmmaskdef table to a serializable DataObject with six fields. When the type is
 * first used, initTableDef builds the table definition once. The Columns class then binds typed
 * column objects to that definition by name. InitializeColumns registers a delegate that hands
 * each private field, by reference, to a mapper together with its column. maskdefid is the primary
 * column and also carries a unique index.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{

    [Serializable]
    public sealed class rmmaskdef : DataObject
    {
	
		/// <summary>
		/// Columns reads this field in its own static initializers. Reading it forces this class's
		/// static setup to run first, so Columns sees the finished definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		public static class Columns
		{
		    
			/// <summary>
			/// Each column is created against _tableDef by name, using the same names that
			/// initTableDef gives its ColumnDefinition entries.
			/// </summary>
			public static readonly IntegerColumn MASKDEFID = DatabaseColumn.Create<IntegerColumn>("maskdefid", _tableDef); 
			public static readonly CharColumn MASKDEFNAME = DatabaseColumn.Create<CharColumn>("maskdefname", _tableDef); 
			public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef); 
			public static readonly CharColumn MASKDEFPLACEHOLDER = DatabaseColumn.Create<CharColumn>("maskdefplaceholder", _tableDef); 
			public static readonly CharColumn MASKDEFMATCH = DatabaseColumn.Create<CharColumn>("maskdefmatch", _tableDef); 
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef); 
			public static readonly AllColumns All = DatabaseColumn.Create(MASKDEFID,MASKDEFNAME,DESCRIPTION,MASKDEFPLACEHOLDER,MASKDEFMATCH,FLAGS);
		}
		
		/// <summary>
		/// These string constants repeat the column names where a compile-time constant is needed.
		/// A rename has to be made here, in Columns, in initTableDef and in the setter's name
		/// argument.
		/// </summary>
		public static class ColumnNames
		{
		    
			public const string MASKDEFID = "maskdefid";
			public const string MASKDEFNAME = "maskdefname";
			public const string DESCRIPTION = "description";
			public const string MASKDEFPLACEHOLDER = "maskdefplaceholder";
			public const string MASKDEFMATCH = "maskdefmatch";
			public const string FLAGS = "flags";
		}
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
        /// <summary>
        /// The integer column is held in a long field. The setter passes the field by reference,
        /// with the column name, so the base method works on the field itself rather than a copy.
        /// </summary>
        public long maskdefid 
        {
            get 
            {
                return this._maskdefid;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._maskdefid, value, "maskdefid");
            }
        }
        
        public string maskdefname 
        {
            get 
            {
                return this._maskdefname;
            }
            set 
            {
                setFieldIfDifferent<string>(ref this._maskdefname, value, "maskdefname");
            }
        }
        
        public string description 
        {
            get 
            {
                return this._description;
            }
            set 
            {
                setFieldIfDifferent<string>(ref this._description, value, "description");
            }
        }
        
        public string maskdefplaceholder 
        {
            get 
            {
                return this._maskdefplaceholder;
            }
            set 
            {
                setFieldIfDifferent<string>(ref this._maskdefplaceholder, value, "maskdefplaceholder");
            }
        }
        
        public string maskdefmatch 
        {
            get 
            {
                return this._maskdefmatch;
            }
            set 
            {
                setFieldIfDifferent<string>(ref this._maskdefmatch, value, "maskdefmatch");
            }
        }
        
        public long flags 
        {
            get 
            {
                return this._flags;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        

        /// <summary>
        /// This is filled on first read from the type's own name, which yields "rmmaskdef", the
        /// same text that initTableDef passes as the table name.
        /// </summary>
        private static string _tableName = null;
        public static string TableName 
        {
            get 
            {
                if (null == _tableName)
                    _tableName = typeof(rmmaskdef).Name;
                    
                return _tableName;
            }
        }


        private long _maskdefid;
        /// <summary>
        /// String fields start at the shared default string constant rather than null, so a new
        /// object holds that value until a row is mapped or a setter runs.
        /// </summary>
        private string _maskdefname = Default.ONBASE_DEFAULT_STRING;
        private string _description = Default.ONBASE_DEFAULT_STRING;
        private string _maskdefplaceholder = Default.ONBASE_DEFAULT_STRING;
        private string _maskdefmatch = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        
        /// <summary>
        /// The mapping is registered as a delegate rather than run at once. The delegate captures
        /// this and maps the fields in the same order as initTableDef's columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                { 
			     objectMapper.MapColumn(ref this._maskdefid, Columns.MASKDEFID);
			     objectMapper.MapColumn(ref this._maskdefname, Columns.MASKDEFNAME);
			     objectMapper.MapColumn(ref this._description, Columns.DESCRIPTION);
			     objectMapper.MapColumn(ref this._maskdefplaceholder, Columns.MASKDEFPLACEHOLDER);
			     objectMapper.MapColumn(ref this._maskdefmatch, Columns.MASKDEFMATCH);
			     objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
        }
		
		/// <summary>
		/// The body is empty, so any data source name, including null, leaves the object unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		
		}
		
		/// <summary>
		/// This returns true for every instance, and MaxNumKey is 0 on every column in
		/// initTableDef.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}
		

        /// <summary>
        /// Builds six column definitions, one per private field, and one unique index named
        /// rmmaskdef1 on maskdefid alone. It wraps them with the table name, the RecordsManagement
        /// space and this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
			ColumnDefinition[] _col = new ColumnDefinition[6];
			_col[0] = new ColumnDefinition("maskdefid", DataType.Integer);
			// Each Property string spells the private field of its column, so renaming a field
			// means changing this string as well.
			_col[0].Property="_maskdefid";
			_col[0].IsPrimary=true;
			_col[0].IsIdentity=false;
			_col[0].MaxNumKey=0;
			// Char widths are 100 for the name, 255 for the description, 1 for the placeholder and
			// 100 for the match text, so the placeholder holds a single character.
			_col[1] = new ColumnDefinition("maskdefname", DataType.Char,100);
			_col[1].Property="_maskdefname";
			_col[1].IsPrimary=false;
			_col[1].IsIdentity=false;
			_col[1].MaxNumKey=0;
			_col[2] = new ColumnDefinition("description", DataType.Char,255);
			_col[2].Property="_description";
			_col[2].IsPrimary=false;
			_col[2].IsIdentity=false;
			_col[2].MaxNumKey=0;
			_col[3] = new ColumnDefinition("maskdefplaceholder", DataType.Char,1);
			_col[3].Property="_maskdefplaceholder";
			_col[3].IsPrimary=false;
			_col[3].IsIdentity=false;
			_col[3].MaxNumKey=0;
			_col[4] = new ColumnDefinition("maskdefmatch", DataType.Char,100);
			_col[4].Property="_maskdefmatch";
			_col[4].IsPrimary=false;
			_col[4].IsIdentity=false;
			_col[4].MaxNumKey=0;
			_col[5] = new ColumnDefinition("flags", DataType.Integer);
			_col[5].Property="_flags";
			_col[5].IsPrimary=false;
			_col[5].IsIdentity=false;
			_col[5].MaxNumKey=0;
			Meldanix.Data.IndexDefinition[] _index=new Meldanix.Data.IndexDefinition[1];
			_index[0] = new Meldanix.Data.IndexDefinition("rmmaskdef1",new Meldanix.Data.ColumnDefinition[] { _col[0] }, DbSpace.RecordsManagement);
			_index[0].IsUnique = true;
            return new TableDefinition("rmmaskdef", _col, _index, DbSpace.RecordsManagement, typeof(rmmaskdef), "dranerel");
        }

        public rmmaskdef()
            : base()
        {
        }
    }
}
