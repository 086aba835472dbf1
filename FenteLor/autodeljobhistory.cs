/*
 * Maps one row of the autodeljobhistory table to a serializable object whose eight private fields
 * hold the column values, with properties that route every change through setFieldIfDifferent. A
 * static TableDefinition, built once by initTableDef, describes the columns and indexes.
 * GetTableDefinition returns it, and the nested Columns class creates its typed column handles
 * from that same definition, so _tableDef must exist before Columns is first used.
 * InitializeColumns binds each field by reference to its column handle. SetMaxnumKey fills the
 * primary key from KeyGenerator only while it is still zero.
 */
using System;
using Meldanix.Data;
namespace FenteLor 
{
    [Serializable]
    public sealed class autodeljobhistory : DataObject {

        /// <summary>
        /// Returns the database table definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return autodeljobhistory._tableDef; }

        /// <summary>
        /// Primary key value; zero means no key has been assigned yet, which is the condition
        /// SetMaxnumKey tests.
        /// </summary>
        private long _autodeljobhistnum;
        private long _autodelrulenum;
        private long _diskgroupnum;
        private long _logicalplatternum;
        private long _physicalplatternum;
        /// <summary>
        /// Both date fields start at the shared default constant rather than default(DateTime), so
        /// a new row carries that value until a caller sets a real time.
        /// </summary>
        private System.DateTime _timequeued = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _timefinished = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _approvedby;
        /// <summary>
        /// Filled lazily by TableName on first read, then reused.
        /// </summary>
        private static string _tableName;

