/*
 * Maps one row of the ftparentxkyd table onto a serializable object whose six integer columns are
 * held in long fields. initTableDef builds the static TableDefinition: keytypenum and
 * foldertypenum together form the primary key, and one index covers foldertypenum alone. The
 * Columns class builds column objects from that definition, InitializeColumns binds each private
 * field to its column for the mapper, and setters pass every change to the base class with its
 * column name. SetMaxnumKey does nothing, so both primary key values come from whoever fills the
 * object.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable()]
    public sealed class ftparentxkyd : DataObject
    {
        /// <summary>
        /// Gets the table definition
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
        /// <summary>
        /// Built on first use of the class. Reading this static from the nested Columns class runs
        /// the outer static initializer first, so the column fields never see null.
        /// </summary>
        [NonSerialized]
        static private TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Class that contains only column references
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// These names are the same strings as the ColumnDefinition names in initTableDef and
            /// the ColumnNames constants, so they have to change together.
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>("keywordnum", _tableDef);
            public static readonly IntegerColumn KEYTYPESETFLAGS = DatabaseColumn.Create<IntegerColumn>("keytypesetflags", _tableDef);
            public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists all six columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KEYTYPENUM, FOLDERTYPENUM, 
                KEYWORDNUM, KEYTYPESETFLAGS, KEYSETNUM, FLAGS });
        }

        /// <summary>
        /// Class that contains all the posisble names for columns.  Optimization so that we don't have to use reflection or if(TableDef.Columns.Contains())
        /// </summary>
        public static class ColumnNames
        {
            public const string KEYTYPENUM = "keytypenum";
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string KEYWORDNUM = "keywordnum";
            public const string KEYTYPESETFLAGS = "keytypesetflags";
            public const string KEYSETNUM = "keysetnum";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Together with _foldertypenum this field forms the composite primary key, so a row is
        /// identified by the pair, for example keytypenum 5 with foldertypenum 9.
        /// </summary>
        private long _keytypenum;
        public long keytypenum
        {
            get { return _keytypenum; }
            // Changes go to the base class with the column name instead of being written to the
            // field directly.
            set { base.setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM); }
        }
        private long _foldertypenum;
        public long foldertypenum
        {
            get { return _foldertypenum; }
            set { base.setFieldIfDifferent(ref _foldertypenum, value, ColumnNames.FOLDERTYPENUM); }
        }
        private long _keywordnum;
        public long keywordnum
        {
            get { return _keywordnum; }
            set { base.setFieldIfDifferent(ref _keywordnum, value, ColumnNames.KEYWORDNUM); }
        }
        private long _keytypesetflags;
        public long keytypesetflags
        {
            get { return _keytypesetflags; }
            set { base.setFieldIfDifferent(ref _keytypesetflags, value, ColumnNames.KEYTYPESETFLAGS); }
        }
        private long _keysetnum;
        public long keysetnum
        {
            get { return _keysetnum; }
            set { base.setFieldIfDifferent(ref _keysetnum, value, ColumnNames.KEYSETNUM); }
        }
        /// <summary>
        /// Every field starts at 0 until it is set or loaded.
        /// </summary>
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        private static string _tableName;
        /// <summary>
        /// Cached after the first read. It yields "ftparentxkyd", matching the table name passed in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ftparentxkyd).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes all columns for the database.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each ref binds one private field of this instance to its column, in the same order
            // as the definition.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref _keywordnum, Columns.KEYWORDNUM);
                objectMapper.MapColumn(ref _keytypesetflags, Columns.KEYTYPESETFLAGS);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Sets the maxnum key; this table has none.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets whether non-standard key generation is used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Always false for this table.
            get { return false; }
        }


        /// <summary>
        /// Initialize columns
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only the first two columns are primary. No column is an identity column and every
            // MaxNumKey is 0, consistent with the empty SetMaxnumKey.
            ColumnDefinition[] cols =  new ColumnDefinition[]{
                new ColumnDefinition("keytypenum", DataType.Integer) {Property="_keytypenum", IsPrimary = true, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("foldertypenum", DataType.Integer) {Property="_foldertypenum", IsPrimary = true, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("keywordnum", DataType.Integer) {Property="_keywordnum", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("keytypesetflags", DataType.Integer) {Property="_keytypesetflags", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("keysetnum", DataType.Integer) {Property="_keysetnum", IsPrimary = false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("flags", DataType.Integer) {Property="_flags", IsPrimary = false, IsIdentity=false, MaxNumKey=0}
                };
            // The index covers only foldertypenum (cols[1]), not the full primary key, so
            // keytypenum is not part of it.
            IndexDefinition[] idxs = new IndexDefinition[]{
                    new IndexDefinition("ftparentxkyd1",  new ColumnDefinition[] { cols[1] }, DbSpace.Schema),
                };
            // The table sits in DbSpace.Schema, and typeof(ftparentxkyd) links the definition back
            // to this class.
            return new TableDefinition("ftparentxkyd", cols, idxs, DbSpace.Schema, typeof(ftparentxkyd), "dranerel");
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ftparentxkyd"/> class.
        /// </summary>
        public ftparentxkyd()
        {
        }

    }
}
