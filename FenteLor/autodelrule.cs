using System;
using Meldanix.Data;
namespace FenteLor 
{
    /// <summary>
    /// Maps one row of autodelrule: a deletion rule with a name, type, threshold and disabled flag.
    /// Its key is referenced by autodelrulexdg and autodeljobhistory through autodelrulenum.
    /// </summary>
    [Serializable]
    public sealed class autodelrule : DataObject {

        /// <summary>
        /// Returns the database table definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return autodelrule._tableDef; }

        private long _autodelrulenum;
        /// <summary>
        /// Rule names start at the shared schema default string instead of null. The column is
        /// Char(50), so longer names cannot be stored as given.
        /// </summary>
        private string _rulename =  FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _ruletype;
        private long _threshold;
        /// <summary>
        /// disabled is stored as an integer column, not a boolean. Code reading it compares
        /// numbers.
        /// </summary>
        private long _disabled;
        private static string _tableName;

        public long autodelrulenum 
        {
            get { return this._autodelrulenum; }
            set { this.setFieldIfDifferent<long>(ref _autodelrulenum, value, ColumnNames.AUTODELRULENUM); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public string rulename 
        {
            get { return this._rulename; }
            set { this.setFieldIfDifferent<string>(ref _rulename, value, ColumnNames.RULENAME); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long ruletype 
        {
            get { return this._ruletype; }
            set { this.setFieldIfDifferent<long>(ref _ruletype, value, ColumnNames.RULETYPE); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long threshold 
        {
            get { return this._threshold; }
            set { this.setFieldIfDifferent<long>(ref _threshold, value, ColumnNames.THRESHOLD); }
        }
        /// <summary>
        /// The maximum length has no meaning in an object.
        /// </summary>
        public long disabled 
        {
            get { return this._disabled; }
            set { this.setFieldIfDifferent<long>(ref _disabled, value, ColumnNames.DISABLED); }
        }

        /// <summary> Table Name (not including any prefix)</summary>
        public static string TableName 
        {
            // The table name is cached from the class name, so a rename changes the table the
            // class maps to.
            get { return autodelrule._tableName ?? (autodelrule._tableName = typeof(autodelrule).Name); }
        }

        /// <summary>
        /// This defines the mapping between this object and the underlying DatabaseColumns.
        ///
        /// If you change a column in the class, you must make a corresponding change in TableDefinition.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Every field mapped here needs a column in initTableDef with the same Property name.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _autodelrulenum, Columns.AUTODELRULENUM);
                objectMapper.MapColumn(ref _rulename, Columns.RULENAME);
                objectMapper.MapColumn(ref _ruletype, Columns.RULETYPE);
                objectMapper.MapColumn(ref _threshold, Columns.THRESHOLD);
                objectMapper.MapColumn(ref _disabled, Columns.DISABLED);
            });
        }

        /// <summary>Sets the value for a MaxNumKey, if applicable.</summary>
        public override void SetMaxnumKey(string dataSourceName){
            // A key is only generated when the rule number is still zero. A rule that already has
            // a number keeps it.
            if (autodelrulenum == 0)
            {
                // This uses the legacy counter for rule numbers, which is tied to MaxNumKey 1330.
                // That counter is separate from job history's 1329, so rules and jobs are numbered
                // independently.
                this.autodelrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.AutoDeleteRuleNum);
            }
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #region Initialization Code
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] _colDefs = new ColumnDefinition[]{
                new ColumnDefinition("autodelrulenum", DataType.Integer){
                    // This is the primary, generated key column. The unique index autodelrule1
                    // enforces one row per rule number.
                    Property="_autodelrulenum", IsPrimary=true, IsIdentity=false, MaxNumKey=1330,
                },
                new ColumnDefinition("rulename", DataType.Char, 50){
                    Property="_rulename", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("ruletype", DataType.Integer){
                    Property="_ruletype", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("threshold", DataType.Integer){
                    Property="_threshold", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
                new ColumnDefinition("disabled", DataType.Integer){
                    Property="_disabled", IsPrimary=false, IsIdentity=false, MaxNumKey=0,
                },
            };
            // The only index is the unique one on the rule number. Lookups by name or type have no
            // index.
            IndexDefinition[] _indexDefs = new IndexDefinition[]{
                new IndexDefinition("autodelrule1", new ColumnDefinition[]{ _colDefs[0] }, DbSpace.ExtData){
                    IsUnique= true,
                },
            };
            // The table and its index are placed in the ExtData space.
            return new TableDefinition("autodelrule", _colDefs, _indexDefs, DbSpace.ExtData, typeof(FenteLor.autodelrule), "dranerel");
        }

        /// <summary>
        /// The table definition is built in the static initializer, before Columns creates its
        /// column objects from it.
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

            /// <summary>Alias for autodelrule.autodelrulenum</summary>
            public static readonly IntegerColumn AUTODELRULENUM = DatabaseColumn.Create<IntegerColumn>("autodelrulenum", _tableDef);

            /// <summary>Alias for autodelrule.rulename</summary>
            public static readonly CharColumn RULENAME = DatabaseColumn.Create<CharColumn>("rulename", _tableDef);

            /// <summary>Alias for autodelrule.ruletype</summary>
            public static readonly IntegerColumn RULETYPE = DatabaseColumn.Create<IntegerColumn>("ruletype", _tableDef);

            /// <summary>Alias for autodelrule.threshold</summary>
            public static readonly IntegerColumn THRESHOLD = DatabaseColumn.Create<IntegerColumn>("threshold", _tableDef);

            /// <summary>Alias for autodelrule.disabled</summary>
            public static readonly IntegerColumn DISABLED = DatabaseColumn.Create<IntegerColumn>("disabled", _tableDef);

            /// <summary> Contains all the Columns in autodelrule.</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                                                                        AUTODELRULENUM,RULENAME,RULETYPE,THRESHOLD,DISABLED
            );
        }

        public static class ColumnNames {

            /// <summary>Name of autodelrule.autodelrulenum.</summary>
            public const string AUTODELRULENUM = "autodelrulenum";

            /// <summary>Name of autodelrule.rulename.</summary>
            public const string RULENAME = "rulename";

            /// <summary>Name of autodelrule.ruletype.</summary>
            public const string RULETYPE = "ruletype";

            /// <summary>Name of autodelrule.threshold.</summary>
            public const string THRESHOLD = "threshold";

            /// <summary>Name of autodelrule.disabled.</summary>
            public const string DISABLED = "disabled";
        }
    }
}
