/*
 * Maps one row of the gipathology table onto a serializable DataObject. Ten private fields hold
 * the column values, and public properties expose them, sending every write through
 * setFieldIfDifferent. InitializeColumns binds each field by reference to a handle in Columns.
 * initTableDef builds the schema once into the static _tableDef, which GetTableDefinition returns
 * and every Columns handle is created against. SetMaxnumKey fills the primary key gipathologynum
 * from KeyGenerator only while it is still 0. Each column name appears as a literal in the
 * property setters, Columns, ColumnNames and initTableDef, so a rename has to touch all four.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    #region GIPathology class

    [Serializable]
    public sealed class gipathology : DataObject
    {
        #region Public constructors

        /// <summary>
        /// Leaves every numeric field at 0, including gipathologynum, so the first SetMaxnumKey
        /// call on a new object assigns a key.
        /// </summary>
        public gipathology() : base()
        {
        }

        #endregion

        #region Public fields

        /// <summary>
        /// Primary key column; a value of 0 is what SetMaxnumKey reads as "no key yet".
        /// </summary>
        private long _gipathologynum;
        private long _gireportnum;
        private long _status;
        /// <summary>
        /// String and date fields start at the shared Common.Default values rather than at the
        /// language defaults.
        /// </summary>
        private string _giordercode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _giorderdescription = Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _orderdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private long _itemnum;
        private long _rptrevnum;
        private long _docrevnum;

        public long gipathologynum
        {
            get { return _gipathologynum; }
            // Writes go through setFieldIfDifferent with the column name as a literal, while the
            // mapper in InitializeColumns reaches the field directly by reference.
            set { setFieldIfDifferent(ref _gipathologynum, value, "gipathologynum"); }
        }

        public long gireportnum
        {
            get { return _gireportnum; }
            set { setFieldIfDifferent(ref _gireportnum, value, "gireportnum"); }
        }

        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, "status"); }
        }

        public string giordercode
        {
            get { return _giordercode; }
            set { setFieldIfDifferent(ref _giordercode, value, "giordercode"); }
        }

        public string giorderdescription
        {
            get { return _giorderdescription; }
            set { setFieldIfDifferent(ref _giorderdescription, value, "giorderdescription"); }
        }

        public System.DateTime orderdate
        {
            get { return _orderdate; }
            set { setFieldIfDifferent(ref _orderdate, value, "orderdate"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        public long rptrevnum
        {
            get { return _rptrevnum; }
            set { setFieldIfDifferent(ref _rptrevnum, value, "rptrevnum"); }
        }

        public long docrevnum
        {
            get { return _docrevnum; }
            set { setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
        }

        #endregion

        /// <summary>
        /// Built once by the static field initializer, and shared by GetTableDefinition and every
        /// handle in Columns.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private static string _tableName;

        /// <summary>
        /// Computed on first read and then cached. typeof(gipathology).Name gives "gipathology",
        /// the same text passed to the TableDefinition, so renaming the class changes this value
        /// but not the schema name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(gipathology).Name;
                }

                return _tableName;
            }
        }
        /// <summary>
        /// Each handle is created against _tableDef. Reading any of them touches a static field of
        /// gipathology, which runs its static initializer first, so _tableDef is already built.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn GIPATHOLOGYNUM = DatabaseColumn.Create<IntegerColumn>("gipathologynum", _tableDef);
            public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly CharColumn GIORDERCODE = DatabaseColumn.Create<CharColumn>("giordercode", _tableDef);
            public static readonly CharColumn GIORDERDESCRIPTION = DatabaseColumn.Create<CharColumn>("giorderdescription", _tableDef);
            public static readonly DateTimeColumn ORDERDATE = DatabaseColumn.Create<DateTimeColumn>("orderdate", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn RPTREVNUM = DatabaseColumn.Create<IntegerColumn>("rptrevnum", _tableDef);
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
            /// <summary>
            /// All lists the ten handles in the same order as the columns array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { GIPATHOLOGYNUM, GIREPORTNUM, STATUS, GIORDERCODE, GIORDERDESCRIPTION, ORDERDATE, FLAGS, ITEMNUM, RPTREVNUM, DOCREVNUM });
        }

        public static class ColumnNames
        {
            public const string GIPATHOLOGYNUM = "gipathologynum";
            public const string GIREPORTNUM = "gireportnum";
            public const string STATUS = "status";
            public const string GIORDERCODE = "giordercode";
            public const string GIORDERDESCRIPTION = "giorderdescription";
            public const string ORDERDATE = "orderdate";
            public const string FLAGS = "flags";
            public const string ITEMNUM = "itemnum";
            public const string RPTREVNUM = "rptrevnum";
            public const string DOCREVNUM = "docrevnum";
        }

         /// <summary>
         /// Passes each private field by reference with its Columns handle, so the mapper works on
         /// the field's storage and not through the property setters. A new field needs a line here
         /// as well as a column in initTableDef.
         /// </summary>
         protected override void InitializeColumns(DatabaseColumnBuilder builder)
            => builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _gipathologynum, Columns.GIPATHOLOGYNUM);
                objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn( ref _giordercode, Columns.GIORDERCODE );
                objectMapper.MapColumn( ref _giorderdescription, Columns.GIORDERDESCRIPTION );
                objectMapper.MapColumn( ref _orderdate, Columns.ORDERDATE );
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _rptrevnum, Columns.RPTREVNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);

            });

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A nonzero key is kept, so repeat calls change nothing. For example, a fresh object
            // has 0 and gets a generated key on the first call; a second call sees the key is
            // nonzero and returns.
            if (gipathologynum == 0)
            {
                gipathologynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIPathologyNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        #region Table definition

        /// <summary>
        /// Array positions matter here because the indexes below pick columns by position.
        /// Reordering this array changes which column each index covers.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[10];
            columns[0] = new ColumnDefinition("gipathologynum", DataType.Integer);
            // Property names the backing field as a plain string, so renaming the field does not
            // update it.
            columns[0].Property = "_gipathologynum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the key column gets a nonzero MaxNumKey; every other column in this table sets
            // 0.
            columns[0].MaxNumKey = 783;
            columns[1] = new ColumnDefinition("gireportnum", DataType.Integer);
            columns[1].Property = "_gireportnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("status", DataType.Integer);
            columns[2].Property = "_status";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // The order code is declared as Char of length 50, and the description that follows as
            // length 150.
            columns[3] = new ColumnDefinition("giordercode", DataType.Char, 50L);
            columns[3].Property = "_giordercode";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("giorderdescription", DataType.Char, 150L);
            columns[4].Property = "_giorderdescription";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("orderdate", DataType.DateTime);
            columns[5].Property = "_orderdate";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("flags", DataType.Integer);
            columns[6].Property = "_flags";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("itemnum", DataType.Integer);
            columns[7].Property = "_itemnum";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("rptrevnum", DataType.Integer);
            columns[8].Property = "_rptrevnum";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("docrevnum", DataType.Integer);
            columns[9].Property = "_docrevnum";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            // Three indexes: gipathology1 is unique on the key, gipathology2 covers gireportnum,
            // and gipathology3 covers itemnum through columns[7]. The last two leave IsUnique
            // unset, and all three sit in DbSpace.Data like the table.
            IndexDefinition[] indexes = new IndexDefinition[3];
            indexes[0] = new IndexDefinition("gipathology1", new ColumnDefinition[] {
            columns[0]}, DbSpace.Data);
            indexes[0].IsUnique = true;
            indexes[1] = new IndexDefinition("gipathology2", new ColumnDefinition[] {
            columns[1]}, DbSpace.Data);
            indexes[2] = new IndexDefinition("gipathology3", new ColumnDefinition[] {
            columns[7]}, DbSpace.Data);
            // The table name literal matches what TableName returns and what the Columns handles
            // are bound to through _tableDef.
            return new TableDefinition("gipathology", columns, indexes, DbSpace.Data, typeof(gipathology), "dranerel");
        }

        #endregion
    }
    #endregion
}
