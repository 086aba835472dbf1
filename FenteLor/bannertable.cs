/*
 * Maps rows of bannertable to objects: fourteen columns of integers, fixed-width strings and two
 * date-times. As in the other data objects, initTableDef builds one definition that the Columns
 * handles, GetTableDefinition and the InitializeColumns mapping share. Each property setter hands
 * its backing field to the base helper. String and date fields start at shared defaults rather
 * than the language defaults. SetMaxnumKey gives bannernum a generated value only while it is
 * zero. Besides the key index, the table has a second index over bannertype and status.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    /// <summary>
    /// Data object inherits from the <see cref="DataObject"/> class.
    /// </summary>
    [Serializable()]
    public sealed class bannertable : DataObject {
        /// <summary>
        /// Handle types follow the definitions: IntegerColumn for the eight INTEGER columns,
        /// CharColumn for the four CHAR columns, DateTimeColumn for the two DATETIME columns. All
        /// lists all fourteen in definition order. Building the handles reads _tableDef, so the
        /// outer static initializer has run first.
        /// </summary>
        public static class Columns {
            public readonly static IntegerColumn BANNERNUM = DatabaseColumn.Create<IntegerColumn>("bannernum",_tableDef); 
            public readonly static CharColumn BANNERNAME = DatabaseColumn.Create<CharColumn>("bannername",_tableDef); 
            public readonly static CharColumn BANNERDESC = DatabaseColumn.Create<CharColumn>("bannerdesc",_tableDef); 
            public readonly static IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution",_tableDef); 
            public readonly static IntegerColumn BANNERTYPE = DatabaseColumn.Create<IntegerColumn>("bannertype",_tableDef); 
            public readonly static IntegerColumn CUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("customernum",_tableDef); 
            public readonly static CharColumn SITEID = DatabaseColumn.Create<CharColumn>("siteid",_tableDef); 
            public readonly static CharColumn BANKID = DatabaseColumn.Create<CharColumn>("bankid",_tableDef); 
            public readonly static IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum",_tableDef); 
            public readonly static IntegerColumn DATEFLAG = DatabaseColumn.Create<IntegerColumn>("dateflag",_tableDef); 
            public readonly static DateTimeColumn STARTDATETIME = DatabaseColumn.Create<DateTimeColumn>("startdatetime",_tableDef); 
            public readonly static DateTimeColumn STOPDATETIME = DatabaseColumn.Create<DateTimeColumn>("stopdatetime",_tableDef); 
            public readonly static IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status",_tableDef); 
            public readonly static IntegerColumn BANNERPRIORITY = DatabaseColumn.Create<IntegerColumn>("bannerpriority",_tableDef); 
            public readonly static AllColumns All = DatabaseColumn.Create(BANNERNUM, BANNERNAME, BANNERDESC, INSTITUTION, BANNERTYPE, CUSTOMERNUM, SITEID, BANKID, LOCKBOXNUM, DATEFLAG, STARTDATETIME, STOPDATETIME, STATUS, BANNERPRIORITY);
        }
        /// <summary>
        /// Each constant equals the string passed to DatabaseColumn.Create, to ColumnDefinition and
        /// to the matching setter. Renaming a column means changing it in every one of these
        /// places.
        /// </summary>
        public static class ColumnNames {
            public const string BANNERNUM = "bannernum";
            public const string BANNERNAME = "bannername";
            public const string BANNERDESC = "bannerdesc";
            public const string INSTITUTION = "institution";
            public const string BANNERTYPE = "bannertype";
            public const string CUSTOMERNUM = "customernum";
            public const string SITEID = "siteid";
            public const string BANKID = "bankid";
            public const string LOCKBOXNUM = "lockboxnum";
            public const string DATEFLAG = "dateflag";
            public const string STARTDATETIME = "startdatetime";
            public const string STOPDATETIME = "stopdatetime";
            public const string STATUS = "status";
            public const string BANNERPRIORITY = "bannerpriority";
        }

        /// <summary>
        /// Shared across instances; GetTableDefinition returns it, so the base class sees one
        /// definition for the type.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() {
            return bannertable._tableDef;
        }

        /// <summary>
        /// Primary key. A value of 0 means not yet assigned, which is exactly what SetMaxnumKey
        /// checks.
        /// </summary>
        private long _bannernum;
        public long bannernum {
            get {
                return this._bannernum;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._bannernum, value, "bannernum");
            }
        }

        /// <summary>
        /// Bound to the 60-character bannername column; starts at the shared default string.
        /// </summary>
        private string _bannername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string bannername {
            get {
                return this._bannername;
            }

            set {
                base.setFieldIfDifferent<string>(ref this._bannername, value, "bannername");
            }
        }

        /// <summary>
        /// Bound to the 250-character column, the widest string in the table; like the other
        /// strings it starts at the shared default.
        /// </summary>
        private string _bannerdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string bannerdesc {
            get {
                return this._bannerdesc;
            }

            set {
                base.setFieldIfDifferent<string>(ref this._bannerdesc, value, "bannerdesc");
            }
        }

        /// <summary>
        /// institution, bannertype, customernum and lockboxnum are plain integers. Of these, only
        /// bannertype is indexed, as the leading column of bannertable2.
        /// </summary>
        private long _institution;
        public long institution {
            get {
                return this._institution;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._institution, value, "institution");
            }
        }

        private long _bannertype;
        public long bannertype {
            get {
                return this._bannertype;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._bannertype, value, "bannertype");
            }
        }

        private long _customernum;
        public long customernum {
            get {
                return this._customernum;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._customernum, value, "customernum");
            }
        }

        /// <summary>
        /// siteid and bankid are both declared as 15-character columns and start at the shared
        /// default string.
        /// </summary>
        private string _siteid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string siteid {
            get {
                return this._siteid;
            }

            set {
                base.setFieldIfDifferent<string>(ref this._siteid, value, "siteid");
            }
        }

        private string _bankid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string bankid {
            get {
                return this._bankid;
            }

            set {
                base.setFieldIfDifferent<string>(ref this._bankid, value, "bankid");
            }
        }

        private long _lockboxnum;
        public long lockboxnum {
            get {
                return this._lockboxnum;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._lockboxnum, value, "lockboxnum");
            }
        }

        /// <summary>
        /// Stored as an integer beside the two date-time columns; this class neither reads it nor
        /// links it to them.
        /// </summary>
        private long _dateflag;
        public long dateflag {
            get {
                return this._dateflag;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._dateflag, value, "dateflag");
            }
        }

        /// <summary>
        /// Starts at the shared default date-time instead of DateTime's own default; stopdatetime
        /// does the same.
        /// </summary>
        private DateTime _startdatetime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime startdatetime {
            get {
                return this._startdatetime;
            }

            set {
                base.setFieldIfDifferent<DateTime>(ref this._startdatetime, value, "startdatetime");
            }
        }

        private DateTime _stopdatetime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime stopdatetime {
            get {
                return this._stopdatetime;
            }

            set {
                base.setFieldIfDifferent<DateTime>(ref this._stopdatetime, value, "stopdatetime");
            }
        }

        /// <summary>
        /// Second column of bannertable2, after bannertype. Filters on bannertype alone, or on
        /// bannertype and status together, follow the index's column order.
        /// </summary>
        private long _status;
        public long status {
            get {
                return this._status;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._status, value, "status");
            }
        }

        /// <summary>
        /// Plain integer with no index; nothing in this class sorts or compares by it.
        /// </summary>
        private long _bannerpriority;
        public long bannerpriority {
            get {
                return this._bannerpriority;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._bannerpriority, value, "bannerpriority");
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Fourteen bindings, each pairing a field reference with its handle in definition
            // order, so values from a row go straight into the fields.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._bannernum, Columns.BANNERNUM);
                objectMapper.MapColumn(ref this._bannername, Columns.BANNERNAME);
                objectMapper.MapColumn(ref this._bannerdesc, Columns.BANNERDESC);
                objectMapper.MapColumn(ref this._institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref this._bannertype, Columns.BANNERTYPE);
                objectMapper.MapColumn(ref this._customernum, Columns.CUSTOMERNUM);
                objectMapper.MapColumn(ref this._siteid, Columns.SITEID);
                objectMapper.MapColumn(ref this._bankid, Columns.BANKID);
                objectMapper.MapColumn(ref this._lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref this._dateflag, Columns.DATEFLAG);
                objectMapper.MapColumn(ref this._startdatetime, Columns.STARTDATETIME);
                objectMapper.MapColumn(ref this._stopdatetime, Columns.STOPDATETIME);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._bannerpriority, Columns.BANNERPRIORITY);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Same rule as the process table. A new banner with bannernum 0 receives
            // GenerateLegacyKey(dataSourceName, LegacyKeys.BannerTable), while one already set to
            // 7 keeps 7. The assignment goes through the setter.
            if(this.bannernum == 0)
            {   
                this.bannernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BannerTable);
            }
        }

        /// <summary>
        /// Fixed at false, the same value every data object shown here returns.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            // The only column with a nonzero MaxNumKey, and the key that SetMaxnumKey fills.
            ColumnDefinition bannernumColumnDef = new ColumnDefinition("bannernum",DataType.INTEGER) { 
                    Property = "_bannernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 118};
            // The widths declared here and below (60, 250, 15 and 15) are the only length limits
            // in this class; the setters accept any string.
            ColumnDefinition bannernameColumnDef = new ColumnDefinition("bannername",DataType.CHAR, 60) { 
                    Property = "_bannername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition bannerdescColumnDef = new ColumnDefinition("bannerdesc",DataType.CHAR, 250) { 
                    Property = "_bannerdesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition institutionColumnDef = new ColumnDefinition("institution",DataType.INTEGER) { 
                    Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition bannertypeColumnDef = new ColumnDefinition("bannertype",DataType.INTEGER) { 
                    Property = "_bannertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition customernumColumnDef = new ColumnDefinition("customernum",DataType.INTEGER) { 
                    Property = "_customernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition siteidColumnDef = new ColumnDefinition("siteid",DataType.CHAR, 15) { 
                    Property = "_siteid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition bankidColumnDef = new ColumnDefinition("bankid",DataType.CHAR, 15) { 
                    Property = "_bankid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition lockboxnumColumnDef = new ColumnDefinition("lockboxnum",DataType.INTEGER) { 
                    Property = "_lockboxnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition dateflagColumnDef = new ColumnDefinition("dateflag",DataType.INTEGER) { 
                    Property = "_dateflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // DATETIME columns pair with the DateTimeColumn handles and the DateTime fields;
            // dateflag, by contrast, is declared INTEGER.
            ColumnDefinition startdatetimeColumnDef = new ColumnDefinition("startdatetime",DataType.DATETIME) { 
                    Property = "_startdatetime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition stopdatetimeColumnDef = new ColumnDefinition("stopdatetime",DataType.DATETIME) { 
                    Property = "_stopdatetime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition statusColumnDef = new ColumnDefinition("status",DataType.INTEGER) { 
                    Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition bannerpriorityColumnDef = new ColumnDefinition("bannerpriority",DataType.INTEGER) { 
                    Property = "_bannerpriority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // Key index over bannernum alone; unlike the process table's key index, IsUnique is
            // not set here.
            IndexDefinition bannertable1IndexDef = new IndexDefinition("bannertable1", new ColumnDefinition[] {bannernumColumnDef}, DbSpace.DRANEREL_IDX);
            // Two-column index with bannertype leading and status second; reversing the array
            // would change which filters the index serves.
            IndexDefinition bannertable2IndexDef = new IndexDefinition("bannertable2", new ColumnDefinition[] {bannertypeColumnDef, statusColumnDef}, DbSpace.DRANEREL_IDX);
            // Both the table and its indexes go to DRANEREL_IDX, unlike the redaction tables, which use
            // DRANEREL_DAT.
            return new TableDefinition("bannertable", new ColumnDefinition[] {bannernumColumnDef, bannernameColumnDef, bannerdescColumnDef, institutionColumnDef, bannertypeColumnDef, customernumColumnDef, siteidColumnDef, bankidColumnDef, lockboxnumColumnDef, dateflagColumnDef, startdatetimeColumnDef, stopdatetimeColumnDef, statusColumnDef, bannerpriorityColumnDef}, new IndexDefinition[] {bannertable1IndexDef, bannertable2IndexDef}, DbSpace.DRANEREL_IDX, typeof(bannertable), "dranerel");

        }

        /// <summary>
        /// Cached class name, equal to the "bannertable" string given to TableDefinition.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                // Using typeof(T).Name is more defensive than nameof(T),
                // which may be renamed to a different TableName
                if(_tableName == null) {
                    _tableName = typeof(bannertable).Name;
                }
                return _tableName;
            }
        }
    }
}
