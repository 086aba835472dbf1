/*
 * Maps one row of the sqredirectjob table onto an object with seven settable fields, and describes
 * that table's columns and indexes for the data framework. A static table definition is built once
 * by initTableDef and is returned by GetTableDefinition. The Columns class binds typed column
 * objects to that same definition, and InitializeColumns ties each private field to one of those
 * columns by reference. Property setters send changes through setFieldIfDifferent with the
 * property's name, and SetMaxnumKey fills the primary key only while it is still zero.
 */
namespace FenteLor
{
    [System.Serializable()]
    public sealed class sqredirectjob : Meldanix.Data.DataObject
    {
        #region Data Object Abstract Methods

        /// <summary>
        /// Returns the shared static definition, so every instance reports the same columns and
        /// indexes.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Primary key of the row. Zero means no key has been assigned yet, which is the condition
        /// SetMaxnumKey tests.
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
                // Passes the field by reference together with the property name, so the call can
                // write the field itself. Every other setter in these classes follows the same
                // pattern.
                setFieldIfDifferent(ref _sqredirectjobnum, value, nameof(sqredirectjobnum));
            }
        }

        private long _queuenum = 0;
        public long queuenum
        {
            get
            {
                return _queuenum;
            }

            set
            {
                setFieldIfDifferent(ref _queuenum, value, nameof(queuenum));
            }
        }

        private long _targetqueuenum = 0;
        public long targetqueuenum
        {
            get
            {
                return _targetqueuenum;
            }

            set
            {
                setFieldIfDifferent(ref _targetqueuenum, value, nameof(targetqueuenum));
            }
        }

        private long _status = 0;
        public long status
        {
            get
            {
                return _status;
            }

            set
            {
                setFieldIfDifferent(ref _status, value, nameof(status));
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

        /// <summary>
        /// Starts from Common.Default's string default rather than null, and maps to a CHAR column
        /// of length 75 in initTableDef.
        /// </summary>
        private string _sqprocessname = Common.Default.ONBASE_DEFAULT_STRING;
        public string sqprocessname
        {
            get
            {
                return _sqprocessname;
            }

            set
            {
                setFieldIfDifferent(ref _sqprocessname, value, nameof(sqprocessname));
            }
        }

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

        #endregion

        #region Constructors

        public sqredirectjob()
        {
        }

        #endregion

        #region Public Properties

        // The name of the table 
        private static string _tableName;
        /// <summary>
        /// Built lazily from the type's own name, which gives "sqredirectjob", the same text passed
        /// as the table name in initTableDef. Renaming the class would change this value but not
        /// the definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    _tableName = typeof( sqredirectjob ).Name;
                }

                return _tableName;
            }
        }

        #endregion

        #region Private Methods

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each MapColumn call binds one private field by
            // reference to its typed column. A field added to the class needs a line here as well
            // as a column in initTableDef and an entry in Columns.
            var setTableMappings = new System.Action<Meldanix.Data.IDataObjectMapper>(objectMapper =>
            {
                objectMapper.MapColumn(ref _sqredirectjobnum, Columns.SQREDIRECTJOBNUM);

                objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);

                objectMapper.MapColumn(ref _targetqueuenum, Columns.TARGETQUEUENUM);

                objectMapper.MapColumn(ref _status, Columns.STATUS);

                objectMapper.MapColumn(ref _flags, Columns.FLAGS);

                objectMapper.MapColumn(ref _sqprocessname, Columns.SQPROCESSNAME);

                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });

            builder.SetMapAction(setTableMappings);
        }

        /// <summary>
        /// Assigns a generated key only while sqredirectjobnum is still zero. A fresh object
        /// holding 0 receives the value GenerateLegacyKey returns for dataSourceName, while an
        /// object already holding 17 keeps 17, so repeated calls never replace an existing key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ( sqredirectjobnum == ( long ) 0 )
            {
                // Goes through the property setter, so the new key is recorded the same way as any
                // other change.
                sqredirectjobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SQRedirectJobNum);
            }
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
        /// Lists the seven columns in the same order as the fields. The indexes below refer to
        /// columns by array position, so reordering this array changes which column each index
        /// covers.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition( "sqredirectjobnum", Meldanix.Data.DataType.INT )
                {
                    // Property holds the private field's name as a plain string, so renaming the
                    // field means changing this text too. This is the only column marked primary
                    // and the only one with a nonzero MaxNumKey, which lines up with the key
                    // filled in by SetMaxnumKey.
                    Property = "_sqredirectjobnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 540,

                },

                new Meldanix.Data.ColumnDefinition( "queuenum", Meldanix.Data.DataType.INT )
                {
                    Property = "_queuenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },

                new Meldanix.Data.ColumnDefinition( "targetqueuenum", Meldanix.Data.DataType.INT )
                {
                    Property = "_targetqueuenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,

                },

                new Meldanix.Data.ColumnDefinition( "status", Meldanix.Data.DataType.INT )
                {
                    Property = "_status",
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

                new Meldanix.Data.ColumnDefinition( "sqprocessname", Meldanix.Data.DataType.CHAR, 75 )
                {
                    Property = "_sqprocessname",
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
            };

            // columns[0] is sqredirectjobnum, so sqredirectjob1 is a unique index on the primary
            // key. columns[1] is queuenum, which gets the non-unique sqredirectjob2.
            var indices = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition( "sqredirectjob1", new[] { columns[0] }, Meldanix.Data.DbSpace.Data )
                {
                    IsUnique = true,
                },

                new Meldanix.Data.IndexDefinition( "sqredirectjob2", new[] { columns[1] }, Meldanix.Data.DbSpace.Data )
                {
                },
            };

            // The table is placed in the Data space, the same space as both of its indexes.
            return new Meldanix.Data.TableDefinition( "sqredirectjob", columns, indices, Meldanix.Data.DbSpace.Data, typeof( sqredirectjob ), "dranerel" );
        }

        /// <summary>
        /// Initialised when the type's statics are first touched. initTableDef must not read
        /// Columns, because those fields are themselves built from this value and would see it
        /// still null.
        /// </summary>
        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Class to provide easy access to database columns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each typed column is created by name against _tableDef, so these strings are kept
            /// equal to the names in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SQREDIRECTJOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sqredirectjobnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn QUEUENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("queuenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TARGETQUEUENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("targetqueuenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.CharColumn SQPROCESSNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("sqprocessname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// All groups the seven columns in the same order as initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { SQREDIRECTJOBNUM, QUEUENUM, TARGETQUEUENUM, STATUS, FLAGS, SQPROCESSNAME, SEQNUM });
        }

        /// <summary>
        /// Class to provide easy access to database columns.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Plain string constants with the same column names, usable wherever a compile-time
            /// constant is required, such as attribute arguments or switch labels.
            /// </summary>
            public const string SQREDIRECTJOBNUM = "sqredirectjobnum";
            public const string QUEUENUM = "queuenum";
            public const string TARGETQUEUENUM = "targetqueuenum";
            public const string STATUS = "status";
            public const string FLAGS = "flags";
            public const string SQPROCESSNAME = "sqprocessname";
            public const string SEQNUM = "seqnum";
        }

        #endregion

    }
}
