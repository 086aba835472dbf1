/*
 * Maps one row of the usergreport table onto a group number and a report number. Both columns form
 * the key, so each row is one group-to-report link. The static definition is built first, and the
 * Columns entries and the field map in InitializeColumns both rely on it.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class usergreport : DataObject
    {
        private long _usergroupnum;
        private long _reportnum;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public usergreport()
        {
        }

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        public long reportnum
        {
            get { return _reportnum; }
            set { setFieldIfDifferent(ref _reportnum, value, "reportnum"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The stored name comes from typeof(usergreport).Name, which equals the table
                    // name written in initTableDef.
                    _tableName = typeof(usergreport).Name;
                }
                return _tableName;
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _reportnum, Columns.REPORTNUM);
            });
        }

        /// <summary>
        /// Does nothing: both columns are declared with IsIdentity false and MaxNumKey 0, so no key
        /// value is generated here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("reportnum", DataType.Integer) { Property = "_reportnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
            };
            // Unique over both columns, the same pair as the primary key, so a repeated (2, 8)
            // link is refused. The columns are chosen by array position.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("usergreport1", new[] { columns[0], columns[1] }, DbSpace.Default) { IsUnique = true }
            };
            return new TableDefinition("usergreport", columns, indexes, DbSpace.Default, typeof(usergreport), "dranerel");
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string REPORTNUM = "reportnum";
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", usergreport._tableDef);
            public static readonly IntegerColumn REPORTNUM = DatabaseColumn.Create<IntegerColumn>("reportnum", usergreport._tableDef);
            /// <summary>
            /// Must stay below the two columns it lists; static fields initialize in text order,
            /// and earlier placement would gather nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { USERGROUPNUM, REPORTNUM });
        }
    }
}
