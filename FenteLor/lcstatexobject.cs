using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Provides access to Lifecycle tables.<br />
    /// <b>[lcstatexobject]</b><br />
    /// See DataObject class for remarks on populating an instance of this class.
    /// </summary>
    [Serializable]
    public sealed class lcstatexobject : DataObject
    {
        /// <summary>
        /// Table definition for lcstatexobject
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Backing fields for table columns
        private long _statenum;
        /// <summary>
        /// The key is statenum, objecttype and objectnum. seqnum and flags are data columns.
        /// </summary>
        private long _objecttype;
        private long _objectnum;
        private long _seqnum;
        private long _flags;

        // Name of the table this DataObject represents
        private static string _tableName;

        /// <summary>
        /// All instances share this static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties
        /// <summary>
        /// <br />
        /// DB Type: long; null allowed: false; primary key: true
        /// </summary>
        public long statenum
        {
            // Setting statenum flags the column as changed only when its value really changes.
            set
            {
                setFieldIfDifferent(ref _statenum, value, ColumnNames.STATENUM);
            }
            get
            {
                return _statenum;
            }
        }
        /// <summary>
        /// <br />
        /// DB Type: long; null allowed: false; primary key: true
        /// </summary>
        public long objecttype
        {
            set
            {
                // objecttype and objectnum together identify the linked object within a state, and
                // both are key columns.
                setFieldIfDifferent(ref _objecttype, value, ColumnNames.OBJECTTYPE);
            }
            get
            {
                return _objecttype;
            }
        }
        /// <summary>
        /// <br />
        /// DB Type: long; null allowed: false; primary key: true
        /// </summary>
        public long objectnum
        {
            set
            {
                setFieldIfDifferent(ref _objectnum, value, ColumnNames.OBJECTNUM);
            }
            get
            {
                return _objectnum;
            }
        }
        /// <summary>
        /// <br />
        /// DB Type: long; null allowed: false; primary key: false
        /// </summary>
        public long seqnum
        {
            set
            {
                // seqnum is not part of the key, so two objects in one state may share a seqnum
                // value.
                setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
            }
            get
            {
                return _seqnum;
            }
        }
        /// <summary>
        /// <br />
        /// DB Type: long; null allowed: false; primary key: false
        /// </summary>
        public long flags
        {
            set
            {
                // flags is tracked the same way as the other columns.
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
            get
            {
                return _flags;
            }
        }

        /// <summary>
        /// Name of the table for this DataObject
        /// </summary>
        public static string TableName
        {
            // The name is derived from the class name and cached, and it must equal the table name
            // string in initTableDef.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(lcstatexobject).Name;
                }
                return _tableName;
            }
        }
        #endregion

        /// <summary>
        /// <see cref="DataObject" />
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // There is one binding per column, in declaration order. Omitting one leaves that
            // column unread and unsaved.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
                objectMapper.MapColumn(ref _objectnum, Columns.OBJECTNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// <see cref="DataObject" />
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// <see cref="DataObject" />
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Keys are not generated here. Every column has MaxNumKey 0 and SetMaxnumKey is empty.
            get { return false; }
        }

        #region Helper methods
        /// <summary>
        /// This runs during static initialization, so it must not reference Columns, which would
        /// see _tableDef as null.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[]
            {
                new ColumnDefinition("statenum", DataType.Int)
                {
                    // Property must equal the backing field name, which is given only as a string.
                    Property = "_statenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("objecttype", DataType.Int)
                {
                    Property = "_objecttype",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("objectnum", DataType.Int)
                {
                    Property = "_objectnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("seqnum", DataType.Int)
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("flags", DataType.Int)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
            };

            // The index covers positions 0, 1 and 3: statenum, objecttype and seqnum, skipping
            // objectnum. This supports listing objects of one type in a state by seqnum.
            // Reordering the array would change which columns are covered.
            IndexDefinition[] Indexes = new IndexDefinition[]
            {
                new IndexDefinition("lcstatexobject1", new ColumnDefinition[] { Columns[0], Columns[1], Columns[3] }, DbSpace.Large),
            };

            // The table string must match the class name returned by TableName.
            return new TableDefinition("lcstatexobject", Columns, Indexes, DbSpace.Large, typeof(lcstatexobject), "dranerel");
        }
        #endregion

        // Generated class used for accessing column definitions
        public static class Columns
        {
            /// <summary>
            /// lcstatexobject.statenum
            /// </summary>
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
            /// <summary>
            /// lcstatexobject.objecttype
            /// </summary>
            public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
            /// <summary>
            /// lcstatexobject.objectnum
            /// </summary>
            public static readonly IntegerColumn OBJECTNUM = DatabaseColumn.Create<IntegerColumn>("objectnum", _tableDef);
            /// <summary>
            /// lcstatexobject.seqnum
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// lcstatexobject.flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Represents SELECT * for this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { STATENUM, OBJECTTYPE, OBJECTNUM, SEQNUM, FLAGS });
        }

        // Generated class used for accessing column names
        public static class ColumnNames
        {
            /// <summary>
            /// lcstatexobject.statenum
            /// </summary>
            public const string STATENUM = "statenum";
            /// <summary>
            /// lcstatexobject.objecttype
            /// </summary>
            public const string OBJECTTYPE = "objecttype";
            /// <summary>
            /// lcstatexobject.objectnum
            /// </summary>
            public const string OBJECTNUM = "objectnum";
            /// <summary>
            /// lcstatexobject.seqnum
            /// </summary>
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// lcstatexobject.flags
            /// </summary>
            public const string FLAGS = "flags";
        }
    }
}
