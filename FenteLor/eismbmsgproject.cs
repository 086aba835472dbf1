using System;
using Meldanix.Data;



namespace FenteLor
{
    /// <summary>
    /// Data class representing database object eismbmsgproject.
    /// Inherits from Meldanix.Data.DataObject.
    /// </summary>
    [Serializable()]
    public sealed partial class eismbmsgproject : DataObject
    {
        /// <summary>Property backing column <see cref="eismsgprojectnum" /></summary>
        private long _eismsgprojectnum;
        /// <summary>Property backing column <see cref="eismsgprojectname" /></summary>
        private string _eismsgprojectname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>Property backing column <see cref="eisgwnamespace" /></summary>
        private string _eisgwnamespace = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>Property backing column <see cref="archiveafternumsecs" /></summary>
        private long _archiveafternumsecs;
        /// <summary>Property backing column <see cref="deleteafternumsecs" /></summary>
        private long _deleteafternumsecs;
        /// <summary>Property backing column <see cref="purgeafternumsecs" /></summary>
        private long _purgeafternumsecs;
        /// <summary>Property backing column <see cref="wverrorappid" /></summary>
        private long _wverrorappid;
        /// <summary>Property backing column <see cref="wverrorclassid" /></summary>
        private long _wverrorclassid;
        /// <summary>Property backing column <see cref="onerrorscriptid" /></summary>
        private long _onerrorscriptid;
        /// <summary>Property backing column <see cref="errortimeoutsecs" /></summary>
        private long _errortimeoutsecs;
        /// <summary>Property backing column <see cref="errorretrycount" /></summary>
        private long _errorretrycount;
        /// <summary>Property backing column <see cref="denyafternumerrors" /></summary>
        private long _denyafternumerrors;
        /// <summary>Property backing column <see cref="denytimeoutsecs" /></summary>
        private long _denytimeoutsecs;
        /// <summary>Property backing column <see cref="unsentmsgtosecs" /></summary>
        private long _unsentmsgtosecs;
        /// <summary>Property backing column <see cref="inprogressmsgtosecs" /></summary>
        private long _inprogressmsgtosecs;
        /// <summary>Property backing column <see cref="pendcompletemsgtosecs" /></summary>
        private long _pendcompletemsgtosecs;
        /// <summary>Property backing column <see cref="consumerofflinetosecs" /></summary>
        private long _consumerofflinetosecs;
        /// <summary>Property backing column <see cref="lastmodified" /></summary>
        private DateTime _lastmodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>Property backing column <see cref="flags" /></summary>
        private long _flags;
        /// <summary>Property backing column <see cref="onerrordoctypeid" /></summary>
        private long _onerrordoctypeid;

        /// <summary>Table definition of the <c>eismbmsgproject</c> table.</summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Filled lazily by TableName. Two threads may both assign it, but both write the same type
        /// name, so the race only repeats work. Keep it separate from _tableDef, whose initializer
        /// runs eagerly when the type is first used.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gets the definition of the table
        /// </summary>
        /// <returns>table definition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // One static instance is returned for every object of this type. Changing it affects
            // all rows, not just this one.
            return _tableDef;
        }

        /// <summary>
        /// primary key<br/>Database column type <c>int32</c>.
        /// </summary>
        public long eismsgprojectnum
        {
            get { return _eismsgprojectnum; }
            // The name string given to setFieldIfDifferent must match the column name exactly. A
            // typo here still compiles. The column is declared int32 while the property is long,
            // so a value such as 3000000000 fits in the object but is over the int32 maximum of
            // 2147483647.
            set { setFieldIfDifferent(ref _eismsgprojectnum, value, "eismsgprojectnum"); }
        }

        /// <summary>
        /// Database column type <c>char</c>. Database length <c>60</c>
        /// </summary>
        public string eismsgprojectname
        {
            get { return _eismsgprojectname; }
            // The column is char with length 60. No length check happens here, so a longer name is
            // held in memory unchanged until the database handles it.
            set { setFieldIfDifferent(ref _eismsgprojectname, value, "eismsgprojectname"); }
        }

