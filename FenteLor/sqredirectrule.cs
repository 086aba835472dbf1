/*
 * Maps one row of the sqredirectrule table onto an object with six fields, and describes that
 * table for the data framework. Its sqredirectjobnum column has the same name as the primary key
 * of sqredirectjob, and the table's only index is on that column. No column here is marked
 * primary. As in sqredirectjob, initTableDef's static definition feeds GetTableDefinition and
 * Columns, InitializeColumns binds fields by reference, and setters pass through
 * setFieldIfDifferent. SetMaxnumKey does nothing, so every field keeps whatever value is assigned
 * to it.
 */
namespace FenteLor
{
    [System.Serializable()]
    public sealed class sqredirectrule : Meldanix.Data.DataObject
    {
        #region Data Object Abstract Methods

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Never generated here: SetMaxnumKey is empty, so this value stays 0 unless it is
        /// assigned.
        /// </summary>
        private long _sqredirectjobnum = 0;
        public long sqredirectjobnum
        {
            get
            {
                return _sqredirectjobnum;
            }

            set
            {
                setFieldIfDifferent(ref _sqredirectjobnum, value, nameof(sqredirectjobnum));
            }
        }

        /// <summary>
        /// An ordinary column with no index. As far as this definition goes, two rules may share
        /// the same sqredirectjobnum and seqnum.
        /// </summary>
        private long _seqnum = 0;
        public long seqnum
        {
            get
            {
                return _seqnum;
            }

            set
            {
                setFieldIfDifferent(ref _seqnum, value, nameof(seqnum));
            }
        }

        private long _keytypenum = 0;
        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }

            set
            {
                setFieldIfDifferent(ref _keytypenum, value, nameof(keytypenum));
            }
        }

        /// <summary>
        /// Starts from Common.Default's string default and maps to a CHAR column of length 250.
        /// </summary>
        private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;
        public string keyvaluechar
        {
            get
            {
                return _keyvaluechar;
            }

            set
            {
                setFieldIfDifferent(ref _keyvaluechar, value, nameof(keyvaluechar));
            }
        }

        private long _keykeytype = 0;
        public long keykeytype
        {
            get
            {
                return _keykeytype;
            }

            set
            {
                setFieldIfDifferent(ref _keykeytype, value, nameof(keykeytype));
            }
        }

        private long _flags = 0;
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

        #endregion

        #region Constructors

        public sqredirectrule()
        {
        }

        #endregion

        #region Public Properties

        // The name of the table 
        private static string _tableName;
        /// <summary>
        /// Lazily taken from the type name, which yields "sqredirectrule", the same text used for
        /// the table in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    _tableName = typeof( sqredirectrule ).Name;
                }

                return _tableName;
            }
        }

        #endregion

        #region Private Methods

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Six MapColumn calls, one per field, in the same order as the column array. A field
            // left out here would not be bound to its column.
            var setTableMappings = new System.Action<Meldanix.Data.IDataObjectMapper>(objectMapper =>
            {
                objectMapper.MapColumn(ref _sqredirectjobnum, Columns.SQREDIRECTJOBNUM);

                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);

                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);

                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);

                objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);

                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });

            builder.SetMapAction(setTableMappings);
        }

        /// <summary>
        /// Does nothing. No column here is primary or has a nonzero MaxNumKey, so unlike
        /// sqredirectjob no key is filled in, and a new object keeps 0 in every long field it was
        /// not given.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Type Definition

        /// <summary>
        /// Six columns, all non-primary with MaxNumKey 0. The index below uses columns[0], so
        /// sqredirectjobnum must stay first or the index moves to another column.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition( "sqredirectjobnum", Meldanix.Data.DataType.INT )
                {
                    Property = "_sqredirectjobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },

                new Meldanix.Data.ColumnDefinition( "seqnum", Meldanix.Data.DataType.INT )
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },

                new Meldanix.Data.ColumnDefinition( "keytypenum", Meldanix.Data.DataType.INT )
                {
                    Property = "_keytypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },

                new Meldanix.Data.ColumnDefinition( "keyvaluechar", Meldanix.Data.DataType.CHAR, 250 )
                {
                    Property = "_keyvaluechar",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },

                new Meldanix.Data.ColumnDefinition( "keykeytype", Meldanix.Data.DataType.INT )
                {
                    Property = "_keykeytype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },

                new Meldanix.Data.ColumnDefinition( "flags", Meldanix.Data.DataType.INT )
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },
            };

            // A single non-unique index on sqredirectjobnum, so many rules can hold the same value
            // and can be found by it. It lives in the Data space like the table.
            var indices = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition( "sqredirectrule1", new[] { columns[0] }, Meldanix.Data.DbSpace.Data )
                {
                },
            };

            return new Meldanix.Data.TableDefinition( "sqredirectrule", columns, indices, Meldanix.Data.DbSpace.Data, typeof( sqredirectrule ), "dranerel" );
        }

        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Class to provide easy access to database columns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef from this nested class first triggers the outer type's static
            /// field initialisation, so the definition exists before these columns are created by
            /// name against it.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SQREDIRECTJOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sqredirectjobnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYKEYTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keykeytype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All groups the six columns in the same order as initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { SQREDIRECTJOBNUM, SEQNUM, KEYTYPENUM, KEYVALUECHAR, KEYKEYTYPE, FLAGS });
        }

        /// <summary>
        /// Class to provide easy access to database columns.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time string constants matching the column names in initTableDef.
            /// </summary>
            public const string SQREDIRECTJOBNUM = "sqredirectjobnum";
            public const string SEQNUM = "seqnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string KEYKEYTYPE = "keykeytype";
            public const string FLAGS = "flags";
        }

        #endregion

    }
}
