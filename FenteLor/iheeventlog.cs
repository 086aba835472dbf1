/*
 * Maps one row of the iheeventlog table onto a serializable DataObject with seventeen columns.
 * initTableDef builds a single static table definition, and everything else hangs off it: Columns
 * creates typed handles against it, GetTableDefinition hands it out, and InitializeColumns binds
 * each private backing field by ref to its matching handle. Property setters route every change
 * through the base class's setFieldIfDifferent. SetMaxnumKey fills the primary key from the legacy
 * key generator only while the key is still zero. The indexes pick their columns from the
 * definition array by position, so that array's order matters.
 */
namespace FenteLor
{
    [System.Serializable]
    public sealed class iheeventlog : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Typed column handles, each created against the outer _tableDef. Reading the first of
        /// them triggers the outer type's static initializer, so _tableDef is already built before
        /// any handle is created.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn IHEEVENTLOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iheeventlognum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("actionnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("subactionnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DOCREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docrevnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filetypenum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("logdate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn IHECOMMUNITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ihecommunitynum", _tableDef);
            public static readonly Meldanix.Data.CharColumn RECEIVINGSYSTEM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("receivingsystem", _tableDef);
            public static readonly Meldanix.Data.CharColumn SENDINGSYSTEM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("sendingsystem", _tableDef);
            public static readonly Meldanix.Data.CharColumn ENDPOINTADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("endpointaddress", _tableDef);
            public static readonly Meldanix.Data.CharColumn IHEPATIENTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ihepatientid", _tableDef);
            public static readonly Meldanix.Data.CharColumn IHEDOCUID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ihedocuid", _tableDef);
            public static readonly Meldanix.Data.CharColumn IHESUBMISSIONSETUID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ihesubmissionsetuid", _tableDef);
            public static readonly Meldanix.Data.CharColumn MESSAGETEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("messagetext", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Lists all seventeen handles in the same order as the definition array in
            /// initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { IHEEVENTLOGNUM,
                ACTIONNUM, SUBACTIONNUM, ITEMNUM, DOCREVNUM, FILETYPENUM,
                LOGDATE, IHECOMMUNITYNUM, RECEIVINGSYSTEM, SENDINGSYSTEM,
                ENDPOINTADDRESS, IHEPATIENTID, IHEDOCUID, IHESUBMISSIONSETUID,
                MESSAGETEXT, FLAGS, USERNUM });
        }

        /// <summary>
        /// Literal copies of the names used in Columns and initTableDef. Nothing links the three
        /// sets, so renaming a column means editing each of them; as consts these values are also
        /// compiled into callers.
        /// </summary>
        public static class ColumnNames
        {
            public const string IHEEVENTLOGNUM = "iheeventlognum";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string ITEMNUM = "itemnum";
            public const string DOCREVNUM = "docrevnum";
            public const string FILETYPENUM = "filetypenum";
            public const string LOGDATE = "logdate";
            public const string IHECOMMUNITYNUM = "ihecommunitynum";
            public const string RECEIVINGSYSTEM = "receivingsystem";
            public const string SENDINGSYSTEM = "sendingsystem";
            public const string ENDPOINTADDRESS = "endpointaddress";
            public const string IHEPATIENTID = "ihepatientid";
            public const string IHEDOCUID = "ihedocuid";
            public const string IHESUBMISSIONSETUID = "ihesubmissionsetuid";
            public const string MESSAGETEXT = "messagetext";
            public const string FLAGS = "flags";
            public const string USERNUM = "usernum";
        }

        /// <summary>
        /// Returns the one static definition shared by every instance; no per-object copy is made.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }		
		
        /// <summary>
        /// Every property in this class has this shape: get returns the backing field, and set
        /// passes the field by ref, the new value and the property name to setFieldIfDifferent.
        /// Using nameof keeps that name in step with a property rename.
        /// </summary>
        public long iheeventlognum
        {
            get
            {
                return _iheeventlognum;
            }
            set
            {
                setFieldIfDifferent(ref _iheeventlognum, value, nameof(iheeventlognum));
            }
        }
        public long actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                setFieldIfDifferent(ref _actionnum, value, nameof(actionnum));
            }
        }
        public long subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                setFieldIfDifferent(ref _subactionnum, value, nameof(subactionnum));
            }
        }
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, nameof(itemnum));
            }
        }
        public long docrevnum
        {
            get
            {
                return _docrevnum;
            }
            set
            {
                setFieldIfDifferent(ref _docrevnum, value, nameof(docrevnum));
            }
        }
        public long filetypenum
        {
            get
            {
                return _filetypenum;
            }
            set
            {
                setFieldIfDifferent(ref _filetypenum, value, nameof(filetypenum));
            }
        }
        /// <summary>
        /// Until a value is assigned, this holds the Common.Default date set on the backing field,
        /// not default(DateTime).
        /// </summary>
        public System.DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                setFieldIfDifferent(ref _logdate, value, nameof(logdate));
            }
        }
        public long ihecommunitynum
        {
            get
            {
                return _ihecommunitynum;
            }
            set
            {
                setFieldIfDifferent(ref _ihecommunitynum, value, nameof(ihecommunitynum));
            }
        }
        /// <summary>
        /// The 80-character limit exists only in the column definition; this setter passes any
        /// string on unchanged.
        /// </summary>
        public string receivingsystem
        {
            get
            {
                return _receivingsystem;
            }
            set
            {
                setFieldIfDifferent(ref _receivingsystem, value, nameof(receivingsystem));
            }
        }
        public string sendingsystem
        {
            get
            {
                return _sendingsystem;
            }
            set
            {
                setFieldIfDifferent(ref _sendingsystem, value, nameof(sendingsystem));
            }
        }
        /// <summary>
        /// Declared as CHAR 255, the widest text column in the table.
        /// </summary>
        public string endpointaddress
        {
            get
            {
                return _endpointaddress;
            }
            set
            {
                setFieldIfDifferent(ref _endpointaddress, value, nameof(endpointaddress));
            }
        }
        /// <summary>
        /// Declared as CHAR 20, the narrowest text column here; it matches the ihepatientid width
        /// in ihefolder.
        /// </summary>
        public string ihepatientid
        {
            get
            {
                return _ihepatientid;
            }
            set
            {
                setFieldIfDifferent(ref _ihepatientid, value, nameof(ihepatientid));
            }
        }
        public string ihedocuid
        {
            get
            {
                return _ihedocuid;
            }
            set
            {
                setFieldIfDifferent(ref _ihedocuid, value, nameof(ihedocuid));
            }
        }
        public string ihesubmissionsetuid
        {
            get
            {
                return _ihesubmissionsetuid;
            }
            set
            {
                setFieldIfDifferent(ref _ihesubmissionsetuid, value, nameof(ihesubmissionsetuid));
            }
        }
        /// <summary>
        /// Declared as CHAR 200 in initTableDef; the setter does no length check.
        /// </summary>
        public string messagetext
        {
            get
            {
                return _messagetext;
            }
            set
            {
                setFieldIfDifferent(ref _messagetext, value, nameof(messagetext));
            }
        }
        /// <summary>
        /// Stored as a plain INTEGER column; no bit meanings are defined in this class.
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, nameof(usernum));
            }
        }
        
        /// <summary>
        /// Lazily caches the CLR type name, so this yields "iheeventlog". It agrees with the
        /// literal passed to TableDefinition only while the class name and that literal stay the
        /// same.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(iheeventlog).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a deferred map action instead of mapping immediately. The lambda captures
        /// this, so each ref refers to this instance's field, and MapColumn can both read and
        /// assign it.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _iheeventlognum, Columns.IHEEVENTLOGNUM);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _ihecommunitynum, Columns.IHECOMMUNITYNUM);
                objectMapper.MapColumn(ref _receivingsystem, Columns.RECEIVINGSYSTEM);
                objectMapper.MapColumn(ref _sendingsystem, Columns.SENDINGSYSTEM);
                objectMapper.MapColumn(ref _endpointaddress, Columns.ENDPOINTADDRESS);
                objectMapper.MapColumn(ref _ihepatientid, Columns.IHEPATIENTID);
                objectMapper.MapColumn(ref _ihedocuid, Columns.IHEDOCUID);
                objectMapper.MapColumn(ref _ihesubmissionsetuid, Columns.IHESUBMISSIONSETUID);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            });
        }

        /// <summary>
        /// Assigns a key only while the key is at its default of 0. For example, a new object with
        /// iheeventlognum 0 gets the value that GenerateLegacyKey returns for this data source and
        /// LegacyKeys.IntegratingHealthcareEnterpriseEventLogNum. A row already holding 42 keeps
        /// 42, and a second call draws no new key. The assignment goes through the property setter,
        /// so it passes through setFieldIfDifferent like any other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (iheeventlognum == 0)
            {
                iheeventlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IntegratingHealthcareEnterpriseEventLogNum);
            }
        }
        /// <summary>
        /// Returns false unconditionally for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
		
        /// <summary>
        /// The numeric fields start at the CLR default of 0; SetMaxnumKey treats 0 in
        /// _iheeventlognum as "no key yet".
        /// </summary>
        private long _iheeventlognum;
        private long _actionnum;
        private long _subactionnum;
        private long _itemnum;
        private long _docrevnum;
        private long _filetypenum;
        private long _ihecommunitynum;
        private long _flags;
        private long _usernum;
        /// <summary>
        /// The date and text fields start from the shared Common.Default values, not from the CLR
        /// defaults.
        /// </summary>
        private System.DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _receivingsystem = Common.Default.ONBASE_DEFAULT_STRING;
        private string _sendingsystem = Common.Default.ONBASE_DEFAULT_STRING;
        private string _endpointaddress = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ihepatientid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ihedocuid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ihesubmissionsetuid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Builds seventeen column definitions, two indexes, and a table definition placed in
        /// DRANEREL_Data64 under "dranerel". Only the key column is primary, none is an identity
        /// column, and only the key has a nonzero MaxNumKey.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() 
        {
            // The code below refers to positions in this array: 0 is the key, 6 is logdate and 7
            // is ihecommunitynum. Inserting or moving a column ahead of these would quietly point
            // the indexes at the wrong columns. The Property strings name private fields as plain
            // text, so they do not follow a field rename.
            Meldanix.Data.ColumnDefinition[] tableColumnDefs = new Meldanix.Data.ColumnDefinition[17]{
                new Meldanix.Data.ColumnDefinition("iheeventlognum", Meldanix.Data.DataType.INTEGER) { Property = "_iheeventlognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1150 },
                new Meldanix.Data.ColumnDefinition("actionnum", Meldanix.Data.DataType.INTEGER) { Property = "_actionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("subactionnum", Meldanix.Data.DataType.INTEGER) { Property = "_subactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("docrevnum", Meldanix.Data.DataType.INTEGER) { Property = "_docrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("filetypenum", Meldanix.Data.DataType.INTEGER) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("logdate", Meldanix.Data.DataType.DATE_TIME) { Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("ihecommunitynum", Meldanix.Data.DataType.INTEGER) { Property = "_ihecommunitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("receivingsystem", Meldanix.Data.DataType.CHAR, 80) { Property = "_receivingsystem", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("sendingsystem", Meldanix.Data.DataType.CHAR, 80) { Property = "_sendingsystem", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("endpointaddress", Meldanix.Data.DataType.CHAR, 255) { Property = "_endpointaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("ihepatientid", Meldanix.Data.DataType.CHAR, 20) { Property = "_ihepatientid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("ihedocuid", Meldanix.Data.DataType.CHAR, 80) { Property = "_ihedocuid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("ihesubmissionsetuid", Meldanix.Data.DataType.CHAR, 80) { Property = "_ihesubmissionsetuid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("messagetext", Meldanix.Data.DataType.CHAR, 200) { Property = "_messagetext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // Cloning keeps the DESC setting on an index-only copy, so tableColumnDefs[6], which
            // the table itself uses, keeps its own sort direction.
            Meldanix.Data.ColumnDefinition logDateDescending = (Meldanix.Data.ColumnDefinition)tableColumnDefs[6].Clone();
            logDateDescending.IndexSortDirection = Meldanix.Data.OrderType.DESC;
            // iheeventlog1 is unique on the key. iheeventlog2 is a non-unique composite of
            // ihecommunitynum then logdate descending, so within each community the index holds
            // entries newest first.
            Meldanix.Data.IndexDefinition[] tableIndexDefs = new Meldanix.Data.IndexDefinition[2]{
                new Meldanix.Data.IndexDefinition("iheeventlog1", new Meldanix.Data.ColumnDefinition[] {tableColumnDefs[0]}, Meldanix.Data.DbSpace.DRANEREL_Data64) {IsUnique = true},
                new Meldanix.Data.IndexDefinition("iheeventlog2", new Meldanix.Data.ColumnDefinition[] {tableColumnDefs[7], logDateDescending}, Meldanix.Data.DbSpace.DRANEREL_Data64),
            };
            // Event log rows are placed in the DRANEREL_Data64 space, while ihefolder uses the ONBASE
            // space.
            return new Meldanix.Data.TableDefinition("iheeventlog", tableColumnDefs, tableIndexDefs, Meldanix.Data.DbSpace.DRANEREL_Data64, typeof(iheeventlog), "dranerel");
        }
        /// <summary>
        /// Backing cache for TableName; it stays null until TableName is first read.
        /// </summary>
        private static string _tableName;
    }
}
