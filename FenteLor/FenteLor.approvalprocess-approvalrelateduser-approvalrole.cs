namespace FenteLor
{
    /// <summary>
    /// This C# class, defines the approvalprocess table.
    /// </summary>
    [System.Serializable()]
    public sealed class approvalprocess : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvalprocess TABLE_NAME => new approvalprocess();

        /// <summary>
        /// &apos;Corresponds to the approvalprocnum column of this table.
        /// </summary>
        private long _approvalprocnum;

        /// <summary>
        /// Corresponds to the approvalprocnum column of this table.
        /// </summary>
        public long approvalprocnum
        {
            get
            {
                return this._approvalprocnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._approvalprocnum, value, "approvalprocnum");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the approvalprocname column of this table.
        /// </summary>
        private string _approvalprocname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Corresponds to the approvalprocname column of this table.
        /// </summary>
        public string approvalprocname
        {
            get
            {
                return this._approvalprocname;
            }
            set
            {
                this.setFieldIfDifferent(ref this._approvalprocname, value, "approvalprocname");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the approvalprocdesc column of this table.
        /// </summary>
        private string _approvalprocdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Corresponds to the approvalprocdesc column of this table.
        /// </summary>
        public string approvalprocdesc
        {
            get
            {
                return this._approvalprocdesc;
            }
            set
            {
                this.setFieldIfDifferent(ref this._approvalprocdesc, value, "approvalprocdesc");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the versionid column of this table.
        /// </summary>
        private long _versionid;

        /// <summary>
        /// Corresponds to the versionid column of this table.
        /// </summary>
        public long versionid
        {
            get
            {
                return this._versionid;
            }
            set
            {
                this.setFieldIfDifferent(ref this._versionid, value, "versionid");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the wfcontenttype column of this table.
        /// </summary>
        private long _wfcontenttype;

        /// <summary>
        /// Corresponds to the wfcontenttype column of this table.
        /// </summary>
        public long wfcontenttype
        {
            get
            {
                return this._wfcontenttype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._wfcontenttype, value, "wfcontenttype");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the lastupdated column of this table.
        /// </summary>
        private System.DateTime _lastupdated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Corresponds to the lastupdated column of this table.
        /// </summary>
        public System.DateTime lastupdated
        {
            get
            {
                return this._lastupdated;
            }
            set
            {
                this.setFieldIfDifferent(ref this._lastupdated, value, "lastupdated");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the lastupdatedby column of this table.
        /// </summary>
        private long _lastupdatedby;

        /// <summary>
        /// Corresponds to the lastupdatedby column of this table.
        /// </summary>
        public long lastupdatedby
        {
            get
            {
                return this._lastupdatedby;
            }
            set
            {
                this.setFieldIfDifferent(ref this._lastupdatedby, value, "lastupdatedby");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the delegationconfnum column of this table.
        /// </summary>
        private long _delegationconfnum;

        /// <summary>
        /// Corresponds to the delegationconfnum column of this table.
        /// </summary>
        public long delegationconfnum
        {
            get
            {
                return this._delegationconfnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._delegationconfnum, value, "delegationconfnum");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the escalationconfnum column of this table.
        /// </summary>
        private long _escalationconfnum;

        /// <summary>
        /// Corresponds to the escalationconfnum column of this table.
        /// </summary>
        public long escalationconfnum
        {
            get
            {
                return this._escalationconfnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._escalationconfnum, value, "escalationconfnum");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the flags column of this table.
        /// </summary>
        private long _flags;

        /// <summary>
        /// Corresponds to the flags column of this table.
        /// </summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the configversion column of this table.
        /// </summary>
        private long _configversion;

        /// <summary>
        /// Corresponds to the configversion column of this table.
        /// </summary>
        public long configversion
        {
            get
            {
                return this._configversion;
            }
            set
            {
                this.setFieldIfDifferent(ref this._configversion, value, "configversion");
            }
        }

        /// <summary>
        ///Contains names for the columns of this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Corresponds to the approvalprocnum column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALPROCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("approvalprocnum", _tableDef);

            /// <summary>
            /// Corresponds to the approvalprocname column of this table.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn APPROVALPROCNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("approvalprocname", _tableDef);

            /// <summary>
            /// Corresponds to the approvalprocdesc column of this table.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn APPROVALPROCDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("approvalprocdesc", _tableDef);

            /// <summary>
            /// Corresponds to the versionid column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn VERSIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("versionid", _tableDef);

            /// <summary>
            /// Corresponds to the wfcontenttype column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn WFCONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfcontenttype", _tableDef);

            /// <summary>
            /// Corresponds to the lastupdated column of this table.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn LASTUPDATED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastupdated", _tableDef);

            /// <summary>
            /// Corresponds to the lastupdatedby column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn LASTUPDATEDBY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lastupdatedby", _tableDef);

            /// <summary>
            /// Corresponds to the delegationconfnum column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DELEGATIONCONFNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("delegationconfnum", _tableDef);

            /// <summary>
            /// Corresponds to the escalationconfnum column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ESCALATIONCONFNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("escalationconfnum", _tableDef);

            /// <summary>
            /// Corresponds to the flags column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Corresponds to the configversion column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CONFIGVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("configversion", _tableDef);

            /// <summary>
            /// Includes all columns.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
            {
                APPROVALPROCNUM,
                APPROVALPROCNAME,
                APPROVALPROCDESC,
                VERSIONID,
                WFCONTENTTYPE,
                LASTUPDATED,
                LASTUPDATEDBY,
                DELEGATIONCONFNUM,
                ESCALATIONCONFNUM,
                FLAGS,
                CONFIGVERSION,
            });
        }

        /// <summary>
        ///Contains names for the columns of this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Corresponds to the approvalprocnum column of the approvalprocess table.
            /// </summary>
            public const string APPROVALPROCNUM = "approvalprocnum";

            /// <summary>
            /// Corresponds to the approvalprocname column of the approvalprocess table.
            /// </summary>
            public const string APPROVALPROCNAME = "approvalprocname";

            /// <summary>
            /// Corresponds to the approvalprocdesc column of the approvalprocess table.
            /// </summary>
            public const string APPROVALPROCDESC = "approvalprocdesc";

            /// <summary>
            /// Corresponds to the versionid column of the approvalprocess table.
            /// </summary>
            public const string VERSIONID = "versionid";

            /// <summary>
            /// Corresponds to the wfcontenttype column of the approvalprocess table.
            /// </summary>
            public const string WFCONTENTTYPE = "wfcontenttype";

            /// <summary>
            /// Corresponds to the lastupdated column of the approvalprocess table.
            /// </summary>
            public const string LASTUPDATED = "lastupdated";

            /// <summary>
            /// Corresponds to the lastupdatedby column of the approvalprocess table.
            /// </summary>
            public const string LASTUPDATEDBY = "lastupdatedby";

            /// <summary>
            /// Corresponds to the delegationconfnum column of the approvalprocess table.
            /// </summary>
            public const string DELEGATIONCONFNUM = "delegationconfnum";

            /// <summary>
            /// Corresponds to the escalationconfnum column of the approvalprocess table.
            /// </summary>
            public const string ESCALATIONCONFNUM = "escalationconfnum";

            /// <summary>
            /// Corresponds to the flags column of the approvalprocess table.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// Corresponds to the configversion column of the approvalprocess table.
            /// </summary>
            public const string CONFIGVERSION = "configversion";
        }

        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Name of this table.
        /// </summary>
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Name of this table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(approvalprocess).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _approvalprocnum, approvalprocess.Columns.APPROVALPROCNUM);
                objectMapper.MapColumn(ref _approvalprocname, approvalprocess.Columns.APPROVALPROCNAME);
                objectMapper.MapColumn(ref _approvalprocdesc, approvalprocess.Columns.APPROVALPROCDESC);
                objectMapper.MapColumn(ref _versionid, approvalprocess.Columns.VERSIONID);
                objectMapper.MapColumn(ref _wfcontenttype, approvalprocess.Columns.WFCONTENTTYPE);
                objectMapper.MapColumn(ref _lastupdated, approvalprocess.Columns.LASTUPDATED);
                objectMapper.MapColumn(ref _lastupdatedby, approvalprocess.Columns.LASTUPDATEDBY);
                objectMapper.MapColumn(ref _delegationconfnum, approvalprocess.Columns.DELEGATIONCONFNUM);
                objectMapper.MapColumn(ref _escalationconfnum, approvalprocess.Columns.ESCALATIONCONFNUM);
                objectMapper.MapColumn(ref _flags, approvalprocess.Columns.FLAGS);
                objectMapper.MapColumn(ref _configversion, approvalprocess.Columns.CONFIGVERSION);
            });
        }

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.approvalprocnum == 0)
            {
                this.approvalprocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ApprovalProcNum);
            }
        }

        /// <inheritdoc/>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] col = new Meldanix.Data.ColumnDefinition[11];
            col[0] = new Meldanix.Data.ColumnDefinition("approvalprocnum", global::Meldanix.Data.DataType.Int32);
            col[0].Property = "_approvalprocnum";
            col[0].IsPrimary = true;
            col[0].IsIdentity = false;
            col[0].MaxNumKey = 815;

            col[1] = new Meldanix.Data.ColumnDefinition("approvalprocname", global::Meldanix.Data.DataType.VarChar, 80);
            col[1].Property = "_approvalprocname";
            col[1].IsPrimary = false;
            col[1].IsIdentity = false;
            col[1].MaxNumKey = 0;

            col[2] = new Meldanix.Data.ColumnDefinition("approvalprocdesc", global::Meldanix.Data.DataType.VarChar, 255);
            col[2].Property = "_approvalprocdesc";
            col[2].IsPrimary = false;
            col[2].IsIdentity = false;
            col[2].MaxNumKey = 0;

            col[3] = new Meldanix.Data.ColumnDefinition("versionid", global::Meldanix.Data.DataType.Int32);
            col[3].Property = "_versionid";
            col[3].IsPrimary = false;
            col[3].IsIdentity = false;
            col[3].MaxNumKey = 0;

            col[4] = new Meldanix.Data.ColumnDefinition("wfcontenttype", global::Meldanix.Data.DataType.Int32);
            col[4].Property = "_wfcontenttype";
            col[4].IsPrimary = false;
            col[4].IsIdentity = false;
            col[4].MaxNumKey = 0;

            col[5] = new Meldanix.Data.ColumnDefinition("lastupdated", global::Meldanix.Data.DataType.DateTime);
            col[5].Property = "_lastupdated";
            col[5].IsPrimary = false;
            col[5].IsIdentity = false;
            col[5].MaxNumKey = 0;

            col[6] = new Meldanix.Data.ColumnDefinition("lastupdatedby", global::Meldanix.Data.DataType.Int32);
            col[6].Property = "_lastupdatedby";
            col[6].IsPrimary = false;
            col[6].IsIdentity = false;
            col[6].MaxNumKey = 0;

            col[7] = new Meldanix.Data.ColumnDefinition("delegationconfnum", global::Meldanix.Data.DataType.Int32);
            col[7].Property = "_delegationconfnum";
            col[7].IsPrimary = false;
            col[7].IsIdentity = false;
            col[7].MaxNumKey = 0;

            col[8] = new Meldanix.Data.ColumnDefinition("escalationconfnum", global::Meldanix.Data.DataType.Int32);
            col[8].Property = "_escalationconfnum";
            col[8].IsPrimary = false;
            col[8].IsIdentity = false;
            col[8].MaxNumKey = 0;

            col[9] = new Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Int32);
            col[9].Property = "_flags";
            col[9].IsPrimary = false;
            col[9].IsIdentity = false;
            col[9].MaxNumKey = 0;

            col[10] = new Meldanix.Data.ColumnDefinition("configversion", global::Meldanix.Data.DataType.Int32);
            col[10].Property = "_configversion";
            col[10].IsPrimary = false;
            col[10].IsIdentity = false;
            col[10].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] ix = new Meldanix.Data.IndexDefinition[2];
            ix[0] = new Meldanix.Data.IndexDefinition("approvalprocess3", new Meldanix.Data.ColumnDefinition[] { col[0], }, global::Meldanix.Data.DbSpace.ApplicationSpecific);
            ix[0].IsUnique = true;

            ix[1] = new Meldanix.Data.IndexDefinition("approvalprocess4", new Meldanix.Data.ColumnDefinition[] { col[0], col[6], }, global::Meldanix.Data.DbSpace.ApplicationSpecific);

            return new Meldanix.Data.TableDefinition("approvalprocess", col, ix, global::Meldanix.Data.DbSpace.ApplicationSpecific, typeof(approvalprocess), "dranerel");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref='approvalprocess'/> class.
        /// </summary>
        public approvalprocess()
        {
        }
    }

    /// <summary>
    /// This C# class, defines the approvalrelateduser table.
    /// </summary>
    [System.Serializable()]
    public sealed class approvalrelateduser : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvalrelateduser TABLE_NAME => new approvalrelateduser();

        /// <summary>
        /// &apos;Corresponds to the usernum column of this table.
        /// </summary>
        private long _usernum;

        /// <summary>
        /// Corresponds to the usernum column of this table.
        /// </summary>
        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the approvalprocnum column of this table.
        /// </summary>
        private long _approvalprocnum;

        /// <summary>
        /// Corresponds to the approvalprocnum column of this table.
        /// </summary>
        public long approvalprocnum
        {
            get
            {
                return this._approvalprocnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._approvalprocnum, value, "approvalprocnum");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the relatedusernum column of this table.
        /// </summary>
        private long _relatedusernum;

        /// <summary>
        /// Corresponds to the relatedusernum column of this table.
        /// </summary>
        public long relatedusernum
        {
            get
            {
                return this._relatedusernum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._relatedusernum, value, "relatedusernum");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the purpose column of this table.
        /// </summary>
        private long _purpose;

        /// <summary>
        /// Corresponds to the purpose column of this table.
        /// </summary>
        public long purpose
        {
            get
            {
                return this._purpose;
            }
            set
            {
                this.setFieldIfDifferent(ref this._purpose, value, "purpose");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the startdate column of this table.
        /// </summary>
        private System.DateTime _startdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Corresponds to the startdate column of this table.
        /// </summary>
        public System.DateTime startdate
        {
            get
            {
                return this._startdate;
            }
            set
            {
                this.setFieldIfDifferent(ref this._startdate, value, "startdate");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the enddate column of this table.
        /// </summary>
        private System.DateTime _enddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Corresponds to the enddate column of this table.
        /// </summary>
        public System.DateTime enddate
        {
            get
            {
                return this._enddate;
            }
            set
            {
                this.setFieldIfDifferent(ref this._enddate, value, "enddate");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the flags column of this table.
        /// </summary>
        private long _flags;

        /// <summary>
        /// Corresponds to the flags column of this table.
        /// </summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        ///Contains names for the columns of this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Corresponds to the usernum column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);

            /// <summary>
            /// Corresponds to the approvalprocnum column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALPROCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("approvalprocnum", _tableDef);

            /// <summary>
            /// Corresponds to the relatedusernum column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RELATEDUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("relatedusernum", _tableDef);

            /// <summary>
            /// Corresponds to the purpose column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PURPOSE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("purpose", _tableDef);

            /// <summary>
            /// Corresponds to the startdate column of this table.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn STARTDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("startdate", _tableDef);

            /// <summary>
            /// Corresponds to the enddate column of this table.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn ENDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("enddate", _tableDef);

            /// <summary>
            /// Corresponds to the flags column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Includes all columns.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
            {
                USERNUM,
                APPROVALPROCNUM,
                RELATEDUSERNUM,
                PURPOSE,
                STARTDATE,
                ENDDATE,
                FLAGS,
            });
        }

        /// <summary>
        ///Contains names for the columns of this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Corresponds to the usernum column of the approvalrelateduser table.
            /// </summary>
            public const string USERNUM = "usernum";

            /// <summary>
            /// Corresponds to the approvalprocnum column of the approvalrelateduser table.
            /// </summary>
            public const string APPROVALPROCNUM = "approvalprocnum";

            /// <summary>
            /// Corresponds to the relatedusernum column of the approvalrelateduser table.
            /// </summary>
            public const string RELATEDUSERNUM = "relatedusernum";

            /// <summary>
            /// Corresponds to the purpose column of the approvalrelateduser table.
            /// </summary>
            public const string PURPOSE = "purpose";

            /// <summary>
            /// Corresponds to the startdate column of the approvalrelateduser table.
            /// </summary>
            public const string STARTDATE = "startdate";

            /// <summary>
            /// Corresponds to the enddate column of the approvalrelateduser table.
            /// </summary>
            public const string ENDDATE = "enddate";

            /// <summary>
            /// Corresponds to the flags column of the approvalrelateduser table.
            /// </summary>
            public const string FLAGS = "flags";
        }

        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Name of this table.
        /// </summary>
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Name of this table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(approvalrelateduser).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usernum, approvalrelateduser.Columns.USERNUM);
                objectMapper.MapColumn(ref _approvalprocnum, approvalrelateduser.Columns.APPROVALPROCNUM);
                objectMapper.MapColumn(ref _relatedusernum, approvalrelateduser.Columns.RELATEDUSERNUM);
                objectMapper.MapColumn(ref _purpose, approvalrelateduser.Columns.PURPOSE);
                objectMapper.MapColumn(ref _startdate, approvalrelateduser.Columns.STARTDATE);
                objectMapper.MapColumn(ref _enddate, approvalrelateduser.Columns.ENDDATE);
                objectMapper.MapColumn(ref _flags, approvalrelateduser.Columns.FLAGS);
            });
        }

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <inheritdoc/>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] col = new Meldanix.Data.ColumnDefinition[7];
            col[0] = new Meldanix.Data.ColumnDefinition("usernum", global::Meldanix.Data.DataType.Int32);
            col[0].Property = "_usernum";
            col[0].IsPrimary = false;
            col[0].IsIdentity = false;
            col[0].MaxNumKey = 0;

            col[1] = new Meldanix.Data.ColumnDefinition("approvalprocnum", global::Meldanix.Data.DataType.Int32);
            col[1].Property = "_approvalprocnum";
            col[1].IsPrimary = false;
            col[1].IsIdentity = false;
            col[1].MaxNumKey = 0;

            col[2] = new Meldanix.Data.ColumnDefinition("relatedusernum", global::Meldanix.Data.DataType.Int32);
            col[2].Property = "_relatedusernum";
            col[2].IsPrimary = false;
            col[2].IsIdentity = false;
            col[2].MaxNumKey = 0;

            col[3] = new Meldanix.Data.ColumnDefinition("purpose", global::Meldanix.Data.DataType.Int32);
            col[3].Property = "_purpose";
            col[3].IsPrimary = false;
            col[3].IsIdentity = false;
            col[3].MaxNumKey = 0;

            col[4] = new Meldanix.Data.ColumnDefinition("startdate", global::Meldanix.Data.DataType.DateTime);
            col[4].Property = "_startdate";
            col[4].IsPrimary = false;
            col[4].IsIdentity = false;
            col[4].MaxNumKey = 0;

            col[5] = new Meldanix.Data.ColumnDefinition("enddate", global::Meldanix.Data.DataType.DateTime);
            col[5].Property = "_enddate";
            col[5].IsPrimary = false;
            col[5].IsIdentity = false;
            col[5].MaxNumKey = 0;

            col[6] = new Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Int32);
            col[6].Property = "_flags";
            col[6].IsPrimary = false;
            col[6].IsIdentity = false;
            col[6].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] ix = new Meldanix.Data.IndexDefinition[1];
            ix[0] = new Meldanix.Data.IndexDefinition("approvalrelateduser1", new Meldanix.Data.ColumnDefinition[] { col[0], col[1], }, global::Meldanix.Data.DbSpace.CoreTables);

            return new Meldanix.Data.TableDefinition("approvalrelateduser", col, ix, global::Meldanix.Data.DbSpace.CoreTables, typeof(approvalrelateduser), "dranerel");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref='approvalrelateduser'/> class.
        /// </summary>
        public approvalrelateduser()
        {
        }
    }

    /// <summary>
    /// This C# class, defines the approvalrole table.
    /// </summary>
    [System.Serializable()]
    public sealed class approvalrole : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvalrole TABLE_NAME => new approvalrole();

        /// <summary>
        /// &apos;Corresponds to the approvalrolenum column of this table.
        /// </summary>
        private long _approvalrolenum;

        /// <summary>
        /// Corresponds to the approvalrolenum column of this table.
        /// </summary>
        public long approvalrolenum
        {
            get
            {
                return this._approvalrolenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._approvalrolenum, value, "approvalrolenum");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the approvalrolename column of this table.
        /// </summary>
        private string _approvalrolename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Corresponds to the approvalrolename column of this table.
        /// </summary>
        public string approvalrolename
        {
            get
            {
                return this._approvalrolename;
            }
            set
            {
                this.setFieldIfDifferent(ref this._approvalrolename, value, "approvalrolename");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the approvalrolesource column of this table.
        /// </summary>
        private long _approvalrolesource;

        /// <summary>
        /// Corresponds to the approvalrolesource column of this table.
        /// </summary>
        public long approvalrolesource
        {
            get
            {
                return this._approvalrolesource;
            }
            set
            {
                this.setFieldIfDifferent(ref this._approvalrolesource, value, "approvalrolesource");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the approvalrolesourceid column of this table.
        /// </summary>
        private long _approvalrolesourceid;

        /// <summary>
        /// Corresponds to the approvalrolesourceid column of this table.
        /// </summary>
        public long approvalrolesourceid
        {
            get
            {
                return this._approvalrolesourceid;
            }
            set
            {
                this.setFieldIfDifferent(ref this._approvalrolesourceid, value, "approvalrolesourceid");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the flags column of this table.
        /// </summary>
        private long _flags;

        /// <summary>
        /// Corresponds to the flags column of this table.
        /// </summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// &apos;Corresponds to the configversion column of this table.
        /// </summary>
        private long _configversion;

        /// <summary>
        /// Corresponds to the configversion column of this table.
        /// </summary>
        public long configversion
        {
            get
            {
                return this._configversion;
            }
            set
            {
                this.setFieldIfDifferent(ref this._configversion, value, "configversion");
            }
        }

        /// <summary>
        ///Contains names for the columns of this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Corresponds to the approvalrolenum column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALROLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("approvalrolenum", _tableDef);

            /// <summary>
            /// Corresponds to the approvalrolename column of this table.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn APPROVALROLENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("approvalrolename", _tableDef);

            /// <summary>
            /// Corresponds to the approvalrolesource column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALROLESOURCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("approvalrolesource", _tableDef);

            /// <summary>
            /// Corresponds to the approvalrolesourceid column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALROLESOURCEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("approvalrolesourceid", _tableDef);

            /// <summary>
            /// Corresponds to the flags column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Corresponds to the configversion column of this table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CONFIGVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("configversion", _tableDef);

            /// <summary>
            /// Includes all columns.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
            {
                APPROVALROLENUM,
                APPROVALROLENAME,
                APPROVALROLESOURCE,
                APPROVALROLESOURCEID,
                FLAGS,
                CONFIGVERSION,
            });
        }

        /// <summary>
        ///Contains names for the columns of this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Corresponds to the approvalrolenum column of the approvalrole table.
            /// </summary>
            public const string APPROVALROLENUM = "approvalrolenum";

            /// <summary>
            /// Corresponds to the approvalrolename column of the approvalrole table.
            /// </summary>
            public const string APPROVALROLENAME = "approvalrolename";

            /// <summary>
            /// Corresponds to the approvalrolesource column of the approvalrole table.
            /// </summary>
            public const string APPROVALROLESOURCE = "approvalrolesource";

            /// <summary>
            /// Corresponds to the approvalrolesourceid column of the approvalrole table.
            /// </summary>
            public const string APPROVALROLESOURCEID = "approvalrolesourceid";

            /// <summary>
            /// Corresponds to the flags column of the approvalrole table.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// Corresponds to the configversion column of the approvalrole table.
            /// </summary>
            public const string CONFIGVERSION = "configversion";
        }

        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Name of this table.
        /// </summary>
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Name of this table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(approvalrole).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _approvalrolenum, approvalrole.Columns.APPROVALROLENUM);
                objectMapper.MapColumn(ref _approvalrolename, approvalrole.Columns.APPROVALROLENAME);
                objectMapper.MapColumn(ref _approvalrolesource, approvalrole.Columns.APPROVALROLESOURCE);
                objectMapper.MapColumn(ref _approvalrolesourceid, approvalrole.Columns.APPROVALROLESOURCEID);
                objectMapper.MapColumn(ref _flags, approvalrole.Columns.FLAGS);
                objectMapper.MapColumn(ref _configversion, approvalrole.Columns.CONFIGVERSION);
            });
        }

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.approvalrolenum == 0)
            {
                this.approvalrolenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ApprovalRoleNum);
            }
        }

        /// <inheritdoc/>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] col = new Meldanix.Data.ColumnDefinition[6];
            col[0] = new Meldanix.Data.ColumnDefinition("approvalrolenum", global::Meldanix.Data.DataType.Int32);
            col[0].Property = "_approvalrolenum";
            col[0].IsPrimary = true;
            col[0].IsIdentity = false;
            col[0].MaxNumKey = 827;

            col[1] = new Meldanix.Data.ColumnDefinition("approvalrolename", global::Meldanix.Data.DataType.VarChar, 80);
            col[1].Property = "_approvalrolename";
            col[1].IsPrimary = false;
            col[1].IsIdentity = false;
            col[1].MaxNumKey = 0;

            col[2] = new Meldanix.Data.ColumnDefinition("approvalrolesource", global::Meldanix.Data.DataType.Int32);
            col[2].Property = "_approvalrolesource";
            col[2].IsPrimary = false;
            col[2].IsIdentity = false;
            col[2].MaxNumKey = 0;

            col[3] = new Meldanix.Data.ColumnDefinition("approvalrolesourceid", global::Meldanix.Data.DataType.Int32);
            col[3].Property = "_approvalrolesourceid";
            col[3].IsPrimary = false;
            col[3].IsIdentity = false;
            col[3].MaxNumKey = 0;

            col[4] = new Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Int32);
            col[4].Property = "_flags";
            col[4].IsPrimary = false;
            col[4].IsIdentity = false;
            col[4].MaxNumKey = 0;

            col[5] = new Meldanix.Data.ColumnDefinition("configversion", global::Meldanix.Data.DataType.Int32);
            col[5].Property = "_configversion";
            col[5].IsPrimary = false;
            col[5].IsIdentity = false;
            col[5].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] ix = new Meldanix.Data.IndexDefinition[1];
            ix[0] = new Meldanix.Data.IndexDefinition("approvalrole1", new Meldanix.Data.ColumnDefinition[] { col[0], }, global::Meldanix.Data.DbSpace.ApplicationSpecific);
            ix[0].IsUnique = true;

            return new Meldanix.Data.TableDefinition("approvalrole", col, ix, global::Meldanix.Data.DbSpace.ApplicationSpecific, typeof(approvalrole), "dranerel");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref='approvalrole'/> class.
        /// </summary>
        public approvalrole()
        {
        }
    }
}
