/*
 * Maps rows of the dashboardinfo table: a numbered dashboard with a name, an owning user number,
 * creation and modification dates, and several integer settings. A single static TableDefinition
 * describes twelve columns and four indexes, and is shared by Columns and GetTableDefinition.
 * InitializeColumns binds each backing field by ref for the mapper. When a row is about to receive
 * a key, SetMaxnumKey fills a zero dashboardnum from KeyGenerator.GenerateLegacyKey and leaves any
 * other value alone.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class dashboardinfo : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// These read _tableDef, so first use of Columns forces the outer static setup to
            /// finish. initTableDef must therefore never reference Columns.
            /// </summary>
            public static readonly IntegerColumn DASHBOARDNUM = DatabaseColumn.Create<IntegerColumn>("dashboardnum", _tableDef);
            public static readonly CharColumn DASHBOARDNAME = DatabaseColumn.Create<CharColumn>("dashboardname", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly IntegerColumn REFRESHRATE = DatabaseColumn.Create<IntegerColumn>("refreshrate", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn DASHBOARDMODE = DatabaseColumn.Create<IntegerColumn>("dashboardmode", _tableDef);
            public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
            /// <summary>
            /// Typed DatabaseColumn[] explicitly because integer, character and date columns are
            /// mixed. The order matches the columns array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {DASHBOARDNUM, DASHBOARDNAME, USERNUM, CREATEDATE, LASTMODIFIED, OBBLOBNUM, ICONNUM, DESCRIPTION, REFRESHRATE, FLAGS, DASHBOARDMODE, OBJECTTYPE});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Every constant must match the name used in Columns, the matching setter and
            /// initTableDef.
            /// </summary>
            public const string DASHBOARDNUM = "dashboardnum";
            public const string DASHBOARDNAME = "dashboardname";
            public const string USERNUM = "usernum";
            public const string CREATEDATE = "createdate";
            public const string LASTMODIFIED = "lastmodified";
            public const string OBBLOBNUM = "obblobnum";
            public const string ICONNUM = "iconnum";
            public const string DESCRIPTION = "description";
            public const string REFRESHRATE = "refreshrate";
            public const string FLAGS = "flags";
            public const string DASHBOARDMODE = "dashboardmode";
            public const string OBJECTTYPE = "objecttype";
        }

        /// <summary>
        /// 0 marks a row whose key has not been assigned; SetMaxnumKey replaces only that value.
        /// </summary>
        private long _dashboardnum;
        public long dashboardnum
        {
            get => _dashboardnum;
            set => this.setFieldIfDifferent(ref _dashboardnum, value, "dashboardnum");
        }

        /// <summary>
        /// Declared as 60 characters in initTableDef, and the setter does not enforce that length.
        /// </summary>
        private string _dashboardname = Common.Default.ONBASE_DEFAULT_STRING;
        public string dashboardname
        {
            get => _dashboardname;
            set => this.setFieldIfDifferent(ref _dashboardname, value, "dashboardname");
        }

        /// <summary>
        /// Together with dashboardname, this forms the dashboardinfo2 index.
        /// </summary>
        private long _usernum;
        public long usernum
        {
            get => _usernum;
            set => this.setFieldIfDifferent(ref _usernum, value, "usernum");
        }

        /// <summary>
        /// Both dates start at the shared default date, not DateTime.MinValue. Checks for an unset
        /// date should compare against that constant.
        /// </summary>
        private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime createdate
        {
            get => _createdate;
            set => this.setFieldIfDifferent(ref _createdate, value, "createdate");
        }

        private DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime lastmodified
        {
            get => _lastmodified;
            set => this.setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
        }

        /// <summary>
        /// Stored as a plain integer column with no link to another table declared in this
        /// definition.
        /// </summary>
        private long _obblobnum;
        public long obblobnum
        {
            get => _obblobnum;
            set => this.setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
        }

        private long _iconnum;
        public long iconnum
        {
            get => _iconnum;
            set => this.setFieldIfDifferent(ref _iconnum, value, "iconnum");
        }

        /// <summary>
        /// Declared as 255 characters in initTableDef. It starts at the shared default string
        /// rather than null.
        /// </summary>
        private string _description = Common.Default.ONBASE_DEFAULT_STRING;
        public string description
        {
            get => _description;
            set => this.setFieldIfDifferent(ref _description, value, "description");
        }

        /// <summary>
        /// Held as long like every integer column here, with no range check in the setter.
        /// </summary>
        private long _refreshrate;
        public long refreshrate
        {
            get => _refreshrate;
            set => this.setFieldIfDifferent(ref _refreshrate, value, "refreshrate");
        }

        private long _flags;
        public long flags
        {
            get => _flags;
            set => this.setFieldIfDifferent(ref _flags, value, "flags");
        }

        /// <summary>
        /// This field and objecttype each have their own single-column index in initTableDef.
        /// </summary>
        private long _dashboardmode;
        public long dashboardmode
        {
            get => _dashboardmode;
            set => this.setFieldIfDifferent(ref _dashboardmode, value, "dashboardmode");
        }

        private long _objecttype;
        public long objecttype
        {
            get => _objecttype;
            set => this.setFieldIfDifferent(ref _objecttype, value, "objecttype");
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // Derived from the class name, which equals the "dashboardinfo" name passed to
                    // TableDefinition. Renaming the class would split the two.
                    _tableName = typeof(dashboardinfo).Name;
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
            // All twelve fields are passed by ref in the same order as Columns.All, so mapping
            // goes around the property setters.
            builder.SetMapAction((objectMapper) =>
                                 {
                                     //Column DASHBOARDNUM
                                     objectMapper.MapColumn(
                                         ref _dashboardnum, 
                                         Columns.DASHBOARDNUM);
                                     //Column DASHBOARDNAME
                                     objectMapper.MapColumn(
                                         ref _dashboardname, 
                                         Columns.DASHBOARDNAME);
                                     //Column USERNUM
                                     objectMapper.MapColumn(
                                         ref _usernum, 
                                         Columns.USERNUM);
                                     //Column CREATEDATE
                                     objectMapper.MapColumn(
                                         ref _createdate, 
                                         Columns.CREATEDATE);
                                     //Column LASTMODIFIED
                                     objectMapper.MapColumn(
                                         ref _lastmodified, 
                                         Columns.LASTMODIFIED);
                                     //Column OBBLOBNUM
                                     objectMapper.MapColumn(
                                         ref _obblobnum, 
                                         Columns.OBBLOBNUM);
                                     //Column ICONNUM
                                     objectMapper.MapColumn(
                                         ref _iconnum, 
                                         Columns.ICONNUM);
                                     //Column DESCRIPTION
                                     objectMapper.MapColumn(
                                         ref _description, 
                                         Columns.DESCRIPTION);
                                     //Column REFRESHRATE
                                     objectMapper.MapColumn(
                                         ref _refreshrate, 
                                         Columns.REFRESHRATE);
                                     //Column FLAGS
                                     objectMapper.MapColumn(
                                         ref _flags, 
                                         Columns.FLAGS);
                                     //Column DASHBOARDMODE
                                     objectMapper.MapColumn(
                                         ref _dashboardmode, 
                                         Columns.DASHBOARDMODE);
                                     //Column OBJECTTYPE
                                     objectMapper.MapColumn(
                                         ref _objecttype, 
                                         Columns.OBJECTTYPE);
                                 });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // An explicitly set dashboardnum is kept. For example, a row assigned 7 stays 7, while
            // a new row still at 0 gets a generated number.
            if(this.dashboardnum == 0)
            {
                // The number comes from the data source named by the caller. It is assigned
                // through the property, so setFieldIfDifferent sees it as a normal change.
                this.dashboardnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DashboardNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            var columns = new []
                {
                    //Column DASHBOARDNUM
                    new ColumnDefinition(
                        "dashboardnum",
                        DataType.Integer)
                    {
                        // dashboardnum is the only primary column and the only one with a nonzero
                        // MaxNumKey. It is the same column SetMaxnumKey fills.
                        Property = "_dashboardnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 888,
                    },
                    //Column DASHBOARDNAME
                    new ColumnDefinition(
                        "dashboardname",
                        DataType.Char,
                        60)
                    {
                        Property = "_dashboardname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column USERNUM
                    new ColumnDefinition(
                        "usernum",
                        DataType.Integer)
                    {
                        Property = "_usernum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column CREATEDATE
                    new ColumnDefinition(
                        "createdate",
                        DataType.DateTime)
                    {
                        Property = "_createdate",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column LASTMODIFIED
                    new ColumnDefinition(
                        "lastmodified",
                        DataType.DateTime)
                    {
                        Property = "_lastmodified",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column OBBLOBNUM
                    new ColumnDefinition(
                        "obblobnum",
                        DataType.Integer)
                    {
                        Property = "_obblobnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column ICONNUM
                    new ColumnDefinition(
                        "iconnum",
                        DataType.Integer)
                    {
                        Property = "_iconnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column DESCRIPTION
                    new ColumnDefinition(
                        "description",
                        DataType.Char,
                        255)
                    {
                        Property = "_description",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column REFRESHRATE
                    new ColumnDefinition(
                        "refreshrate",
                        DataType.Integer)
                    {
                        Property = "_refreshrate",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column FLAGS
                    new ColumnDefinition(
                        "flags",
                        DataType.Integer)
                    {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column DASHBOARDMODE
                    new ColumnDefinition(
                        "dashboardmode",
                        DataType.Integer)
                    {
                        Property = "_dashboardmode",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column OBJECTTYPE
                    new ColumnDefinition(
                        "objecttype",
                        DataType.Integer)
                    {
                        Property = "_objecttype",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                };

            // Index columns are picked by array position. dashboardinfo1 is columns[0]
            // (dashboardnum) and is unique. dashboardinfo2 is columns[2] then columns[1] (usernum,
            // dashboardname). dashboardinfo3 is columns[10] (dashboardmode). dashboardinfo4 is
            // columns[11] (objecttype). Inserting or moving a column in the array above shifts
            // these silently, so each position must be rechecked.
            var indexes = new []
                {
                   new IndexDefinition(
                       "dashboardinfo1",
                       new [] {columns[0]},
                       DbSpace.Index)
                   {
                       IsUnique = true,
                   },
                   new IndexDefinition(
                       "dashboardinfo2",
                       new [] {columns[2], columns[1]},
                       DbSpace.Index),
                   new IndexDefinition(
                       "dashboardinfo3",
                       new [] {columns[10]},
                       DbSpace.Index),
                   new IndexDefinition(
                       "dashboardinfo4",
                       new [] {columns[11]},
                       DbSpace.Index),
                };

            // The table name must stay consistent with TableName and the typeof argument passed
            // alongside it.
            return new TableDefinition(
                "dashboardinfo",
                columns,
                indexes,
                DbSpace.Index,
                typeof(dashboardinfo),
                "dranerel");
        }

        /// <summary>
        /// A new instance starts with every integer at 0 and every string and date at the shared
        /// defaults. dashboardnum stays 0 until a caller or SetMaxnumKey assigns it.
        /// </summary>
        public dashboardinfo()
        {
        }
    }
}
