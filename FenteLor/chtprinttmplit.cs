/*
 * Maps the chtprinttmplit table, four integer columns, to an object. The properties hand changes
 * to setFieldIfDifferent, and initTableDef builds the shared schema in _tableDef. The nested
 * Columns class creates typed columns from that schema, and InitializeColumns binds each backing
 * field to its column. No column is primary and SetMaxnumKey is empty, so every value,
 * chtprinttmplnum included, comes from the caller. The table declares one index, chtprinttmplit1,
 * on chtprinttmplnum.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{    
    [Serializable]
    public sealed class chtprinttmplit : DataObject
    {
        //Properties        
        private long _chtprinttmplnum;
        /// <summary>
        /// All four fields are longs that start at 0; no field here has a non-CLR default.
        /// </summary>
        private long _itemtypenum;
        private long _seqnum;
        private long _flags;
        private static string _tableName;

        #region Table Definition
    	
        // static table definition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Returns the shared static definition; the same object is used for all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        

        #region Field Properties
        public  long chtprinttmplnum
        {
            get
            {                
				return _chtprinttmplnum;
            }
            set
            {
                // Assignment goes by ref to setFieldIfDifferent along with the column name, which
                // is the same string as in initTableDef and ColumnNames.
                setFieldIfDifferent(ref _chtprinttmplnum, value, "chtprinttmplnum");
            }
        }
        public  long itemtypenum
        {
            get
            {                
				return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }
        public  long seqnum
        {
            get
            {                
				return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }
        public  long flags
        {
            get
            {                
				return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
		/// <summary>
		/// Returns the table name for the data object
		/// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Lazily caches the type name, "chtprinttmplit", which equals the table name
                    // given in initTableDef.
                    _tableName = typeof(chtprinttmplit).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region Initialize
    	
		/// <summary>
		/// Four MapColumn calls in initTableDef order. The lambda captures this instance, so the
		/// refs point at this object's fields.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref _chtprinttmplnum, Columns.CHTPRINTTMPLNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		    });
        }
		#endregion

        #region Methods
		
		/// <summary>
		/// Empty because no column of this table has a MaxNumKey or is primary, so there is no key
		/// to generate. chtprinttmplnum keeps whatever the caller set, which is 0 for a new object.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
        }
		
		public override bool UseNonStandardKeyGeneration 
		{	
			get { return false; }
		}
        #endregion

        #region Table Definition Builder
        /// <summary>
        /// All four columns are non-primary with MaxNumKey 0. chtprinttmplnum here has the same
        /// name as chtprinttmpl's primary key, but in this table it is a plain integer column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("chtprinttmplnum", DataType.Integer);
            columns[0].Property = "_chtprinttmplnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("itemtypenum", DataType.Integer);
            columns[1].Property = "_itemtypenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("seqnum", DataType.Integer);
            columns[2].Property = "_seqnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("flags", DataType.Integer);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            // The only index, chtprinttmplit1, covers columns[0], which is chtprinttmplnum, and
            // sits in the same DbSpace as the table. Reordering the array would silently move the
            // index onto another column.
            TableDefinition chtprinttmplit = new TableDefinition("chtprinttmplit", columns, new IndexDefinition[] { new IndexDefinition("chtprinttmplit1", new ColumnDefinition[] {columns[0]}, DbSpace.DranerelSequential) }, DbSpace.DranerelSequential, typeof(chtprinttmplit), "dranerel");

            return chtprinttmplit;
        }
        #endregion


        #region Columns
        /// <summary>
        /// Typed columns created by name from _tableDef. Touching this class first runs
        /// chtprinttmplit's static initializer, so the definition exists. All keeps the
        /// initTableDef order.
        /// </summary>
        public static class Columns 
        {
                       
            public static readonly IntegerColumn CHTPRINTTMPLNUM = DatabaseColumn.Create<IntegerColumn>("chtprinttmplnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        	public static readonly AllColumns All = DatabaseColumn.Create(CHTPRINTTMPLNUM, ITEMTYPENUM, SEQNUM, FLAGS);
        }

        /// <summary>
        /// Constant copies of the column names; they must be kept in step with the definitions by
        /// hand.
        /// </summary>
        public static class ColumnNames
        {
            
            public const string CHTPRINTTMPLNUM = "chtprinttmplnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }
        #endregion

        /// <summary>
        /// Leaves all four values at 0 until the caller sets them.
        /// </summary>
        public chtprinttmplit() { }
    }
}
