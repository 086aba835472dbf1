/*
 * Holds the letter record's backing fields, change-tracked properties, column mapping, key
 * assignment and static table definition. When the class's statics initialize, initTableDef builds
 * twenty column definitions and four indexes once; GetTableDefinition returns that one shared
 * object, and the Columns handles are looked up in it. Each property setter calls
 * setFieldIfDifferent with its column name, while InitializeColumns registers a map action that
 * binds every backing field by reference to its handle. SetMaxnumKey assigns the letter number
 * from the legacy key generator only while that number is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    public sealed partial class raletter : DataObject
    {
        #region SchemaSetup 

        /// <summary>
        /// Primary key; it stays zero until a load, an assignment or SetMaxnumKey sets it, and zero
        /// is what SetMaxnumKey reads as unkeyed.
        /// </summary>
        private long _raletternum;

        /// <summary>
        /// Letter type, array position 1, indexed by raletter2.
        /// </summary>
        private long _ralettertype;

        /// <summary>
        /// String and date fields start at shared defaults rather than null or the minimum date, so
        /// unset values save as those defaults.
        /// </summary>
        private string _ralettercomment = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Column position 3, the one raletter3 indexes.
        /// </summary>
        private long _racclaimnum;

        private long _ralevel;

        /// <summary>
        /// Like the other three date fields, it starts at the shared default date, so a letter that
        /// is never dated keeps that value.
        /// </summary>
        private System.DateTime _letterdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private System.DateTime _sentdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private System.DateTime _receiveddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private System.DateTime _entereddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Held to 50 characters by its Char definition, while the comment column allows 64000.
        /// </summary>
        private string _externalletterid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private long _shippedbyuser;

        private long _raletterresult;

        /// <summary>
        /// Integer fields are long here and start at zero, the C# default, since none has an
        /// initializer.
        /// </summary>
        private long _seqnum;

        /// <summary>
        /// Charges start at zero; zero cannot be told apart from "not entered" by this record
        /// alone.
        /// </summary>
        private decimal _estimatedcharges;

        /// <summary>
        /// Estimated and actual charges are separate Currency columns; nothing in this class
        /// derives one from the other.
        /// </summary>
        private decimal _actualcharges;

        private long _rarejectreasonnum;

        private long _enteredbyusernum;

        private long _rafacilitytype;

        private long _raservicetype;

        /// <summary>
        /// Last column, position 19 in the array; raletter4 indexes it.
        /// </summary>
        private long _racausereasonnum;

        /// <summary>
        /// Static initializer must run before Columns is touched, because the handles read
        /// _tableDef.
        /// </summary>
        [field:NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Set on the first read of TableName to the class name, which matches the tableName
        /// argument in initTableDef; the two are separate strings, so renaming the class changes
        /// only this one.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the single static definition, so every raletter instance shares one object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Setting the key through this property, as SetMaxnumKey does, goes through
        /// setFieldIfDifferent and so records the change.
        /// </summary>
        public long raletternum
		{
			get { return _raletternum; }
			// The literal passed here matches the column name in initTableDef and in ColumnNames.
			set { setFieldIfDifferent(ref _raletternum, value, "raletternum"); }
		}
        
        public long ralettertype
		{
			get { return _ralettertype; }
			set { setFieldIfDifferent(ref _ralettertype, value, "ralettertype"); }
		}
        
        /// <summary>
        /// Comment text, a Varchar column of up to 64000 characters that no index covers.
        /// </summary>
        public string ralettercomment
		{
			get { return _ralettercomment; }
			set { setFieldIfDifferent(ref _ralettercomment, value, "ralettercomment"); }
		}
        
        public long racclaimnum
		{
			get { return _racclaimnum; }
			set { setFieldIfDifferent(ref _racclaimnum, value, "racclaimnum"); }
		}
        
        public long ralevel
		{
			get { return _ralevel; }
			set { setFieldIfDifferent(ref _ralevel, value, "ralevel"); }
		}
        
        public System.DateTime letterdate
		{
			get { return _letterdate; }
			set { setFieldIfDifferent(ref _letterdate, value, "letterdate"); }
		}
        
        public System.DateTime sentdate
		{
			get { return _sentdate; }
			set { setFieldIfDifferent(ref _sentdate, value, "sentdate"); }
		}
        
        public System.DateTime receiveddate
		{
			get { return _receiveddate; }
			set { setFieldIfDifferent(ref _receiveddate, value, "receiveddate"); }
		}
        
        public System.DateTime entereddate
		{
			get { return _entereddate; }
			set { setFieldIfDifferent(ref _entereddate, value, "entereddate"); }
		}
        
        public string externalletterid
		{
			get { return _externalletterid; }
			set { setFieldIfDifferent(ref _externalletterid, value, "externalletterid"); }
		}
        
        public long shippedbyuser
		{
			get { return _shippedbyuser; }
			set { setFieldIfDifferent(ref _shippedbyuser, value, "shippedbyuser"); }
		}
        
        public long raletterresult
		{
			get { return _raletterresult; }
			set { setFieldIfDifferent(ref _raletterresult, value, "raletterresult"); }
		}
        
        public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
        
        public decimal estimatedcharges
		{
			get { return _estimatedcharges; }
			set { setFieldIfDifferent(ref _estimatedcharges, value, "estimatedcharges"); }
		}
        
        public decimal actualcharges
		{
			get { return _actualcharges; }
			set { setFieldIfDifferent(ref _actualcharges, value, "actualcharges"); }
		}
        
        public long rarejectreasonnum
		{
			get { return _rarejectreasonnum; }
			set { setFieldIfDifferent(ref _rarejectreasonnum, value, "rarejectreasonnum"); }
		}
        
        public long enteredbyusernum
		{
			get { return _enteredbyusernum; }
			set { setFieldIfDifferent(ref _enteredbyusernum, value, "enteredbyusernum"); }
		}
        
        public long rafacilitytype
		{
			get { return _rafacilitytype; }
			set { setFieldIfDifferent(ref _rafacilitytype, value, "rafacilitytype"); }
		}
        
        public long raservicetype
		{
			get { return _raservicetype; }
			set { setFieldIfDifferent(ref _raservicetype, value, "raservicetype"); }
		}
        
        public long racausereasonnum
		{
			get { return _racausereasonnum; }
			set { setFieldIfDifferent(ref _racausereasonnum, value, "racausereasonnum"); }
		}
		
		public static string TableName
        {
            get
            {
                // Only the first read fills the cache; later reads return the stored string.
                if (_tableName == null)
                {
                    _tableName = typeof(raletter).Name;
                }
                return _tableName;
            }
        }

		/// <summary>
		/// Map order matches the column array; a field missing here is neither loaded nor saved.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda is stored and run by the mapper later; it passes fields by reference
			// instead of going through the properties, so values the mapper writes do not pass
			// through setFieldIfDifferent.
			builder.SetMapAction(objectMapper => 
			{
				// MapColumn order follows the column array, position 0 first, and each field is
				// paired with the handle whose definition names that field in Property.
				objectMapper.MapColumn(ref _raletternum, Columns.RALETTERNUM);
				objectMapper.MapColumn(ref _ralettertype, Columns.RALETTERTYPE);
				objectMapper.MapColumn(ref _ralettercomment, Columns.RALETTERCOMMENT);
				objectMapper.MapColumn(ref _racclaimnum, Columns.RACCLAIMNUM);
				objectMapper.MapColumn(ref _ralevel, Columns.RALEVEL);
				objectMapper.MapColumn(ref _letterdate, Columns.LETTERDATE);
				objectMapper.MapColumn(ref _sentdate, Columns.SENTDATE);
				objectMapper.MapColumn(ref _receiveddate, Columns.RECEIVEDDATE);
				objectMapper.MapColumn(ref _entereddate, Columns.ENTEREDDATE);
				objectMapper.MapColumn(ref _externalletterid, Columns.EXTERNALLETTERID);
				objectMapper.MapColumn(ref _shippedbyuser, Columns.SHIPPEDBYUSER);
				objectMapper.MapColumn(ref _raletterresult, Columns.RALETTERRESULT);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _estimatedcharges, Columns.ESTIMATEDCHARGES);
				objectMapper.MapColumn(ref _actualcharges, Columns.ACTUALCHARGES);
				objectMapper.MapColumn(ref _rarejectreasonnum, Columns.RAREJECTREASONNUM);
				objectMapper.MapColumn(ref _enteredbyusernum, Columns.ENTEREDBYUSERNUM);
				objectMapper.MapColumn(ref _rafacilitytype, Columns.RAFACILITYTYPE);
				objectMapper.MapColumn(ref _raservicetype, Columns.RASERVICETYPE);
				objectMapper.MapColumn(ref _racausereasonnum, Columns.RACAUSEREASONNUM);
			});
		}
		
		/// <summary>
		/// Only fills the key when it is still zero, so an existing letter number is kept.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// For example, a new letter has raletternum 0, so it takes whatever GenerateLegacyKey
			// returns, say 1001, through the property; a second call sees 1001 and leaves it. A
			// letter loaded with a nonzero number is never rekeyed here.
			if (this.raletternum == 0)
			{
				// Draws the next number from the legacy key counter for letters.
				this.raletternum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.RALetterNum);
			}
		}

        /// <summary>
        /// Returns a constant false, so no instance state changes this setting.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Runs once, from the _tableDef static initializer; the TableDefinition it returns carries
        /// the table name, the SESSIONS space, the columns, the indexes, the data object type and
        /// the schema name.
        /// </summary>
        internal static TableDefinition initTableDef()
		{
			// Array order fixes each column's position, which the index definitions and the All
			// set follow. Property strings must name the backing fields exactly, and only the key
			// column has IsPrimary true and a nonzero MaxNumKey.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
                 new ColumnDefinition(
					columnName			: "raletternum",
					dataType			: DataType.Integer
					) { Property = "_raletternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 471 }
				,new ColumnDefinition(
					columnName			: "ralettertype",
					dataType			: DataType.Integer
					) { Property = "_ralettertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "ralettercomment",
					dataType			: DataType.Varchar
					,columnLength			: 64000
					) { Property = "_ralettercomment", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "racclaimnum",
					dataType			: DataType.Integer
					) { Property = "_racclaimnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "ralevel",
					dataType			: DataType.Integer
					) { Property = "_ralevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "letterdate",
					dataType			: DataType.DateTime
					) { Property = "_letterdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "sentdate",
					dataType			: DataType.DateTime
					) { Property = "_sentdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "receiveddate",
					dataType			: DataType.DateTime
					) { Property = "_receiveddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "entereddate",
					dataType			: DataType.DateTime
					) { Property = "_entereddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "externalletterid",
					dataType			: DataType.Char
					,columnLength			: 50
					) { Property = "_externalletterid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "shippedbyuser",
					dataType			: DataType.Integer
					) { Property = "_shippedbyuser", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "raletterresult",
					dataType			: DataType.Integer
					) { Property = "_raletterresult", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "seqnum",
					dataType			: DataType.Integer
					) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "estimatedcharges",
					dataType			: DataType.Currency
					) { Property = "_estimatedcharges", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "actualcharges",
					dataType			: DataType.Currency
					) { Property = "_actualcharges", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "rarejectreasonnum",
					dataType			: DataType.Integer
					) { Property = "_rarejectreasonnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "enteredbyusernum",
					dataType			: DataType.Integer
					) { Property = "_enteredbyusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "rafacilitytype",
					dataType			: DataType.Integer
					) { Property = "_rafacilitytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "raservicetype",
					dataType			: DataType.Integer
					) { Property = "_raservicetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "racausereasonnum",
					dataType			: DataType.Integer
					) { Property = "_racausereasonnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
					
			};

			// Indexes point into the column array by position: 0 is the letter number, 1 the
			// letter type, 3 the claim number and 19 the cause reason number. Adding or reordering
			// columns silently moves these indexes to other columns.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition(
					indexName		: "raletter1",
					dbspace		: DbSpace.SESSIONS,
					columns		: new ColumnDefinition[] { columns[0] }) { IsUnique = true }
,				new IndexDefinition(
					indexName		: "raletter2",
					dbspace		: DbSpace.SESSIONS,
					columns		: new ColumnDefinition[] { columns[1] }
				)
,				new IndexDefinition(
					indexName		: "raletter3",
					dbspace		: DbSpace.SESSIONS,
					columns		: new ColumnDefinition[] { columns[3] }
				)
,				new IndexDefinition(
					indexName		: "raletter4",
					dbspace		: DbSpace.SESSIONS,
					columns		: new ColumnDefinition[] { columns[19] }
				)
			};

			// The table and all its indexes use the SESSIONS space, unlike the other two tables
			// here.
			return new TableDefinition(
					tableName		: "raletter",
					dbspace		: DbSpace.SESSIONS,
					columns		: columns,
					indexes		: indexes,
					dataObjectType	: typeof(raletter),
					schemaName	: "dranerel"
					);
		}
        #endregion
		
		#region PublicMembers
		/// <summary>
		/// A new instance starts with zero longs and decimals, the shared default strings and
		/// dates, and key zero, so calling SetMaxnumKey on it assigns a letter number.
		/// </summary>
		public raletter() : base()
		{
		}
		#endregion
    }
}
