/*
 * Maps one row of the hl7v3macro table onto a serializable DataObject: a numeric key, a name of up
 * to 50 characters, a value of up to 255 characters, flags, and the last-modified date and user.
 * The static table definition built by initTableDef is shared by GetTableDefinition, by the
 * Columns objects and, through InitializeColumns, by the field mapper. Column names, data types
 * and the Property strings that name backing fields therefore have to agree across all of them.
 * SetMaxnumKey fills the primary key from the key generator only while it is still zero.
 */
namespace FenteLor {
    using Meldanix.Data;
    
    [System.SerializableAttribute()]
    public sealed class hl7v3macro : DataObject {
        /// <summary>
        /// Primary key field; it starts at 0, which SetMaxnumKey reads as "not yet assigned".
        /// </summary>
        private long _hl7v3macronum;
        
        /// <summary>
        /// String fields start from the shared default constant in FenteLor.Common.Default rather
        /// than null, so a new object carries that value until it is set or mapped.
        /// </summary>
        private string _hl7v3name = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _hl7v3value = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _flags;
        
        /// <summary>
        /// Starts at the shared default date constant instead of the DateTime default.
        /// </summary>
        private System.DateTime _lastmodifieddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        private long _lastmodifieduser;
        
        /// <summary>
        /// Cached result of TableName; it stays null until TableName is first read.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Returns the one static definition built during type initialization, so every instance
        /// hands back the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long hl7v3macronum {
            get {
                return this._hl7v3macronum;
            }
            set {
                // Each setter passes the backing field by reference and its column name to
                // setFieldIfDifferent instead of assigning directly, so every property change goes
                // through the base class.
                this.setFieldIfDifferent(ref this._hl7v3macronum, value, "hl7v3macronum");
            }
        }
        
        public string hl7v3name {
            get {
                return this._hl7v3name;
            }
            set {
                this.setFieldIfDifferent(ref this._hl7v3name, value, "hl7v3name");
            }
        }
        
        public string hl7v3value {
            get {
                return this._hl7v3value;
            }
            set {
                this.setFieldIfDifferent(ref this._hl7v3value, value, "hl7v3value");
            }
        }
        
        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        
        public System.DateTime lastmodifieddate {
            get {
                return this._lastmodifieddate;
            }
            set {
                this.setFieldIfDifferent(ref this._lastmodifieddate, value, "lastmodifieddate");
            }
        }
        
        public long lastmodifieduser {
            get {
                return this._lastmodifieduser;
            }
            set {
                this.setFieldIfDifferent(ref this._lastmodifieduser, value, "lastmodifieduser");
            }
        }
        
        public static string TableName {
            get {
                // Filled lazily from the type name, which gives "hl7v3macro", the same text
                // initTableDef passes to TableDefinition. Renaming the class would change this
                // value but not the definition.
                if ((_tableName == null)) {
                    _tableName = typeof(hl7v3macro).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The map action pairs each backing field, passed by reference, with its Columns
            // entry. The mapper can therefore assign the fields directly without going through the
            // property setters and setFieldIfDifferent.
            builder.SetMapAction((System.Action<IDataObjectMapper>)((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._hl7v3macronum, Columns.HL7V3MACRONUM);
                objectMapper.MapColumn(ref this._hl7v3name, Columns.HL7V3NAME);
                objectMapper.MapColumn(ref this._hl7v3value, Columns.HL7V3VALUE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._lastmodifieddate, Columns.LASTMODIFIEDDATE);
                objectMapper.MapColumn(ref this._lastmodifieduser, Columns.LASTMODIFIEDUSER);
            }));
        }
        
        public override void SetMaxnumKey(string dataSourceName) {
            // Only a zero key is replaced. A new object whose hl7v3macronum is 0 gets a key from
            // GenerateLegacyKey for the given data source and LegacyKeys.HL7v3MacroNum, while an
            // object already holding 42 keeps 42.
            if ((this.hl7v3macronum == 0)) {
                this.hl7v3macronum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3MacroNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef() {
            // Each ColumnDefinition's Property string names the private field it binds to, and
            // only the first column is marked primary. The Char lengths 50 and 255 bound the name
            // and value text.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                        new ColumnDefinition("hl7v3macronum", DataType.Integer) { Property = "_hl7v3macronum", IsPrimary = true, IsIdentity = false, MaxNumKey = 655 },
                        new ColumnDefinition("hl7v3name", DataType.Char, 50) { Property = "_hl7v3name", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("hl7v3value", DataType.Char, 255) { Property = "_hl7v3value", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("lastmodifieddate", DataType.DateTime) { Property = "_lastmodifieddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("lastmodifieduser", DataType.Integer) { Property = "_lastmodifieduser", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
            // The one unique index, hl7v3macro1, covers columns[0], the primary key, so the array
            // order of columns matters here. The table and its index both use DbSpace.AppData.
            return new TableDefinition("hl7v3macro", columns, new IndexDefinition[] {
                        new IndexDefinition("hl7v3macro1", new ColumnDefinition[] {
                                    columns[0]}, DbSpace.AppData) { IsUnique = true }}, DbSpace.AppData, typeof(hl7v3macro), "dranerel");
        }
        
        /// <summary>
        /// Columns reads this field, and touching any Columns member first forces hl7v3macro's
        /// static initialization, so _tableDef is built before any column is created from it.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// A collection of <see cref="DatabaseColumn"/>'s for the table this object represents.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Each column is created by name against _tableDef, so these strings repeat the
            /// ColumnDefinition names. The column classes follow each DataType: Integer to
            /// IntegerColumn, Char to CharColumn and DateTime to DateTimeColumn.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn HL7V3MACRONUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hl7v3macronum", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn HL7V3NAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("hl7v3name", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn HL7V3VALUE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("hl7v3value", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            
            public static readonly Meldanix.Data.DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastmodifieddate", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lastmodifieduser", _tableDef);
            
            /// <summary>
            /// All of the columns of this table concatenated together.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((System.Collections.Generic.IEnumerable<DatabaseColumn>)new DatabaseColumn[] { HL7V3MACRONUM, HL7V3NAME, HL7V3VALUE, FLAGS, LASTMODIFIEDDATE, LASTMODIFIEDUSER });
        }
        
        /// <summary>
        /// A collection of names of the columns for the table this object represents.
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// These constants repeat the column names used in initTableDef and Columns. Being
            /// const, they are copied into calling code at compile time, so a change needs callers
            /// rebuilt.
            /// </summary>
            public const string HL7V3MACRONUM = "hl7v3macronum";
            
            public const string HL7V3NAME = "hl7v3name";
            
            public const string HL7V3VALUE = "hl7v3value";
            
            public const string FLAGS = "flags";
            
            public const string LASTMODIFIEDDATE = "lastmodifieddate";
            
            public const string LASTMODIFIEDUSER = "lastmodifieduser";
        }
    }
}
