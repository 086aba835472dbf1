namespace FenteLor
{
    using System;
    using FenteLor.Common;
    using Meldanix.Data;

    /// <summary>
    /// Patient results event logs
    /// </summary>
    [Serializable()]
    public sealed class mrpatientevent : DataObject
    {
        private long _mrpatienteventnum;
        private long _usernum;
        private long _mrptclient;
        private long _mrpteventtype;
        private long _mrptoutcome;
        private static string _tableName;

        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpatientevent.xml"

        public static class Columns
        {
            public static readonly IntegerColumn MRPATIENTEVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrpatienteventnum", _tableDef);
            public static readonly CharColumn MRPTCORRELATIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mrptcorrelationid", _tableDef);
            public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn MRPTCLIENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrptclient", _tableDef);
            public static readonly CharColumn MRPTAGENTADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mrptagentaddress", _tableDef);
            public static readonly CharColumn MRPTSOURCEADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mrptsourceaddress", _tableDef);
            public static readonly DateTimeOffsetColumn LOGDATEOFFSET = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeOffsetColumn>("logdateoffset", _tableDef);
            public static readonly IntegerColumn MRPTEVENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrpteventtype", _tableDef);
            public static readonly IntegerColumn MRPTOUTCOME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrptoutcome", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
					MRPATIENTEVENTNUM,
					MRPTCORRELATIONID,
					USERNUM,
					MRPTCLIENT,
					MRPTAGENTADDRESS,
					MRPTSOURCEADDRESS,
					LOGDATEOFFSET,
					MRPTEVENTTYPE,
					MRPTOUTCOME});
        }

        public static class ColumnNames
        {
            public const string MRPATIENTEVENTNUM = "mrpatienteventnum";
            public const string MRPTCORRELATIONID = "mrptcorrelationid";
            public const string USERNUM = "usernum";
            public const string MRPTCLIENT = "mrptclient";
            public const string MRPTAGENTADDRESS = "mrptagentaddress";
            public const string MRPTSOURCEADDRESS = "mrptsourceaddress";
            public const string LOGDATEOFFSET = "logdateoffset";
            public const string MRPTEVENTTYPE = "mrpteventtype";
            public const string MRPTOUTCOME = "mrptoutcome";
        }



        public long mrpatienteventnum {
            get {
                return this._mrpatienteventnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._mrpatienteventnum, value, "mrpatienteventnum");
            }
        }
        public string mrptcorrelationid {
            get {
                return this._mrptcorrelationid;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._mrptcorrelationid, value, "mrptcorrelationid");
            }
        }

        public long usernum {
            get {
                return this._usernum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
            }
        }
        public long mrptclient {
            get {
                return this._mrptclient;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._mrptclient, value, "mrptclient");
            }
        }
        public string mrptagentaddress {
            get {
                return this._mrptagentaddress;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._mrptagentaddress, value, "mrptagentaddress");
            }
        }
        public string mrptsourceaddress {
            get {
                return this._mrptsourceaddress;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._mrptsourceaddress, value, "mrptsourceaddress");
            }
        }
        public System.DateTimeOffset logdateoffset {
            get {
                return this._logdateoffset;
            }
            set {
                this.setFieldIfDifferent<System.DateTimeOffset>(ref this._logdateoffset, value, "logdateoffset");
            }
        }
        public long mrpteventtype {
            get {
                return this._mrpteventtype;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._mrpteventtype, value, "mrpteventtype");
            }
        }
        public long mrptoutcome {
            get {
                return this._mrptoutcome;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._mrptoutcome, value, "mrptoutcome");
            }
        }

        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(mrpatientevent).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) => {
						objectMapper.MapColumn(ref _mrpatienteventnum, Columns.MRPATIENTEVENTNUM);
						objectMapper.MapColumn(ref _mrptcorrelationid, Columns.MRPTCORRELATIONID);
						objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
						objectMapper.MapColumn(ref _mrptclient, Columns.MRPTCLIENT);
						objectMapper.MapColumn(ref _mrptagentaddress, Columns.MRPTAGENTADDRESS);
						objectMapper.MapColumn(ref _mrptsourceaddress, Columns.MRPTSOURCEADDRESS);
						objectMapper.MapColumn(ref _logdateoffset, Columns.LOGDATEOFFSET);
						objectMapper.MapColumn(ref _mrpteventtype, Columns.MRPTEVENTTYPE);
						objectMapper.MapColumn(ref _mrptoutcome, Columns.MRPTOUTCOME);
						});
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            if (mrpatienteventnum == 0) {
                mrpatienteventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRPatientEventNum);
            }
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpatientevent_1.xml"

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpatientevent_2.xml"

        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpatientevent_3.xml"
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] _colArray = new ColumnDefinition[] {
					new ColumnDefinition("mrpatienteventnum", DataType.Integer) { Property = "_mrpatienteventnum", IsPrimary = true, IsIdentity = false, MaxNumKey= 1386 },
					new ColumnDefinition("mrptcorrelationid", DataType.Char,36) { Property = "_mrptcorrelationid", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("mrptclient", DataType.Integer) { Property = "_mrptclient", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("mrptagentaddress", DataType.Char,54) { Property = "_mrptagentaddress", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("mrptsourceaddress", DataType.Char,54) { Property = "_mrptsourceaddress", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("logdateoffset", DataType.DateTimeOffset) { Property = "_logdateoffset", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("mrpteventtype", DataType.Integer) { Property = "_mrpteventtype", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("mrptoutcome", DataType.Integer) { Property = "_mrptoutcome", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 }
					};
            IndexDefinition[] _idxArray = new IndexDefinition[] {
					new IndexDefinition("mrpatientevent1", new ColumnDefinition[] {_colArray[0]}, DbSpace.Data) { IsUnique = true },
					new IndexDefinition("mrpatientevent2", new ColumnDefinition[] {_colArray[1]}, DbSpace.Data),
					new IndexDefinition("mrpatientevent3", new ColumnDefinition[] {_colArray[6]}, DbSpace.Data)
					};
            return new TableDefinition("mrpatientevent", _colArray, _idxArray, DbSpace.Data, typeof(mrpatientevent), "dranerel");
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpatientevent_4.xml"
        #region Field definitions for Compile Maintained
        // @generated code
		private string _mrptcorrelationid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _mrptagentaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _mrptsourceaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private System.DateTimeOffset _logdateoffset = Common.Default.ONBASE_DEFAULT_DATETIME;

        #endregion
        #endregion

        // Field definitions
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Initializes a new instance of the <see cref="mrpatientevent"/>
        /// class with the default initial values. These default initial
        /// values match the default column values in the database,
        /// however this does not imply that they match the current key
        /// values stored for the database. Initializing a new object every time
        /// will cause key collisions when inserting new objects.
        /// <para>
        /// Use the <see cref="Load()"/> method to retrieve the last
        /// object stored in the database, or the <see cref="GetNewFromDatabase()"/>
        /// method to create a new object using the database's key mechanism.
        /// </para>
        /// </summary>
        public mrpatientevent()
        {
        }

    }


    /// <summary>
    /// Record the patients last login date for logwatch verification
    /// </summary>
    [Serializable()]
    public sealed class mrpatientviewlog : DataObject
    {
        private long _usernum;
        private long _mpinum;
        private static string _tableName;

        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpatientviewlog.xml"

        public static class Columns
        {
            public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn MPINUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpinum", _tableDef);
            public static readonly DateTimeColumn LASTLOGINDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastlogindate", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
					USERNUM,
					MPINUM,
					LASTLOGINDATE});
        }

        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string MPINUM = "mpinum";
            public const string LASTLOGINDATE = "lastlogindate";
        }



        public long usernum {
            get {
                return this._usernum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
            }
        }
        public long mpinum {
            get {
                return this._mpinum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._mpinum, value, "mpinum");
            }
        }
        public System.DateTime lastlogindate {
            get {
                return this._lastlogindate;
            }
            set {
                this.setFieldIfDifferent<System.DateTime>(ref this._lastlogindate, value, "lastlogindate");
            }
        }

        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(mrpatientviewlog).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) => {
						objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
						objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
						objectMapper.MapColumn(ref _lastlogindate, Columns.LASTLOGINDATE);
						});
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpatientviewlog_1.xml"

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpatientviewlog_2.xml"

        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpatientviewlog_3.xml"
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] _colArray = new ColumnDefinition[] {
					new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("mpinum", DataType.Integer) { Property = "_mpinum", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("lastlogindate", DataType.DateTime) { Property = "_lastlogindate", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 }
					};
            IndexDefinition[] _idxArray = new IndexDefinition[] {new IndexDefinition("mrpatientviewlog1", new ColumnDefinition[] {_colArray[0], _colArray[1]}, DbSpace.Data)};
            return new TableDefinition("mrpatientviewlog", _colArray, _idxArray, DbSpace.Data, typeof(mrpatientviewlog), "dranerel");
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpatientviewlog_4.xml"
        #region Field definitions for Compile Maintained
        // @generated code
		private System.DateTime _lastlogindate = Common.Default.ONBASE_DEFAULT_DATETIME;

        #endregion
        #endregion

        // Field definitions
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Initializes a new instance of the <see cref="mrpatientviewlog"/>
        /// class with the default initial values. These default initial
        /// values match the default column values in the database,
        /// however this does not imply that they match the current key
        /// values stored for the database. Initializing a new object every time
        /// will cause key collisions when inserting new objects.
        /// <para>
        /// Use the <see cref="Load()"/> method to retrieve the last
        /// object stored in the database, or the <see cref="GetNewFromDatabase()"/>
        /// method to create a new object using the database's key mechanism.
        /// </para>
        /// </summary>
        public mrpatientviewlog()
        {
        }

    }


    /// <summary>
    /// Physicians assigned CC for each result distribution type per medical record
    /// </summary>
    [Serializable()]
    public sealed class mrphysiciancc : DataObject
    {
        private long _itemnum;
        private long _usernum;
        private static string _tableName;

        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrphysiciancc.xml"

        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
					ITEMNUM,
					USERNUM});
        }

        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string USERNUM = "usernum";
        }



        public long itemnum {
            get {
                return this._itemnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
            }
        }
        public long usernum {
            get {
                return this._usernum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
            }
        }

        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(mrphysiciancc).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) => {
						objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
						objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
						});
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrphysiciancc_1.xml"

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrphysiciancc_2.xml"

        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrphysiciancc_3.xml"
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] _colArray = new ColumnDefinition[] {
					new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 }
					};
            IndexDefinition[] _idxArray = new IndexDefinition[] {new IndexDefinition("mrphysiciancc1", new ColumnDefinition[] {_colArray[0]}, DbSpace.Data)};
            return new TableDefinition("mrphysiciancc", _colArray, _idxArray, DbSpace.Data, typeof(mrphysiciancc), "dranerel");
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrphysiciancc_4.xml"
        #region Field definitions for Compile Maintained
        // @generated code

        #endregion
        #endregion

        // Field definitions
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Initializes a new instance of the <see cref="mrphysiciancc"/>
        /// class with the default initial values. These default initial
        /// values match the default column values in the database,
        /// however this does not imply that they match the current key
        /// values stored for the database. Initializing a new object every time
        /// will cause key collisions when inserting new objects.
        /// <para>
        /// Use the <see cref="Load()"/> method to retrieve the last
        /// object stored in the database, or the <see cref="GetNewFromDatabase()"/>
        /// method to create a new object using the database's key mechanism.
        /// </para>
        /// </summary>
        public mrphysiciancc()
        {
        }

    }


    /// <summary>
    /// Physician assigned status stamp per result distribution type per medical record
    /// </summary>
    [Serializable()]
    public sealed class mrphysstamp : DataObject
    {
        private long _usernum;
        private long _itemnum;
        private long _ccstatus;
        private static string _tableName;

        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrphysstamp.xml"

        public static class Columns
        {
            public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn CCSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ccstatus", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
					USERNUM,
					ITEMNUM,
					CCSTATUS});
        }

        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string ITEMNUM = "itemnum";
            public const string CCSTATUS = "ccstatus";
        }



        public long usernum {
            get {
                return this._usernum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
            }
        }
        public long itemnum {
            get {
                return this._itemnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
            }
        }
        public long ccstatus {
            get {
                return this._ccstatus;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._ccstatus, value, "ccstatus");
            }
        }

        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(mrphysstamp).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) => {
						objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
						objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
						objectMapper.MapColumn(ref _ccstatus, Columns.CCSTATUS);
						});
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrphysstamp_1.xml"

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrphysstamp_2.xml"

        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrphysstamp_3.xml"
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] _colArray = new ColumnDefinition[] {
					new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("ccstatus", DataType.Integer) { Property = "_ccstatus", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 }
					};
            IndexDefinition[] _idxArray = new IndexDefinition[] {
					new IndexDefinition("mrphysstamp1", new ColumnDefinition[] {_colArray[0]}, DbSpace.Data),
					new IndexDefinition("mrphysstamp2", new ColumnDefinition[] {_colArray[1]}, DbSpace.Data)
					};
            return new TableDefinition("mrphysstamp", _colArray, _idxArray, DbSpace.Data, typeof(mrphysstamp), "dranerel");
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrphysstamp_4.xml"
        #region Field definitions for Compile Maintained
        // @generated code

        #endregion
        #endregion

        // Field definitions
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Initializes a new instance of the <see cref="mrphysstamp"/>
        /// class with the default initial values. These default initial
        /// values match the default column values in the database,
        /// however this does not imply that they match the current key
        /// values stored for the database. Initializing a new object every time
        /// will cause key collisions when inserting new objects.
        /// <para>
        /// Use the <see cref="Load()"/> method to retrieve the last
        /// object stored in the database, or the <see cref="GetNewFromDatabase()"/>
        /// method to create a new object using the database's key mechanism.
        /// </para>
        /// </summary>
        public mrphysstamp()
        {
        }

    }


    /// <summary>
    /// Specific details of a result event
    /// </summary>
    [Serializable()]
    public sealed class mrpteventdetail : DataObject
    {
        private long _mrpatienteventnum;
        private long _seqnum;
        private static string _tableName;

        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpteventdetail.xml"

        public static class Columns
        {
            public static readonly IntegerColumn MRPATIENTEVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrpatienteventnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public static readonly VarcharColumn MRPTEVENTDETAIL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("mrpteventdetail", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
					MRPATIENTEVENTNUM,
					SEQNUM,
					MRPTEVENTDETAIL});
        }

        public static class ColumnNames
        {
            public const string MRPATIENTEVENTNUM = "mrpatienteventnum";
            public const string SEQNUM = "seqnum";
            public const string MRPTEVENTDETAIL = "mrpteventdetail";
        }



        public long mrpatienteventnum {
            get {
                return this._mrpatienteventnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._mrpatienteventnum, value, "mrpatienteventnum");
            }
        }
        public long seqnum {
            get {
                return this._seqnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
            }
        }
        public string mrpteventdetail_ {
            get {
                return this._mrpteventdetail;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._mrpteventdetail, value, "mrpteventdetail");
            }
        }

        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(mrpteventdetail).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) => {
						objectMapper.MapColumn(ref _mrpatienteventnum, Columns.MRPATIENTEVENTNUM);
						objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
						objectMapper.MapColumn(ref _mrpteventdetail, Columns.MRPTEVENTDETAIL);
						});
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpteventdetail_1.xml"

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpteventdetail_2.xml"

        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpteventdetail_3.xml"
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] _colArray = new ColumnDefinition[] {
					new ColumnDefinition("mrpatienteventnum", DataType.Integer) { Property = "_mrpatienteventnum", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 },
					new ColumnDefinition("mrpteventdetail", DataType.Varchar,64000) { Property = "_mrpteventdetail", IsPrimary = false, IsIdentity = false, MaxNumKey= 0 }
					};
            IndexDefinition[] _idxArray = new IndexDefinition[] {new IndexDefinition("mrpteventdetail1", new ColumnDefinition[] {_colArray[0]}, DbSpace.Data)};
            return new TableDefinition("mrpteventdetail", _colArray, _idxArray, DbSpace.Data, typeof(mrpteventdetail), "dranerel");
        }
        #endregion
        #region Compile Maintained.. xmlfile = "XmlDataConvert/BOReverse/mrpteventdetail_4.xml"
        #region Field definitions for Compile Maintained
        // @generated code
		private string _mrpteventdetail = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion
        #endregion

        // Field definitions
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Initializes a new instance of the <see cref="mrpteventdetail"/>
        /// class with the default initial values. These default initial
        /// values match the default column values in the database,
        /// however this does not imply that they match the current key
        /// values stored for the database. Initializing a new object every time
        /// will cause key collisions when inserting new objects.
        /// <para>
        /// Use the <see cref="Load()"/> method to retrieve the last
        /// object stored in the database, or the <see cref="GetNewFromDatabase()"/>
        /// method to create a new object using the database's key mechanism.
        /// </para>
        /// </summary>
        public mrpteventdetail()
        {
        }

    }

}
