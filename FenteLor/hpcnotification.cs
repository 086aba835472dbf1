using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Class to represent data from the OnBase hpcnotification ADCU table.
    /// </summary>
    [Serializable]
    public sealed class hpcnotification : DataObject
    {
        /// <summary>
        /// Table definition for the hpcnotification table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// private member variable for hpcntfcnum
        /// </summary>
        private Int64 _hpcntfcnum;

        /// <summary>
        /// private member variable for hpcnotificationname
        /// </summary>
        private String _hpcnotificationname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// private member variable for hpclocationprn
        /// </summary>
        private String _hpclocationprn = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// private member variable for hpcxmldestination
        /// </summary>
        private String _hpcxmldestination = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// private member variable for hpclocationprn2
        /// </summary>
        private String _hpclocationprn2 = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// private member variable for hpcxmldestination2
        /// </summary>
        private String _hpcxmldestination2 = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets the table definition for this data object.
        /// </summary>
        /// <returns>The table definition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The definition is static and shared by all rows, so altering it affects every
            // instance.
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
                setFieldIfDifferent<Int64>(ref _hpcntfcnum, value, "hpcntfcnum");
            }
        }

        /// <summary>
        /// Value holder for a String database type.
        /// </summary>
        public String hpcnotificationname
        {
            get
            {
                return _hpcnotificationname;
            }
            set
            {
                // String fields start at the shared default string rather than null, so a new row
                // writes that default unless a value is set.
                setFieldIfDifferent<String>(ref _hpcnotificationname, value, "hpcnotificationname");
            }
        }

        /// <summary>
        /// Value holder for a String database type.
        /// </summary>
        public String hpclocationprn
        {
            get
            {
                return _hpclocationprn;
            }
            set
            {
                setFieldIfDifferent<String>(ref _hpclocationprn, value, "hpclocationprn");
            }
        }

        /// <summary>
        /// Value holder for a String database type.
        /// </summary>
        public String hpcxmldestination
        {
            get
            {
                return _hpcxmldestination;
            }
            set
            {
                setFieldIfDifferent<String>(ref _hpcxmldestination, value, "hpcxmldestination");
            }
        }

        /// <summary>
        /// Value holder for a String database type.
        /// </summary>
        public String hpclocationprn2
        {
            get
            {
                return _hpclocationprn2;
            }
            set
            {
                setFieldIfDifferent<String>(ref _hpclocationprn2, value, "hpclocationprn2");
            }
        }

        /// <summary>
        /// Value holder for a String database type.
        /// </summary>
        public String hpcxmldestination2
        {
            get
            {
                return _hpcxmldestination2;
            }
            set
            {
                setFieldIfDifferent<String>(ref _hpcxmldestination2, value, "hpcxmldestination2");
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
                // Two threads may both fill the cache, but each stores the same type name, so no
                // lock is needed.
                if (_tableName == null) //we don't need locking here really, just
                {                       //want to get the reflection result once
                    _tableName = typeof(hpcnotification).Name;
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
            // Each field is bound by reference to its column, so the field and column lists must
            // stay in step with the definitions below.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hpcntfcnum, Columns.HPCNTFCNUM);
                objectMapper.MapColumn(ref _hpcnotificationname, Columns.HPCNOTIFICATIONNAME);
                objectMapper.MapColumn(ref _hpclocationprn, Columns.HPCLOCATIONPRN);
                objectMapper.MapColumn(ref _hpcxmldestination, Columns.HPCXMLDESTINATION);
                objectMapper.MapColumn(ref _hpclocationprn2, Columns.HPCLOCATIONPRN2);
                objectMapper.MapColumn(ref _hpcxmldestination2, Columns.HPCXMLDESTINATION2);
            });
        }

        /// <summary>
        /// Typesafe names for all hpcnotification table DatabaseColumns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HPCNTFCNUM = DatabaseColumn.Create<IntegerColumn>("hpcntfcnum", _tableDef);
            public static readonly CharColumn HPCNOTIFICATIONNAME = DatabaseColumn.Create<CharColumn>("hpcnotificationname", _tableDef);
            public static readonly CharColumn HPCLOCATIONPRN = DatabaseColumn.Create<CharColumn>("hpclocationprn", _tableDef);
            public static readonly CharColumn HPCXMLDESTINATION = DatabaseColumn.Create<CharColumn>("hpcxmldestination", _tableDef);
            public static readonly CharColumn HPCLOCATIONPRN2 = DatabaseColumn.Create<CharColumn>("hpclocationprn2", _tableDef);
            public static readonly CharColumn HPCXMLDESTINATION2 = DatabaseColumn.Create<CharColumn>("hpcxmldestination2", _tableDef);
            /// <summary>
            /// All must hold every column in definition order, or whole-row reads and writes will
            /// skip the missing one.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HPCNTFCNUM, HPCNOTIFICATIONNAME, HPCLOCATIONPRN, HPCXMLDESTINATION, HPCLOCATIONPRN2, HPCXMLDESTINATION2 });
        }

        public static class ColumnNames
        {
            public const string HPCNTFCNUM = "hpcntfcnum";
            public const string HPCNOTIFICATIONNAME = "hpcnotificationname";
            public const string HPCLOCATIONPRN = "hpclocationprn";
            public const string HPCXMLDESTINATION = "hpcxmldestination";
            public const string HPCLOCATIONPRN2 = "hpclocationprn2";
            public const string HPCXMLDESTINATION2 = "hpcxmldestination2";
        }

        /// <summary>
        /// Sets the MaxNum value
        /// </summary>
        /// <param name="dataSourceName">the database to execute the query on, or null for openonbase db</param>
        public override void SetMaxnumKey(string dataSourceName) 
        {
            // A key is drawn only while the number is still 0, so a row that already has a number
            // keeps it and calling this twice uses one key.
            if (hpcntfcnum == 0)
                hpcntfcnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HPCNtfcNum);
        }

        /// <summary>
        /// False keeps the standard path, in which SetMaxnumKey fills the primary key from the
        /// legacy counter.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[6];
            cols[0] = new ColumnDefinition("hpcntfcnum", DataType.LongType);
            cols[0].Property = "_hpcntfcnum";
            // hpcntfcnum is the primary key, taken from counter 848 instead of a database
            // identity, which is why IsIdentity is false.
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 848;
            // The length 61 caps the stored name; longer values may be cut off or rejected by the
            // database.
            cols[1] = new ColumnDefinition("hpcnotificationname", DataType.CharType, 61);
            cols[1].Property = "_hpcnotificationname";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            // Both printer columns are only 10 characters long, far shorter than the 255 allowed
            // for the XML destinations.
            cols[2] = new ColumnDefinition("hpclocationprn", DataType.CharType, 10);
            cols[2].Property = "_hpclocationprn";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("hpcxmldestination", DataType.CharType, 255);
            cols[3].Property = "_hpcxmldestination";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition("hpclocationprn2", DataType.CharType, 10);
            cols[4].Property = "_hpclocationprn2";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5] = new ColumnDefinition("hpcxmldestination2", DataType.CharType, 255);
            cols[5].Property = "_hpcxmldestination2";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("hpcnotification1", new ColumnDefinition[] { cols[0] }, DbSpace.Data);
            // The unique index on the key backs the primary key, so a number reused from the
            // counter would fail on insert.
            indexes[0].IsUnique = true;
            return new TableDefinition("hpcnotification", cols, indexes, DbSpace.Data, typeof(hpcnotification), "dranerel");
        }
    }
}
