using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Provides access to Lifecycle tables.<br />
    /// <b>[lcstatexassignment]</b><br />
    /// See DataObject class for remarks on populating an instance of this class.
    /// </summary>
    [Serializable]
    public sealed class lcstatexassignment : DataObject
    {
        /// <summary>
        /// Table definition for lcstatexassignment
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Backing fields for table columns
        private long _lcnum;
        /// <summary>
        /// The key has four parts: lcnum, statenum, assignmentnum and assignmenttype. The same
        /// assignmentnum under two assignmenttype values makes two distinct rows.
        /// </summary>
        private long _statenum;
        private long _assignmentnum;
        private long _assignmenttype;
        private long _flags;

        // Name of the table this DataObject represents
        private static string _tableName;

        /// <summary>
        /// Every instance shares this one static table definition.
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
        public long lcnum
        {
            // lcnum is the first key column. Like every setter here, it marks the column changed
            // only when the value actually differs.
            set
            {
                setFieldIfDifferent(ref _lcnum, value, ColumnNames.LCNUM);
            }
            get
            {
                return _lcnum;
            }
        }
        /// <summary>
        /// <br />
        /// DB Type: long; null allowed: false; primary key: true
        /// </summary>
        public long statenum
        {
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
        public long assignmentnum
        {
            set
            {
                // Changing assignmentnum on a loaded row changes the key the object points to. The
                // row is not updated in place.
                setFieldIfDifferent(ref _assignmentnum, value, ColumnNames.ASSIGNMENTNUM);
            }
            get
            {
                return _assignmentnum;
            }
        }
        /// <summary>
        /// <br />
        /// DB Type: long; null allowed: false; primary key: true
        /// </summary>
        public long assignmenttype
        {
            set
            {
                // assignmenttype is part of the key, not just a data field, so it must be set
                // before the row can be identified.
                setFieldIfDifferent(ref _assignmenttype, value, ColumnNames.ASSIGNMENTTYPE);
            }
            get
            {
                return _assignmenttype;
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
                // flags is the only column outside the key, and so the only one that can change
                // without changing which row is meant.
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
            // The name is built once from typeof(lcstatexassignment).Name and cached. It must stay
            // equal to the table string passed to TableDefinition.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(lcstatexassignment).Name;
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
            // There is one MapColumn call per column, in the same order as the definitions. A
            // column missing here is never loaded or saved.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _assignmentnum, Columns.ASSIGNMENTNUM);
                objectMapper.MapColumn(ref _assignmenttype, Columns.ASSIGNMENTTYPE);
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
            // With no identity or MaxNumKey columns and an empty SetMaxnumKey, all four key values
            // come from the caller.
            get { return false; }
        }

        #region Helper methods
        /// <summary>
        /// This runs during static initialization of _tableDef and must not use the nested Columns
        /// class, whose fields read _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[]
            {
                new ColumnDefinition("lcnum", DataType.Int)
                {
                    // The Property string must equal the backing field name.
                    Property = "_lcnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("statenum", DataType.Int)
                {
                    Property = "_statenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("assignmentnum", DataType.Int)
                {
                    Property = "_assignmentnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("assignmenttype", DataType.Int)
                {
                    Property = "_assignmenttype",
                    IsPrimary = true,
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

            // Columns[1] is statenum. lookups by lcnum are covered by the leading column of the
            // primary key, while lookups by statenum alone rely on this index. Reordering the
            // column array changes which column is indexed.
            IndexDefinition[] Indexes = new IndexDefinition[]
            {
                new IndexDefinition("lcstatexassignment1", new ColumnDefinition[] { Columns[1] }, DbSpace.Large),
            };

            // The table string must match the class name that TableName returns.
            return new TableDefinition("lcstatexassignment", Columns, Indexes, DbSpace.Large, typeof(lcstatexassignment), "dranerel");
        }
        #endregion

        // Generated class used for accessing column definitions
        public static class Columns
        {
            /// <summary>
            /// lcstatexassignment.lcnum
            /// </summary>
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
            /// <summary>
            /// lcstatexassignment.statenum
            /// </summary>
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
            /// <summary>
            /// lcstatexassignment.assignmentnum
            /// </summary>
            public static readonly IntegerColumn ASSIGNMENTNUM = DatabaseColumn.Create<IntegerColumn>("assignmentnum", _tableDef);
            /// <summary>
            /// lcstatexassignment.assignmenttype
            /// </summary>
            public static readonly IntegerColumn ASSIGNMENTTYPE = DatabaseColumn.Create<IntegerColumn>("assignmenttype", _tableDef);
            /// <summary>
            /// lcstatexassignment.flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Represents SELECT * for this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { LCNUM, STATENUM, ASSIGNMENTNUM, ASSIGNMENTTYPE, FLAGS });
        }

        // Generated class used for accessing column names
        public static class ColumnNames
        {
            /// <summary>
            /// lcstatexassignment.lcnum
            /// </summary>
            public const string LCNUM = "lcnum";
            /// <summary>
            /// lcstatexassignment.statenum
            /// </summary>
            public const string STATENUM = "statenum";
            /// <summary>
            /// lcstatexassignment.assignmentnum
            /// </summary>
            public const string ASSIGNMENTNUM = "assignmentnum";
            /// <summary>
            /// lcstatexassignment.assignmenttype
            /// </summary>
            public const string ASSIGNMENTTYPE = "assignmenttype";
            /// <summary>
            /// lcstatexassignment.flags
            /// </summary>
            public const string FLAGS = "flags";
        }
    }
}
