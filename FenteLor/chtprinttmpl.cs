/*
 * Maps the three-column chtprinttmpl table to an object. The properties pass changes to
 * setFieldIfDifferent, and initTableDef builds the shared schema held in _tableDef. Columns
 * creates typed columns from that schema, and InitializeColumns binds each backing field to its
 * column. chtprinttmplnum is the primary key, and SetMaxnumKey fills it from the legacy key
 * generator only while it is 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{    
    [Serializable]
    public sealed class chtprinttmpl : DataObject
    {
        //Properties        
        private long _chtprinttmplnum;
        /// <summary>
        /// Starts from the Default string constant rather than null; its column is Char of width
        /// 50.
        /// </summary>
        private string _chtprinttmplname = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static string _tableName;

        #region Table Definition
    	
        // static table definition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Every instance returns the one static definition, built when the type is initialized.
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
                // Hands the field by ref, with the column name also used in initTableDef, to
                // setFieldIfDifferent instead of assigning it here.
                setFieldIfDifferent(ref _chtprinttmplnum, value, "chtprinttmplnum");
            }
        }
        /// <summary>
		/// The name of the template.
		/// </summary>
        public  string chtprinttmplname
        {
            get
            {                
				return _chtprinttmplname;
            }
            set
            {
                setFieldIfDifferent(ref _chtprinttmplname, value, "chtprinttmplname");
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
                // Lazily caches the type name, "chtprinttmpl", which matches the table name given
                // in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(chtprinttmpl).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region Initialize
    	
		/// <summary>
		/// Binds the three backing fields to their columns, in the same order as initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref _chtprinttmplnum, Columns.CHTPRINTTMPLNUM);
				objectMapper.MapColumn(ref _chtprinttmplname, Columns.CHTPRINTTMPLNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		    });
        }
		#endregion

        #region Methods
		
		/// <summary>
		/// A nonzero chtprinttmplnum is kept. Only a 0 key makes KeyGenerator produce a new
		/// ChtPrintTmplNum legacy key for dataSourceName, which is then stored through the property
		/// so the change passes through setFieldIfDifferent.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
			if(this.chtprinttmplnum == 0)
			{
#pragma warning disable CS0612 // This method internally uses a LegacyKeys and therefore uses the APIs that are marked as obsolete. This is expected and accounted for.
				long newKey = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtPrintTmplNum);
#pragma warning restore CS0612
				this.chtprinttmplnum = newKey;
			}
        }
		
		public override bool UseNonStandardKeyGeneration 
		{	
			get { return false; }
		}
        #endregion

        #region Table Definition Builder
        internal static TableDefinition initTableDef()
        {
            // The array size of 3 must match the three columns filled in below. Each Property
            // string must spell its backing field's name exactly.
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("chtprinttmplnum", DataType.Integer);
            columns[0].Property = "_chtprinttmplnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary key column carries a nonzero MaxNumKey; the other two use 0.
            columns[0].MaxNumKey = 206;
            columns[1] = new ColumnDefinition("chtprinttmplname", DataType.Char, 50);
            columns[1].Property = "_chtprinttmplname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("flags", DataType.Integer);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            // The table and its data live in DbSpace.DranerelSequential.
            TableDefinition chtprinttmpl = new TableDefinition("chtprinttmpl", columns, new IndexDefinition[] { }, DbSpace.DranerelSequential, typeof(chtprinttmpl), "dranerel");
          
            return chtprinttmpl;
        }
        #endregion


        #region Columns
        /// <summary>
        /// Created from _tableDef by the names used in initTableDef. All lists the three columns in
        /// the same order.
        /// </summary>
        public static class Columns 
        {
                       
            public static readonly IntegerColumn CHTPRINTTMPLNUM = DatabaseColumn.Create<IntegerColumn>("chtprinttmplnum", _tableDef);
            public static readonly CharColumn CHTPRINTTMPLNAME = DatabaseColumn.Create<CharColumn>("chtprinttmplname", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        	public static readonly AllColumns All = DatabaseColumn.Create(CHTPRINTTMPLNUM, CHTPRINTTMPLNAME, FLAGS);
        }

        /// <summary>
        /// Plain string constants with the same column names; a rename must be made here as well as
        /// in the definition.
        /// </summary>
        public static class ColumnNames
        {
            
            public const string CHTPRINTTMPLNUM = "chtprinttmplnum";
            public const string CHTPRINTTMPLNAME = "chtprinttmplname";
            public const string FLAGS = "flags";
        }
        #endregion

        /// <summary>
        /// New objects start with chtprinttmplnum 0, which is the value SetMaxnumKey replaces.
        /// </summary>
        public chtprinttmpl() { }
    }
}
