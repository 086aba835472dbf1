/*
 * Maps one row of the chtmessage table to an object: fourteen private fields back public
 * properties, and each setter hands its change, with its column name, to setFieldIfDifferent in
 * the DataObject base. initTableDef builds the schema once into the static _tableDef.
 * GetTableDefinition returns that schema to the base, and the nested Columns class creates its
 * typed column objects from it. InitializeColumns then pairs each backing field, by ref, with its
 * Columns entry so the mapper can move values between rows and fields. SetMaxnumKey fills
 * chtmessagenum from the legacy key generator, but only while that key is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{    
    [Serializable]
    public sealed class chtmessage : DataObject
    {
        //Properties        
        private long _chtmessagenum;
        private long _chtnum;
        /// <summary>
        /// The date and the two strings start from the Default constants instead of the CLR
        /// defaults. The long fields start at 0, and a chtmessagenum of 0 is what SetMaxnumKey
        /// reads as "no key yet".
        /// </summary>
        private DateTime _datesent = Default.ONBASE_DEFAULT_DATETIME;
        private long _usernumfrom;
        private long _usernumto;
        /// <summary>
        /// Stored in a Char column of width 250, as set in initTableDef.
        /// </summary>
        private string _chtmessagetext = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _messagestatus;
        private long _itemnum;
        private long _pagenum;
        /// <summary>
        /// Backs a Varchar column sized 64000. Nothing in this class builds, parses or checks the
        /// delimited list; it is stored as given.
        /// </summary>
        private string _chtmessagethread = Default.ONBASE_DEFAULT_STRING;
        private long _codingqueuenum;
        private long _statenum;
        private long _dfcynum;
        /// <summary>
        /// Cache for TableName; it stays null until the first read.
        /// </summary>
        private static string _tableName;

        #region Table Definition
    	
        // static table definition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Hands the base class the single definition built when the type is initialized. Every
        /// instance returns the same object, so it is shared by all chtmessage rows.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        

        #region Field Properties
		/// <summary>
		/// Unique ID for table
		/// </summary>
        public  long chtmessagenum
        {
            get
            {                
				return _chtmessagenum;
            }
            set
            {
                // The field is not assigned here: it goes by ref, together with a name string, to
                // setFieldIfDifferent. That string is the same column name used in initTableDef
                // and ColumnNames, and every setter below follows this pattern.
                setFieldIfDifferent(ref _chtmessagenum, value, "chtmessagenum");
            }
        }
        /// <summary>
		/// ID into Message Board table
		/// </summary>
        public  long chtnum
        {
            get
            {                
				return _chtnum;
            }
            set
            {
                setFieldIfDifferent(ref _chtnum, value, "chtnum");
            }
        }
        /// <summary>
		/// Date message was send use server time
		/// </summary>
        public  System.DateTime datesent
        {
            get
            {                
				return _datesent;
            }
            set
            {
                // A DateTime value is passed through the same setter call as the long fields, so
                // no conversion is done here.
                setFieldIfDifferent(ref _datesent, value, "datesent");
            }
        }
        /// <summary>
		/// ID of User who send message
		/// </summary>
        public  long usernumfrom
        {
            get
            {                
				return _usernumfrom;
            }
            set
            {
                setFieldIfDifferent(ref _usernumfrom, value, "usernumfrom");
            }
        }
        /// <summary>
		/// ID of User message sent to
		/// </summary>
        public  long usernumto
        {
            get
            {                
				return _usernumto;
            }
            set
            {
                setFieldIfDifferent(ref _usernumto, value, "usernumto");
            }
        }
        /// <summary>
		/// Text of message
		/// </summary>
        public  string chtmessagetext
        {
            get
            {                
				return _chtmessagetext;
            }
            set
            {
                // Any string is passed on as given; no length check against the 250-wide column
                // happens in this class.
                setFieldIfDifferent(ref _chtmessagetext, value, "chtmessagetext");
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
		/// Current status of message.
		/// </summary>
        public  long messagestatus
        {
            get
            {                
				return _messagestatus;
            }
            set
            {
                setFieldIfDifferent(ref _messagestatus, value, "messagestatus");
            }
        }
        /// <summary>
		/// ID for document.
		/// </summary>
        public  long itemnum
        {
            get
            {                
				return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }
        public  long pagenum
        {
            get
            {                
				return _pagenum;
            }
            set
            {
                setFieldIfDifferent(ref _pagenum, value, "pagenum");
            }
        }
        /// <summary>
		/// The threaded list of message ID numbers.  Used to display message history for a message.  Contains a delimited list of chtmessagenum numbers.  Delimite with something you can easily parse apart (comma/space works nicely).
		/// </summary>
        public  string chtmessagethread
        {
            get
            {                
				return _chtmessagethread;
            }
            set
            {
                setFieldIfDifferent(ref _chtmessagethread, value, "chtmessagethread");
            }
        }
        public  long codingqueuenum
        {
            get
            {                
				return _codingqueuenum;
            }
            set
            {
                setFieldIfDifferent(ref _codingqueuenum, value, "codingqueuenum");
            }
        }
        public  long statenum
        {
            get
            {                
				return _statenum;
            }
            set
            {
                setFieldIfDifferent(ref _statenum, value, "statenum");
            }
        }
        public  long dfcynum
        {
            get
            {                
				return _dfcynum;
            }
            set
            {
                setFieldIfDifferent(ref _dfcynum, value, "dfcynum");
            }
        }
		/// <summary>
		/// Returns the table name for the data object
		/// </summary>
        public static string TableName
        {
            get
            {
                // On the first read, TableName is computed from the type name, which yields
                // "chtmessage", the same string passed as the table name in initTableDef. Renaming
                // the class would change this value but not the definition's name.
                if (_tableName == null)
                {
                    _tableName = typeof(chtmessage).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region Initialize
    	
		/// <summary>
		/// Registers a callback rather than mapping at once. The lambda captures this instance, so
		/// each MapColumn gets a ref to this object's own field. The fourteen calls follow the
		/// column order of initTableDef. A column added there needs a matching MapColumn here, or
		/// its field is never bound.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref _chtmessagenum, Columns.CHTMESSAGENUM);
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref _datesent, Columns.DATESENT);
				objectMapper.MapColumn(ref _usernumfrom, Columns.USERNUMFROM);
				objectMapper.MapColumn(ref _usernumto, Columns.USERNUMTO);
				objectMapper.MapColumn(ref _chtmessagetext, Columns.CHTMESSAGETEXT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _messagestatus, Columns.MESSAGESTATUS);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
				objectMapper.MapColumn(ref _chtmessagethread, Columns.CHTMESSAGETHREAD);
				objectMapper.MapColumn(ref _codingqueuenum, Columns.CODINGQUEUENUM);
				objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
				objectMapper.MapColumn(ref _dfcynum, Columns.DFCYNUM);
		    });
        }
		#endregion

        #region Methods
		
		/// <summary>
		/// Assigns a key only when chtmessagenum is 0, so a key already set by the caller is kept.
		/// Once a nonzero key is in place, later calls do nothing. Example: a new chtmessage()
		/// starts with chtmessagenum 0. The first call asks KeyGenerator for the ChtMessageNum
		/// legacy key of dataSourceName and stores the result.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
			if(this.chtmessagenum == 0)
			{
#pragma warning disable CS0612 // This method internally uses a LegacyKeys and therefore uses the APIs that are marked as obsolete. This is expected and accounted for.
				long newKey = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtMessageNum);
#pragma warning restore CS0612
				// Goes through the property rather than _chtmessagenum, so the new key passes
				// through setFieldIfDifferent like any other change.
				this.chtmessagenum = newKey;
			}
        }
		
		/// <summary>
		/// Always false for this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration 
		{	
			get { return false; }
		}
        #endregion

        #region Table Definition Builder
        /// <summary>
        /// Runs once, from the static _tableDef initializer. The array size must equal the number
        /// of columns filled in below: one more index would throw IndexOutOfRangeException, and one
        /// fewer would leave a null entry. Each Property string spells the backing field's name
        /// exactly, so renaming a field means changing its string too.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[14];
            columns[0] = new ColumnDefinition("chtmessagenum", DataType.Integer);
            columns[0].Property = "_chtmessagenum";
            // Only this key column is primary and only it has a nonzero MaxNumKey; every other
            // column sets IsPrimary false and MaxNumKey 0.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 212;
            columns[1] = new ColumnDefinition("chtnum", DataType.Integer);
            columns[1].Property = "_chtnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("datesent", DataType.DateTime);
            columns[2].Property = "_datesent";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("usernumfrom", DataType.Integer);
            columns[3].Property = "_usernumfrom";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("usernumto", DataType.Integer);
            columns[4].Property = "_usernumto";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("chtmessagetext", DataType.Char, 250);
            columns[5].Property = "_chtmessagetext";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("flags", DataType.Integer);
            columns[6].Property = "_flags";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("messagestatus", DataType.Integer);
            columns[7].Property = "_messagestatus";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("itemnum", DataType.Integer);
            columns[8].Property = "_itemnum";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("pagenum", DataType.Integer);
            columns[9].Property = "_pagenum";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            // The thread list is the only Varchar column here, sized 64000; the message text above
            // is Char.
            columns[10] = new ColumnDefinition("chtmessagethread", DataType.Varchar, 64000);
            columns[10].Property = "_chtmessagethread";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition("codingqueuenum", DataType.Integer);
            columns[11].Property = "_codingqueuenum";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition("statenum", DataType.Integer);
            columns[12].Property = "_statenum";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition("dfcynum", DataType.Integer);
            columns[13].Property = "_dfcynum";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;

            // No indexes are declared and the table is placed in DbSpace.Config. The Type argument
            // ties the definition back to this class.
            TableDefinition chtmessage = new TableDefinition("chtmessage", columns, new IndexDefinition[] { }, DbSpace.Config, typeof(chtmessage), "dranerel");

            return chtmessage;
        }
        #endregion


        #region Columns
        /// <summary>
        /// Each typed column is created from _tableDef by the same name used in initTableDef. The
        /// first use of Columns reads _tableDef, which runs chtmessage's static initializer first,
        /// so the definition already exists. All lists the fourteen columns in initTableDef order.
        /// </summary>
        public static class Columns 
        {
                       
            public static readonly IntegerColumn CHTMESSAGENUM = DatabaseColumn.Create<IntegerColumn>("chtmessagenum", _tableDef);
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
            public static readonly DateTimeColumn DATESENT = DatabaseColumn.Create<DateTimeColumn>("datesent", _tableDef);
            public static readonly IntegerColumn USERNUMFROM = DatabaseColumn.Create<IntegerColumn>("usernumfrom", _tableDef);
            public static readonly IntegerColumn USERNUMTO = DatabaseColumn.Create<IntegerColumn>("usernumto", _tableDef);
            public static readonly CharColumn CHTMESSAGETEXT = DatabaseColumn.Create<CharColumn>("chtmessagetext", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn MESSAGESTATUS = DatabaseColumn.Create<IntegerColumn>("messagestatus", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
            public static readonly VarcharColumn CHTMESSAGETHREAD = DatabaseColumn.Create<VarcharColumn>("chtmessagethread", _tableDef);
            public static readonly IntegerColumn CODINGQUEUENUM = DatabaseColumn.Create<IntegerColumn>("codingqueuenum", _tableDef);
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
            public static readonly IntegerColumn DFCYNUM = DatabaseColumn.Create<IntegerColumn>("dfcynum", _tableDef);
        	public static readonly AllColumns All = DatabaseColumn.Create(CHTMESSAGENUM, CHTNUM, DATESENT, USERNUMFROM, USERNUMTO, CHTMESSAGETEXT, FLAGS, MESSAGESTATUS, ITEMNUM, PAGENUM, CHTMESSAGETHREAD, CODINGQUEUENUM, STATENUM, DFCYNUM);
        }

        /// <summary>
        /// Constants holding the same strings, for places that need a compile-time value. They are
        /// not linked to the definitions, so a renamed column must be changed in both places.
        /// </summary>
        public static class ColumnNames
        {
            
            public const string CHTMESSAGENUM = "chtmessagenum";
            public const string CHTNUM = "chtnum";
            public const string DATESENT = "datesent";
            public const string USERNUMFROM = "usernumfrom";
            public const string USERNUMTO = "usernumto";
            public const string CHTMESSAGETEXT = "chtmessagetext";
            public const string FLAGS = "flags";
            public const string MESSAGESTATUS = "messagestatus";
            public const string ITEMNUM = "itemnum";
            public const string PAGENUM = "pagenum";
            public const string CHTMESSAGETHREAD = "chtmessagethread";
            public const string CODINGQUEUENUM = "codingqueuenum";
            public const string STATENUM = "statenum";
            public const string DFCYNUM = "dfcynum";
        }
        #endregion

        /// <summary>
        /// Leaves every field at its initializer, so chtmessagenum stays 0 until the caller or
        /// SetMaxnumKey sets it.
        /// </summary>
        public chtmessage() { }
    }
}
