/*
 * Maps one row of a table that pairs an item number with a user number, a process date and a log
 * number. initTableDef builds a static definition shared by all instances and by the nested
 * Columns class. InitializeColumns binds the four backing fields to their columns by reference,
 * and setters route changes through setFieldIfDifferent. No column is primary and no key is
 * generated; two indexes cover itemnum and c21lognum.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    //*********************************************
    //Class: check21indforward
    //Description: Stores records of item/user combinations used to indicate that an item is forwarded to a specific user.
    //*********************************************
    [Serializable]
    public sealed class check21indforward : DataObject
    {
        /// <summary>
        /// Shared by every instance; Columns reads it during its own initialization, so
        /// initTableDef must not refer to Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly DateTimeColumn PROCESSDATE = DatabaseColumn.Create<DateTimeColumn>("processdate", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn C21LOGNUM = DatabaseColumn.Create<IntegerColumn>("c21lognum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                              ITEMNUM,
              PROCESSDATE,
              USERNUM,
              C21LOGNUM
            );
        }

        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string PROCESSDATE = "processdate";
            public const string USERNUM = "usernum";
            public const string C21LOGNUM = "c21lognum";
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        private long _itemnum;
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }
        /// <summary>
        /// Starts from the shared default date rather than DateTime.MinValue.
        /// </summary>
        private DateTime _processdate = Default.ONBASE_DEFAULT_DATETIME;
        public DateTime processdate
        {
            get
            {
                return _processdate;
            }
            set
            {
                setFieldIfDifferent(ref _processdate, value, "processdate");
            }
        }
        private long _usernum;
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }
        private long _c21lognum;
        /// <summary>
        /// Corresponds to the lognum in the dranerel.check21log table or in the vds data store log table in 11.2+
        /// </summary>
        public long c21lognum
        {
            get
            {
                return _c21lognum;
            }
            set
            {
                setFieldIfDifferent(ref _c21lognum, value, "c21lognum");
            }
        }
        private static string _tableName;

        /// <summary>
        /// The table name
        /// </summary>
        public static string TableName
        {
            // Computed from the class name once and then reused; it matches the literal table name
            // in initTableDef only while the two names agree.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(check21indforward).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Fields are passed by reference, so mapped values bypass the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _processdate, Columns.PROCESSDATE);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _c21lognum, Columns.C21LOGNUM);
            });
        }

        /// <summary>
        /// Left empty: no column is primary and all MaxNumKey values are 0, so itemnum, usernum and
        /// c21lognum must be set by the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }
        public override bool UseNonStandardKeyGeneration => false;



        /// <summary>
        /// Indexes below pick columns by position, 0 for itemnum and 3 for c21lognum, so the array
        /// order must not change without updating them.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new[] {
            new ColumnDefinition("itemnum", DataType.INTEGER) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("processdate", DataType.DATETIME) { Property = "_processdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("usernum", DataType.INTEGER) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("c21lognum", DataType.INTEGER) { Property = "_c21lognum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // Two single-column indexes: check21indforward1 on itemnum and check21indforward2 on
            // c21lognum, both in the TABLE space.
            var indexes = new[] {
            new IndexDefinition("check21indforward1", new[] { columns[0] }, DbSpace.TABLE),
            new IndexDefinition("check21indforward2", new[] { columns[3] }, DbSpace.TABLE),
            };
            return new TableDefinition("check21indforward", columns, indexes, DbSpace.TABLE, typeof(check21indforward), "dranerel");
        }
    }
}
