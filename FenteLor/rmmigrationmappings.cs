/*
 * Maps a row of the rmmigrationmappings table to a serializable DataObject with four long fields:
 * applicationid, rmnewmigrationid, objecttype and rmorigmigrationid. The definition from
 * initTableDef marks no column as primary and declares no index, so nothing in this type singles
 * out one row. Columns binds to the definition by name, InitializeColumns registers the mapping
 * delegate, and setters pass each field by reference with its column name.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{

    [Serializable]
    public sealed class rmmigrationmappings : DataObject
    {
	
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		public static class Columns
		{
		    
			public static readonly IntegerColumn APPLICATIONID = DatabaseColumn.Create<IntegerColumn>("applicationid", _tableDef); 
			public static readonly IntegerColumn RMNEWMIGRATIONID = DatabaseColumn.Create<IntegerColumn>("rmnewmigrationid", _tableDef); 
			public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef); 
			public static readonly IntegerColumn RMORIGMIGRATIONID = DatabaseColumn.Create<IntegerColumn>("rmorigmigrationid", _tableDef); 
			public static readonly AllColumns All = DatabaseColumn.Create(APPLICATIONID,RMNEWMIGRATIONID,OBJECTTYPE,RMORIGMIGRATIONID);
		}
		
		public static class ColumnNames
		{
		    
			public const string APPLICATIONID = "applicationid";
			public const string RMNEWMIGRATIONID = "rmnewmigrationid";
			public const string OBJECTTYPE = "objecttype";
			public const string RMORIGMIGRATIONID = "rmorigmigrationid";
		}
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
        /// <summary>
        /// The setter hands the field and the name "applicationid" to setFieldIfDifferent; the
        /// other three properties follow the same pattern with their own names.
        /// </summary>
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
        
        public long rmnewmigrationid 
        {
            get 
            {
                return this._rmnewmigrationid;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._rmnewmigrationid, value, "rmnewmigrationid");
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
        
        public long rmorigmigrationid 
        {
            get 
            {
                return this._rmorigmigrationid;
            }
            set 
            {
                setFieldIfDifferent<long>(ref this._rmorigmigrationid, value, "rmorigmigrationid");
            }
        }
        

        private static string _tableName = null;
        /// <summary>
        /// This is computed once from typeof(rmmigrationmappings).Name and cached, so it equals the
        /// table name given in initTableDef.
        /// </summary>
        public static string TableName 
        {
            get 
            {
                if (null == _tableName)
                    _tableName = typeof(rmmigrationmappings).Name;
                    
                return _tableName;
            }
        }


        /// <summary>
        /// All four fields are long and start at 0, so a new object reads as zeros in every column
        /// until a row is mapped or a setter runs.
        /// </summary>
        private long _applicationid;
        private long _rmnewmigrationid;
        private long _objecttype;
        private long _rmorigmigrationid;
        
        /// <summary>
        /// The delegate maps the four fields in the column order of initTableDef, from
        /// applicationid through rmorigmigrationid.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                { 
			     objectMapper.MapColumn(ref this._applicationid, Columns.APPLICATIONID);
			     objectMapper.MapColumn(ref this._rmnewmigrationid, Columns.RMNEWMIGRATIONID);
			     objectMapper.MapColumn(ref this._objecttype, Columns.OBJECTTYPE);
			     objectMapper.MapColumn(ref this._rmorigmigrationid, Columns.RMORIGMIGRATIONID);
			});
        }
		
		/// <summary>
		/// The body is empty, so calling it changes nothing on this object for any data source
		/// name.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		
		}
		
		/// <summary>
		/// This returns true for every instance, just as in the types that do have a primary
		/// column.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}
		

        internal static TableDefinition initTableDef()
        {
			// All four columns are integers with IsPrimary false, IsIdentity false and MaxNumKey
			// 0.
			ColumnDefinition[] _col = new ColumnDefinition[4];
			_col[0] = new ColumnDefinition("applicationid", DataType.Integer);
			_col[0].Property="_applicationid";
			// Unlike the other tables, this first column is not marked primary, and neither is any
			// column after it.
			_col[0].IsPrimary=false;
			_col[0].IsIdentity=false;
			_col[0].MaxNumKey=0;
			_col[1] = new ColumnDefinition("rmnewmigrationid", DataType.Integer);
			_col[1].Property="_rmnewmigrationid";
			_col[1].IsPrimary=false;
			_col[1].IsIdentity=false;
			_col[1].MaxNumKey=0;
			_col[2] = new ColumnDefinition("objecttype", DataType.Integer);
			_col[2].Property="_objecttype";
			_col[2].IsPrimary=false;
			_col[2].IsIdentity=false;
			_col[2].MaxNumKey=0;
			_col[3] = new ColumnDefinition("rmorigmigrationid", DataType.Integer);
			_col[3].Property="_rmorigmigrationid";
			_col[3].IsPrimary=false;
			_col[3].IsIdentity=false;
			_col[3].MaxNumKey=0;
			// An empty array is passed rather than null, so the definition holds zero indexes.
			Meldanix.Data.IndexDefinition[] _index=new Meldanix.Data.IndexDefinition[0];
            // The table and its columns are placed in the RecordsManagement space, the same as the
            // other two tables.
            return new TableDefinition("rmmigrationmappings", _col, _index, DbSpace.RecordsManagement, typeof(rmmigrationmappings), "dranerel");
        }

        public rmmigrationmappings()
            : base()
        {
        }
    }
}
