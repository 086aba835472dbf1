using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Provides table/columns information and CRUD operations for rmattributexpathmapping
    /// </summary>
    [Serializable]
    public sealed class rmattributexpathmapping : DataObject
    {
        /// <summary>
        /// Built once when the type is first used. Columns reads this field, so it has to exist
        /// before any Columns member is touched.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// One static definition is shared by every instance of this type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Primary-key value. It is 0 until it is set or loaded.
        /// </summary>
        private long _attributemappingid;
        /// <summary>
        /// Begins at the shared default string, not null.
        /// </summary>
        private string _sourcexpath = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Initializes a new instance of the rmattributexpathmapping class
        /// </summary>
        public rmattributexpathmapping() : base()
        {
        }

        #region Properties

        /// <summary>Value of rmattributexpathmapping.attributemappingid</summary>
        public long attributemappingid
        {
            get => _attributemappingid;
            // Marks a change only when the value actually differs from the current one.
            set => this.setFieldIfDifferent(ref _attributemappingid, value, nameof(attributemappingid));
        }

        /// <summary>Value of rmattributexpathmapping.sourcexpath</summary>
        public string sourcexpath
        {
            get => _sourcexpath;
            // The differs-only rule applies here too. The length is not checked against the 255
            // characters the column allows.
            set => this.setFieldIfDifferent(ref _sourcexpath, value, nameof(sourcexpath));
        }

        #endregion

        /// <summary>
        /// Table name
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Table name
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed on first read. Racing first reads all produce the same name.
                if (_tableName == null)
                {
                    // The name follows the class name. A rename of the class changes the reported
                    // table name.
                    _tableName = typeof(rmattributexpathmapping).Name;
                }

                return _tableName;
            }
        }



        /// <summary>
        /// Sets up column definitions
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Every field registered here needs a matching ColumnDefinition in initTableDef with
            // the same column name. A field left out here is neither loaded nor saved.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _attributemappingid, rmattributexpathmapping.Columns.ATTRIBUTEMAPPINGID);
                objectMapper.MapColumn(ref _sourcexpath, rmattributexpathmapping.Columns.SOURCEXPATH);
            });
        }

        /// <summary>
        /// Updates the table and sets max num keys in primary column
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary> Whether or not non-standard key generation is used </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Invoked only by the static initializer. The order of defs1 entries is the column order
        /// of the definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] defs1 = new ColumnDefinition[2];
            ColumnDefinition[] columnDefinitionArray8;
            defs1[0] = new ColumnDefinition("attributemappingid", DataType.INTEGER);
            defs1[0].Property = "_attributemappingid";
            // The sole key column. MaxNumKey is 0 since SetMaxnumKey does nothing and key
            // generation is non-standard.
            defs1[0].IsPrimary = true;
            defs1[0].IsIdentity = false;
            defs1[0].MaxNumKey = 0;
            // sourcexpath is limited to 255 characters in storage.
            defs1[1] = new ColumnDefinition("sourcexpath", DataType.CHAR, 255);
            defs1[1].Property = "_sourcexpath";
            defs1[1].IsPrimary = false;
            defs1[1].IsIdentity = false;
            defs1[1].MaxNumKey = 0;
            IndexDefinition[] indices3 = new IndexDefinition[1];
            // The index is built on defs1[0] alone.
            columnDefinitionArray8 = new ColumnDefinition[] { defs1[0] };
            indices3[0] = new IndexDefinition(("rmattributexpathmapping1"), 
            columnDefinitionArray8, DbSpace.InformationManagement);
            // Unique: the database refuses a second row with the same attributemappingid.
            indices3[0].IsUnique = true;
            // Stored with its index in InformationManagement, the same space as the value-mapping
            // table.
            return new TableDefinition( "rmattributexpathmapping", defs1, indices3,  DbSpace.InformationManagement, typeof(rmattributexpathmapping), "dranerel");
        }

        /// <summary>
        /// Database columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn ATTRIBUTEMAPPINGID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ATTRIBUTEMAPPINGID, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static CharColumn SOURCEXPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.SOURCEXPATH, _tableDef);
            // field for use by external classes to access all columns
            /// <summary>
            /// Access all columns
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ATTRIBUTEMAPPINGID, SOURCEXPATH });
        }

        /// <summary>
        /// Database column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>Name of column rmattributexpathmapping.attributemappingid </summary>
            public const string ATTRIBUTEMAPPINGID = "attributemappingid";
            /// <summary>Name of column rmattributexpathmapping.sourcexpath </summary>
            public const string SOURCEXPATH = "sourcexpath";
        }
    }

}
