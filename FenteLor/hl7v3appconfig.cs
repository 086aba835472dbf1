/*
 * Maps one row of hl7v3appconfig, an application-level name and value pair with flags, an app type
 * and a config type, onto a serializable DataObject. Unlike the two action processor tables, it
 * has no last-modified columns and no hl7v3actionpronum column. initTableDef builds the schema
 * once, during static initialization; Columns and InitializeColumns bind each private field to a
 * column from it. SetMaxnumKey fills in hl7v3appconfignum from the key generator only while it is
 * zero.
 */
using Meldanix.Data;
using Meldanix.ADCU;
using System;

namespace FenteLor {
/// <summary>
/// Maintains HL7 V3 Application level Configuration details
/// </summary>
    [Serializable]
    public sealed class hl7v3appconfig : DataObject {
        /// <summary>
        /// Maintains the HL7 V3 app configuration key
        /// </summary>
        private Int64 _hl7v3appconfignum;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3appconfignum - maintains the HL7 V3 app configuration key
        /// </summary>
        public Int64 hl7v3appconfignum {
            get {
                 return this._hl7v3appconfignum;
            }
            set {
                // The base class gets the field by reference and the column name, which must equal
                // the ColumnDefinition name. SetMaxnumKey writes the key through here too.
                base.setFieldIfDifferent<Int64>(ref _hl7v3appconfignum, value, "hl7v3appconfignum");
            }
        }

        /// <summary>
        /// Maintains the HL7 V3 App config Name
        /// </summary>
        private string _hl7v3name = Common.Default.ONBASE_DEFAULT_STRING;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3name - maintains the HL7 V3 App config Name
        /// </summary>
        public string hl7v3name {
            get {
                 return this._hl7v3name;
            }
            set {
                // Declared as CHAR 50; the length is not checked here.
                base.setFieldIfDifferent<string>(ref _hl7v3name, value, "hl7v3name");
            }
        }

        /// <summary>
        /// Maintains the HL7 V3 app Config Value
        /// </summary>
        private string _hl7v3value = Common.Default.ONBASE_DEFAULT_STRING;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3value - maintains the HL7 V3 app Config Value
        /// </summary>
        public string hl7v3value {
            get {
                 return this._hl7v3value;
            }
            set {
                // Declared as CHAR 255 and stored as given.
                base.setFieldIfDifferent<string>(ref _hl7v3value, value, "hl7v3value");
            }
        }

        /// <summary>
        /// Maintains Flag for HL7 V3 app config value
        /// </summary>
        private Int64 _flags;
       
