/*
 * Maps a row of the uipref table onto a serializable DataObject. The row is keyed by uiprefnum and
 * carries a facility, department, default tab, revision number, revision date and context id. A
 * static TableDefinition from initTableDef backs the Columns handles. Setters send changes through
 * setFieldIfDifferent, and InitializeColumns registers a delegate that binds each of the seven
 * fields by reference. SetMaxnumKey assigns uiprefnum from the legacy key generator only while it
 * is still zero, and the definition declares no indexes.
 */
namespace FenteLor {
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    /// <summary>
    /// This is a DataObject type for the uipref type.
    /// </summary>
    [Serializable()]
    public sealed class uipref : DataObject {
        
        /// <summary>
        /// This class provides a definition of the columns in uipref.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Reading _tableDef here triggers the outer class's static initializers first, so
            /// initTableDef has built the definition before any handle is created. Each name must
            /// match one there.
            /// </summary>
            public static readonly IntegerColumn UIPREFNUM = DatabaseColumn.Create<IntegerColumn>("uiprefnum", _tableDef);
            public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
            public static readonly IntegerColumn DPTNUM = DatabaseColumn.Create<IntegerColumn>("dptnum", _tableDef);
            public static readonly IntegerColumn DEFTABNUM = DatabaseColumn.Create<IntegerColumn>("deftabnum", _tableDef);
            public static readonly IntegerColumn CHTREVNUM = DatabaseColumn.Create<IntegerColumn>("chtrevnum", _tableDef);
            /// <summary>
            /// revisiondate is the only date column, typed to match DataType.DateTime in
            /// initTableDef and the System.DateTime property.
            /// </summary>
            public static readonly DateTimeColumn REVISIONDATE = DatabaseColumn.Create<DateTimeColumn>("revisiondate", _tableDef);
            public static readonly IntegerColumn CONTEXTID = DatabaseColumn.Create<IntegerColumn>("contextid", _tableDef);
            /// <summary>
            /// All keeps the seven handles in the same order as the column array and the map
            /// delegate, so a new column belongs in all three places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UIPREFNUM, FACILITYNUM, DPTNUM, DEFTABNUM, CHTREVNUM, REVISIONDATE, CONTEXTID});
        }
        
        /// <summary>
        /// This class provides a definition of just the names of the columns of the uipref table.
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// Compile-time copies of the column names. Callers in other assemblies keep the old
            /// string until they are rebuilt.
            /// </summary>
            public const string UIPREFNUM = "uiprefnum";
            public const string FACILITYNUM = "facilitynum";
            public const string DPTNUM = "dptnum";
            public const string DEFTABNUM = "deftabnum";
            public const string CHTREVNUM = "chtrevnum";
            public const string REVISIONDATE = "revisiondate";
            public const string CONTEXTID = "contextid";
        }
        
        /// <summary>
        /// Aliases for the field properties of this data object type (uipref).
        /// </summary>
        /// <returns name="uiprefnum">Unique number used to generate name.<returns>
        /// <returns name="facilitynum">Facility.<returns>
        /// <returns name="dptnum">Department.<returns>
        /// <returns name="deftabnum">Default tab.<returns>
        /// <returns name="chtrevnum">Version of this data.<returns>
        /// <returns name="revisiondate">Revision date.<returns>
        /// <returns name="contextid">AccessOR contextid specifier.<returns>
        public long uiprefnum {
            get {
                return this._uiprefnum;
            }
            // Each setter here passes its backing field by ref with the column name, so the base
            // class writes it. The getters return the field directly.
            set {
                base.setFieldIfDifferent(ref this._uiprefnum, value, "uiprefnum");
            }
        }
        public long facilitynum {
            get {
                return this._facilitynum;
            }
            set {
                base.setFieldIfDifferent(ref this._facilitynum, value, "facilitynum");
            }
        }
        public long dptnum {
            get {
                return this._dptnum;
            }
            set {
                base.setFieldIfDifferent(ref this._dptnum, value, "dptnum");
            }
        }
        public long deftabnum {
            get {
                return this._deftabnum;
            }
            set {
                base.setFieldIfDifferent(ref this._deftabnum, value, "deftabnum");
            }
        }
        public long chtrevnum {
            get {
                return this._chtrevnum;
            }
            set {
                base.setFieldIfDifferent(ref this._chtrevnum, value, "chtrevnum");
            }
        }
        public System.DateTime revisiondate {
            get {
                return this._revisiondate;
            }
            set {
                base.setFieldIfDifferent(ref this._revisiondate, value, "revisiondate");
            }
        }
        public long contextid {
            get {
                return this._contextid;
            }
            set {
                base.setFieldIfDifferent(ref this._contextid, value, "contextid");
            }
        }
        
        /// <summary>
        /// Caches the class name on first read, here "uipref". It is taken from the type, not from
        /// the literal in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(uipref).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Maps this object's properties to the constructor query.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The delegate captures this, so each run of the mapper reads and writes this
            // instance's seven fields in column order.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref this._uiprefnum, Columns.UIPREFNUM);
                    objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
                    objectMapper.MapColumn(ref this._dptnum, Columns.DPTNUM);
                    objectMapper.MapColumn(ref this._deftabnum, Columns.DEFTABNUM);
                    objectMapper.MapColumn(ref this._chtrevnum, Columns.CHTREVNUM);
                    objectMapper.MapColumn(ref this._revisiondate, Columns.REVISIONDATE);
                    objectMapper.MapColumn(ref this._contextid, Columns.CONTEXTID);
                });
        }
        
        public override void SetMaxnumKey(string dataSourceName) {
            // An unset long is zero, so only an object without a key gets a generated one. Any
            // nonzero uiprefnum, for example one already assigned, is left alone.
            if ((this.uiprefnum == 0)) {
                // Goes through the property so the new key passes through setFieldIfDifferent.
                this.uiprefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UIPrefNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef() {
            // uiprefnum is the only primary column and the only one with a nonzero MaxNumKey. No
            // column is an identity, so the key comes from SetMaxnumKey.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new ColumnDefinition("uiprefnum", DataType.Integer) { Property = "_uiprefnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 188 },
                    new ColumnDefinition("facilitynum", DataType.Integer) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("dptnum", DataType.Integer) { Property = "_dptnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("deftabnum", DataType.Integer) { Property = "_deftabnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("chtrevnum", DataType.Integer) { Property = "_chtrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("revisiondate", DataType.DateTime) { Property = "_revisiondate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("contextid", DataType.Integer) { Property = "_contextid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
            // An empty index array is passed, so no index, not even one on the primary key
            // uiprefnum, is declared in this definition.
            return new TableDefinition("uipref", columns, new IndexDefinition[0], DbSpace.Index_DBSPACE, typeof(uipref), "dranerel");
        }
        
        /// <summary>
        /// revisiondate starts from the shared default date in Default rather than the zero
        /// DateTime.
        /// </summary>
        private System.DateTime _revisiondate = Default.ONBASE_DEFAULT_DATETIME;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Built once at type initialization and shared by every instance and by Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private long _uiprefnum;
        private long _facilitynum;
        private long _dptnum;
        private long _deftabnum;
        private long _chtrevnum;
        private long _contextid;
        private static string _tableName;
    }
}
