/*
 * Maps the userxlicense table onto a serializable DataObject: six columns tying a user number to a
 * product type, with an assignment date, an assignment type, flags and a lastused value.
 * initTableDef runs once as the static _tableDef initialiser, and its result serves both
 * GetTableDefinition and the nested Columns lookups. Five columns are integers held in long fields
 * and one is a DateTime. InitializeColumns binds each field by reference to the Columns entry of
 * the matching type, and the properties send writes through setFieldIfDifferent with the column
 * name.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    [Serializable()]
    public sealed class userxlicense : DataObject
    {
        internal static TableDefinition initTableDef()
        {
			// No column is marked primary, identity or MaxNumKey, so the table has no declared key
			// and every value, including usernum, comes from the caller.
			ColumnDefinition[] colArray = new ColumnDefinition[6];
			colArray[0] = new ColumnDefinition("usernum", DataType.Integer);
			colArray[0].Property = "_usernum";
			colArray[0].IsPrimary = false;
			colArray[0].IsIdentity = false;
			colArray[0].MaxNumKey = 0;
			colArray[1] = new ColumnDefinition("producttype", DataType.Integer);
			colArray[1].Property = "_producttype";
			colArray[1].IsPrimary = false;
			colArray[1].IsIdentity = false;
			colArray[1].MaxNumKey = 0;
			// assignmentdate is the only DateTime column; the field starts at the shared default
			// date instead of DateTime.MinValue.
			colArray[2] = new ColumnDefinition("assignmentdate", DataType.DateTime);
			colArray[2].Property = "_assignmentdate";
			colArray[2].IsPrimary = false;
			colArray[2].IsIdentity = false;
			colArray[2].MaxNumKey = 0;
			colArray[3] = new ColumnDefinition("assignmenttype", DataType.Integer);
			colArray[3].Property = "_assignmenttype";
			colArray[3].IsPrimary = false;
			colArray[3].IsIdentity = false;
			colArray[3].MaxNumKey = 0;
			colArray[4] = new ColumnDefinition("flags", DataType.Integer);
			colArray[4].Property = "_flags";
			colArray[4].IsPrimary = false;
			colArray[4].IsIdentity = false;
			colArray[4].MaxNumKey = 0;
			// lastused is declared Integer, not DateTime, so it is held as a long and not
			// converted to a date by this mapping.
			colArray[5] = new ColumnDefinition("lastused", DataType.Integer);
			colArray[5].Property = "_lastused";
			colArray[5].IsPrimary = false;
			colArray[5].IsIdentity = false;
			colArray[5].MaxNumKey = 0;
			// Neither of the two indexes is marked unique, so as far as this definition goes the
			// same user and product type may appear on more than one row.
			var indexArray = new IndexDefinition[2];
			// Index on producttype alone serves queries across all users for one product.
			indexArray[0] = new IndexDefinition("userxlicense2", new ColumnDefinition[] {colArray[1]}, DbSpace.DB_SmallSpace);
			// Composite index with usernum first serves lookups for a single user, optionally
			// narrowed by producttype.
			indexArray[1] = new IndexDefinition("userxlicense3", new ColumnDefinition[] {colArray[0], colArray[1]}, DbSpace.DB_SmallSpace);
			// The table name string here equals the type name that TableName returns.
			TableDefinition tableDef = new TableDefinition("userxlicense", colArray, indexArray, DbSpace.DB_SmallSpace, typeof(userxlicense), "dranerel");
            return tableDef;
        }

	    // Fields
	    private long _usernum;
	    private long _producttype;
	    /// <summary>
	    /// Default date keeps unassigned rows from carrying an uninitialised value into the
	    /// database.
	    /// </summary>
	    private System.DateTime _assignmentdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
	    private long _assignmenttype;
	    private long _flags;
	    private long _lastused;
	    /// <summary>
	    /// The constructor sets nothing, so a new object starts with zero in every long field and
	    /// the shared default in assignmentdate.
	    /// </summary>
	    public userxlicense()
	    {
	    }

	    /// <summary>
	    /// Returns the static definition, which all instances share.
	    /// </summary>
	    protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long usernum
		{
			get { return _usernum; }
			set
			{
				setFieldIfDifferent( ref _usernum, value, "usernum");
			}
		}
		
		public long producttype
		{
			get { return _producttype; }
			set
			{
				setFieldIfDifferent( ref _producttype, value, "producttype");
			}
		}
		
		/// <summary>
		/// This is the only property that is not a long; it must stay DateTime to match the
		/// DateTime column and the DateTimeColumn entry in Columns.
		/// </summary>
		public System.DateTime assignmentdate
		{
			get { return _assignmentdate; }
			set
			{
				setFieldIfDifferent( ref _assignmentdate, value, "assignmentdate");
			}
		}
		
		public long assignmenttype
		{
			get { return _assignmenttype; }
			set
			{
				setFieldIfDifferent( ref _assignmenttype, value, "assignmenttype");
			}
		}
		
		public long flags
		{
			get { return _flags; }
			set
			{
				setFieldIfDifferent( ref _flags, value, "flags");
			}
		}
		
		/// <summary>
		/// lastused is a plain long that matches its Integer column, and this class does no
		/// conversion on it.
		/// </summary>
		public long lastused
		{
			get { return _lastused; }
			set
			{
				setFieldIfDifferent( ref _lastused, value, "lastused");
			}
		}
		
        private static string _tableName;
        
        /// <summary>
        /// Caches typeof(userxlicense).Name, which is "userxlicense", the same string given as the
        /// table name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                   _tableName = typeof(userxlicense).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction( (IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _producttype, Columns.PRODUCTTYPE);
				// The DateTime field must map to ASSIGNMENTDATE, a DateTimeColumn; pairing it with
				// an integer column would mismatch types.
				objectMapper.MapColumn(ref _assignmentdate, Columns.ASSIGNMENTDATE);
				objectMapper.MapColumn(ref _assignmenttype, Columns.ASSIGNMENTTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _lastused, Columns.LASTUSED);
			});
        }

        /// <summary>
        /// Each entry is created from _tableDef by column name, so using Columns forces the outer
        /// type's static initialisation first. Entry types follow the column data types:
        /// DateTimeColumn for assignmentdate and IntegerColumn for the rest.
        /// </summary>
        public static class Columns
        {
		    public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", userxlicense._tableDef);
		    public static readonly IntegerColumn PRODUCTTYPE = DatabaseColumn.Create<IntegerColumn>("producttype", userxlicense._tableDef);
		    public static readonly DateTimeColumn ASSIGNMENTDATE = DatabaseColumn.Create<DateTimeColumn>("assignmentdate", userxlicense._tableDef);
		    public static readonly IntegerColumn ASSIGNMENTTYPE = DatabaseColumn.Create<IntegerColumn>("assignmenttype", userxlicense._tableDef);
		    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", userxlicense._tableDef);
		    public static readonly IntegerColumn LASTUSED = DatabaseColumn.Create<IntegerColumn>("lastused", userxlicense._tableDef);
            /// <summary>
            /// All lists the columns in declaration order, matching initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERNUM, PRODUCTTYPE, ASSIGNMENTDATE, ASSIGNMENTTYPE, FLAGS, LASTUSED});
        }
        
        /// <summary>
        /// These are plain string constants equal to the column names in initTableDef, for use
        /// where a name rather than a column object is needed.
        /// </summary>
        public static class ColumnNames
        {
		    public const string USERNUM = "usernum";
		    public const string PRODUCTTYPE = "producttype";
		    public const string ASSIGNMENTDATE = "assignmentdate";
		    public const string ASSIGNMENTTYPE = "assignmenttype";
		    public const string FLAGS = "flags";
		    public const string LASTUSED = "lastused";
        }

        /// <summary>
        /// Static, so it is built once per type initialisation and is not part of an instance's
        /// serialized state.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Empty because every key column here has MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			
        }
        
        /// <summary>
        /// Returns false for every instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
		    get { return false; }
        }
    }
}
