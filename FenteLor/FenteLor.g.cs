using Meldanix.Data;

namespace FenteLor
{
    [System.Serializable]
    public sealed class hl7v3messageqarchive : DataObject
    {
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition hl7v3mqarchivenum;
            ColumnDefinition hl7v3messageqnum;
            ColumnDefinition hl7v3batchqnum;
            ColumnDefinition hlv3messageidroot;
            ColumnDefinition hlv3messageidext;
            ColumnDefinition hlv3refcontrolid;
            ColumnDefinition hl7v3interactionext;
            ColumnDefinition hl7v3interactionroot;
            ColumnDefinition hl7v3processingcode;
            ColumnDefinition hl7v3versioncode;
            ColumnDefinition hl7v3accackcode;
            ColumnDefinition hl7v3responsemodecode;
            ColumnDefinition hl7v3processingmodecode;
            ColumnDefinition hl7v3messagesequence;
            ColumnDefinition hl7v3lastexecutediapid;
            ColumnDefinition hl7v3checksum;
            ColumnDefinition hl7v3adaptertype;
            ColumnDefinition hl7v3adapterurl;
            ColumnDefinition hl7v3statuscode;
            ColumnDefinition createddate;
            ColumnDefinition createdappname;
            ColumnDefinition updateddate;
            ColumnDefinition updatedappname;
            ColumnDefinition archiveddate;
            ColumnDefinition archivedappname;

