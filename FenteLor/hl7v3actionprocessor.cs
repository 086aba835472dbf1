/*
 * Maps one row of the hl7v3actionprocessor table onto a serializable DataObject that holds a key,
 * a name, a class name, an active flag, flags, a type string, and the last-modified date and user.
 * initTableDef builds the schema once, during static initialization, and GetTableDefinition
 * returns it. The nested Columns class builds its column objects from that same schema, and
 * InitializeColumns binds each private field to one of them. Adding a column means changing the
 * field, the property, the ColumnDefinition, Columns, All, ColumnNames and the map action
 * together.
 */
using Meldanix.Data;
using Meldanix.ADCU;
using System;

namespace FenteLor {
/// <summary>
/// Maintains HL7 V3 Action processor details
/// </summary>
    [Serializable]
    public sealed class hl7v3actionprocessor : DataObject {
        /// <summary>
        /// Maintains HL7 V3  Action Processor key
        /// </summary>
        private Int64 _hl7v3actionpronum;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3actionpronum - maintains HL7 V3  Action Processor key
        /// </summary>
        public Int64 hl7v3actionpronum {
            get {
                 return this._hl7v3actionpronum;
            }
            set {
                // Writes go through the base class, which gets the field by reference and the
                // column name as a string, instead of assigning _hl7v3actionpronum directly. That
                // string must stay equal to the ColumnDefinition name in initTableDef.
                // SetMaxnumKey also assigns the key through this setter.
                base.setFieldIfDifferent<Int64>(ref _hl7v3actionpronum, value, "hl7v3actionpronum");
            }
        }

        /// <summary>
        /// Maintains HL7 V3  Action Processor Name
        /// </summary>
        private string _hl7v3actionname = Common.Default.ONBASE_DEFAULT_STRING;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3actionname - maintains HL7 V3  Action Processor Name
        /// </summary>
        public string hl7v3actionname {
            get {
                 return this._hl7v3actionname;
            }
            set {
                // Declared as CHAR 50 in initTableDef; this setter does not check the length of
                // the string.
                base.setFieldIfDifferent<string>(ref _hl7v3actionname, value, "hl7v3actionname");
            }
        }

        /// <summary>
        /// Maintains Class name for Action Processor
        /// </summary>
        private string _hl7v3classname = Common.Default.ONBASE_DEFAULT_STRING;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3classname - maintains Class name for Action Processor
        /// </summary>
        public string hl7v3classname {
            get {
                 return this._hl7v3classname;
            }
            set {
                // Declared as CHAR 255; the value is stored as given, with no trimming or length
                // check here.
                base.setFieldIfDifferent<string>(ref _hl7v3classname, value, "hl7v3classname");
            }
        }

        /// <summary>
        /// Maintains Active flag for HL7v3 Action Processor
        /// </summary>
        private Int64 _isactive;
       
        /// <summary>
        /// (getter/setter) Column mapped to isactive - maintains Active flag for HL7v3 Action Processor
        /// </summary>
        public Int64 isactive {
            get {
                 return this._isactive;
            }
            set {
                // Declared as an INTEGER column, so the active flag is a number rather than a
                // bool; this class tests no particular value.
                base.setFieldIfDifferent<Int64>(ref _isactive, value, "isactive");
            }
        }

        /// <summary>
        /// Maintains the Flags for Action Processors
        /// </summary>
        private Int64 _flags;
       
