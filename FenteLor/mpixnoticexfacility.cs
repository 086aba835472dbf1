/*
 * Maps the three-column mpixnoticexfacility table, which links an mpinum, a noticenum and a
 * facilitynum, onto a DataObject. initTableDef builds the schema once into the static _tableDef,
 * and the nested Columns handles are built against it. InitializeColumns hands the mapper each
 * backing field by reference, so mapped values bypass the setters. Writes through the properties
 * go through setFieldIfDifferent with the column name.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class mpixnoticexfacility : DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// All three fields are plain longs that start at 0, and none is marked primary in
        /// initTableDef.
        /// </summary>
        private long _mpinum;
        public long mpinum
        {
            get { return _mpinum; }
            set { setFieldIfDifferent<long>(ref _mpinum, value, "mpinum"); }
        }

        private long _noticenum;
        public long noticenum
        {
            get { return _noticenum; }
            set { setFieldIfDifferent<long>(ref _noticenum, value, "noticenum"); }
        }

        private long _facilitynum;
        public long facilitynum
        {
            get { return _facilitynum; }
            set { setFieldIfDifferent<long>(ref _facilitynum, value, "facilitynum"); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The cache is filled from the type's name, which matches the table-name string
                // "mpixnoticexfacility" passed in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(mpixnoticexfacility).Name;
                return _tableName;
            }
        }

        public static class Columns
        {
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
            public static readonly IntegerColumn NOTICENUM = DatabaseColumn.Create<IntegerColumn>("noticenum", _tableDef);
            public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
            /// <summary>
            /// All must list the same three handles as initTableDef and the map action, or a column
            /// would be missing from it.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                MPINUM,
                NOTICENUM,
                FACILITYNUM
            });
        }

        public static class ColumnNames
        {
            public const string MPINUM = "mpinum";
            public const string NOTICENUM = "noticenum";
            public const string FACILITYNUM = "facilitynum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this, so the map action always fills the instance that
            // registered it, through its backing fields.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._mpinum, Columns.MPINUM);
                objectMapper.MapColumn(ref this._noticenum, Columns.NOTICENUM);
                objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
            });
        }

        /// <summary>
        /// No column has a nonzero MaxNumKey and this override assigns nothing, so all three values
        /// stay as the caller set them.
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
            var _mpinumCol = new ColumnDefinition("mpinum", DataType.Integer) { Property = "_mpinum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _noticenumCol = new ColumnDefinition("noticenum", DataType.Integer) { Property = "_noticenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _facilitynumCol = new ColumnDefinition("facilitynum", DataType.Integer) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The index mpixnoticexfacility1 covers mpinum alone and sets no IsUnique flag;
            // noticenum and facilitynum are not part of any declared index.
            var indices = new IndexDefinition[]{new IndexDefinition("mpixnoticexfacility1", new ColumnDefinition[]{_mpinumCol}, DbSpace.Main)};

            return new TableDefinition("mpixnoticexfacility", new ColumnDefinition[]{_mpinumCol,_noticenumCol,_facilitynumCol}, indices, DbSpace.Main, typeof(mpixnoticexfacility), "dranerel");
        }

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        public mpixnoticexfacility() : base() { }
    }
}