        public long autodeljobhistnum 
        {
            get { return this._autodeljobhistnum; }
            // Each setter passes the field by reference plus a ColumnNames constant; that constant
            // is the same string used for the column in initTableDef, so renaming a column means
            // editing both places.
            set { this.setFieldIfDifferent<long>(ref _autodeljobhistnum, value, ColumnNames.AUTODELJOBHISTNUM); }
        }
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
        public long logicalplatternum 
        {
            get { return this._logicalplatternum; }
            set { this.setFieldIfDifferent<long>(ref _logicalplatternum, value, ColumnNames.LOGICALPLATTERNUM); }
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
        /// Set when the job is queued; a row that has not been given a time keeps the shared
        /// default from the field initializer.
        /// </summary>
        public System.DateTime timequeued 
        {
            get { return this._timequeued; }
            set { this.setFieldIfDifferent<System.DateTime>(ref _timequeued, value, ColumnNames.TIMEQUEUED); }
        }
        public System.DateTime timefinished 
        {
            get { return this._timefinished; }
            set { this.setFieldIfDifferent<System.DateTime>(ref _timefinished, value, ColumnNames.TIMEFINISHED); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long approvedby 
        {
            get { return this._approvedby; }
            set { this.setFieldIfDifferent<long>(ref _approvedby, value, ColumnNames.APPROVEDBY); }
        }

        /// <summary> Table Name (not including any prefix)</summary>
        public static string TableName 
        {
            // The null-coalescing assignment computes the type name once and caches it; it yields
            // "autodeljobhistory", matching the literal passed to the TableDefinition. Concurrent
            // first calls would each store the same string.
            get { return autodeljobhistory._tableName ?? (autodeljobhistory._tableName = typeof(autodeljobhistory).Name); }
        }

        /// <summary>
        /// This defines the mapping between this object and the underlying DatabaseColumns.
        ///
        /// If you change a column in the class, you must make a corresponding change in TableDefinition.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The registered lambda maps fields in the same order as the column definitions;
            // because each field goes by ref, the mapper works directly on this instance's
            // storage. Adding a column requires a field, a property, a line here, a
            // ColumnDefinition, a Columns entry and a ColumnNames constant.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _autodeljobhistnum, Columns.AUTODELJOBHISTNUM);
                objectMapper.MapColumn(ref _autodelrulenum, Columns.AUTODELRULENUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
                objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
                objectMapper.MapColumn(ref _timequeued, Columns.TIMEQUEUED);
                objectMapper.MapColumn(ref _timefinished, Columns.TIMEFINISHED);
                objectMapper.MapColumn(ref _approvedby, Columns.APPROVEDBY);
            });
        }

        /// <summary>Sets the value for a MaxNumKey, if applicable.</summary>
        public override void SetMaxnumKey(string dataSourceName){
            // Zero is the "unassigned" sentinel: a new object with autodeljobhistnum 0 gets a
            // generated key, while one already set to, say, 42 keeps 42 and no key is consumed.
            if (autodeljobhistnum == 0)
            {
                // Assigning through the property rather than the field keeps the new key under the
                // same setFieldIfDifferent handling as any other change.
                this.autodeljobhistnum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.AutoDeleteJobHistoryNum);
            }
        }
        /// <summary>
        /// Returning false leaves key generation on the standard path, with SetMaxnumKey supplying
        /// the key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #region Initialization Code
        /// <summary>
        /// The array order matters because the indexes below pick columns by position: 0 is
        /// autodeljobhistnum, 2 diskgroupnum, 3 logicalplatternum and 6 timefinished.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] _colDefs = new ColumnDefinition[]{
                new ColumnDefinition("autodeljobhistnum", DataType.Integer){
                    // The only column marked primary and the only one with a nonzero MaxNumKey;
                    // all others use 0.
                    Property="_autodeljobhistnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1329,
                },
                new ColumnDefinition("autodelrulenum", DataType.Integer){
                    Property="_autodelrulenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("diskgroupnum", DataType.Integer){
                    Property="_diskgroupnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("logicalplatternum", DataType.Integer){
                    Property="_logicalplatternum", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("physicalplatternum", DataType.Integer){
                    Property="_physicalplatternum", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("timequeued", DataType.DateTime){
                    Property="_timequeued", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("timefinished", DataType.DateTime){
                    Property="_timefinished", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("approvedby", DataType.Integer){
                    Property="_approvedby", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
            };
            // Cloning lets the index sort descending without changing the shared timefinished
            // definition still held in _colDefs and used by the table itself.
            ColumnDefinition _timefinishedDesc = (ColumnDefinition)_colDefs[6].Clone();
            _timefinishedDesc.IndexSortDirection = OrderType.Descending;
            // Three indexes: a unique one on the key, a composite on diskgroupnum then
            // logicalplatternum, and a descending one on timefinished.
            IndexDefinition[] _indexDefs = new IndexDefinition[]{
                new IndexDefinition("autodeljobhistory1", new ColumnDefinition[]{ _colDefs[0] }, DbSpace.Data){
                    // Uniqueness is declared only on the key index; the other two allow repeated
                    // values.
                    IsUnique= true,
                },
                new IndexDefinition("autodeljobhistory2", new ColumnDefinition[]{ _colDefs[2], _colDefs[3] }, DbSpace.Data),
                new IndexDefinition("autodeljobhistory3", new ColumnDefinition[]{ _timefinishedDesc }, DbSpace.Data),
            };
            // Combines the columns, indexes, storage space and mapped type; the final string
            // argument is passed through unchanged.
            return new TableDefinition("autodeljobhistory", _colDefs, _indexDefs, DbSpace.Data, typeof(FenteLor.autodeljobhistory), "dranerel");
        }

        /// <summary>
        /// Runs initTableDef once, when the static fields are initialized; Columns reads this
        /// field, so its handles depend on this initializer having run.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion Initialization Code
        /// <summary>
        /// Provides a list of columns in this table, and their corresponding getters.
        /// 
        /// Example Usage: Columns.AUTODELJOBHISTNUM
        /// </summary>
        public static class Columns {

            /// <summary>Alias for autodeljobhistory.autodeljobhistnum</summary>
            public static readonly IntegerColumn AUTODELJOBHISTNUM = DatabaseColumn.Create<IntegerColumn>("autodeljobhistnum", _tableDef);

            /// <summary>Alias for autodeljobhistory.autodelrulenum</summary>
            public static readonly IntegerColumn AUTODELRULENUM = DatabaseColumn.Create<IntegerColumn>("autodelrulenum", _tableDef);

            /// <summary>Alias for autodeljobhistory.diskgroupnum</summary>
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);

            /// <summary>Alias for autodeljobhistory.logicalplatternum</summary>
            public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);

            /// <summary>Alias for autodeljobhistory.physicalplatternum</summary>
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);

            /// <summary>Alias for autodeljobhistory.timequeued</summary>
            public static readonly DateTimeColumn TIMEQUEUED = DatabaseColumn.Create<DateTimeColumn>("timequeued", _tableDef);

            /// <summary>Alias for autodeljobhistory.timefinished</summary>
            public static readonly DateTimeColumn TIMEFINISHED = DatabaseColumn.Create<DateTimeColumn>("timefinished", _tableDef);

            /// <summary>Alias for autodeljobhistory.approvedby</summary>
            public static readonly IntegerColumn APPROVEDBY = DatabaseColumn.Create<IntegerColumn>("approvedby", _tableDef);

            /// <summary> Contains all the Columns in autodeljobhistory.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                                                                        AUTODELJOBHISTNUM,AUTODELRULENUM,DISKGROUPNUM,LOGICALPLATTERNUM,PHYSICALPLATTERNUM,TIMEQUEUED,TIMEFINISHED,APPROVEDBY
            );
        }

        /// <summary>
        /// Compile-time constants used by the property setters; they repeat the names in
        /// initTableDef and Columns, so all three must stay in step.
        /// </summary>
        public static class ColumnNames {

            /// <summary>Name of autodeljobhistory.autodeljobhistnum.</summary>
            public const string AUTODELJOBHISTNUM = "autodeljobhistnum";

            /// <summary>Name of autodeljobhistory.autodelrulenum.</summary>
            public const string AUTODELRULENUM = "autodelrulenum";

            /// <summary>Name of autodeljobhistory.diskgroupnum.</summary>
            public const string DISKGROUPNUM = "diskgroupnum";

            /// <summary>Name of autodeljobhistory.logicalplatternum.</summary>
            public const string LOGICALPLATTERNUM = "logicalplatternum";

            /// <summary>Name of autodeljobhistory.physicalplatternum.</summary>
            public const string PHYSICALPLATTERNUM = "physicalplatternum";

            /// <summary>Name of autodeljobhistory.timequeued.</summary>
            public const string TIMEQUEUED = "timequeued";

            /// <summary>Name of autodeljobhistory.timefinished.</summary>
            public const string TIMEFINISHED = "timefinished";

            /// <summary>Name of autodeljobhistory.approvedby.</summary>
            public const string APPROVEDBY = "approvedby";
        }
    }
}
