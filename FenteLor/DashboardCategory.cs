/*
 * Maps rows of the dashboardcategory table: a numbered category with a name, a description, an
 * owning user number, a creation date, an icon number and flags. A static TableDefinition is
 * shared by Columns and GetTableDefinition, and InitializeColumns binds the backing fields by ref.
 * SetMaxnumKey fills a missing categorynum from KeyGenerator.GenerateLegacyKey, so that call must
 * come before the row's key is relied on.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class dashboardcategory : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here forces the outer class's static setup to finish first.
            /// initTableDef therefore must not reference Columns, or these would see a null
            /// definition.
            /// </summary>
            public static readonly IntegerColumn CATEGORYNUM = DatabaseColumn.Create<IntegerColumn>("categorynum", _tableDef);
            public static readonly CharColumn CATEGORYNAME = DatabaseColumn.Create<CharColumn>("categoryname", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
            public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Explicitly typed DatabaseColumn[] because the elements mix integer, character and
            /// date columns. The order matches initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {CATEGORYNUM, CATEGORYNAME, DESCRIPTION, USERNUM, CREATEDATE, ICONNUM, FLAGS});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Each constant must match the string used in Columns, the setter and initTableDef.
            /// </summary>
            public const string CATEGORYNUM = "categorynum";
            public const string CATEGORYNAME = "categoryname";
            public const string DESCRIPTION = "description";
            public const string USERNUM = "usernum";
            public const string CREATEDATE = "createdate";
            public const string ICONNUM = "iconnum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// 0 means no key has been assigned yet; SetMaxnumKey checks for exactly that value.
        /// </summary>
        private long _categorynum;
        public long categorynum
        {
            get => _categorynum;
            set => this.setFieldIfDifferent(ref _categorynum, value, "categorynum");
        }

        /// <summary>
        /// Declared as 100 characters in initTableDef. The setter does not check length.
        /// </summary>
        private string _categoryname = Common.Default.ONBASE_DEFAULT_STRING;
        public string categoryname
        {
            get => _categoryname;
            set => this.setFieldIfDifferent(ref _categoryname, value, "categoryname");
        }

        /// <summary>
        /// Declared as 255 characters in initTableDef. It starts at the shared default string, not
        /// null.
        /// </summary>
        private string _description = Common.Default.ONBASE_DEFAULT_STRING;
        public string description
        {
            get => _description;
            set => this.setFieldIfDifferent(ref _description, value, "description");
        }

        private long _usernum;
        public long usernum
        {
            get => _usernum;
            set => this.setFieldIfDifferent(ref _usernum, value, "usernum");
        }

        /// <summary>
        /// Starts at the shared default date rather than DateTime.MinValue. Code testing for
        /// "unset" should compare against that default.
        /// </summary>
        private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime createdate
        {
            get => _createdate;
            set => this.setFieldIfDifferent(ref _createdate, value, "createdate");
        }

        private long _iconnum;
        public long iconnum
        {
            get => _iconnum;
            set => this.setFieldIfDifferent(ref _iconnum, value, "iconnum");
        }

        private long _flags;
        public long flags
        {
            get => _flags;
            set => this.setFieldIfDifferent(ref _flags, value, "flags");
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
                    // Derived from the class name, which equals the "dashboardcategory" table name
                    // passed in initTableDef. Renaming the class would make the two differ.
                    _tableName = typeof(dashboardcategory).Name;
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
            // Fields are passed by ref in the same order as Columns.All, so mapping bypasses the
            // property setters.
            builder.SetMapAction((objectMapper) =>
                                 {
                                     //Column CATEGORYNUM
                                     objectMapper.MapColumn(
                                         ref _categorynum, 
                                         Columns.CATEGORYNUM);
                                     //Column CATEGORYNAME
                                     objectMapper.MapColumn(
                                         ref _categoryname, 
                                         Columns.CATEGORYNAME);
                                     //Column DESCRIPTION
                                     objectMapper.MapColumn(
                                         ref _description, 
                                         Columns.DESCRIPTION);
                                     //Column USERNUM
                                     objectMapper.MapColumn(
                                         ref _usernum, 
                                         Columns.USERNUM);
                                     //Column CREATEDATE
                                     objectMapper.MapColumn(
                                         ref _createdate, 
                                         Columns.CREATEDATE);
                                     //Column ICONNUM
                                     objectMapper.MapColumn(
                                         ref _iconnum, 
                                         Columns.ICONNUM);
                                     //Column FLAGS
                                     objectMapper.MapColumn(
                                         ref _flags, 
                                         Columns.FLAGS);
                                 });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a key of exactly 0 is replaced, so an explicitly assigned categorynum survives.
            // For example, a row set to 42 keeps 42, while a fresh row at 0 receives the generated
            // value through the setter.
            if(this.categorynum == 0)
            {
                // The key comes from the data source named by the caller. The result is assigned
                // through the property, so it passes through setFieldIfDifferent like any other
                // change.
                this.categorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CategoryNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            var columns = new []
                {
                    //Column CATEGORYNUM
                    new ColumnDefinition(
                        "categorynum",
                        DataType.Integer)
                    {
                        // categorynum is the only column here with a nonzero MaxNumKey, and it is
                        // also the column SetMaxnumKey fills.
                        Property = "_categorynum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 890,
                    },
                    //Column CATEGORYNAME
                    new ColumnDefinition(
                        "categoryname",
                        DataType.Char,
                        100)
                    {
                        Property = "_categoryname",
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
                };

            // Indexes name columns by array position. dashboardcategory1 covers columns[0]
            // (categorynum) and is unique. dashboardcategory2 covers columns[3] then columns[1],
            // that is usernum then categoryname, and is not unique. Reordering the columns array
            // silently changes both.
            var indexes = new []
                {
                   new IndexDefinition(
                       "dashboardcategory1",
                       new [] {columns[0]},
                       DbSpace.Index)
                   {
                       IsUnique = true,
                   },
                   new IndexDefinition(
                       "dashboardcategory2",
                       new [] {columns[3], columns[1]},
                       DbSpace.Index),
                };

            // The string table name here must stay in step with the typeof argument and with
            // TableName.
            return new TableDefinition(
                "dashboardcategory",
                columns,
                indexes,
                DbSpace.Index,
                typeof(dashboardcategory),
                "dranerel");
        }

        public dashboardcategory()
        {
        }
    }
}
