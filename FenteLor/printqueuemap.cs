/*
 * Maps one database row onto an object whose primary key is the queue, user and workstation
 * numbers taken together. initTableDef builds a single static table definition with the columns,
 * key flags and index. GetTableDefinition hands that shared definition to the base class, and the
 * Columns handles are created from it. InitializeColumns binds each backing field to its handle,
 * so loading and saving move values through those fields. The property setters all route changes
 * through setFieldIfDifferent, and the key values come from the caller rather than from this
 * class.
 */
using Meldanix;
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Queue assignment row: which print queue a user (usernum) and a workstation (registernum)
    /// use, with the device name, port, landscape value and flags for that pairing.
    /// </summary>
    [Serializable]
    public sealed class printqueuemap : DataObject
    {
        /// <summary>
        /// Together with _usernum and _registernum, this field forms the primary key; all three are
        /// plain longs that nothing in this class assigns apart from the setters.
        /// </summary>
        private long _pqueuenum;
        private long _usernum;
        private long _registernum;
        /// <summary>
        /// Device and port strings start at the shared default string, so an unset assignment is
        /// never null.
        /// </summary>
        private string _pqueuedev = Common.Default.ONBASE_DEFAULT_STRING;
        private long _pqueueland;
        private string _pqueueport = Common.Default.ONBASE_DEFAULT_STRING;
        private long _pqueueflags;

        /// <summary>
        /// Built once when the class is first used, and the Columns handles read this field, so
        /// initTableDef must not touch Columns or those handles would be built against a null
        /// definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled on the first read of TableName with the class name, which gives "printqueuemap",
        /// the same text that initTableDef passes to TableDefinition.
        /// </summary>
        private static string _tableName;

        public printqueuemap() : base()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the one shared definition instead of building its own.
            return _tableDef;
        }

        public long pqueuenum
        {
            get { return (_pqueuenum); }
            // The third argument is the column name, the same text as ColumnNames.PQUEUENUM; each
            // setter below follows this pattern with its own column.
            set { setFieldIfDifferent(ref _pqueuenum, value, "pqueuenum"); }
        }

        public long usernum
        {
            get { return (_usernum); }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public long registernum
        {
            get { return (_registernum); }
            set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
        }

        /// <summary>
        /// No length check happens here; initTableDef sizes this column at 255 characters and
        /// pqueueport at 50.
        /// </summary>
        public string pqueuedev
        {
            get { return (_pqueuedev); }
            set { setFieldIfDifferent(ref _pqueuedev, value, "pqueuedev"); }
        }

        public long pqueueland
        {
            get { return (_pqueueland); }
            set { setFieldIfDifferent(ref _pqueueland, value, "pqueueland"); }
        }

        public string pqueueport
        {
            get { return (_pqueueport); }
            set { setFieldIfDifferent(ref _pqueueport, value, "pqueueport"); }
        }

        public long pqueueflags
        {
            get { return (_pqueueflags); }
            set { setFieldIfDifferent(ref _pqueueflags, value, "pqueueflags"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(printqueuemap).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds each private field by reference to its typed column handle, in the same order as
        /// initTableDef, so the mapper reads and writes the fields directly rather than going
        /// through the properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _pqueuedev, Columns.PQUEUEDEV);
                objectMapper.MapColumn(ref _pqueueland, Columns.PQUEUELAND);
                objectMapper.MapColumn(ref _pqueueport, Columns.PQUEUEPORT);
                objectMapper.MapColumn(ref _pqueueflags, Columns.PQUEUEFLAGS);
            });
        }

        /// <summary>
        /// Empty on purpose: every key column points at a row in another table, so the caller must
        /// set pqueuenum, usernum and registernum before saving.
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

        internal static TableDefinition initTableDef()
        {
            // The primary key is the three numbers together, so one user can have several rows,
            // one per workstation and queue.
            ColumnDefinition[] columns = new ColumnDefinition[]
            { new ColumnDefinition("pqueuenum", DataType.INTEGER) {Property = "_pqueuenum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("usernum", DataType.INTEGER) {Property = "_usernum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("registernum", DataType.INTEGER) {Property = "_registernum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("pqueuedev", DataType.CHAR, 255L) {Property = "_pqueuedev",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("pqueueland", DataType.INTEGER) {Property = "_pqueueland",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("pqueueport", DataType.CHAR, 50L) {Property = "_pqueueport",IsPrimary = false,IsIdentity = false,MaxNumKey = 0},
            new ColumnDefinition("pqueueflags", DataType.INTEGER) {Property = "_pqueueflags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0}};
            // Index columns run registernum, usernum, pqueuenum, the reverse of the column order,
            // which serves lookups that start from a workstation. It is not marked unique, unlike
            // printqueue1.
            IndexDefinition[] indexes = new IndexDefinition[]
            { new IndexDefinition("printqueuemap1", new ColumnDefinition[] { columns[2], columns[1], columns[0] }, DbSpace.INST)};
            // The table name, column array, index array, storage space and mapped type all go into
            // one definition, and the name here matches what TableName returns.
            TableDefinition tableDef = new TableDefinition("printqueuemap", columns, indexes, DbSpace.INST, typeof(printqueuemap), "dranerel");
            return (tableDef);
        }

        public static class Columns
        {
            /// <summary>
            /// Each handle is looked up by its name in _tableDef, so these strings must match the
            /// ColumnDefinition names exactly, and renaming a column means changing initTableDef,
            /// this class and ColumnNames together.
            /// </summary>
            public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>("pqueuenum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            public static readonly CharColumn PQUEUEDEV = DatabaseColumn.Create<CharColumn>("pqueuedev", _tableDef);
            public static readonly IntegerColumn PQUEUELAND = DatabaseColumn.Create<IntegerColumn>("pqueueland", _tableDef);
            public static readonly CharColumn PQUEUEPORT = DatabaseColumn.Create<CharColumn>("pqueueport", _tableDef);
            public static readonly IntegerColumn PQUEUEFLAGS = DatabaseColumn.Create<IntegerColumn>("pqueueflags", _tableDef);

            /// <summary>
            /// Lists every column in the same order as initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{PQUEUENUM,
            USERNUM,
            REGISTERNUM,
            PQUEUEDEV,
            PQUEUELAND,
            PQUEUEPORT,
            PQUEUEFLAGS});
        }

        /// <summary>
        /// Compile-time constants with the same text as the column definitions, usable where a
        /// constant is required, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string PQUEUENUM = "pqueuenum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string PQUEUEDEV = "pqueuedev";
            public const string PQUEUELAND = "pqueueland";
            public const string PQUEUEPORT = "pqueueport";
            public const string PQUEUEFLAGS = "pqueueflags";
        }
    }
}