        /// <summary>
        /// (getter/setter) Column mapped to flags - maintains the Flags for Action Processors
        /// </summary>
        public Int64 flags {
            get {
                 return this._flags;
            }
            set {
                base.setFieldIfDifferent<Int64>(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Maintains the Activity Type for Action Processors
        /// </summary>
        private string _hl7v3actiontype = Common.Default.ONBASE_DEFAULT_STRING;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3actiontype - maintains the Activity Type for Action Processors
        /// </summary>
        public string hl7v3actiontype {
            get {
                 return this._hl7v3actiontype;
            }
            set {
                // Declared as CHAR 10, the narrowest string column in this table.
                base.setFieldIfDifferent<string>(ref _hl7v3actiontype, value, "hl7v3actiontype");
            }
        }

        /// <summary>
        /// Maintains the last modified date
        /// </summary>
        private DateTime _lastmodifieddate = Common.Default.ONBASE_DEFAULT_DATETIME;
       
        /// <summary>
        /// (getter/setter) Column mapped to lastmodifieddate - maintains the last modified date
        /// </summary>
        public DateTime lastmodifieddate {
            get {
                 return this._lastmodifieddate;
            }
            set {
                // Starts at the shared default date rather than at DateTime's default; nothing in
                // this class stamps it, so it changes only when a caller assigns it.
                base.setFieldIfDifferent<DateTime>(ref _lastmodifieddate, value, "lastmodifieddate");
            }
        }

        /// <summary>
        /// Maintains the last modified user
        /// </summary>
        private Int64 _lastmodifieduser;
       
        /// <summary>
        /// (getter/setter) Column mapped to lastmodifieduser - maintains the last modified user
        /// </summary>
        public Int64 lastmodifieduser {
            get {
                 return this._lastmodifieduser;
            }
            set {
                // Like lastmodifieddate, this changes only when a caller assigns it.
                base.setFieldIfDifferent<Int64>(ref _lastmodifieduser, value, "lastmodifieduser");
            }
        }        
        
        /// <summary>
        /// Built once, during type initialization, by running initTableDef. GetTableDefinition and
        /// every member of Columns read this single instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Cache for TableName; it stays null until the getter first runs.
        /// </summary>
        private  static string _tableName;

        /// <summary>
        /// Method to Initialize Table Schema for hl7v3actionprocessor
        /// </summary>
        internal static TableDefinition initTableDef() {
            // Each Property string names the private backing field, so renaming a field means
            // updating its string here. Only the key column is primary and carries a nonzero
            // MaxNumKey. No column is marked identity; SetMaxnumKey fills in the key instead.
            ColumnDefinition[] columns = new ColumnDefinition[] {
               new ColumnDefinition("hl7v3actionpronum", Meldanix.Data.DataType.INTEGER)
                {Property = "_hl7v3actionpronum" , IsPrimary = true, IsIdentity = false, MaxNumKey = 619 }, 
               new ColumnDefinition("hl7v3actionname", Meldanix.Data.DataType.CHAR, 50)
                {Property = "_hl7v3actionname" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("hl7v3classname", Meldanix.Data.DataType.CHAR, 255)
                {Property = "_hl7v3classname" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("isactive", Meldanix.Data.DataType.INTEGER)
                {Property = "_isactive" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER)
                {Property = "_flags" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("hl7v3actiontype", Meldanix.Data.DataType.CHAR, 10)
                {Property = "_hl7v3actiontype" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("lastmodifieddate", Meldanix.Data.DataType.DATETIME)
                {Property = "_lastmodifieddate" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("lastmodifieduser", Meldanix.Data.DataType.INTEGER)
                {Property = "_lastmodifieduser" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
            };

            // The unique index takes columns[0] by position, so it depends on the key column
            // staying first in the array above.
            IndexDefinition[] indices = new IndexDefinition[] {
                new IndexDefinition("hl7v3actionprocessor1", new ColumnDefinition[] { columns[0] }, DbSpace.DATA) {IsUnique = true} 
            };

            // This table name is spelled the same as the class name, which is what TableName
            // returns.
            return new TableDefinition("hl7v3actionprocessor", columns, indices, DbSpace.DATA, typeof( hl7v3actionprocessor), "dranerel");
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
		            // Reads the class name through reflection, not the string given in
		            // initTableDef. The two agree only while the class keeps the table's spelling.
		            _tableName = typeof(hl7v3actionprocessor).Name;
		        }
		        return _tableName;
		    }
		}
		
        public static class Columns
        {
            /// <summary>
            /// Each column object is looked up by name in _tableDef. Reading any of them first runs
            /// the outer type's static initialization, so _tableDef is already built.
            /// </summary>
            public static readonly IntegerColumn HL7V3ACTIONPRONUM = DatabaseColumn.Create<IntegerColumn>("hl7v3actionpronum", hl7v3actionprocessor._tableDef);
            public static readonly CharColumn HL7V3ACTIONNAME = DatabaseColumn.Create<CharColumn>("hl7v3actionname", hl7v3actionprocessor._tableDef);
            public static readonly CharColumn HL7V3CLASSNAME = DatabaseColumn.Create<CharColumn>("hl7v3classname", hl7v3actionprocessor._tableDef);
            public static readonly IntegerColumn ISACTIVE = DatabaseColumn.Create<IntegerColumn>("isactive", hl7v3actionprocessor._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", hl7v3actionprocessor._tableDef);
            public static readonly CharColumn HL7V3ACTIONTYPE = DatabaseColumn.Create<CharColumn>("hl7v3actiontype", hl7v3actionprocessor._tableDef);
            public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", hl7v3actionprocessor._tableDef);
            public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", hl7v3actionprocessor._tableDef);
			/// <summary>
			/// Lists all eight column objects in the same order as the ColumnDefinition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                HL7V3ACTIONPRONUM,
                HL7V3ACTIONNAME,
                HL7V3CLASSNAME,
                ISACTIVE,
                FLAGS,
                HL7V3ACTIONTYPE,
                LASTMODIFIEDDATE,
                LASTMODIFIEDUSER,
            });
        }

        public static class ColumnNames
        {
             /// <summary>
             /// Compile-time constants with the same strings as the column definitions, usable in
             /// attribute arguments or switch labels. They are not tied to _tableDef, so a renamed
             /// column must also be renamed here by hand.
             /// </summary>
             public const string HL7V3ACTIONPRONUM = "hl7v3actionpronum";
             public const string HL7V3ACTIONNAME = "hl7v3actionname";
             public const string HL7V3CLASSNAME = "hl7v3classname";
             public const string ISACTIVE = "isactive";
             public const string FLAGS = "flags";
             public const string HL7V3ACTIONTYPE = "hl7v3actiontype";
             public const string LASTMODIFIEDDATE = "lastmodifieddate";
             public const string LASTMODIFIEDUSER = "lastmodifieduser";
        }


        /// <summary>
        /// Fields keep their declared initial values: numbers, including the key, start at 0, and
        /// the strings and the date start at the shared defaults.
        /// </summary>
        public 

		hl7v3actionprocessor()

		{
				
        }
		
	    protected override void InitializeColumns(DatabaseColumnBuilder builder)
	    {
	        // The lambda captures this instance and passes each private field by reference. The
	        // mapper can therefore reach the fields without going through the property setters.
	        builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._hl7v3actionpronum, Columns.HL7V3ACTIONPRONUM);
                objectMapper.MapColumn(ref this._hl7v3actionname, Columns.HL7V3ACTIONNAME);
                objectMapper.MapColumn(ref this._hl7v3classname, Columns.HL7V3CLASSNAME);
                objectMapper.MapColumn(ref this._isactive, Columns.ISACTIVE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._hl7v3actiontype, Columns.HL7V3ACTIONTYPE);
                objectMapper.MapColumn(ref this._lastmodifieddate, Columns.LASTMODIFIEDDATE);
                objectMapper.MapColumn(ref this._lastmodifieduser, Columns.LASTMODIFIEDUSER);
            });
	    }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is generated only while it is still 0. For example, a fresh object gets the
            // next HL7v3ActionProNum legacy key from the named data source, while an object
            // already holding 42 keeps 42.
            if (hl7v3actionpronum == default(Int64))
            {
                this.hl7v3actionpronum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3ActionProNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            // Constant false, whatever the state of the instance.
            get { return false; }
        }
    }
}
