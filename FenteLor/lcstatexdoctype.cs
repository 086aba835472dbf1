using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Provides access to Lifecycle tables.<br />
    /// <b>[lcstatexdoctype]</b><br />
    /// See DataObject class for remarks on populating an instance of this class.
    /// </summary>
    [Serializable]
    public sealed class lcstatexdoctype : DataObject
    {
        /// <summary>
        /// Table definition for lcstatexdoctype
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Backing fields for table columns
        private long _lcnum;
        /// <summary>
        /// The key is lcnum, statenum and itemtypenum, so each document type appears at most once
        /// per state of a lifecycle.
        /// </summary>
        private long _statenum;
        private long _itemtypenum;
        private long _flags;

        // Name of the table this DataObject represents
        private static string _tableName;

        /// <summary>
        /// Returns the shared static definition used by every instance.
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
            // Setting lcnum marks it changed only if the value differs from the current one.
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
                // statenum is the second key column. Its column name constant must agree with
                // initTableDef.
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
        public long itemtypenum
        {
            set
            {
                // itemtypenum completes the key. A duplicate of all three key values describes the
                // same row.
                setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM);
            }
            get
            {
                return _itemtypenum;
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
                // flags is the only column outside the key.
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
            // The name is cached after the first call. It relies on the class name being identical
            // to the table name used below.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(lcstatexdoctype).Name;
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
            // Fields are bound to columns in the order they are declared. Each column in
            // initTableDef needs a line here.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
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
            // Standard key generation applies, but with MaxNumKey 0 everywhere and SetMaxnumKey
            // empty, nothing is generated and the caller sets the keys.
            get { return false; }
        }

        #region Helper methods
        /// <summary>
        /// This is called from the static field initializer, so it must not depend on Columns,
        /// which needs _tableDef to exist already.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[]
            {
                new ColumnDefinition("lcnum", DataType.Int)
                {
                    // Property names the backing field as a string and must follow any rename of
                    // it.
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
                new ColumnDefinition("itemtypenum", DataType.Int)
                {
                    Property = "_itemtypenum",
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

            // The index targets Columns[1], statenum, by position in the array above.
            IndexDefinition[] Indexes = new IndexDefinition[]
            {
                new IndexDefinition("lcstatexdoctype1", new ColumnDefinition[] { Columns[1] }, DbSpace.Large),
            };

            // The table name string and the class name must stay in step for TableName to agree
            // with it.
            return new TableDefinition("lcstatexdoctype", Columns, Indexes, DbSpace.Large, typeof(lcstatexdoctype), "dranerel");
        }
        #endregion

        // Generated class used for accessing column definitions
        public static class Columns
        {
            /// <summary>
            /// lcstatexdoctype.lcnum
            /// </summary>
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
            /// <summary>
            /// lcstatexdoctype.statenum
            /// </summary>
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
            /// <summary>
            /// lcstatexdoctype.itemtypenum
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// lcstatexdoctype.flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Represents SELECT * for this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { LCNUM, STATENUM, ITEMTYPENUM, FLAGS });
        }

        // Generated class used for accessing column names
        public static class ColumnNames
        {
            /// <summary>
            /// lcstatexdoctype.lcnum
            /// </summary>
            public const string LCNUM = "lcnum";
            /// <summary>
            /// lcstatexdoctype.statenum
            /// </summary>
            public const string STATENUM = "statenum";
            /// <summary>
            /// lcstatexdoctype.itemtypenum
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            /// <summary>
            /// lcstatexdoctype.flags
            /// </summary>
            public const string FLAGS = "flags";
        }
    }
}
