using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Object representing a row in database table aetemplate.
	/// </summary>
    [Serializable]
    public sealed class aetemplate : DataObject
    {
        /// <summary>
        /// Both the storage template and the description field take part in mapping. _description
        /// is declared further down because it carries an initializer.
        /// </summary>
        private long _aetemplatenum;
        private long _storagetemplatnum;
        private long _viewtemplatenum;
        private long _assigningauthoritynum;
        private long _vnasearchtmplnum;
        private long _flags;
        private long _vnarecontmplnum;
        private static string _tableName;

        /// <summary>
        /// Get the metadata definition for the base table
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // All rows share this one static definition, so a change to initTableDef affects every
            // instance.
            return _tableDef;
        }

        #region Field Accessors

        /// <summary>
        /// Class property to get and set aetemplate.<c>aetemplatenum</c> value.
        /// </summary>
        public long aetemplatenum
        {
            get { return _aetemplatenum; }
            // Setting aetemplatenum by hand to a nonzero value stops SetMaxnumKey from drawing a
            // key for the row.
            set { base.setFieldIfDifferent(ref _aetemplatenum, value, "aetemplatenum"); }
        }

        /// <summary>
        /// Class property to get and set aetemplate.<c>description</c> value.
        /// </summary>
        public string description
        {
            get { return _description; }
            // The string key must match the column name "description" used in initTableDef and
            // Columns.
            set { base.setFieldIfDifferent(ref _description, value, "description"); }
        }

        /// <summary>
        /// Class property to get and set aetemplate.<c>storagetemplatnum</c> value.
        /// </summary>
        public long storagetemplatnum
        {
            get { return _storagetemplatnum; }
            set { base.setFieldIfDifferent(ref _storagetemplatnum, value, "storagetemplatnum"); }
        }

        /// <summary>
        /// Class property to get and set aetemplate.<c>viewtemplatenum</c> value.
        /// </summary>
        public long viewtemplatenum
        {
            get { return _viewtemplatenum; }
            set { base.setFieldIfDifferent(ref _viewtemplatenum, value, "viewtemplatenum"); }
        }

        /// <summary>
        /// Class property to get and set aetemplate.<c>assigningauthoritynum</c> value.
        /// </summary>
        public long assigningauthoritynum
        {
            get { return _assigningauthoritynum; }
            set { base.setFieldIfDifferent(ref _assigningauthoritynum, value, "assigningauthoritynum"); }
        }

        /// <summary>
        /// Class property to get and set aetemplate.<c>vnasearchtmplnum</c> value.
        /// </summary>
        public long vnasearchtmplnum
        {
            get { return _vnasearchtmplnum; }
            set { base.setFieldIfDifferent(ref _vnasearchtmplnum, value, "vnasearchtmplnum"); }
        }

        /// <summary>
        /// Class property to get and set aetemplate.<c>flags</c> value.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Class property to get and set aetemplate.<c>vnarecontmplnum</c> value.
        /// </summary>
        public long vnarecontmplnum
        {
            get { return _vnarecontmplnum; }
            set { base.setFieldIfDifferent(ref _vnarecontmplnum, value, "vnarecontmplnum"); }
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
                // The lazy fill has no lock. Racing first reads still store the same type name.
                if (_tableName == null)
                    _tableName = typeof(aetemplate).Name;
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
            // The mapping list mirrors the column array and Columns.All. Keep all three in step
            // when adding or removing columns.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _aetemplatenum, Columns.AETEMPLATENUM);
                // _description is mapped like the long fields. If a row is never read, it keeps
                // the default given at line 448.
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _storagetemplatnum, Columns.STORAGETEMPLATNUM);
                objectMapper.MapColumn(ref _viewtemplatenum, Columns.VIEWTEMPLATENUM);
                objectMapper.MapColumn(ref _assigningauthoritynum, Columns.ASSIGNINGAUTHORITYNUM);
                objectMapper.MapColumn(ref _vnasearchtmplnum, Columns.VNASEARCHTMPLNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _vnarecontmplnum, Columns.VNARECONTMPLNUM);
            });
        }

        /// <summary>
        /// Set MaxNum KEY field by creating a new ID for this table.
        /// This is a no-op for tables without a MaxNum key.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
            // Zero marks an unassigned key. Any nonzero value, negative ones included, is kept, so
            // calling this twice draws only one key. For example, a new row at 0 receives the
            // generated id, and a second call leaves that id unchanged.
            if (aetemplatenum == 0)
            {
                // The key comes from the legacy generator for the named data source, not from the
                // database, because the column is not an identity column.
                // The assignment goes through the property setter, so the new key is recorded as a
                // field change before the insert.
                aetemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ApplicationEntityTemplateNum);
            }
        }


        /// <summary>
        /// Defines whether or not new keys are generated by the object instead of the database.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration
        {
            // False even though SetMaxnumKey fills the key. Key filling here depends on the caller
            // invoking SetMaxnumKey.
            get { return false; }
        }

        /// <summary>
        /// This runs once through the static initializer of _tableDef. Columns depends on it being
        /// built first.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("aetemplatenum", DataType.LongInteger) {
                    // The nonzero MaxNumKey on the primary key pairs this column with the legacy
                    // generator used in SetMaxnumKey. Every other column carries 0.
                    Property = "_aetemplatenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 962 },
                new ColumnDefinition("description", DataType.VarChar, 255) {
                    Property = "_description", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("storagetemplatnum", DataType.LongInteger) {
                    Property = "_storagetemplatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("viewtemplatenum", DataType.LongInteger) {
                    Property = "_viewtemplatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("assigningauthoritynum", DataType.LongInteger) {
                    Property = "_assigningauthoritynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("vnasearchtmplnum", DataType.LongInteger) {
                    Property = "_vnasearchtmplnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.LongInteger) {
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("vnarecontmplnum", DataType.LongInteger) {
                    Property = "_vnarecontmplnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // The unique index is built on columns[0], so aetemplatenum must remain first in the
            // array.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("aetemplate1", new ColumnDefinition[] { columns[0] }, DbSpace.Alternate) { IsUnique = true }
             };

            // The table and its index both live in DbSpace.Alternate, unlike obgsyssettingsxuser,
            // which uses Default.
            return new TableDefinition("aetemplate", columns, indexes,
                DbSpace.Alternate, typeof(aetemplate), "dranerel");
        }

        /// <summary>
        /// Instance field initializers run on every construction whatever their position, so a new
        /// row starts with the product default string instead of null.
        /// </summary>
        private String _description = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Statics are not part of instance serialization, so the definition is rebuilt per process
        /// by the static initializer.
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
            /// <see cref="IntegerColumn"/> representing the aetemplate.<c>aetemplatenum</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn AETEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("aetemplatenum", _tableDef);
            /// <summary>
            /// <see cref="CharColumn"/> representing the aetemplate.<c>description</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the aetemplate.<c>storagetemplatnum</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn STORAGETEMPLATNUM = DatabaseColumn.Create<IntegerColumn>("storagetemplatnum", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the aetemplate.<c>viewtemplatenum</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn VIEWTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("viewtemplatenum", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the aetemplate.<c>assigningauthoritynum</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn ASSIGNINGAUTHORITYNUM = DatabaseColumn.Create<IntegerColumn>("assigningauthoritynum", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the aetemplate.<c>vnasearchtmplnum</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn VNASEARCHTMPLNUM = DatabaseColumn.Create<IntegerColumn>("vnasearchtmplnum", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the aetemplate.<c>flags</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the aetemplate.<c>vnarecontmplnum</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn VNARECONTMPLNUM = DatabaseColumn.Create<IntegerColumn>("vnarecontmplnum", _tableDef);

            /// <summary>
            /// All columns for this table. This object also maintains a count of all columns,
            /// can loop through all columns, support .Except() and .Select() to produce column subsets.
            /// </summary>
            public static readonly AllColumns All = 
                DatabaseColumn.Create(new DatabaseColumn[] { AETEMPLATENUM, DESCRIPTION, STORAGETEMPLATNUM, VIEWTEMPLATENUM, ASSIGNINGAUTHORITYNUM, VNASEARCHTMPLNUM, FLAGS, VNARECONTMPLNUM });
        }

        /// <summary>
        /// Simple string constants for the column names in table "aetemplate."
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Constant representing the "aetemplatenum" column in table "aetemplate"
            /// (aetemplate.aetemplatenum).
            /// </summary>
            public const string AETEMPLATENUM = "aetemplatenum";
            /// <summary>
            /// Constant representing the "description" column in table "aetemplate"
            /// (aetemplate.description).
            /// </summary>
            public const string DESCRIPTION = "description";
            /// <summary>
            /// Constant representing the "storagetemplatnum" column in table "aetemplate"
            /// (aetemplate.storagetemplatnum).
            /// </summary>
            public const string STORAGETEMPLATNUM = "storagetemplatnum";
            /// <summary>
            /// Constant representing the "viewtemplatenum" column in table "aetemplate"
            /// (aetemplate.viewtemplatenum).
            /// </summary>
            public const string VIEWTEMPLATENUM = "viewtemplatenum";
            /// <summary>
            /// Constant representing the "assigningauthoritynum" column in table "aetemplate"
            /// (aetemplate.assigningauthoritynum).
            /// </summary>
            public const string ASSIGNINGAUTHORITYNUM = "assigningauthoritynum";
            /// <summary>
            /// Constant representing the "vnasearchtmplnum" column in table "aetemplate"
            /// (aetemplate.vnasearchtmplnum).
            /// </summary>
            public const string VNASEARCHTMPLNUM = "vnasearchtmplnum";
            /// <summary>
            /// Constant representing the "flags" column in table "aetemplate"
            /// (aetemplate.flags).
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// Constant representing the "vnarecontmplnum" column in table "aetemplate"
            /// (aetemplate.vnarecontmplnum).
            /// </summary>
            public const string VNARECONTMPLNUM = "vnarecontmplnum";
        }
        #endregion
    }
}
