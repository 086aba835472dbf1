/*
 * Maps the mpixreferringphys table onto a DataObject. Each row pairs an mpinum with a
 * referringphysnum and adds a referral date and a flags value. The pair forms a composite primary
 * key, backed by a unique index; both are declared in initTableDef, which fills the static
 * _tableDef shared by every instance and by the nested Columns handles. InitializeColumns hands
 * the mapper the backing fields by reference, while the public setters route changes through
 * setFieldIfDifferent.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class mpixreferringphys : DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// mpinum and referringphysnum together identify a row. For example, mpinum 12 with
        /// referringphysnum 7 and mpinum 12 with referringphysnum 8 are separate rows, but a second
        /// row with 12 and 7 would repeat a key held by the unique index.
        /// </summary>
        private long _mpinum;
        public long mpinum
        {
            get { return _mpinum; }
            set { setFieldIfDifferent<long>(ref _mpinum, value, "mpinum"); }
        }

        private long _referringphysnum;
        public long referringphysnum
        {
            get { return _referringphysnum; }
            set { setFieldIfDifferent<long>(ref _referringphysnum, value, "referringphysnum"); }
        }

        /// <summary>
        /// Starts at the shared default DateTime from FenteLor.Common.Default, not
        /// DateTime.MinValue, so an unset referral date holds that value.
        /// </summary>
        private System.DateTime _referdatetime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public System.DateTime referdatetime
        {
            get { return _referdatetime; }
            set { setFieldIfDifferent<System.DateTime>(ref _referdatetime, value, "referdatetime"); }
        }

        /// <summary>
        /// flags is a plain long stored in an integer column; nothing in this class reads its bits.
        /// </summary>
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
                // The cache is filled from the type's name, which matches the table-name string
                // "mpixreferringphys" in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(mpixreferringphys).Name;
                return _tableName;
            }
        }

        public static class Columns
        {
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
            public static readonly IntegerColumn REFERRINGPHYSNUM = DatabaseColumn.Create<IntegerColumn>("referringphysnum", _tableDef);
            public static readonly DateTimeColumn REFERDATETIME = DatabaseColumn.Create<DateTimeColumn>("referdatetime", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                MPINUM,
                REFERRINGPHYSNUM,
                REFERDATETIME,
                FLAGS
            });
        }

        public static class ColumnNames
        {
            public const string MPINUM = "mpinum";
            public const string REFERRINGPHYSNUM = "referringphysnum";
            public const string REFERDATETIME = "referdatetime";
            public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapping order matches the column order in initTableDef and Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._mpinum, Columns.MPINUM);
                objectMapper.MapColumn(ref this._referringphysnum, Columns.REFERRINGPHYSNUM);
                objectMapper.MapColumn(ref this._referdatetime, Columns.REFERDATETIME);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Both key columns have MaxNumKey 0 and nothing is generated here, so the caller supplies
        /// the composite key; if neither is set, the pair is (0, 0).
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Both key columns are IsPrimary, and neither is an identity column.
            var _mpinumCol = new ColumnDefinition("mpinum", DataType.Integer) { Property = "_mpinum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var _referringphysnumCol = new ColumnDefinition("referringphysnum", DataType.Integer) { Property = "_referringphysnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            var _referdatetimeCol = new ColumnDefinition("referdatetime", DataType.DateTime) { Property = "_referdatetime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _flagsCol = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The unique index mpixreferringphys1 repeats the primary-key pair in the same order,
            // mpinum first.
            var indices = new IndexDefinition[]{new IndexDefinition("mpixreferringphys1", new ColumnDefinition[]{_mpinumCol,_referringphysnumCol}, DbSpace.Main) { IsUnique = true } };

            return new TableDefinition("mpixreferringphys", new ColumnDefinition[]{_mpinumCol,_referringphysnumCol,_referdatetimeCol,_flagsCol}, indices, DbSpace.Main, typeof(mpixreferringphys), "dranerel");
        }

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        public mpixreferringphys() : base() { }
    }
}
