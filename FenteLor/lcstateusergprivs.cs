using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Provides access to Lifecycle tables.<br />
    /// <b>[lcstateusergprivs]</b><br />
    /// See DataObject class for remarks on populating an instance of this class.
    /// </summary>
    [Serializable]
    public sealed class lcstateusergprivs : DataObject
    {
        /// <summary>
        /// Table definition for lcstateusergprivs
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Backing fields for table columns
        private long _statenum;
        /// <summary>
        /// The key is statenum plus usergroupnum, so one row holds the privileges of one user group
        /// in one state.
        /// </summary>
        private long _usergroupnum;
        private long _userprivilege0;
        private long _flags;

        // Name of the table this DataObject represents
        private static string _tableName;

        /// <summary>
        /// Returns the one shared definition built by initTableDef, so every instance describes the
        /// same table, columns and indexes.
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
            // The setter goes through setFieldIfDifferent so that only a real change of value
            // marks the column as changed. Writing back the value the field already holds leaves
            // it unmarked.
            set
            {
                // The column name given here must match the name in initTableDef, or the change is
                // tracked under the wrong column.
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
        public long usergroupnum
        {
            // The second half of the composite key. Changing it on a loaded row changes which row
            // the object identifies.
            set
            {
                setFieldIfDifferent(ref _usergroupnum, value, ColumnNames.USERGROUPNUM);
            }
            get
            {
                return _usergroupnum;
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
            // The name is built once from the class name and then cached. It matches the table
            // name in initTableDef only while the class keeps that name. If two threads race here,
            // both store the same string.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(lcstateusergprivs).Name;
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
            // Each backing field is paired with its column. The pairs follow the order of the
            // column array in initTableDef, and a column added there needs a matching line here.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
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
            // Keys use the standard generation path. With MaxNumKey 0 on every column and
            // SetMaxnumKey empty, the caller supplies statenum and usergroupnum.
            get { return false; }
        }

        #region Helper methods
        /// <summary>
        /// This runs from the static initializer of _tableDef, before any nested Columns field
        /// exists. It must build its definitions directly and must not touch Columns, which reads
        /// _tableDef while it is still null.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[]
            {
                new ColumnDefinition("statenum", DataType.Int)
                {
                    // Property must name the backing field exactly, as a string, so renaming the
                    // field requires changing this value too.
                    Property = "_statenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("usergroupnum", DataType.Int)
                {
                    Property = "_usergroupnum",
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
                new ColumnDefinition("flags", DataType.Int)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
            };

            // The indexes refer to columns by array position. Columns[1] is usergroupnum and
            // Columns[0] is statenum, so each half of the key gets its own index. Reordering the
            // array silently moves these indexes to other columns.
            IndexDefinition[] Indexes = new IndexDefinition[]
            {
                new IndexDefinition("lcstateusergprivs1", new ColumnDefinition[] { Columns[1] }, DbSpace.Large),
                new IndexDefinition("lcstateusergprivs2", new ColumnDefinition[] { Columns[0] }, DbSpace.Large),
            };

            // The table name string here and the class name behind TableName must stay equal.
            return new TableDefinition("lcstateusergprivs", Columns, Indexes, DbSpace.Large, typeof(lcstateusergprivs), "dranerel");
        }
        #endregion

        // Generated class used for accessing column definitions
        public static class Columns
        {
            /// <summary>
            /// lcstateusergprivs.statenum
            /// </summary>
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
            /// <summary>
            /// lcstateusergprivs.usergroupnum
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            /// <summary>
            /// lcstateusergprivs.userprivilege0
            /// </summary>
            public static readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);
            /// <summary>
            /// lcstateusergprivs.flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Represents SELECT * for this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { STATENUM, USERGROUPNUM, USERPRIVILEGE0, FLAGS });
        }

        // Generated class used for accessing column names
        public static class ColumnNames
        {
            /// <summary>
            /// lcstateusergprivs.statenum
            /// </summary>
            public const string STATENUM = "statenum";
            /// <summary>
            /// lcstateusergprivs.usergroupnum
            /// </summary>
            public const string USERGROUPNUM = "usergroupnum";
            /// <summary>
            /// lcstateusergprivs.userprivilege0
            /// </summary>
            public const string USERPRIVILEGE0 = "userprivilege0";
            /// <summary>
            /// lcstateusergprivs.flags
            /// </summary>
            public const string FLAGS = "flags";
        }
    }
}
