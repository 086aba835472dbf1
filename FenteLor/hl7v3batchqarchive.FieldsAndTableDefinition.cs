/*
 * Maps one row of the hl7v3batchqarchive table onto an object. Twenty-six private fields hold the
 * column values, and public properties read them and send every write through setFieldIfDifferent
 * along with the column's name. InitializeColumns gives the mapper a ref to each field so it can
 * read and write the fields directly. initTableDef builds the shared schema once (column types,
 * lengths, the primary key and a unique index), and GetTableDefinition returns that schema to the
 * base class. SetMaxnumKey fills the primary key from the legacy key generator only while the key
 * is still zero, so a caller that wants a generated key must call it before setting the key any
 * other way.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    public sealed partial class hl7v3batchqarchive
    {
        /// <summary>
        /// Primary key of the row. A value of 0 means no key has been assigned yet, which is the
        /// case SetMaxnumKey checks for. None of the long fields has an initializer, so each starts
        /// at 0.
        /// </summary>
        private long _hl7v3bqarchivenum;
        private long _hl7v3batchqnum;
        /// <summary>
        /// Every string field starts at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a
        /// freshly constructed object already carries that shared default in each text column until
        /// a value is set or mapped in.
        /// </summary>
        private string _hl7v3batchidroot = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3batchidext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _hl7v3envelopeid;
        private long _hl7v3transmissionqty;
        private string _hl7v3refcontrolid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3interactionidext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3interactionidroot = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3versioncode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3responsemodecode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3accackcode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3securitytext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3name = Common.Default.ONBASE_DEFAULT_STRING;
        private long _hl7v3isbatch;
        private string _hl7v3checksum = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3adaptertype = Common.Default.ONBASE_DEFAULT_STRING;
        private long _hl7v3statuscode;
        private string _hl7v3adapterurl = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3machinename = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The three date fields start at Common.Default.ONBASE_DEFAULT_DATETIME instead of
        /// DateTime's own default, in the same way the string fields use a shared default.
        /// </summary>
        private DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _createdappname = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _updateddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _updatedappname = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _archiveddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _archivedappname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Cache for TableName. It has no initializer, so it stays null until the getter first
        /// runs. Being static, it holds one value for all instances.
        /// </summary>
        private static string _tableName;

        public hl7v3batchqarchive()
        {
        }

        /// <summary>
        /// Returns the static definition built by initTableDef, so every instance hands the base
        /// class the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// Primary key property. SetMaxnumKey writes it through this setter, and initTableDef
        /// builds the unique index on its column.
        /// </summary>
        public long hl7v3bqarchivenum
        {
            get { return _hl7v3bqarchivenum; }
            // The third argument is the column name and must equal ColumnNames.HL7V3BQARCHIVENUM.
            // Every setter in this class follows that pattern. A renamed column needs its string
            // changed here as well as in ColumnNames, and the compiler will not catch a mismatch.
            set { setFieldIfDifferent(ref _hl7v3bqarchivenum, value, "hl7v3bqarchivenum"); }
        }

        public long hl7v3batchqnum
        {
            get { return _hl7v3batchqnum; }
            set { setFieldIfDifferent(ref _hl7v3batchqnum, value, "hl7v3batchqnum"); }
        }

        public string hl7v3batchidroot
        {
            get { return _hl7v3batchidroot; }
            set { setFieldIfDifferent(ref _hl7v3batchidroot, value, "hl7v3batchidroot"); }
        }

        public string hl7v3batchidext
        {
            get { return _hl7v3batchidext; }
            set { setFieldIfDifferent(ref _hl7v3batchidext, value, "hl7v3batchidext"); }
        }

        public long hl7v3envelopeid
        {
            get { return _hl7v3envelopeid; }
            set { setFieldIfDifferent(ref _hl7v3envelopeid, value, "hl7v3envelopeid"); }
        }

        public long hl7v3transmissionqty
        {
            get { return _hl7v3transmissionqty; }
            set { setFieldIfDifferent(ref _hl7v3transmissionqty, value, "hl7v3transmissionqty"); }
        }

        public string hl7v3refcontrolid
        {
            get { return _hl7v3refcontrolid; }
            set { setFieldIfDifferent(ref _hl7v3refcontrolid, value, "hl7v3refcontrolid"); }
        }

        public string hl7v3interactionidext
        {
            get { return _hl7v3interactionidext; }
            set { setFieldIfDifferent(ref _hl7v3interactionidext, value, "hl7v3interactionidext"); }
        }

        public string hl7v3interactionidroot
        {
            get { return _hl7v3interactionidroot; }
            set { setFieldIfDifferent(ref _hl7v3interactionidroot, value, "hl7v3interactionidroot"); }
        }

        public string hl7v3versioncode
        {
            get { return _hl7v3versioncode; }
            set { setFieldIfDifferent(ref _hl7v3versioncode, value, "hl7v3versioncode"); }
        }

        public string hl7v3responsemodecode
        {
            get { return _hl7v3responsemodecode; }
            set { setFieldIfDifferent(ref _hl7v3responsemodecode, value, "hl7v3responsemodecode"); }
        }

        public string hl7v3accackcode
        {
            get { return _hl7v3accackcode; }
            set { setFieldIfDifferent(ref _hl7v3accackcode, value, "hl7v3accackcode"); }
        }

        public string hl7v3securitytext
        {
            get { return _hl7v3securitytext; }
            set { setFieldIfDifferent(ref _hl7v3securitytext, value, "hl7v3securitytext"); }
        }

        public string hl7v3name
        {
            get { return _hl7v3name; }
            set { setFieldIfDifferent(ref _hl7v3name, value, "hl7v3name"); }
        }

        public long hl7v3isbatch
        {
            get { return _hl7v3isbatch; }
            set { setFieldIfDifferent(ref _hl7v3isbatch, value, "hl7v3isbatch"); }
        }

        public string hl7v3checksum
        {
            get { return _hl7v3checksum; }
            set { setFieldIfDifferent(ref _hl7v3checksum, value, "hl7v3checksum"); }
        }

        public string hl7v3adaptertype
        {
            get { return _hl7v3adaptertype; }
            set { setFieldIfDifferent(ref _hl7v3adaptertype, value, "hl7v3adaptertype"); }
        }

        public long hl7v3statuscode
        {
            get { return _hl7v3statuscode; }
            set { setFieldIfDifferent(ref _hl7v3statuscode, value, "hl7v3statuscode"); }
        }

        public string hl7v3adapterurl
        {
            get { return _hl7v3adapterurl; }
            set { setFieldIfDifferent(ref _hl7v3adapterurl, value, "hl7v3adapterurl"); }
        }

        public string hl7v3machinename
        {
            get { return _hl7v3machinename; }
            set { setFieldIfDifferent(ref _hl7v3machinename, value, "hl7v3machinename"); }
        }

        public DateTime createddate
        {
            get { return _createddate; }
            set { setFieldIfDifferent(ref _createddate, value, "createddate"); }
        }

        public string createdappname
        {
            get { return _createdappname; }
            set { setFieldIfDifferent(ref _createdappname, value, "createdappname"); }
        }

        public DateTime updateddate
        {
            get { return _updateddate; }
            set { setFieldIfDifferent(ref _updateddate, value, "updateddate"); }
        }

        public string updatedappname
        {
            get { return _updatedappname; }
            set { setFieldIfDifferent(ref _updatedappname, value, "updatedappname"); }
        }

        public DateTime archiveddate
        {
            get { return _archiveddate; }
            set { setFieldIfDifferent(ref _archiveddate, value, "archiveddate"); }
        }

        public string archivedappname
        {
            get { return _archivedappname; }
            set { setFieldIfDifferent(ref _archivedappname, value, "archivedappname"); }
        }

        /// <summary>
        /// Lazily caches the table name. typeof(...).Name yields the unqualified class name,
        /// hl7v3batchqarchive, which equals the name passed to the TableDefinition constructor in
        /// initTableDef. Renaming the class would change this value but not that constructor
        /// argument.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Only the first call computes the name; later calls return the cached string.
                if (_tableName == null)
                {
                    _tableName = typeof(hl7v3batchqarchive).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate instead of mapping right away. The delegate closes over this
        /// instance, so whenever the builder invokes it, the mapper receives refs to this object's
        /// own fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Passing the field by ref lets the mapper read or write the backing field itself,
                // so values moved this way bypass the property setters and setFieldIfDifferent.
                // Adding a column needs a field, a property, a MapColumn call here, and matching
                // entries in ColumnNames, Columns, Columns.All and initTableDef.
                objectMapper.MapColumn(ref _hl7v3bqarchivenum, Columns.HL7V3BQARCHIVENUM);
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
                objectMapper.MapColumn(ref _hl7v3adapterurl, Columns.HL7V3ADAPTERURL);
                objectMapper.MapColumn(ref _hl7v3machinename, Columns.HL7V3MACHINENAME);
                objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
                objectMapper.MapColumn(ref _createdappname, Columns.CREATEDAPPNAME);
                objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
                objectMapper.MapColumn(ref _updatedappname, Columns.UPDATEDAPPNAME);
                objectMapper.MapColumn(ref _archiveddate, Columns.ARCHIVEDDATE);
                objectMapper.MapColumn(ref _archivedappname, Columns.ARCHIVEDAPPNAME);
            }             );
        }

        /// <summary>
        /// Gives a new row its primary key. A row that already has a nonzero key, say one loaded
        /// with key 1234, keeps it. A fresh object whose key is still 0 gets a key from the legacy
        /// generator for the data source named by dataSourceName.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero serves as the unassigned marker because the field defaults to 0 and the
            // constructor sets nothing. A caller that sets the key by hand before this call
            // prevents generation.
            if (hl7v3bqarchivenum == 0)
            {
                // The key comes from the legacy generator for this table's key entry, scoped to
                // the named data source.
                // Assigned through the property, so the change passes through setFieldIfDifferent
                // like any other edit.
                hl7v3bqarchivenum = global::FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.HL7v3BQArchiveNum);
            }
        }

        /// <summary>
        /// Returns a constant false, declaring that keys for this table are not produced by a
        /// non-standard scheme.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the schema once. It runs from the static initializer of _tableDef, during type
        /// initialization. It must not read Columns, because the static fields of Columns read
        /// _tableDef and would see it still null at that moment.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each Property string names the private backing field, not the public property, and
            // must match it exactly, since nothing checks it at compile time. Only this column is
            // primary and only it has a nonzero MaxNumKey. IsIdentity is false, which fits the key
            // being assigned in code by SetMaxnumKey.
            var hl7v3bqarchivenumColumn = new ColumnDefinition(ColumnNames.HL7V3BQARCHIVENUM, DataType.Integer)
            {
                Property = "_hl7v3bqarchivenum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 626
            };
            // Integer columns map to long fields. All columns after the first repeat the same
            // flags: IsPrimary false, IsIdentity false and MaxNumKey 0.
            var hl7v3batchqnumColumn = new ColumnDefinition(ColumnNames.HL7V3BATCHQNUM, DataType.Integer)
            {
                Property = "_hl7v3batchqnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // For Char columns the third argument is the maximum length. The text columns take 50,
            // except the security text and adapter URL columns, which take 255.
            var hl7v3batchidrootColumn = new ColumnDefinition(ColumnNames.HL7V3BATCHIDROOT, DataType.Char, 50)
            {
                Property = "_hl7v3batchidroot",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3batchidextColumn = new ColumnDefinition(ColumnNames.HL7V3BATCHIDEXT, DataType.Char, 50)
            {
                Property = "_hl7v3batchidext",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3envelopeidColumn = new ColumnDefinition(ColumnNames.HL7V3ENVELOPEID, DataType.Integer)
            {
                Property = "_hl7v3envelopeid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3transmissionqtyColumn = new ColumnDefinition(ColumnNames.HL7V3TRANSMISSIONQTY, DataType.Integer)
            {
                Property = "_hl7v3transmissionqty",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3refcontrolidColumn = new ColumnDefinition(ColumnNames.HL7V3REFCONTROLID, DataType.Char, 50)
            {
                Property = "_hl7v3refcontrolid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3interactionidextColumn = new ColumnDefinition(ColumnNames.HL7V3INTERACTIONIDEXT, DataType.Char, 50)
            {
                Property = "_hl7v3interactionidext",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3interactionidrootColumn = new ColumnDefinition(ColumnNames.HL7V3INTERACTIONIDROOT, DataType.Char, 50)
            {
                Property = "_hl7v3interactionidroot",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3versioncodeColumn = new ColumnDefinition(ColumnNames.HL7V3VERSIONCODE, DataType.Char, 50)
            {
                Property = "_hl7v3versioncode",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3responsemodecodeColumn = new ColumnDefinition(ColumnNames.HL7V3RESPONSEMODECODE, DataType.Char, 50)
            {
                Property = "_hl7v3responsemodecode",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3accackcodeColumn = new ColumnDefinition(ColumnNames.HL7V3ACCACKCODE, DataType.Char, 50)
            {
                Property = "_hl7v3accackcode",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3securitytextColumn = new ColumnDefinition(ColumnNames.HL7V3SECURITYTEXT, DataType.Char, 255)
            {
                Property = "_hl7v3securitytext",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3nameColumn = new ColumnDefinition(ColumnNames.HL7V3NAME, DataType.Char, 50)
            {
                Property = "_hl7v3name",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3isbatchColumn = new ColumnDefinition(ColumnNames.HL7V3ISBATCH, DataType.Integer)
            {
                Property = "_hl7v3isbatch",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3checksumColumn = new ColumnDefinition(ColumnNames.HL7V3CHECKSUM, DataType.Char, 50)
            {
                Property = "_hl7v3checksum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3adaptertypeColumn = new ColumnDefinition(ColumnNames.HL7V3ADAPTERTYPE, DataType.Char, 50)
            {
                Property = "_hl7v3adaptertype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3statuscodeColumn = new ColumnDefinition(ColumnNames.HL7V3STATUSCODE, DataType.Integer)
            {
                Property = "_hl7v3statuscode",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3adapterurlColumn = new ColumnDefinition(ColumnNames.HL7V3ADAPTERURL, DataType.Char, 255)
            {
                Property = "_hl7v3adapterurl",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var hl7v3machinenameColumn = new ColumnDefinition(ColumnNames.HL7V3MACHINENAME, DataType.Char, 50)
            {
                Property = "_hl7v3machinename",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // DateTime columns, like Integer columns, take no length argument.
            var createddateColumn = new ColumnDefinition(ColumnNames.CREATEDDATE, DataType.DateTime)
            {
                Property = "_createddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var createdappnameColumn = new ColumnDefinition(ColumnNames.CREATEDAPPNAME, DataType.Char, 50)
            {
                Property = "_createdappname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var updateddateColumn = new ColumnDefinition(ColumnNames.UPDATEDDATE, DataType.DateTime)
            {
                Property = "_updateddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var updatedappnameColumn = new ColumnDefinition(ColumnNames.UPDATEDAPPNAME, DataType.Char, 50)
            {
                Property = "_updatedappname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var archiveddateColumn = new ColumnDefinition(ColumnNames.ARCHIVEDDATE, DataType.DateTime)
            {
                Property = "_archiveddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var archivedappnameColumn = new ColumnDefinition(ColumnNames.ARCHIVEDAPPNAME, DataType.Char, 50)
            {
                Property = "_archivedappname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Unique index on the primary key column alone, placed in DbSpace.Index like the table
            // itself. It is the only index passed to the table definition.
            var humanReadableIndex = new IndexDefinition("hl7v3batchqarchive1", new[] { hl7v3bqarchivenumColumn }, DbSpace.Index)
            {
                IsUnique = true
            };

            // The column order here matches Columns.All and the map action. The trailing arguments
            // give the index space, the record type used for rows, and the "dranerel" string as passed.
            var tableDef = new TableDefinition("hl7v3batchqarchive",
                                               new[]
                                               {
                                                   hl7v3bqarchivenumColumn,
                                                   hl7v3batchqnumColumn,
                                                   hl7v3batchidrootColumn,
                                                   hl7v3batchidextColumn,
                                                   hl7v3envelopeidColumn,
                                                   hl7v3transmissionqtyColumn,
                                                   hl7v3refcontrolidColumn,
                                                   hl7v3interactionidextColumn,
                                                   hl7v3interactionidrootColumn,
                                                   hl7v3versioncodeColumn,
                                                   hl7v3responsemodecodeColumn,
                                                   hl7v3accackcodeColumn,
                                                   hl7v3securitytextColumn,
                                                   hl7v3nameColumn,
                                                   hl7v3isbatchColumn,
                                                   hl7v3checksumColumn,
                                                   hl7v3adaptertypeColumn,
                                                   hl7v3statuscodeColumn,
                                                   hl7v3adapterurlColumn,
                                                   hl7v3machinenameColumn,
                                                   createddateColumn,
                                                   createdappnameColumn,
                                                   updateddateColumn,
                                                   updatedappnameColumn,
                                                   archiveddateColumn,
                                                   archivedappnameColumn
                                               },
                                               new[] { humanReadableIndex },
                                               DbSpace.Index,
                                               typeof(hl7v3batchqarchive),
                                               "dranerel");

            // The result is stored in the static _tableDef and reused by GetTableDefinition and by
            // every field of Columns.
            return tableDef;
        }
    }
}
