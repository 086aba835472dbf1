/*
 * Maps the doctracmessages table onto an object. The table has seven columns keyed by
 * doctracmessagenum: a message type, a 250-wide message text, a 60-wide title and four integers.
 * The schema is built once during type initialization and shared by the Columns objects and
 * GetTableDefinition. InitializeColumns binds each of the seven private fields to its column.
 * SetMaxnumKey fills doctracmessagenum from the legacy key generator only while it is 0.
 * usergxdoctrackmessage refers to this table through a column of the same name.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [ Serializable ]
    public sealed class doctracmessages : DataObject
    {
        #region Column Name class
        public static class ColumnNames
        {
            public const string DOCTRACMESSAGENUM = @"doctracmessagenum";
            public const string DOCTRACMESSAGETYPE = @"doctracmessagetype";
            public const string DOCTRACMESSAGE = @"doctracmessage";
            public const string FLAGS = @"flags";
            public const string DOCTRACMESSAGETITLE = @"doctracmessagetitle";
            public const string INSTITUTION = @"institution";
            public const string SEVERITY = @"severity";
        }
        #endregion // Column Name Class

        #region Columns class
        /// <summary>
        /// Provides easy access to the column metadata for this object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each object is created by name against _tableDef. The string must match the name in
            /// initTableDef, and ColumnNames repeats the same literal.
            /// </summary>
            public static readonly IntegerColumn DOCTRACMESSAGENUM = DatabaseColumn.Create<IntegerColumn>(@"doctracmessagenum", _tableDef);
            public static readonly IntegerColumn DOCTRACMESSAGETYPE = DatabaseColumn.Create<IntegerColumn>(@"doctracmessagetype", _tableDef);
            /// <summary>
            /// The two text columns are CharColumn and the rest are IntegerColumn, following the
            /// DataType of each ColumnDefinition.
            /// </summary>
            public static readonly CharColumn DOCTRACMESSAGE = DatabaseColumn.Create<CharColumn>(@"doctracmessage", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(@"flags", _tableDef);
            public static readonly CharColumn DOCTRACMESSAGETITLE = DatabaseColumn.Create<CharColumn>(@"doctracmessagetitle", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(@"institution", _tableDef);
            public static readonly IntegerColumn SEVERITY = DatabaseColumn.Create<IntegerColumn>(@"severity", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                DOCTRACMESSAGENUM,
                DOCTRACMESSAGETYPE,
                DOCTRACMESSAGE,
                FLAGS,
                DOCTRACMESSAGETITLE,
                INSTITUTION,
                SEVERITY
            });
        }
        #endregion // Columns class

        #region table definition
        /// <summary>
        /// Shared by every instance and built once. Reading Columns for the first time runs this
        /// initializer before any column object is created.
        /// </summary>
        [ NonSerialized ]
        static private TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Builds the schema for this table: seven columns, two indexes, all in the primary space,
        /// owned by "dranerel".
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("doctracmessagenum", DataType.Integer)
                {
                    // Only this column is primary and has a nonzero MaxNumKey. It is the field
                    // SetMaxnumKey assigns.
                    Property = "_doctracmessagenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 542
                },
                new ColumnDefinition("doctracmessagetype", DataType.Integer)
                {
                    Property = "_doctracmessagetype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("doctracmessage", DataType.Char, 250)
                {
                    Property = "_doctracmessage",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("doctracmessagetitle", DataType.Char, 60)
                {
                    Property = "_doctracmessagetitle",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("institution", DataType.Integer)
                {
                    Property = "_institution",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("severity", DataType.Integer)
                {
                    Property = "_severity",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // doctracmessages1 is a unique index on the key. doctracmessages2 is a plain index on
            // doctracmessagetype (columns[1]). Indexes refer to columns by array position, so
            // reordering the columns changes what is indexed.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition(@"doctracmessages1", new ColumnDefinition[]{ columns[0] }, DbSpace.Primary)
                {
                    // With this flag, two rows cannot share a doctracmessagenum.
                    IsUnique = true
                },
                new IndexDefinition(@"doctracmessages2", new ColumnDefinition[]{ columns[1] }, DbSpace.Primary)
            };
            // The table name here and the class name must stay equal, because TableName is taken
            // from typeof(doctracmessages).Name.
            return new TableDefinition(@"doctracmessages", columns, indexes, DbSpace.Primary, typeof(doctracmessages), "dranerel");
        }
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // table definition

        #region construction
        public doctracmessages() {}
        #endregion // construction

        #region properties

        long _doctracmessagenum;
        public long doctracmessagenum
        {
            get
            {
                return _doctracmessagenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _doctracmessagenum, value, nameof(doctracmessagenum));
            }
        }

        long _doctracmessagetype;
        public long doctracmessagetype
        {
            get
            {
                return _doctracmessagetype;
            }
            set
            {
                base.setFieldIfDifferent(ref _doctracmessagetype, value, nameof(doctracmessagetype));
            }
        }

        /// <summary>
        /// Starts from the shared default-string constant, as doctracmessagetitle does. The setter
        /// does not limit the string to the 250 width declared in the schema.
        /// </summary>
        string _doctracmessage = Common.Default.ONBASE_DEFAULT_STRING;
        public string doctracmessage
        {
            get
            {
                return _doctracmessage;
            }
            set
            {
                base.setFieldIfDifferent(ref _doctracmessage, value, nameof(doctracmessage));
            }
        }

        long _flags;
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// The schema declares this title with a width of 60. The setter passes any length through
        /// unchanged.
        /// </summary>
        string _doctracmessagetitle = Common.Default.ONBASE_DEFAULT_STRING;
        public string doctracmessagetitle
        {
            get
            {
                return _doctracmessagetitle;
            }
            set
            {
                base.setFieldIfDifferent(ref _doctracmessagetitle, value, nameof(doctracmessagetitle));
            }
        }

        long _institution;
        public long institution
        {
            get
            {
                return _institution;
            }
            set
            {
                base.setFieldIfDifferent(ref _institution, value, nameof(institution));
            }
        }

        long _severity;
        public long severity
        {
            get
            {
                return _severity;
            }
            set
            {
                base.setFieldIfDifferent(ref _severity, value, nameof(severity));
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
                    // Filled on first read and returned from the cache after that. The result is
                    // "doctracmessages", the same as the table name.
                    _tableName = typeof(doctracmessages).Name;
                }

                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds all seven fields in the order of Columns.All. A column left out here would
            // still appear in the schema but would not be bound to a field.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _doctracmessagenum, Columns.DOCTRACMESSAGENUM);
                objectMapper.MapColumn(ref _doctracmessagetype, Columns.DOCTRACMESSAGETYPE);
                objectMapper.MapColumn(ref _doctracmessage, Columns.DOCTRACMESSAGE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _doctracmessagetitle, Columns.DOCTRACMESSAGETITLE);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _severity, Columns.SEVERITY);
            });
        }

        /// <summary>
        /// Sets key(s) of object to what they would be if new object was maxnum'ed
        /// LegacyKeys uses the KeyGenerator service under the hood as well, but needs to stay for backwards compatibility
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new object holds 0 here, the default for a long, so only it gets a generated key.
            // Any nonzero value, for example 12, is kept.
            if (doctracmessagenum.Equals(0))
            {
                // Assigning through the property sends the new key through setFieldIfDifferent.
                // The key kind is LegacyKeys.DocTracMessageNum, not the one aicapconfig uses.
                doctracmessagenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocTracMessageNum);
            }
        }

        /// <summary>
        /// Constant false for every instance; no field affects it.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion
    }
}
