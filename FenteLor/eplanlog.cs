/*
 * Maps the eplanlog audit table to an object with eleven backing fields, one for each column. The
 * static initTableDef builds the schema once when the type is first used. GetTableDefinition hands
 * that same instance to the data layer, and the nested Columns class builds its typed column
 * handles from it. Reads fill the fields through the map action registered in InitializeColumns,
 * while property setters route writes through setFieldIfDifferent with the column name. Before a
 * new row is inserted, SetMaxnumKey has to run, because eplognum is not an identity column and a
 * zero key is what marks it as unassigned.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.IO;
    /// <summary>
    /// Maps one row of the eplanlog audit table: who acted, which action, on what object, from
    /// which addresses, with an optional message.
    /// </summary>
    [Serializable]
    public sealed class eplanlog : DataObject
    {
        /// <summary>
        /// Starts at zero, the value SetMaxnumKey treats as no key yet; a freshly constructed row
        /// keeps it until a key is drawn or set by the caller.
        /// </summary>
        private long _eplognum;
        /// <summary>
        /// A new entry keeps this library default date unless the caller sets logdate, so a row
        /// saved without a date carries the default value.
        /// </summary>
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private long _logaction;
        /// <summary>
        /// String columns start at the library default string instead of null; portaluser is
        /// defined with width 0x41, that is 65 characters, and this class does not trim longer
        /// values.
        /// </summary>
        private string _portaluser = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as an integer column rather than a boolean; the class places no limit on which
        /// numbers it holds.
        /// </summary>
        private long _success;
        private long _objectnum;
        private long _objecttype;
        private string _serverip = Common.Default.ONBASE_DEFAULT_STRING;
        private string _sourceip = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Defined with width 0xff, that is 255 characters; the property setter passes longer text
        /// through unchanged.
        /// </summary>
        private string _epmessagetext = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Built once by initTableDef during type initialization and shared by every instance and
        /// by the Columns handles.
        /// </summary>
        [NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Filled on the first TableName read and then reused.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the shared static definition, so all eplanlog objects describe the same table
        /// and index set.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long eplognum
        {
            get
            {
                return _eplognum;
            }
            set
            {
                // Each setter passes its backing field by reference together with a column name;
                // that name repeats the one in initTableDef and ColumnNames, so keep all three in
                // step when renaming a column.
                base.setFieldIfDifferent<long>(ref _eplognum, value, "eplognum");
            }
        }

        public DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                // logdate is the column that eplanlog2 indexes newest-first, so the value set here
                // decides where the row falls in that ordering.
                base.setFieldIfDifferent<DateTime>(ref _logdate, value, "logdate");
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
                // usernum and portaluser are separate columns, and no link between them is checked
                // here; either may be left at its default.
                base.setFieldIfDifferent<long>(ref _usernum, value, "usernum");
            }
        }

        public long logaction
        {
            get
            {
                return _logaction;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _logaction, value, "logaction");
            }
        }

        public string portaluser
        {
            get
            {
                return _portaluser;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _portaluser, value, "portaluser");
            }
        }

        public long success
        {
            get
            {
                return _success;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _success, value, "success");
            }
        }

        public long objectnum
        {
            get
            {
                return _objectnum;
            }
            set
            {
                // Neither objectnum nor objecttype is indexed in initTableDef, so only eplognum
                // and logdate have index support.
                base.setFieldIfDifferent<long>(ref _objectnum, value, "objectnum");
            }
        }

        public long objecttype
        {
            get
            {
                return _objecttype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _objecttype, value, "objecttype");
            }
        }

        public string serverip
        {
            get
            {
                return _serverip;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _serverip, value, "serverip");
            }
        }

        public string sourceip
        {
            get
            {
                return _sourceip;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _sourceip, value, "sourceip");
            }
        }

        public string epmessagetext
        {
            get
            {
                return _epmessagetext;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _epmessagetext, value, "epmessagetext");
            }
        }

        public static string TableName
        {
            get
            {
                // If two threads read TableName for the first time together, both compute the same
                // "eplanlog" string, so the race only repeats work.
                if (_tableName == null)
                {
                    _tableName = typeof(eplanlog).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers how a loaded row is copied into the fields. When adding a column, add its
        /// field, property, ColumnDefinition, ColumnNames constant, Columns handle and a MapColumn
        /// line here together.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                // Writes straight into _eplognum by reference, so a loaded row's key does not pass
                // through the eplognum setter.
                objectMapper.MapColumn(ref this._eplognum, eplanlog.Columns.EPLOGNUM);
                objectMapper.MapColumn(ref this._logdate, eplanlog.Columns.LOGDATE);
                objectMapper.MapColumn(ref this._usernum, eplanlog.Columns.USERNUM);
                objectMapper.MapColumn(ref this._logaction, eplanlog.Columns.LOGACTION);
                objectMapper.MapColumn(ref this._portaluser, eplanlog.Columns.PORTALUSER);
                objectMapper.MapColumn(ref this._success, eplanlog.Columns.SUCCESS);
                objectMapper.MapColumn(ref this._objectnum, eplanlog.Columns.OBJECTNUM);
                objectMapper.MapColumn(ref this._objecttype, eplanlog.Columns.OBJECTTYPE);
                objectMapper.MapColumn(ref this._serverip, eplanlog.Columns.SERVERIP);
                objectMapper.MapColumn(ref this._sourceip, eplanlog.Columns.SOURCEIP);
                objectMapper.MapColumn(ref this._epmessagetext, eplanlog.Columns.EPMESSAGETEXT);
            });
        }

        /// <summary>
        /// Leaves every field at its initializer value: numbers at zero, strings and the date at
        /// the library defaults.
        /// </summary>
        public eplanlog()
        {
        }

        /// <summary>
        /// dataSourceName is handed unchanged to KeyGenerator.GenerateLegacyKey; for a row whose
        /// key is already nonzero, including one loaded from the database, this method does
        /// nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a key set by the caller is kept and calling this
            // twice does not consume a second number.
            if (eplognum == 0L)
            {
                // Draws the next number from the legacy counter for eplognum; MaxNumKey 1413 on
                // the column definition ties the column to that counter.
                eplognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EpLogNum);
            }
        }

        /// <summary>
        /// Returns a new TableDefinition on each call; the class calls it only through the
        /// _tableDef initializer, so any other caller would get a separate instance.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Array order matters because the indexes below pick columns by position: columns[0]
            // is eplognum and columns[1] is logdate.
            ColumnDefinition[] columns = new ColumnDefinition[] { 
                new ColumnDefinition("eplognum", DataType.Integer) { 
                    // The primary key is not an identity column, so the database never fills it;
                    // SetMaxnumKey must run before insert or the row is saved with key zero.
                    Property = "_eplognum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1413
                }, new ColumnDefinition("logdate", DataType.DateTime) { 
                    Property = "_logdate",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("usernum", DataType.Integer) { 
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("logaction", DataType.Integer) { 
                    Property = "_logaction",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("portaluser", DataType.Char, 0x41L) { 
                    Property = "_portaluser",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("success", DataType.Integer) { 
                    Property = "_success",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("objectnum", DataType.Integer) { 
                    Property = "_objectnum",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("objecttype", DataType.Integer) { 
                    Property = "_objecttype",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("serverip", DataType.Char, 0x40L) { 
                    Property = "_serverip",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("sourceip", DataType.Char, 0x40L) { 
                    Property = "_sourceip",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("epmessagetext", DataType.Char, 0xffL) { 
                    Property = "_epmessagetext",
                    IsPrimary = false,
                    IsIdentity = false
                } };
            // Cloned so the descending sort applies only to the index column and the table's own
            // logdate definition stays unchanged.
            ColumnDefinition logdateDescending = (ColumnDefinition)columns[1].Clone();
            logdateDescending.IndexSortDirection = OrderType.Descending;
            // eplanlog1 enforces one row per eplognum, while eplanlog2 lets newest-first reads by
            // logdate use the index; both indexes and the table are placed in DbSpace.Blobspace.
            return new TableDefinition("eplanlog", columns, new IndexDefinition[] {
                new IndexDefinition("eplanlog1", new ColumnDefinition[] { columns[0] }, DbSpace.Blobspace) { 
                    IsUnique = true
                }, new IndexDefinition("eplanlog2", new ColumnDefinition[] { logdateDescending }, DbSpace.Blobspace) }, DbSpace.Blobspace, typeof(eplanlog), "dranerel");
        }

        public override bool UseNonStandardKeyGeneration =>
            false;

        /// <summary>
        /// Compile-time constants for the column names, usable where a constant string is required;
        /// their values repeat the names given in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string EPLOGNUM = "eplognum";
            public const string LOGDATE = "logdate";
            public const string USERNUM = "usernum";
            public const string LOGACTION = "logaction";
            public const string PORTALUSER = "portaluser";
            public const string SUCCESS = "success";
            public const string OBJECTNUM = "objectnum";
            public const string OBJECTTYPE = "objecttype";
            public const string SERVERIP = "serverip";
            public const string SOURCEIP = "sourceip";
            public const string EPMESSAGETEXT = "epmessagetext";
        }

        public static class Columns
        {
            /// <summary>
            /// Each handle is created by name against _tableDef, and each name string here repeats
            /// a column name from initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EPLOGNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eplognum", eplanlog._tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LOGDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("logdate", eplanlog._tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", eplanlog._tableDef);
            public static readonly Meldanix.Data.IntegerColumn LOGACTION = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("logaction", eplanlog._tableDef);
            public static readonly Meldanix.Data.CharColumn PORTALUSER = DatabaseColumn.Create<Meldanix.Data.CharColumn>("portaluser", eplanlog._tableDef);
            public static readonly Meldanix.Data.IntegerColumn SUCCESS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("success", eplanlog._tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBJECTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objectnum", eplanlog._tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBJECTTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objecttype", eplanlog._tableDef);
            public static readonly Meldanix.Data.CharColumn SERVERIP = DatabaseColumn.Create<Meldanix.Data.CharColumn>("serverip", eplanlog._tableDef);
            public static readonly Meldanix.Data.CharColumn SOURCEIP = DatabaseColumn.Create<Meldanix.Data.CharColumn>("sourceip", eplanlog._tableDef);
            public static readonly Meldanix.Data.CharColumn EPMESSAGETEXT = DatabaseColumn.Create<Meldanix.Data.CharColumn>("epmessagetext", eplanlog._tableDef);
            /// <summary>
            /// All lists the eleven handles in the same order as the column array.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPLOGNUM, LOGDATE, USERNUM, LOGACTION, PORTALUSER, SUCCESS, OBJECTNUM, OBJECTTYPE, SERVERIP, SOURCEIP, EPMESSAGETEXT });
        }
    }
}
