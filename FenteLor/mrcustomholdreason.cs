/*
 * Maps a row of mrcustomholdreason: a numeric key holdreasonnum, a holdreason text of up to 250
 * characters, and a flags value. Here holdreasonnum is the primary column and has a unique index.
 * SetMaxnumKey fills the key from KeyGenerator when it is still zero. A caller that leaves the key
 * at zero relies on SetMaxnumKey to assign one; a nonzero key is kept as is. Static setup and
 * field mapping follow the same pattern of initTableDef, Columns and InitializeColumns.
 */
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [global::System.Serializable]
    public sealed class mrcustomholdreason : DataObject
    {
        private long _holdreasonnum;
        /// <summary>
        /// Starts at the shared default string from Default instead of null, so a new object
        /// carries that value until holdreason is set.
        /// </summary>
        private string _holdreason = Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        private static string _tableName;

        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long holdreasonnum
        {
            get { return _holdreasonnum; }
            set { setFieldIfDifferent(ref _holdreasonnum, value, "holdreasonnum"); }
        }

        public string holdreason
        {
            get { return _holdreason; }
            set { setFieldIfDifferent(ref _holdreason, value, "holdreason"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
    
        /// <summary>
        /// Gets the name of the table (value is "mrcustomholdreason"). This table is under the dranerel schema.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mrcustomholdreason).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Declaration of database columns
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HOLDREASONNUM = DatabaseColumn.Create<IntegerColumn>("holdreasonnum", _tableDef);
            /// <summary>
            /// CharColumn here matches DataType.CHAR for holdreason in initTableDef; the other two
            /// are INTEGER columns.
            /// </summary>
            public static readonly CharColumn HOLDREASON = DatabaseColumn.Create<CharColumn>("holdreason", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HOLDREASONNUM, HOLDREASON, FLAGS });
        }

        /// <summary>
        /// Declaration of column names for this table
        /// </summary>
        public static class ColumnNames
        {
            public const string HOLDREASONNUM = "holdreasonnum";
            public const string HOLDREASON = "holdreason";
            public const string FLAGS = "flags";
        }

        protected sealed override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _holdreasonnum, Columns.HOLDREASONNUM);
                objectMapper.MapColumn(ref _holdreason, Columns.HOLDREASON);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key yet. A fresh object with holdreasonnum 0 gets a generated value,
            // while one holding 42 is left unchanged.
            if (holdreasonnum == 0)
            {
                // Assigning through the property rather than the field sends the new key through
                // setFieldIfDifferent like any other change.
                holdreasonnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HoldReasonNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            const string i_17 = "holdreasonnum";
            const string i_18 = "holdreason";
            const string i_19 = "flags";

            // This is the sole primary column and the only one with a MaxNumKey; it is the field
            // that SetMaxnumKey fills.
            ColumnDefinition c_17 = new ColumnDefinition(i_17, DataType.INTEGER) { Property = "_holdreasonnum", IsPrimary = true, MaxNumKey = 197 };

            // The CHAR length of 250 bounds holdreason in the table; the string property does no
            // length check itself.
            ColumnDefinition c_18 = new ColumnDefinition(i_18, DataType.CHAR, 250) { Property = "_holdreason" };

            ColumnDefinition c_19 = new ColumnDefinition(i_19, DataType.INTEGER) { Property = "_flags" };
        
            IndexDefinition[] indexDefs = {

                new IndexDefinition("mrcustomholdreason1", new[] { c_17 }, DbSpace.DRANEREL) { IsUnique = true },
            };

            return new TableDefinition("mrcustomholdreason", new[] { c_17, c_18, c_19 }, indexDefs, DbSpace.DRANEREL, typeof(mrcustomholdreason), "dranerel");
        }

        [global::System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
