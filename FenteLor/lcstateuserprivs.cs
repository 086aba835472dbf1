using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Provides access to Lifecycle tables.<br />
    /// <b>[lcstateuserprivs]</b><br />
    /// See DataObject class for remarks on populating an instance of this class.
    /// </summary>
    [Serializable]
    public sealed class lcstateuserprivs : DataObject
    {
        /// <summary>
        /// Table definition for lcstateuserprivs
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Backing fields for table columns
        private long _statenum;
        /// <summary>
        /// The key is statenum plus usernum. cqnum and flags are plain data columns that are not
        /// part of the key.
        /// </summary>
        private long _usernum;
        private long _userprivilege0;
        private long _cqnum;
        private long _flags;

        // Name of the table this DataObject represents
        private static string _tableName;

        /// <summary>
        /// Returns the shared static definition, so all instances agree on the table layout.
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
            // setFieldIfDifferent marks statenum as changed only when the new value differs, so
            // assigning an equal value leaves the row unmarked.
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
        public long usernum
        {
            set
            {
                // USERNUM must match the column name declared in initTableDef, or change tracking
                // records the wrong column.
                setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
            }
            get
            {
                return _usernum;
            }
        }
        /// <summary>
        /// <br />
        /// DB Type: long; null allowed: false; primary key: false
        /// </summary>
        public long userprivilege0
        {
            set
            {
                setFieldIfDifferent(ref _userprivilege0, value, ColumnNames.USERPRIVILEGE0);
            }
            get
            {
                return _userprivilege0;
            }
        }
        /// <summary>
        /// <br />
        /// DB Type: long; null allowed: false; primary key: false
        /// </summary>
        public long cqnum
        {
            set
            {
                // cqnum is tracked like any other column. Its default of 0 is what gets saved if
                // it is never set.
                setFieldIfDifferent(ref _cqnum, value, ColumnNames.CQNUM);
            }
            get
            {
                return _cqnum;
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
            // The cached name comes from the class name, so it equals the table string used in
            // initTableDef only while the two names are kept the same.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(lcstateuserprivs).Name;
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
            // The map binds every backing field to its column in declaration order. Leaving a
            // field out here means that column is never read into or written from the object.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
                objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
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
            // Standard key generation applies. No column has MaxNumKey set and SetMaxnumKey does
            // nothing, so both key values must be set before saving.
            get { return false; }
        }

        #region Helper methods
        /// <summary>
        /// This is called while the static _tableDef is being initialized. Referencing the nested
        /// Columns class from here would read _tableDef as null.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[]
            {
                new ColumnDefinition("statenum", DataType.Int)
                {
                    // Property holds the backing field name as a string and must be edited
                    // together with any rename of the field.
                    Property = "_statenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("usernum", DataType.Int)
                {
                    Property = "_usernum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("userprivilege0", DataType.Int)
                {
                    Property = "_userprivilege0",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("cqnum", DataType.Int)
                {
                    Property = "_cqnum",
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

            // The index list is empty, so lookups rely only on the primary key. A lookup by
            // usernum alone has no dedicated index.
            IndexDefinition[] Indexes = new IndexDefinition[]
            {
            };

            // Unlike the other state tables this one is placed in DbSpace.TP01 rather than
            // DbSpace.Large.
            return new TableDefinition("lcstateuserprivs", Columns, Indexes, DbSpace.TP01, typeof(lcstateuserprivs), "dranerel");
        }
        #endregion

        // Generated class used for accessing column definitions
        public static class Columns
        {
            /// <summary>
            /// lcstateuserprivs.statenum
            /// </summary>
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
            /// <summary>
            /// lcstateuserprivs.usernum
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// lcstateuserprivs.userprivilege0
            /// </summary>
            public static readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);
            /// <summary>
            /// lcstateuserprivs.cqnum
            /// </summary>
            public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
            /// <summary>
            /// lcstateuserprivs.flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Represents SELECT * for this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { STATENUM, USERNUM, USERPRIVILEGE0, CQNUM, FLAGS });
        }

        // Generated class used for accessing column names
        public static class ColumnNames
        {
            /// <summary>
            /// lcstateuserprivs.statenum
            /// </summary>
            public const string STATENUM = "statenum";
            /// <summary>
            /// lcstateuserprivs.usernum
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// lcstateuserprivs.userprivilege0
            /// </summary>
            public const string USERPRIVILEGE0 = "userprivilege0";
            /// <summary>
            /// lcstateuserprivs.cqnum
            /// </summary>
            public const string CQNUM = "cqnum";
            /// <summary>
            /// lcstateuserprivs.flags
            /// </summary>
            public const string FLAGS = "flags";
        }
    }
}
