/*
 * Maps rows of the autoredactitems table to objects with four integer columns, following the same
 * pattern as the process table: a shared definition from initTableDef, typed handles in Columns,
 * properties whose setters call the base helper, and an InitializeColumns map that binds backing
 * fields by reference. Unlike the process table, no column is marked primary and SetMaxnumKey does
 * nothing. Every value, itemnum included, therefore comes from the caller or from a mapped row.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    /// <summary>
    /// Data object inherits from the <see cref="DataObject"/> class.
    /// </summary>
    [Serializable()]
    public sealed class autoredactitems : DataObject {
        /// <summary>
        /// The handles are created from _tableDef, which the outer type's static initializer has
        /// built before its first read. All keeps the order itemnum, status, batchnum, needinput,
        /// as in the definitions and the mapping.
        /// </summary>
        public static class Columns {
            public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum",_tableDef); 
            public readonly static IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status",_tableDef); 
            public readonly static IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum",_tableDef); 
            public readonly static IntegerColumn NEEDINPUT = DatabaseColumn.Create<IntegerColumn>("needinput",_tableDef); 
            public readonly static AllColumns All = DatabaseColumn.Create(ITEMNUM, STATUS, BATCHNUM, NEEDINPUT);
        }
        public static class ColumnNames {
            public const string ITEMNUM = "itemnum";
            public const string STATUS = "status";
            public const string BATCHNUM = "batchnum";
            public const string NEEDINPUT = "needinput";
        }

        /// <summary>
        /// Shared by all instances and returned by GetTableDefinition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() {
            return autoredactitems._tableDef;
        }

        /// <summary>
        /// itemnum is the only indexed column. Nothing in this class assigns it, so a new object
        /// keeps 0 until the caller sets it.
        /// </summary>
        private long _itemnum;
        public long itemnum {
            get {
                return this._itemnum;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// status, batchnum and needinput are plain integers with no index, no key and no default
        /// other than 0.
        /// </summary>
        private long _status;
        public long status {
            get {
                return this._status;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._status, value, "status");
            }
        }

        private long _batchnum;
        public long batchnum {
            get {
                return this._batchnum;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._batchnum, value, "batchnum");
            }
        }

        private long _needinput;
        public long needinput {
            get {
                return this._needinput;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._needinput, value, "needinput");
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Field references, not properties, are bound here, so values loaded from a row go
            // straight into the fields.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref this._needinput, Columns.NEEDINPUT);
            });
        }
        /// <summary>
        /// Left empty, so no key is generated. This matches the definition, where every column has
        /// IsPrimary false and MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            ColumnDefinition itemnumColumnDef = new ColumnDefinition("itemnum",DataType.INTEGER) { 
                    Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition statusColumnDef = new ColumnDefinition("status",DataType.INTEGER) { 
                    Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition batchnumColumnDef = new ColumnDefinition("batchnum",DataType.INTEGER) { 
                    Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition needinputColumnDef = new ColumnDefinition("needinput",DataType.INTEGER) { 
                    Property = "_needinput", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // Unlike the autoredactionprocess index, this one does not set IsUnique. It is the
            // table's only index and covers itemnum alone.
            IndexDefinition autoredactitems1IndexDef = new IndexDefinition("autoredactitems1", new ColumnDefinition[] {itemnumColumnDef}, DbSpace.DRANEREL_DAT);
            return new TableDefinition("autoredactitems", new ColumnDefinition[] {itemnumColumnDef, statusColumnDef, batchnumColumnDef, needinputColumnDef}, new IndexDefinition[] {autoredactitems1IndexDef}, DbSpace.DRANEREL_DAT, typeof(autoredactitems), "dranerel");

        }

        /// <summary>
        /// Filled from the class name on the first read; that name equals the table name string in
        /// initTableDef.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                // Using typeof(T).Name is more defensive than nameof(T),
                // which may be renamed to a different TableName
                if(_tableName == null) {
                    _tableName = typeof(autoredactitems).Name;
                }
                return _tableName;
            }
        }
    }
}
