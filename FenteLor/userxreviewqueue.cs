/*
 * Describes the userxreviewqueue table to the Meldanix.Data layer and carries one of its rows as
 * an object. initTableDef builds the column and index definitions once, into a static field shared
 * by all instances. The Columns objects look those definitions up by name. InitializeColumns ties
 * each backing field to its column, and the property setters report each change by column name. No
 * column is marked primary, so the definition itself allows duplicate user and queue pairs.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor {
    /// <summary>
    /// Maps one row of the userxreviewqueue table, which assigns a user to a review queue with a
    /// flags value.
    /// </summary>
    [Serializable()]
    public sealed class userxreviewqueue : DataObject {
        /// <summary>
        /// Backing fields stay 0 until a setter runs or the mapper loads a row.
        /// </summary>
        private long _mrreviewqueuenum;
        private long _usernum;
        private long _flags;

        public static class Columns {
            /// <summary>
            /// Each column object finds its definition in _tableDef by name, so these strings must
            /// match the names given in initTableDef.
            /// </summary>
            public static readonly IntegerColumn MRREVIEWQUEUENUM = DatabaseColumn.Create<IntegerColumn>("mrreviewqueuenum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    
            /// <summary>
            /// The cast makes the call take the array as one sequence. The order matches the column
            /// order in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {MRREVIEWQUEUENUM, USERNUM, FLAGS});
        }

        /// <summary>
        /// These are constant copies of the column names and must stay equal to the strings used in
        /// Columns and initTableDef.
        /// </summary>
        public static class ColumnNames {
            public const string MRREVIEWQUEUENUM = "mrreviewqueuenum";

            public const string USERNUM = "usernum";

            public const string FLAGS = "flags";
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long mrreviewqueuenum
        {
            get
            {
                return this._mrreviewqueuenum;
            }
            set
            {
                // The third argument names the changed column and must match the column name
                // exactly.
                this.setFieldIfDifferent(ref this._mrreviewqueuenum, value, "mrreviewqueuenum");
            }
        }

        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // The name is computed from the type name on first read and then cached. It equals
                // the table name passed in initTableDef only while the class keeps its name.
                if ((_tableName == null))
                {
                    _tableName = typeof(userxreviewqueue).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Fields are passed by ref, so the mapper reads and writes the backing fields
                // directly rather than going through the setters. A column added to initTableDef
                // also needs a line here.
                objectMapper.MapColumn(ref this._mrreviewqueuenum, Columns.MRREVIEWQUEUENUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            }
            );

        }

        /// <summary>
        /// Left empty; neither id is generated, so both are set by the caller before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Each step copies the earlier definitions into a longer array. cols3 ends up holding
            // the same three objects in the order mrreviewqueuenum, usernum, flags, and the
            // indexes below reuse those objects through cols2.
            var objTable_7 = new ColumnDefinition("mrreviewqueuenum", DataType.Int);
            ColumnDefinition[] cols1 = new [] {objTable_7};
            cols1[0].Property = "_mrreviewqueuenum";
            cols1[0].IsPrimary = false;
            cols1[0].IsIdentity = false;
            cols1[0].MaxNumKey = 0;
            var objTable_8 = new ColumnDefinition("usernum", DataType.Int);
            ColumnDefinition[] cols2 = new [] {cols1[0], objTable_8};
            cols2[1].Property = "_usernum";
            cols2[1].IsPrimary = false;
            cols2[1].IsIdentity = false;
            cols2[1].MaxNumKey = 0;
            var objTable_9 = new ColumnDefinition("flags", DataType.Int);
            ColumnDefinition[] cols3 = new [] {cols2[0], cols2[1], objTable_9};
            cols3[2].Property = "_flags";
            cols3[2].IsPrimary = false;
            cols3[2].IsIdentity = false;
            cols3[2].MaxNumKey = 0;
            // Index 1 leads with usernum and then mrreviewqueuenum for per-user lookups. Index 2
            // covers mrreviewqueuenum alone so queue-side lookups are indexed too. Neither index
            // is unique.
            IndexDefinition[] indexes = new [] {new IndexDefinition("userxreviewqueue1", new [] {cols2[1], cols2[0]}, DbSpace.DRANEREL), new IndexDefinition("userxreviewqueue2", new [] {cols2[0]}, DbSpace.DRANEREL)};
            // The table and both indexes are placed in DbSpace.DRANEREL.
            return new TableDefinition("userxreviewqueue", cols3, indexes, DbSpace.DRANEREL, typeof(userxreviewqueue), "dranerel");
        }

        public userxreviewqueue() : 
                base()
        {
        }
    }
}
