/*
 * Describes the usersigtable table to the Meldanix data layer and carries one row of it as three
 * long fields. initTableDef runs once during type initialization and builds the column and index
 * definitions that GetTableDefinition returns. The Columns handles are then created against that
 * same definition. InitializeColumns registers a map action that binds each private field by
 * reference to its column, and the public properties send writes through setFieldIfDifferent with
 * the matching column name. No key is generated, so callers supply every value themselves.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor {
    /// <summary>
    /// Maps one row of the usersigtable table, tying a usernum to the item numbers of its signature
    /// and initials images.
    /// </summary>
    [Serializable()]
    public sealed class usersigtable : DataObject {
        /// <summary>
        /// The backing fields start at zero, so a row that was never set or loaded carries 0 for
        /// the user and for both item numbers.
        /// </summary>
        private long _usernum;
        private long _signatureitemnum;
        private long _initialsitemnum;

        public static class Columns {
            /// <summary>
            /// Each of these reads _tableDef on the outer class, so initTableDef has to finish,
            /// through usersigtable's static initializer, before any handle is built.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn SIGNATUREITEMNUM = DatabaseColumn.Create<IntegerColumn>("signatureitemnum", _tableDef);
            public static readonly IntegerColumn INITIALSITEMNUM = DatabaseColumn.Create<IntegerColumn>("initialsitemnum", _tableDef);
    
            /// <summary>
            /// All groups the three handles in the same order as initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {USERNUM, SIGNATUREITEMNUM, INITIALSITEMNUM});
        }

        /// <summary>
        /// These constants repeat the name literals used in Columns, the setters and initTableDef.
        /// Nothing ties them together, so renaming a column means changing every copy.
        /// </summary>
        public static class ColumnNames {
            public const string USERNUM = "usernum";

            public const string SIGNATUREITEMNUM = "signatureitemnum";

            public const string INITIALSITEMNUM = "initialsitemnum";
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                // Writes are not plain assignments: the field goes to setFieldIfDifferent by
                // reference, together with the new value and the column's name.
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }

        public long signatureitemnum
        {
            get
            {
                return this._signatureitemnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._signatureitemnum, value, "signatureitemnum");
            }
        }

        public long initialsitemnum
        {
            get
            {
                return this._initialsitemnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._initialsitemnum, value, "initialsitemnum");
            }
        }

        public static string TableName
        {
            get
            {
                // The first call caches typeof(usersigtable).Name, which is "usersigtable", the
                // same string initTableDef passes as the table name; later calls return the cached
                // value.
                if ((_tableName == null))
                {
                    _tableName = typeof(usersigtable).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The mapping order follows the column order in initTableDef.
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._signatureitemnum, Columns.SIGNATUREITEMNUM);
                objectMapper.MapColumn(ref this._initialsitemnum, Columns.INITIALSITEMNUM);
            }
            );

        }

        /// <summary>
        /// Left empty because no key is generated for this table; usernum is supplied by the
        /// caller.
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
            var objTable_4 = new ColumnDefinition("usernum", DataType.Int);
            ColumnDefinition[] cols1 = new [] {objTable_4};
            cols1[0].Property = "_usernum";
            cols1[0].IsPrimary = false;
            cols1[0].IsIdentity = false;
            // Every column gets MaxNumKey 0 and IsPrimary false, in keeping with the empty
            // SetMaxnumKey, so no column is tied to a key counter or marked as the row key.
            cols1[0].MaxNumKey = 0;
            var objTable_5 = new ColumnDefinition("signatureitemnum", DataType.Int);
            // Each new array reuses the same ColumnDefinition objects, so properties set on an
            // earlier array still hold in the final cols3.
            ColumnDefinition[] cols2 = new [] {cols1[0], objTable_5};
            cols2[1].Property = "_signatureitemnum";
            cols2[1].IsPrimary = false;
            cols2[1].IsIdentity = false;
            cols2[1].MaxNumKey = 0;
            var objTable_6 = new ColumnDefinition("initialsitemnum", DataType.Int);
            ColumnDefinition[] cols3 = new [] {cols2[0], cols2[1], objTable_6};
            cols3[2].Property = "_initialsitemnum";
            cols3[2].IsPrimary = false;
            cols3[2].IsIdentity = false;
            cols3[2].MaxNumKey = 0;
            // Indexes usernum only and is not marked unique, so nothing at this level stops two
            // rows for one user.
            IndexDefinition[] indexes = new [] {new IndexDefinition("usersigtable1", new [] {cols1[0]}, DbSpace.DRANEREL)};
            // Only cols3 is passed on, so a column added later must go into a new final array that
            // is passed here in place of cols3.
            return new TableDefinition("usersigtable", cols3, indexes, DbSpace.DRANEREL, typeof(usersigtable), "dranerel");
        }

        public usersigtable() : 
                base()
        {
        }
    }
}
