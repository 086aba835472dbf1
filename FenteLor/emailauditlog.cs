/*
 * Maps one row of the emailauditlog table onto a DataObject. It holds seven backing fields, each
 * exposed as a property whose setter goes through setFieldIfDifferent. A single static
 * TableDefinition, built once by initTableDef, describes the columns. The nested Columns class
 * builds its query columns against that definition, and InitializeColumns binds each field by ref
 * to its column so the mapper can read and write the object directly. Before a save, SetMaxnumKey
 * fills the primary key from KeyGenerator while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{

    ///<summary>
    ///The generated base implementation of the emailauditlog DataObject.
    ///</summary>
    [Serializable]
    public sealed class emailauditlog : DataObject 
    {
        #region Initialization
        /// <summary>
        /// Implementation of the abstract method from DataObject
        /// This allows it to return the TableDefinition instance of this type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        #endregion

        #region Public Properties
        /// <summary>
        /// Starts at 0, and SetMaxnumKey reads 0 as meaning that no key has been assigned yet.
        /// </summary>
        private long _emailauditnum;
        public long emailauditnum
        {
            get 
            { 
                return _emailauditnum;
            }
            set 
            {
                // Passes the field by ref together with the column name as text, which matches
                // ColumnNames.EMAILAUDITNUM.
                setFieldIfDifferent(ref _emailauditnum, value, "emailauditnum");
            }
        }

        /// <summary>
        /// String fields start at Default.ONBASE_DEFAULT_STRING rather than null.
        /// </summary>
        private string _emailaction = Default.ONBASE_DEFAULT_STRING;
        public string emailaction
        {
            get 
            { 
                return _emailaction;
            }
            set 
            {
                // initTableDef declares this column as Char with width 20.
                setFieldIfDifferent(ref _emailaction, value, "emailaction");
            }
        }

        /// <summary>
        /// A new object carries Default.ONBASE_DEFAULT_DATETIME until a date is set or mapped in.
        /// </summary>
        private DateTime _eventdate = Default.ONBASE_DEFAULT_DATETIME;
        public DateTime eventdate
        {
            get 
            { 
                return _eventdate;
            }
            set 
            {
                setFieldIfDifferent(ref _eventdate, value, "eventdate");
            }
        }

        private string _eventmessage = Default.ONBASE_DEFAULT_STRING;
        public string eventmessage
        {
            get 
            { 
                return _eventmessage;
            }
            set 
            {
                // initTableDef declares this column as Char with width 150.
                setFieldIfDifferent(ref _eventmessage, value, "eventmessage");
            }
        }

        private long _usernum;
        public long usernum
        {
            get 
            { 
                return _usernum;
            }
            set 
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        private long _emailnum;
        public long emailnum
        {
            get 
            { 
                return _emailnum;
            }
            set 
            {
                setFieldIfDifferent(ref _emailnum, value, "emailnum");
            }
        }

        private long _emailarchivenum;
        public long emailarchivenum
        {
            get 
            { 
                return _emailarchivenum;
            }
            set 
            {
                setFieldIfDifferent(ref _emailarchivenum, value, "emailarchivenum");
            }
        }
        #endregion

        /// <summary> 
		/// Gets the name of the database table that maps to this DataObject.
		/// </summary>
		public static string TableName 
		{
			get 
			{ 
				// Computed lazily on first read and cached; two callers racing here both store the
				// same value, "emailauditlog", which is also the table name passed to
				// TableDefinition.
				if (_tableName == null)
				{
					_tableName = typeof(emailauditlog).Name;
				}
				return _tableName; 
			}
		}

		private static string _tableName;
        
        #region DatabaseColumn Mapping
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary> 
		/// Provides static column objects which can be used to specify filters for queries,
		/// or which can be used to create new DataObjects within queries.</summary>
		public static class Columns
        {
			/// <summary>
			/// Each column is created against _tableDef. Reading _tableDef runs the outer type's
			/// static initializer, so initTableDef has already run when Columns is first touched.
			/// </summary>
			public static readonly IntegerColumn EMAILAUDITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILAUDITNUM, _tableDef);
			public static readonly CharColumn EMAILACTION = DatabaseColumn.Create<CharColumn>(ColumnNames.EMAILACTION, _tableDef);
			public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EVENTDATE, _tableDef);
			public static readonly CharColumn EVENTMESSAGE = DatabaseColumn.Create<CharColumn>(ColumnNames.EVENTMESSAGE, _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public static readonly IntegerColumn EMAILNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILNUM, _tableDef);
			public static readonly IntegerColumn EMAILARCHIVENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILARCHIVENUM, _tableDef);
			/// <summary>
			/// Lists the seven columns in the same order that initTableDef declares them.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EMAILAUDITNUM, EMAILACTION, EVENTDATE, EVENTMESSAGE, USERNUM, EMAILNUM, EMAILARCHIVENUM });
		}
		
		
		/// <summary> 
		/// Provides constants to specify column names in order to avoid typing errors.</summary>
		public static class ColumnNames
        {
			public const string EMAILAUDITNUM = "emailauditnum";
			public const string EMAILACTION = "emailaction";
			public const string EVENTDATE = "eventdate";
			public const string EVENTMESSAGE = "eventmessage";
			public const string USERNUM = "usernum";
			public const string EMAILNUM = "emailnum";
			public const string EMAILARCHIVENUM = "emailarchivenum";
		}


        /// <summary>
        /// Configures the Database Column properties to map to the Data Object properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			// The lambda captures this and passes the instance fields by ref, so the mapper works
			// on this object's fields. Adding a property therefore needs matching entries here, in
			// Columns, in ColumnNames and in initTableDef.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._emailauditnum, Columns.EMAILAUDITNUM);
				objectMapper.MapColumn(ref this._emailaction, Columns.EMAILACTION);
				objectMapper.MapColumn(ref this._eventdate, Columns.EVENTDATE);
				objectMapper.MapColumn(ref this._eventmessage, Columns.EVENTMESSAGE);
				objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref this._emailnum, Columns.EMAILNUM);
				objectMapper.MapColumn(ref this._emailarchivenum, Columns.EMAILARCHIVENUM);
			});
		}
        #endregion

        #region Key Management
        /// <summary>
        /// Sets any key fields which need to be populated with generated keys.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// A new object has emailauditnum 0, so a key is generated. An object whose key was
			// already set, for example to 57, keeps 57, so calling this twice does not replace a
			// key.
			if (this.emailauditnum == 0)
			{
				// Assigns through the property, so the change goes through setFieldIfDifferent
				// like any other set.
				this.emailauditnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EmailAuditNum);
			}
		}
        #endregion

		#region DataObject Member Variables
        /// <summary>
        /// Defines whether to use the GBLKEY & KeyGenerator class for standard key generation,
        /// or whether to implement key generation specific to this type
        /// </summary>
        public override bool UseNonStandardKeyGeneration {get { return false; }}
        #endregion

		#region Descriptive Metadata
        /// <summary>
        /// Builds one ColumnDefinition per property, in property order. Property holds the backing
        /// field's name as a string, which the compiler does not check against the actual field
        /// name.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("emailauditnum", DataType.Integer) 
				{
					// This is the only primary column and the only one with a nonzero MaxNumKey.
					// IsIdentity is false, so the database does not supply the key and
					// SetMaxnumKey has to.
					Property = "_emailauditnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 224
				},
				new ColumnDefinition("emailaction", DataType.Char, 20) 
				{
					Property = "_emailaction",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("eventdate", DataType.DateTime) 
				{
					Property = "_eventdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("eventmessage", DataType.Char, 150) 
				{
					Property = "_eventmessage",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("usernum", DataType.Integer) 
				{
					Property = "_usernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("emailnum", DataType.Integer) 
				{
					Property = "_emailnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("emailarchivenum", DataType.Integer) 
				{
					Property = "_emailarchivenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The array is empty, so this table declares no indexes.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
			};
			// Places the table in DbSpace.dsp_metadata and passes typeof(emailauditlog) so the
			// definition is tied to this class.
			return new TableDefinition("emailauditlog", columns, indexes, DbSpace.dsp_metadata, typeof(emailauditlog), "dranerel");
		}
		#endregion

		#region Constructors
        /// <summary>
        /// Creates a new emailauditlog instance.
        /// </summary>
        public emailauditlog() : base()
        {
        }
        #endregion
    }
}
