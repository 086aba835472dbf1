/*
 * Maps one row of the giprepquality table, made up of a key, a text value, flags and a seqnum,
 * onto a serializable DataObject. The properties write through setFieldIfDifferent, and
 * InitializeColumns binds the same fields by reference to the Columns handles, which are created
 * against the static _tableDef built once by initTableDef. SetMaxnumKey draws giprepqualitynum
 * from KeyGenerator only while it is 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    #region GIPrepQuality class

    [Serializable]
    public sealed class giprepquality : DataObject
    {
        #region Public constructors

        public giprepquality() : base()
        {
        }

        #endregion

        #region Public fields


        /// <summary>
        /// Primary key column; 0 marks a row that has no key yet.
        /// </summary>
        private long _giprepqualitynum;
        /// <summary>
        /// Starts at the shared default string and maps to a Char column of length 100.
        /// </summary>
        private string _prepquality = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        /// <summary>
        /// A plain Integer column with no index; nothing in this class assigns it or orders rows by
        /// it.
        /// </summary>
        private long _seqnum;

        public long giprepqualitynum
        {
            get { return _giprepqualitynum; }
            set { setFieldIfDifferent(ref _giprepqualitynum, value, "giprepqualitynum"); }
        }

        public string prepquality
        {
            get { return _prepquality; }
            set { setFieldIfDifferent( ref _prepquality, value, "prepquality" ); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        #endregion

        /// <summary>
        /// Created once by the static initializer; GetTableDefinition returns this same instance
        /// every time.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private static string _tableName;

        /// <summary>
        /// Returns the cached typeof(giprepquality).Name, which is "giprepquality" and matches the
        /// table name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(giprepquality).Name;
                }

                return _tableName;
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn GIPREPQUALITYNUM = DatabaseColumn.Create<IntegerColumn>("giprepqualitynum", _tableDef);
            public static readonly CharColumn PREPQUALITY = DatabaseColumn.Create<CharColumn>("prepquality", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { GIPREPQUALITYNUM, PREPQUALITY, FLAGS, SEQNUM });
        }

        public static class ColumnNames
        {
            public const string GIPREPQUALITYNUM = "giprepqualitynum";
            public const string PREPQUALITY = "prepquality";
            public const string FLAGS = "flags";
            public const string SEQNUM = "seqnum";
        }

         /// <summary>
         /// Each field is passed by reference with its handle, in the order of Columns.All. A new
         /// field needs a line here and a column in initTableDef.
         /// </summary>
         protected override void InitializeColumns(DatabaseColumnBuilder builder)
            => builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _giprepqualitynum, Columns.GIPREPQUALITYNUM);
                objectMapper.MapColumn( ref _prepquality, Columns.PREPQUALITY );
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. For example, a new object with 0 receives a generated
            // key, and calling again leaves that key unchanged.
            if (giprepqualitynum == 0)
            {
                giprepqualitynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIPrepQualityNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        #region Table definition

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("giprepqualitynum", DataType.Integer);
            columns[0].Property = "_giprepqualitynum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 695;
            // prepquality is declared as Char of length 100, twice the width of the order codes in
            // the gipathology tables.
            columns[1] = new ColumnDefinition("prepquality", DataType.Char, 100L);
            columns[1].Property = "_prepquality";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("flags", DataType.Integer);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("seqnum", DataType.Integer);
            columns[3].Property = "_seqnum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // One unique index on the key column, placed in DbSpace.Indexes like the table itself;
            // flags and seqnum are not indexed.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("giprepquality1", new ColumnDefinition[] {
            columns[0]}, DbSpace.Indexes);
            indexes[0].IsUnique = true;
            return new TableDefinition("giprepquality", columns, indexes, DbSpace.Indexes, typeof(giprepquality), "dranerel");
        }

        #endregion
    }
    #endregion
}
