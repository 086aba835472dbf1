using System;
using Meldanix.Data;
namespace FenteLor 
{
    /// <summary>
    /// Maps autodelrulexdg, which records which disk group, physical platter and range of logical
    /// platters a deletion rule covers. There is no primary key, so one rule can have many rows,
    /// and duplicate rows are not blocked by any index.
    /// </summary>
    [Serializable]
    public sealed class autodelrulexdg : DataObject {

        /// <summary>
        /// Returns the database table definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return autodelrulexdg._tableDef; }

        private long _autodelrulenum;
        private long _diskgroupnum;
        private long _physicalplatternum;
        /// <summary>
        /// The start and end values bound a range of logical platters. Nothing in this class checks
        /// that start is not greater than end.
        /// </summary>
        private long _logicalplatternumstart;
        private long _logicalplatternumend;
        /// <summary>
        /// The cached table name comes from the class name.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long autodelrulenum 
        {
            get { return this._autodelrulenum; }
            set { this.setFieldIfDifferent<long>(ref _autodelrulenum, value, ColumnNames.AUTODELRULENUM); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long diskgroupnum 
        {
            get { return this._diskgroupnum; }
            set { this.setFieldIfDifferent<long>(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long physicalplatternum 
        {
            get { return this._physicalplatternum; }
            set { this.setFieldIfDifferent<long>(ref _physicalplatternum, value, ColumnNames.PHYSICALPLATTERNUM); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long logicalplatternumstart 
        {
            get { return this._logicalplatternumstart; }
            set { this.setFieldIfDifferent<long>(ref _logicalplatternumstart, value, ColumnNames.LOGICALPLATTERNUMSTART); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long logicalplatternumend 
        {
            get { return this._logicalplatternumend; }
            set { this.setFieldIfDifferent<long>(ref _logicalplatternumend, value, ColumnNames.LOGICALPLATTERNUMEND); }
        }

        /// <summary> Table Name (not including any prefix)</summary>
        public static string TableName 
        {
            get { return autodelrulexdg._tableName ?? (autodelrulexdg._tableName = typeof(autodelrulexdg).Name); }
        }

        /// <summary>
        /// This defines the mapping between this object and the underlying DatabaseColumns.
        ///
        /// If you change a column in the class, you must make a corresponding change in TableDefinition.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapped fields must match the Property names in initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _autodelrulenum, Columns.AUTODELRULENUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
                objectMapper.MapColumn(ref _logicalplatternumstart, Columns.LOGICALPLATTERNUMSTART);
                objectMapper.MapColumn(ref _logicalplatternumend, Columns.LOGICALPLATTERNUMEND);
            });
        }

        /// <summary>Sets the value for a MaxNumKey, if applicable.</summary>
        public override void SetMaxnumKey(string dataSourceName){
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #region Initialization Code
        /// <summary>
        /// No column is primary and every MaxNumKey is zero, so no key is ever generated for this
        /// table. The caller supplies every value.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] _colDefs = new ColumnDefinition[]{
                new ColumnDefinition("autodelrulenum", DataType.Integer){
                    Property="_autodelrulenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("diskgroupnum", DataType.Integer){
                    Property="_diskgroupnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("physicalplatternum", DataType.Integer){
                    Property="_physicalplatternum", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("logicalplatternumstart", DataType.Integer){
                    Property="_logicalplatternumstart", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("logicalplatternumend", DataType.Integer){
                    Property="_logicalplatternumend", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
            };
            // Both indexes are non-unique: one finds the rows for a rule, the other the rows for a
            // disk group. They refer to columns by array position, so reordering _colDefs changes
            // which column each index covers.
            IndexDefinition[] _indexDefs = new IndexDefinition[]{
                new IndexDefinition("autodelrulexdg1", new ColumnDefinition[]{ _colDefs[0] }, DbSpace.ExtData),
                new IndexDefinition("autodelrulexdg2", new ColumnDefinition[]{ _colDefs[1] }, DbSpace.ExtData),
            };
            // The table and its indexes are placed in ExtData, the same space as autodelrule.
            return new TableDefinition("autodelrulexdg", _colDefs, _indexDefs, DbSpace.ExtData, typeof(FenteLor.autodelrulexdg), "dranerel");
        }

        /// <summary>
        /// The static table definition must exist before Columns reads it during its own
        /// initialization.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion Initialization Code
        /// <summary>
        /// Provides a list of columns in this table, and their corresponding getters.
        /// 
        /// Example Usage: Columns.AUTODELRULENUM
        /// </summary>
        public static class Columns {

            /// <summary>Alias for autodelrulexdg.autodelrulenum</summary>
            public static readonly IntegerColumn AUTODELRULENUM = DatabaseColumn.Create<IntegerColumn>("autodelrulenum", _tableDef);

            /// <summary>Alias for autodelrulexdg.diskgroupnum</summary>
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);

            /// <summary>Alias for autodelrulexdg.physicalplatternum</summary>
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);

            /// <summary>Alias for autodelrulexdg.logicalplatternumstart</summary>
            public static readonly IntegerColumn LOGICALPLATTERNUMSTART = DatabaseColumn.Create<IntegerColumn>("logicalplatternumstart", _tableDef);

            /// <summary>Alias for autodelrulexdg.logicalplatternumend</summary>
            public static readonly IntegerColumn LOGICALPLATTERNUMEND = DatabaseColumn.Create<IntegerColumn>("logicalplatternumend", _tableDef);

            /// <summary> Contains all the Columns in autodelrulexdg.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                                                                        AUTODELRULENUM,DISKGROUPNUM,PHYSICALPLATTERNUM,LOGICALPLATTERNUMSTART,LOGICALPLATTERNUMEND
            );
        }

        /// <summary>
        /// These constants are the names the setters pass when a field changes, and they must match
        /// initTableDef.
        /// </summary>
        public static class ColumnNames {

            /// <summary>Name of autodelrulexdg.autodelrulenum.</summary>
            public const string AUTODELRULENUM = "autodelrulenum";

            /// <summary>Name of autodelrulexdg.diskgroupnum.</summary>
            public const string DISKGROUPNUM = "diskgroupnum";

            /// <summary>Name of autodelrulexdg.physicalplatternum.</summary>
            public const string PHYSICALPLATTERNUM = "physicalplatternum";

            /// <summary>Name of autodelrulexdg.logicalplatternumstart.</summary>
            public const string LOGICALPLATTERNUMSTART = "logicalplatternumstart";

            /// <summary>Name of autodelrulexdg.logicalplatternumend.</summary>
            public const string LOGICALPLATTERNUMEND = "logicalplatternumend";
        }
    }
}
