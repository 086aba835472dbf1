using System;
using Meldanix.Data;
namespace FenteLor 
{
    /// <summary>
    /// Maps autodeltask, which adds parallelism and flags to a scheduled task, identified by
    /// schedtasknum. The class defines no primary key, so uniqueness per task is not enforced here.
    /// </summary>
    [Serializable]
    public sealed class autodeltask : DataObject {

        /// <summary>
        /// Returns the database table definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return autodeltask._tableDef; }

        private long _schedtasknum;
        /// <summary>
        /// parallelism and flags are plain integers with no range or bit checks in this class.
        /// </summary>
        private long _parallelism;
        private long _flags;
        private static string _tableName;

        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long schedtasknum 
        {
            get { return this._schedtasknum; }
            set { this.setFieldIfDifferent<long>(ref _schedtasknum, value, ColumnNames.SCHEDTASKNUM); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long parallelism 
        {
            get { return this._parallelism; }
            set { this.setFieldIfDifferent<long>(ref _parallelism, value, ColumnNames.PARALLELISM); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long flags 
        {
            get { return this._flags; }
            set { this.setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS); }
        }

        /// <summary> Table Name (not including any prefix)</summary>
        public static string TableName 
        {
            // The table name is cached from the class name.
            get { return autodeltask._tableName ?? (autodeltask._tableName = typeof(autodeltask).Name); }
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
                objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
                objectMapper.MapColumn(ref _parallelism, Columns.PARALLELISM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>Sets the value for a MaxNumKey, if applicable.</summary>
        public override void SetMaxnumKey(string dataSourceName){
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #region Initialization Code
        /// <summary>
        /// Every column has MaxNumKey zero and none is primary, so SetMaxnumKey has nothing to fill
        /// in. schedtasknum must be set by the caller.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] _colDefs = new ColumnDefinition[]{
                new ColumnDefinition("schedtasknum", DataType.Integer){
                    Property="_schedtasknum", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("parallelism", DataType.Integer){
                    Property="_parallelism", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("flags", DataType.Integer){
                    Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
            };
            // The index on schedtasknum is non-unique. Two rows for the same task can exist.
            IndexDefinition[] _indexDefs = new IndexDefinition[]{
                new IndexDefinition("autodeltask1", new ColumnDefinition[]{ _colDefs[0] }, DbSpace.ExtData),
            };
            // The table and its index live in ExtData.
            return new TableDefinition("autodeltask", _colDefs, _indexDefs, DbSpace.ExtData, typeof(FenteLor.autodeltask), "dranerel");
        }

        /// <summary>
        /// The table definition is built once, statically, before Columns uses it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion Initialization Code
        /// <summary>
        /// Provides a list of columns in this table, and their corresponding getters.
        /// 
        /// Example Usage: Columns.SCHEDTASKNUM
        /// </summary>
        public static class Columns {

            /// <summary>Alias for autodeltask.schedtasknum</summary>
            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);

            /// <summary>Alias for autodeltask.parallelism</summary>
            public static readonly IntegerColumn PARALLELISM = DatabaseColumn.Create<IntegerColumn>("parallelism", _tableDef);

            /// <summary>Alias for autodeltask.flags</summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary> Contains all the Columns in autodeltask.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                                                                        SCHEDTASKNUM,PARALLELISM,FLAGS
            );
        }

        public static class ColumnNames {

            /// <summary>Name of autodeltask.schedtasknum.</summary>
            public const string SCHEDTASKNUM = "schedtasknum";

            /// <summary>Name of autodeltask.parallelism.</summary>
            public const string PARALLELISM = "parallelism";

            /// <summary>Name of autodeltask.flags.</summary>
            public const string FLAGS = "flags";
        }
    }
}
