using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// The cache class provides a .NET representation of a cache datatable; containing columns, indexes
    /// and foreign keys, etc.
    /// </summary>
    [global::System.Serializable]
    public sealed class cache : DataObject
    {
        /// <summary>
        /// cachename and cachedirpath start at the default string, not null.
        /// </summary>
        private string _cachename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// 0 here means no key has been assigned yet. SetMaxnumKey relies on that.
        /// </summary>
        private long _cachenum;

        private string _cachedirpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private long _cachethreshold;

        private long _cachedkbytes;

        private long _cachehiwater;

        private long _cachelowater;

        private global::System.DateTime _cachepurgedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Shared by all cache instances and read by Columns when that class first loads.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled lazily by TableName.
        /// </summary>
        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the cachenum column
        /// </summary>
        public long cachenum
        {
            get
            {
                return _cachenum;
            }
            set
            {
                // Writing a nonzero value before SetMaxnumKey runs keeps that value as the key.
                setFieldIfDifferent<long>(ref _cachenum, value, "cachenum");
            }
        }

        /// <summary>
        /// Gets or sets the cachename column
        /// </summary>
        public string cachename
        {
            get
            {
                return _cachename;
            }
            set
            {
                setFieldIfDifferent<string>(ref _cachename, value, "cachename");
            }
        }

        /// <summary>
        /// Gets or sets the cachedirpath column
        /// </summary>
        public string cachedirpath
        {
            get
            {
                return _cachedirpath;
            }
            set
            {
                setFieldIfDifferent<string>(ref _cachedirpath, value, "cachedirpath");
            }
        }

        /// <summary>
        /// Gets or sets the cachethreshold column
        /// </summary>
        public long cachethreshold
        {
            get
            {
                return _cachethreshold;
            }
            set
            {
                setFieldIfDifferent<long>(ref _cachethreshold, value, "cachethreshold");
            }
        }

        /// <summary>
        /// Gets or sets the cachedkbytes column
        /// </summary>
        public long cachedkbytes
        {
            get
            {
                return _cachedkbytes;
            }
            set
            {
                setFieldIfDifferent<long>(ref _cachedkbytes, value, "cachedkbytes");
            }
        }

        /// <summary>
        /// Gets or sets the cachehiwater column
        /// </summary>
        public long cachehiwater
        {
            get
            {
                return _cachehiwater;
            }
            set
            {
                setFieldIfDifferent<long>(ref _cachehiwater, value, "cachehiwater");
            }
        }

        /// <summary>
        /// Gets or sets the cachelowater column
        /// </summary>
        public long cachelowater
        {
            get
            {
                return _cachelowater;
            }
            set
            {
                setFieldIfDifferent<long>(ref _cachelowater, value, "cachelowater");
            }
        }

        /// <summary>
        /// Gets or sets the cachepurgedate column
        /// </summary>
        public global::System.DateTime cachepurgedate
        {
            get
            {
                return _cachepurgedate;
            }
            set
            {
                setFieldIfDifferent<global::System.DateTime>(ref _cachepurgedate, value, "cachepurgedate");
            }
        }

        /// <summary>
        /// The name of the table associated with this class.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Returns "cache", which matches the name passed to TableDefinition in
                    // initTableDef.
                    _tableName = typeof(cache).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Associates instance variables to Data Columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds all eight fields. A new column needs a field, a Columns entry, a mapping here
            // and an initTableDef entry together.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _cachenum, Columns.CACHENUM);
                objectMapper.MapColumn(ref _cachename, Columns.CACHENAME);
                objectMapper.MapColumn(ref _cachedirpath, Columns.CACHEDIRPATH);
                objectMapper.MapColumn(ref _cachethreshold, Columns.CACHETHRESHOLD);
                objectMapper.MapColumn(ref _cachedkbytes, Columns.CACHEDKBYTES);
                objectMapper.MapColumn(ref _cachehiwater, Columns.CACHEHIWATER);
                objectMapper.MapColumn(ref _cachelowater, Columns.CACHELOWATER);
                objectMapper.MapColumn(ref _cachepurgedate, Columns.CACHEPURGEDATE);
            });
        }

        /// <summary>
        /// Fills cachenum from the legacy key generator only while it is still 0. A key already set
        /// by the caller or loaded from a row is left alone, so calling this twice never assigns a
        /// second key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (cachenum == 0)
            {
                // Draws the next value from the CacheNum sequence of the named data source.
                cachenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CacheNum);
            }
        }

        /// <summary>
        /// false, so keys come from SetMaxnumKey rather than another scheme.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// cachenum is the only primary column in these tables and the only one with a nonzero
        /// MaxNumKey. It is the column SetMaxnumKey fills.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[8];
            columns[0] = new ColumnDefinition("cachenum", DataType.Integer);
            columns[0].Property = "_cachenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 71;
            // Char columns take a size: 100 for the name, 255 for the directory path. Longer
            // strings do not fit the declared width.
            columns[1] = new ColumnDefinition("cachename", DataType.Char, 100L);
            columns[1].Property = "_cachename";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("cachedirpath", DataType.Char, 255L);
            columns[2].Property = "_cachedirpath";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("cachethreshold", DataType.Integer);
            columns[3].Property = "_cachethreshold";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("cachedkbytes", DataType.Integer);
            columns[4].Property = "_cachedkbytes";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("cachehiwater", DataType.Integer);
            columns[5].Property = "_cachehiwater";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("cachelowater", DataType.Integer);
            columns[6].Property = "_cachelowater";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("cachepurgedate", DataType.DateTime);
            columns[7].Property = "_cachepurgedate";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            // The single index on cachenum is unique. Two rows with the same key are rejected,
            // which is why the key must come from the generator or be chosen carefully.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("cache1", new ColumnDefinition[]
            {
                columns[0]
            }, DbSpace.DISKMGMT);
            indexes[0].IsUnique = true;
            // Placed in the DISKMGMT space, not ONBASE like the other tables here.
            return new TableDefinition("cache", columns, indexes, DbSpace.DISKMGMT, typeof(cache), "dranerel");
        }

        public cache()
        {
        }

        /// <summary>
        /// Class represents all the columns on the cache table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// <para>Gets an IntegerColumn representing the cachenum column.</para>
            /// </summary>
            public static readonly IntegerColumn CACHENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CACHENUM, _tableDef);
            /// <summary>
            /// <para>Gets an CharColumn representing the cachename column.</para>
            /// </summary>
            public static readonly CharColumn CACHENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.CACHENAME, _tableDef);
            /// <summary>
            /// <para>Gets an CharColumn representing the cachedirpath column.</para>
            /// </summary>
            public static readonly CharColumn CACHEDIRPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.CACHEDIRPATH, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the cachethreshold column.</para>
            /// </summary>
            public static readonly IntegerColumn CACHETHRESHOLD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CACHETHRESHOLD, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the cachedkbytes column.</para>
            /// </summary>
            public static readonly IntegerColumn CACHEDKBYTES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CACHEDKBYTES, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the cachehiwater column.</para>
            /// </summary>
            public static readonly IntegerColumn CACHEHIWATER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CACHEHIWATER, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the cachelowater column.</para>
            /// </summary>
            public static readonly IntegerColumn CACHELOWATER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CACHELOWATER, _tableDef);
            /// <summary>
            /// <para>Gets an DateTimeColumn representing the cachepurgedate column.</para>
            /// </summary>
            public static readonly DateTimeColumn CACHEPURGEDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CACHEPURGEDATE, _tableDef);
            /// <summary>
            /// <para>Gets an AllColumns representing all the columns on the cache table.</para>
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(CACHENUM, CACHENAME, CACHEDIRPATH, CACHETHRESHOLD, CACHEDKBYTES, CACHEHIWATER, CACHELOWATER, CACHEPURGEDATE);
        }

        /// <summary>
        /// Class represents all the column names on the cache table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// <para>The name of the cachenum column.</para>
            /// </summary>
            public const string CACHENUM = "cachenum";
            /// <summary>
            /// <para>The name of the cachename column.</para>
            /// </summary>
            public const string CACHENAME = "cachename";
            /// <summary>
            /// <para>The name of the cachedirpath column.</para>
            /// </summary>
            public const string CACHEDIRPATH = "cachedirpath";
            /// <summary>
            /// <para>The name of the cachethreshold column.</para>
            /// </summary>
            public const string CACHETHRESHOLD = "cachethreshold";
            /// <summary>
            /// <para>The name of the cachedkbytes column.</para>
            /// </summary>
            public const string CACHEDKBYTES = "cachedkbytes";
            /// <summary>
            /// <para>The name of the cachehiwater column.</para>
            /// </summary>
            public const string CACHEHIWATER = "cachehiwater";
            /// <summary>
            /// <para>The name of the cachelowater column.</para>
            /// </summary>
            public const string CACHELOWATER = "cachelowater";
            /// <summary>
            /// <para>The name of the cachepurgedate column.</para>
            /// </summary>
            public const string CACHEPURGEDATE = "cachepurgedate";
        }
    }
}
