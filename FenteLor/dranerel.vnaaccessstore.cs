/*
 * Maps a table of per-request counters to a serializable DataObject: item, success, warning and
 * failure counts plus a kilobyte total, all keyed by vnaaccessnum. The layout matches the
 * commit-counter table. A static TableDefinition comes from initTableDef, the nested Columns
 * handles bind to it by name, and InitializeColumns hands the private fields to the mapper by ref.
 * There is no primary key and no key generation, so vnaaccessnum holds only what the caller sets.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// The vnaaccessstore table contains information about vna store data request
    /// </summary>
    [Serializable]
    public sealed class vnaaccessstore : DataObject
    {
        #region Properties

        private long _vnaaccessnum; // vnaaccessnum
        public long vnaaccessnum
        {
            get { return _vnaaccessnum; }
            // The setter hands the field and its column name to setFieldIfDifferent. The literal
            // must stay equal to the matching ColumnNames constant.
            set { setFieldIfDifferent(ref _vnaaccessnum, value, "vnaaccessnum"); }
        }

        private long _vnaaccessnumitems; // vnaaccessnumitems
        public long vnaaccessnumitems
        {
            get { return _vnaaccessnumitems; }
            set { setFieldIfDifferent(ref _vnaaccessnumitems, value, "vnaaccessnumitems"); }
        }

        private long _vnaaccessnumsuccess; // vnaaccessnumsuccess
        public long vnaaccessnumsuccess
        {
            get { return _vnaaccessnumsuccess; }
            set { setFieldIfDifferent(ref _vnaaccessnumsuccess, value, "vnaaccessnumsuccess"); }
        }

        private long _vnaaccessnumwarnings; // vnaaccessnumwarnings
        public long vnaaccessnumwarnings
        {
            get { return _vnaaccessnumwarnings; }
            set { setFieldIfDifferent(ref _vnaaccessnumwarnings, value, "vnaaccessnumwarnings"); }
        }

        private long _vnaaccessnumfailures; // vnaaccessnumfailures
        public long vnaaccessnumfailures
        {
            get { return _vnaaccessnumfailures; }
            set { setFieldIfDifferent(ref _vnaaccessnumfailures, value, "vnaaccessnumfailures"); }
        }

        private long _vnaaccessnumkbytes; // vnaaccessnumkbytes
        public long vnaaccessnumkbytes
        {
            get { return _vnaaccessnumkbytes; }
            // Stored as a plain long with no unit conversion in this class; the kbytes reading
            // comes only from the column name.
            set { setFieldIfDifferent(ref _vnaaccessnumkbytes, value, "vnaaccessnumkbytes"); }
        }
        #endregion Properties

        private static string _tableName;
        /// <summary>
        /// Lazily caches nameof(vnaaccessstore), the same string passed as the table name in
        /// initTableDef.
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = nameof(vnaaccessstore));

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Column Names

        public static class Columns
        {
            /// <summary>
            /// Handles are resolved against _tableDef by column name, so each string here must
            /// match one built in initTableDef.
            /// </summary>
            public static readonly IntegerColumn VNAACCESSNUM = DatabaseColumn.Create<IntegerColumn>("vnaaccessnum", _tableDef);

            public static readonly IntegerColumn VNAACCESSNUMITEMS = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumitems", _tableDef);

            public static readonly IntegerColumn VNAACCESSNUMSUCCESS = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumsuccess", _tableDef);

            public static readonly IntegerColumn VNAACCESSNUMWARNINGS = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumwarnings", _tableDef);

            public static readonly IntegerColumn VNAACCESSNUMFAILURES = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumfailures", _tableDef);

            public static readonly IntegerColumn VNAACCESSNUMKBYTES = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumkbytes", _tableDef);

            /// <summary>
            /// Collects the six handles in column-array order for callers that need every column at
            /// once.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VNAACCESSNUM, VNAACCESSNUMITEMS, VNAACCESSNUMSUCCESS, VNAACCESSNUMWARNINGS, VNAACCESSNUMFAILURES, VNAACCESSNUMKBYTES });
        }

        public static class ColumnNames
        {
            public const string VNAACCESSNUM = "vnaaccessnum";
            public const string VNAACCESSNUMITEMS = "vnaaccessnumitems";
            public const string VNAACCESSNUMSUCCESS = "vnaaccessnumsuccess";
            public const string VNAACCESSNUMWARNINGS = "vnaaccessnumwarnings";
            public const string VNAACCESSNUMFAILURES = "vnaaccessnumfailures";
            public const string VNAACCESSNUMKBYTES = "vnaaccessnumkbytes";
        }

        #endregion Column Names

        #region Column Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref, so the mapper fills the fields directly and bypasses
            // the change-tracking setters. Field and handle must stay paired one to one.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _vnaaccessnum, Columns.VNAACCESSNUM);
                objectMapper.MapColumn(ref _vnaaccessnumitems, Columns.VNAACCESSNUMITEMS);
                objectMapper.MapColumn(ref _vnaaccessnumsuccess, Columns.VNAACCESSNUMSUCCESS);
                objectMapper.MapColumn(ref _vnaaccessnumwarnings, Columns.VNAACCESSNUMWARNINGS);
                objectMapper.MapColumn(ref _vnaaccessnumfailures, Columns.VNAACCESSNUMFAILURES);
                objectMapper.MapColumn(ref _vnaaccessnumkbytes, Columns.VNAACCESSNUMKBYTES);
            });
        }

        /// <summary>
        /// Empty: this table generates no key, so a new row keeps vnaaccessnum at 0 unless the
        /// caller assigns it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {            
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion Column Mapping

        internal static TableDefinition initTableDef()
        {
            // Sized for exactly six definitions; adding a column requires resizing this array and
            // filling the new slot.
            ColumnDefinition[] columns = new ColumnDefinition[6];
            // Property names the backing field as a string. All six columns are INTEGER and
            // non-primary, with MaxNumKey 0.
            columns[0] = new ColumnDefinition(ColumnNames.VNAACCESSNUM, DataType.INTEGER) { Property = "_vnaaccessnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[1] = new ColumnDefinition(ColumnNames.VNAACCESSNUMITEMS, DataType.INTEGER) { Property = "_vnaaccessnumitems", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[2] = new ColumnDefinition(ColumnNames.VNAACCESSNUMSUCCESS, DataType.INTEGER) { Property = "_vnaaccessnumsuccess", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition(ColumnNames.VNAACCESSNUMWARNINGS, DataType.INTEGER) { Property = "_vnaaccessnumwarnings", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[4] = new ColumnDefinition(ColumnNames.VNAACCESSNUMFAILURES, DataType.INTEGER) { Property = "_vnaaccessnumfailures", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[5] = new ColumnDefinition(ColumnNames.VNAACCESSNUMKBYTES, DataType.INTEGER) { Property = "_vnaaccessnumkbytes", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            IndexDefinition[] indexes = new IndexDefinition[1];
            // The single index, vnaaccessstore1, covers vnaaccessnum only, sits in DbSpace.PRIMARY
            // and is not flagged IsUnique.
            indexes[0] = new IndexDefinition("vnaaccessstore1", new ColumnDefinition[] { columns[0] }, DbSpace.PRIMARY);

            return new TableDefinition("vnaaccessstore", columns, indexes, DbSpace.PRIMARY, typeof(vnaaccessstore), "dranerel");
        }
    }
}
