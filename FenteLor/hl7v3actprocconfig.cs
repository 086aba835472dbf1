/*
 * Maps one row of hl7v3actprocconfig, a name and value pair with flags and the last-modified date
 * and user, onto a serializable DataObject. Each row carries hl7v3actionpronum, which has the same
 * column name as hl7v3actionprocessor's key; here it is a plain integer with no index declared on
 * it. initTableDef builds the schema once; the nested Columns class and InitializeColumns use that
 * schema to bind the private fields. SetMaxnumKey fills in hl7v3actconfignum from the key
 * generator while it is still zero.
 */
using Meldanix.Data;
using Meldanix.ADCU;
using System;

namespace FenteLor {
/// <summary>
/// Maintains HL7 V3 Action processor configuration details
/// </summary>
    [Serializable]
    public sealed class hl7v3actprocconfig : DataObject {
        /// <summary>
        /// Maintains the HL7 V3 Action Processeor configuration key
        /// </summary>
        private Int64 _hl7v3actconfignum;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3actconfignum - maintains the HL7 V3 Action Processeor configuration key
        /// </summary>
        public Int64 hl7v3actconfignum {
            get {
                 return this._hl7v3actconfignum;
            }
            set {
                // Same setter pattern as the other properties: the field goes by reference and the
                // column name as a string to the base class. That string must match the
                // ColumnDefinition name.
                base.setFieldIfDifferent<Int64>(ref _hl7v3actconfignum, value, "hl7v3actconfignum");
            }
        }

        /// <summary>
        /// Maintains the HL7 V3 Action Processeor key
        /// </summary>
        private Int64 _hl7v3actionpronum;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3actionpronum - maintains the HL7 V3 Action Processeor key
        /// </summary>
        public Int64 hl7v3actionpronum {
            get {
                 return this._hl7v3actionpronum;
            }
            set {
                // This is not this table's key, and SetMaxnumKey never fills it, so it stays 0
                // until a caller assigns it.
                base.setFieldIfDifferent<Int64>(ref _hl7v3actionpronum, value, "hl7v3actionpronum");
            }
        }

        /// <summary>
        /// Maintains HL7 V3 act processor configuration name
        /// </summary>
        private string _hl7v3name = Common.Default.ONBASE_DEFAULT_STRING;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3name - maintains HL7 V3 act processor configuration name
        /// </summary>
        public string hl7v3name {
            get {
                 return this._hl7v3name;
            }
            set {
                // Declared as CHAR 50. The only index covers the key, so this table definition
                // does not stop two rows from having the same name.
                base.setFieldIfDifferent<string>(ref _hl7v3name, value, "hl7v3name");
            }
        }

        /// <summary>
        /// Maintains HL7 V3 act processor configuration value
        /// </summary>
        private string _hl7v3value = Common.Default.ONBASE_DEFAULT_STRING;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3value - maintains HL7 V3 act processor configuration value
        /// </summary>
        public string hl7v3value {
            get {
                 return this._hl7v3value;
            }
            set {
                // Declared as CHAR 255; whatever the setting represents, it is held as a string.
                base.setFieldIfDifferent<string>(ref _hl7v3value, value, "hl7v3value");
            }
        }

        /// <summary>
        /// Maintains Flags for HL7 V3 Action Processeor configuration
        /// </summary>
        private Int64 _flags;
       
