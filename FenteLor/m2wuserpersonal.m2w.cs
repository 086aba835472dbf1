using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the M2 portal workspace definition structure. 
    /// </summary>
    [Serializable]
    public sealed class m2wuserpersonal : DataObject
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
            /// Column userpersonalnum
            /// </summary>
            public static readonly IntegerColumn USERPERSONALNUM = DatabaseColumn.Create<IntegerColumn>(m2wuserpersonal.ColumnNames.USERPERSONALNUM, _tableDef);
            /// <summary>
            /// Column mwpathnum
            /// </summary>
            public static readonly IntegerColumn MWPATHNUM = DatabaseColumn.Create<IntegerColumn>(m2wuserpersonal.ColumnNames.MWPATHNUM, _tableDef);
            /// <summary>
            /// Column mwusernum
            /// </summary>
            public static readonly IntegerColumn MWUSERNUM = DatabaseColumn.Create<IntegerColumn>(m2wuserpersonal.ColumnNames.MWUSERNUM, _tableDef);
            /// <summary>
            /// Column pagesettings
            /// </summary>
            public static readonly VarcharColumn PAGESETTINGS = DatabaseColumn.Create<VarcharColumn>(m2wuserpersonal.ColumnNames.PAGESETTINGS, _tableDef);
            /// <summary>
            /// Column lastupdateddate
            /// </summary>
            public static readonly DateTimeColumn LASTUPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>(m2wuserpersonal.ColumnNames.LASTUPDATEDDATE, _tableDef);

            /// <summary>
            /// A column list containing all columns defined in the class
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                USERPERSONALNUM,
                MWPATHNUM,
                MWUSERNUM,
                PAGESETTINGS,
                LASTUPDATEDDATE
            });
        }

        /// <summary>
        /// A complete dictionary of available column names (also accessible through Columns)
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name userpersonalnum
            /// </summary>
            public const string USERPERSONALNUM = "userpersonalnum";
            /// <summary>
            /// Column name mwpathnum
            /// </summary>
            public const string MWPATHNUM = "mwpathnum";
            /// <summary>
            /// Column name mwusernum
            /// </summary>
            public const string MWUSERNUM = "mwusernum";
            /// <summary>
            /// Column name pagesettings
            /// </summary>
            public const string PAGESETTINGS = "pagesettings";
            /// <summary>
            /// Column name lastupdateddate
            /// </summary>
            public const string LASTUPDATEDDATE = "lastupdateddate";

        }
        #endregion
        /// <summary>
        /// Strongly-typed property for accessing the userpersonalnum column value
        /// </summary>
        public long userpersonalnum 
        	{
        		get { return _userpersonalnum; }
        		// userpersonalnum is the primary key; a value set here is kept by SetMaxnumKey,
        		// and only zero gets replaced.
        		set { setFieldIfDifferent<long>(ref _userpersonalnum, value,ColumnNames.USERPERSONALNUM); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the mwpathnum column value
        /// </summary>
        public long mwpathnum 
        	{
        		get { return _mwpathnum; }
        		set { setFieldIfDifferent<long>(ref _mwpathnum, value,ColumnNames.MWPATHNUM); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the mwusernum column value
        /// </summary>
        public long mwusernum 
        	{
        		get { return _mwusernum; }
        		set { setFieldIfDifferent<long>(ref _mwusernum, value,ColumnNames.MWUSERNUM); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the pagesettings column value
        /// </summary>
        public string pagesettings 
        	{
        		get { return _pagesettings; }
        		// pagesettings is declared as Varchar(64000).
        		set { setFieldIfDifferent<string>(ref _pagesettings, value,ColumnNames.PAGESETTINGS); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the lastupdateddate column value
        /// </summary>
        public DateTime lastupdateddate 
        	{
        		get { return _lastupdateddate; }
        		// lastupdateddate is a DateTime field that starts at the shared default date, not
        		// DateTime.MinValue, unless those happen to match.
        		set { setFieldIfDifferent<DateTime>(ref _lastupdateddate, value,ColumnNames.LASTUPDATEDDATE); }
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
                    _tableName = typeof(m2wuserpersonal).Name;

                return _tableName;
            }
        }

        /// <summary>
        /// Overrides InitializeColumns to handle binding of columns to properites
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each of the five fields is bound by ref to its column; a field missing here would
            // never load or save.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _userpersonalnum, Columns.USERPERSONALNUM);
                objectMapper.MapColumn(ref _mwpathnum, Columns.MWPATHNUM);
                objectMapper.MapColumn(ref _mwusernum, Columns.MWUSERNUM);
                objectMapper.MapColumn(ref _pagesettings, Columns.PAGESETTINGS);
                objectMapper.MapColumn(ref _lastupdateddate, Columns.LASTUPDATEDDATE);
            });
        }

        /// <summary>
        /// Sets Maxnum keys on "new" objects as per the rules of the TableDefinition
        /// </summary>
        /// <param name="dataSourceName">Data source where changes are saved</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet; an existing non-zero key is never
            // overwritten.
            if (userpersonalnum == 0)
            {
                // The legacy counter for UserPersonalNum goes with the MaxNumKey on the primary
                // column in initTableDef.
                // The key is assigned through the property, so the new key is tracked as a change
                // before the row is written.
                userpersonalnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UserPersonalNum);
            }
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
            // Index definitions below pick columns 0, 1 and 2 by position, so this array's order
            // must stay in step with them.
            ColumnDefinition[] columnsForTable = new ColumnDefinition[] {
				new ColumnDefinition("userpersonalnum", DataType.Integer) {Property = "_userpersonalnum", IsPrimary= true, IsIdentity=false, MaxNumKey = 508},
				new ColumnDefinition("mwpathnum", DataType.Integer) {Property = "_mwpathnum", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("mwusernum", DataType.Integer) {Property = "_mwusernum", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("pagesettings", DataType.Varchar, 64000) {Property = "_pagesettings", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("lastupdateddate", DataType.DateTime) {Property = "_lastupdateddate", IsPrimary= false, IsIdentity=false},
			};

            // Only index 1, on the primary key, is unique. The path and user indexes allow many
            // rows per path or per user.
            IndexDefinition[] indexesForTable = new IndexDefinition[] {
				new IndexDefinition("m2wuserpersonal1",new ColumnDefinition[] {columnsForTable[0]},DbSpace.TwentyFourBlock){IsUnique=true}
				,new IndexDefinition("m2wuserpersonal2",new ColumnDefinition[] {columnsForTable[1]},DbSpace.TwentyFourBlock)
				,new IndexDefinition("m2wuserpersonal3",new ColumnDefinition[] {columnsForTable[2]},DbSpace.TwentyFourBlock)
				};

            return new TableDefinition("m2wuserpersonal", columnsForTable, indexesForTable, DbSpace.TwentyFourBlock, typeof(m2wuserpersonal), "dranerel");
        }

        #region Member variables

        /// <summary>
        /// A zero _userpersonalnum marks a record that has not been saved yet.
        /// </summary>
        private long _userpersonalnum;
        private long _mwpathnum;
        private long _mwusernum;
        private static string _tableName;
        private string _pagesettings = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The date starts at the shared default datetime so an unset value has a defined fallback.
        /// </summary>
        private DateTime _lastupdateddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        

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
        public m2wuserpersonal() : base() { }
        
        #endregion

    }
}
