/*
 * Carries one row of the valcousergpxuser table as three long fields for the Meldanix data layer.
 * initTableDef runs once during type initialization and builds the definition that
 * GetTableDefinition returns, and the Columns handles are created against that same definition.
 * InitializeColumns binds each private field by reference to its column so the mapper can read and
 * fill it, while the properties send writes through setFieldIfDifferent. No column is primary or
 * generated and no index exists, so nothing in the definition stops two identical rows.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor {
    /// <summary>
    /// Maps one row of the valcousergpxuser table, a usergroupnum to usernum link with flags.
    /// </summary>
    [Serializable()]
    public sealed class valcousergpxuser : DataObject {
        private long _usergroupnum;
        private long _usernum;
        private long _flags;

        public static class Columns {
            /// <summary>
            /// Each handle is built from _tableDef, so the first use of Columns runs the outer
            /// static initializer, and with it initTableDef, first.
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {USERGROUPNUM, USERNUM, FLAGS});
        }

        /// <summary>
        /// These constants repeat the column name literals found in Columns, initTableDef and the
        /// property setters, so renaming a column means changing each of them.
        /// </summary>
        public static class ColumnNames {
            public const string USERGROUPNUM = "usergroupnum";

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

        public long usergroupnum
        {
            get
            {
                return this._usergroupnum;
            }
            set
            {
                // Writes go through setFieldIfDifferent, with the field by reference and the
                // column's name, rather than by direct assignment.
                this.setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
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
                // Caches the class name on first use; for valcousergpxuser this equals the table
                // name given to TableDefinition, so both spellings agree.
                if ((_tableName == null))
                {
                    _tableName = typeof(valcousergpxuser).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The mapping follows initTableDef's column order: usergroupnum, usernum, flags.
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            }
            );

        }

        /// <summary>
        /// Left empty because no column has a generated key.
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
            var objTable_10 = new ColumnDefinition("usergroupnum", DataType.Int);
            ColumnDefinition[] cols1 = new [] {objTable_10};
            cols1[0].Property = "_usergroupnum";
            cols1[0].IsPrimary = false;
            cols1[0].IsIdentity = false;
            cols1[0].MaxNumKey = 0;
            var objTable_11 = new ColumnDefinition("usernum", DataType.Int);
            // Each step copies the earlier ColumnDefinition references into a longer array, so
            // cols3 ends up holding all three objects, with the settings made through cols1 and
            // cols2.
            ColumnDefinition[] cols2 = new [] {cols1[0], objTable_11};
            cols2[1].Property = "_usernum";
            cols2[1].IsPrimary = false;
            cols2[1].IsIdentity = false;
            cols2[1].MaxNumKey = 0;
            var objTable_12 = new ColumnDefinition("flags", DataType.Int);
            ColumnDefinition[] cols3 = new [] {cols2[0], cols2[1], objTable_12};
            cols3[2].Property = "_flags";
            cols3[2].IsPrimary = false;
            cols3[2].IsIdentity = false;
            // Every column has MaxNumKey 0 and IsPrimary false, which matches the empty
            // SetMaxnumKey.
            cols3[2].MaxNumKey = 0;
            // This table is defined with no indexes, so every lookup against it scans the table.
            IndexDefinition[] indexes = new IndexDefinition[0];
            // The table is placed in the DRANEREL space, like usersigtable. Its indexes argument
            // is an empty array, not null.
            return new TableDefinition("valcousergpxuser", cols3, indexes, DbSpace.DRANEREL, typeof(valcousergpxuser), "dranerel");
        }

        public valcousergpxuser() : 
                base()
        {
        }
    }
}
