/*
 * Maps one row of the foldertypexcq table, keyed by the pair foldertypenum and cqnum with a flags
 * value alongside, onto a serializable DataObject. initTableDef builds the table definition once,
 * during type initialization. The nested Columns class wraps that definition into typed column
 * handles, and InitializeColumns binds each handle to its backing field by reference. Setters
 * report changes through setFieldIfDifferent, and GetTableDefinition hands the shared definition
 * to the base class.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class foldertypexcq : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Each handle reads _tableDef, so touching Columns first forces the outer type's
            /// static initializer to run and build the definition.
            /// </summary>
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUM, _tableDef);
            public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CQNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>
            /// All lists the three handles in the same order as the definition's columns and the
            /// map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FOLDERTYPENUM, CQNUM, FLAGS});
        }

        public static class ColumnNames
        {
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string CQNUM = "cqnum";
            public const string FLAGS = "flags";
        }


        private long _foldertypenum;
        private long _cqnum;
        private long _flags;

        /// <summary>
        /// initTableDef must not read Columns: Columns reads this field, and during the outer
        /// type's initialization it would still see null.
        /// </summary>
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
            // The field goes by reference with its column name rather than being assigned here, so
            // the base class learns which column the change belongs to.
            set { setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum"); }
        }

        public long cqnum
        {
            get { return _cqnum; }
            set { setFieldIfDifferent(ref _cqnum, value, "cqnum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Caches the type name, which is the same text as the table name given to TableDefinition.
        /// Two threads racing here both store that same string.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null)
                {
                    _tableName = typeof(foldertypexcq).Name;
                }
                return _tableName;
            }
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }


        public override void   SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool  UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef() {
            // Both foldertypenum and cqnum are marked primary, forming a composite key. The
            // Property strings name the private fields, so renaming a field means editing its
            // string too.
            ColumnDefinition[] cd = new ColumnDefinition[] {
                new ColumnDefinition("foldertypenum",DataType.Comp) { IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_foldertypenum" },
                new ColumnDefinition("cqnum",DataType.Comp) { IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_cqnum" },
                new ColumnDefinition("flags",DataType.Comp) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_flags" }};
            // The only index covers foldertypenum alone, the leading key column.
            IndexDefinition[] id = new IndexDefinition[] {
                new IndexDefinition("foldertypexcq1",new ColumnDefinition[] {cd[0]},DbSpace.Index_Data_Space)
            };

            return new TableDefinition(
                "foldertypexcq",
                cd,
                id,
                DbSpace.Index_Data_Space,
                typeof(foldertypexcq),
                "dranerel");
        }

    
    }
}
