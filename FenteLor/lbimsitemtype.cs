/*
 * Maps one row of the lbimsitemtype table onto a serializable data object that has six integer
 * columns and one character column. A static TableDefinition, built once by initTableDef,
 * describes the columns, and Columns and ColumnNames expose them as typed objects and as strings.
 * Properties hand writes to setFieldIfDifferent along with the column name, and InitializeColumns
 * binds each field by reference. The primary key spans datafileversion, lockboxnum and
 * itemtypenum, so only all three together identify a row.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class lbimsitemtype : global::Meldanix.Data.DataObject
    {
        #region Private Data

        /// <summary>
        /// docname starts at the shared default string and the six integer fields start at 0 until
        /// a setter or the column mapping changes them.
        /// </summary>
        private string _docname = Common.Default.ONBASE_DEFAULT_STRING;

        private long _datafileversion,
                     _lockboxnum,
                     _itemtypenum, 
                     _imsdocgroupid,
                     _imsdoctype,
                     _imsdoctypeid;

        private static string _tableName;

        #endregion


        #region Construction

        public lbimsitemtype() {}

        #endregion


        #region Public Properties

        /// <summary>
        /// Has the same static-initialization order as lbimsitemdata: touching Columns first
        /// initializes _tableDef through initTableDef, which must not refer back to Columns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DATAFILEVERSION = DatabaseColumn.Create<IntegerColumn>("datafileversion", _tableDef);
            public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn IMSDOCGROUPID = DatabaseColumn.Create<IntegerColumn>("imsdocgroupid", _tableDef);
            public static readonly IntegerColumn IMSDOCTYPE = DatabaseColumn.Create<IntegerColumn>("imsdoctype", _tableDef);
            public static readonly IntegerColumn IMSDOCTYPEID = DatabaseColumn.Create<IntegerColumn>("imsdoctypeid", _tableDef);
            public static readonly CharColumn DOCNAME = DatabaseColumn.Create<CharColumn>("docname", _tableDef);

            /// <summary>
            /// Lists the seven columns in the same order as the definitions in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {DATAFILEVERSION, LOCKBOXNUM, ITEMTYPENUM, IMSDOCGROUPID, IMSDOCTYPE, IMSDOCTYPEID, DOCNAME});
        }

        public static class ColumnNames
        {
            public const string DATAFILEVERSION = "datafileversion";
            public const string LOCKBOXNUM = "lockboxnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string IMSDOCGROUPID = "imsdocgroupid";
            public const string IMSDOCTYPE = "imsdoctype";
            public const string IMSDOCTYPEID = "imsdoctypeid";
            public const string DOCNAME = "docname";
        }

        /// <summary>
        /// Returns the one static definition that every instance of this type shares.
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

        public long datafileversion
        {
            get { return _datafileversion; }
            set { setFieldIfDifferent(ref _datafileversion, value, "datafileversion"); }
        }

        public long lockboxnum
        {
            get { return _lockboxnum; }
            set { setFieldIfDifferent(ref _lockboxnum, value, "lockboxnum"); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        public long imsdocgroupid
        {
            get { return _imsdocgroupid; }
            set { setFieldIfDifferent(ref _imsdocgroupid, value, "imsdocgroupid"); }
        }

        public long imsdoctype
        {
            get { return _imsdoctype; }
            set { setFieldIfDifferent(ref _imsdoctype, value, "imsdoctype"); }
        }

        public long imsdoctypeid
        {
            get { return _imsdoctypeid; }
            set { setFieldIfDifferent(ref _imsdoctypeid, value, "imsdoctypeid"); }
        }

        /// <summary>
        /// docname is declared as a Char column of width 30, and this setter does not check length.
        /// </summary>
        public string docname
        {
            get { return _docname; }
            set { setFieldIfDifferent(ref _docname, value, "docname"); }
        }

        /// <summary>
        /// Yields "lbimsitemtype", which matches the table name passed to TableDefinition in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get { return _tableName ?? (_tableName = typeof(lbimsitemtype).Name);}
        }

        #endregion


        #region Protected Methods

        [NonSerializedAttribute]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Maps each of the seven fields once, in definition order, by reference to this instance.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _datafileversion, Columns.DATAFILEVERSION);
                                     objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
                                     objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                                     objectMapper.MapColumn(ref _imsdocgroupid, Columns.IMSDOCGROUPID);
                                     objectMapper.MapColumn(ref _imsdoctype, Columns.IMSDOCTYPE);
                                     objectMapper.MapColumn(ref _imsdoctypeid, Columns.IMSDOCTYPEID);
                                     objectMapper.MapColumn(ref _docname, Columns.DOCNAME);
                                 });
        }

        /// <summary>
        /// Performs no work: every MaxNumKey is 0, and no column is an identity column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion


        #region Private Methods

        internal static TableDefinition initTableDef()
        {
             // The first three definitions have IsPrimary set to true and together form a
             // composite key. For example, the rows (1, 500, 2) and (2, 500, 2) differ only in
             // datafileversion and are two distinct rows.
             var columnDefinitions = new[] {new ColumnDefinition("datafileversion", DataType.Integer) {Property = "_datafileversion", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("lockboxnum", DataType.Integer) {Property = "_lockboxnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("itemtypenum", DataType.Integer) {Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("imsdocgroupid", DataType.Integer) {Property = "_imsdocgroupid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("imsdoctype", DataType.Integer) {Property = "_imsdoctype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("imsdoctypeid", DataType.Integer) {Property = "_imsdoctypeid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                                            new ColumnDefinition("docname", DataType.Char, 30) {Property = "_docname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};

            // The only index covers columnDefinitions[1], which is lockboxnum alone rather than
            // the full key, and it is chosen by position, so reordering the array changes which
            // column is indexed. Here both the index and the table go in DbSpace.Indexes, whereas
            // lbimsitemdata uses DbSpace.LockboxR1.
            var indexDefinitions = new[] {new IndexDefinition("lbimsitemtype1", new[] {columnDefinitions[1]}, DbSpace.Indexes)};
                                     
            return new TableDefinition("lbimsitemtype", columnDefinitions, indexDefinitions, DbSpace.Indexes, typeof(lbimsitemtype), "dranerel");
        }

        #endregion
    }
}
