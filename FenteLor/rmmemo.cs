/*
 * Maps a row of the rmmemo table to a serializable DataObject holding a memo id, the memo text and
 * a source attribute id. initTableDef builds the definition once at type initialization, and
 * Columns binds typed columns to it. InitializeColumns registers the delegate that ties each field
 * to its column. memoid is the primary column and carries a unique, clustered index.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{

    [Serializable]
    public sealed class rmmemo : DataObject
    {
	
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		public static class Columns
		{
		    
			public static readonly IntegerColumn MEMOID = DatabaseColumn.Create<IntegerColumn>("memoid", _tableDef); 
			/// <summary>
			/// The text column is created as a VarcharColumn, while initTableDef declares it as
			/// DataType.String; both use the name "memo".
			/// </summary>
			public static readonly VarcharColumn MEMO = DatabaseColumn.Create<VarcharColumn>("memo", _tableDef); 
			public static readonly IntegerColumn SOURCEATTRID = DatabaseColumn.Create<IntegerColumn>("sourceattrid", _tableDef); 
			public static readonly AllColumns All = DatabaseColumn.Create(MEMOID,MEMO,SOURCEATTRID);
		}
		
		public static class ColumnNames
		{
		    
			public const string MEMOID = "memoid";
			public const string MEMO = "memo";
			public const string SOURCEATTRID = "sourceattrid";
		}
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
        public long memoid 
        {
            get 
            {
                return this._memoid;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._memoid, value, "memoid");
            }
        }
        
        public string memo 
        {
            get 
            {
                return this._memo;
            }
            set 
            {
                setFieldIfDifferent<string>(ref this._memo, value, "memo");
            }
        }
        
        public long sourceattrid 
        {
            get 
            {
                return this._sourceattrid;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._sourceattrid, value, "sourceattrid");
            }
        }
        

        private static string _tableName = null;
        public static string TableName 
        {
            get 
            {
                if (null == _tableName)
                    _tableName = typeof(rmmemo).Name;
                    
                return _tableName;
            }
        }


        /// <summary>
        /// _memoid and _sourceattrid start at 0, and _memo starts at the shared default string,
        /// until a row is mapped or a setter runs.
        /// </summary>
        private long _memoid;
        private string _memo = Default.ONBASE_DEFAULT_STRING;
        private long _sourceattrid;
        
        /// <summary>
        /// The fields are mapped in initTableDef's order: memoid, memo, then sourceattrid.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                { 
			     objectMapper.MapColumn(ref this._memoid, Columns.MEMOID);
			     objectMapper.MapColumn(ref this._memo, Columns.MEMO);
			     objectMapper.MapColumn(ref this._sourceattrid, Columns.SOURCEATTRID);
			});
        }
		
		/// <summary>
		/// The override has no body, so calling it with any name has no effect on this object.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}
		

        /// <summary>
        /// Builds three column definitions and one index, then wraps them with the table name
        /// "rmmemo", which matches what TableName returns.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
			ColumnDefinition[] _col = new ColumnDefinition[3];
			_col[0] = new ColumnDefinition("memoid", DataType.Integer);
			_col[0].Property="_memoid";
			_col[0].IsPrimary=true;
			_col[0].IsIdentity=false;
			_col[0].MaxNumKey=0;
			// The length 2147483647 equals int.MaxValue, far wider than the 100 and 255 widths of
			// the char columns in rmmaskdef.
			_col[1] = new ColumnDefinition("memo", DataType.String,2147483647);
			_col[1].Property="_memo";
			_col[1].IsPrimary=false;
			_col[1].IsIdentity=false;
			_col[1].MaxNumKey=0;
			_col[2] = new ColumnDefinition("sourceattrid", DataType.Integer);
			_col[2].Property="_sourceattrid";
			_col[2].IsPrimary=false;
			_col[2].IsIdentity=false;
			_col[2].MaxNumKey=0;
			Meldanix.Data.IndexDefinition[] _index=new Meldanix.Data.IndexDefinition[1];
			// Index rmmemo3 is marked both unique and clustered on memoid. In SQL databases a
			// clustered index orders the stored rows by that column.
			_index[0] = new Meldanix.Data.IndexDefinition("rmmemo3",new Meldanix.Data.ColumnDefinition[] { _col[0] }, DbSpace.RecordsManagement);
			_index[0].IsUnique = true;
			_index[0].IsClustered = true;
            return new TableDefinition("rmmemo", _col, _index, DbSpace.RecordsManagement, typeof(rmmemo), "dranerel");
        }

        public rmmemo()
            : base()
        {
        }
    }
}
