/*
 * Maps one row of the gipathologytype table onto a serializable DataObject, using the same layout
 * as gipathology but with seven columns. Properties expose the private fields and send writes
 * through setFieldIfDifferent. InitializeColumns binds the fields by reference to the handles in
 * Columns, which are all created against the static _tableDef built by initTableDef. SetMaxnumKey
 * draws gipthologytypenum from KeyGenerator only while it is 0. The key field, its column, its
 * ColumnNames constant and LegacyKeys.GIPthologyTypeNum share one spelling, so any rename must
 * keep them in step.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    #region GIPathologyType class

    [Serializable]
    public sealed class gipathologytype : DataObject
    {
        #region Public constructors

        /// <summary>
        /// Numeric fields, the key among them, start at 0 until set or until SetMaxnumKey assigns
        /// the key.
        /// </summary>
        public gipathologytype() : base()
        {
        }

        #endregion

        #region Public fields

        /// <summary>
        /// Primary key column; 0 means no key has been assigned yet.
        /// </summary>
        private long _gipthologytypenum;
        private long _giproctypenum;
        /// <summary>
        /// Both string fields start at Common.Default.ONBASE_DEFAULT_STRING and not at the language
        /// default.
        /// </summary>
        private string _giordercode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _giorderdescription = Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemtypenum;
        private long _flags;
        /// <summary>
        /// Held as a long and declared as an Integer column in initTableDef, not as a boolean.
        /// </summary>
        private long _isenabled;

        public long gipthologytypenum
        {
            get { return _gipthologytypenum; }
            // The literal passed to setFieldIfDifferent is the column name, and it matches
            // ColumnNames.GIPTHOLOGYTYPENUM.
            set { setFieldIfDifferent(ref _gipthologytypenum, value, "gipthologytypenum"); }
        }

        public long giproctypenum
        {
            get { return _giproctypenum; }
            set { setFieldIfDifferent(ref _giproctypenum, value, "giproctypenum"); }
        }

        public string giordercode
        {
            get { return _giordercode; }
            set { setFieldIfDifferent( ref _giordercode, value, "giordercode" ); }
        }

        public string giorderdescription
        {
            get { return _giorderdescription; }
            set { setFieldIfDifferent( ref _giorderdescription, value, "giorderdescription" ); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long isenabled
        {
            get { return _isenabled; }
            set { setFieldIfDifferent(ref _isenabled, value, "isenabled"); }
        }

        #endregion

        /// <summary>
        /// One definition per type, created by the static initializer and returned as is by
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private static string _tableName;

        /// <summary>
        /// Lazily caches typeof(gipathologytype).Name, which is "gipathologytype", the same name
        /// initTableDef gives the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(gipathologytype).Name;
                }

                return _tableName;
            }
        }
        /// <summary>
        /// Reading any handle touches _tableDef on the outer type, so its static initializer has
        /// run before the handles are created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn GIPTHOLOGYTYPENUM = DatabaseColumn.Create<IntegerColumn>("gipthologytypenum", _tableDef);
            public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>("giproctypenum", _tableDef);
            public static readonly CharColumn GIORDERCODE = DatabaseColumn.Create<CharColumn>("giordercode", _tableDef);
            public static readonly CharColumn GIORDERDESCRIPTION = DatabaseColumn.Create<CharColumn>("giorderdescription", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn ISENABLED = DatabaseColumn.Create<IntegerColumn>("isenabled", _tableDef);
            /// <summary>
            /// Lists the seven handles in the same order as the columns array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { GIPTHOLOGYTYPENUM, GIPROCTYPENUM, GIORDERCODE, GIORDERDESCRIPTION, ITEMTYPENUM, FLAGS, ISENABLED });
        }

        public static class ColumnNames
        {
            public const string GIPTHOLOGYTYPENUM = "gipthologytypenum";
            public const string GIPROCTYPENUM = "giproctypenum";
            public const string GIORDERCODE = "giordercode";
            public const string GIORDERDESCRIPTION = "giorderdescription";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
            public const string ISENABLED = "isenabled";
        }

         /// <summary>
         /// Maps fields in the same order as Columns. Passing each field by reference lets the
         /// mapper use the field directly instead of the setter.
         /// </summary>
         protected override void InitializeColumns(DatabaseColumnBuilder builder)
            => builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _gipthologytypenum, Columns.GIPTHOLOGYTYPENUM);
                objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
                objectMapper.MapColumn( ref _giordercode, Columns.GIORDERCODE );
                objectMapper.MapColumn( ref _giorderdescription, Columns.GIORDERDESCRIPTION );
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _isenabled, Columns.ISENABLED);
            });

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a key that was set or already generated survives
            // repeat calls. For example, 0 becomes a generated value on the first call, and the
            // next call leaves it.
            if (gipthologytypenum == 0)
            {
                gipthologytypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIPthologyTypeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        #region Table definition

        /// <summary>
        /// The indexes refer to columns by array position, so reordering this array changes which
        /// columns they cover.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[7];
            columns[0] = new ColumnDefinition("gipthologytypenum", DataType.Integer);
            columns[0].Property = "_gipthologytypenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the key column carries a nonzero MaxNumKey; the other six set 0.
            columns[0].MaxNumKey = 786;
            columns[1] = new ColumnDefinition("giproctypenum", DataType.Integer);
            columns[1].Property = "_giproctypenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // The order code is Char of length 50, and the description in the next column is Char
            // of length 150.
            columns[2] = new ColumnDefinition("giordercode", DataType.Char, 50L);
            columns[2].Property = "_giordercode";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("giorderdescription", DataType.Char, 150L);
            columns[3].Property = "_giorderdescription";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("itemtypenum", DataType.Integer);
            columns[4].Property = "_itemtypenum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("flags", DataType.Integer);
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("isenabled", DataType.Integer);
            columns[6].Property = "_isenabled";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            // Two indexes: gipathologytype1 is unique on the key, and gipathologytype2 covers
            // giproctypenum without setting IsUnique. Both indexes and the table use
            // DbSpace.Indexes.
            IndexDefinition[] indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition("gipathologytype1", new ColumnDefinition[] {
            columns[0]}, DbSpace.Indexes);
            indexes[0].IsUnique = true;
            indexes[1] = new IndexDefinition("gipathologytype2", new ColumnDefinition[] {
            columns[1]}, DbSpace.Indexes);
            return new TableDefinition("gipathologytype", columns, indexes, DbSpace.Indexes, typeof(gipathologytype), "dranerel");
        }

        #endregion
    }
    #endregion
}
