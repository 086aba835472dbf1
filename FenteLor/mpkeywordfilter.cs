/*
 * Maps each row of the mpkeywordfilter table to an object with three integer fields. initTableDef
 * builds the schema once into the static _tableDef, which GetTableDefinition returns and the
 * Columns handles read. Property setters go through setFieldIfDifferent for change tracking, while
 * rows loaded from the database are written straight into the backing fields by the map action.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Keyword filter rows keyed by key type and sequence number; the table has no primary key and
    /// no index.
    /// </summary>
    [Serializable]
    public sealed class mpkeywordfilter : DataObject
    {
        /// <summary>
        /// Every instance returns the same static definition, so the schema is shared and not per
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _keytypenum;
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum"); }
        }

        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            // The column name passed here must equal the one in initTableDef.
            set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
        }

        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The name comes from the type name, so renaming the class changes the table name
                // this returns; the unlocked lazy fill is harmless because every thread computes
                // the same string.
                if (_tableName == null)
                    _tableName = typeof(mpkeywordfilter).Name;
                return _tableName;
            }
        }

        public static class Columns
        {
            /// <summary>
            /// Each handle pairs a column name with the shared _tableDef, so the name must match
            /// one declared in initTableDef.
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as initTableDef and the map action; keep the
            /// three lists aligned when adding a column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                KEYTYPENUM,
                SEQNUM,
                FLAGS
            });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants give compile-time names and must equal the names used in
            /// initTableDef.
            /// </summary>
            public const string KEYTYPENUM = "keytypenum";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binding the backing fields by ref lets loaded rows fill them directly, skipping the
            // setters and their change tracking.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty: no column here takes a generated number.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        /// <summary>
        /// Returning false keeps this table on the standard key path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // No column is primary or identity, and each MaxNumKey is 0, which is why SetMaxnumKey
            // has nothing to do.
            var _keytypenumCol = new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _seqnumCol = new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _flagsCol = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // An empty index list is allowed; lookups by keytypenum scan the table.
            var indices = new IndexDefinition[]{};

            // Unlike the patient link tables, this one is stored in the ReadOnly space.
            return new TableDefinition("mpkeywordfilter", new ColumnDefinition[]{_keytypenumCol,_seqnumCol,_flagsCol}, indices, DbSpace.ReadOnly, typeof(mpkeywordfilter), "dranerel");
        }

        /// <summary>
        /// NonSerialized keeps the shared definition out of serialized instances; because it is
        /// static, the type initializer rebuilds it rather than deserialization restoring it.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        public mpkeywordfilter() : base() { }
    }
}