        /// <summary>
        /// Database column type <c>char</c>. Database length <c>250</c>
        /// </summary>
        public string eisgwnamespace
        {
            get { return _eisgwnamespace; }
            // The column is char with length 250. Longer values are not trimmed in this class.
            set { setFieldIfDifferent(ref _eisgwnamespace, value, "eisgwnamespace"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long archiveafternumsecs
        {
            get { return _archiveafternumsecs; }
            // Holds a number of seconds. Like the other int32 columns, it accepts any long here,
            // with no range or sign check in this setter.
            set { setFieldIfDifferent(ref _archiveafternumsecs, value, "archiveafternumsecs"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long deleteafternumsecs
        {
            get { return _deleteafternumsecs; }
            set { setFieldIfDifferent(ref _deleteafternumsecs, value, "deleteafternumsecs"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long purgeafternumsecs
        {
            get { return _purgeafternumsecs; }
            set { setFieldIfDifferent(ref _purgeafternumsecs, value, "purgeafternumsecs"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long wverrorappid
        {
            get { return _wverrorappid; }
            set { setFieldIfDifferent(ref _wverrorappid, value, "wverrorappid"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long wverrorclassid
        {
            get { return _wverrorclassid; }
            set { setFieldIfDifferent(ref _wverrorclassid, value, "wverrorclassid"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long onerrorscriptid
        {
            get { return _onerrorscriptid; }
            set { setFieldIfDifferent(ref _onerrorscriptid, value, "onerrorscriptid"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long errortimeoutsecs
        {
            get { return _errortimeoutsecs; }
            // Seconds held as long. Zero or negative values are not rejected in this class.
            set { setFieldIfDifferent(ref _errortimeoutsecs, value, "errortimeoutsecs"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long errorretrycount
        {
            get { return _errorretrycount; }
            // This is a count, not seconds. It has no lower or upper bound in this setter.
            set { setFieldIfDifferent(ref _errorretrycount, value, "errorretrycount"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long denyafternumerrors
        {
            get { return _denyafternumerrors; }
            // This is an error count, not a duration, even though it sits between timeout columns.
            set { setFieldIfDifferent(ref _denyafternumerrors, value, "denyafternumerrors"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long denytimeoutsecs
        {
            get { return _denytimeoutsecs; }
            set { setFieldIfDifferent(ref _denytimeoutsecs, value, "denytimeoutsecs"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long unsentmsgtosecs
        {
            get { return _unsentmsgtosecs; }
            set { setFieldIfDifferent(ref _unsentmsgtosecs, value, "unsentmsgtosecs"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long inprogressmsgtosecs
        {
            get { return _inprogressmsgtosecs; }
            set { setFieldIfDifferent(ref _inprogressmsgtosecs, value, "inprogressmsgtosecs"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long pendcompletemsgtosecs
        {
            get { return _pendcompletemsgtosecs; }
            set { setFieldIfDifferent(ref _pendcompletemsgtosecs, value, "pendcompletemsgtosecs"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long consumerofflinetosecs
        {
            get { return _consumerofflinetosecs; }
            set { setFieldIfDifferent(ref _consumerofflinetosecs, value, "consumerofflinetosecs"); }
        }

        /// <summary>
        /// Database column type <c>datetime</c>
        /// </summary>
        public DateTime lastmodified
        {
            get { return _lastmodified; }
            // This setter does not stamp the value automatically. It keeps whatever the caller
            // assigns, and a new object starts from ONBASE_DEFAULT_DATETIME.
            set { setFieldIfDifferent(ref _lastmodified, value, "lastmodified"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            // Stored as a plain int32 number. This class defines no meaning for individual bits.
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Database column type <c>int32</c>.
        /// </summary>
        public long onerrordoctypeid
        {
            get { return _onerrordoctypeid; }
            set { setFieldIfDifferent(ref _onerrordoctypeid, value, "onerrordoctypeid"); }
        }

        /// <summary>Gets the name of the table.</summary>
        /// <value>The table name</value>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Returns the class name, which matches the name given to TableDefinition in
                    // initTableDef. Renaming the class would change this value but not the table
                    // definition.
                    _tableName = typeof(eismbmsgproject).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Contains columns of the <c>eismbmsgproject</c> table
        /// </summary>
        public static partial class Columns
        {
            /// <summary>primary key<br/>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn EISMSGPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("eismsgprojectnum", _tableDef);
            /// <summary>Database column type <c>char</c>. Database length <c>60</c></summary>
            public static readonly CharColumn EISMSGPROJECTNAME = DatabaseColumn.Create<CharColumn>("eismsgprojectname", _tableDef);
            /// <summary>Database column type <c>char</c>. Database length <c>250</c></summary>
            public static readonly CharColumn EISGWNAMESPACE = DatabaseColumn.Create<CharColumn>("eisgwnamespace", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn ARCHIVEAFTERNUMSECS = DatabaseColumn.Create<IntegerColumn>("archiveafternumsecs", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn DELETEAFTERNUMSECS = DatabaseColumn.Create<IntegerColumn>("deleteafternumsecs", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn PURGEAFTERNUMSECS = DatabaseColumn.Create<IntegerColumn>("purgeafternumsecs", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn WVERRORAPPID = DatabaseColumn.Create<IntegerColumn>("wverrorappid", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn WVERRORCLASSID = DatabaseColumn.Create<IntegerColumn>("wverrorclassid", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn ONERRORSCRIPTID = DatabaseColumn.Create<IntegerColumn>("onerrorscriptid", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn ERRORTIMEOUTSECS = DatabaseColumn.Create<IntegerColumn>("errortimeoutsecs", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn ERRORRETRYCOUNT = DatabaseColumn.Create<IntegerColumn>("errorretrycount", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn DENYAFTERNUMERRORS = DatabaseColumn.Create<IntegerColumn>("denyafternumerrors", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn DENYTIMEOUTSECS = DatabaseColumn.Create<IntegerColumn>("denytimeoutsecs", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn UNSENTMSGTOSECS = DatabaseColumn.Create<IntegerColumn>("unsentmsgtosecs", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn INPROGRESSMSGTOSECS = DatabaseColumn.Create<IntegerColumn>("inprogressmsgtosecs", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn PENDCOMPLETEMSGTOSECS = DatabaseColumn.Create<IntegerColumn>("pendcompletemsgtosecs", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn CONSUMEROFFLINETOSECS = DatabaseColumn.Create<IntegerColumn>("consumerofflinetosecs", _tableDef);
            /// <summary>Database column type <c>datetime</c></summary>
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>Database column type <c>int32</c>.</summary>
            public static readonly IntegerColumn ONERRORDOCTYPEID = DatabaseColumn.Create<IntegerColumn>("onerrordoctypeid", _tableDef);
            /// <summary>All columns of the eismbmsgproject table</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EISMSGPROJECTNUM, EISMSGPROJECTNAME, EISGWNAMESPACE, ARCHIVEAFTERNUMSECS, DELETEAFTERNUMSECS, PURGEAFTERNUMSECS, WVERRORAPPID, WVERRORCLASSID, ONERRORSCRIPTID, ERRORTIMEOUTSECS, ERRORRETRYCOUNT, DENYAFTERNUMERRORS, DENYTIMEOUTSECS, UNSENTMSGTOSECS, INPROGRESSMSGTOSECS, PENDCOMPLETEMSGTOSECS, CONSUMEROFFLINETOSECS, LASTMODIFIED, FLAGS, ONERRORDOCTYPEID });
        }

        /// <summary>
        /// Contains the column names of the <c>eismbmsgproject</c> table
        /// Column names are provided in this class in the event schema changes and the generated <see cref="Columns"/> class must be changed for backwards compatibility.
        /// 
        /// e.g. If column <c>FOO</c> was renamed to <c>BAR</c>, <see cref="ColumnNames"/> would not be affected and could be used to implement backwards compatibility.
        /// </summary>
        public static partial class ColumnNames
        {
            /// <summary>Name of column eismsgprojectnum. primary key<br/>Database column type <c>int32</c>.</summary>
            public const string EISMSGPROJECTNUM = "eismsgprojectnum";
            /// <summary>Name of column eismsgprojectname. Database column type <c>char</c>. Database length <c>60</c></summary>
            public const string EISMSGPROJECTNAME = "eismsgprojectname";
            /// <summary>Name of column eisgwnamespace. Database column type <c>char</c>. Database length <c>250</c></summary>
            public const string EISGWNAMESPACE = "eisgwnamespace";
            /// <summary>Name of column archiveafternumsecs. Database column type <c>int32</c>.</summary>
            public const string ARCHIVEAFTERNUMSECS = "archiveafternumsecs";
            /// <summary>Name of column deleteafternumsecs. Database column type <c>int32</c>.</summary>
            public const string DELETEAFTERNUMSECS = "deleteafternumsecs";
            /// <summary>Name of column purgeafternumsecs. Database column type <c>int32</c>.</summary>
            public const string PURGEAFTERNUMSECS = "purgeafternumsecs";
            /// <summary>Name of column wverrorappid. Database column type <c>int32</c>.</summary>
            public const string WVERRORAPPID = "wverrorappid";
            /// <summary>Name of column wverrorclassid. Database column type <c>int32</c>.</summary>
            public const string WVERRORCLASSID = "wverrorclassid";
            /// <summary>Name of column onerrorscriptid. Database column type <c>int32</c>.</summary>
            public const string ONERRORSCRIPTID = "onerrorscriptid";
            /// <summary>Name of column errortimeoutsecs. Database column type <c>int32</c>.</summary>
            public const string ERRORTIMEOUTSECS = "errortimeoutsecs";
            /// <summary>Name of column errorretrycount. Database column type <c>int32</c>.</summary>
            public const string ERRORRETRYCOUNT = "errorretrycount";
            /// <summary>Name of column denyafternumerrors. Database column type <c>int32</c>.</summary>
            public const string DENYAFTERNUMERRORS = "denyafternumerrors";
            /// <summary>Name of column denytimeoutsecs. Database column type <c>int32</c>.</summary>
            public const string DENYTIMEOUTSECS = "denytimeoutsecs";
            /// <summary>Name of column unsentmsgtosecs. Database column type <c>int32</c>.</summary>
            public const string UNSENTMSGTOSECS = "unsentmsgtosecs";
            /// <summary>Name of column inprogressmsgtosecs. Database column type <c>int32</c>.</summary>
            public const string INPROGRESSMSGTOSECS = "inprogressmsgtosecs";
            /// <summary>Name of column pendcompletemsgtosecs. Database column type <c>int32</c>.</summary>
            public const string PENDCOMPLETEMSGTOSECS = "pendcompletemsgtosecs";
            /// <summary>Name of column consumerofflinetosecs. Database column type <c>int32</c>.</summary>
            public const string CONSUMEROFFLINETOSECS = "consumerofflinetosecs";
            /// <summary>Name of column lastmodified. Database column type <c>datetime</c></summary>
            public const string LASTMODIFIED = "lastmodified";
            /// <summary>Name of column flags. Database column type <c>int32</c>.</summary>
            public const string FLAGS = "flags";
            /// <summary>Name of column onerrordoctypeid. Database column type <c>int32</c>.</summary>
            public const string ONERRORDOCTYPEID = "onerrordoctypeid";
        }
    }
}
namespace FenteLor
{
    partial class eismbmsgproject
    {
        /// <summary>
        /// Maps a row in the database to the data object's properties. Called automatically by the <see cref="Database"/> class
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are filled by ref, so mapped values bypass the property setters and their
            // setFieldIfDifferent calls. Each backing field must be paired with the column of the
            // same name. A mismatched pair compiles but loads data into the wrong property when
            // the types agree.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._eismsgprojectnum, Columns.EISMSGPROJECTNUM);
                objectMapper.MapColumn(ref this._eismsgprojectname, Columns.EISMSGPROJECTNAME);
                objectMapper.MapColumn(ref this._eisgwnamespace, Columns.EISGWNAMESPACE);
                objectMapper.MapColumn(ref this._archiveafternumsecs, Columns.ARCHIVEAFTERNUMSECS);
                objectMapper.MapColumn(ref this._deleteafternumsecs, Columns.DELETEAFTERNUMSECS);
                objectMapper.MapColumn(ref this._purgeafternumsecs, Columns.PURGEAFTERNUMSECS);
                objectMapper.MapColumn(ref this._wverrorappid, Columns.WVERRORAPPID);
                objectMapper.MapColumn(ref this._wverrorclassid, Columns.WVERRORCLASSID);
                objectMapper.MapColumn(ref this._onerrorscriptid, Columns.ONERRORSCRIPTID);
                objectMapper.MapColumn(ref this._errortimeoutsecs, Columns.ERRORTIMEOUTSECS);
                objectMapper.MapColumn(ref this._errorretrycount, Columns.ERRORRETRYCOUNT);
                objectMapper.MapColumn(ref this._denyafternumerrors, Columns.DENYAFTERNUMERRORS);
                objectMapper.MapColumn(ref this._denytimeoutsecs, Columns.DENYTIMEOUTSECS);
                objectMapper.MapColumn(ref this._unsentmsgtosecs, Columns.UNSENTMSGTOSECS);
                objectMapper.MapColumn(ref this._inprogressmsgtosecs, Columns.INPROGRESSMSGTOSECS);
                objectMapper.MapColumn(ref this._pendcompletemsgtosecs, Columns.PENDCOMPLETEMSGTOSECS);
                objectMapper.MapColumn(ref this._consumerofflinetosecs, Columns.CONSUMEROFFLINETOSECS);
                objectMapper.MapColumn(ref this._lastmodified, Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                // Keep this list in step with Columns.All and initTableDef when adding a column. A
                // column missing here is never loaded from the row and keeps its default.
                objectMapper.MapColumn(ref this._onerrordoctypeid, Columns.ONERRORDOCTYPEID);
            });
        }

        /// <summary>
        /// Sets the primary key if using legacy maxnum key generation
        /// </summary>
        /// <param name="dataSourceName">Name of the data source</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the unassigned marker. An object that already has a key, whether loaded or
            // set by hand, keeps it, so a second call does not draw a new number. A project whose
            // real key is 0 would be treated as new.
            if(this.eismsgprojectnum == 0L)
            {
                // This goes through the property setter rather than the field, so
                // setFieldIfDifferent sees the new key and records it like any other change.
                this.eismsgprojectnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISMessagingProjectNum);
            }
        }

        /// <summary>
        /// Returns whether if contains primary keys for legacy maxnum key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
    }
}
namespace FenteLor
{
    partial class eismbmsgproject
    {
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new ColumnDefinition("eismsgprojectnum", DataType.Integer)
                    {
                        // This is the only column with IsPrimary set and a nonzero MaxNumKey.
                        // IsIdentity is false, so the database does not assign this key.
                        // SetMaxnumKey must fill it before insert, or the row keeps 0.
                        Property = "_eismsgprojectnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1087
                    },
                    new ColumnDefinition("eismsgprojectname", DataType.Char, 60)
                    {
                        Property = "_eismsgprojectname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("eisgwnamespace", DataType.Char, 250)
                    {
                        Property = "_eisgwnamespace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("archiveafternumsecs", DataType.Integer)
                    {
                        Property = "_archiveafternumsecs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("deleteafternumsecs", DataType.Integer)
                    {
                        Property = "_deleteafternumsecs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("purgeafternumsecs", DataType.Integer)
                    {
                        Property = "_purgeafternumsecs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("wverrorappid", DataType.Integer)
                    {
                        Property = "_wverrorappid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("wverrorclassid", DataType.Integer)
                    {
                        Property = "_wverrorclassid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("onerrorscriptid", DataType.Integer)
                    {
                        Property = "_onerrorscriptid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("errortimeoutsecs", DataType.Integer)
                    {
                        Property = "_errortimeoutsecs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("errorretrycount", DataType.Integer)
                    {
                        Property = "_errorretrycount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("denyafternumerrors", DataType.Integer)
                    {
                        Property = "_denyafternumerrors", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("denytimeoutsecs", DataType.Integer)
                    {
                        Property = "_denytimeoutsecs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("unsentmsgtosecs", DataType.Integer)
                    {
                        Property = "_unsentmsgtosecs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("inprogressmsgtosecs", DataType.Integer)
                    {
                        Property = "_inprogressmsgtosecs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("pendcompletemsgtosecs", DataType.Integer)
                    {
                        Property = "_pendcompletemsgtosecs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("consumerofflinetosecs", DataType.Integer)
                    {
                        Property = "_consumerofflinetosecs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("lastmodified", DataType.DateTime)
                    {
                        Property = "_lastmodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("flags", DataType.Integer)
                    {
                        Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                    new ColumnDefinition("onerrordoctypeid", DataType.Integer)
                    {
                        Property = "_onerrordoctypeid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
            };
            // The unique index takes columns[0] by position. It enforces uniqueness on the primary
            // key only while eismsgprojectnum stays first in the array. If that entry moves, the
            // index silently covers a different column.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("eismbmsgproject1", new ColumnDefinition[] {
                            columns[0],}, DbSpace.Table) { IsUnique = true }
                };
            // The typeof argument binds this definition to this class. initTableDef runs from the
            // static field initializer, so it must not touch Columns. Columns reads _tableDef and
            // would see it still null during this call.
            return new TableDefinition("eismbmsgproject", columns, indexes, DbSpace.Table, typeof(eismbmsgproject), "dranerel");
        }
    }
}
