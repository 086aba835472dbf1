using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the M2 portal external URL command structure. 
    /// </summary>
    [Serializable]
    public sealed class m2wurlaction : DataObject
    {
        #region Class overrides

        /// <summary>
        /// Returns the TableDefinition for the class. The value is built once and cached
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition(){ return _tableDef; }
        #endregion

        #region Columns

        /// <summary>
        /// A dictionary of available strongly-typed columns for use in database queries
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column mwactionnum
            /// </summary>
            public static readonly IntegerColumn MWACTIONNUM = DatabaseColumn.Create<IntegerColumn>(m2wurlaction.ColumnNames.MWACTIONNUM, _tableDef);
            /// <summary>
            /// Column unformattedurl
            /// </summary>
            public static readonly CharColumn UNFORMATTEDURL = DatabaseColumn.Create<CharColumn>(m2wurlaction.ColumnNames.UNFORMATTEDURL, _tableDef);
            /// <summary>
            /// Column windowopenparams
            /// </summary>
            public static readonly CharColumn WINDOWOPENPARAMS = DatabaseColumn.Create<CharColumn>(m2wurlaction.ColumnNames.WINDOWOPENPARAMS, _tableDef);

            /// <summary>
            /// A column list containing all columns defined in the class
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                MWACTIONNUM,
                UNFORMATTEDURL,
                WINDOWOPENPARAMS
            });
        }

        /// <summary>
        /// A complete dictionary of available column names (also accessible through Columns)
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name mwactionnum
            /// </summary>
            public const string MWACTIONNUM = "mwactionnum";
            /// <summary>
            /// Column name unformattedurl
            /// </summary>
            public const string UNFORMATTEDURL = "unformattedurl";
            /// <summary>
            /// Column name windowopenparams
            /// </summary>
            public const string WINDOWOPENPARAMS = "windowopenparams";

        }
        #endregion
        /// <summary>
        /// Strongly-typed property for accessing the mwactionnum column value
        /// </summary>
        public long mwactionnum 
        	{
        		get { return _mwactionnum; }
        		// mwactionnum is not marked primary and has no MaxNumKey, so it is never generated
        		// and must be set by the caller.
        		set { setFieldIfDifferent<long>(ref _mwactionnum, value,ColumnNames.MWACTIONNUM); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the unformattedurl column value
        /// </summary>
        public string unformattedurl 
        	{
        		get { return _unformattedurl; }
        		// unformattedurl is declared as Char(255), unlike the 64000-length Varchar used
        		// for node URLs.
        		set { setFieldIfDifferent<string>(ref _unformattedurl, value,ColumnNames.UNFORMATTEDURL); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the windowopenparams column value
        /// </summary>
        public string windowopenparams 
        	{
        		get { return _windowopenparams; }
        		// windowopenparams is also declared as Char(255).
        		set { setFieldIfDifferent<string>(ref _windowopenparams, value,ColumnNames.WINDOWOPENPARAMS); }
        	}




        #region Class methods

        /// <summary>
        /// The database name of the table represented by this class
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is taken from the class name on first access and cached after that.
                if (_tableName == null)
                    _tableName = typeof(m2wurlaction).Name;

                return _tableName;
            }
        }

        /// <summary>
        /// Overrides InitializeColumns to handle binding of columns to properites
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Three fields are bound by ref, in the same order as Columns.All.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _mwactionnum, Columns.MWACTIONNUM);
                objectMapper.MapColumn(ref _unformattedurl, Columns.UNFORMATTEDURL);
                objectMapper.MapColumn(ref _windowopenparams, Columns.WINDOWOPENPARAMS);
            });
        }

        /// <summary>
        /// Sets Maxnum keys on "new" objects as per the rules of the TableDefinition
        /// </summary>
        /// <param name="dataSourceName">Data source where changes are saved</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Whether non-standard key generation is used on Save()
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the table definition for this class's table
        /// </summary>
        /// <returns></returns>
        static internal TableDefinition initTableDef()
        {
            // No column is primary here, so SetMaxnumKey has nothing to generate and stays empty.
            ColumnDefinition[] columnsForTable = new ColumnDefinition[] {
				new ColumnDefinition("mwactionnum", DataType.Integer) {Property = "_mwactionnum", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("unformattedurl", DataType.Char, 255) {Property = "_unformattedurl", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("windowopenparams", DataType.Char, 255) {Property = "_windowopenparams", IsPrimary= false, IsIdentity=false},
			};

            // The only index is on mwactionnum and is not unique, so duplicate action numbers are
            // not rejected by this definition.
            IndexDefinition[] indexesForTable = new IndexDefinition[] {
				new IndexDefinition("m2wurlaction1",new ColumnDefinition[] {columnsForTable[0]},DbSpace.TwentyFourBlock)
				};

            return new TableDefinition("m2wurlaction", columnsForTable, indexesForTable, DbSpace.TwentyFourBlock, typeof(m2wurlaction), "dranerel");
        }

        #region Member variables

        /// <summary>
        /// This field defaults to zero; a saved zero stays zero because no key generation applies.
        /// </summary>
        private long _mwactionnum;
        private static string _tableName;
        /// <summary>
        /// Both strings start at the shared default rather than null.
        /// </summary>
        private string _unformattedurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _windowopenparams = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        

		/// <summary>
		/// cached copy of the table definition.
		/// </summary>
        [NonSerialized()]
        static private TableDefinition _tableDef = initTableDef();

        #endregion
        #endregion

        #region Constructors
        
        
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public m2wurlaction() : base() { }
        
        #endregion

    }
}
