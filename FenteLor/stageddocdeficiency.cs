/*
 * Maps one row of the stageddocdeficiency table onto a serializable DataObject with thirteen
 * fields. initTableDef builds a static TableDefinition once, holding the columns, their types and
 * the indexes. The Columns class builds typed column handles against that definition, and
 * ColumnNames holds the same names as plain constants. Property setters pass each change to the
 * base class's setFieldIfDifferent, and InitializeColumns registers a delegate that binds each
 * private field by reference to its column. SetMaxnumKey fills in the primary key stageddfcynum
 * from the legacy key generator only while it is still zero.
 */
namespace FenteLor {
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    /// <summary>
    /// This is a DataObject type for the stageddocdeficiency type.
    /// </summary>
    [Serializable()]
    public sealed class stageddocdeficiency : DataObject {
        
        /// <summary>
        /// This class provides a definition of the columns in stageddocdeficiency.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Reading _tableDef here touches a static field of the outer class, so the outer
            /// class's static initializers, including initTableDef, have run before any column
            /// handle is created. Each name passed here must match a ColumnDefinition name in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn STAGEDDFCYNUM = DatabaseColumn.Create<IntegerColumn>("stageddfcynum", _tableDef);
            public static readonly IntegerColumn DFCYTYPE = DatabaseColumn.Create<IntegerColumn>("dfcytype", _tableDef);
            /// <summary>
            /// dfcymessage is the only text column, and initTableDef gives it a length of 64000.
            /// </summary>
            public static readonly VarcharColumn DFCYMESSAGE = DatabaseColumn.Create<VarcharColumn>("dfcymessage", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
            public static readonly IntegerColumn NOTENUM = DatabaseColumn.Create<IntegerColumn>("notenum", _tableDef);
            public static readonly IntegerColumn ANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("analystnum", _tableDef);
            /// <summary>
            /// The DateTimeColumn type lines up with DataType.DateTime in initTableDef and with the
            /// System.DateTime property below.
            /// </summary>
            public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
            public static readonly IntegerColumn PHYSASSIGNEDNUM = DatabaseColumn.Create<IntegerColumn>("physassignednum", _tableDef);
            public static readonly IntegerColumn RESASSIGNEDNUM = DatabaseColumn.Create<IntegerColumn>("resassignednum", _tableDef);
            public static readonly IntegerColumn REANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("reanalystnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn STAT = DatabaseColumn.Create<IntegerColumn>("stat", _tableDef);
            /// <summary>
            /// All gathers the thirteen handles in the same order as the column array in
            /// initTableDef and the calls in the map delegate, so a new column has to be added in
            /// all three places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { STAGEDDFCYNUM, DFCYTYPE, DFCYMESSAGE, ITEMNUM, PAGENUM, NOTENUM, ANALYSTNUM, DATEADDED, PHYSASSIGNEDNUM, RESASSIGNEDNUM, REANALYSTNUM, FLAGS, STAT});
        }
        
        /// <summary>
        /// This class provides a definition of just the names of the columns of the stageddocdeficiency table.
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These constants repeat the strings passed to Columns and initTableDef. Being const,
            /// they are copied into any assembly that uses them, so renaming one means those
            /// callers must be rebuilt.
            /// </summary>
            public const string STAGEDDFCYNUM = "stageddfcynum";
            public const string DFCYTYPE = "dfcytype";
            public const string DFCYMESSAGE = "dfcymessage";
            public const string ITEMNUM = "itemnum";
            public const string PAGENUM = "pagenum";
            public const string NOTENUM = "notenum";
            public const string ANALYSTNUM = "analystnum";
            public const string DATEADDED = "dateadded";
            public const string PHYSASSIGNEDNUM = "physassignednum";
            public const string RESASSIGNEDNUM = "resassignednum";
            public const string REANALYSTNUM = "reanalystnum";
            public const string FLAGS = "flags";
            public const string STAT = "stat";
        }
        
