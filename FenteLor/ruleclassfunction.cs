/*
 * Maps a ruleclassfunction row, a pair of integers pairing a rule class number with a function
 * number, onto a serializable DataObject. Both columns together form the primary key and a unique
 * index. SetMaxnumKey generates nothing, so both numbers keep whatever the caller assigns, which
 * is 0 by default.
 */
using System;
using System.IO;

using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable()]
    public sealed class ruleclassfunction : DataObject {

        /// <summary>
        /// Each handle is created from _tableDef, so its first use triggers the outer static
        /// initializer and initTableDef before the handle exists.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn RULECLASSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RULECLASSNUM, _tableDef);
            public static readonly IntegerColumn FUNCTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FUNCTIONNUM, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(RULECLASSNUM, FUNCTIONNUM);
        }

        public static class ColumnNames {
            public const string RULECLASSNUM = "ruleclassnum";
            public const string FUNCTIONNUM = "functionnum";
        }

        #region Fields
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// ruleclassnum is stored under the same column name that the ruleclass key uses.
        /// </summary>
        private long _ruleclassnum = 0;
        private long _functionnum = 0;
        private static string _tableName;
        #endregion

        #region Accessors
        /// <summary>
        /// Returns the schema shared by all instances, built once by initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long ruleclassnum {
            get { return _ruleclassnum; }
            set { setFieldIfDifferent(ref _ruleclassnum, value,"ruleclassnum"); }
        }

        public long functionnum {
            get { return _functionnum; }
            set { setFieldIfDifferent(ref _functionnum, value,"functionnum"); }
        }
        #endregion

        public static String TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(ruleclassfunction).Name;
                }
                return _tableName;
            }
        }

        #region Initializer methods

        /// <summary>
        /// Each field goes to the mapper by reference, so loads and saves touch the private fields
        /// rather than the properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _ruleclassnum, Columns.RULECLASSNUM);
                objectMapper.MapColumn(ref _functionnum, Columns.FUNCTIONNUM);
            });
        }

        /// <summary>
        /// Left empty: this table has no generated key, so a pair such as (12, 3) is stored exactly
        /// as set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        /// <summary>
        /// Both columns are primary with MaxNumKey 0. The unique index ruleclassfunction1 spans
        /// both in this order, so a given pair can appear only once, while one rule class number
        /// can still appear with many function numbers.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] col = new ColumnDefinition[2];
            IndexDefinition[] index = new IndexDefinition[1];

            col[0] = new ColumnDefinition("ruleclassnum", DataType.Int);
            col[0].Property = "_ruleclassnum";
            col[0].IsPrimary = true;
            col[0].IsIdentity = false;
            col[0].MaxNumKey = 0;
            col[1] = new ColumnDefinition("functionnum", DataType.Int);
            col[1].Property = "_functionnum";
            col[1].IsPrimary = true;
            col[1].IsIdentity = false;
            col[1].MaxNumKey = 0;

            index[0] = new IndexDefinition("ruleclassfunction1", new ColumnDefinition[] { col[0], col[1] }, DbSpace.Data);
            index[0].IsUnique = true;

            return new TableDefinition("ruleclassfunction", col, index, DbSpace.Data, typeof(ruleclassfunction), "dranerel");
        }
        #endregion
    }
}
