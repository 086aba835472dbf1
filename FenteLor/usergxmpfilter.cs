/*
 * Maps rows of the usergxmpfilter table, three integer columns named obblobnum, usergroupnum and
 * flags, onto an object through the Meldanix.Data DataObject base. initTableDef builds the table
 * definition once, when the type is first used, and GetTableDefinition hands that same definition
 * to the base. The Columns descriptors are created against that definition too. InitializeColumns
 * binds each private field to its column by reference, and the property setters pass changes
 * through setFieldIfDifferent along with the column name.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor {
    [Serializable()]
    public sealed class usergxmpfilter : DataObject {
        private long _obblobnum;
        private long _usergroupnum;
        private long _flags;

        /// <summary>
        /// Typed column descriptors built against _tableDef. Reading one of them runs the outer
        /// static initializer first, so _tableDef is already set when they are created. All lists
        /// the three columns in table order.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {OBBLOBNUM, USERGROUPNUM, FLAGS});
        }

        public static class ColumnNames {
            public const string OBBLOBNUM = "obblobnum";

            public const string USERGROUPNUM = "usergroupnum";

            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Built once by the static initializer. initTableDef must not touch Columns, because
        /// Columns reads this field and a cycle in the initializers would see it still null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long obblobnum
        {
            get
            {
                return this._obblobnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._obblobnum, value, "obblobnum");
            }
        }

        public long usergroupnum
        {
            get
            {
                return this._usergroupnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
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
                // Filled on the first read from the type name, giving "usergxmpfilter", which is
                // the same string initTableDef passes as the table name.
                if ((_tableName == null))
                {
                    _tableName = typeof(usergxmpfilter).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this, so each instance maps its own fields. The three
            // MapColumn calls follow the column order set in initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            }
            );

        }

        /// <summary>
        /// Left empty. No column in this table is primary or carries a nonzero MaxNumKey, so no key
        /// is generated and the fields keep whatever was assigned to them.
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
            // cols is rebuilt at each step around the same ColumnDefinition objects. Settings made
            // through cols[i] therefore land on objTable_i, and the final array holds all three
            // columns in order.
            var objTable_1 = new ColumnDefinition("obblobnum", DataType.Int);
            ColumnDefinition[] cols = new [] {objTable_1};
            cols[0].Property = "_obblobnum";
            cols[0].IsPrimary = false;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            var objTable_2 = new ColumnDefinition("usergroupnum", DataType.Int);
            cols = new [] {objTable_1, objTable_2};
            cols[1].Property = "_usergroupnum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            var objTable_3 = new ColumnDefinition("flags", DataType.Int);
            cols = new [] {objTable_1, objTable_2, objTable_3};
            cols[2].Property = "_flags";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            // The only index, usergxmpfilter1, spans obblobnum and then usergroupnum. IsUnique is
            // left unset here, unlike the key index in vendornarchive.
            IndexDefinition[] indexes = new [] {new IndexDefinition("usergxmpfilter1", new ColumnDefinition[] {objTable_1, objTable_2}, Meldanix.Data.DbSpace.DRANEREL)};
            return new TableDefinition("usergxmpfilter", cols, indexes, Meldanix.Data.DbSpace.DRANEREL, typeof(usergxmpfilter), "dranerel");
        }

        public usergxmpfilter()  : 
                base()
        {
        }
    }
}
