using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// DataObject class for Meldanix's internal use only.
    /// This class represents a row in the FhirEventLog table, within the FenteLor database.
    /// </summary>
    [Serializable()]
    public sealed class fhireventlog : DataObject
    {
        /// <summary>
        /// Internal storage for the fhireventlognum property.
        /// The fhireventlognum property is mapped to the 
        /// Columns.FHIREVENTLOGNUM column definition in the FhirEventLog database table.
        /// </summary>
        private long _fhireventlognum = 0L;
        /// <summary>
        /// Internal storage for the usernum property.
        /// The usernum property is mapped to the 
        /// Columns.USERNUM column definition in the FhirEventLog database table.
        /// </summary>
        private long _usernum = 0L;
        /// <summary>
        /// Internal storage for the logdate property.
        /// The logdate property is mapped to the 
        /// Columns.LOGDATE column definition in the FhirEventLog database table.
        /// </summary>
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Internal storage for the actionnum property.
        /// The actionnum property is mapped to the 
        /// Columns.ACTIONNUM column definition in the FhirEventLog database table.
        /// </summary>
        private long _actionnum = 0L;
        /// <summary>
        /// Internal storage for the subactionnum property.
        /// The subactionnum property is mapped to the 
        /// Columns.SUBACTIONNUM column definition in the FhirEventLog database table.
        /// </summary>
        private long _subactionnum = 0L;
        /// <summary>
        /// Internal storage for the fhirresourceid property.
        /// The fhirresourceid property is mapped to the 
        /// Columns.FHIRRESOURCEID column definition in the FhirEventLog database table.
        /// </summary>
        private string _fhirresourceid = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Internal storage for the messagetext property.
        /// The messagetext property is mapped to the 
        /// Columns.MESSAGETEXT column definition in the FhirEventLog database table.
        /// </summary>
        private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Internal storage for the clientendpoint property.
        /// The clientendpoint property is mapped to the 
        /// Columns.CLIENTENDPOINT column definition in the FhirEventLog database table.
        /// </summary>
        private string _clientendpoint = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Internal storage for the callernum property.
        /// The callernum property is mapped to the 
        /// Columns.CALLERNUM column definition in the FhirEventLog database table.
        /// </summary>
        private long _callernum = 0L;
        /// <summary>
        /// Internal storage for the callertype property.
        /// The callertype property is mapped to the 
        /// Columns.CALLERTYPE column definition in the FhirEventLog database table.
        /// </summary>
        private long _callertype = 0L;
        /// <summary>
        /// Internal storage for the flags property.
        /// The flags property is mapped to the 
        /// Columns.FLAGS column definition in the FhirEventLog database table.
        /// </summary>
        private long _flags = 0L;

        /// <summary>
        /// Stores the name of the table that this class is mapped to.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gets the TableDefinition that defines how to store this DataObject type in the database.
        /// </summary>
        /// <returns>
        /// The TableDefinition for this DataObject type.
        /// </returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, so every instance of this type describes the
            // same table and no per-row copy is built.
            return _tableDef;
        }

        /// <summary>
        /// Static reference to the table definition that describes how to store this
        /// DataObject type in the database.
        /// </summary>
        [NonSerialized()]
        private new static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Defines the columns of the FhirEventLog database table that exist as properties on the fhireventlog class.
        /// </summary>
        public static class Columns
            {
                /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.fhireventlognum"/> 
        /// field or property and its corresponding FHIREVENTLOGNUM column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly IntegerColumn FHIREVENTLOGNUM = DatabaseColumn.Create<IntegerColumn>("fhireventlognum", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.usernum"/> 
        /// field or property and its corresponding USERNUM column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.logdate"/> 
        /// field or property and its corresponding LOGDATE column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.actionnum"/> 
        /// field or property and its corresponding ACTIONNUM column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.subactionnum"/> 
        /// field or property and its corresponding SUBACTIONNUM column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.fhirresourceid"/> 
        /// field or property and its corresponding FHIRRESOURCEID column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly CharColumn FHIRRESOURCEID = DatabaseColumn.Create<CharColumn>("fhirresourceid", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.messagetext"/> 
        /// field or property and its corresponding MESSAGETEXT column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.clientendpoint"/> 
        /// field or property and its corresponding CLIENTENDPOINT column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly CharColumn CLIENTENDPOINT = DatabaseColumn.Create<CharColumn>("clientendpoint", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.callernum"/> 
        /// field or property and its corresponding CALLERNUM column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly IntegerColumn CALLERNUM = DatabaseColumn.Create<IntegerColumn>("callernum", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.callertype"/> 
        /// field or property and its corresponding CALLERTYPE column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly IntegerColumn CALLERTYPE = DatabaseColumn.Create<IntegerColumn>("callertype", _tableDef);

        /// <summary>
        /// A static reference to a column object that represents the <see cref="fhireventlog.flags"/> 
        /// field or property and its corresponding FLAGS column in the FhirEventLog table of the database.
        /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

                /// <summary>
                /// Lists every column in table order; a column added to the table definition must
                /// also be added here and to the map action, or it will be left out wherever All is
                /// used.
                /// </summary>
                public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    FHIREVENTLOGNUM,
                                        USERNUM,
                                        LOGDATE,
                                        ACTIONNUM,
                                        SUBACTIONNUM,
                                        FHIRRESOURCEID,
                                        MESSAGETEXT,
                                        CLIENTENDPOINT,
                                        CALLERNUM,
                                        CALLERTYPE,
                                        FLAGS });
            }

        /// <summary>
        /// Defines the name of each column of the FhirEventLog database table.
        /// </summary>
        public static class ColumnNames
        {
                        /// <summary>
            /// The name of the FHIREVENTLOGNUM column as it exists in the database.
            /// </summary>
            public const string FHIREVENTLOGNUM = "fhireventlognum";
            
                        /// <summary>
            /// The name of the USERNUM column as it exists in the database.
            /// </summary>
            public const string USERNUM = "usernum";
            
                        /// <summary>
            /// The name of the LOGDATE column as it exists in the database.
            /// </summary>
            public const string LOGDATE = "logdate";
            
                        /// <summary>
            /// The name of the ACTIONNUM column as it exists in the database.
            /// </summary>
            public const string ACTIONNUM = "actionnum";
            
                        /// <summary>
            /// The name of the SUBACTIONNUM column as it exists in the database.
            /// </summary>
            public const string SUBACTIONNUM = "subactionnum";
            
                        /// <summary>
            /// The name of the FHIRRESOURCEID column as it exists in the database.
            /// </summary>
            public const string FHIRRESOURCEID = "fhirresourceid";
            
                        /// <summary>
            /// The name of the MESSAGETEXT column as it exists in the database.
            /// </summary>
            public const string MESSAGETEXT = "messagetext";
            
                        /// <summary>
            /// The name of the CLIENTENDPOINT column as it exists in the database.
            /// </summary>
            public const string CLIENTENDPOINT = "clientendpoint";
            
                        /// <summary>
            /// The name of the CALLERNUM column as it exists in the database.
            /// </summary>
            public const string CALLERNUM = "callernum";
            
                        /// <summary>
            /// The name of the CALLERTYPE column as it exists in the database.
            /// </summary>
            public const string CALLERTYPE = "callertype";
            
                        /// <summary>
            /// The name of the FLAGS column as it exists in the database.
            /// </summary>
            public const string FLAGS = "flags";
            
            }

        /// <summary>
        /// Gets the name of the table in the database that this class is mapped to.
        /// In cases where there are multiple DataObjects with the same table name
        /// such as "Document" or "Doc", you will need to specify the prefix or the
        /// entire table name to dtermine the correct table.
        /// </summary>
        public static string TableName
        {
            // Builds the name lazily from the type name, giving "fhireventlog". Concurrent first
            // calls may each assign it, but they all assign the same string.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(fhireventlog).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the fields for this DataObject.
        /// </summary>
        /// <param name="builder">The builder to add field names to.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn passes the backing field by ref so the mapper can both read and write
            // it. Every column in initTableDef needs a matching line here, or that column is never
            // loaded into or saved from the object.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                
                objectMapper.MapColumn(ref _fhireventlognum, Columns.FHIREVENTLOGNUM);
                
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                
                objectMapper.MapColumn(ref _fhirresourceid, Columns.FHIRRESOURCEID);
                
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                
                objectMapper.MapColumn(ref _clientendpoint, Columns.CLIENTENDPOINT);
                
                objectMapper.MapColumn(ref _callernum, Columns.CALLERNUM);
                
                objectMapper.MapColumn(ref _callertype, Columns.CALLERTYPE);
                
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                
            });
        }

        /// <summary>
        /// Gets or sets the fhireventlognum property.
        /// The fhireventlognum property is mapped to the Columns.FHIREVENTLOGNUM database column.
        /// </summary>
        public long fhireventlognum
        {
            get
            {
                return _fhireventlognum;
            }
            
            set
            {
                // The name passed here must match the property name; keep the two in step if the
                // property is renamed.
                this.setFieldIfDifferent(ref _fhireventlognum, value, "fhireventlognum");
            }
        }
        /// <summary>
        /// Sets the max integer key for the object's primary key column.
        /// </summary>
        /// <remarks>
        /// This method is called internally in the ApplyChanges(string dataSourceName)
        /// and ApplyChanges(string, bool).
        /// </remarks>
        /// <param name="dataSourceName">
        ///   <para>The name of the DataSource from which to retrieve the next key</para>
        /// </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //If the object's identity is not set,
            //then create a new identity for the object.
            if (this.fhireventlognum == 0)
            {

                // Runs only while the key is still 0, so a key the caller set before saving is
                // kept and never replaced. The key is drawn from the named data source under this
                // table's own legacy key.
                this.fhireventlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FhirEventLogNum);
                
            }
        }

        /// <summary>
        /// Gets whether or not this object should be created with a standard key,
        /// or uses another key generation scheme.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returns false, so keys for this table come from SetMaxnumKey rather than from
                // another key scheme.
                return false;
                
            }
        }

        /// <summary>
        /// Gets or sets the usernum property.
        /// The usernum property is mapped to the Columns.USERNUM database column.
        /// </summary>
        public long usernum
        {
            get
            {
                return _usernum;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// Gets or sets the logdate property.
        /// The logdate property is mapped to the Columns.LOGDATE database column.
        /// </summary>
        public DateTime logdate
        {
            get
            {
                return _logdate;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _logdate, value, "logdate");
            }
        }

        /// <summary>
        /// Gets or sets the actionnum property.
        /// The actionnum property is mapped to the Columns.ACTIONNUM database column.
        /// </summary>
        public long actionnum
        {
            get
            {
                return _actionnum;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _actionnum, value, "actionnum");
            }
        }

        /// <summary>
        /// Gets or sets the subactionnum property.
        /// The subactionnum property is mapped to the Columns.SUBACTIONNUM database column.
        /// </summary>
        public long subactionnum
        {
            get
            {
                return _subactionnum;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
            }
        }

        /// <summary>
        /// Gets or sets the fhirresourceid property.
        /// The fhirresourceid property is mapped to the Columns.FHIRRESOURCEID database column.
        /// </summary>
        public string fhirresourceid
        {
            get
            {
                return _fhirresourceid;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _fhirresourceid, value, "fhirresourceid");
            }
        }

        /// <summary>
        /// Gets or sets the messagetext property.
        /// The messagetext property is mapped to the Columns.MESSAGETEXT database column.
        /// </summary>
        public string messagetext
        {
            get
            {
                return _messagetext;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _messagetext, value, "messagetext");
            }
        }

        /// <summary>
        /// Gets or sets the clientendpoint property.
        /// The clientendpoint property is mapped to the Columns.CLIENTENDPOINT database column.
        /// </summary>
        public string clientendpoint
        {
            get
            {
                return _clientendpoint;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _clientendpoint, value, "clientendpoint");
            }
        }

        /// <summary>
        /// Gets or sets the callernum property.
        /// The callernum property is mapped to the Columns.CALLERNUM database column.
        /// </summary>
        public long callernum
        {
            get
            {
                return _callernum;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _callernum, value, "callernum");
            }
        }

        /// <summary>
        /// Gets or sets the callertype property.
        /// The callertype property is mapped to the Columns.CALLERTYPE database column.
        /// </summary>
        public long callertype
        {
            get
            {
                return _callertype;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _callertype, value, "callertype");
            }
        }

        /// <summary>
        /// Gets or sets the flags property.
        /// The flags property is mapped to the Columns.FLAGS database column.
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            
            set
            {
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

 
        /// <summary>
        /// Defines how to store this object type in the database.
        /// </summary>
        /// <returns>The table definition for the fhireventlog table.</returns>
        internal static TableDefinition initTableDef()
        {
            // Columns are declared in the same order as the Columns class, the All list and the
            // map action; keep all four in step.
            ColumnDefinition fhireventlognumCol = new ColumnDefinition("fhireventlognum", DataType.Integer);
            fhireventlognumCol.Property = "_fhireventlognum";
            fhireventlognumCol.IsPrimary = true;
            // This is the only one of these four tables whose primary key is also marked as an
            // identity column.
            fhireventlognumCol.IsIdentity = true;
            fhireventlognumCol.MaxNumKey = 1344;
            ColumnDefinition usernumCol = new ColumnDefinition("usernum", DataType.Integer);
            usernumCol.Property = "_usernum";
            usernumCol.IsPrimary = false;
            usernumCol.IsIdentity = false;
            usernumCol.MaxNumKey = 0;
            ColumnDefinition logdateCol = new ColumnDefinition("logdate", DataType.DateTime);
            logdateCol.Property = "_logdate";
            logdateCol.IsPrimary = false;
            logdateCol.IsIdentity = false;
            logdateCol.MaxNumKey = 0;
            ColumnDefinition actionnumCol = new ColumnDefinition("actionnum", DataType.Integer);
            actionnumCol.Property = "_actionnum";
            actionnumCol.IsPrimary = false;
            actionnumCol.IsIdentity = false;
            actionnumCol.MaxNumKey = 0;
            ColumnDefinition subactionnumCol = new ColumnDefinition("subactionnum", DataType.Integer);
            subactionnumCol.Property = "_subactionnum";
            subactionnumCol.IsPrimary = false;
            subactionnumCol.IsIdentity = false;
            subactionnumCol.MaxNumKey = 0;
            // The declared width is 80 characters. Values written to this column need to fit
            // within it.
            ColumnDefinition fhirresourceidCol = new ColumnDefinition("fhirresourceid", DataType.Char, 80);
            fhirresourceidCol.Property = "_fhirresourceid";
            fhirresourceidCol.IsPrimary = false;
            fhirresourceidCol.IsIdentity = false;
            fhirresourceidCol.MaxNumKey = 0;
            // The declared width is 200 characters. Message text needs to fit within it.
            ColumnDefinition messagetextCol = new ColumnDefinition("messagetext", DataType.Char, 200);
            messagetextCol.Property = "_messagetext";
            messagetextCol.IsPrimary = false;
            messagetextCol.IsIdentity = false;
            messagetextCol.MaxNumKey = 0;
            // The declared width is 40 characters. Endpoint values need to fit within it.
            ColumnDefinition clientendpointCol = new ColumnDefinition("clientendpoint", DataType.Char, 40);
            clientendpointCol.Property = "_clientendpoint";
            clientendpointCol.IsPrimary = false;
            clientendpointCol.IsIdentity = false;
            clientendpointCol.MaxNumKey = 0;
            ColumnDefinition callernumCol = new ColumnDefinition("callernum", DataType.Integer);
            callernumCol.Property = "_callernum";
            callernumCol.IsPrimary = false;
            callernumCol.IsIdentity = false;
            callernumCol.MaxNumKey = 0;
            ColumnDefinition callertypeCol = new ColumnDefinition("callertype", DataType.Integer);
            callertypeCol.Property = "_callertype";
            callertypeCol.IsPrimary = false;
            callertypeCol.IsIdentity = false;
            callertypeCol.MaxNumKey = 0;
            ColumnDefinition flagsCol = new ColumnDefinition("flags", DataType.Integer);
            flagsCol.Property = "_flags";
            flagsCol.IsPrimary = false;
            flagsCol.IsIdentity = false;
            flagsCol.MaxNumKey = 0;
                
            // This is the only unique index on the table, so uniqueness is enforced on the key
            // column alone.
            IndexDefinition primaryIndex = new IndexDefinition("fhireventlog1", new ColumnDefinition[] { fhireventlognumCol }, DbSpace.EventLog);
            primaryIndex.IsUnique = true;

            // This index is not unique, so many log rows may share a log date. It exists to serve
            // lookups by date.
            IndexDefinition logdateIndex = new IndexDefinition("fhireventlog2", new ColumnDefinition[] { logdateCol }, DbSpace.EventLog);

            // This index is not unique either, so one resource id may appear on many log rows.
            IndexDefinition fhirresourceidIndex = new IndexDefinition("fhireventlog3", new ColumnDefinition[] { fhirresourceidCol }, DbSpace.EventLog);

            // The table and all three of its indexes go in the event log storage area, apart from
            // the configuration tables.
            TableDefinition result = new TableDefinition
                ("fhireventlog",
                new ColumnDefinition[] {
                    fhireventlognumCol,
                    usernumCol,
                    logdateCol,
                    actionnumCol,
                    subactionnumCol,
                    fhirresourceidCol,
                    messagetextCol,
                    clientendpointCol,
                    callernumCol,
                    callertypeCol,
                    flagsCol    
                }, 
                new IndexDefinition[] {
                    primaryIndex,
                    logdateIndex,
                    fhirresourceidIndex 
                }, 
                DbSpace.EventLog,
                typeof(fhireventlog),
                "dranerel");
            // Runs once, from the static field initializer, and the result is shared by every
            // instance and by the Columns class.
            return result;
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="FenteLor.fhireventlog"/> class.
        /// </summary>
        public fhireventlog()
        {
            
        }

        
    }
}
