/*
 * Maps a row of the foldertypextmpl table, which pairs a foldertypenum with a templatenum and
 * carries a flags value, onto a serializable DataObject. The static definition from initTableDef
 * feeds both the Columns handles and GetTableDefinition. InitializeColumns registers a map action
 * that the mapper runs against this instance's fields. Setters pass each change, with its column
 * name, to setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class foldertypextmpl : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// These handles are bound to _tableDef at creation, so they share the definition
            /// returned by GetTableDefinition.
            /// </summary>
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUM, _tableDef);
            public static readonly IntegerColumn TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TEMPLATENUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FOLDERTYPENUM, TEMPLATENUM, FLAGS});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These strings must equal the names used in initTableDef, because the handles are
            /// created from them against that definition.
            /// </summary>
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string TEMPLATENUM = "templatenum";
            public const string FLAGS = "flags";
        }


        private long _foldertypenum;
        private long _templatenum;
        private long _flags;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long foldertypenum
        {
            get { return _foldertypenum; }
            set { setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum"); }
        }

        public long templatenum
        {
            get { return _templatenum; }
            set { setFieldIfDifferent(ref _templatenum, value, "templatenum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public static string TableName {
            get {
                if (_tableName == null)
                {
                    _tableName = typeof(foldertypextmpl).Name;
                }
                return _tableName;
            }
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, and MapColumn receives the backing fields by
            // reference, not the properties. Values moved through it therefore do not pass through
            // setFieldIfDifferent in this code.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref _templatenum, Columns.TEMPLATENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }


        /// <summary>
        /// Empty override: MaxNumKey is 0 on every column and no column is identity, so no key
        /// number is produced here.
        /// </summary>
        public override void   SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, so this type reports the standard key generation path to the base class.
        /// </summary>
        public override bool  UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef() {
            // foldertypenum and templatenum together make the primary key. For example, rows (5,
            // 7) and (5, 8) are distinct, but a second (5, 7) collides.
            ColumnDefinition[] cd = new ColumnDefinition[] {
                new ColumnDefinition("foldertypenum",DataType.Comp) { IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_foldertypenum" },
                new ColumnDefinition("templatenum",DataType.Comp) { IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_templatenum" },
                new ColumnDefinition("flags",DataType.Comp) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_flags" }};
            // The index holds only foldertypenum, the first key column, so rows sharing a folder
            // type sit together in it.
            IndexDefinition[] id = new IndexDefinition[] {
                new IndexDefinition("foldertypextmpl1",new ColumnDefinition[] {cd[0]},DbSpace.Index_Data_Space)
            };

            return new TableDefinition(
                "foldertypextmpl",
                cd,
                id,
                DbSpace.Index_Data_Space,
                typeof(foldertypextmpl),
                "dranerel");
        }

    
    }
}
