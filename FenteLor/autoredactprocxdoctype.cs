/*
 * Maps rows of the autoredactprocxdoctype table to objects. Each row pairs an autoredactprocnum
 * with an itemtypenum and a flags value. The class is built like the other data objects: a shared
 * table definition, typed column handles, properties with base-helper setters, and mapping of
 * fields by reference. The primary key is composite (autoredactprocnum plus itemtypenum), and
 * SetMaxnumKey does nothing. Both key parts come from the caller or from a mapped row, and a new
 * object leaves them at 0.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    /// <summary>
    /// Data object inherits from the <see cref="DataObject"/> class.
    /// </summary>
    [Serializable()]
    public sealed class autoredactprocxdoctype : DataObject {
        /// <summary>
        /// All lists the three columns in the order of the definitions and the mapping. The handles
        /// read _tableDef, which the outer static initializer has already built.
        /// </summary>
        public static class Columns {
            public readonly static IntegerColumn AUTOREDACTPROCNUM = DatabaseColumn.Create<IntegerColumn>("autoredactprocnum",_tableDef); 
            public readonly static IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum",_tableDef); 
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef); 
            public readonly static AllColumns All = DatabaseColumn.Create(AUTOREDACTPROCNUM, ITEMTYPENUM, FLAGS);
        }
        public static class ColumnNames {
            public const string AUTOREDACTPROCNUM = "autoredactprocnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() {
            return autoredactprocxdoctype._tableDef;
        }

        /// <summary>
        /// First part of the composite key and the only column of the index. This class never
        /// generates or checks it.
        /// </summary>
        private long _autoredactprocnum;
        public long autoredactprocnum {
            get {
                return this._autoredactprocnum;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._autoredactprocnum, value, "autoredactprocnum");
            }
        }

        /// <summary>
        /// Second part of the composite key, set only by callers or by mapping.
        /// </summary>
        private long _itemtypenum;
        public long itemtypenum {
            get {
                return this._itemtypenum;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
            }
        }

        private long _flags;
        public long flags {
            get {
                return this._flags;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The three fields are bound by reference in column order, so mapped values do not
            // pass through the setters.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._autoredactprocnum, Columns.AUTOREDACTPROCNUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Empty, so nothing is generated; both key columns have MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            // Both this column and itemtypenum have IsPrimary true, so the key is composite. Rows
            // keyed (5, 2) and (5, 3) are distinct even though they share autoredactprocnum 5.
            ColumnDefinition autoredactprocnumColumnDef = new ColumnDefinition("autoredactprocnum",DataType.INTEGER) { 
                    Property = "_autoredactprocnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition itemtypenumColumnDef = new ColumnDefinition("itemtypenum",DataType.INTEGER) { 
                    Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition flagsColumnDef = new ColumnDefinition("flags",DataType.INTEGER) { 
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // The index covers only autoredactprocnum, the leading key column, and does not set
            // IsUnique. Since several rows can share a process number, a unique index here would
            // conflict with the composite key.
            IndexDefinition autoredactprocxdoctype1IndexDef = new IndexDefinition("autoredactprocxdoctype1", new ColumnDefinition[] {autoredactprocnumColumnDef}, DbSpace.DRANEREL_DAT);
            return new TableDefinition("autoredactprocxdoctype", new ColumnDefinition[] {autoredactprocnumColumnDef, itemtypenumColumnDef, flagsColumnDef}, new IndexDefinition[] {autoredactprocxdoctype1IndexDef}, DbSpace.DRANEREL_DAT, typeof(autoredactprocxdoctype), "dranerel");

        }

        /// <summary>
        /// Cached class name, equal to the table name string passed to TableDefinition.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                // Using typeof(T).Name is more defensive than nameof(T),
                // which may be renamed to a different TableName
                if(_tableName == null) {
                    _tableName = typeof(autoredactprocxdoctype).Name;
                }
                return _tableName;
            }
        }
    }
}