            // setup the column defs
            hl7v3mqarchivenum = new ColumnDefinition("hl7v3mqarchivenum", Meldanix.Data.DataType.Integer);
            hl7v3mqarchivenum.Property = "_hl7v3mqarchivenum";
            hl7v3mqarchivenum.IsPrimary = true;
            hl7v3mqarchivenum.IsIdentity = false;
            hl7v3mqarchivenum.MaxNumKey = 630;
            hl7v3messageqnum = new ColumnDefinition("hl7v3messageqnum", Meldanix.Data.DataType.Integer);
            hl7v3messageqnum.Property = "_hl7v3messageqnum";
            hl7v3messageqnum.IsPrimary = false;
            hl7v3messageqnum.IsIdentity = false;
            hl7v3messageqnum.MaxNumKey = 0;
            hl7v3batchqnum = new ColumnDefinition("hl7v3batchqnum", Meldanix.Data.DataType.Integer);
            hl7v3batchqnum.Property = "_hl7v3batchqnum";
            hl7v3batchqnum.IsPrimary = false;
            hl7v3batchqnum.IsIdentity = false;
            hl7v3batchqnum.MaxNumKey = 0;
            hlv3messageidroot = new ColumnDefinition("hlv3messageidroot", Meldanix.Data.DataType.Char, 50L);
            hlv3messageidroot.Property = "_hlv3messageidroot";
            hlv3messageidroot.IsPrimary = false;
            hlv3messageidroot.IsIdentity = false;
            hlv3messageidroot.MaxNumKey = 0;
            hlv3messageidext = new ColumnDefinition("hlv3messageidext", Meldanix.Data.DataType.Char, 50L);
            hlv3messageidext.Property = "_hlv3messageidext";
            hlv3messageidext.IsPrimary = false;
            hlv3messageidext.IsIdentity = false;
            hlv3messageidext.MaxNumKey = 0;
            hlv3refcontrolid = new ColumnDefinition("hlv3refcontrolid", Meldanix.Data.DataType.Char, 50L);
            hlv3refcontrolid.Property = "_hlv3refcontrolid";
            hlv3refcontrolid.IsPrimary = false;
            hlv3refcontrolid.IsIdentity = false;
            hlv3refcontrolid.MaxNumKey = 0;
            hl7v3interactionext = new ColumnDefinition("hl7v3interactionext", Meldanix.Data.DataType.Char, 50L);
            hl7v3interactionext.Property = "_hl7v3interactionext";
            hl7v3interactionext.IsPrimary = false;
            hl7v3interactionext.IsIdentity = false;
            hl7v3interactionext.MaxNumKey = 0;
            hl7v3interactionroot = new ColumnDefinition("hl7v3interactionroot", Meldanix.Data.DataType.Char, 50L);
            hl7v3interactionroot.Property = "_hl7v3interactionroot";
            hl7v3interactionroot.IsPrimary = false;
            hl7v3interactionroot.IsIdentity = false;
            hl7v3interactionroot.MaxNumKey = 0;
            hl7v3processingcode = new ColumnDefinition("hl7v3processingcode", Meldanix.Data.DataType.Char, 50L);
            hl7v3processingcode.Property = "_hl7v3processingcode";
            hl7v3processingcode.IsPrimary = false;
            hl7v3processingcode.IsIdentity = false;
            hl7v3processingcode.MaxNumKey = 0;
            hl7v3versioncode = new ColumnDefinition("hl7v3versioncode", Meldanix.Data.DataType.Char, 50L);
            hl7v3versioncode.Property = "_hl7v3versioncode";
            hl7v3versioncode.IsPrimary = false;
            hl7v3versioncode.IsIdentity = false;
            hl7v3versioncode.MaxNumKey = 0;
            hl7v3accackcode = new ColumnDefinition("hl7v3accackcode", Meldanix.Data.DataType.Char, 50L);
            hl7v3accackcode.Property = "_hl7v3accackcode";
            hl7v3accackcode.IsPrimary = false;
            hl7v3accackcode.IsIdentity = false;
            hl7v3accackcode.MaxNumKey = 0;
            hl7v3responsemodecode = new ColumnDefinition("hl7v3responsemodecode", Meldanix.Data.DataType.Char, 50L);
            hl7v3responsemodecode.Property = "_hl7v3responsemodecode";
            hl7v3responsemodecode.IsPrimary = false;
            hl7v3responsemodecode.IsIdentity = false;
            hl7v3responsemodecode.MaxNumKey = 0;
            hl7v3processingmodecode = new ColumnDefinition("hl7v3processingmodecode", Meldanix.Data.DataType.Char, 50L);
            hl7v3processingmodecode.Property = "_hl7v3processingmodecode";
            hl7v3processingmodecode.IsPrimary = false;
            hl7v3processingmodecode.IsIdentity = false;
            hl7v3processingmodecode.MaxNumKey = 0;
            hl7v3messagesequence = new ColumnDefinition("hl7v3messagesequence", Meldanix.Data.DataType.Integer);
            hl7v3messagesequence.Property = "_hl7v3messagesequence";
            hl7v3messagesequence.IsPrimary = false;
            hl7v3messagesequence.IsIdentity = false;
            hl7v3messagesequence.MaxNumKey = 0;
            hl7v3lastexecutediapid = new ColumnDefinition("hl7v3lastexecutediapid", Meldanix.Data.DataType.Integer);
            hl7v3lastexecutediapid.Property = "_hl7v3lastexecutediapid";
            hl7v3lastexecutediapid.IsPrimary = false;
            hl7v3lastexecutediapid.IsIdentity = false;
            hl7v3lastexecutediapid.MaxNumKey = 0;
            hl7v3checksum = new ColumnDefinition("hl7v3checksum", Meldanix.Data.DataType.Char, 50L);
            hl7v3checksum.Property = "_hl7v3checksum";
            hl7v3checksum.IsPrimary = false;
            hl7v3checksum.IsIdentity = false;
            hl7v3checksum.MaxNumKey = 0;
            hl7v3adaptertype = new ColumnDefinition("hl7v3adaptertype", Meldanix.Data.DataType.Char, 50L);
            hl7v3adaptertype.Property = "_hl7v3adaptertype";
            hl7v3adaptertype.IsPrimary = false;
            hl7v3adaptertype.IsIdentity = false;
            hl7v3adaptertype.MaxNumKey = 0;
            hl7v3adapterurl = new ColumnDefinition("hl7v3adapterurl", Meldanix.Data.DataType.Char, 255L);
            hl7v3adapterurl.Property = "_hl7v3adapterurl";
            hl7v3adapterurl.IsPrimary = false;
            hl7v3adapterurl.IsIdentity = false;
            hl7v3adapterurl.MaxNumKey = 0;
            hl7v3statuscode = new ColumnDefinition("hl7v3statuscode", Meldanix.Data.DataType.Integer);
            hl7v3statuscode.Property = "_hl7v3statuscode";
            hl7v3statuscode.IsPrimary = false;
            hl7v3statuscode.IsIdentity = false;
            hl7v3statuscode.MaxNumKey = 0;
            createddate = new ColumnDefinition("createddate", Meldanix.Data.DataType.DateTime);
            createddate.Property = "_createddate";
            createddate.IsPrimary = false;
            createddate.IsIdentity = false;
            createddate.MaxNumKey = 0;
            createdappname = new ColumnDefinition("createdappname", Meldanix.Data.DataType.Char, 50L);
            createdappname.Property = "_createdappname";
            createdappname.IsPrimary = false;
            createdappname.IsIdentity = false;
            createdappname.MaxNumKey = 0;
            updateddate = new ColumnDefinition("updateddate", Meldanix.Data.DataType.DateTime);
            updateddate.Property = "_updateddate";
            updateddate.IsPrimary = false;
            updateddate.IsIdentity = false;
            updateddate.MaxNumKey = 0;
            updatedappname = new ColumnDefinition("updatedappname", Meldanix.Data.DataType.Char, 50L);
            updatedappname.Property = "_updatedappname";
            updatedappname.IsPrimary = false;
            updatedappname.IsIdentity = false;
            updatedappname.MaxNumKey = 0;
            archiveddate = new ColumnDefinition("archiveddate", Meldanix.Data.DataType.DateTime);
            archiveddate.Property = "_archiveddate";
            archiveddate.IsPrimary = false;
            archiveddate.IsIdentity = false;
            archiveddate.MaxNumKey = 0;
            archivedappname = new ColumnDefinition("archivedappname", Meldanix.Data.DataType.Char, 50L);
            archivedappname.Property = "_archivedappname";
            archivedappname.IsPrimary = false;
            archivedappname.IsIdentity = false;
            archivedappname.MaxNumKey = 0;

