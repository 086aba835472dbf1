using System;
using Meldanix.Data;
namespace FenteLor
{
    /// <summary>
    /// A simple object that serializes \ deserializes the state of an instance of the hl7v3batchq table.
    /// </summary>
	[Serializable]
	public sealed class hl7v3batchq : DataObject
	{
                // Hardcoded strings are bad but this is a code gen tool and it makes it easier when verifing generated code to be able to see the value directly set into the variable
		private long                      _hl7v3batchqnum;
		/// <summary>
		/// String columns start at the shared default string, not null, so a freshly built object
		/// can be saved without setting every column. A setter can still store null if a caller
		/// passes it.
		/// </summary>
		private string                    _hl7v3batchidroot = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _hl7v3batchidext = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// A value of 0 here means no key has been assigned yet. SetMaxnumKey only draws a number
		/// from the legacy counter while the field is still 0.
		/// </summary>
		private long                      _hl7v3envelopeid;
		private long                      _hl7v3transmissionqty;
		private string                    _hl7v3refcontrolid = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _hl7v3interactionidext = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _hl7v3interactionidroot = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _hl7v3versioncode = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _hl7v3responsemodecode = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _hl7v3accackcode = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _hl7v3securitytext = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _hl7v3name = Common.Default.ONBASE_DEFAULT_STRING;
		private long                      _hl7v3isbatch;
		private string                    _hl7v3checksum = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _hl7v3adaptertype = Common.Default.ONBASE_DEFAULT_STRING;
		private long                      _hl7v3statuscode;
		private long                      _hl7v3zoneocrform;
		private string                    _hl7v3adapterurl = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _hl7v3machinename = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Both audit dates start at the shared default date, not at the current time. Nothing in
		/// this class stamps them, so callers must set createddate and updateddate themselves.
		/// </summary>
		private DateTime                  _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime                  _updateddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string                    _updatedappname = Common.Default.ONBASE_DEFAULT_STRING;
		private string                    _createdappname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This initializer builds the schema before anything in Columns can read it. The Columns
		/// fields pass _tableDef to DatabaseColumn.Create, and touching Columns first runs this
		/// type's static initialization. initTableDef must therefore never reference Columns, or
		/// those fields would see a null _tableDef.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// This stays null until TableName is first read. It is filled lazily from the type name,
		/// not from the literal used in initTableDef.
		/// </summary>
		private static string _tableName = null;

        /// <summary>
        /// Column definitions for the <see cref="hl7v3batchq"/> database table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column definition for the hl7v3batchqnum column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly IntegerColumn HL7V3BATCHQNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3batchqnum", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3batchidroot column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3BATCHIDROOT = DatabaseColumn.Create<CharColumn>("hl7v3batchidroot", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3batchidext column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3BATCHIDEXT = DatabaseColumn.Create<CharColumn>("hl7v3batchidext", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3envelopeid column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly IntegerColumn HL7V3ENVELOPEID = DatabaseColumn.Create<IntegerColumn>("hl7v3envelopeid", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3transmissionqty column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly IntegerColumn HL7V3TRANSMISSIONQTY = DatabaseColumn.Create<IntegerColumn>("hl7v3transmissionqty", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3refcontrolid column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3REFCONTROLID = DatabaseColumn.Create<CharColumn>("hl7v3refcontrolid", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3interactionidext column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3INTERACTIONIDEXT = DatabaseColumn.Create<CharColumn>("hl7v3interactionidext", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3interactionidroot column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3INTERACTIONIDROOT = DatabaseColumn.Create<CharColumn>("hl7v3interactionidroot", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3versioncode column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3VERSIONCODE = DatabaseColumn.Create<CharColumn>("hl7v3versioncode", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3responsemodecode column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3RESPONSEMODECODE = DatabaseColumn.Create<CharColumn>("hl7v3responsemodecode", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3accackcode column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3ACCACKCODE = DatabaseColumn.Create<CharColumn>("hl7v3accackcode", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3securitytext column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3SECURITYTEXT = DatabaseColumn.Create<CharColumn>("hl7v3securitytext", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3name column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3NAME = DatabaseColumn.Create<CharColumn>("hl7v3name", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3isbatch column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly IntegerColumn HL7V3ISBATCH = DatabaseColumn.Create<IntegerColumn>("hl7v3isbatch", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3checksum column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3CHECKSUM = DatabaseColumn.Create<CharColumn>("hl7v3checksum", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3adaptertype column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3ADAPTERTYPE = DatabaseColumn.Create<CharColumn>("hl7v3adaptertype", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3statuscode column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly IntegerColumn HL7V3STATUSCODE = DatabaseColumn.Create<IntegerColumn>("hl7v3statuscode", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3zoneocrform column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly IntegerColumn HL7V3ZONEOCRFORM = DatabaseColumn.Create<IntegerColumn>("hl7v3zoneocrform", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3adapterurl column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3ADAPTERURL = DatabaseColumn.Create<CharColumn>("hl7v3adapterurl", _tableDef);
			
