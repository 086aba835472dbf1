using System;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor {

    /// <summary>
    /// Helper class for table 'hl7v3outboundq' - Created for OnBase 23.1
    /// </summary>
    [System.Serializable]
    public sealed class hl7v3outboundq : Meldanix.Data.DataObject {

        /// <summary>
        /// The definition is built once per type when the class is first used; the Columns class
        /// below reads it, so it must be set before any column object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Zero marks a queue row that has no key yet, and the key method checks for that value.
        /// </summary>
        private long _hl7v3outboundqnum = 0;
        private long _hl7v3batchqnum = 0;
        private long _hl7v3triggerqnum = 0;
        private string _hl7v3messageid = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The status starts at zero, so a new row is stored with status zero unless a caller sets
        /// another value.
        /// </summary>
        private long _hl7v3statuscode = 0;
        private long _hl7v3destnum = 0;
        /// <summary>
        /// The retry count starts at zero for a new row, and this class never raises it.
        /// </summary>
        private long _retrycount = 0;
        /// <summary>
        /// The checksum is stored as text in a 50 character column.
        /// </summary>
        private string _hl7v3checksum = Default.ONBASE_DEFAULT_STRING;
        private string _createdappname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Both dates start at the shared default date and are not set to the current time here, so
        /// callers must fill them in.
        /// </summary>
        private System.DateTime _createddate = Default.ONBASE_DEFAULT_DATETIME;
        private string _updatedappname = Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _updateddate = Default.ONBASE_DEFAULT_DATETIME;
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
        /// Contains the hl7v3outboundq_hl7v3outboundqnum value
        /// </summary>
        public long hl7v3outboundqnum {
            get {
                return _hl7v3outboundqnum;
            }
            set {
                setFieldIfDifferent(ref _hl7v3outboundqnum, value, "hl7v3outboundqnum");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_hl7v3batchqnum value
        /// </summary>
        public long hl7v3batchqnum {
            get {
                return _hl7v3batchqnum;
            }
            set {
                setFieldIfDifferent(ref _hl7v3batchqnum, value, "hl7v3batchqnum");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_hl7v3triggerqnum value
        /// </summary>
        public long hl7v3triggerqnum {
            get {
                return _hl7v3triggerqnum;
            }
            set {
                setFieldIfDifferent(ref _hl7v3triggerqnum, value, "hl7v3triggerqnum");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_hl7v3messageid value
        /// </summary>
        public string hl7v3messageid {
            get {
                return _hl7v3messageid;
            }
            set {
                setFieldIfDifferent(ref _hl7v3messageid, value, "hl7v3messageid");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_hl7v3statuscode value
        /// </summary>
        public long hl7v3statuscode {
            get {
                return _hl7v3statuscode;
            }
            set {
                // The status column has its own index, so lookups by status do not have to scan
                // the whole queue.
                setFieldIfDifferent(ref _hl7v3statuscode, value, "hl7v3statuscode");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_hl7v3destnum value
        /// </summary>
        public long hl7v3destnum {
            get {
                return _hl7v3destnum;
            }
            set {
                setFieldIfDifferent(ref _hl7v3destnum, value, "hl7v3destnum");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_retrycount value
        /// </summary>
        public long retrycount {
            get {
                return _retrycount;
            }
            set {
                // The column is a plain integer, so how the count rises and what limit it has are
                // left to callers.
                setFieldIfDifferent(ref _retrycount, value, "retrycount");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_hl7v3checksum value
        /// </summary>
        public string hl7v3checksum {
            get {
                return _hl7v3checksum;
            }
            set {
                setFieldIfDifferent(ref _hl7v3checksum, value, "hl7v3checksum");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_createdappname value
        /// </summary>
        public string createdappname {
            get {
                return _createdappname;
            }
            set {
                setFieldIfDifferent(ref _createdappname, value, "createdappname");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_createddate value
        /// </summary>
        public System.DateTime createddate {
            get {
                return _createddate;
            }
            set {
                setFieldIfDifferent(ref _createddate, value, "createddate");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_updatedappname value
        /// </summary>
        public string updatedappname {
            get {
                return _updatedappname;
            }
            set {
                setFieldIfDifferent(ref _updatedappname, value, "updatedappname");
            }
        }

        /// <summary>
        /// Contains the hl7v3outboundq_updateddate value
        /// </summary>
        public System.DateTime updateddate {
            get {
                return _updateddate;
            }
            set {
                setFieldIfDifferent(ref _updateddate, value, "updateddate");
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
                    _tableName = typeof(hl7v3outboundq).Name;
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
                objectMapper.MapColumn(ref _hl7v3outboundqnum, Columns.HL7V3OUTBOUNDQNUM);
                objectMapper.MapColumn(ref _hl7v3batchqnum, Columns.HL7V3BATCHQNUM);
                objectMapper.MapColumn(ref _hl7v3triggerqnum, Columns.HL7V3TRIGGERQNUM);
                objectMapper.MapColumn(ref _hl7v3messageid, Columns.HL7V3MESSAGEID);
                objectMapper.MapColumn(ref _hl7v3statuscode, Columns.HL7V3STATUSCODE);
                objectMapper.MapColumn(ref _hl7v3destnum, Columns.HL7V3DESTNUM);
                objectMapper.MapColumn(ref _retrycount, Columns.RETRYCOUNT);
                objectMapper.MapColumn(ref _hl7v3checksum, Columns.HL7V3CHECKSUM);
                objectMapper.MapColumn(ref _createdappname, Columns.CREATEDAPPNAME);
                objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
                objectMapper.MapColumn(ref _updatedappname, Columns.UPDATEDAPPNAME);
                objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
            });
        }
        public override void SetMaxnumKey(string dataSourceName) {
            // A key is drawn only when none is set, so a row read back from the database or given
            // a number earlier keeps it.
            if (this.hl7v3outboundqnum == 0) {
                // Keys come from the legacy counter for this table, so two data sources each keep
                // their own sequence.
                this.hl7v3outboundqnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3OutboundQNum);
            }
        }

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
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[12];
            columnDefinitions[0] = new ColumnDefinition("hl7v3outboundqnum", DataType.Integer);
            columnDefinitions[0].Property = "_hl7v3outboundqnum";
            columnDefinitions[0].IsPrimary = true;
            columnDefinitions[0].IsIdentity = false;
            // Only the key column has a nonzero MaxNumKey, and it belongs with the legacy counter
            // used in the key method.
            columnDefinitions[0].MaxNumKey = 659;
            columnDefinitions[1] = new ColumnDefinition("hl7v3batchqnum", DataType.Integer);
            columnDefinitions[1].Property = "_hl7v3batchqnum";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new ColumnDefinition("hl7v3triggerqnum", DataType.Integer);
            columnDefinitions[2].Property = "_hl7v3triggerqnum";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            // Message id, checksum and both application names are 50 character columns, and the
            // setters do not shorten longer values.
            columnDefinitions[3] = new ColumnDefinition("hl7v3messageid", DataType.Char, 50L);
            columnDefinitions[3].Property = "_hl7v3messageid";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0;
            columnDefinitions[4] = new ColumnDefinition("hl7v3statuscode", DataType.Integer);
            columnDefinitions[4].Property = "_hl7v3statuscode";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0;
            columnDefinitions[5] = new ColumnDefinition("hl7v3destnum", DataType.Integer);
            columnDefinitions[5].Property = "_hl7v3destnum";
            columnDefinitions[5].IsPrimary = false;
            columnDefinitions[5].IsIdentity = false;
            columnDefinitions[5].MaxNumKey = 0;
            columnDefinitions[6] = new ColumnDefinition("retrycount", DataType.Integer);
            columnDefinitions[6].Property = "_retrycount";
            columnDefinitions[6].IsPrimary = false;
            columnDefinitions[6].IsIdentity = false;
            columnDefinitions[6].MaxNumKey = 0;
            columnDefinitions[7] = new ColumnDefinition("hl7v3checksum", DataType.Char, 50L);
            columnDefinitions[7].Property = "_hl7v3checksum";
            columnDefinitions[7].IsPrimary = false;
            columnDefinitions[7].IsIdentity = false;
            columnDefinitions[7].MaxNumKey = 0;
            columnDefinitions[8] = new ColumnDefinition("createdappname", DataType.Char, 50L);
            columnDefinitions[8].Property = "_createdappname";
            columnDefinitions[8].IsPrimary = false;
            columnDefinitions[8].IsIdentity = false;
            columnDefinitions[8].MaxNumKey = 0;
            columnDefinitions[9] = new ColumnDefinition("createddate", DataType.DateTime);
            columnDefinitions[9].Property = "_createddate";
            columnDefinitions[9].IsPrimary = false;
            columnDefinitions[9].IsIdentity = false;
            columnDefinitions[9].MaxNumKey = 0;
            columnDefinitions[10] = new ColumnDefinition("updatedappname", DataType.Char, 50L);
            columnDefinitions[10].Property = "_updatedappname";
            columnDefinitions[10].IsPrimary = false;
            columnDefinitions[10].IsIdentity = false;
            columnDefinitions[10].MaxNumKey = 0;
            columnDefinitions[11] = new ColumnDefinition("updateddate", DataType.DateTime);
            columnDefinitions[11].Property = "_updateddate";
            columnDefinitions[11].IsPrimary = false;
            columnDefinitions[11].IsIdentity = false;
            columnDefinitions[11].MaxNumKey = 0;
            // The first index makes the key unique, and the second indexes the status code without
            // being unique, since many rows share a status.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] { 
                new IndexDefinition("hl7v3outboundq1", new ColumnDefinition[] { columnDefinitions[0], }, DbSpace.Large),
                new IndexDefinition("hl7v3outboundq2", new ColumnDefinition[] { columnDefinitions[4], }, DbSpace.Large)
            };
            // Only the first index is unique, and the status index must not be, because many rows
            // can share one status.
            indexDefinitions[0].IsUnique = true;
            // The large space is used because the queue keeps growing with every outbound message.
            return new Meldanix.Data.TableDefinition("hl7v3outboundq", columnDefinitions, indexDefinitions, DbSpace.Large, typeof(hl7v3outboundq), "dranerel");
        }
        #endregion Schema
        /// <summary>
        /// Constructor
        /// </summary>
        public hl7v3outboundq() {
        }
        
        /// <summary>
        /// Contains static column names for the hl7v3outboundq table.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3outboundqnum column name.
            /// </summary> 
            public static readonly IntegerColumn HL7V3OUTBOUNDQNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3outboundqnum", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3batchqnum column name.
            /// </summary> 
            public static readonly IntegerColumn HL7V3BATCHQNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3batchqnum", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3triggerqnum column name.
            /// </summary> 
            public static readonly IntegerColumn HL7V3TRIGGERQNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3triggerqnum", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3messageid column name.
            /// </summary> 
            public static readonly CharColumn HL7V3MESSAGEID = DatabaseColumn.Create<CharColumn>("hl7v3messageid", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3statuscode column name.
            /// </summary> 
            public static readonly IntegerColumn HL7V3STATUSCODE = DatabaseColumn.Create<IntegerColumn>("hl7v3statuscode", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3destnum column name.
            /// </summary> 
            public static readonly IntegerColumn HL7V3DESTNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3destnum", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the retrycount column name.
            /// </summary> 
            public static readonly IntegerColumn RETRYCOUNT = DatabaseColumn.Create<IntegerColumn>("retrycount", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3checksum column name.
            /// </summary> 
            public static readonly CharColumn HL7V3CHECKSUM = DatabaseColumn.Create<CharColumn>("hl7v3checksum", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the createdappname column name.
            /// </summary> 
            public static readonly CharColumn CREATEDAPPNAME = DatabaseColumn.Create<CharColumn>("createdappname", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the createddate column name.
            /// </summary> 
            public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the updatedappname column name.
            /// </summary> 
            public static readonly CharColumn UPDATEDAPPNAME = DatabaseColumn.Create<CharColumn>("updatedappname", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the updateddate column name.
            /// </summary> 
            public static readonly DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>("updateddate", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation referring to all known column names in hl7v3outboundq.
            /// </summary> 
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{HL7V3OUTBOUNDQNUM, HL7V3BATCHQNUM, HL7V3TRIGGERQNUM, HL7V3MESSAGEID, HL7V3STATUSCODE, HL7V3DESTNUM, RETRYCOUNT, HL7V3CHECKSUM, CREATEDAPPNAME, CREATEDDATE, UPDATEDAPPNAME, UPDATEDDATE});
        }
        
        /// <summary>
        /// Contains column name strings for the HL7v3OutboundQ table. DEPRECATED: This class will be removed in
        /// <br />a subsequent release. Use FenteLor.hl7v3outboundq.Columns instead of FenteLor.hl7v3outboundq.ColumnNames.
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// Constant representing the hl7v3outboundqnum column name.
            /// </summary>
            public const string HL7V3OUTBOUNDQNUM = "hl7v3outboundqnum";
            
            /// <summary>
            /// Constant representing the hl7v3batchqnum column name.
            /// </summary>
            public const string HL7V3BATCHQNUM = "hl7v3batchqnum";
            
            /// <summary>
            /// Constant representing the hl7v3triggerqnum column name.
            /// </summary>
            public const string HL7V3TRIGGERQNUM = "hl7v3triggerqnum";
            
            /// <summary>
            /// Constant representing the hl7v3messageid column name.
            /// </summary>
            public const string HL7V3MESSAGEID = "hl7v3messageid";
            
            /// <summary>
            /// Constant representing the hl7v3statuscode column name.
            /// </summary>
            public const string HL7V3STATUSCODE = "hl7v3statuscode";
            
            /// <summary>
            /// Constant representing the hl7v3destnum column name.
            /// </summary>
            public const string HL7V3DESTNUM = "hl7v3destnum";
            
            /// <summary>
            /// Constant representing the retrycount column name.
            /// </summary>
            public const string RETRYCOUNT = "retrycount";
            
            /// <summary>
            /// Constant representing the hl7v3checksum column name.
            /// </summary>
            public const string HL7V3CHECKSUM = "hl7v3checksum";
            
            /// <summary>
            /// Constant representing the createdappname column name.
            /// </summary>
            public const string CREATEDAPPNAME = "createdappname";
            
            /// <summary>
            /// Constant representing the createddate column name.
            /// </summary>
            public const string CREATEDDATE = "createddate";
            
            /// <summary>
            /// Constant representing the updatedappname column name.
            /// </summary>
            public const string UPDATEDAPPNAME = "updatedappname";
            
            /// <summary>
            /// Constant representing the updateddate column name.
            /// </summary>
            public const string UPDATEDDATE = "updateddate";
        }
    }
}
