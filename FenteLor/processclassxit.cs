/*
 * Maps rows of processclassxit, each pairing a processclassnum with an itemtypenum and carrying
 * four long values for that pair. Both key columns are marked primary and share the unique index
 * processclassxit1, so the key is the pair. For example, (5, 12) and (5, 13) can both exist, but a
 * second (5, 12) conflicts with the unique index. SetMaxnumKey is empty, so neither part of the
 * key is generated here and the caller must set both.
 */
namespace FenteLor
{
    using Meldanix.ADCU;
    using Meldanix.Data;
    using Meldanix.Types;
    using System;
    using System.Linq;

    [Serializable]
    public sealed class processclassxit : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Returns the shared definition with its two-column key and single unique index.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// First half of the composite key; it starts at 0 and stays 0 unless assigned, because
        /// nothing in this class generates it.
        /// </summary>
        private long _processclassnum;

        /// <summary>
        /// Second half of the composite key, paired with processclassnum in processclassxit1.
        /// </summary>
        private long _itemtypenum;

        /// <summary>
        /// This and the next three long fields have columns of the same name in processclass; this
        /// class only stores them and does no lookup or fallback between the two tables.
        /// </summary>
        private long _distributionflags;

        private long _stmtdelivinfonum;

        private long _statementnum;

        private long _stmtformatnum;

        /// <summary>
        /// Leaves all six fields at 0; if neither key part is assigned, the row's key is the pair
        /// (0, 0).
        /// </summary>
        public processclassxit()
        {
        }

        /// <summary>
        /// Like every property here, the getter returns the field and the setter goes through
        /// setFieldIfDifferent with the column name as a literal, which must match ColumnNames and
        /// initTableDef.
        /// </summary>
        public long processclassnum
        {
            get
            {
                return _processclassnum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _processclassnum, value, "processclassnum");
            }
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public long distributionflags
        {
            get
            {
                return _distributionflags;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _distributionflags, value, "distributionflags");
            }
        }

        public long stmtdelivinfonum
        {
            get
            {
                return _stmtdelivinfonum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _stmtdelivinfonum, value, "stmtdelivinfonum");
            }
        }

        public long statementnum
        {
            get
            {
                return _statementnum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _statementnum, value, "statementnum");
            }
        }

        public long stmtformatnum
        {
            get
            {
                return _stmtformatnum;
            }

            set
            {
                base.setFieldIfDifferent<long>(ref _stmtformatnum, value, "stmtformatnum");
            }
        }

        /// <summary>
        /// Built by initTableDef during type initialization and read by the Columns handles below.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the name of this processclassxit's table in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Yields "processclassxit" from the type name, which equals the literal in
                // initTableDef but is not linked to it.
                if (_tableName == null) _tableName = typeof(processclassxit).Name;
                return _tableName;
            }
        }

        private static string _tableName;

        public static class Columns
        {
            public static readonly IntegerColumn PROCESSCLASSNUM = DatabaseColumn.Create<IntegerColumn>("processclassnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn DISTRIBUTIONFLAGS = DatabaseColumn.Create<IntegerColumn>("distributionflags", _tableDef);
            public static readonly IntegerColumn STMTDELIVINFONUM = DatabaseColumn.Create<IntegerColumn>("stmtdelivinfonum", _tableDef);
            public static readonly IntegerColumn STATEMENTNUM = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
            public static readonly IntegerColumn STMTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("stmtformatnum", _tableDef);

            /// <summary>
            /// The six handles are listed in initTableDef order; keep this list, the handles above
            /// and the map action aligned.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { 
                    PROCESSCLASSNUM,
                    ITEMTYPENUM,
                    DISTRIBUTIONFLAGS,
                    STMTDELIVINFONUM,
                    STATEMENTNUM,
                    STMTFORMATNUM});
        }
        public static class ColumnNames
        {
            public const string PROCESSCLASSNUM = "processclassnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string DISTRIBUTIONFLAGS = "distributionflags";
            public const string STMTDELIVINFONUM = "stmtdelivinfonum";
            public const string STATEMENTNUM = "statementnum";
            public const string STMTFORMATNUM = "stmtformatnum";
        }

        /// <summary>
        /// Initializes the mapping used by the DataObjectManager to retrieve, insert, update, and delete this
        /// processclassxit from/to the database.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each field by ref to its handle, so mapped values reach the fields without
            // passing through the setters.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _processclassnum, processclassxit.Columns.PROCESSCLASSNUM);
                objectMapper.MapColumn(ref _itemtypenum, processclassxit.Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _distributionflags, processclassxit.Columns.DISTRIBUTIONFLAGS);
                objectMapper.MapColumn(ref _stmtdelivinfonum, processclassxit.Columns.STMTDELIVINFONUM);
                objectMapper.MapColumn(ref _statementnum, processclassxit.Columns.STATEMENTNUM);
                objectMapper.MapColumn(ref _stmtformatnum, processclassxit.Columns.STMTFORMATNUM);
            });
        }
        /// <summary>
        /// Set KEY (# KEY) types, max num, etc on this object
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, as in the other data objects; because SetMaxnumKey is empty, this class
        /// never produces a key for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds six INTEGER columns; two of them carry IsPrimary, and every MaxNumKey is 0, which
        /// matches the empty SetMaxnumKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cs = {
                new ColumnDefinition("processclassnum", DataType.INTEGER) {
                    Property = "_processclassnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemtypenum", DataType.INTEGER) {
                    Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("distributionflags", DataType.INTEGER) {
                    Property = "_distributionflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("stmtdelivinfonum", DataType.INTEGER) {
                    Property = "_stmtdelivinfonum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("statementnum", DataType.INTEGER) {
                    Property = "_statementnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("stmtformatnum", DataType.INTEGER) {
                    Property = "_stmtformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // cs[0] and cs[1] are processclassnum and itemtypenum, so this unique index enforces
            // the composite key; changing the order of the cs array would point it at other
            // columns.
            IndexDefinition[] idxs = {
                new IndexDefinition("processclassxit1", new ColumnDefinition[] { cs[0], cs[1] }, DbSpace.USERTABLE) { IsUnique = true },
            };
            // Table "processclassxit" owned by "dranerel", in the user table space.
            return new TableDefinition("processclassxit", cs, idxs, DbSpace.USERTABLE, typeof(processclassxit), "dranerel");
        }

    }
}
