/*
 * Maps rows of the pltrclosedactions table onto a serializable data object. Its eight integer
 * columns hold a disk group and physical platter number, a job type, a second physical platter
 * number, minimum logical platter and day counts, report options and flags. A static
 * TableDefinition from initTableDef drives the Columns descriptors and GetTableDefinition. Setters
 * pass each change with its column name to setFieldIfDifferent, and InitializeColumns binds the
 * backing fields by reference. The definition declares no primary key and no index.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor{

    [Serializable]
    public sealed class pltrclosedactions : DataObject {
        /// <summary>
        /// Every descriptor is an IntegerColumn, created against _tableDef after the outer class's
        /// static initializer has built it. All keeps the COLUMN_SET order, with diskgroupnum
        /// before physicalplatternum.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
            public static readonly IntegerColumn SAJOBTYPE = DatabaseColumn.Create<IntegerColumn>("sajobtype", _tableDef);
            public static readonly IntegerColumn COMPPHYSPLATNUM = DatabaseColumn.Create<IntegerColumn>("compphysplatnum", _tableDef);
            public static readonly IntegerColumn MINLOGICALPLATTERS = DatabaseColumn.Create<IntegerColumn>("minlogicalplatters", _tableDef);
            public static readonly IntegerColumn MINIMUMDAYS = DatabaseColumn.Create<IntegerColumn>("minimumdays", _tableDef);
            public static readonly IntegerColumn REPORTOPTIONS = DatabaseColumn.Create<IntegerColumn>("reportoptions", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                DISKGROUPNUM, 
                PHYSICALPLATTERNUM, 
                SAJOBTYPE, 
                COMPPHYSPLATNUM, 
                MINLOGICALPLATTERS, 
                MINIMUMDAYS, 
                REPORTOPTIONS, 
                FLAGS);
        }

        /// <summary>
        /// Name constants that duplicate the literals in Columns, the setters and COLUMN_SET, so
        /// each must be edited together. MINLOGICALPLATTERS here is plural, unlike the
        /// minlogicalplatter column of physicalplattertmpl.
        /// </summary>
        public static class ColumnNames {
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string PHYSICALPLATTERNUM = "physicalplatternum";
            public const string SAJOBTYPE = "sajobtype";
            public const string COMPPHYSPLATNUM = "compphysplatnum";
            public const string MINLOGICALPLATTERS = "minlogicalplatters";
            public const string MINIMUMDAYS = "minimumdays";
            public const string REPORTOPTIONS = "reportoptions";
            public const string FLAGS = "flags";
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// All eight properties hold INTEGER columns as long fields that start at 0. An unset value
        /// therefore looks the same in the field as an explicit 0.
        /// </summary>
        public long diskgroupnum {
            get {
                return _diskgroupnum;
            }
            set {
                setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum");
            }
        }
        public long physicalplatternum {
            get {
                return _physicalplatternum;
            }
            set {
                setFieldIfDifferent<long>(ref _physicalplatternum, value, "physicalplatternum");
            }
        }
        public long sajobtype {
            get {
                return _sajobtype;
            }
            set {
                setFieldIfDifferent<long>(ref _sajobtype, value, "sajobtype");
            }
        }
        /// <summary>
        /// This is a second physical platter number beside physicalplatternum. Both are plain
        /// longs, and this class enforces no link between them.
        /// </summary>
        public long compphysplatnum {
            get {
                return _compphysplatnum;
            }
            set {
                setFieldIfDifferent<long>(ref _compphysplatnum, value, "compphysplatnum");
            }
        }
        /// <summary>
        /// minlogicalplatters and minimumdays are counts stored as long, with no range check here,
        /// so negative values pass through the setter unchecked.
        /// </summary>
        public long minlogicalplatters {
            get {
                return _minlogicalplatters;
            }
            set {
                setFieldIfDifferent<long>(ref _minlogicalplatters, value, "minlogicalplatters");
            }
        }
        public long minimumdays {
            get {
                return _minimumdays;
            }
            set {
                setFieldIfDifferent<long>(ref _minimumdays, value, "minimumdays");
            }
        }
        public long reportoptions {
            get {
                return _reportoptions;
            }
            set {
                setFieldIfDifferent<long>(ref _reportoptions, value, "reportoptions");
            }
        }
        /// <summary>
        /// reportoptions and flags are stored as whole longs. This class defines no bit masks or
        /// checks on either of them.
        /// </summary>
        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        long _diskgroupnum;
        long _physicalplatternum;
        long _sajobtype;
        long _compphysplatnum;
        long _minlogicalplatters;
        long _minimumdays;
        long _reportoptions;
        long _flags;

        /// <summary>
        /// Derived lazily from typeof(pltrclosedactions).Name. This equals the table name literal
        /// in initTableDef for as long as the class keeps its current name.
        /// </summary>
        static string _tableName;
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(pltrclosedactions).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Only registers the map action, which binds the eight fields in COLUMN_SET order when the
        /// builder runs it.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper =>{
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
                objectMapper.MapColumn(ref _sajobtype, Columns.SAJOBTYPE);
                objectMapper.MapColumn(ref _compphysplatnum, Columns.COMPPHYSPLATNUM);
                objectMapper.MapColumn(ref _minlogicalplatters, Columns.MINLOGICALPLATTERS);
                objectMapper.MapColumn(ref _minimumdays, Columns.MINIMUMDAYS);
                objectMapper.MapColumn(ref _reportoptions, Columns.REPORTOPTIONS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Empty override. Every column has MaxNumKey 0 and IsIdentity false, and
        /// UseNonStandardKeyGeneration returns false.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        [NonSerialized] static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] COLUMN_SET = new ColumnDefinition[]{
                new ColumnDefinition("diskgroupnum", DataType.INTEGER){
                    // No column is marked primary, so this metadata gives rows no key. Two rows
                    // can carry the same diskgroupnum and physicalplatternum as far as this
                    // definition is concerned.
                    Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("physicalplatternum", DataType.INTEGER){
                    Property = "_physicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("sajobtype", DataType.INTEGER){
                    Property = "_sajobtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("compphysplatnum", DataType.INTEGER){
                    Property = "_compphysplatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("minlogicalplatters", DataType.INTEGER){
                    Property = "_minlogicalplatters", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("minimumdays", DataType.INTEGER){
                    Property = "_minimumdays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("reportoptions", DataType.INTEGER){
                    Property = "_reportoptions", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("flags", DataType.INTEGER){
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
            };

            // Empty index set, so the table gets no declared index. TableDefinition still receives
            // a zero-length array rather than null.
            IndexDefinition[] INDEX_SET = new IndexDefinition[]{
            };

            // Placed in DbSpace.Default, unlike the SYS and HISTORY spaces used by the other two
            // table classes.
            return new TableDefinition(
                "pltrclosedactions",
                COLUMN_SET,
                INDEX_SET,
                DbSpace.Default,
                typeof(pltrclosedactions),
                "dranerel");
        }
    }
}