        /// <summary>
        /// (getter/setter) Column mapped to flags - maintains Flag for HL7 V3 app config value
        /// </summary>
        public Int64 flags {
            get {
                 return this._flags;
            }
            set {
                // A plain Int64; this class defines no bit values.
                base.setFieldIfDifferent<Int64>(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Maintains HL7 V3 app configuration type
        /// </summary>
        private string _hl7v3apptype = Common.Default.ONBASE_DEFAULT_STRING;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3apptype - maintains HL7 V3 app configuration type
        /// </summary>
        public string hl7v3apptype {
            get {
                 return this._hl7v3apptype;
            }
            set {
                // Declared as CHAR 50 and stored as given; no particular values are checked here.
                base.setFieldIfDifferent<string>(ref _hl7v3apptype, value, "hl7v3apptype");
            }
        }

        /// <summary>
        /// Maintains HL7 V3 app configuration mode
        /// </summary>
        private string _hl7v3configtype = Common.Default.ONBASE_DEFAULT_STRING;
       
        /// <summary>
        /// (getter/setter) Column mapped to hl7v3configtype - maintains HL7 V3 app configuration mode
        /// </summary>
        public string hl7v3configtype {
            get {
                 return this._hl7v3configtype;
            }
            set {
                // Declared as CHAR 50 like hl7v3apptype; the two are separate columns, and neither
                // setter checks the other.
                base.setFieldIfDifferent<string>(ref _hl7v3configtype, value, "hl7v3configtype");
            }
        }        
        
        /// <summary>
        /// Built once, during type initialization, and shared by GetTableDefinition and Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private  static string _tableName;

        /// <summary>
        /// Method to Initialize Table Schema for hl7v3appconfig
        /// </summary>
        internal static TableDefinition initTableDef() {
            // Only the key column is primary and carries a nonzero MaxNumKey. Each Property string
            // must match its backing field's name.
            ColumnDefinition[] columns = new ColumnDefinition[] {
               new ColumnDefinition("hl7v3appconfignum", Meldanix.Data.DataType.INTEGER)
                {Property = "_hl7v3appconfignum" , IsPrimary = true, IsIdentity = false, MaxNumKey = 621 }, 
               new ColumnDefinition("hl7v3name", Meldanix.Data.DataType.CHAR, 50)
                {Property = "_hl7v3name" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("hl7v3value", Meldanix.Data.DataType.CHAR, 255)
                {Property = "_hl7v3value" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER)
                {Property = "_flags" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("hl7v3apptype", Meldanix.Data.DataType.CHAR, 50)
                {Property = "_hl7v3apptype" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
               new ColumnDefinition("hl7v3configtype", Meldanix.Data.DataType.CHAR, 50)
                {Property = "_hl7v3configtype" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
            };

            // The unique index takes columns[0] by position, so the key column must stay first.
            IndexDefinition[] indices = new IndexDefinition[] {
                new IndexDefinition("hl7v3appconfig1", new ColumnDefinition[] { columns[0] }, DbSpace.DATA) {IsUnique = true} 
            };

            return new TableDefinition("hl7v3appconfig", columns, indices, DbSpace.DATA, typeof( hl7v3appconfig), "dranerel");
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
		            // Returns the class name, which matches the table name given in initTableDef
		            // only while both are spelled alike.
		            _tableName = typeof(hl7v3appconfig).Name;
		        }
		        return _tableName;
		    }
		}
		
        public static class Columns
        {
            /// <summary>
            /// Reading these objects runs the outer type's static initialization first, so
            /// _tableDef is ready; each name must match a ColumnDefinition.
            /// </summary>
            public static readonly IntegerColumn HL7V3APPCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3appconfignum", hl7v3appconfig._tableDef);
            public static readonly CharColumn HL7V3NAME = DatabaseColumn.Create<CharColumn>("hl7v3name", hl7v3appconfig._tableDef);
            public static readonly CharColumn HL7V3VALUE = DatabaseColumn.Create<CharColumn>("hl7v3value", hl7v3appconfig._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", hl7v3appconfig._tableDef);
            public static readonly CharColumn HL7V3APPTYPE = DatabaseColumn.Create<CharColumn>("hl7v3apptype", hl7v3appconfig._tableDef);
            public static readonly CharColumn HL7V3CONFIGTYPE = DatabaseColumn.Create<CharColumn>("hl7v3configtype", hl7v3appconfig._tableDef);
			/// <summary>
			/// Lists all six column objects in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                HL7V3APPCONFIGNUM,
                HL7V3NAME,
                HL7V3VALUE,
                FLAGS,
                HL7V3APPTYPE,
                HL7V3CONFIGTYPE,
            });
        }

        public static class ColumnNames
        {
             /// <summary>
             /// Constant copies of the column names; they do not follow changes to _tableDef.
             /// </summary>
             public const string HL7V3APPCONFIGNUM = "hl7v3appconfignum";
             public const string HL7V3NAME = "hl7v3name";
             public const string HL7V3VALUE = "hl7v3value";
             public const string FLAGS = "flags";
             public const string HL7V3APPTYPE = "hl7v3apptype";
             public const string HL7V3CONFIGTYPE = "hl7v3configtype";
        }


        /// <summary>
        /// The key and flags start at 0; the four strings start at the shared default string.
        /// </summary>
        public 

		hl7v3appconfig()

		{
				
        }
		
	    protected override void InitializeColumns(DatabaseColumnBuilder builder)
	    {
	        // Binds each private field by reference, in definition order; a new column needs an
	        // entry here.
	        builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._hl7v3appconfignum, Columns.HL7V3APPCONFIGNUM);
                objectMapper.MapColumn(ref this._hl7v3name, Columns.HL7V3NAME);
                objectMapper.MapColumn(ref this._hl7v3value, Columns.HL7V3VALUE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._hl7v3apptype, Columns.HL7V3APPTYPE);
                objectMapper.MapColumn(ref this._hl7v3configtype, Columns.HL7V3CONFIGTYPE);
            });
	    }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Generates a key only while it is 0. A fresh object gets the next HL7v3AppConfigNum
            // legacy key, while a key that has already been set is kept.
            if (hl7v3appconfignum == default(Int64))
            {
                this.hl7v3appconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3AppConfigNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            // Constant false for every instance.
            get { return false; }
        }
    }
}
