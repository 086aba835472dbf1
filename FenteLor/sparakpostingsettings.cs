/*
 * Maps one row of posting settings, a transaction code and a distribution value for an item type,
 * onto a record of three integer fields that one map action reads and writes. The static table
 * definition is built when the outer class initializes, and the Columns handles are made from it
 * afterwards. No column is primary and no key is generated, so the caller supplies itemtypenum.
 * Every field is a long, so a new record starts with all three at 0 and needs no shared string or
 * date defaults.
 */
using System;
using Meldanix;
using Meldanix.Data;
using FenteLor.Common;
using static Meldanix.Data.DatabaseColumn;

namespace FenteLor
{
    /// <summary>
    /// Record mapping posting settings per item type: a transaction code and a distribution value
    /// for each itemtypenum.
    /// </summary>
    [Serializable]
    public sealed class sparakpostingsettings : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// No column is a primary key, so rows are found by itemtypenum through the index
            /// below.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
            public static readonly IntegerColumn TRANCODE = Create<IntegerColumn>(ColumnNames.TRANCODE, _tableDef);
            public static readonly IntegerColumn DISTRIBUTION = Create<IntegerColumn>(ColumnNames.DISTRIBUTION, _tableDef);
			
            public static readonly AllColumns All = Create(ITEMTYPENUM, TRANCODE, DISTRIBUTION);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Repeated as a literal in initTableDef, so change both together.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            public const string TRANCODE = "trancode";
            public const string DISTRIBUTION = "distribution";
        }

        /// <summary>
        /// Zero is an ordinary value here: SetMaxnumKey does nothing, so a record whose itemtypenum
        /// was never set is left at 0.
        /// </summary>
        private long _itemtypenum;
        private long _trancode;
        private long _distribution;

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                // Goes through setFieldIfDifferent with its column name, like the other two
                // setters.
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public long trancode
        {
            get
            {
                return _trancode;
            }
            set
            {
                setFieldIfDifferent(ref _trancode, value, "trancode");
            }
        }

        public long distribution
        {
            get
            {
                return _distribution;
            }
            set
            {
                setFieldIfDifferent(ref _distribution, value, "distribution");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(sparakpostingsettings).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate closes over this instance, and its three MapColumn calls follow the
            // order of Columns.All.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _trancode, Columns.TRANCODE);
                objectMapper.MapColumn(ref _distribution, Columns.DISTRIBUTION);
            });
        }

        /// <summary>
        /// Empty because there is no generated key; itemtypenum must be set by the caller.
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
            // All three columns are non-primary and non-identity with MaxNumKey 0, and each
            // Property value names the private field.
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
            {
		new ColumnDefinition("itemtypenum", DataType.Integer) {Property="_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("trancode", DataType.Integer) {Property="_trancode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("distribution", DataType.Integer) {Property="_distribution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // This index is not marked IsUnique, unlike the indexes of the other tables in this
            // set, so this definition does not stop two rows from sharing an itemtypenum; its
            // column is picked by position as columnDefs[0].
            IndexDefinition[] indexes = new IndexDefinition[]
            {
            new IndexDefinition("sparakpostingsettings1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Default)
            };

            return new TableDefinition("sparakpostingsettings", columnDefs, indexes, DbSpace.Default, typeof(sparakpostingsettings), "dranerel");
        }
    } // end class sparakpostingsettings
}