        /// <summary>
        /// Aliases for the field properties of this data object type (stageddocdeficiency).
        /// </summary>
        /// <returns name="stageddfcynum">Unique number for this deficiency.<returns>
        /// <returns name="dfcytype">Type of deficiency.<returns>
        /// <returns name="dfcymessage">Message to go with deficiency.<returns>
        /// <returns name="itemnum">Document number which references item.itemnum.<returns>
        /// <returns name="pagenum">Page number this is about.<returns>
        /// <returns name="notenum">Note that caused deficiency.<returns>
        /// <returns name="analystnum">Analyst who added deficiency.<returns>
        /// <returns name="dateadded">Date thsi was added to staging.<returns>
        /// <returns name="physassignednum">Physician assigned to deficiency.<returns>
        /// <returns name="resassignednum">Analyst assigned to the rendering of this deficiency.<returns>
        /// <returns name="reanalystnum">Analyst who examines information/removes deficiency.<returns>
        /// <returns name="flags">For deleted, etc.<returns>
        /// <returns name="stat">Status of deficiency.<returns>
        public long stageddfcynum {
            get {
                return this._stageddfcynum;
            }
            // Each setter in this class passes its backing field by ref, with the column name, so
            // the base class writes the field itself. The getters just return the field.
            set {
                base.setFieldIfDifferent(ref this._stageddfcynum, value, "stageddfcynum");
            }
        }
        public long dfcytype {
            get {
                return this._dfcytype;
            }
            set {
                base.setFieldIfDifferent(ref this._dfcytype, value, "dfcytype");
            }
        }
        public string dfcymessage {
            get {
                return this._dfcymessage;
            }
            set {
                base.setFieldIfDifferent(ref this._dfcymessage, value, "dfcymessage");
            }
        }
        public long itemnum {
            get {
                return this._itemnum;
            }
            set {
                base.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }
        public long pagenum {
            get {
                return this._pagenum;
            }
            set {
                base.setFieldIfDifferent(ref this._pagenum, value, "pagenum");
            }
        }
        public long notenum {
            get {
                return this._notenum;
            }
            set {
                base.setFieldIfDifferent(ref this._notenum, value, "notenum");
            }
        }
        public long analystnum {
            get {
                return this._analystnum;
            }
            set {
                base.setFieldIfDifferent(ref this._analystnum, value, "analystnum");
            }
        }
        public System.DateTime dateadded {
            get {
                return this._dateadded;
            }
            set {
                base.setFieldIfDifferent(ref this._dateadded, value, "dateadded");
            }
        }
        public long physassignednum {
            get {
                return this._physassignednum;
            }
            set {
                base.setFieldIfDifferent(ref this._physassignednum, value, "physassignednum");
            }
        }
        public long resassignednum {
            get {
                return this._resassignednum;
            }
            set {
                base.setFieldIfDifferent(ref this._resassignednum, value, "resassignednum");
            }
        }
        public long reanalystnum {
            get {
                return this._reanalystnum;
            }
            set {
                base.setFieldIfDifferent(ref this._reanalystnum, value, "reanalystnum");
            }
        }
        public long flags {
            get {
                return this._flags;
            }
            set {
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        public long stat {
            get {
                return this._stat;
            }
            set {
                base.setFieldIfDifferent(ref this._stat, value, "stat");
            }
        }
        
        /// <summary>
        /// On first read this caches the runtime class name, here "stageddocdeficiency". The value
        /// comes from the type, not from _tableDef, so renaming the class changes it while the
        /// literal table name in initTableDef stays the same.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(stageddocdeficiency).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Maps this object's properties to the constructor query.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The delegate captures this, so whenever the builder runs it, the mapper reads and
            // writes this instance's fields by ref. The thirteen calls follow the column order in
            // initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref this._stageddfcynum, Columns.STAGEDDFCYNUM);
                    objectMapper.MapColumn(ref this._dfcytype, Columns.DFCYTYPE);
                    objectMapper.MapColumn(ref this._dfcymessage, Columns.DFCYMESSAGE);
                    objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref this._pagenum, Columns.PAGENUM);
                    objectMapper.MapColumn(ref this._notenum, Columns.NOTENUM);
                    objectMapper.MapColumn(ref this._analystnum, Columns.ANALYSTNUM);
                    objectMapper.MapColumn(ref this._dateadded, Columns.DATEADDED);
                    objectMapper.MapColumn(ref this._physassignednum, Columns.PHYSASSIGNEDNUM);
                    objectMapper.MapColumn(ref this._resassignednum, Columns.RESASSIGNEDNUM);
                    objectMapper.MapColumn(ref this._reanalystnum, Columns.REANALYSTNUM);
                    objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref this._stat, Columns.STAT);
                });
        }
        
        public override void SetMaxnumKey(string dataSourceName) {
            // Zero is the value of an unset long field, so only an object with no key yet gets
            // one. A nonzero key, such as one already assigned, is kept unchanged.
            if ((this.stageddfcynum == 0)) {
                // Assigning through the property rather than the field sends the generated key
                // through setFieldIfDifferent like any other change.
                this.stageddfcynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.StagedDfcyNum);
            }
        }
        
        /// <summary>
        /// Fixed at false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef() {
            // Only stageddfcynum is primary, and it alone carries a nonzero MaxNumKey. No column
            // is marked as an identity, so the key value comes from SetMaxnumKey rather than from
            // the database.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new ColumnDefinition("stageddfcynum", DataType.Integer) { Property = "_stageddfcynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 803 },
                    new ColumnDefinition("dfcytype", DataType.Integer) { Property = "_dfcytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("dfcymessage", DataType.String, 64000) { Property = "_dfcymessage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("pagenum", DataType.Integer) { Property = "_pagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("notenum", DataType.Integer) { Property = "_notenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("analystnum", DataType.Integer) { Property = "_analystnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("dateadded", DataType.DateTime) { Property = "_dateadded", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("physassignednum", DataType.Integer) { Property = "_physassignednum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("resassignednum", DataType.Integer) { Property = "_resassignednum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("reanalystnum", DataType.Integer) { Property = "_reanalystnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("stat", DataType.Integer) { Property = "_stat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
            // Indexes pick their columns by array position: columns[0] is stageddfcynum under a
            // unique index, and columns[3] is itemnum under a plain one. Reordering the column
            // array would silently retarget both indexes.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("stageddocdeficiency1", new ColumnDefinition[] {
                                columns[0]}, DbSpace.HNAPPS_DBSPACE) { IsUnique = true },
                    new IndexDefinition("stageddocdeficiency2", new ColumnDefinition[] {
                                columns[3]}, DbSpace.HNAPPS_DBSPACE)};
            // The table name here is a string literal, separate from the TableName property, and
            // the table and its indexes are placed in the same DbSpace.
            return new TableDefinition("stageddocdeficiency", columns, indexes, DbSpace.HNAPPS_DBSPACE, typeof(stageddocdeficiency), "dranerel");
        }

        /// <summary>
        /// Returns the one static definition, so every instance reports the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// The text and date fields start from shared defaults in Default. The long fields below
        /// start at zero, which SetMaxnumKey reads as no key yet.
        /// </summary>
        private string _dfcymessage = Default.ONBASE_DEFAULT_STRING;
        
        private System.DateTime _dateadded = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Built once when the type initializes, and shared by all instances and by the Columns
        /// handles.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private long _stageddfcynum;
        private long _dfcytype;
        private long _itemnum;
        private long _pagenum;
        private long _notenum;
        private long _analystnum;
        private long _physassignednum;
        private long _resassignednum;
        private long _reanalystnum;
        private long _flags;
        private long _stat;
        private static string _tableName;
    }
}
