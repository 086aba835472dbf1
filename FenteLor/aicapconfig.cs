/*
 * Maps the aicapconfig table onto an object. The table has six columns and is keyed by
 * aicapconfignum. The schema is built once into a shared static definition, Columns creates typed
 * column objects from it, and InitializeColumns binds each private field to its column. Text
 * fields start from a shared default constant, and integer fields start at 0. SetMaxnumKey asks
 * the legacy key generator for a key only while aicapconfignum is still 0, so a key that is
 * already set is never replaced.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [ Serializable ]
    public sealed class aicapconfig : DataObject
    {
        #region Column Name class
        public static class ColumnNames
        {
            public const string AICAPCONFIGNUM = @"aicapconfignum";
            public const string AICAPCONFIGNAME = @"aicapconfigname";
            public const string AICAPCONFIGTYPE = @"aicapconfigtype";
            public const string AICAPCONFIGLEVEL = @"aicapconfiglevel";
            public const string OBBLOBNUM = @"obblobnum";
            public const string AGGREGATEGUID = @"aggregateguid";
        }
        #endregion // Column Name Class

        #region Columns class
        /// <summary>
        /// Provides easy access to the column metadata for this object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column type mirrors initTableDef: Integer columns become IntegerColumn and Char
            /// columns become CharColumn. A type change must be made in both places.
            /// </summary>
            public static readonly IntegerColumn AICAPCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(@"aicapconfignum", _tableDef);
            public static readonly CharColumn AICAPCONFIGNAME = DatabaseColumn.Create<CharColumn>(@"aicapconfigname", _tableDef);
            public static readonly IntegerColumn AICAPCONFIGTYPE = DatabaseColumn.Create<IntegerColumn>(@"aicapconfigtype", _tableDef);
            public static readonly IntegerColumn AICAPCONFIGLEVEL = DatabaseColumn.Create<IntegerColumn>(@"aicapconfiglevel", _tableDef);
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(@"obblobnum", _tableDef);
            public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>(@"aggregateguid", _tableDef);
            /// <summary>
            /// Lists all six columns in schema order, matching the field bindings in
            /// InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                AICAPCONFIGNUM,
                AICAPCONFIGNAME,
                AICAPCONFIGTYPE,
                AICAPCONFIGLEVEL,
                OBBLOBNUM,
                AGGREGATEGUID
            });
        }
        #endregion // Columns class

        #region table definition
        /// <summary>
        /// This is ready before Columns uses it, because Columns' first read of _tableDef triggers
        /// this class's type initializer. That only holds while initTableDef never reads Columns.
        /// </summary>
        [ NonSerialized ]
        static private TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Six columns in the primary space, owned by "dranerel"; name and aggregateguid are fixed-width
        /// text of 50.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("aicapconfignum", DataType.Integer)
                {
                    // This is the only primary column and the only one with a nonzero MaxNumKey.
                    // Its field is the one SetMaxnumKey fills.
                    Property = "_aicapconfignum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1239
                },
                new ColumnDefinition("aicapconfigname", DataType.Char, 50)
                {
                    Property = "_aicapconfigname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("aicapconfigtype", DataType.Integer)
                {
                    Property = "_aicapconfigtype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("aicapconfiglevel", DataType.Integer)
                {
                    Property = "_aicapconfiglevel",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("obblobnum", DataType.Integer)
                {
                    Property = "_obblobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("aggregateguid", DataType.Char, 50)
                {
                    Property = "_aggregateguid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // aicapconfig1 is a unique index on the key column. aicapconfig2 is a plain index on
            // aicapconfigtype, at columns[2]. Both are in the primary space, like the table.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition(@"aicapconfig1", new ColumnDefinition[]{ columns[0] }, DbSpace.Primary)
                {
                    // With this flag, two rows cannot share an aicapconfignum.
                    IsUnique = true
                },
                new IndexDefinition(@"aicapconfig2", new ColumnDefinition[]{ columns[2] }, DbSpace.Primary)
            };
            // The name string must match the class name, because TableName derives from
            // typeof(aicapconfig).Name.
            return new TableDefinition(@"aicapconfig", columns, indexes, DbSpace.Primary, typeof(aicapconfig), "dranerel");
        }
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // table definition

        #region construction
        public aicapconfig() {}
        #endregion // construction

        #region properties

        long _aicapconfignum;
        public long aicapconfignum
        {
            get
            {
                return _aicapconfignum;
            }
            set
            {
                base.setFieldIfDifferent(ref _aicapconfignum, value, nameof(aicapconfignum));
            }
        }

        /// <summary>
        /// Text fields start from the shared default-string constant rather than the language
        /// default. An object that is never assigned a name still holds that constant.
        /// </summary>
        string _aicapconfigname = Common.Default.ONBASE_DEFAULT_STRING;
        public string aicapconfigname
        {
            get
            {
                return _aicapconfigname;
            }
            set
            {
                base.setFieldIfDifferent(ref _aicapconfigname, value, nameof(aicapconfigname));
            }
        }

        long _aicapconfigtype;
        public long aicapconfigtype
        {
            get
            {
                return _aicapconfigtype;
            }
            set
            {
                base.setFieldIfDifferent(ref _aicapconfigtype, value, nameof(aicapconfigtype));
            }
        }

        long _aicapconfiglevel;
        public long aicapconfiglevel
        {
            get
            {
                return _aicapconfiglevel;
            }
            set
            {
                base.setFieldIfDifferent(ref _aicapconfiglevel, value, nameof(aicapconfiglevel));
            }
        }

        long _obblobnum;
        public long obblobnum
        {
            get
            {
                return _obblobnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _obblobnum, value, nameof(obblobnum));
            }
        }

        /// <summary>
        /// The setter passes the string through as given. It neither trims it nor checks it against
        /// the 50 width declared in initTableDef.
        /// </summary>
        string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;
        public string aggregateguid
        {
            get
            {
                return _aggregateguid;
            }
            set
            {
                base.setFieldIfDifferent(ref _aggregateguid, value, nameof(aggregateguid));
            }
        }

        #endregion // properties

        #region other functionality
        static string _tableName = null;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Computed on first read and reused after that. The value is the class name,
                    // which matches the table name in initTableDef.
                    _tableName = typeof(aicapconfig).Name;
                }

                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The fields are bound in the same order as Columns.All. Each line pairs one field, by
            // reference, with its column object.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _aicapconfignum, Columns.AICAPCONFIGNUM);
                objectMapper.MapColumn(ref _aicapconfigname, Columns.AICAPCONFIGNAME);
                objectMapper.MapColumn(ref _aicapconfigtype, Columns.AICAPCONFIGTYPE);
                objectMapper.MapColumn(ref _aicapconfiglevel, Columns.AICAPCONFIGLEVEL);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
            });
        }

        /// <summary>
        /// Sets key(s) of object to what they would be if new object was maxnum'ed
        /// LegacyKeys uses the KeyGenerator service under the hood as well, but needs to stay for backwards compatibility
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new object holds 0 here, the default for a long. So a fresh object gets a
            // generated key, while one already set to 57 keeps 57.
            if (aicapconfignum.Equals(0))
            {
                // The assignment goes through the property, so the generated value reaches the
                // base class's setFieldIfDifferent like any other change. dataSourceName is passed
                // to the generator unchanged.
                aicapconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AutoImportCaptureConfigNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion
    }
}