        /// <summary>
        /// (getter/setter) Column mapped to flags - maintains Flags for HL7 V3 Action Processeor configuration
        /// </summary>
        public Int64 flags {
            get {
                 return this._flags;
            }
            set {
                // Held as a plain Int64; this class defines and tests no bit values.
                base.setFieldIfDifferent<Int64>(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Maintains last modified date
        /// </summary>
        private DateTime _lastmodifieddate = Common.Default.ONBASE_DEFAULT_DATETIME;
       
        /// <summary>
        /// (getter/setter) Column mapped to lastmodifieddate - maintains last modified date
        /// </summary>
        public DateTime lastmodifieddate {
            get {
                 return this._lastmodifieddate;
            }
            set {
                // Starts at the shared default date; nothing in this class stamps it.
                base.setFieldIfDifferent<DateTime>(ref _lastmodifieddate, value, "lastmodifieddate");
            }
        }

        /// <summary>
        /// Maintains last modified user
        /// </summary>
        private Int64 _lastmodifieduser;
       
        /// <summary>
        /// (getter/setter) Column mapped to lastmodifieduser - maintains last modified user
        /// </summary>
        public Int64 lastmodifieduser {
            get {
                 return this._lastmodifieduser;
            }
            set {
                // Changes only when a caller assigns it, like lastmodifieddate.
                base.setFieldIfDifferent<Int64>(ref _lastmodifieduser, value, "lastmodifieduser");
            }
        }        
        
        /// <summary>
        /// Built once, during type initialization, by initTableDef; GetTableDefinition and Columns
        /// share this instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private  static string _tableName;

        /// <summary>
        /// Method to Initialize Table Schema for hl7v3actprocconfig
        /// </summary>
        internal static TableDefinition initTableDef() {
            // Each Property string must match its backing field's name. Only hl7v3actconfignum is
            // primary and has a nonzero MaxNumKey; hl7v3actionpronum, second in the array, is an
            // ordinary INTEGER column.
            ColumnDefinition[] columns = new ColumnDefinition[] {
               new ColumnDefinition("hl7v3actconfignum", Meldanix.Data.DataType.INTEGER)
                {Property = "_hl7v3actconfignum" , IsPrimary = true, IsIdentity = false, MaxNumKey = 620 }, 
               new ColumnDefinition("hl7v3actionpronum", Meldanix.Data.DataType.INTEGER)
                {Property = "_hl7v3actionpronum" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("hl7v3name", Meldanix.Data.DataType.CHAR, 50)
                {Property = "_hl7v3name" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("hl7v3value", Meldanix.Data.DataType.CHAR, 255)
                {Property = "_hl7v3value" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER)
                {Property = "_flags" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("lastmodifieddate", Meldanix.Data.DataType.DATETIME)
                {Property = "_lastmodifieddate" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("lastmodifieduser", Meldanix.Data.DataType.INTEGER)
                {Property = "_lastmodifieduser" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
            };

            // The unique index takes columns[0] by position, so the key column must stay first.
            IndexDefinition[] indices = new IndexDefinition[] {
                new IndexDefinition("hl7v3actprocconfig1", new ColumnDefinition[] { columns[0] }, DbSpace.DATA) {IsUnique = true} 
            };

            return new TableDefinition("hl7v3actprocconfig", columns, indices, DbSpace.DATA, typeof( hl7v3actprocconfig), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition()
        {
        	return _tableDef;
        }
        
		
		public static string TableName
		{
		    get
		    {
		        if (_tableName == null)
		        {
		            // Returns the class name, which matches the table name passed to
		            // TableDefinition only because the two are spelled alike.
		            _tableName = typeof(hl7v3actprocconfig).Name;
		        }
		        return _tableName;
		    }
		}
		
        public static class Columns
        {
            /// <summary>
            /// Looking up these objects by name runs the outer type's static initialization first,
            /// so _tableDef exists. Each name must match a ColumnDefinition.
            /// </summary>
            public static readonly IntegerColumn HL7V3ACTCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3actconfignum", hl7v3actprocconfig._tableDef);
            public static readonly IntegerColumn HL7V3ACTIONPRONUM = DatabaseColumn.Create<IntegerColumn>("hl7v3actionpronum", hl7v3actprocconfig._tableDef);
            public static readonly CharColumn HL7V3NAME = DatabaseColumn.Create<CharColumn>("hl7v3name", hl7v3actprocconfig._tableDef);
            public static readonly CharColumn HL7V3VALUE = DatabaseColumn.Create<CharColumn>("hl7v3value", hl7v3actprocconfig._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", hl7v3actprocconfig._tableDef);
            public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", hl7v3actprocconfig._tableDef);
            public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", hl7v3actprocconfig._tableDef);
			/// <summary>
			/// Lists all seven column objects in definition order; add new columns here too.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                HL7V3ACTCONFIGNUM,
                HL7V3ACTIONPRONUM,
                HL7V3NAME,
                HL7V3VALUE,
                FLAGS,
                LASTMODIFIEDDATE,
                LASTMODIFIEDUSER,
            });
        }

        public static class ColumnNames
        {
             /// <summary>
             /// Constant copies of the column names, not linked to _tableDef; keep them in step by
             /// hand.
             /// </summary>
             public const string HL7V3ACTCONFIGNUM = "hl7v3actconfignum";
             public const string HL7V3ACTIONPRONUM = "hl7v3actionpronum";
             public const string HL7V3NAME = "hl7v3name";
             public const string HL7V3VALUE = "hl7v3value";
             public const string FLAGS = "flags";
             public const string LASTMODIFIEDDATE = "lastmodifieddate";
             public const string LASTMODIFIEDUSER = "lastmodifieduser";
        }


        /// <summary>
        /// Numbers, including both keys, start at 0; the strings and the date start at the shared
        /// defaults.
        /// </summary>
        public 

		hl7v3actprocconfig()

		{
				
        }
		
	    protected override void InitializeColumns(DatabaseColumnBuilder builder)
	    {
	        // Binds the private fields by reference, in definition order, so the mapper does not
	        // go through the setters.
	        builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._hl7v3actconfignum, Columns.HL7V3ACTCONFIGNUM);
                objectMapper.MapColumn(ref this._hl7v3actionpronum, Columns.HL7V3ACTIONPRONUM);
                objectMapper.MapColumn(ref this._hl7v3name, Columns.HL7V3NAME);
                objectMapper.MapColumn(ref this._hl7v3value, Columns.HL7V3VALUE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._lastmodifieddate, Columns.LASTMODIFIEDDATE);
                objectMapper.MapColumn(ref this._lastmodifieduser, Columns.LASTMODIFIEDUSER);
            });
	    }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only the row key is generated, and only while it is 0. A new entry gets the next
            // HL7v3ActConfigNum legacy key, and its hl7v3actionpronum is left as it is.
            if (hl7v3actconfignum == default(Int64))
            {
                this.hl7v3actconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3ActConfigNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            // Constant false for every instance.
            get { return false; }
        }
    }
}
