/*
 * Maps rows of the ecaccountsubs table to an object with four fields: an account number, a public
 * name of up to 50 characters, an available token count and a flags value. initTableDef builds the
 * table schema once, when the type is initialized. The Columns and ColumnNames helpers, the
 * property setters and the map action all refer to that schema by the same column name strings.
 * InitializeColumns registers a mapper callback that binds each private field to its column. No
 * key is generated here: callers set the account number, and the table's only index declares it
 * unique.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// DataObject Class for Table ecaccountsubs. This class cannot be inherited.
    /// </summary>
    [Serializable]
    public sealed class ecaccountsubs : DataObject
    {
        /// <summary>
        /// The schema is built by the static initializer. Because Columns reads this field,
        /// touching Columns first still forces this type's static setup to run, so the column
        /// handles never see a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each name passed here must match a ColumnDefinition name in initTableDef; All lists the
        /// four handles in schema order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ECACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("ecaccountnum", _tableDef);
            public static readonly CharColumn ECACCOUNTPUBLICNAME = DatabaseColumn.Create<CharColumn>("ecaccountpublicname", _tableDef);
            public static readonly IntegerColumn DLTOKENSAVAIL = DatabaseColumn.Create<IntegerColumn>("dltokensavail", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECACCOUNTNUM, ECACCOUNTPUBLICNAME, DLTOKENSAVAIL, FLAGS });
        }

        /// <summary>
        /// These are compile-time constants, so they can be used where a constant is required, such
        /// as switch cases or attribute arguments.
        /// </summary>
        public static class ColumnNames
        {
            public const string ECACCOUNTNUM = "ecaccountnum";
            public const string ECACCOUNTPUBLICNAME = "ecaccountpublicname";
            public const string DLTOKENSAVAIL = "dltokensavail";
            public const string FLAGS = "flags";
        }

        private long _ecaccountnum;

        public long ecaccountnum
        {
            get { return _ecaccountnum; }
            // The string passed by each setter is the column name and must stay equal to the
            // matching ColumnNames constant.
            set { setFieldIfDifferent(ref _ecaccountnum, value, "ecaccountnum"); }
        }

        /// <summary>
        /// Starts from a shared default rather than null, so a new object holds that default until
        /// it is assigned.
        /// </summary>
        private string _ecaccountpublicname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public string ecaccountpublicname
        {
            get { return _ecaccountpublicname; }
            set { setFieldIfDifferent(ref _ecaccountpublicname, value, "ecaccountpublicname"); }
        }

        private long _dltokensavail;

        public long dltokensavail
        {
            get { return _dltokensavail; }
            set { setFieldIfDifferent(ref _dltokensavail, value, "dltokensavail"); }
        }

        private long _flags;

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // Caches the type name, which equals the table name given in initTableDef.
                // Renaming the class would change this value but not the schema. Concurrent first
                // reads can both assign, but they store the same string.
                if (_tableName == null)
                    _tableName = typeof(ecaccountsubs).Name;
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance. The mapper receives the private fields by
            // reference, so mapping reads and writes them directly, without calling the property
            // setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _ecaccountnum, Columns.ECACCOUNTNUM);
                objectMapper.MapColumn(ref _ecaccountpublicname, Columns.ECACCOUNTPUBLICNAME);
                objectMapper.MapColumn(ref _dltokensavail, Columns.DLTOKENSAVAIL);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because every column's MaxNumKey is 0. With UseNonStandardKeyGeneration false as
        /// well, ecaccountnum keeps whatever the caller assigns, which is 0 by default.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition col0 = new ColumnDefinition("ecaccountnum", DataType.INTEGER);
            ColumnDefinition col1 = new ColumnDefinition("ecaccountpublicname", DataType.CHAR, 50);
            ColumnDefinition col2 = new ColumnDefinition("dltokensavail", DataType.INTEGER);
            ColumnDefinition col3 = new ColumnDefinition("flags", DataType.INTEGER);
            // Property names the private backing field, so each of these strings must stay equal
            // to a field name declared above.
            col0.Property = "_ecaccountnum";
            col0.IsPrimary = false;
            col0.IsIdentity = false;
            // No column is primary or identity here, so the unique index below is what identifies
            // a row.
            col0.MaxNumKey = 0;
            col1.Property = "_ecaccountpublicname";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;
            col2.Property = "_dltokensavail";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;
            col3.Property = "_flags";
            col3.IsPrimary = false;
            col3.IsIdentity = false;
            col3.MaxNumKey = 0;

            // Unique on ecaccountnum alone: two rows with account number 7 would break this index.
            IndexDefinition idx0 = new IndexDefinition("ecaccountsubs1", new ColumnDefinition[] { col0 }, DbSpace.LARGE);
            idx0.IsUnique = true;
            return new TableDefinition("ecaccountsubs", new ColumnDefinition[] { col0, col1, col2, col3 }, new IndexDefinition[] { idx0 }, DbSpace.LARGE, typeof(FenteLor.ecaccountsubs), "dranerel");
        }
    }
}
