using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Class to represent data from the OnBase hpcnotifxkeyword ADCU table.
    /// </summary>
    [Serializable]
    public sealed class hpcnotifxkeyword : DataObject
    {
        /// <summary>
        /// Table definition for the hpcnotifxkeyword table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// private member variable for hpcntfcnum
        /// </summary>
        private Int64 _hpcntfcnum;

        /// <summary>
        /// private member variable for keytypenum
        /// </summary>
        private Int64 _keytypenum;

        /// <summary>
        /// private member variable for hpckeytype
        /// </summary>
        private Int64 _hpckeytype;

        /// <summary>
        /// private member variable for flags
        /// </summary>
        private Int64 _flags;

        /// <summary>
        /// Gets the table definition for this data object.
        /// </summary>
        /// <returns>The table definition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the single shared table definition; it is the same object for every row.
            return _tableDef;
        }

        /// <summary>
        /// Value holder for a Long database type.
        /// </summary>
        public Int64 hpcntfcnum
        {
            get
            {
                return _hpcntfcnum;
            }
            set
            {
                // Setting an equal value is ignored, so only a real change of hpcntfcnum marks the
                // row as modified.
                setFieldIfDifferent<Int64>(ref _hpcntfcnum, value, "hpcntfcnum");
            }
        }

        /// <summary>
        /// Value holder for a Long database type.
        /// </summary>
        public Int64 keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent<Int64>(ref _keytypenum, value, "keytypenum");
            }
        }

        /// <summary>
        /// Value holder for a Long database type.
        /// </summary>
        public Int64 hpckeytype
        {
            get
            {
                return _hpckeytype;
            }
            set
            {
                setFieldIfDifferent<Int64>(ref _hpckeytype, value, "hpckeytype");
            }
        }

        /// <summary>
        /// Value holder for a Long database type.
        /// </summary>
        public Int64 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent<Int64>(ref _flags, value, "flags");
            }
        }

        private static string _tableName;
        /// <summary>
        /// Gets the table name defined for this type.
        /// </summary>
        public static string TableName
        {
            get
            {
                // A race here only computes the same name twice, so the cache is left without a
                // lock.
                if (_tableName == null) //we don't need locking here really, just
                {                       //want to get the reflection result once
                    _tableName = typeof(hpcnotifxkeyword).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Initializes the column mapping.
        /// </summary>
        /// <param name="builder">the column builder object</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are mapped by reference in the same order as the column definitions; keep the
            // two lists matched.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hpcntfcnum, Columns.HPCNTFCNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _hpckeytype, Columns.HPCKEYTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Typesafe names for all hpcnotifxkeyword table DatabaseColumns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HPCNTFCNUM = DatabaseColumn.Create<IntegerColumn>("hpcntfcnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn HPCKEYTYPE = DatabaseColumn.Create<IntegerColumn>("hpckeytype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All must include every column, in definition order, for whole-row operations to
            /// cover the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HPCNTFCNUM, KEYTYPENUM, HPCKEYTYPE, FLAGS });
        }

        public static class ColumnNames
        {
            public const string HPCNTFCNUM = "hpcntfcnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string HPCKEYTYPE = "hpckeytype";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Sets the MaxNum value
        /// </summary>
        /// <param name="dataSourceName">the database to execute the query on, or null for openonbase db</param>
        public override void SetMaxnumKey(string dataSourceName) 
        {
        }

        /// <summary>
        /// SetMaxnumKey is empty here because this link table has no generated key column.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the four definitions below; adding a column means changing
            // this count too.
            ColumnDefinition[] cols = new ColumnDefinition[4];
            cols[0] = new ColumnDefinition("hpcntfcnum", DataType.LongType);
            cols[0].Property = "_hpcntfcnum";
            // No column is primary; hpcntfcnum refers to a notification row whose key comes from
            // hpcnotification.
            cols[0].IsPrimary = false;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("keytypenum", DataType.LongType);
            cols[1].Property = "_keytypenum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("hpckeytype", DataType.LongType);
            cols[2].Property = "_hpckeytype";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("flags", DataType.LongType);
            cols[3].Property = "_flags";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The unique index is on hpcntfcnum and hpckeytype, not keytypenum, so one
            // notification may hold each hpckeytype once, e.g. (5, 2) twice fails while (5, 2) and
            // (5, 3) are allowed.
            indexes[0] = new IndexDefinition("hpcnotifxkeyword1", new ColumnDefinition[] { cols[0], cols[2] }, DbSpace.Data);
            indexes[0].IsUnique = true;
            return new TableDefinition("hpcnotifxkeyword", cols, indexes, DbSpace.Data, typeof(hpcnotifxkeyword), "dranerel");
        }
    }
}
