/*
 * Maps the chtqarules table to an object holding a usernum and three integer percentages. The
 * properties pass changes to setFieldIfDifferent, and initTableDef builds the shared schema in
 * _tableDef. Columns creates typed columns from that schema, and InitializeColumns binds each
 * backing field to its column. No column is primary and SetMaxnumKey is empty, so every value is
 * set by the caller. The only index, chtqarules1, is on usernum.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{    
    [Serializable]
    public sealed class chtqarules : DataObject
    {
        //Properties        
        private long _usernum;
        /// <summary>
        /// The three percentages are plain longs. This class checks no range, so the setters accept
        /// any long, negative or above 100 included.
        /// </summary>
        private long _codingpercent;
        private long _analysispercent;
        private long _reanalysispercent;
        private static string _tableName;

        #region Table Definition
    	
        // static table definition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Returns the one static definition, shared by every instance of this type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        

        #region Field Properties
        public  long usernum
        {
            get
            {                
				return _usernum;
            }
            set
            {
                // Hands the field by ref, with its column name, to setFieldIfDifferent instead of
                // assigning it; the other three setters do the same.
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }
        public  long codingpercent
        {
            get
            {                
				return _codingpercent;
            }
            set
            {
                setFieldIfDifferent(ref _codingpercent, value, "codingpercent");
            }
        }
        public  long analysispercent
        {
            get
            {                
				return _analysispercent;
            }
            set
            {
                setFieldIfDifferent(ref _analysispercent, value, "analysispercent");
            }
        }
        public  long reanalysispercent
        {
            get
            {                
				return _reanalysispercent;
            }
            set
            {
                setFieldIfDifferent(ref _reanalysispercent, value, "reanalysispercent");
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
                    // Lazily caches the type name, "chtqarules", which equals the table name
                    // passed in initTableDef.
                    _tableName = typeof(chtqarules).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region Initialize
    	
		/// <summary>
		/// Binds the four fields in the column order of initTableDef. A column added to the
		/// definition needs a MapColumn call here too.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _codingpercent, Columns.CODINGPERCENT);
				objectMapper.MapColumn(ref _analysispercent, Columns.ANALYSISPERCENT);
				objectMapper.MapColumn(ref _reanalysispercent, Columns.REANALYSISPERCENT);
		    });
        }
		#endregion

        #region Methods
		
		/// <summary>
		/// Empty: no column is primary or has a MaxNumKey, so no key is generated and usernum keeps
		/// whatever the caller set.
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
        /// The array size of 4 must equal the columns filled in below. Every column is a
        /// non-primary integer with MaxNumKey 0, and each Property string names its backing field
        /// exactly.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("usernum", DataType.Integer);
            columns[0].Property = "_usernum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("codingpercent", DataType.Integer);
            columns[1].Property = "_codingpercent";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("analysispercent", DataType.Integer);
            columns[2].Property = "_analysispercent";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("reanalysispercent", DataType.Integer);
            columns[3].Property = "_reanalysispercent";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            // The index chtqarules1 covers columns[0], which is usernum, and sits in the same
            // DbSpace as the table. Changing the array order would move the index to a different
            // column.
            TableDefinition chtqarules = new TableDefinition("chtqarules", columns, new IndexDefinition[] { new IndexDefinition("chtqarules1", new ColumnDefinition[] {columns[0]}, DbSpace.DranerelSequential) }, DbSpace.DranerelSequential, typeof(chtqarules), "dranerel");

            return chtqarules;
        }
        #endregion


        #region Columns
        /// <summary>
        /// Typed columns created by name from _tableDef, which already exists because reading it
        /// runs chtqarules' static initializer. All keeps the initTableDef order.
        /// </summary>
        public static class Columns 
        {
                       
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn CODINGPERCENT = DatabaseColumn.Create<IntegerColumn>("codingpercent", _tableDef);
            public static readonly IntegerColumn ANALYSISPERCENT = DatabaseColumn.Create<IntegerColumn>("analysispercent", _tableDef);
            public static readonly IntegerColumn REANALYSISPERCENT = DatabaseColumn.Create<IntegerColumn>("reanalysispercent", _tableDef);
        	public static readonly AllColumns All = DatabaseColumn.Create(USERNUM, CODINGPERCENT, ANALYSISPERCENT, REANALYSISPERCENT);
        }

        /// <summary>
        /// Constant copies of the four column names; a rename must also be made in initTableDef and
        /// Columns.
        /// </summary>
        public static class ColumnNames
        {
            
            public const string USERNUM = "usernum";
            public const string CODINGPERCENT = "codingpercent";
            public const string ANALYSISPERCENT = "analysispercent";
            public const string REANALYSISPERCENT = "reanalysispercent";
        }
        #endregion

        /// <summary>
        /// New objects start with usernum and all three percentages at 0.
        /// </summary>
        public chtqarules() { }
    }
}