            /// <summary>
            /// Column definition for the hl7v3machinename column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    HL7V3MACHINENAME = DatabaseColumn.Create<CharColumn>("hl7v3machinename", _tableDef);

            /// <summary>
            /// Column definition for the createddate column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
			
            /// <summary>
            /// Column definition for the updateddate column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>("updateddate", _tableDef);
			
            /// <summary>
            /// Column definition for the updatedappname column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    UPDATEDAPPNAME = DatabaseColumn.Create<CharColumn>("updatedappname", _tableDef);
			
            /// <summary>
            /// Column definition for the createdappname column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly CharColumn    CREATEDAPPNAME = DatabaseColumn.Create<CharColumn>("createdappname", _tableDef);
			
            /// <summary>
            /// A collection of all columns in the <see cref="hl7v3batchq"/> database table.
            /// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				HL7V3BATCHQNUM,
				HL7V3BATCHIDROOT,
				HL7V3BATCHIDEXT,
				HL7V3ENVELOPEID,
				HL7V3TRANSMISSIONQTY,
				HL7V3REFCONTROLID,
				HL7V3INTERACTIONIDEXT,
				HL7V3INTERACTIONIDROOT,
				HL7V3VERSIONCODE,
				HL7V3RESPONSEMODECODE,
				HL7V3ACCACKCODE,
				HL7V3SECURITYTEXT,
				HL7V3NAME,
				HL7V3ISBATCH,
				HL7V3CHECKSUM,
				HL7V3ADAPTERTYPE,
				HL7V3STATUSCODE,
				HL7V3ZONEOCRFORM,
				HL7V3ADAPTERURL,
				HL7V3MACHINENAME,
				CREATEDDATE,
				UPDATEDDATE,
				UPDATEDAPPNAME,
				CREATEDAPPNAME
			});
        }

        /// <summary>
        /// Name definitions for the Columns in the <see cref="hl7v3batchq"/> database table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the hl7v3batchqnum column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3BATCHQNUM = "hl7v3batchqnum";
        
            /// <summary>
            /// The name of the hl7v3batchidroot column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3BATCHIDROOT = "hl7v3batchidroot";
        
            /// <summary>
            /// The name of the hl7v3batchidext column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3BATCHIDEXT = "hl7v3batchidext";
        
            /// <summary>
            /// The name of the hl7v3envelopeid column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3ENVELOPEID = "hl7v3envelopeid";
        
            /// <summary>
            /// The name of the hl7v3transmissionqty column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3TRANSMISSIONQTY = "hl7v3transmissionqty";
        
            /// <summary>
            /// The name of the hl7v3refcontrolid column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3REFCONTROLID = "hl7v3refcontrolid";
        
            /// <summary>
            /// The name of the hl7v3interactionidext column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3INTERACTIONIDEXT = "hl7v3interactionidext";
        
            /// <summary>
            /// The name of the hl7v3interactionidroot column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3INTERACTIONIDROOT = "hl7v3interactionidroot";
        
            /// <summary>
            /// The name of the hl7v3versioncode column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3VERSIONCODE = "hl7v3versioncode";
        
            /// <summary>
            /// The name of the hl7v3responsemodecode column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3RESPONSEMODECODE = "hl7v3responsemodecode";
        
            /// <summary>
            /// The name of the hl7v3accackcode column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3ACCACKCODE = "hl7v3accackcode";
        
            /// <summary>
            /// The name of the hl7v3securitytext column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3SECURITYTEXT = "hl7v3securitytext";
        
            /// <summary>
            /// The name of the hl7v3name column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3NAME = "hl7v3name";
        
            /// <summary>
            /// The name of the hl7v3isbatch column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3ISBATCH = "hl7v3isbatch";
        
            /// <summary>
            /// The name of the hl7v3checksum column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3CHECKSUM = "hl7v3checksum";
        
            /// <summary>
            /// The name of the hl7v3adaptertype column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3ADAPTERTYPE = "hl7v3adaptertype";
        
            /// <summary>
            /// The name of the hl7v3statuscode column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3STATUSCODE = "hl7v3statuscode";
        
            /// <summary>
            /// The name of the hl7v3zoneocrform column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3ZONEOCRFORM = "hl7v3zoneocrform";
        
            /// <summary>
            /// The name of the hl7v3adapterurl column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3ADAPTERURL = "hl7v3adapterurl";
        
            /// <summary>
            /// The name of the hl7v3machinename column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string HL7V3MACHINENAME = "hl7v3machinename";
        
            /// <summary>
            /// The name of the createddate column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string CREATEDDATE = "createddate";
        
            /// <summary>
            /// The name of the updateddate column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string UPDATEDDATE = "updateddate";
        
            /// <summary>
            /// The name of the updatedappname column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string UPDATEDAPPNAME = "updatedappname";
        
            /// <summary>
            /// The name of the createdappname column of the <see cref="hl7v3batchq"/> database table.
            /// </summary>
            public const string CREATEDAPPNAME = "createdappname";
        }

        /// <summary>
        /// Returns the table definition of the Table hl7v3batchq
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() 
        {	
            // This returns the single static definition shared by all instances, built once when
            // the type is initialized.
            return _tableDef;
        }
        
        /// <summary>
        /// The 'hl7v3batchqnum' property, mapping to the 'hl7v3batchqnum' database column.
        /// </summary>
        public long hl7v3batchqnum 
        {
            get
            { 
                return _hl7v3batchqnum;
            }
            set
            {
                // Every setter passes its column name as a literal. These literals must stay
                // identical to ColumnNames and to the names in initTableDef when a column is
                // renamed.
                this.setFieldIfDifferent(ref this._hl7v3batchqnum, value, "hl7v3batchqnum");
            }
        }
        
        /// <summary>
        /// The 'hl7v3batchidroot' property, mapping to the 'hl7v3batchidroot' database column.
        /// </summary>
        public string hl7v3batchidroot 
        {
            get
            { 
                return _hl7v3batchidroot;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3batchidroot, value, "hl7v3batchidroot");
            }
        }
        
        /// <summary>
        /// The 'hl7v3batchidext' property, mapping to the 'hl7v3batchidext' database column.
        /// </summary>
        public string hl7v3batchidext 
        {
            get
            { 
                return _hl7v3batchidext;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3batchidext, value, "hl7v3batchidext");
            }
        }
        
        /// <summary>
        /// The 'hl7v3envelopeid' property, mapping to the 'hl7v3envelopeid' database column.
        /// </summary>
        public long hl7v3envelopeid 
        {
            get
            { 
                return _hl7v3envelopeid;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3envelopeid, value, "hl7v3envelopeid");
            }
        }
        
        /// <summary>
        /// The 'hl7v3transmissionqty' property, mapping to the 'hl7v3transmissionqty' database column.
        /// </summary>
        public long hl7v3transmissionqty 
        {
            get
            { 
                return _hl7v3transmissionqty;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3transmissionqty, value, "hl7v3transmissionqty");
            }
        }
        
        /// <summary>
        /// The 'hl7v3refcontrolid' property, mapping to the 'hl7v3refcontrolid' database column.
        /// </summary>
        public string hl7v3refcontrolid 
        {
            get
            { 
                return _hl7v3refcontrolid;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3refcontrolid, value, "hl7v3refcontrolid");
            }
        }
        
        /// <summary>
        /// The 'hl7v3interactionidext' property, mapping to the 'hl7v3interactionidext' database column.
        /// </summary>
        public string hl7v3interactionidext 
        {
            get
            { 
                return _hl7v3interactionidext;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3interactionidext, value, "hl7v3interactionidext");
            }
        }
        
        /// <summary>
        /// The 'hl7v3interactionidroot' property, mapping to the 'hl7v3interactionidroot' database column.
        /// </summary>
        public string hl7v3interactionidroot 
        {
            get
            { 
                return _hl7v3interactionidroot;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3interactionidroot, value, "hl7v3interactionidroot");
            }
        }
        
        /// <summary>
        /// The 'hl7v3versioncode' property, mapping to the 'hl7v3versioncode' database column.
        /// </summary>
        public string hl7v3versioncode 
        {
            get
            { 
                return _hl7v3versioncode;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3versioncode, value, "hl7v3versioncode");
            }
        }
        
        /// <summary>
        /// The 'hl7v3responsemodecode' property, mapping to the 'hl7v3responsemodecode' database column.
        /// </summary>
        public string hl7v3responsemodecode 
        {
            get
            { 
                return _hl7v3responsemodecode;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3responsemodecode, value, "hl7v3responsemodecode");
            }
        }
        
        /// <summary>
        /// The 'hl7v3accackcode' property, mapping to the 'hl7v3accackcode' database column.
        /// </summary>
        public string hl7v3accackcode 
        {
            get
            { 
                return _hl7v3accackcode;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3accackcode, value, "hl7v3accackcode");
            }
        }
        
        /// <summary>
        /// The 'hl7v3securitytext' property, mapping to the 'hl7v3securitytext' database column.
        /// </summary>
        public string hl7v3securitytext 
        {
            get
            { 
                return _hl7v3securitytext;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3securitytext, value, "hl7v3securitytext");
            }
        }
        
        /// <summary>
        /// The 'hl7v3name' property, mapping to the 'hl7v3name' database column.
        /// </summary>
        public string hl7v3name 
        {
            get
            { 
                return _hl7v3name;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3name, value, "hl7v3name");
            }
        }
        
        /// <summary>
        /// The 'hl7v3isbatch' property, mapping to the 'hl7v3isbatch' database column.
        /// </summary>
        public long hl7v3isbatch 
        {
            get
            { 
                return _hl7v3isbatch;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3isbatch, value, "hl7v3isbatch");
            }
        }
        
        /// <summary>
        /// The 'hl7v3checksum' property, mapping to the 'hl7v3checksum' database column.
        /// </summary>
        public string hl7v3checksum 
        {
            get
            { 
                return _hl7v3checksum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3checksum, value, "hl7v3checksum");
            }
        }
        
        /// <summary>
        /// The 'hl7v3adaptertype' property, mapping to the 'hl7v3adaptertype' database column.
        /// </summary>
        public string hl7v3adaptertype 
        {
            get
            { 
                return _hl7v3adaptertype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3adaptertype, value, "hl7v3adaptertype");
            }
        }
        
        /// <summary>
        /// The 'hl7v3statuscode' property, mapping to the 'hl7v3statuscode' database column.
        /// </summary>
        public long hl7v3statuscode 
        {
            get
            { 
                return _hl7v3statuscode;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3statuscode, value, "hl7v3statuscode");
            }
        }
        
        /// <summary>
        /// The 'hl7v3zoneocrform' property, mapping to the 'hl7v3zoneocrform' database column.
        /// </summary>
        public long hl7v3zoneocrform 
        {
            get
            { 
                return _hl7v3zoneocrform;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3zoneocrform, value, "hl7v3zoneocrform");
            }
        }
        
        /// <summary>
        /// The 'hl7v3adapterurl' property, mapping to the 'hl7v3adapterurl' database column.
        /// </summary>
        public string hl7v3adapterurl 
        {
            get
            { 
                return _hl7v3adapterurl;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3adapterurl, value, "hl7v3adapterurl");
            }
        }
        
        /// <summary>
        /// The 'hl7v3machinename' property, mapping to the 'hl7v3machinename' database column.
        /// </summary>
        public string hl7v3machinename 
        {
            get
            { 
                return _hl7v3machinename;
            }
            set
            {
                this.setFieldIfDifferent(ref this._hl7v3machinename, value, "hl7v3machinename");
            }
        }

        /// <summary>
        /// The 'createddate' property, mapping to the 'createddate' database column.
        /// </summary>
        public DateTime createddate 
        {
            get
            { 
                return _createddate;
            }
            set
            {
                this.setFieldIfDifferent(ref this._createddate, value, "createddate");
            }
        }

        /// <summary>
        /// The 'updateddate' property, mapping to the 'updateddate' database column.
        /// </summary>
        public DateTime updateddate 
        {
            get
            { 
                return _updateddate;
            }
            set
            {
                this.setFieldIfDifferent(ref this._updateddate, value, "updateddate");
            }
        }
        
        /// <summary>
        /// The 'updatedappname' property, mapping to the 'updatedappname' database column.
        /// </summary>
        public string updatedappname 
        {
            get
            { 
                return _updatedappname;
            }
            set
            {
                this.setFieldIfDifferent(ref this._updatedappname, value, "updatedappname");
            }
        }
        
        /// <summary>
        /// The 'createdappname' property, mapping to the 'createdappname' database column.
        /// </summary>
        public string createdappname 
        {
            get
            { 
                return _createdappname;
            }
            set
            {
                this.setFieldIfDifferent(ref this._createdappname, value, "createdappname");
            }
        }

        /// <summary>
        /// The name of the underlying database table, 'hl7v3batchq'.
        /// </summary>
        public static string TableName
        {
			get
            {
                // Two threads may both see null and both assign, but each writes the same type
                // name, so the result does not depend on which one wins.
                if (_tableName == null)
                {
                    // This yields the class name, which equals the table name only while the class
                    // keeps the name hl7v3batchq.
                    _tableName = typeof(hl7v3batchq).Name;
                }
                return _tableName;
            }
        }
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds each field by reference to its column definition. It covers all
			// 24 columns, matching Columns.All and initTableDef. Adding a column means adding it
			// in all four places: the field, Columns, ColumnNames and this mapping.
			builder.SetMapAction((objectMapper) =>
			{
				// Fields are mapped here, not properties, so these writes do not go through the
				// property setters.
				objectMapper.MapColumn(ref _hl7v3batchqnum, Columns.HL7V3BATCHQNUM);
				objectMapper.MapColumn(ref _hl7v3batchidroot, Columns.HL7V3BATCHIDROOT);
				objectMapper.MapColumn(ref _hl7v3batchidext, Columns.HL7V3BATCHIDEXT);
				objectMapper.MapColumn(ref _hl7v3envelopeid, Columns.HL7V3ENVELOPEID);
				objectMapper.MapColumn(ref _hl7v3transmissionqty, Columns.HL7V3TRANSMISSIONQTY);
				objectMapper.MapColumn(ref _hl7v3refcontrolid, Columns.HL7V3REFCONTROLID);
				objectMapper.MapColumn(ref _hl7v3interactionidext, Columns.HL7V3INTERACTIONIDEXT);
				objectMapper.MapColumn(ref _hl7v3interactionidroot, Columns.HL7V3INTERACTIONIDROOT);
				objectMapper.MapColumn(ref _hl7v3versioncode, Columns.HL7V3VERSIONCODE);
				objectMapper.MapColumn(ref _hl7v3responsemodecode, Columns.HL7V3RESPONSEMODECODE);
				objectMapper.MapColumn(ref _hl7v3accackcode, Columns.HL7V3ACCACKCODE);
				objectMapper.MapColumn(ref _hl7v3securitytext, Columns.HL7V3SECURITYTEXT);
				objectMapper.MapColumn(ref _hl7v3name, Columns.HL7V3NAME);
				objectMapper.MapColumn(ref _hl7v3isbatch, Columns.HL7V3ISBATCH);
				objectMapper.MapColumn(ref _hl7v3checksum, Columns.HL7V3CHECKSUM);
				objectMapper.MapColumn(ref _hl7v3adaptertype, Columns.HL7V3ADAPTERTYPE);
				objectMapper.MapColumn(ref _hl7v3statuscode, Columns.HL7V3STATUSCODE);
				objectMapper.MapColumn(ref _hl7v3zoneocrform, Columns.HL7V3ZONEOCRFORM);
				objectMapper.MapColumn(ref _hl7v3adapterurl, Columns.HL7V3ADAPTERURL);
				objectMapper.MapColumn(ref _hl7v3machinename, Columns.HL7V3MACHINENAME);
				objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
				objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
				objectMapper.MapColumn(ref _updatedappname, Columns.UPDATEDAPPNAME);
				objectMapper.MapColumn(ref _createdappname, Columns.CREATEDAPPNAME);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced. An object that already has a key keeps it, even a
			// negative one. Calling this twice on the same object therefore draws at most one
			// number from the shared counter. A caller who sets a key by hand before saving
			// bypasses the counter entirely.
			if (hl7v3batchqnum == 0)
			{
				// The number comes from the counter shared across the data source named by
				// dataSourceName. Using a different LegacyKeys entry would hand out numbers meant
				// for another table, which could break uniqueness of the primary key.
				// Assigning through the property, not the field, keeps the new key going through
				// setFieldIfDifferent like any other change to this column.
				hl7v3batchqnum = KeyGenerator.GenerateLegacyKey(
					dataSourceName,
					LegacyKeys.HL7v3BatchQNum);
			}
		}
		/// <summary>
		/// This returns false, so key generation follows the standard path, and the key for this
		/// table comes from SetMaxnumKey. The key column is declared with IsIdentity false, so the
		/// database does not generate it.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
        /// <summary>
        /// Instantiate a new <see cref="hl7v3batchq"/> object.
        /// </summary>
        public hl7v3batchq()
		{
		}
		
		/// <summary>
		/// This is called once from the _tableDef field initializer. Each column sets its stored
		/// field name in Property, and those names must match the private fields above.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The array size must equal the number of columns defined below: 24, indexes 0 through
			// 23. The index definitions also refer to entries by position, so inserting or
			// reordering columns here means rechecking the indexDefs lines.
			ColumnDefinition[] colDefs = new ColumnDefinition[24];
			
			colDefs[0] = new ColumnDefinition("hl7v3batchqnum", DataType.Integer );
			colDefs[0].Property = "_hl7v3batchqnum";
			// This is the only primary column. Index hl7v3batchq1 below makes it unique as well.
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			// This is the only column with a nonzero MaxNumKey, tying the key column to the legacy
			// counter used in SetMaxnumKey. Every other column uses 0.
			colDefs[0].MaxNumKey = 625;
			
			// Most text columns are declared with length 50. Only hl7v3securitytext and
			// hl7v3adapterurl allow 255. Nothing in this class checks value lengths before saving.
			colDefs[1] = new ColumnDefinition("hl7v3batchidroot", DataType.Char, 50 );
			colDefs[1].Property = "_hl7v3batchidroot";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			
			colDefs[2] = new ColumnDefinition("hl7v3batchidext", DataType.Char, 50 );
			colDefs[2].Property = "_hl7v3batchidext";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			
			colDefs[3] = new ColumnDefinition("hl7v3envelopeid", DataType.Integer );
			colDefs[3].Property = "_hl7v3envelopeid";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			
			colDefs[4] = new ColumnDefinition("hl7v3transmissionqty", DataType.Integer );
			colDefs[4].Property = "_hl7v3transmissionqty";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
			
			colDefs[5] = new ColumnDefinition("hl7v3refcontrolid", DataType.Char, 50 );
			colDefs[5].Property = "_hl7v3refcontrolid";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
			
			colDefs[6] = new ColumnDefinition("hl7v3interactionidext", DataType.Char, 50 );
			colDefs[6].Property = "_hl7v3interactionidext";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
			
			colDefs[7] = new ColumnDefinition("hl7v3interactionidroot", DataType.Char, 50 );
			colDefs[7].Property = "_hl7v3interactionidroot";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;
			
			colDefs[8] = new ColumnDefinition("hl7v3versioncode", DataType.Char, 50 );
			colDefs[8].Property = "_hl7v3versioncode";
			colDefs[8].IsPrimary = false;
			colDefs[8].IsIdentity = false;
			colDefs[8].MaxNumKey = 0;
			
			colDefs[9] = new ColumnDefinition("hl7v3responsemodecode", DataType.Char, 50 );
			colDefs[9].Property = "_hl7v3responsemodecode";
			colDefs[9].IsPrimary = false;
			colDefs[9].IsIdentity = false;
			colDefs[9].MaxNumKey = 0;
			
			colDefs[10] = new ColumnDefinition("hl7v3accackcode", DataType.Char, 50 );
			colDefs[10].Property = "_hl7v3accackcode";
			colDefs[10].IsPrimary = false;
			colDefs[10].IsIdentity = false;
			colDefs[10].MaxNumKey = 0;
			
			// This is one of the two 255-length text columns; the other is hl7v3adapterurl.
			colDefs[11] = new ColumnDefinition("hl7v3securitytext", DataType.Char, 255 );
			colDefs[11].Property = "_hl7v3securitytext";
			colDefs[11].IsPrimary = false;
			colDefs[11].IsIdentity = false;
			colDefs[11].MaxNumKey = 0;
			
			colDefs[12] = new ColumnDefinition("hl7v3name", DataType.Char, 50 );
			colDefs[12].Property = "_hl7v3name";
			colDefs[12].IsPrimary = false;
			colDefs[12].IsIdentity = false;
			colDefs[12].MaxNumKey = 0;
			
			colDefs[13] = new ColumnDefinition("hl7v3isbatch", DataType.Integer );
			colDefs[13].Property = "_hl7v3isbatch";
			colDefs[13].IsPrimary = false;
			colDefs[13].IsIdentity = false;
			colDefs[13].MaxNumKey = 0;
			
			colDefs[14] = new ColumnDefinition("hl7v3checksum", DataType.Char, 50 );
			colDefs[14].Property = "_hl7v3checksum";
			colDefs[14].IsPrimary = false;
			colDefs[14].IsIdentity = false;
			colDefs[14].MaxNumKey = 0;
			
			colDefs[15] = new ColumnDefinition("hl7v3adaptertype", DataType.Char, 50 );
			colDefs[15].Property = "_hl7v3adaptertype";
			colDefs[15].IsPrimary = false;
			colDefs[15].IsIdentity = false;
			colDefs[15].MaxNumKey = 0;
			
			// Position 16 is referenced by index hl7v3batchq2, so this column must stay at this
			// slot or that index definition must change with it.
			colDefs[16] = new ColumnDefinition("hl7v3statuscode", DataType.Integer );
			colDefs[16].Property = "_hl7v3statuscode";
			colDefs[16].IsPrimary = false;
			colDefs[16].IsIdentity = false;
			colDefs[16].MaxNumKey = 0;
			
			colDefs[17] = new ColumnDefinition("hl7v3zoneocrform", DataType.Integer );
			colDefs[17].Property = "_hl7v3zoneocrform";
			colDefs[17].IsPrimary = false;
			colDefs[17].IsIdentity = false;
			colDefs[17].MaxNumKey = 0;
			
			colDefs[18] = new ColumnDefinition("hl7v3adapterurl", DataType.Char, 255 );
			colDefs[18].Property = "_hl7v3adapterurl";
			colDefs[18].IsPrimary = false;
			colDefs[18].IsIdentity = false;
			colDefs[18].MaxNumKey = 0;
			
			colDefs[19] = new ColumnDefinition("hl7v3machinename", DataType.Char, 50 );
			colDefs[19].Property = "_hl7v3machinename";
			colDefs[19].IsPrimary = false;
			colDefs[19].IsIdentity = false;
			colDefs[19].MaxNumKey = 0;
			
			// Both date columns use DataType.DateTime with no length. Their default value comes
			// from Common.Default, not from the database.
			colDefs[20] = new ColumnDefinition("createddate", DataType.DateTime );
			colDefs[20].Property = "_createddate";
			colDefs[20].IsPrimary = false;
			colDefs[20].IsIdentity = false;
			colDefs[20].MaxNumKey = 0;
			
			colDefs[21] = new ColumnDefinition("updateddate", DataType.DateTime );
			colDefs[21].Property = "_updateddate";
			colDefs[21].IsPrimary = false;
			colDefs[21].IsIdentity = false;
			colDefs[21].MaxNumKey = 0;
			
			colDefs[22] = new ColumnDefinition("updatedappname", DataType.Char, 50 );
			colDefs[22].Property = "_updatedappname";
			colDefs[22].IsPrimary = false;
			colDefs[22].IsIdentity = false;
			colDefs[22].MaxNumKey = 0;
			
			colDefs[23] = new ColumnDefinition("createdappname", DataType.Char, 50 );
			colDefs[23].Property = "_createdappname";
			colDefs[23].IsPrimary = false;
			colDefs[23].IsIdentity = false;
			colDefs[23].MaxNumKey = 0;

			IndexDefinition[] indexDefs = new IndexDefinition[2];
			
			// This is a unique index on the key column alone, colDefs[0], placed in the Document
			// space like the table.
			indexDefs[0] = new IndexDefinition("hl7v3batchq1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Document  );
			indexDefs[0].IsUnique = true;
					
			// This is a non-unique index on hl7v3statuscode via colDefs[16]. Many rows may share a
			// status. If the column order above changes, this index silently points at whichever
			// column lands at position 16.
			indexDefs[1] = new IndexDefinition("hl7v3batchq2", new ColumnDefinition[] { colDefs[16] }, DbSpace.Document  );
			
			// The table name here is a literal. Renaming the class changes TableName but not this
			// definition, so the two would then differ.
			return new TableDefinition("hl7v3batchq", colDefs, indexDefs, DbSpace.Document, typeof(hl7v3batchq), "dranerel" );
		}

    }
}
