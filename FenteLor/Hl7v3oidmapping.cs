using System;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor {

    /// <summary>
    /// Helper class for table 'hl7v3oidmapping' - Created for OnBase 23.1
    /// </summary>
    [System.Serializable]
    public sealed class hl7v3oidmapping : Meldanix.Data.DataObject {

        /// <summary>
        /// The definition is built once per type when the class is first used; the Columns class
        /// below reads it, so it must be set before any column object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Zero marks a row that has no key yet, and the key method checks for exactly that value.
        /// </summary>
        private long _hl7v3oidmapnum = 0;
        /// <summary>
        /// The text fields start at the shared default string and not at null, so an unset field is
        /// still written to its column.
        /// </summary>
        private string _hl7v3name = Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3oidvalue = Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3interactionid = Default.ONBASE_DEFAULT_STRING;
        private string _xpath = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The flag bits are kept in one integer column; no bit is defined in this class.
        /// </summary>
        private long _flags = 0;
        private long _isincremental = 0;
        /// <summary>
        /// The date starts at the shared default date and not at DateTime.MinValue, so an unset
        /// date still maps to a value the database can hold.
        /// </summary>
        private System.DateTime _lastmodifieddate = Default.ONBASE_DEFAULT_DATETIME;
        private long _lastmodifieduser = 0;
        private static string _tableName = null;

        /// <summary>
        /// Every instance returns the same shared definition, so changing it at run time affects
        /// every row of this type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        #region Properties

        /// <summary>
        /// Contains the hl7v3oidmapping_hl7v3oidmapnum value
        /// </summary>
        public long hl7v3oidmapnum {
            get {
                return _hl7v3oidmapnum;
            }
            set {
                // The call takes the column name, so a renamed property still has to pass the old
                // column name here.
                setFieldIfDifferent(ref _hl7v3oidmapnum, value, "hl7v3oidmapnum");
            }
        }

        /// <summary>
        /// Contains the hl7v3oidmapping_hl7v3name value
        /// </summary>
        public string hl7v3name {
            get {
                return _hl7v3name;
            }
            set {
                // The column is 50 characters wide, and this setter does not check the length of
                // the value.
                setFieldIfDifferent(ref _hl7v3name, value, "hl7v3name");
            }
        }

        /// <summary>
        /// Contains the hl7v3oidmapping_hl7v3oidvalue value
        /// </summary>
        public string hl7v3oidvalue {
            get {
                return _hl7v3oidvalue;
            }
            set {
                // The column is 255 characters wide, and this setter does not check the length.
                setFieldIfDifferent(ref _hl7v3oidvalue, value, "hl7v3oidvalue");
            }
        }

        /// <summary>
        /// Contains the hl7v3oidmapping_hl7v3interactionid value
        /// </summary>
        public string hl7v3interactionid {
            get {
                return _hl7v3interactionid;
            }
            set {
                setFieldIfDifferent(ref _hl7v3interactionid, value, "hl7v3interactionid");
            }
        }

        /// <summary>
        /// Contains the hl7v3oidmapping_xpath value
        /// </summary>
        public string xpath {
            get {
                return _xpath;
            }
            set {
                // The XPath text shares the 255 character limit of the other long text columns.
                setFieldIfDifferent(ref _xpath, value, "xpath");
            }
        }

        /// <summary>
        /// Contains the hl7v3oidmapping_flags value
        /// </summary>
        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Contains the hl7v3oidmapping_isincremental value
        /// </summary>
        public long isincremental {
            get {
                return _isincremental;
            }
            set {
                setFieldIfDifferent(ref _isincremental, value, "isincremental");
            }
        }

        /// <summary>
        /// Contains the hl7v3oidmapping_lastmodifieddate value
        /// </summary>
        public System.DateTime lastmodifieddate {
            get {
                return _lastmodifieddate;
            }
            set {
                setFieldIfDifferent(ref _lastmodifieddate, value, "lastmodifieddate");
            }
        }

        /// <summary>
        /// Contains the hl7v3oidmapping_lastmodifieduser value
        /// </summary>
        public long lastmodifieduser {
            get {
                return _lastmodifieduser;
            }
            set {
                setFieldIfDifferent(ref _lastmodifieduser, value, "lastmodifieduser");
            }
        }


        /// <summary>
        /// Set/Get the table name
        /// Do not use this class to construct a table name. Use the constants declared in this class
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    // The name comes from the class name by reflection, which equals the table
                    // name only because the class is named in lower case like the table.
                    _tableName = typeof(hl7v3oidmapping).Name;
                }

                return _tableName;
            }
        }
        #endregion Properties

        /// <summary>
        /// Second part of initialization, called by the base constructor 
        /// <br />by the appropriate Initialize method (ReadInitialize, New Initialize)
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The fields are mapped in the same order as the column definitions, and a new column
            // needs a line here as well as an entry in the definition.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _hl7v3oidmapnum, Columns.HL7V3OIDMAPNUM);
                objectMapper.MapColumn(ref _hl7v3name, Columns.HL7V3NAME);
                objectMapper.MapColumn(ref _hl7v3oidvalue, Columns.HL7V3OIDVALUE);
                objectMapper.MapColumn(ref _hl7v3interactionid, Columns.HL7V3INTERACTIONID);
                objectMapper.MapColumn(ref _xpath, Columns.XPATH);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _isincremental, Columns.ISINCREMENTAL);
                objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
                objectMapper.MapColumn(ref _lastmodifieduser, Columns.LASTMODIFIEDUSER);
            });
        }
        /// <summary>
        /// A key is drawn only when none is set, so a row that already has its number keeps it, and
        /// calling this twice takes only one key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (this.hl7v3oidmapnum == 0) {
                // The key comes from the legacy counter of the given data source and not from an
                // identity column, which matches IsIdentity being false.
                this.hl7v3oidmapnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3OIDMapNum);
            }
        }

        /// <summary>
        /// False means the standard key path is used, and that path calls the key method above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #region Schema

        /// <summary>
        /// Table and column definition initialization
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {

            // The array size has to match the number of definitions filled in below, or the unused
            // slots stay null.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[9];
            columnDefinitions[0] = new ColumnDefinition("hl7v3oidmapnum", DataType.Integer);
            columnDefinitions[0].Property = "_hl7v3oidmapnum";
            columnDefinitions[0].IsPrimary = true;
            columnDefinitions[0].IsIdentity = false;
            // Only the key column has a nonzero MaxNumKey, and it belongs with the legacy counter
            // used in the key method.
            columnDefinitions[0].MaxNumKey = 656;
            // The lengths given here are the widths the table is created with, and the properties
            // do not enforce them.
            columnDefinitions[1] = new ColumnDefinition("hl7v3name", DataType.Char, 50L);
            columnDefinitions[1].Property = "_hl7v3name";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new ColumnDefinition("hl7v3oidvalue", DataType.Char, 255L);
            columnDefinitions[2].Property = "_hl7v3oidvalue";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            columnDefinitions[3] = new ColumnDefinition("hl7v3interactionid", DataType.Char, 255L);
            columnDefinitions[3].Property = "_hl7v3interactionid";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0;
            columnDefinitions[4] = new ColumnDefinition("xpath", DataType.Char, 255L);
            columnDefinitions[4].Property = "_xpath";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0;
            columnDefinitions[5] = new ColumnDefinition("flags", DataType.Integer);
            columnDefinitions[5].Property = "_flags";
            columnDefinitions[5].IsPrimary = false;
            columnDefinitions[5].IsIdentity = false;
            columnDefinitions[5].MaxNumKey = 0;
            columnDefinitions[6] = new ColumnDefinition("isincremental", DataType.Integer);
            columnDefinitions[6].Property = "_isincremental";
            columnDefinitions[6].IsPrimary = false;
            columnDefinitions[6].IsIdentity = false;
            columnDefinitions[6].MaxNumKey = 0;
            columnDefinitions[7] = new ColumnDefinition("lastmodifieddate", DataType.DateTime);
            columnDefinitions[7].Property = "_lastmodifieddate";
            columnDefinitions[7].IsPrimary = false;
            columnDefinitions[7].IsIdentity = false;
            columnDefinitions[7].MaxNumKey = 0;
            columnDefinitions[8] = new ColumnDefinition("lastmodifieduser", DataType.Integer);
            columnDefinitions[8].Property = "_lastmodifieduser";
            columnDefinitions[8].IsPrimary = false;
            columnDefinitions[8].IsIdentity = false;
            columnDefinitions[8].MaxNumKey = 0;
            // The unique index covers only the key, so the same name or OID value may appear in
            // more than one row.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] { new IndexDefinition("hl7v3oidmapping1", new ColumnDefinition[] { columnDefinitions[0], }, DbSpace.Small) };
            indexDefinitions[0].IsUnique = true;
            // The small space fits a mapping table, unlike the queue and link tables, which use
            // the large one.
            return new Meldanix.Data.TableDefinition("hl7v3oidmapping", columnDefinitions, indexDefinitions, DbSpace.Small, typeof(hl7v3oidmapping), "dranerel");
        }
        #endregion Schema
        /// <summary>
        /// Constructor
        /// </summary>
        public hl7v3oidmapping() {
        }
        
        /// <summary>
        /// Contains static column names for the hl7v3oidmapping table.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3oidmapnum column name.
            /// </summary> 
            public static readonly IntegerColumn HL7V3OIDMAPNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3oidmapnum", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3name column name.
            /// </summary> 
            public static readonly CharColumn HL7V3NAME = DatabaseColumn.Create<CharColumn>("hl7v3name", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3oidvalue column name.
            /// </summary> 
            public static readonly CharColumn HL7V3OIDVALUE = DatabaseColumn.Create<CharColumn>("hl7v3oidvalue", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3interactionid column name.
            /// </summary> 
            public static readonly CharColumn HL7V3INTERACTIONID = DatabaseColumn.Create<CharColumn>("hl7v3interactionid", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the xpath column name.
            /// </summary> 
            public static readonly CharColumn XPATH = DatabaseColumn.Create<CharColumn>("xpath", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the flags column name.
            /// </summary> 
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the isincremental column name.
            /// </summary> 
            public static readonly IntegerColumn ISINCREMENTAL = DatabaseColumn.Create<IntegerColumn>("isincremental", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the lastmodifieddate column name.
            /// </summary> 
            public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the lastmodifieduser column name.
            /// </summary> 
            public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation referring to all known column names in hl7v3oidmapping.
            /// </summary> 
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{HL7V3OIDMAPNUM, HL7V3NAME, HL7V3OIDVALUE, HL7V3INTERACTIONID, XPATH, FLAGS, ISINCREMENTAL, LASTMODIFIEDDATE, LASTMODIFIEDUSER});
        }
        
        /// <summary>
        /// Contains column name strings for the HL7v3OidMapping table. DEPRECATED: This class will be removed in
        /// <br />a subsequent release. Use FenteLor.hl7v3oidmapping.Columns instead of FenteLor.hl7v3oidmapping.ColumnNames.
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// Constant representing the hl7v3oidmapnum column name.
            /// </summary>
            public const string HL7V3OIDMAPNUM = "hl7v3oidmapnum";
            
            /// <summary>
            /// Constant representing the hl7v3name column name.
            /// </summary>
            public const string HL7V3NAME = "hl7v3name";
            
            /// <summary>
            /// Constant representing the hl7v3oidvalue column name.
            /// </summary>
            public const string HL7V3OIDVALUE = "hl7v3oidvalue";
            
            /// <summary>
            /// Constant representing the hl7v3interactionid column name.
            /// </summary>
            public const string HL7V3INTERACTIONID = "hl7v3interactionid";
            
            /// <summary>
            /// Constant representing the xpath column name.
            /// </summary>
            public const string XPATH = "xpath";
            
            /// <summary>
            /// Constant representing the flags column name.
            /// </summary>
            public const string FLAGS = "flags";
            
            /// <summary>
            /// Constant representing the isincremental column name.
            /// </summary>
            public const string ISINCREMENTAL = "isincremental";
            
            /// <summary>
            /// Constant representing the lastmodifieddate column name.
            /// </summary>
            public const string LASTMODIFIEDDATE = "lastmodifieddate";
            
            /// <summary>
            /// Constant representing the lastmodifieduser column name.
            /// </summary>
            public const string LASTMODIFIEDUSER = "lastmodifieduser";
        }
    }
}