            // set up the index defs
            IndexDefinition[] IndexesForhl7v3messageqarchive = new IndexDefinition[1];
            IndexesForhl7v3messageqarchive[0] = new IndexDefinition("hl7v3messageqarchive1", new ColumnDefinition[] { hl7v3mqarchivenum }, Meldanix.Data.DbSpace.DRANEREL);
            IndexesForhl7v3messageqarchive[0].IsUnique = true;

            // set up the table def

            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                hl7v3mqarchivenum,
                hl7v3messageqnum,
                hl7v3batchqnum,
                hlv3messageidroot,
                hlv3messageidext,
                hlv3refcontrolid,
                hl7v3interactionext,
                hl7v3interactionroot,
                hl7v3processingcode,
                hl7v3versioncode,
                hl7v3accackcode,
                hl7v3responsemodecode,
                hl7v3processingmodecode,
                hl7v3messagesequence,
                hl7v3lastexecutediapid,
                hl7v3checksum,
                hl7v3adaptertype,
                hl7v3adapterurl,
                hl7v3statuscode,
                createddate,
                createdappname,
                updateddate,
                updatedappname,
                archiveddate,
                archivedappname
            };

            return new TableDefinition("hl7v3messageqarchive", columns, IndexesForhl7v3messageqarchive, Meldanix.Data.DbSpace.DRANEREL, typeof(hl7v3messageqarchive), "dranerel");
        }

        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _hl7v3mqarchivenum;
        private long _hl7v3messageqnum;
        private long _hl7v3batchqnum;
        private string _hlv3messageidroot = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hlv3messageidext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hlv3refcontrolid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3interactionext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3interactionroot = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3processingcode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3versioncode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3accackcode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3responsemodecode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3processingmodecode = Common.Default.ONBASE_DEFAULT_STRING;
        private long _hl7v3messagesequence;
        private long _hl7v3lastexecutediapid;
        private string _hl7v3checksum = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3adaptertype = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3adapterurl = Common.Default.ONBASE_DEFAULT_STRING;
        private long _hl7v3statuscode;

        private System.DateTime _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _createdappname = Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _updateddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _updatedappname = Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _archiveddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _archivedappname = Common.Default.ONBASE_DEFAULT_STRING;

        public long hl7v3mqarchivenum
        {
            get { return _hl7v3mqarchivenum; }
            set
            {
                setFieldIfDifferent(ref _hl7v3mqarchivenum, value, "hl7v3mqarchivenum");
            }
        }

        public long hl7v3messageqnum
        {
            get { return _hl7v3messageqnum; }
            set
            {
                setFieldIfDifferent(ref _hl7v3messageqnum, value, "hl7v3messageqnum");
            }
        }

        public long hl7v3batchqnum
        {
            get { return _hl7v3batchqnum; }
            set
            {
                setFieldIfDifferent(ref _hl7v3batchqnum, value, "hl7v3batchqnum");
            }
        }

        public string hlv3messageidroot
        {
            get { return _hlv3messageidroot; }
            set
            {
                setFieldIfDifferent(ref _hlv3messageidroot, value, "hlv3messageidroot");
            }
        }

        public string hlv3messageidext
        {
            get { return _hlv3messageidext; }
            set
            {
                setFieldIfDifferent(ref _hlv3messageidext, value, "hlv3messageidext");
            }
        }

        public string hlv3refcontrolid
        {
            get { return _hlv3refcontrolid; }
            set
            {
                setFieldIfDifferent(ref _hlv3refcontrolid, value, "hlv3refcontrolid");
            }
        }

        public string hl7v3interactionext
        {
            get { return _hl7v3interactionext; }
            set
            {
                setFieldIfDifferent(ref _hl7v3interactionext, value, "hl7v3interactionext");
            }
        }

        public string hl7v3interactionroot
        {
            get { return _hl7v3interactionroot; }
            set
            {
                setFieldIfDifferent(ref _hl7v3interactionroot, value, "hl7v3interactionroot");
            }
        }

        public string hl7v3processingcode
        {
            get { return _hl7v3processingcode; }
            set
            {
                setFieldIfDifferent(ref _hl7v3processingcode, value, "hl7v3processingcode");
            }
        }

        public string hl7v3versioncode
        {
            get { return _hl7v3versioncode; }
            set
            {
                setFieldIfDifferent(ref _hl7v3versioncode, value, "hl7v3versioncode");
            }
        }

        public string hl7v3accackcode
        {
            get { return _hl7v3accackcode; }
            set
            {
                setFieldIfDifferent(ref _hl7v3accackcode, value, "hl7v3accackcode");
            }
        }

        public string hl7v3responsemodecode
        {
            get { return _hl7v3responsemodecode; }
            set
            {
                setFieldIfDifferent(ref _hl7v3responsemodecode, value, "hl7v3responsemodecode");
            }
        }

        public string hl7v3processingmodecode
        {
            get { return _hl7v3processingmodecode; }
            set
            {
                setFieldIfDifferent(ref _hl7v3processingmodecode, value, "hl7v3processingmodecode");
            }
        }

        public long hl7v3messagesequence
        {
            get { return _hl7v3messagesequence; }
            set
            {
                setFieldIfDifferent(ref _hl7v3messagesequence, value, "hl7v3messagesequence");
            }
        }

        public long hl7v3lastexecutediapid
        {
            get { return _hl7v3lastexecutediapid; }
            set
            {
                setFieldIfDifferent(ref _hl7v3lastexecutediapid, value, "hl7v3lastexecutediapid");
            }
        }

        public string hl7v3checksum
        {
            get { return _hl7v3checksum; }
            set
            {
                setFieldIfDifferent(ref _hl7v3checksum, value, "hl7v3checksum");
            }
        }

        public string hl7v3adaptertype
        {
            get { return _hl7v3adaptertype; }
            set
            {
                setFieldIfDifferent(ref _hl7v3adaptertype, value, "hl7v3adaptertype");
            }
        }

        public string hl7v3adapterurl
        {
            get { return _hl7v3adapterurl; }
            set
            {
                setFieldIfDifferent(ref _hl7v3adapterurl, value, "hl7v3adapterurl");
            }
        }

        public long hl7v3statuscode
        {
            get { return _hl7v3statuscode; }
            set
            {
                setFieldIfDifferent(ref _hl7v3statuscode, value, "hl7v3statuscode");
            }
        }

        public System.DateTime createddate
        {
            get { return _createddate; }
            set
            {
                setFieldIfDifferent(ref _createddate, value, "createddate");
            }
        }

        public string createdappname
        {
            get { return _createdappname; }
            set
            {
                setFieldIfDifferent(ref _createdappname, value, "createdappname");
            }
        }

        public System.DateTime updateddate
        {
            get { return _updateddate; }
            set
            {
                setFieldIfDifferent(ref _updateddate, value, "updateddate");
            }
        }

        public string updatedappname
        {
            get { return _updatedappname; }
            set
            {
                setFieldIfDifferent(ref _updatedappname, value, "updatedappname");
            }
        }

        public System.DateTime archiveddate
        {
            get { return _archiveddate; }
            set
            {
                setFieldIfDifferent(ref _archiveddate, value, "archiveddate");
            }
        }

        public string archivedappname
        {
            get { return _archivedappname; }
            set
            {
                setFieldIfDifferent(ref _archivedappname, value, "archivedappname");
            }
        }

        private static string _tableName;
        public static string TableName
        {
            get { return _tableName ?? (_tableName = typeof(hl7v3messageqarchive).Name); }
        }

        public hl7v3messageqarchive()
        {
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _hl7v3mqarchivenum, Columns.HL7V3MQARCHIVENUM);
                objectMapper.MapColumn(ref _hl7v3messageqnum, Columns.HL7V3MESSAGEQNUM);
                objectMapper.MapColumn(ref _hl7v3batchqnum, Columns.HL7V3BATCHQNUM);
                objectMapper.MapColumn(ref _hlv3messageidroot, Columns.HLV3MESSAGEIDROOT);
                objectMapper.MapColumn(ref _hlv3messageidext, Columns.HLV3MESSAGEIDEXT);
                objectMapper.MapColumn(ref _hlv3refcontrolid, Columns.HLV3REFCONTROLID);
                objectMapper.MapColumn(ref _hl7v3interactionext, Columns.HL7V3INTERACTIONEXT);
                objectMapper.MapColumn(ref _hl7v3interactionroot, Columns.HL7V3INTERACTIONROOT);
                objectMapper.MapColumn(ref _hl7v3processingcode, Columns.HL7V3PROCESSINGCODE);
                objectMapper.MapColumn(ref _hl7v3versioncode, Columns.HL7V3VERSIONCODE);
                objectMapper.MapColumn(ref _hl7v3accackcode, Columns.HL7V3ACCACKCODE);
                objectMapper.MapColumn(ref _hl7v3responsemodecode, Columns.HL7V3RESPONSEMODECODE);
                objectMapper.MapColumn(ref _hl7v3processingmodecode, Columns.HL7V3PROCESSINGMODECODE);
                objectMapper.MapColumn(ref _hl7v3messagesequence, Columns.HL7V3MESSAGESEQUENCE);
                objectMapper.MapColumn(ref _hl7v3lastexecutediapid, Columns.HL7V3LASTEXECUTEDIAPID);
                objectMapper.MapColumn(ref _hl7v3checksum, Columns.HL7V3CHECKSUM);
                objectMapper.MapColumn(ref _hl7v3adaptertype, Columns.HL7V3ADAPTERTYPE);
                objectMapper.MapColumn(ref _hl7v3adapterurl, Columns.HL7V3ADAPTERURL);
                objectMapper.MapColumn(ref _hl7v3statuscode, Columns.HL7V3STATUSCODE);
                objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
                objectMapper.MapColumn(ref _createdappname, Columns.CREATEDAPPNAME);
                objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
                objectMapper.MapColumn(ref _updatedappname, Columns.UPDATEDAPPNAME);
                objectMapper.MapColumn(ref _archiveddate, Columns.ARCHIVEDDATE);
                objectMapper.MapColumn(ref _archivedappname, Columns.ARCHIVEDAPPNAME);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            if (hl7v3mqarchivenum == 0)
            {
                hl7v3mqarchivenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3MQArchiveNum);
            }
        }

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn HL7V3MQARCHIVENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.HL7V3MQARCHIVENUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn HL7V3MESSAGEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.HL7V3MESSAGEQNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn HL7V3BATCHQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.HL7V3BATCHQNUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn HLV3MESSAGEIDROOT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HLV3MESSAGEIDROOT, _tableDef);
            public static readonly Meldanix.Data.CharColumn HLV3MESSAGEIDEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HLV3MESSAGEIDEXT, _tableDef);
            public static readonly Meldanix.Data.CharColumn HLV3REFCONTROLID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HLV3REFCONTROLID, _tableDef);
            public static readonly Meldanix.Data.CharColumn HL7V3INTERACTIONEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HL7V3INTERACTIONEXT, _tableDef);
            public static readonly Meldanix.Data.CharColumn HL7V3INTERACTIONROOT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HL7V3INTERACTIONROOT, _tableDef);
            public static readonly Meldanix.Data.CharColumn HL7V3PROCESSINGCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HL7V3PROCESSINGCODE, _tableDef);
            public static readonly Meldanix.Data.CharColumn HL7V3VERSIONCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HL7V3VERSIONCODE, _tableDef);
            public static readonly Meldanix.Data.CharColumn HL7V3ACCACKCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HL7V3ACCACKCODE, _tableDef);
            public static readonly Meldanix.Data.CharColumn HL7V3RESPONSEMODECODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HL7V3RESPONSEMODECODE, _tableDef);
            public static readonly Meldanix.Data.CharColumn HL7V3PROCESSINGMODECODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HL7V3PROCESSINGMODECODE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn HL7V3MESSAGESEQUENCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.HL7V3MESSAGESEQUENCE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn HL7V3LASTEXECUTEDIAPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.HL7V3LASTEXECUTEDIAPID, _tableDef);
            public static readonly Meldanix.Data.CharColumn HL7V3CHECKSUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HL7V3CHECKSUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn HL7V3ADAPTERTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HL7V3ADAPTERTYPE, _tableDef);
            public static readonly Meldanix.Data.CharColumn HL7V3ADAPTERURL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.HL7V3ADAPTERURL, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn HL7V3STATUSCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.HL7V3STATUSCODE, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn CREATEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.CREATEDDATE, _tableDef);
            public static readonly Meldanix.Data.CharColumn CREATEDAPPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.CREATEDAPPNAME, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn UPDATEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.UPDATEDDATE, _tableDef);
            public static readonly Meldanix.Data.CharColumn UPDATEDAPPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.UPDATEDAPPNAME, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn ARCHIVEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.ARCHIVEDDATE, _tableDef);
            public static readonly Meldanix.Data.CharColumn ARCHIVEDAPPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ARCHIVEDAPPNAME, _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
            {
                HL7V3MQARCHIVENUM,
                HL7V3MESSAGEQNUM,
                HL7V3BATCHQNUM,
                HLV3MESSAGEIDROOT,
                HLV3MESSAGEIDEXT,
                HLV3REFCONTROLID,
                HL7V3INTERACTIONEXT,
                HL7V3INTERACTIONROOT,
                HL7V3PROCESSINGCODE,
                HL7V3VERSIONCODE,
                HL7V3ACCACKCODE,
                HL7V3RESPONSEMODECODE,
                HL7V3PROCESSINGMODECODE,
                HL7V3MESSAGESEQUENCE,
                HL7V3LASTEXECUTEDIAPID,
                HL7V3CHECKSUM,
                HL7V3ADAPTERTYPE,
                HL7V3ADAPTERURL,
                HL7V3STATUSCODE,
                CREATEDDATE,
                CREATEDAPPNAME,
                UPDATEDDATE,
                UPDATEDAPPNAME,
                ARCHIVEDDATE,
                ARCHIVEDAPPNAME
            });
        }

        public static class ColumnNames
        {
            public const System.String HL7V3MQARCHIVENUM = "hl7v3mqarchivenum";
            public const System.String HL7V3MESSAGEQNUM = "hl7v3messageqnum";
            public const System.String HL7V3BATCHQNUM = "hl7v3batchqnum";
            public const System.String HLV3MESSAGEIDROOT = "hlv3messageidroot";
            public const System.String HLV3MESSAGEIDEXT = "hlv3messageidext";
            public const System.String HLV3REFCONTROLID = "hlv3refcontrolid";
            public const System.String HL7V3INTERACTIONEXT = "hl7v3interactionext";
            public const System.String HL7V3INTERACTIONROOT = "hl7v3interactionroot";
            public const System.String HL7V3PROCESSINGCODE = "hl7v3processingcode";
            public const System.String HL7V3VERSIONCODE = "hl7v3versioncode";
            public const System.String HL7V3ACCACKCODE = "hl7v3accackcode";
            public const System.String HL7V3RESPONSEMODECODE = "hl7v3responsemodecode";
            public const System.String HL7V3PROCESSINGMODECODE = "hl7v3processingmodecode";
            public const System.String HL7V3MESSAGESEQUENCE = "hl7v3messagesequence";
            public const System.String HL7V3LASTEXECUTEDIAPID = "hl7v3lastexecutediapid";
            public const System.String HL7V3CHECKSUM = "hl7v3checksum";
            public const System.String HL7V3ADAPTERTYPE = "hl7v3adaptertype";
            public const System.String HL7V3ADAPTERURL = "hl7v3adapterurl";
            public const System.String HL7V3STATUSCODE = "hl7v3statuscode";
            public const System.String CREATEDDATE = "createddate";
            public const System.String CREATEDAPPNAME = "createdappname";
            public const System.String UPDATEDDATE = "updateddate";
            public const System.String UPDATEDAPPNAME = "updatedappname";
            public const System.String ARCHIVEDDATE = "archiveddate";
            public const System.String ARCHIVEDAPPNAME = "archivedappname";
        }

        /// <summary>
        /// Gets a value indicating whether objects of this type use PN Max Keys (false) or non-standard
        /// key generation (true).
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    }
}
