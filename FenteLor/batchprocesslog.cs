/*
 * Maps batchprocesslog, a log row holding a batch number, a user number and a status, all stored
 * as plain integers. The static definition built by initTableDef backs GetTableDefinition and the
 * Columns fields, InitializeColumns binds each private field to its column, and every setter goes
 * through setFieldIfDifferent. No column definition sets IsPrimary or MaxNumKey, so SetMaxnumKey
 * does nothing and all three values come from the caller.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Records that a user worked a batch in a given batch status (the index process logs one row
    /// per batch, user and status).
    /// </summary>
    [Serializable]
    public sealed class batchprocesslog : DataObject
    {
        private long _batchnum;
        private long _usernum;
        private long _status;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
            => _tableDef;

        public long batchnum
        {
            get => _batchnum;
            set => setFieldIfDifferent(ref _batchnum, value, "batchnum");
        }

        public long usernum
        {
            get => _usernum;
            set => setFieldIfDifferent(ref _usernum, value, "usernum");
        }

        /// <summary>
        /// Stored as a bare integer; this class gives no meaning to particular status values.
        /// </summary>
        public long status
        {
            get => _status;
            set => setFieldIfDifferent(ref _status, value, "status");
        }

        public static class Columns
        {
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);

            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {BATCHNUM, USERNUM, STATUS});
        }

        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";

            public const string USERNUM = "usernum";

            public const string STATUS = "status";
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(batchprocesslog).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
            });
        }

        /// <summary>
        /// No-op because no column has a MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
            => false;

        /// <summary>
        /// Unlike the other definitions, only Property is set on each column, leaving IsPrimary,
        /// IsIdentity and MaxNumKey at whatever ColumnDefinition gives by default.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("batchnum", DataType.Int) { Property = "_batchnum" },
                new ColumnDefinition("usernum", DataType.Int) { Property = "_usernum" },
                new ColumnDefinition("status", DataType.Int) { Property = "_status" }
            };
            // The single index covers all three columns with batchnum first, so lookups by
            // batchnum alone, or by batchnum and usernum, can use it; IsUnique is not set here,
            // unlike the autoredactdict1 index.
            IndexDefinition[] indexes = {
                new IndexDefinition("batchprocesslog1", new[] {columns[0], columns[1], columns[2]}, DbSpace.ApplicationData)
            };
            // Stored in DbSpace.ApplicationData, the same space as its index.
            return new TableDefinition("batchprocesslog", columns, indexes, DbSpace.ApplicationData, typeof(batchprocesslog), "dranerel");
        }
    }
}
