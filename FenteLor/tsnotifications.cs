/*
 * Maps rows of the tsnotifications table onto a serializable DataObject of three integer columns.
 * initTableDef builds the definition once during type initialization, GetTableDefinition and
 * Columns read it, and InitializeColumns binds the three long fields by reference to those columns
 * for the mapper.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class tsnotifications :
        DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, not a per-instance copy.
            return _tableDef;
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region public properties

        public long tstestnum
        {
            get { return _tstestnum; }
            // Setter writes go through setFieldIfDifferent with the column name; the mapper writes
            // the field directly and skips this path.
            set { setFieldIfDifferent(ref _tstestnum, value, "tstestnum"); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public long notifytype
        {
            get { return _notifytype; }
            set { setFieldIfDifferent(ref _notifytype, value, "notifytype"); }
        }
        #endregion

        #region public static properties

        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // Computed on first read without locking; concurrent callers all get the same
                    // type name.
                    _tableName = typeof(tsnotifications).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region public static class Columns
        public static class Columns
        {
            /// <summary>
            /// Reads the outer _tableDef, already built because initTableDef does not touch
            /// Columns.
            /// </summary>
            public static readonly IntegerColumn TSTESTNUM = DatabaseColumn.Create<IntegerColumn>("tstestnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn NOTIFYTYPE = DatabaseColumn.Create<IntegerColumn>("notifytype", _tableDef);
            /// <summary>
            /// All lists the three columns in columns-array order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(TSTESTNUM, USERNUM, NOTIFYTYPE);
        }
        #endregion

        #region public static class ColumnNames
        public static class ColumnNames
        {
            /// <summary>
            /// Constants usable as switch labels or attribute arguments, which the readonly Columns
            /// fields cannot be.
            /// </summary>
            public const String TSTESTNUM = "tstestnum";
            public const String USERNUM = "usernum";
            public const String NOTIFYTYPE = "notifytype";
        }
        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _tstestnum, Columns.TSTESTNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _notifytype, Columns.NOTIFYTYPE);
            });
        }

        /// <summary>
        /// Empty: each column has MaxNumKey 0 and IsIdentity false.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("tstestnum", DataType.Integer) { Property = "_tstestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("notifytype", DataType.Integer) { Property = "_notifytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };
            
            // Picks tstestnum by position as columns[0], so moving columns in the array would
            // change the indexed column; IsUnique is not set here.
            var indexes = new[]
            {
                new IndexDefinition("tsnotifications1", new[] { columns[0] }, DbSpace.Index),
            };

            // Passes DbSpace.Index for the table, the same space as its index.
            return new TableDefinition("tsnotifications", columns, indexes, DbSpace.Index, typeof (tsnotifications), "dranerel");
        }
        #region private members - for property values
        private long _tstestnum;
        private long _usernum;
        /// <summary>
        /// Plain long fields start at 0 until set or mapped.
        /// </summary>
        private long _notifytype;

        private static string _tableName;
        #endregion
    }
}
