using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Object representing a row in database table dicomtag.
	/// </summary>
    [Serializable]
    public sealed class dicomtag : DataObject
    {
        /// <summary>
        /// The group, element and component fields are stored as plain longs. No range check is
        /// done here, so any long value is accepted.
        /// </summary>
        private long _dicomtagnum;
        private long _dicomtaggroup;
        private long _dicomtagelement;
        private long _dicomtagcomponent;
        private long _dicomlevel;
        private long _defaulttagstorage;
        private long _flags;
        private long _dicomtagvaluetype;
        private static string _tableName;

        /// <summary>
        /// Get the metadata definition for the base table
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // One static definition serves every dicomtag instance.
            return _tableDef;
        }

        #region Field Accessors

        /// <summary>
        /// Class property to get and set dicomtag.<c>dicomtagnum</c> value.
        /// </summary>
        public long dicomtagnum
        {
            get { return _dicomtagnum; }
            // A manually set nonzero dicomtagnum prevents SetMaxnumKey from generating one.
            set { base.setFieldIfDifferent(ref _dicomtagnum, value, "dicomtagnum"); }
        }
 
        /// <summary>
        /// Class property to get and set dicomtag.<c>dicomtagname</c> value.
        /// </summary>
        public string dicomtagname
        {
            get { return _dicomtagname; }
            // The string key must equal the column name "dicomtagname" used in initTableDef and
            // Columns.
            set { base.setFieldIfDifferent(ref _dicomtagname, value, "dicomtagname"); }
        }

        /// <summary>
        /// Class property to get and set dicomtag.<c>dicomtaggroup</c> value.
        /// </summary>
        public long dicomtaggroup
        {
            get { return _dicomtaggroup; }
            // The setter passes the value through unchanged, so validation of group values is left
            // to the callers.
            set { base.setFieldIfDifferent(ref _dicomtaggroup, value, "dicomtaggroup"); }
        }

        /// <summary>
        /// Class property to get and set dicomtag.<c>dicomtagelement</c> value.
        /// </summary>
        public long dicomtagelement
        {
            get { return _dicomtagelement; }
            set { base.setFieldIfDifferent(ref _dicomtagelement, value, "dicomtagelement"); }
        }

        /// <summary>
        /// Class property to get and set dicomtag.<c>dicomtagcomponent</c> value.
        /// </summary>
        public long dicomtagcomponent
        {
            get { return _dicomtagcomponent; }
            set { base.setFieldIfDifferent(ref _dicomtagcomponent, value, "dicomtagcomponent"); }
        }

        /// <summary>
        /// Class property to get and set dicomtag.<c>dicomlevel</c> value.
        /// </summary>
        public long dicomlevel
        {
            get { return _dicomlevel; }
            set { base.setFieldIfDifferent(ref _dicomlevel, value, "dicomlevel"); }
        }

        /// <summary>
        /// Class property to get and set dicomtag.<c>defaulttagstorage</c> value.
        /// </summary>
        public long defaulttagstorage
        {
            get { return _defaulttagstorage; }
            set { base.setFieldIfDifferent(ref _defaulttagstorage, value, "defaulttagstorage"); }
        }

        /// <summary>
        /// Class property to get and set dicomtag.<c>flags</c> value.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Class property to get and set dicomtag.<c>dicomtagvaluetype</c> value.
        /// </summary>
        public long dicomtagvaluetype
        {
            get { return _dicomtagvaluetype; }
            set { base.setFieldIfDifferent(ref _dicomtagvaluetype, value, "dicomtagvaluetype"); }
        }
        #endregion

        #region Dynamic Column Support

        /// <summary>
        /// Static property to get the data source (table) name, taken from the type name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The lazy fill has no lock. Concurrent first reads store the identical type name.
                if (_tableName == null)
                    _tableName = typeof(dicomtag).Name;
                return _tableName;
            }
        }
        #endregion

        #region Column Definitions

        /// <summary>
        /// Maps the columns and DB assigned values into the object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Field mapping, the column array and Columns.All list the same nine columns in the
            // same order. Keep them aligned when editing.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _dicomtagnum, Columns.DICOMTAGNUM);
                // _dicomtagname is mapped like the rest. Until a row is read or set, it holds the
                // default from line 764.
                objectMapper.MapColumn(ref _dicomtagname, Columns.DICOMTAGNAME);
                objectMapper.MapColumn(ref _dicomtaggroup, Columns.DICOMTAGGROUP);
                objectMapper.MapColumn(ref _dicomtagelement, Columns.DICOMTAGELEMENT);
                objectMapper.MapColumn(ref _dicomtagcomponent, Columns.DICOMTAGCOMPONENT);
                objectMapper.MapColumn(ref _dicomlevel, Columns.DICOMLEVEL);
                objectMapper.MapColumn(ref _defaulttagstorage, Columns.DEFAULTTAGSTORAGE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _dicomtagvaluetype, Columns.DICOMTAGVALUETYPE);
            });
        }

        /// <summary>
        /// Set MaxNum KEY field by creating a new ID for this table.
        /// This is a no-op for tables without a MaxNum key.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
            // Zero means no key has been assigned yet. Existing keys, including negative ones, are
            // left alone, so repeated calls draw at most one key.
            if (dicomtagnum == 0)
            {
                // The key is drawn from the legacy generator for the given data source under
                // LegacyKeys.DiacomTagNum. That spelling must match the member as declared.
                // The key is set through the property so that the change is tracked like any other
                // field edit.
                dicomtagnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DiacomTagNum);
            }
        }


        /// <summary>
        /// Defines whether or not new keys are generated by the object instead of the database.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration
        {
            // False, so new keys rely on the caller running SetMaxnumKey before the insert.
            get { return false; }
        }

        /// <summary>
        /// This is built once by the static initializer of _tableDef. Columns reads _tableDef and
        /// so forces this to run first.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("dicomtagnum", DataType.LongInteger) {
                    // The nonzero MaxNumKey on the primary key ties the column to the legacy
                    // generator used in SetMaxnumKey. The other columns are 0.
                    Property = "_dicomtagnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 965 },
                new ColumnDefinition("dicomtagname", DataType.VarChar, 80) {
                    Property = "_dicomtagname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("dicomtaggroup", DataType.LongInteger) {
                    Property = "_dicomtaggroup", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("dicomtagelement", DataType.LongInteger) {
                    Property = "_dicomtagelement", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("dicomtagcomponent", DataType.LongInteger) {
                    Property = "_dicomtagcomponent", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("dicomlevel", DataType.LongInteger) {
                    Property = "_dicomlevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("defaulttagstorage", DataType.LongInteger) {
                    Property = "_defaulttagstorage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.LongInteger) {
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("dicomtagvaluetype", DataType.LongInteger) {
                    Property = "_dicomtagvaluetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // The unique index uses columns[0], so dicomtagnum must stay first. Uniqueness applies
            // to the key only, so duplicate group/element pairs are not rejected by this index.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("dicomtag1", new ColumnDefinition[] { columns[0] }, DbSpace.Alternate) { IsUnique = true }
             };

            // The table and its index are placed in DbSpace.Alternate.
            return new TableDefinition("dicomtag", columns, indexes,
                DbSpace.Alternate, typeof(dicomtag), "dranerel");
        }

        /// <summary>
        /// Initializers run on every construction wherever they are declared, so a new row's name
        /// starts as the product default string rather than null.
        /// </summary>
        private String _dicomtagname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Static fields are not serialized with instances, so each process rebuilds this
        /// definition through initTableDef.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Static list of all columns as <see cref="DatabaseColumn"/> objectsthat represent
        /// the columns in the table.
        /// These are useful to build indexes, define query filters, etc.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the dicomtag.<c>dicomtagnum</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn DICOMTAGNUM = DatabaseColumn.Create<IntegerColumn>("dicomtagnum", _tableDef);
            /// <summary>
            /// <see cref="CharColumn"/> representing the dicomtag.<c>dicomtagname</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly CharColumn DICOMTAGNAME = DatabaseColumn.Create<CharColumn>("dicomtagname", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the dicomtag.<c>dicomtaggroup</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn DICOMTAGGROUP = DatabaseColumn.Create<IntegerColumn>("dicomtaggroup", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the dicomtag.<c>dicomtagelement</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn DICOMTAGELEMENT = DatabaseColumn.Create<IntegerColumn>("dicomtagelement", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the dicomtag.<c>dicomtagcomponent</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn DICOMTAGCOMPONENT = DatabaseColumn.Create<IntegerColumn>("dicomtagcomponent", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the dicomtag.<c>dicomlevel</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn DICOMLEVEL = DatabaseColumn.Create<IntegerColumn>("dicomlevel", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the dicomtag.<c>defaulttagstorage</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn DEFAULTTAGSTORAGE = DatabaseColumn.Create<IntegerColumn>("defaulttagstorage", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the dicomtag.<c>flags</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the dicomtag.<c>dicomtagvaluetype</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn DICOMTAGVALUETYPE = DatabaseColumn.Create<IntegerColumn>("dicomtagvaluetype", _tableDef);

            /// <summary>
            /// All columns for this table. This object also maintains a count of all columns,
            /// can loop through all columns, support .Except() and .Select() to produce column subsets.
            /// </summary>
            public static readonly AllColumns All = 
                DatabaseColumn.Create(new DatabaseColumn[] { DICOMTAGNUM, DICOMTAGNAME, DICOMTAGGROUP, DICOMTAGELEMENT, DICOMTAGCOMPONENT, DICOMLEVEL, DEFAULTTAGSTORAGE, FLAGS, DICOMTAGVALUETYPE });
        }

        /// <summary>
        /// Simple string constants for the column names in table "dicomtag."
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Constant representing the "dicomtagnum" column in table "dicomtag"
            /// (dicomtag.dicomtagnum).
            /// </summary>
            public const string DICOMTAGNUM = "dicomtagnum";
            /// <summary>
            /// Constant representing the "dicomtagname" column in table "dicomtag"
            /// (dicomtag.dicomtagname).
            /// </summary>
            public const string DICOMTAGNAME = "dicomtagname";
            /// <summary>
            /// Constant representing the "dicomtaggroup" column in table "dicomtag"
            /// (dicomtag.dicomtaggroup).
            /// </summary>
            public const string DICOMTAGGROUP = "dicomtaggroup";
            /// <summary>
            /// Constant representing the "dicomtagelement" column in table "dicomtag"
            /// (dicomtag.dicomtagelement).
            /// </summary>
            public const string DICOMTAGELEMENT = "dicomtagelement";
            /// <summary>
            /// Constant representing the "dicomtagcomponent" column in table "dicomtag"
            /// (dicomtag.dicomtagcomponent).
            /// </summary>
            public const string DICOMTAGCOMPONENT = "dicomtagcomponent";
            /// <summary>
            /// Constant representing the "dicomlevel" column in table "dicomtag"
            /// (dicomtag.dicomlevel).
            /// </summary>
            public const string DICOMLEVEL = "dicomlevel";
            /// <summary>
            /// Constant representing the "defaulttagstorage" column in table "dicomtag"
            /// (dicomtag.defaulttagstorage).
            /// </summary>
            public const string DEFAULTTAGSTORAGE = "defaulttagstorage";
            /// <summary>
            /// Constant representing the "flags" column in table "dicomtag"
            /// (dicomtag.flags).
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// Constant representing the "dicomtagvaluetype" column in table "dicomtag"
            /// (dicomtag.dicomtagvaluetype).
            /// </summary>
            public const string DICOMTAGVALUETYPE = "dicomtagvaluetype";
        }
        #endregion
    }
}
