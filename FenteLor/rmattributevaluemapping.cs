using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Provides table/columns information and CRUD operations for rmattributevaluemapping
    /// </summary>
    [Serializable]
    public sealed class rmattributevaluemapping : DataObject
    {
        /// <summary>
        /// Built once when the type is first used. The nested Columns class reads this field, so it
        /// must be assigned before any Columns member is touched. Field initializer order
        /// guarantees that here.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Every instance shares the one static definition, so a change to it affects all rows of
        /// this type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Maps to the primary-key column. It holds 0 until it is set or loaded.
        /// </summary>
        private long _attributemappingid;
        /// <summary>
        /// Starts at the shared default string rather than null, so an unset value is still written
        /// as the library's default.
        /// </summary>
        private string _value = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Initializes a new instance of the rmattributevaluemapping class
        /// </summary>
        public rmattributevaluemapping() : base()
        {
        }

        #region Properties

        /// <summary>Value of rmattributevaluemapping.attributemappingid</summary>
        public long attributemappingid
        {
            get => _attributemappingid;
            // A change is recorded only when the new value differs from the current one. Setting
            // the same id again leaves the object unmodified.
            set => this.setFieldIfDifferent(ref _attributemappingid, value, nameof(attributemappingid));
        }

        /// <summary>Value of rmattributevaluemapping.value</summary>
        public string value
        {
            get => _value;
            // The same differs-only rule applies. A string longer than the 255 characters declared
            // for this column is not trimmed here.
            set => this.setFieldIfDifferent(ref _value, value, nameof(value));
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
                // Filled lazily from the CLR type name. Concurrent first calls all compute the
                // same string, so a repeated assignment is harmless.
                if (_tableName == null)
                {
                    // The table name comes from the class name. Renaming the class changes the
                    // name this property reports.
                    _tableName = typeof(rmattributevaluemapping).Name;
                }

                return _tableName;
            }
        }



        /// <summary>
        /// Sets up column definitions
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn ties a backing field to its column by reference. The fields listed
            // here must match the ColumnDefinition entries in initTableDef, or that column will
            // not be read or written.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _attributemappingid, rmattributevaluemapping.Columns.ATTRIBUTEMAPPINGID);
                objectMapper.MapColumn(ref _value, rmattributevaluemapping.Columns.VALUE);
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
        /// Runs once from the static field initializer. Column order here is the order the
        /// definition holds.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] defs1 = new ColumnDefinition[2];
            ColumnDefinition[] columnDefinitionArray9;
            defs1[0] = new ColumnDefinition("attributemappingid", DataType.INTEGER);
            defs1[0].Property = "_attributemappingid";
            // attributemappingid is the only key column. MaxNumKey stays 0 because SetMaxnumKey is
            // empty and keys come from non-standard generation.
            defs1[0].IsPrimary = true;
            defs1[0].IsIdentity = false;
            defs1[0].MaxNumKey = 0;
            // 255 is the maximum width of value in the database.
            defs1[1] = new ColumnDefinition("value", DataType.CHAR, 255);
            defs1[1].Property = "_value";
            defs1[1].IsPrimary = false;
            defs1[1].IsIdentity = false;
            defs1[1].MaxNumKey = 0;
            IndexDefinition[] indices3 = new IndexDefinition[1];
            // The index covers only the key column defs1[0].
            columnDefinitionArray9 = new ColumnDefinition[] { defs1[0] };
            indices3[0] = new IndexDefinition(("rmattributevaluemapping1"), 
            columnDefinitionArray9, DbSpace.InformationManagement);
            // Unique, so two rows with the same attributemappingid are rejected by the database.
            indices3[0].IsUnique = true;
            // The table and its index both go in the InformationManagement space. Moving one
            // without the other splits them across spaces.
            return new TableDefinition( "rmattributevaluemapping", defs1, indices3,  DbSpace.InformationManagement, typeof(rmattributevaluemapping), "dranerel");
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
            public readonly static CharColumn VALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.VALUE, _tableDef);
            // field for use by external classes to access all columns
            /// <summary>
            /// Access all columns
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ATTRIBUTEMAPPINGID, VALUE });
        }

        /// <summary>
        /// Database column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>Name of column rmattributevaluemapping.attributemappingid </summary>
            public const string ATTRIBUTEMAPPINGID = "attributemappingid";
            /// <summary>Name of column rmattributevaluemapping.value </summary>
            public const string VALUE = "value";
        }
    }

}
